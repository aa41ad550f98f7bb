/* Stand-in for the Windows user32.dll functions the suite calls (mapped by <dllmap> in the calling
 * assembly's .dll.config): the window messages DatabaseTransfer sends and posts to its progress
 * dialog. There is no window to receive them, so nothing is delivered and 0 is returned. */
#include <stdint.h>
intptr_t SendMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
intptr_t PostMessage(intptr_t hWnd, int msg, intptr_t wParam, intptr_t lParam) { return 0; }
