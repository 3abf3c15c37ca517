/*
 * Receives geometry segments from native Direct2D into a managed ID2D1GeometrySink. Only the
 * sink's own segment methods get ABI_ entry points, and the members it inherits from
 * ID2D1SimplifiedGeometrySink have bodies that throw. Each entry point resolves the managed sink
 * from the dispatch pointer, forwards its arguments as received, and catches exceptions, because
 * the methods return void and nothing may unwind into native code. GeometrySinkComType publishes
 * the interface ID and the address of the pinned Vtable.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Common = Windows.Win32.Graphics.Direct2D.Common;

/// <summary>
/// Used by the runtime when an IDynamicInterfaceCastable object is cast to ID2D1GeometrySink or
/// ID2D1SimplifiedGeometrySink.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface IGeometrySinkImpl
	:
		global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink,
		global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink
{
	/// <summary>
	/// Pinned with FixedAddressValueType, so the pointer that GeometrySinkComType takes with
	/// Unsafe.AsPointer keeps pointing at this struct for as long as native code holds it.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	static readonly GeometrySinkVtable Vtable;
	/// <summary>
	/// These inherited members throw UnreachableException if invoked through this implementation,
	/// whatever their arguments.
	/// </summary>
	void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.SetFillMode(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_FILL_MODE fillMode)
		=> throw new UnreachableException();
	void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.SetSegmentFlags(Common.D2D1_PATH_SEGMENT vertexFlags)
		=> throw new UnreachableException();
	void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.BeginFigure(Common.D2D_POINT_2F startPoint, Common.D2D1_FIGURE_BEGIN figureBegin)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.AddLines(Common.D2D_POINT_2F* points, uint pointsCount)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.AddBeziers (Common.D2D1_BEZIER_SEGMENT* beziers, uint beziersCount)
		=> throw new UnreachableException();
	void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.EndFigure(Common.D2D1_FIGURE_END figureEnd)
		=> throw new UnreachableException();
	void global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink.Close()
		=> throw new UnreachableException();
	
	/// <summary>
	/// The point arrives by value, so unlike the other entry points here there is no native pointer
	/// for the managed AddLine to dereference.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_AddLine(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, Common.D2D_POINT_2F point)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>(__this_native);
			__managedThis.AddLine(point);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
	/// <summary>
	/// The segment pointer is forwarded without copying, so the managed AddBezier sees the caller's
	/// memory directly.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_AddBezier(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, Common.D2D1_BEZIER_SEGMENT* bezier)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>(__this_native);
			__managedThis.AddBezier(bezier);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_AddQuadraticBezier(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT* bezier)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>(__this_native);
			__managedThis.AddQuadraticBezier(bezier);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
	/// <summary>
	/// The array pointer and count pass through unchanged: reading no more than beziersCount
	/// segments from beziers is left to the managed AddQuadraticBeziers, and a count of zero
	/// reaches it as zero.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_AddQuadraticBeziers(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_QUADRATIC_BEZIER_SEGMENT* beziers, uint beziersCount)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>(__this_native);
			__managedThis.AddQuadraticBeziers(beziers, beziersCount);
		}
		catch (global::System.Exception __exception)
		{
			// Here too the exception is absorbed by ExceptionAsVoidMarshaller, since the void
			// signature leaves no HRESULT to report it with.
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_AddArc(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_ARC_SEGMENT* arc)
	{
		try
		{
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>(__this_native);
			__managedThis.AddArc(arc);
		}
		catch (global::System.Exception __exception)
		{
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
}
internal unsafe class GeometrySinkComType
	: global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IGeometrySinkImpl.Vtable);
	/// <summary>
	/// The 16 bytes go through the Guid(ReadOnlySpan&lt;byte&gt;) constructor, which reads the
	/// first three fields little-endian; the result is the ID that the COM wrappers pair with this
	/// vtable.
	/// </summary>
	public static Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 159, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
