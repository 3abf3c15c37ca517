using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using Windows.Win32.Foundation;

namespace Windows.Win32.Graphics.Direct2D;

/// <summary>Represents a bitmap resource. The bitmap interface is implemented by the system.</summary>
[Guid("A2296057-EA42-4099-983B-539FB6505426")]
[SupportedOSPlatform("windows6.1")]
[GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public unsafe partial struct ID2D1Bitmap_unmanaged : IComIID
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
    public static readonly Guid IID_Guid = new(2720620631u, 59970, 16537, 152, 59, 83, 159, 182, 80, 84, 38);
}
