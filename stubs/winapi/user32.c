/*
 * Stand-in for the Windows host's user32.dll under Mono (not the real Windows API).
 * Mono maps "user32.dll" here through the calling assembly's .dll.config (dllmap).
 * Only the calls the project makes: FrmNormalSplash drags its window with
 * ReleaseCapture + SendMessage(WM_NCLBUTTONDOWN, HTCAPTION). The X11 window manager
 * owns window moves here, so the capture is released (TRUE) and the message is
 * left unhandled (0), as Windows does for a window that ignores it.
 */
#include <stdint.h>

int ReleaseCapture(void)
{
    return 1;
}

intptr_t SendMessage(intptr_t hWnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
    (void)hWnd; (void)msg; (void)wParam; (void)lParam;
    return 0;
}
