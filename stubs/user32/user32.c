/*
 * Stand-in for the parts of the Windows window manager (user32.dll) that the wizard imports.
 * There is no system menu and no caret to hide here: each call answers as the real one does
 * when it succeeds, and changes nothing. src/App.config maps user32.dll to this library.
 */
#include <stdint.h>

intptr_t GetSystemMenu(intptr_t hWnd, int bRevert)
{
    return hWnd;
}

int InsertMenu(intptr_t hMenu, unsigned int uPosition, unsigned int uFlags, uintptr_t uIDNewItem, const void *lpNewItem)
{
    return 1;
}

int HideCaret(intptr_t hWnd)
{
    return 1;
}
