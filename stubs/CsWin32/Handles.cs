// Stand-in for the handle structs, enums and plain structs that the Microsoft.Windows.CsWin32
// source generator writes for the Win32 functions declared in part 004 (PInvoke.*.cs): GDI,
// window, menu, icon, image-list, DWM, DXGI and HiDPI types, with the members the code uses.
// They carry values only; the Windows calls they travel through cannot run on Mono.
using System;
using System.Runtime.InteropServices;

namespace Windows.Win32.Graphics.Gdi
{
    public readonly partial struct HDC : IEquatable<HDC>
    {
        public readonly nint Value;
        public HDC(nint value) => Value = value;
        public static HDC Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HDC value) => value.Value;
        public static explicit operator HDC(nint value) => new HDC(value);
        public static bool operator ==(HDC left, HDC right) => left.Value == right.Value;
        public static bool operator !=(HDC left, HDC right) => !(left == right);
        public bool Equals(HDC other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HDC other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HGDIOBJ : IEquatable<HGDIOBJ>
    {
        public readonly nint Value;
        public HGDIOBJ(nint value) => Value = value;
        public static HGDIOBJ Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HGDIOBJ value) => value.Value;
        public static explicit operator HGDIOBJ(nint value) => new HGDIOBJ(value);
        public static bool operator ==(HGDIOBJ left, HGDIOBJ right) => left.Value == right.Value;
        public static bool operator !=(HGDIOBJ left, HGDIOBJ right) => !(left == right);
        public bool Equals(HGDIOBJ other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HGDIOBJ other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HRGN : IEquatable<HRGN>
    {
        public readonly nint Value;
        public HRGN(nint value) => Value = value;
        public static HRGN Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HRGN value) => value.Value;
        public static explicit operator HRGN(nint value) => new HRGN(value);
        public static implicit operator HGDIOBJ(HRGN value) => new HGDIOBJ(value.Value);
        public static bool operator ==(HRGN left, HRGN right) => left.Value == right.Value;
        public static bool operator !=(HRGN left, HRGN right) => !(left == right);
        public bool Equals(HRGN other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HRGN other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HBITMAP : IEquatable<HBITMAP>
    {
        public readonly nint Value;
        public HBITMAP(nint value) => Value = value;
        public static HBITMAP Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HBITMAP value) => value.Value;
        public static explicit operator HBITMAP(nint value) => new HBITMAP(value);
        public static implicit operator HGDIOBJ(HBITMAP value) => new HGDIOBJ(value.Value);
        public static bool operator ==(HBITMAP left, HBITMAP right) => left.Value == right.Value;
        public static bool operator !=(HBITMAP left, HBITMAP right) => !(left == right);
        public bool Equals(HBITMAP other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HBITMAP other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HMONITOR : IEquatable<HMONITOR>
    {
        public readonly nint Value;
        public HMONITOR(nint value) => Value = value;
        public static HMONITOR Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HMONITOR value) => value.Value;
        public static explicit operator HMONITOR(nint value) => new HMONITOR(value);
        public static bool operator ==(HMONITOR left, HMONITOR right) => left.Value == right.Value;
        public static bool operator !=(HMONITOR left, HMONITOR right) => !(left == right);
        public bool Equals(HMONITOR other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HMONITOR other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public enum GDI_REGION_TYPE
    {
        RGN_ERROR = 0,
        NULLREGION = 1,
        SIMPLEREGION = 2,
        COMPLEXREGION = 3,
    }

    public enum ROP_CODE : uint
    {
        SRCCOPY = 0x00CC0020,
    }

    public enum STRETCH_BLT_MODE
    {
        BLACKONWHITE = 1,
        WHITEONBLACK = 2,
        COLORONCOLOR = 3,
        HALFTONE = 4,
    }

    [Flags]
    public enum REDRAW_WINDOW_FLAGS : uint
    {
        RDW_INVALIDATE = 0x1,
        RDW_ERASE = 0x4,
        RDW_ALLCHILDREN = 0x80,
        RDW_UPDATENOW = 0x100,
        RDW_FRAME = 0x400,
    }

    public enum MONITOR_FROM_FLAGS : uint
    {
        MONITOR_DEFAULTTONULL = 0,
        MONITOR_DEFAULTTOPRIMARY = 1,
        MONITOR_DEFAULTTONEAREST = 2,
    }

    public enum DIB_USAGE : uint
    {
        DIB_RGB_COLORS = 0,
        DIB_PAL_COLORS = 1,
    }

    public struct RGBQUAD
    {
        public byte rgbBlue;
        public byte rgbGreen;
        public byte rgbRed;
        public byte rgbReserved;
    }

    public struct BITMAPINFOHEADER
    {
        public uint biSize;
        public int biWidth;
        public int biHeight;
        public ushort biPlanes;
        public ushort biBitCount;
        public uint biCompression;
        public uint biSizeImage;
        public int biXPelsPerMeter;
        public int biYPelsPerMeter;
        public uint biClrUsed;
        public uint biClrImportant;
    }

    public struct BITMAPINFO
    {
        public BITMAPINFOHEADER bmiHeader;
        public RGBQUAD bmiColors;
    }

    public struct RGNDATAHEADER
    {
        public uint dwSize;
        public uint iType;
        public uint nCount;
        public uint nRgnSize;
        public Windows.Win32.Foundation.RECT rcBound;
    }

    public struct RGNDATA
    {
        public RGNDATAHEADER rdh;
        public byte Buffer;
    }
}

namespace Windows.Win32.UI.WindowsAndMessaging
{
    public readonly partial struct HMENU : IEquatable<HMENU>
    {
        public readonly nint Value;
        public HMENU(nint value) => Value = value;
        public static HMENU Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HMENU value) => value.Value;
        public static explicit operator HMENU(nint value) => new HMENU(value);
        public static bool operator ==(HMENU left, HMENU right) => left.Value == right.Value;
        public static bool operator !=(HMENU left, HMENU right) => !(left == right);
        public bool Equals(HMENU other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HMENU other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public readonly partial struct HICON : IEquatable<HICON>
    {
        public readonly nint Value;
        public HICON(nint value) => Value = value;
        public static HICON Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HICON value) => value.Value;
        public static explicit operator HICON(nint value) => new HICON(value);
        public static bool operator ==(HICON left, HICON right) => left.Value == right.Value;
        public static bool operator !=(HICON left, HICON right) => !(left == right);
        public bool Equals(HICON other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HICON other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    [Flags]
    public enum GET_MENU_DEFAULT_ITEM_FLAGS : uint
    {
        GMDI_GOINTOPOPUPS = 0x2,
        GMDI_USEDISABLED = 0x1,
    }

    public enum WINDOW_LONG_PTR_INDEX
    {
        GWL_EXSTYLE = -20,
        GWL_STYLE = -16,
    }

    public enum GET_ANCESTOR_FLAGS : uint
    {
        GA_PARENT = 1,
        GA_ROOT = 2,
        GA_ROOTOWNER = 3,
    }
}

namespace Windows.Win32.UI.Input
{
    public enum INPUT_MESSAGE_DEVICE_TYPE
    {
        IMDT_UNAVAILABLE = 0,
        IMDT_KEYBOARD = 1,
        IMDT_MOUSE = 2,
        IMDT_TOUCH = 4,
        IMDT_PEN = 8,
        IMDT_TOUCHPAD = 16,
    }

    public enum INPUT_MESSAGE_ORIGIN_ID
    {
        IMO_UNAVAILABLE = 0,
        IMO_HARDWARE = 1,
        IMO_INJECTED = 2,
        IMO_SYSTEM = 4,
    }

    public struct INPUT_MESSAGE_SOURCE
    {
        public INPUT_MESSAGE_DEVICE_TYPE deviceType;
        public INPUT_MESSAGE_ORIGIN_ID originId;
    }
}

namespace Windows.Win32.UI.Controls
{
    public readonly partial struct HIMAGELIST : IEquatable<HIMAGELIST>
    {
        public readonly nint Value;
        public HIMAGELIST(nint value) => Value = value;
        public static HIMAGELIST Null => default;
        public bool IsNull => Value == default;
        public static implicit operator nint(HIMAGELIST value) => value.Value;
        public static explicit operator HIMAGELIST(nint value) => new HIMAGELIST(value);
        public static bool operator ==(HIMAGELIST left, HIMAGELIST right) => left.Value == right.Value;
        public static bool operator !=(HIMAGELIST left, HIMAGELIST right) => !(left == right);
        public bool Equals(HIMAGELIST other) => Value == other.Value;
        public override bool Equals(object? obj) => obj is HIMAGELIST other && Equals(other);
        public override int GetHashCode() => Value.GetHashCode();
    }

    public struct MARGINS
    {
        public int cxLeftWidth;
        public int cxRightWidth;
        public int cyTopHeight;
        public int cyBottomHeight;
    }
}

namespace Windows.Win32.UI.HiDpi
{
    public enum MONITOR_DPI_TYPE
    {
        MDT_EFFECTIVE_DPI = 0,
        MDT_ANGULAR_DPI = 1,
        MDT_RAW_DPI = 2,
        MDT_DEFAULT = 0,
    }
}

namespace Windows.Win32.Graphics.Dwm
{
    public enum DWMWINDOWATTRIBUTE
    {
        DWMWA_NCRENDERING_ENABLED = 1,
        DWMWA_NCRENDERING_POLICY = 2,
        DWMWA_EXTENDED_FRAME_BOUNDS = 9,
        DWMWA_CLOAKED = 14,
        DWMWA_USE_IMMERSIVE_DARK_MODE = 20,
        DWMWA_WINDOW_CORNER_PREFERENCE = 33,
        DWMWA_BORDER_COLOR = 34,
        DWMWA_CAPTION_COLOR = 35,
        DWMWA_TEXT_COLOR = 36,
        DWMWA_SYSTEMBACKDROP_TYPE = 38,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DWM_TIMING_INFO
    {
        public uint cbSize;
        public Windows.Win32.Foundation.UNSIGNED_RATIO rateRefresh;
        public ulong qpcRefreshPeriod;
        public Windows.Win32.Foundation.UNSIGNED_RATIO rateCompose;
        public ulong qpcVBlank;
        public ulong cRefresh;
        public uint cDXRefresh;
        public ulong qpcCompose;
        public ulong cFrame;
        public uint cDXPresent;
        public ulong cRefreshFrame;
        public ulong cFrameSubmitted;
        public uint cDXPresentSubmitted;
        public ulong cFrameConfirmed;
        public uint cDXPresentConfirmed;
        public ulong cRefreshConfirmed;
        public uint cDXRefreshConfirmed;
        public ulong cFramesLate;
        public uint cFramesOutstanding;
        public ulong cFrameDisplayed;
        public ulong qpcFrameDisplayed;
        public ulong cRefreshFrameDisplayed;
        public ulong cFrameComplete;
        public ulong qpcFrameComplete;
        public ulong cFramePending;
        public ulong qpcFramePending;
        public ulong cFramesDisplayed;
        public ulong cFramesComplete;
        public ulong cFramesPending;
        public ulong cFramesAvailable;
        public ulong cFramesDropped;
        public ulong cFramesMissed;
        public ulong cRefreshNextDisplayed;
        public ulong cRefreshNextPresented;
        public ulong cRefreshesDisplayed;
        public ulong cRefreshesPresented;
        public ulong cRefreshStarted;
        public ulong cPixelsReceived;
        public ulong cPixelsDrawn;
        public ulong cBuffersEmpty;
    }
}

namespace Windows.Win32.Foundation
{
    public struct UNSIGNED_RATIO
    {
        public uint uiNumerator;
        public uint uiDenominator;
    }
}

namespace Windows.Win32.Graphics.Dxgi.Common
{
    public enum DXGI_FORMAT : uint
    {
        DXGI_FORMAT_UNKNOWN = 0,
        DXGI_FORMAT_R8G8B8A8_UNORM = 28,
        DXGI_FORMAT_B8G8R8A8_UNORM = 87,
    }

    public struct DXGI_SAMPLE_DESC
    {
        public uint Count;
        public uint Quality;
    }
}
