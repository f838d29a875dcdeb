/* Stand-in for Windows' user32.dll: the two window calls WindowMinimizer imports. */
#include <stdio.h>
#include <stdint.h>

static int minimized;

intptr_t GetActiveWindow(void) { return 1; }

/* Returns nonzero when the window was visible before the call, as Windows does. */
int ShowWindow(intptr_t hWnd, int nCmdShow)
{
    int wasVisible = !minimized;
    if (hWnd != 0 && nCmdShow == 2) {
        minimized = 1;
        printf("[user32] window %ld minimized\n", (long)hWnd);
        fflush(stdout);
    }
    return wasVisible;
}
