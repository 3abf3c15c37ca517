using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>
/// Represents the backing store required to render a layer.
/// </summary>
[Guid("2CD9069B-12E2-11DC-9FED-001143A055F9")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1Layer_unmanaged : IComIID
{
    private void** lpVtbl;

    public HRESULT QueryInterface<T>(out T? ppvObject)
        where T : class
    {
        void* local_ppvObject = default;
        try
        {
            Guid riid = typeof(T).GUID;
            HRESULT __result = QueryInterface(&riid, &local_ppvObject);
            ppvObject = ComInterfaceMarshaller<T>.ConvertToManaged(local_ppvObject);
            return __result;
        }
        finally
        {
            ComInterfaceMarshaller<T>.Free(local_ppvObject);
        }
    }

    /// <summary>The interface identifier (IID) for the interface.</summary>
    public static readonly Guid IID_Guid = new(0x2CD9069B, 0x12E2, 0x11DC, 0x9F, 0xED, 0x00, 0x11, 0x43, 0xA0, 0x55, 0xF9);
}
