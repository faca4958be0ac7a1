/* Shared by the stand-ins in this folder: the Windows calling conventions, which only mean
   something on i386 (the 32-bit x86 process); on ARM every call is the platform's own. */
#ifndef STUB_H
#define STUB_H
#include <stdint.h>
#if defined(__i386__)
#define WINAPI __attribute__((stdcall))
#define THISCALL __attribute__((thiscall))
#else
#define WINAPI
#define THISCALL
#endif
#define EXPORT __attribute__((visibility("default")))
typedef uint16_t wchar16;

/* std::string of the Visual C++ 2010 library: 16 inline bytes or a heap pointer, length, reserved. */
typedef struct { union { char buf[16]; char *ptr; } u; uint32_t size, reserved; } std_string;
static inline const char *std_string_data(const std_string *s) { return s->reserved >= 16 ? s->u.ptr : s->u.buf; }
#endif
