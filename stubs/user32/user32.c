/* Stand-in for the Windows user32 cursor calls that LC_CursorManager makes: there is no window or
   system cursor, so no cursor image is loaded (LoadImage gives no handle), a message reaches no
   window, and restoring the system cursors or destroying a handle has nothing to do. */
#include <stdint.h>

typedef intptr_t nint;

nint LoadImageW(nint hinst, const void *name, unsigned type, int cx, int cy, unsigned load) { return 0; }
nint LoadImage(nint hinst, const void *name, unsigned type, int cx, int cy, unsigned load) { return 0; }
nint SendMessageW(nint hwnd, unsigned msg, nint wparam, nint lparam) { return 0; }
nint SendMessageA(nint hwnd, unsigned msg, nint wparam, nint lparam) { return 0; }
nint SendMessage(nint hwnd, unsigned msg, nint wparam, nint lparam) { return 0; }
int DestroyCursor(nint cursor) { return 1; }
int SetSystemCursor(nint cursor, unsigned id) { return 1; }
int SystemParametersInfo(unsigned action, unsigned param, nint pv, unsigned winIni) { return 1; }
int SystemParametersInfoW(unsigned action, unsigned param, nint pv, unsigned winIni) { return 1; }
