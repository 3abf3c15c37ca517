using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class UI_Shell_IEnumIDList_Extensions
{
	public static unsafe HRESULT Next (this Windows.Win32.UI.Shell.IEnumIDList @this, uint celt, Windows.Win32.UI.Shell.Common.ITEMIDLIST** rgelt, out uint pceltFetched)
	{
		fixed (uint* pceltFetchedLocal = &pceltFetched)
			return @this.Next (celt, rgelt, pceltFetchedLocal);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Next (this Windows.Win32.UI.Shell.IEnumIDList @this, uint celt, Windows.Win32.UI.Shell.Common.ITEMIDLIST** rgelt)
	{
		{
			return @this.Next (celt, rgelt, null);
		}
	}
}
