using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class UI_Shell_IContextMenu_Extensions
{
	public static HRESULT QueryContextMenu (this Windows.Win32.UI.Shell.IContextMenu @this, [global::System.Diagnostics.CodeAnalysis.DisallowNull] SafeHandle? hmenu, uint indexMenu, uint idCmdFirst, uint idCmdLast, uint uFlags)
	{
		bool hmenuAddRef = false;
		try
		{
			Windows.Win32.UI.WindowsAndMessaging.HMENU hmenuLocal;
			if (hmenu is null)
				throw new ArgumentNullException(nameof (hmenu));
			else
				hmenu.DangerousAddRef(ref hmenuAddRef);
			hmenuLocal = (Windows.Win32.UI.WindowsAndMessaging.HMENU)hmenu.DangerousGetHandle();
			return @this.QueryContextMenu (hmenuLocal, indexMenu, idCmdFirst, idCmdLast, uFlags);
		}
		finally
		{
			if (hmenuAddRef)
				hmenu.DangerousRelease();
		}
	}

	public static unsafe void InvokeCommand (this Windows.Win32.UI.Shell.IContextMenu @this, in Windows.Win32.UI.Shell.CMINVOKECOMMANDINFO pici)
	{
		fixed (Windows.Win32.UI.Shell.CMINVOKECOMMANDINFO* piciLocal = &pici)
			@this.InvokeCommand (piciLocal);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void GetCommandString (this Windows.Win32.UI.Shell.IContextMenu @this, nuint idCmd, uint uType, Windows.Win32.Foundation.PSTR pszName, uint cchMax)
	{
		{
			@this.GetCommandString (idCmd, uType, null, pszName, cchMax);
		}
	}
}
