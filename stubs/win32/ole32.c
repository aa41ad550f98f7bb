/* Stand-in for the Windows ole32.dll functions the suite calls (mapped by <dllmap> in the calling
 * assembly's .dll.config). There is no COM structured storage here: StgOpenStorage opens no
 * compound file; it reports STG_E_FILENOTFOUND for a missing file and E_NOTIMPL otherwise. */
#include <stdint.h>
#include <stddef.h>
#include <unistd.h>

#define STG_E_FILENOTFOUND ((int32_t)0x80030002)
#define E_NOTIMPL ((int32_t)0x80004001)

/* pwcsName is a UTF-16 string (marshalled as LPWStr). */
int32_t StgOpenStorage(const uint16_t *pwcsName, void *pstgPriority, unsigned int grfMode,
                       void *snbExclude, unsigned int reserved, void **ppstgOpen)
{
    (void)pstgPriority; (void)grfMode; (void)snbExclude; (void)reserved;
    char path[4096];
    size_t n = 0;
    for (; pwcsName && pwcsName[n] && n < sizeof(path) - 1; n++)
        path[n] = pwcsName[n] == '\\' ? '/' : (char)pwcsName[n];
    path[n] = 0;
    if (ppstgOpen) *ppstgOpen = NULL;
    return access(path, F_OK) == 0 ? E_NOTIMPL : STG_E_FILENOTFOUND;
}
