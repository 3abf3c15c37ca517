/*
 * Wraps a Direct2D transformed geometry, meaning a source geometry paired with a 3x2 matrix. The
 * struct holds only the method-table pointer. QueryInterface<T> and IID_Guid follow the same
 * lookup and identity pattern as the other geometry wrappers here. GetTransform gives managed
 * callers an out-parameter form of the pointer-based call. Vtbl lays out the shared geometry slots
 * and then the two accessors specific to this interface.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Guid("2CD906BB-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial struct ID2D1TransformedGeometry_unmanaged : IComIID
{
    /// <summary>
    /// Sole field, so the struct's address is the native object's address. It points at the method
    /// table Vtbl mirrors.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Requests T's interface from the native object and wraps the result. The caller must inspect
    /// the returned HRESULT before using ppvObject.
    /// </summary>
    public unsafe HRESULT QueryInterface<T>(out T ppvObject) where T : class
    {
        void* pInterface = null;
        try
        {
            // T's Guid attribute supplies the IID, which ties the lookup to that interface's
            // declared identity.
            Guid iid = typeof(T).GUID;
            HRESULT hr = QueryInterface(&iid, &pInterface);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pInterface);
            return hr;
        }
        finally
        {
            // Always executes, so the reference the lookup added to pInterface is given back even
            // when ConvertToManaged throws.
            ComInterfaceMarshaller<T>.Free(pInterface);
        }
    }

    /// <inheritdoc cref="ID2D1TransformedGeometry_unmanaged.GetTransform(Common.D2D_MATRIX_3X2_F*)"/>
    [OverloadResolutionPriority(1)]
    public unsafe void GetTransform(out Common.D2D_MATRIX_3X2_F transform)
    {
        // Pins the caller's out variable and passes its address, so the native method writes the
        // matrix straight into the caller's storage without an intermediate copy.
        fixed (Common.D2D_MATRIX_3X2_F* pTransform = &transform)
        {
            // The native slot returns void, so this call reports no failure. Whatever the native
            // method writes is the caller's result.
            GetTransform(pTransform);
        }
    }

    /// <summary>
    /// Matches the Guid attribute on the struct and is exposed as a field through IComIID.
    /// </summary>
    public static readonly Guid IID_Guid = new Guid(0x2CD906BBu, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    /// <summary>
    /// Slot order must follow the native table: IUnknown in slots 1 to 3, the shared geometry
    /// methods in slots 4 to 17, and the source and transform accessors in slots 18 and 19.
    /// Reordering shifts later slots and misroutes every call after the change.
    /// </summary>
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, uint> Release_3;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, Common.D2D_RECT_F*, HRESULT> GetBounds_5;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.D2D_RECT_F*, HRESULT> GetWidenedBounds_6;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_POINT_2F, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> StrokeContainsPoint_7;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_POINT_2F, Common.D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> FillContainsPoint_8;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, ID2D1Geometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, D2D1_GEOMETRY_RELATION*, HRESULT> CompareWithGeometry_9;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, D2D1_GEOMETRY_SIMPLIFICATION_OPTION, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Simplify_10;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, ID2D1TessellationSink_unmanaged*, HRESULT> Tessellate_11;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, ID2D1Geometry_unmanaged*, D2D1_COMBINE_MODE, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> CombineWithGeometry_12;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Outline_13;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeArea_14;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeLength_15;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, float, Common.D2D_MATRIX_3X2_F*, float, Common.D2D_POINT_2F*, Common.D2D_POINT_2F*, HRESULT> ComputePointAtLength_16;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Widen_17;
        /// <summary>
        /// Returns void and writes the source geometry pointer through the out parameter, so there
        /// is no HRESULT to test.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, ID2D1Geometry_unmanaged**, void> GetSourceGeometry_18;
        /// <summary>
        /// The matrix is written into caller memory. The GetTransform overload above supplies that
        /// memory by pinning its out parameter.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1TransformedGeometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, void> GetTransform_19;
    }
}
