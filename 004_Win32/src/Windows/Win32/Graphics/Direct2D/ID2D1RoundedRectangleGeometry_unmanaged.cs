using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;
using Windows.Win32.Graphics.Direct2D.Common;

namespace Windows.Win32.Graphics.Direct2D;

#pragma warning disable CA1416

[Guid("2CD906A3-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1RoundedRectangleGeometry_unmanaged : IComIID
{
    private void** lpVtbl;

    /// <summary>Retrieves the IID or interface identifier for the ID2D1RoundedRectangleGeometry interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD906A3, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

    public HRESULT QueryInterface<T>(out T? ppvObject)
        where T : class
    {
        void* value = default;
        try
        {
            var riid = typeof(T).GUID;
            HRESULT __retVal = QueryInterface(&riid, &value);
            ppvObject = System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.ConvertToManaged(value);
            return __retVal;
        }
        finally
        {
            System.Runtime.InteropServices.Marshalling.ComInterfaceMarshaller<T>.Free(value);
        }
    }

    [OverloadResolutionPriority(1)]
    public void GetRoundedRect(out D2D1_ROUNDED_RECT roundedRect)
    {
        fixed (D2D1_ROUNDED_RECT* lproundedRect = &roundedRect)
        {
            GetRoundedRect(lproundedRect);
        }
    }

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_MATRIX_3X2_F*, D2D_RECT_F*, HRESULT> GetBounds_5;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, D2D_RECT_F*, HRESULT> GetWidenedBounds_6;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_POINT_2F, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> StrokeContainsPoint_7;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_POINT_2F, D2D_MATRIX_3X2_F*, float, BOOL*, HRESULT> FillContainsPoint_8;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, ID2D1Geometry_unmanaged*, D2D_MATRIX_3X2_F*, float, D2D1_GEOMETRY_RELATION*, HRESULT> CompareWithGeometry_9;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D1_GEOMETRY_SIMPLIFICATION_OPTION, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Simplify_10;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1TessellationSink_unmanaged*, HRESULT> Tessellate_11;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, ID2D1Geometry_unmanaged*, D2D1_COMBINE_MODE, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> CombineWithGeometry_12;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Outline_13;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeArea_14;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D_MATRIX_3X2_F*, float, float*, HRESULT> ComputeLength_15;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, float, D2D_MATRIX_3X2_F*, float, D2D_POINT_2F*, D2D_POINT_2F*, HRESULT> ComputePointAtLength_16;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, float, ID2D1StrokeStyle_unmanaged*, D2D_MATRIX_3X2_F*, float, ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Widen_17;
        internal delegate* unmanaged[Stdcall]<ID2D1RoundedRectangleGeometry_unmanaged*, D2D1_ROUNDED_RECT*, void> GetRoundedRect_18;
    }
}
