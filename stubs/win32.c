/* Stand-in for the Win32 host (KERNEL32.dll, USER32.dll) under Linux: time, critical sections and
   semaphores on POSIX threads, INI files read for real, and windows that keep their class, title,
   place and visibility, drawing nothing. Only the entry points that the program calls. */
#define _GNU_SOURCE
#include "stub.h"
#include <errno.h>
#include <pthread.h>
#include <semaphore.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

EXPORT void WINAPI Sleep(uint32_t ms)
{
    if (ms == 0) { sched_yield(); return; }
    struct timespec t = { ms / 1000, (long)(ms % 1000) * 1000000L };
    nanosleep(&t, NULL);
}

/* Critical sections: the first 4 bytes of the 24 hold a recursive mutex. */
EXPORT void WINAPI InitializeCriticalSection(void **cs)
{
    pthread_mutexattr_t attr;
    pthread_mutexattr_init(&attr);
    pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
    *cs = malloc(sizeof(pthread_mutex_t));
    pthread_mutex_init(*cs, &attr);
    pthread_mutexattr_destroy(&attr);
}
EXPORT void WINAPI EnterCriticalSection(void **cs) { pthread_mutex_lock(*cs); }
EXPORT int WINAPI TryEnterCriticalSection(void **cs) { return pthread_mutex_trylock(*cs) == 0; }
EXPORT void WINAPI LeaveCriticalSection(void **cs) { pthread_mutex_unlock(*cs); }

/* The engine's semaphore: its storage holds a POSIX semaphore. Wait gives 0 when it was taken and
   258 (WAIT_TIMEOUT) when the time ran out. */
EXPORT void *THISCALL SemaphoreConstruct(void **s, uint32_t initial, uint32_t maximum)
{
    (void)maximum;
    *s = malloc(sizeof(sem_t));
    sem_init(*s, 0, initial);
    return s;
}
EXPORT uint32_t THISCALL SemaphoreWait(void **s, uint32_t ms)
{
    struct timespec t;
    clock_gettime(CLOCK_REALTIME, &t);
    t.tv_sec += ms / 1000;
    t.tv_nsec += (long)(ms % 1000) * 1000000L;
    if (t.tv_nsec >= 1000000000L) { t.tv_sec++; t.tv_nsec -= 1000000000L; }
    while (sem_timedwait(*s, &t) != 0)
        if (errno != EINTR) return 258;
    return 0;
}
EXPORT uint32_t THISCALL SemaphoreRelease(void **s) { return sem_post(*s) == 0 ? 0 : 1; }

/* UTF-16 and UTF-8, for file names (a backslash becomes a slash) and INI text (characters of the basic plane). */
static void to_utf8(const wchar16 *w, char *out, size_t size)
{
    size_t n = 0;
    for (; *w && n + 4 < size; w++) {
        uint32_t c = *w == '\\' ? '/' : *w;
        if (c < 0x80) out[n++] = (char)c;
        else if (c < 0x800) { out[n++] = (char)(0xC0 | c >> 6); out[n++] = (char)(0x80 | (c & 63)); }
        else { out[n++] = (char)(0xE0 | c >> 12); out[n++] = (char)(0x80 | (c >> 6 & 63)); out[n++] = (char)(0x80 | (c & 63)); }
    }
    out[n] = 0;
}

static size_t from_utf8(const char *s, wchar16 *out, size_t max)
{
    size_t n = 0;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && n < max) {
        uint32_t c = *p++;
        if (c >= 0xE0 && p[0] && p[1]) { c = (c & 15) << 12 | (p[0] & 63) << 6 | (p[1] & 63); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = (c & 31) << 6 | (p[0] & 63); p++; }
        out[n++] = (wchar16)c;
    }
    return n;
}

static char *trim(char *s)
{
    while (*s == ' ' || *s == '\t') s++;
    char *end = s + strlen(s);
    while (end > s && (end[-1] == ' ' || end[-1] == '\t' || end[-1] == '\r' || end[-1] == '\n')) *--end = 0;
    return s;
}

/* Looks the key up in the section of the INI file (names compare without case); a missing file,
   section or key gives the default. The value is cut to size - 1 characters; the result is the
   count of characters copied. */
EXPORT uint32_t WINAPI GetPrivateProfileStringW(const wchar16 *section, const wchar16 *key, const wchar16 *def,
                                                wchar16 *out, uint32_t size, const wchar16 *file)
{
    char path[4096], sec[1024], k[1024], line[32768], found[32768];
    int have = 0, in = 0;
    if (size == 0) return 0;
    to_utf8(file, path, sizeof path);
    to_utf8(section, sec, sizeof sec);
    to_utf8(key, k, sizeof k);
    FILE *f = fopen(path, "r");
    while (f && !have && fgets(line, sizeof line, f)) {
        char *l = trim(line);
        if (*l == '[') {
            char *close = strchr(l, ']');
            if (close) *close = 0;
            in = strcasecmp(trim(l + 1), sec) == 0;
        } else if (in && *l != ';') {
            char *eq = strchr(l, '=');
            if (eq) {
                *eq = 0;
                if (strcasecmp(trim(l), k) == 0) { strcpy(found, trim(eq + 1)); have = 1; }
            }
        }
    }
    if (f) fclose(f);
    size_t n;
    if (have) n = from_utf8(found, out, size - 1);
    else {
        n = 0;
        if (def) while (def[n] && n < size - 1) { out[n] = def[n]; n++; }
    }
    out[n] = 0;
    return (uint32_t)n;
}

/* Windows: a handle is the window's place in this table plus one. */
typedef struct { int used, visible; wchar16 cls[64], title[64]; int x, y, cx, cy; } window;
static window windows[64];

static window *get(uintptr_t h) { return h >= 1 && h <= 64 && windows[h - 1].used ? &windows[h - 1] : NULL; }

static void copy16(wchar16 *dest, const wchar16 *src)
{
    size_t n = 0;
    if (src) for (; src[n] && n < 63; n++) dest[n] = src[n];
    dest[n] = 0;
}

static int same16(const wchar16 *a, const wchar16 *b)
{
    while (*a && *a == *b) { a++; b++; }
    return *a == *b;
}

EXPORT uintptr_t WINAPI CreateWindowExW(uint32_t exStyle, const wchar16 *cls, const wchar16 *title, uint32_t style,
                                        int x, int y, int cx, int cy, void *parent, void *menu, void *instance, void *param)
{
    (void)exStyle; (void)parent; (void)menu; (void)instance; (void)param;
    for (int i = 0; i < 64; i++)
        if (!windows[i].used) {
            window w = { 1, (style & 0x10000000) != 0, {0}, {0}, x, y, cx, cy };
            copy16(w.cls, cls);
            copy16(w.title, title);
            windows[i] = w;
            return (uintptr_t)i + 1;
        }
    return 0;
}

/* Returns whether the window was visible before; 0 (SW_HIDE) hides it, any other command shows it. */
EXPORT int WINAPI ShowWindow(uintptr_t h, int cmd)
{
    window *w = get(h);
    if (!w) return 0;
    int was = w->visible;
    w->visible = cmd != 0;
    return was;
}

EXPORT int WINAPI IsWindowVisible(uintptr_t h)
{
    window *w = get(h);
    return w && w->visible;
}

EXPORT uintptr_t WINAPI FindWindowW(const wchar16 *cls, const wchar16 *title)
{
    for (int i = 0; i < 64; i++)
        if (windows[i].used && (!cls || same16(windows[i].cls, cls)) && (!title || same16(windows[i].title, title)))
            return (uintptr_t)i + 1;
    return 0;
}

/* Flags 1 (SWP_NOSIZE) and 2 (SWP_NOMOVE) keep the size or the place. */
EXPORT int WINAPI SetWindowPos(uintptr_t h, uintptr_t after, int x, int y, int cx, int cy, uint32_t flags)
{
    (void)after;
    window *w = get(h);
    if (!w) return 0;
    if (!(flags & 2)) { w->x = x; w->y = y; }
    if (!(flags & 1)) { w->cx = cx; w->cy = cy; }
    return 1;
}

/* The default handling: 16 (WM_CLOSE) destroys the window; the rest need nothing here. */
EXPORT int WINAPI DefWindowProcW(uintptr_t h, uint32_t msg, uint32_t wParam, int lParam)
{
    (void)wParam; (void)lParam;
    window *w = get(h);
    if (msg == 16 && w) w->used = 0;
    return 0;
}

/* One 1920 x 1080 screen: 0 is SM_CXSCREEN and 1 SM_CYSCREEN. */
EXPORT int WINAPI GetSystemMetrics(int index) { return index == 0 ? 1920 : index == 1 ? 1080 : 0; }

static int cursorCount;
EXPORT int WINAPI ShowCursor(int show) { return cursorCount += show ? 1 : -1; }

static int clipped, clip[4];
EXPORT int WINAPI ClipCursor(const int *rect)
{
    clipped = rect != NULL;
    if (rect) memcpy(clip, rect, sizeof clip);
    return 1;
}
