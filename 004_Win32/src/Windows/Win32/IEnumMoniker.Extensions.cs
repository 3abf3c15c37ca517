using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IEnumMoniker_Extensions
{
	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Next (this Windows.Win32.System.Com.IEnumMoniker @this, Windows.Win32.System.Com.IMoniker[] rgelt, out uint pceltFetched)
	{
		fixed (uint* pceltFetchedLocal = &pceltFetched)
			return @this.Next (rgelt is null ? (uint)0 : unchecked((uint)rgelt.Length), rgelt, pceltFetchedLocal);
	}

	public static unsafe HRESULT Next (this Windows.Win32.System.Com.IEnumMoniker @this, Windows.Win32.System.Com.IMoniker[] rgelt)
	{
		{
			return @this.Next (rgelt is null ? (uint)0 : unchecked((uint)rgelt.Length), rgelt, null);
		}
	}
}
