/*
 * Wraps a Direct2D geometry group as a raw COM object. The struct's only field is the object's
 * method-table pointer. QueryInterface<T> turns a native interface lookup into a managed wrapper.
 * IID_Guid exposes the interface identity through IComIID, and Vtbl lists the native method slots
 * in table order.
 */
using System;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

[global::System.Runtime.InteropServices.Guid("2CD906A6-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public partial struct ID2D1GeometryGroup_unmanaged : IComIID
{
    /// <summary>
    /// First and only field, so a pointer to this struct is a pointer to the native object itself.
    /// It points at the method table whose slots Vtbl describes, which is why no field may be added
    /// ahead of it.
    /// </summary>
    private unsafe void** lpVtbl;

    /// <summary>
    /// Asks the native object for the interface identified by T's GUID and returns a managed
    /// wrapper for it. The HRESULT from the native lookup is returned unchanged, so the caller must
    /// check it before relying on ppvObject.
    /// </summary>
    public unsafe HRESULT QueryInterface<T>(out T ppvObject) where T : class
    {
        void* pInterface = null;
        try
        {
            // The IID is taken from T's Guid attribute, so T must be a COM interface type that
            // carries the identity the native object answers to.
            Guid iid = typeof(T).GUID;
            HRESULT hr = QueryInterface(&iid, &pInterface);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pInterface);
            return hr;
        }
        finally
        {
            // Runs whether or not ConvertToManaged throws, so the reference the native lookup
            // placed in pInterface is always handed back to the marshaller.
            ComInterfaceMarshaller<T>.Free(pInterface);
        }
    }

    /// <summary>
    /// Holds the same identity as the Guid attribute on the struct, so IComIID callers can read it
    /// as a field instead of reflecting over the type.
    /// </summary>
    public static readonly Guid IID_Guid = new Guid(0x2CD906A6u, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    /// <summary>
    /// The field order mirrors the native method table. Slots 1 to 3 are the IUnknown methods,
    /// slots 4 to 17 are the geometry methods this table shares with the path and transformed
    /// geometry tables below, and slots 18 to 20 are specific to the group. Inserting, removing or
    /// reordering a field shifts every later slot, so calls would reach the wrong native method.
    /// </summary>
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, uint> AddRef_2;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, uint> Release_3;
        /// <summary>
        /// Returns void and writes the factory pointer through the out parameter, so there is no
        /// HRESULT to check here.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_MATRIX_3X2_F*, Common.D2D_RECT_F*, HRESULT> GetBounds_5;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.D2D_RECT_F*, HRESULT> GetWidenedBounds_6;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_POINT_2F, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> StrokeContainsPoint_7;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_POINT_2F, Common.D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> FillContainsPoint_8;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, ID2D1Geometry_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, D2D1_GEOMETRY_RELATION*, HRESULT> CompareWithGeometry_9;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, D2D1_GEOMETRY_SIMPLIFICATION_OPTION, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Simplify_10;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, ID2D1TessellationSink_unmanaged*, HRESULT> Tessellate_11;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, ID2D1Geometry_unmanaged*, D2D1_COMBINE_MODE, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> CombineWithGeometry_12;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Outline_13;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeArea_14;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeLength_15;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, float, Common.D2D_MATRIX_3X2_F*, float, Common.D2D_POINT_2F*, Common.D2D_POINT_2F*, HRESULT> ComputePointAtLength_16;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, Common.D2D_MATRIX_3X2_F*, float, Common.ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Widen_17;
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, Common.D2D1_FILL_MODE> GetFillMode_18;
        /// <summary>
        /// Returns the number of source geometries directly rather than through an HRESULT-checked
        /// out parameter.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, uint> GetSourceGeometryCount_19;
        /// <summary>
        /// Fills a caller-supplied array with source geometry pointers, up to the given count. The
        /// value from slot 19 is the length needed to receive them all.
        /// </summary>
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1GeometryGroup_unmanaged*, ID2D1Geometry_unmanaged**, uint, void> GetSourceGeometries_20;
    }
}
