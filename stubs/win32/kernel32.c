/* Stand-in for the Windows kernel32.dll functions the suite calls (mapped by <dllmap> in the calling
 * assembly's .dll.config): the performance counter and the global-memory calls. Add further
 * kernel32 functions here as callers need them. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <errno.h>

/* Performance counter: a monotonic clock in nanoseconds, so the frequency is 10^9 per second. */
int QueryPerformanceCounter(int64_t *count)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    *count = (int64_t)ts.tv_sec * 1000000000LL + ts.tv_nsec;
    return 1;
}

int QueryPerformanceFrequency(int64_t *frequency)
{
    *frequency = 1000000000LL;
    return 1;
}

/* Global memory: a block with a small header (size, lock count); the handle is the block. */
typedef struct { size_t size; int locks; } global_header;

void *GlobalAlloc(unsigned int flags, size_t bytes)
{
    global_header *h = calloc(1, sizeof(global_header) + bytes);
    if (!h) { errno = ENOMEM; return NULL; }
    h->size = bytes;
    (void)flags; /* GMEM_MOVEABLE / GMEM_ZEROINIT: the block never moves and is always zeroed */
    return h;
}

void *GlobalFree(void *hMem)
{
    free(hMem);
    return NULL;
}

void *GlobalLock(void *hMem)
{
    global_header *h = hMem;
    if (!h) { errno = EINVAL; return NULL; }
    h->locks++;
    return h + 1;
}

/* Nonzero while the block is still locked; 0 with no error once the last lock is released. */
int GlobalUnlock(void *hMem)
{
    global_header *h = hMem;
    if (!h) { errno = EINVAL; return 0; }
    if (h->locks > 0) h->locks--;
    errno = 0;
    return h->locks > 0;
}

size_t GlobalSize(void *hMem)
{
    global_header *h = hMem;
    return h ? h->size : 0;
}
