/*
 * Holds Windows Shell interop pieces: COM interface IDs, context-menu constants, and a helper that
 * frees item ID lists.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.System.Com;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;

namespace RenriVel.UI;

internal static class ShellInterop
{
	private static Guid IID_IContextMenu = new Guid("000214e4-0000-0000-c000-000000000046");
	private static Guid IID_IShellFolder = new Guid("000214E6-0000-0000-C000-000000000046");

	private const uint CMF_DEFAULTONLY = 0x00000001;
	private const uint SCRATCH_QCM_FIRST = 0x00000000;
	private const uint SCRATCH_QCM_LAST = 0xffffffff;
	private const uint CMIC_MASK_UNICODE = 0x00004000;
	private const int SW_SHOWNORMAL = 1;

	private static unsafe void FreePIDL(ITEMIDLIST* pidl)
	{
		// Shell item ID lists come from the shell's task allocator, so they are released through
		// the IMalloc that SHGetMalloc returns.
		var result = PInvoke.SHGetMalloc(out var malloc);
		if (result.Succeeded)
		{
			malloc.Free(pidl);
		}
	}
}
