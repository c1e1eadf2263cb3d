/* Stand-in for user32.dll (the Windows window manager calls of FrmClipEditing): each does nothing and reports success. See README.md. */
typedef void *HWND;

int SetForegroundWindow(HWND hWnd) { return 1; }
HWND SetParent(HWND hWndChild, HWND hWndNewParent) { return hWndNewParent; }
int MoveWindow(HWND hWnd, int X, int Y, int nWidth, int nHeight, int bRepaint) { return 1; }
int SetCursorPos(int X, int Y) { return 1; }
void mouse_event(int dwFlags, int dx, int dy, int cButtons, int dwExtraInfo) { }
