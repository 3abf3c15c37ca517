using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_ISequentialStream_Extensions
{
	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Read (this Windows.Win32.System.Com.ISequentialStream @this, global::System.Span<byte> pv, out uint pcbRead)
	{
		fixed (uint* pcbReadLocal = &pcbRead) fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Read (pvLocal, unchecked((uint)pv.Length), pcbReadLocal);
	}

	public static unsafe HRESULT Read (this Windows.Win32.System.Com.ISequentialStream @this, global::System.Span<byte> pv)
	{
		fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Read (pvLocal, unchecked((uint)pv.Length), null);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Write (this Windows.Win32.System.Com.ISequentialStream @this, global::System.ReadOnlySpan<byte> pv, out uint pcbWritten)
	{
		fixed (uint* pcbWrittenLocal = &pcbWritten) fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Write (pvLocal, unchecked((uint)pv.Length), pcbWrittenLocal);
	}

	public static unsafe HRESULT Write (this Windows.Win32.System.Com.ISequentialStream @this, global::System.ReadOnlySpan<byte> pv)
	{
		fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Write (pvLocal, unchecked((uint)pv.Length), null);
	}
}
