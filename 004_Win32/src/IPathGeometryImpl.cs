/*
 * Exposes a managed ID2D1PathGeometry to native Direct2D callers, with Stream as its one native
 * entry point. Members inherited from ID2D1Geometry and ID2D1Resource have bodies that throw
 * UnreachableException. ABI_Stream turns the native sink pointer into a managed ID2D1GeometrySink,
 * resolves the managed geometry, calls Stream and reports the outcome as an HRESULT.
 * PathGeometryComType gives the interface ID and the pinned Vtable's address to the COM wrappers.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Common = Windows.Win32.Graphics.Direct2D.Common;
using Foundation = Windows.Win32.Foundation;

/// <summary>
/// The runtime picks up these bodies when an IDynamicInterfaceCastable object is cast to
/// ID2D1PathGeometry, ID2D1Geometry or ID2D1Resource.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface IPathGeometryImpl
	:
		global::Windows.Win32.Graphics.Direct2D.ID2D1PathGeometry,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
	/// <summary>
	/// FixedAddressValueType keeps this struct at one address, which PathGeometryComType relies on
	/// when it returns a raw pointer to it.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	static readonly PathGeometryVtable Vtable;
	void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
		=> throw new UnreachableException();
	/// <summary>
	/// The pointer parameters follow the native signature; like the other geometry queries here,
	/// the body throws UnreachableException without reading them.
	/// </summary>
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.GetBounds(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		Common.D2D_RECT_F* bounds)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.GetWidenedBounds(
		float strokeWidth,
		global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Common.D2D_RECT_F* bounds)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.StrokeContainsPoint(
		Common.D2D_POINT_2F point,
		float strokeWidth,
		global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Foundation.BOOL* contains)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.FillContainsPoint(
		Common.D2D_POINT_2F point,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Foundation.BOOL* contains)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.CompareWithGeometry(
		global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry,
		Common.D2D_MATRIX_3X2_F* inputGeometryTransform,
		float flatteningTolerance,
		D2D1_GEOMETRY_RELATION* relation)
		=> throw new UnreachableException();
	/// <summary>
	/// Simplify receives its sink as a managed interface rather than a raw pointer; the stub throws
	/// before using it.
	/// </summary>
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Simplify(
		D2D1_GEOMETRY_SIMPLIFICATION_OPTION simplificationOption,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Tessellate(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink tessellationSink)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.CombineWithGeometry(
		global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry inputGeometry,
		D2D1_COMBINE_MODE combineMode,
		Common.D2D_MATRIX_3X2_F* inputGeometryTransform,
		float flatteningTolerance,
		global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Outline(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputeArea(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		out float area)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputeLength(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		out float length)
		=> throw new UnreachableException();
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.ComputePointAtLength(
		float length,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Common.D2D_POINT_2F* point,
		Common.D2D_POINT_2F* unitTangentVector)
		=> throw new UnreachableException();
	/// <summary>
	/// Reaching this body with any stroke width or style throws UnreachableException, and nothing
	/// is written to geometrySink.
	/// </summary>
	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Widen(
		float strokeWidth,
		global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		global::Windows.Win32.Graphics.Direct2D.Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();
	
	/// <summary>
	/// Unlike the void entry points elsewhere, this one returns an int HRESULT, so a failure can
	/// reach the native caller.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe int ABI_Stream(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __geometrySink_native)
	{
		global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink geometrySink = default;
		int __retVal = default;
		try
		{
			// The sink is converted before the managed this is resolved, so a failed conversion
			// goes to the catch without Stream being called.
			geometrySink = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1GeometrySink>.ConvertToManaged(__geometrySink_native)!;
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1PathGeometry>(__this_native);
			__managedThis.Stream(geometrySink);
			// Set only after Stream returns, so 0 (S_OK) means the call finished without throwing.
			__retVal = 0;
		}
		catch (global::System.Exception __exception)
		{
			// Yields the exception's HResult, so the native caller sees a failure code instead of
			// 0.
			__retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
		}
		return __retVal;
	}
}
internal unsafe class PathGeometryComType
	: global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
	public static void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IPathGeometryImpl.Vtable);
	/// <summary>
	/// The 16 bytes are read by Guid(ReadOnlySpan&lt;byte&gt;), with the first three fields taken
	/// little-endian; this is the interface ID that the COM wrappers pair with Vtable.
	/// </summary>
	public static Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 165, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
