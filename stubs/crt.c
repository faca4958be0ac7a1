/* Stand-in for the Visual C++ 2010 runtime (MSVCR100.dll, MSVCP100.dll) under Linux: the entry
   points that the program calls and that the C library here lacks or spells otherwise. memmove and
   memchr are the C library's own: the runtime finds them through this library's dependencies. */
#include "stub.h"
#include <stdio.h>
#include <stdlib.h>
#include <time.h>

EXPORT void *new(uint32_t size) { return malloc(size ? size : 1); }
EXPORT void delete(void *p) { free(p); }

EXPORT int64_t _time64(int64_t *out)
{
    int64_t now = (int64_t)time(NULL);
    if (out) *out = now;
    return now;
}

/* struct tm of the Windows runtime: nine ints, the same fields in the same order. */
EXPORT int _localtime64_s(int *tmOut, const int64_t *t)
{
    time_t value = (time_t)*t;
    struct tm local;
    if (!tmOut || !t || !localtime_r(&value, &local)) return 22; /* EINVAL */
    int fields[9] = { local.tm_sec, local.tm_min, local.tm_hour, local.tm_mday, local.tm_mon,
                      local.tm_year, local.tm_wday, local.tm_yday, local.tm_isdst };
    for (int i = 0; i < 9; i++) tmOut[i] = fields[i];
    return 0;
}

/* UTF-16 copy; a source that does not fit leaves the destination empty. */
EXPORT int wcscpy_s(wchar16 *dest, uint32_t size, const wchar16 *src)
{
    uint32_t n = 0;
    while (src[n]) n++;
    if (n + 1 > size) { if (size) dest[0] = 0; return 34; /* ERANGE */ }
    for (uint32_t i = 0; i <= n; i++) dest[i] = src[i];
    return 0;
}

/* Exit-time cleanup without ending the process. */
EXPORT void _cexit(void) { fflush(NULL); }

/* std::_Container_base0 keeps no iterators, so it has none to orphan. */
EXPORT void THISCALL ContainerOrphanAll(void *container) { (void)container; }
