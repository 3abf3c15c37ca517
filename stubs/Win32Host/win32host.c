/* Win32Host: a plain stand-in for the Windows API (user32, gdi32, kernel32, dwmapi, uxtheme...) under Mono on
 * Linux, where those libraries do not exist. RenriVel.exe.config maps the Windows DLL names here (dllmap); the
 * build of 104_RenriVel compiles this file with gcc on Linux into the output folder.
 * Only the entry points the program's start calls are here, each with a neutral answer: a 96 DPI desktop,
 * window calls that do nothing and answer as Windows does when there is nothing to do. */
#include <dlfcn.h>
#include <stdint.h>

typedef void *HANDLE;

/* Under Mono an HDC is a libgdiplus Graphics (Graphics.GetHdc gives it, Graphics.FromHdc takes it). */
static void *gdi_call(const char *lib, const char *name)
{
    void *h = dlopen(lib, RTLD_NOW | RTLD_GLOBAL);
    return h ? dlsym(h, name) : 0;
}

/* user32 */
HANDLE GetDC(HANDLE hwnd)
{
    static void *display;
    void *(*open_display)(const char *) = gdi_call("libX11.so.6", "XOpenDisplay");
    unsigned long (*default_root)(void *) = gdi_call("libX11.so.6", "XDefaultRootWindow");
    int (*from_drawable)(unsigned long, void *, HANDLE *) = gdi_call("libgdiplus.so.0", "GdipCreateFromXDrawable_linux");
    HANDLE graphics = 0;
    if (!open_display || !default_root || !from_drawable)
        return 0;
    if (!display)
        display = open_display(0);
    if (!display)
        return 0;
    from_drawable(hwnd ? (unsigned long)(uintptr_t)hwnd : default_root(display), display, &graphics);
    return graphics;
}

/* The deepest mapped X window under the screen point: under Mono a control's handle is its X window. */
typedef struct { int32_t x, y; } POINT;

HANDLE WindowFromPoint(POINT p)
{
    static void *display;
    void *(*open_display)(const char *) = gdi_call("libX11.so.6", "XOpenDisplay");
    unsigned long (*default_root)(void *) = gdi_call("libX11.so.6", "XDefaultRootWindow");
    int (*translate)(void *, unsigned long, unsigned long, int, int, int *, int *, unsigned long *) =
        gdi_call("libX11.so.6", "XTranslateCoordinates");
    unsigned long root, window, child = 0;
    int x, y;
    if (!open_display || !default_root || !translate)
        return 0;
    if (!display)
        display = open_display(0);
    if (!display)
        return 0;
    root = window = default_root(display);
    while (translate(display, root, window, p.x, p.y, &x, &y, &child) && child)
        window = child;
    return window == root ? 0 : (HANDLE)(uintptr_t)window;
}

/* No input information here: the call fails (the caller then counts no idle time). */
int GetLastInputInfo(void *plii)
{
    return 0;
}

/* No key state is kept here: every key reads as up (the editor's Ctrl+Shift direction keys then do nothing). */
short GetKeyState(int virt_key)
{
    return 0;
}

/* gdi32 */
enum { HORZRES = 8, VERTRES = 10, BITSPIXEL = 12, LOGPIXELSX = 88, LOGPIXELSY = 90,
       DESKTOPVERTRES = 117, DESKTOPHORZRES = 118 };

int GetDeviceCaps(HANDLE hdc, int index)
{
    switch (index) {
    case LOGPIXELSX: case LOGPIXELSY: return 96;
    case HORZRES: case DESKTOPHORZRES: return 1400;
    case VERTRES: case DESKTOPVERTRES: return 900;
    case BITSPIXEL: return 24;
    default: return 0;
    }
}

/* shlwapi */
typedef int32_t HRESULT;

/* No program is associated with anything here: HRESULT_FROM_WIN32(ERROR_NO_ASSOCIATION). */
HRESULT AssocQueryStringW(int flags, int str, const uint16_t *assoc, const uint16_t *extra, uint16_t *out, uint32_t *out_len)
{
    return (HRESULT)0x80070483;
}

/* imm32 */

/* No input method editor here: a window has no input context. */
HANDLE ImmGetContext(HANDLE hwnd)
{
    return 0;
}

HANDLE ImmAssociateContext(HANDLE hwnd, HANDLE himc)
{
    return 0;
}

/* kernel32 */
#include <string.h>
#include <unistd.h>
#include <sys/syscall.h>

/* The calling thread's id: the kernel's id of the thread, as Windows answers its own (ThemeForm keeps the one
 * that made the window). */
int GetCurrentThreadId(void)
{
    return (int)syscall(SYS_gettid);
}

/* No Windows code page information here: the call fails, as Windows does for a code page it does not know, and
 * the caller (System.Text.Encoding.CodePages) falls back to its default. The name is reached from other
 * assemblies once kernel32 is mapped to this library. */
int GetCPInfoExW(unsigned int code_page, uint32_t flags, void *info)
{
    return 0;
}

/* Paths here have no short (8.3) form: the long path is the path itself. As on Windows, the length
 * copied is answered, or the size needed (with the terminator) when the buffer is too small. */
uint32_t GetLongPathName(const char *path, char *out, uint32_t out_len)
{
    size_t len = path ? strlen(path) : 0;
    if (!path)
        return 0;
    if (len + 1 > out_len)
        return (uint32_t)(len + 1);
    memcpy(out, path, len + 1);
    return (uint32_t)len;
}

