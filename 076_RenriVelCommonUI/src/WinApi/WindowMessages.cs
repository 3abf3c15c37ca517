namespace WinApi
{
    /// <summary>
    /// Window message numbers (WinUser.h) the common UI forms handle.
    /// </summary>
    public enum WindowMessage
    {
        WM_ACTIVATE = 0x0006,
        WM_SETCURSOR = 0x0020,
    }

    /// <summary>
    /// Mouse button-down message numbers (WinUser.h).
    /// </summary>
    public enum MouseMessage
    {
        WM_LBUTTONDOWN = 0x0201,
        WM_RBUTTONDOWN = 0x0204,
        WM_MBUTTONDOWN = 0x0207,
        WM_XBUTTONDOWN = 0x020B,
    }

    /// <summary>
    /// Answers to WM_MOUSEACTIVATE (WinUser.h).
    /// </summary>
    public enum MouseActivateConstants
    {
        MA_ACTIVATE = 1,
        MA_ACTIVATEANDEAT = 2,
        MA_NOACTIVATE = 3,
        MA_NOACTIVATEANDEAT = 4,
    }
}
