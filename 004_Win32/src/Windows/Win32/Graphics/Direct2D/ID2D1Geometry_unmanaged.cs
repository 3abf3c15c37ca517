using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.CodeDom.Compiler;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

[Guid("2CD906A1-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1Geometry_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject)
        where T : class
    {
        void* ppvObject2 = default(void*);
        try
        {
            global::System.Guid iID_Guid = typeof(T).GUID;
            HRESULT result = QueryInterface(&iID_Guid, &ppvObject2);
            ppvObject = global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(ppvObject2);
            return result;
        }
        finally
        {
            global::System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(ppvObject2);
        }
    }

    public static readonly global::System.Guid IID_Guid = new global::System.Guid(0x2CD906A1, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, global::System.Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, D2D_RECT_F*, HRESULT> GetBounds_5;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, D2D_RECT_F*, HRESULT> GetWidenedBounds_6;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_POINT_2F, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> StrokeContainsPoint_7;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_POINT_2F, D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> FillContainsPoint_8;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, D2D1_GEOMETRY_RELATION*, HRESULT> CompareWithGeometry_9;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D1_GEOMETRY_SIMPLIFICATION_OPTION, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Simplify_10;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1TessellationSink_unmanaged*, HRESULT> Tessellate_11;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, ID2D1Geometry_unmanaged*, D2D1_COMBINE_MODE, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> CombineWithGeometry_12;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Outline_13;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeArea_14;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeLength_15;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, float, D2D_MATRIX_3X2_F*, float, D2D_POINT_2F*, D2D_POINT_2F*, HRESULT> ComputePointAtLength_16;
        internal delegate* unmanaged[Stdcall]<ID2D1Geometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Widen_17;
    }
}
