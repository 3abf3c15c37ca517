using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IEnumString_Extensions
{
	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Next (this Windows.Win32.System.Com.IEnumString @this, global::System.Span<Windows.Win32.Foundation.PWSTR> rgelt, out uint pceltFetched)
	{
		fixed (uint* pceltFetchedLocal = &pceltFetched) fixed (Windows.Win32.Foundation.PWSTR* rgeltLocal = &rgelt.GetPinnableReference())
			return @this.Next (unchecked((uint)rgelt.Length), rgeltLocal, pceltFetchedLocal);
	}

	public static unsafe HRESULT Next (this Windows.Win32.System.Com.IEnumString @this, global::System.Span<Windows.Win32.Foundation.PWSTR> rgelt)
	{
		fixed (Windows.Win32.Foundation.PWSTR* rgeltLocal = &rgelt.GetPinnableReference())
			return @this.Next (unchecked((uint)rgelt.Length), rgeltLocal, null);
	}
}
