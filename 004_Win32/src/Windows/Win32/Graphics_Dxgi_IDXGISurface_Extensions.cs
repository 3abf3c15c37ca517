/*
 * Extension methods for IDXGISurface covering private data, parent and device lookup, and Map.
 * Each one pins its Guid, span or out struct with a fixed statement and forwards the address to
 * the interface method of the same name. The generic methods derive the interface ID from T and
 * cast the returned object to T.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Dxgi_IDXGISurface_Extensions
{
    /// <summary>
    /// The size is taken from the span's length, so the size and the pointer always describe the
    /// same bytes; an empty span passes null and 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void SetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateData(Name_1, (uint)pData.Length, _pinned_pData);
        }
    }

    public static unsafe void SetPrivateDataInterface(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateDataInterface(Name_1, pUnknown);
        }
    }

    /// <summary>
    /// pDataSize is the only buffer size the callee sees, so it should not exceed pData.Length.
    /// </summary>
    public static unsafe void GetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.GetPrivateData(Name_1, ref pDataSize, _pinned_pData);
        }
    }

    /// <summary>
    /// Asks for the interface whose ID is typeof(T).GUID; the cast to T throws InvalidCastException
    /// if a non-null result is not a T.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetParent<T>(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, out T ppParent)
        where T : class
    {
        global::System.Guid iid = typeof(T).GUID;
        object ppParent_local;
        @this.GetParent(&iid, out ppParent_local);
        ppParent = (T)ppParent_local;
    }

    /// <summary>
    /// Same as GetParent, using riid to request the device.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetDevice<T>(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, out T ppDevice)
        where T : class
    {
        global::System.Guid riid = typeof(T).GUID;
        object ppDevice_local;
        @this.GetDevice(&riid, out ppDevice_local);
        ppDevice = (T)ppDevice_local;
    }

    /// <summary>
    /// The out mapped-rect struct is pinned so the callee can fill it in directly; MapFlags is
    /// passed by value.
    /// </summary>
    public static unsafe void Map(this global::Windows.Win32.Graphics.Dxgi.IDXGISurface @this, out global::Windows.Win32.Graphics.Dxgi.DXGI_MAPPED_RECT pLockedRect, global::Windows.Win32.Graphics.Dxgi.DXGI_MAP_FLAGS MapFlags)
    {
        fixed (global::Windows.Win32.Graphics.Dxgi.DXGI_MAPPED_RECT* pLockedRect_1 = &pLockedRect)
        {
            @this.Map(pLockedRect_1, MapFlags);
        }
    }
}
