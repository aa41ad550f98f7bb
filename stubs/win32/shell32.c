/* Stand-in for the Windows shell32.dll functions the suite calls (mapped by <dllmap> in the calling
 * assembly's .dll.config). There is no Windows shell here: SHGetFileInfo finds no file information
 * and returns 0, leaving the structure as it was. */
#include <stdint.h>

intptr_t SHGetFileInfo(const uint16_t *pszPath, unsigned int dwFileAttributes, void *psfi,
                       unsigned int cbSizeFileInfo, unsigned int uFlags)
{
    (void)pszPath; (void)dwFileAttributes; (void)psfi; (void)cbSizeFileInfo; (void)uFlags;
    return 0;
}
