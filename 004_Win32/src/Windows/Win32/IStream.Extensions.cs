using System.CodeDom.Compiler;
using System.IO;
using System.Runtime.CompilerServices;
using global::System;
using Windows.Win32.Foundation;

namespace Windows.Win32;

[GeneratedCode ("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class System_Com_IStream_Extensions
{
	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Read (this Windows.Win32.System.Com.IStream @this, global::System.Span<byte> pv, out uint pcbRead)
	{
		fixed (uint* pcbReadLocal = &pcbRead) fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Read (pvLocal, unchecked((uint)pv.Length), pcbReadLocal);
	}

	public static unsafe HRESULT Read (this Windows.Win32.System.Com.IStream @this, global::System.Span<byte> pv)
	{
		fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Read (pvLocal, unchecked((uint)pv.Length), null);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe HRESULT Write (this Windows.Win32.System.Com.IStream @this, global::System.ReadOnlySpan<byte> pv, out uint pcbWritten)
	{
		fixed (uint* pcbWrittenLocal = &pcbWritten) fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Write (pvLocal, unchecked((uint)pv.Length), pcbWrittenLocal);
	}

	public static unsafe HRESULT Write (this Windows.Win32.System.Com.IStream @this, global::System.ReadOnlySpan<byte> pv)
	{
		fixed (byte* pvLocal = &pv.GetPinnableReference())
			return @this.Write (pvLocal, unchecked((uint)pv.Length), null);
	}

	public static unsafe void Seek (this Windows.Win32.System.Com.IStream @this, long dlibMove, SeekOrigin dwOrigin, out ulong plibNewPosition)
	{
		fixed (ulong* plibNewPositionLocal = &plibNewPosition)
			@this.Seek (dlibMove, dwOrigin, plibNewPositionLocal);
	}

	[OverloadResolutionPriority (1)]
	public static unsafe void Seek (this Windows.Win32.System.Com.IStream @this, long dlibMove, SeekOrigin dwOrigin)
	{
		{
			@this.Seek (dlibMove, dwOrigin, null);
		}
	}

	public static unsafe void CopyTo (this Windows.Win32.System.Com.IStream @this, Windows.Win32.System.Com.IStream pstm, ulong cb, out ulong pcbRead, out ulong pcbWritten)
	{
		fixed (ulong* pcbWrittenLocal = &pcbWritten) fixed (ulong* pcbReadLocal = &pcbRead)
			@this.CopyTo (pstm, cb, pcbReadLocal, pcbWrittenLocal);
	}

	public static unsafe void CopyTo (this Windows.Win32.System.Com.IStream @this, Windows.Win32.System.Com.IStream pstm, ulong cb)
	{
		{
			@this.CopyTo (pstm, cb, null, null);
		}
	}

	public static unsafe void Stat (this Windows.Win32.System.Com.IStream @this, out Windows.Win32.System.Com.STATSTG pstatstg, Windows.Win32.System.Com.STATFLAG grfStatFlag)
	{
		fixed (Windows.Win32.System.Com.STATSTG* pstatstgLocal = &pstatstg)
			@this.Stat (pstatstgLocal, grfStatFlag);
	}
}
