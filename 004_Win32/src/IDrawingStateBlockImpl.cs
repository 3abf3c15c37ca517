/*
 * Lets native Direct2D code call into a managed ID2D1DrawingStateBlock through a COM vtable. Each
 * ABI_ method is a native entry point: it recovers the managed object from the dispatch pointer,
 * forwards the call, and catches any exception so that none crosses into native code.
 * DrawingStateBlockComType then gives the interface ID and the address of the fixed Vtable field
 * to the COM wrappers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

/// <summary>
/// The runtime uses these bodies when an object that implements IDynamicInterfaceCastable is cast
/// to ID2D1DrawingStateBlock or ID2D1Resource.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface IDrawingStateBlockImpl
	:
		global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
	/// <summary>
	/// FixedAddressValueType keeps this static struct at one address, so the raw pointer that
	/// DrawingStateBlockComType takes to it stays valid for native callers; without it the field's
	/// storage could move.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	static readonly DrawingStateBlockVtable Vtable;
	/// <summary>
	/// Exists only to satisfy ID2D1Resource; a call through this implementation throws
	/// UnreachableException.
	/// </summary>
	void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
		=> throw new UnreachableException();
	/// <summary>
	/// CallConvMemberFunction matches the C++ member-function convention that native COM callers
	/// use, and the first argument is the dispatch pointer that GetInstance maps back to the
	/// managed object.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_GetDescription(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION* stateDescription)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock>(__this_native);
			__managedThis.GetDescription(stateDescription);
		}
		catch (global::System.Exception __exception)
		{
			// An exception must not escape an UnmanagedCallersOnly method, so it goes to
			// ExceptionAsVoidMarshaller; with a void return the native caller receives no error
			// status.
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}

	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_SetDescription(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_DRAWING_STATE_DESCRIPTION* stateDescription)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock>(__this_native);
			__managedThis.SetDescription(stateDescription);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_SetTextRenderingParams(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __textRenderingParams_native)
	{
		Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams textRenderingParams = default;
		try
		{
			// The native argument is converted to a managed interface before the managed this is
			// resolved; a failure in either step lands in the same catch, and
			// SetTextRenderingParams is then not called.
			textRenderingParams = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>.ConvertToManaged(__textRenderingParams_native)!;
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1DrawingStateBlock>(__this_native);
			__managedThis.SetTextRenderingParams(textRenderingParams);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
}
internal unsafe class DrawingStateBlockComType
	: global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IDrawingStateBlockImpl.Vtable);
	public static Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 57, 110, 80, 40, 246, 235, 161, 70, 187, 71, 253, 133, 86, 90, 185, 87 });
}
