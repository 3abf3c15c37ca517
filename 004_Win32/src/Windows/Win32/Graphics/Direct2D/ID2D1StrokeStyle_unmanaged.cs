using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

#pragma warning disable CA1416

[Guid("2CD9069D-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1StrokeStyle_unmanaged : IComIID
{
    private void** lpVtbl;

    /// <summary>Retrieves the IID or interface identifier for the ID2D1StrokeStyle interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD9069D, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);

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

    public struct Vtbl
    {
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, Guid*, void**, HRESULT> QueryInterface_1;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, uint> AddRef_2;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, uint> Release_3;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, ID2D1Factory_unmanaged**, void> GetFactory_4;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, D2D1_CAP_STYLE> GetStartCap_5;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, D2D1_CAP_STYLE> GetEndCap_6;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, D2D1_CAP_STYLE> GetDashCap_7;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, float> GetMiterLimit_8;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, D2D1_LINE_JOIN> GetLineJoin_9;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, float> GetDashOffset_10;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, D2D1_DASH_STYLE> GetDashStyle_11;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, uint> GetDashesCount_12;
        internal delegate* unmanaged[Stdcall]<ID2D1StrokeStyle_unmanaged*, float*, uint, void> GetDashes_13;
    }
}
