/*
 * Wraps two native calls: DestroyIcon releases an icon handle, and Fix enables one urlmon feature
 * setting through CoInternetSetFeatureEnabled.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.UI
{
	//Used to clean up the icon after use
	class User32 
	{
		[DllImport("User32.dll")]
		public extern static int DestroyIcon(IntPtr hIcon);
	}

	//See: http://support.microsoft.com/kb/912945
	static class IESoundFix
	{
		[DllImport("urlmon.dll")]
		[return: MarshalAs(UnmanagedType.Error)]
		private static extern int CoInternetSetFeatureEnabled(
			[MarshalAs(UnmanagedType.U4)] int FeatureEntry,
			[MarshalAs(UnmanagedType.U4)] int dwFlags,
			bool fEnable);
		public static void Fix()
		{
			// Any exception from the native call is swallowed, so Fix never throws.
			try {
			CoInternetSetFeatureEnabled(21, 2, true);
			}
			catch { }
		}
	}
}
