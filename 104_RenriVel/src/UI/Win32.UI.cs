// More of the code's own Win32 wrapper (WinApi.Win32, 076): the user32, kernel32 and shell32 calls and constants
// that the UI's message filters, drag-and-drop data objects and the HTML editor make (Windows only; elsewhere the
// calls are not reached or fail as any P/Invoke to a missing library does).
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using FILETIME = System.Runtime.InteropServices.ComTypes.FILETIME;

namespace WinApi
{
	// The lParam of WM_WINDOWPOSCHANGING/WM_WINDOWPOSCHANGED (the detached sidebar box snaps while dragged).
	[StructLayout(LayoutKind.Sequential)]
	public struct WINDOWPOS
	{
		public IntPtr hwnd;
		public IntPtr hwndInsertAfter;
		public int x;
		public int y;
		public int cx;
		public int cy;
		public uint flags;
	}

	public static partial class Win32
	{
		public const int S_OK = 0;

		// FILEDESCRIPTOR.dwFlags
		public const uint FD_CREATETIME = 0x00000008;
		public const uint FD_WRITESTIME = 0x00000020;
		public const uint FD_FILESIZE = 0x00000040;
		public const uint FD_UNICODE = 0x80000000;

		public static bool SUCCEEDED(int hr) => hr >= 0;

		// The file and URL scheme association lookup of Utils.Integration.
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode, EntryPoint = "AssocQueryStringW")]
		public static extern HResult AssocQueryString(AssocF flags, AssocStr str, string pszAssoc, string pszExtra, System.Text.StringBuilder pszOut, ref uint pcchOut);

		// The network path test of Utils.CloudPathDetector.
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode, EntryPoint = "PathIsNetworkPathW")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PathIsNetworkPath(string pszPath);

		// The domain membership test of Utils.DomainUtils; the buffer is freed with NetApiBufferFree.
		[DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
		public static extern int NetGetJoinInformation(string lpServer, ref nint lpNameBuffer, ref NetJoinStatus bufferType);

		[DllImport("netapi32.dll")]
		public static extern int NetApiBufferFree(nint buffer);

		// NETSETUP_JOIN_STATUS
		public enum NetJoinStatus
		{
			NetSetupUnknownStatus = 0,
			NetSetupUnjoined,
			NetSetupWorkgroupName,
			NetSetupDomainName
		}

		// SetWindowPos hWndInsertAfter: above all non-topmost windows (the notification forms).
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

		// Flashes the caption and taskbar button of a window once (the chat window on a new message).
		[DllImport("user32.dll")]
		public static extern bool FlashWindow(IntPtr hWnd, bool bInvert);

		// The layered-window drawing of the notification forms (FormLayered).
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct BLENDFUNCTION
		{
			public byte BlendOp;
			public byte BlendFlags;
			public byte SourceConstantAlpha;
			public byte AlphaFormat;
		}

		public enum BlendFlags : int
		{
			ULW_COLORKEY = 0x00000001,
			ULW_ALPHA = 0x00000002,
			ULW_OPAQUE = 0x00000004
		}

		[DllImport("user32.dll")]
		public static extern IntPtr GetWindowDC(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DeleteDC(IntPtr hDC);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref System.Drawing.Point pptDst, ref System.Drawing.Size psize,
			IntPtr hdcSrc, ref System.Drawing.Point pprSrc, int crKey, ref BLENDFUNCTION pblend, BlendFlags dwFlags);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetCursorInfo(ref CURSORINFO pci);

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO pGestureInfo);

		[DllImport("user32.dll")]
		public static extern short GetKeyState(int nVirtKey);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool AllowSetForegroundWindow(int dwProcessId);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetKeyboardState(byte[] lpKeyState);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetDiskFreeSpaceEx(string lpDirectoryName, ref ulong lpFreeBytesAvailable, ref ulong lpTotalNumberOfBytes, ref ulong lpTotalNumberOfFreeBytes);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalReAlloc(IntPtr hMem, IntPtr dwBytes, uint uFlags);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GlobalUnlock(IntPtr hMem);

		[DllImport("kernel32.dll")]
		public static extern UIntPtr GlobalSize(IntPtr hMem);

		[DllImport("kernel32.dll")]
		public static extern IntPtr GlobalFree(IntPtr hMem);

		[DllImport("shell32.dll")]
		public static extern int SHCreateStdEnumFmtEtc(uint cfmt, FORMATETC[] afmt, out IEnumFORMATETC ppenumFormatEtc);
	}

	/// <summary>The cursor state GetCursorInfo fills (flags 0: the cursor is hidden).</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CURSORINFO
	{
		public int cbSize;
		public int flags;
		public IntPtr hCursor;
		public POINT ptScreenPos;
	}

	/// <summary>A point of two 16-bit coordinates, as in GESTUREINFO.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINTS
	{
		public short x;
		public short y;
	}

	/// <summary>The gesture GetGestureInfo fills for a WM_GESTURE message.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GESTUREINFO
	{
		public int cbSize;
		public int dwFlags;
		public int dwID;
		public IntPtr hwndTarget;
		public POINTS ptsLocation;
		public int dwInstanceID;
		public int dwSequenceID;
		public ulong ullArguments;
		public int cbExtraArgs;
	}

	/// <summary>The header of a FileGroupDescriptor(W) clipboard format: the number of file descriptors that follow.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct FILEGROUPDESCRIPTOR
	{
		public uint cItems;
	}

	/// <summary>One file of a FileGroupDescriptorW clipboard format (the name in UTF-16).</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	public struct FILEDESCRIPTORW
	{
		public uint dwFlags;
		public Guid clsid;
		public int sizelCx;
		public int sizelCy;
		public int pointlX;
		public int pointlY;
		public uint dwFileAttributes;
		public FILETIME ftCreationTime;
		public FILETIME ftLastAccessTime;
		public FILETIME ftLastWriteTime;
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
	}

	/// <summary>One file of a FileGroupDescriptor clipboard format (the name in the ANSI code page).</summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct FILEDESCRIPTOR
	{
		public uint dwFlags;
		public Guid clsid;
		public int sizelCx;
		public int sizelCy;
		public int pointlX;
		public int pointlY;
		public uint dwFileAttributes;
		public FILETIME ftCreationTime;
		public FILETIME ftLastAccessTime;
		public FILETIME ftLastWriteTime;
		public uint nFileSizeHigh;
		public uint nFileSizeLow;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string cFileName;
	}

	public enum HResult : int
	{
		S_OK = 0
	}

	[Flags]
	public enum AssocF : uint
	{
		Protocol = 0x00001000,
		InitForFile = 0x00002000
	}

	public enum AssocStr
	{
		FriendlyAppName = 4
	}
}
