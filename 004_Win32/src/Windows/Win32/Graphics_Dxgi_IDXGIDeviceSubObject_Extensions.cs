/*
 * Extension methods for IDXGIDeviceSubObject that take the key Guid by in, the data as a span, and
 * the requested interface as a type argument. The private-data methods pin the Guid and the byte
 * buffer before forwarding. GetParent and GetDevice build the interface ID from T and cast the
 * returned object to T. No state is held.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Dxgi_IDXGIDeviceSubObject_Extensions
{
    /// <summary>
    /// The size comes from pData.Length, so a 16-byte span passes a size of 16; an empty span
    /// passes a null pointer and a size of 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void SetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGIDeviceSubObject @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateData(Name_1, (uint)pData.Length, _pinned_pData);
        }
    }

    /// <summary>
    /// Only the Guid needs pinning, because pUnknown goes through as an object.
    /// </summary>
    public static unsafe void SetPrivateDataInterface(this global::Windows.Win32.Graphics.Dxgi.IDXGIDeviceSubObject @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateDataInterface(Name_1, pUnknown);
        }
    }

    /// <summary>
    /// Only the pointer reaches the callee, not pData.Length, so pDataSize alone tells it how large
    /// the buffer is; keep pDataSize no larger than pData.Length.
    /// </summary>
    public static unsafe void GetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGIDeviceSubObject @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.GetPrivateData(Name_1, ref pDataSize, _pinned_pData);
        }
    }

    /// <summary>
    /// The interface ID is typeof(T).GUID, and its address is passed. The returned object is cast
    /// to T, so a non-null object that is not a T throws InvalidCastException, while null stays
    /// null.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetParent<T>(this global::Windows.Win32.Graphics.Dxgi.IDXGIDeviceSubObject @this, out T ppParent)
        where T : class
    {
        global::System.Guid iid = typeof(T).GUID;
        object ppParent_local;
        @this.GetParent(&iid, out ppParent_local);
        ppParent = (T)ppParent_local;
    }

    /// <summary>
    /// Same scheme as GetParent: riid comes from T, and the result is cast to T.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetDevice<T>(this global::Windows.Win32.Graphics.Dxgi.IDXGIDeviceSubObject @this, out T ppDevice)
        where T : class
    {
        global::System.Guid riid = typeof(T).GUID;
        object ppDevice_local;
        @this.GetDevice(&riid, out ppDevice_local);
        ppDevice = (T)ppDevice_local;
    }
}
