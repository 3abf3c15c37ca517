/*
 * Gives a managed ID2D1TransformedGeometry a native entry point for GetTransform. Every member
 * inherited from ID2D1Geometry and ID2D1Resource is an explicit body that throws
 * UnreachableException. ABI_GetTransform resolves the managed object from the COM dispatch
 * pointer, passes the caller's matrix pointer straight to GetTransform, and absorbs any exception,
 * since its void signature has no HRESULT to return.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Common = Windows.Win32.Graphics.Direct2D.Common;
using Foundation = Windows.Win32.Foundation;

/// <summary>
/// The runtime uses these bodies when an IDynamicInterfaceCastable object is cast to
/// ID2D1TransformedGeometry or one of its base interfaces.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal unsafe interface ITransformedGeometryImpl
	:
		global::Windows.Win32.Graphics.Direct2D.ID2D1TransformedGeometry,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry,
		global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{ 
	/// <summary>
	/// Typed as Direct2DInterfaceVtable; FixedAddressValueType keeps it at a single address, so a
	/// pointer taken to it stays valid while native code uses it.
	/// </summary>
	[global::System.Runtime.CompilerServices.FixedAddressValueType]
	static readonly Direct2DInterfaceVtable Vtable;

	/// <summary>
	/// GetFactory exists to satisfy ID2D1Resource; calling it through this implementation throws
	/// UnreachableException.
	/// </summary>
	void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory)
		=> throw new UnreachableException();

	/// <summary>
	/// worldTransform and bounds mirror the native pointer parameters; the body throws before
	/// dereferencing either.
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

	/// <summary>
	/// In the native shape the answer comes back through the BOOL pointer, but this body throws and
	/// writes nothing.
	/// </summary>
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
		Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();

	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Outline(
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();

	/// <summary>
	/// An out parameter must be assigned only on a normal return, so a body that always throws can
	/// leave area unassigned.
	/// </summary>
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

	unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Geometry.Widen(
		float strokeWidth,
		global::Windows.Win32.Graphics.Direct2D.ID2D1StrokeStyle strokeStyle,
		Common.D2D_MATRIX_3X2_F* worldTransform,
		float flatteningTolerance,
		Common.ID2D1SimplifiedGeometrySink geometrySink)
		=> throw new UnreachableException();
	
	/// <summary>
	/// CallConvMemberFunction gives the C++ member-function convention that native callers use for
	/// COM methods; __this_native is the dispatch pointer that the runtime maps back to the object.
	/// </summary>
	[global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
	internal static unsafe void ABI_GetTransform(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, Common.D2D_MATRIX_3X2_F* transform)
	{
		try
		{
			// GetInstance returns the managed object behind the dispatch, typed as
			// ID2D1TransformedGeometry, so the next call reaches its GetTransform.
			var __managedThis = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1TransformedGeometry>(__this_native);
			// transform is the caller's buffer, passed without copying, so any write the managed
			// GetTransform makes lands directly in native memory.
			__managedThis.GetTransform(transform);
		}
		catch (global::System.Exception __exception)
		{
			// With no return value the native caller cannot learn that the call failed; the
			// exception is only handed to ExceptionAsVoidMarshaller.
			global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
		}
	}
}
