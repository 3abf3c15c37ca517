using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D.Common;

[Guid("2CD9069E-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "No need to check again")]
public unsafe partial struct ID2D1SimplifiedGeometrySink_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T ppvObject) where T : class
    {
        void* pObject = null;
        try
        {
            Guid riid = typeof(T).GUID;
            HRESULT __retVal = QueryInterface(&riid, &pObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(pObject)!;
            return __retVal;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(pObject);
        }
    }

    public void AddLines(ReadOnlySpan<D2D_POINT_2F> points)
    {
        fixed (D2D_POINT_2F* pointsLocal = points)
        {
            AddLines(pointsLocal, (uint)points.Length);
        }
    }

    public void AddBeziers(ReadOnlySpan<D2D1_BEZIER_SEGMENT> beziers)
    {
        fixed (D2D1_BEZIER_SEGMENT* beziersLocal = beziers)
        {
            AddBeziers(beziersLocal, (uint)beziers.Length);
        }
    }

    public static readonly Guid IID_Guid = new(752420510, 4834, 4572, 159, 237, 0, 17, 67, 160, 85, 249);

    [StructLayout(LayoutKind.Sequential)]
    public struct Vtbl
    {
        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, uint> AddRef_2;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, uint> Release_3;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D1_FILL_MODE, void> SetFillMode_4;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D1_PATH_SEGMENT, void> SetSegmentFlags_5;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D_POINT_2F, D2D1_FIGURE_BEGIN, void> BeginFigure_6;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D_POINT_2F*, uint, void> AddLines_7;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D1_BEZIER_SEGMENT*, uint, void> AddBeziers_8;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, D2D1_FIGURE_END, void> EndFigure_9;

        internal unsafe delegate* unmanaged[Stdcall]<ID2D1SimplifiedGeometrySink_unmanaged*, HRESULT> Close_10;
    }
}
