/*
 * Extension methods for IDXGIObject that pin an in Guid and a byte span for the private-data
 * calls. GetParent takes the interface ID from its type argument and casts the result to that
 * type.
 */
namespace Windows.Win32;

[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Windows.CsWin32", "0.3.321+b0f1e799e6.RR")]
public static class Graphics_Dxgi_IDXGIObject_Extensions
{
    /// <summary>
    /// The buffer size is pData.Length cast to uint; an empty span passes a null pointer with a
    /// size of 0.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void SetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, global::System.ReadOnlySpan<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateData(Name_1, (uint)pData.Length, _pinned_pData);
        }
    }

    public static unsafe void SetPrivateDataInterface(this global::Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, [global::System.Runtime.InteropServices.Optional] object pUnknown)
    {
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.SetPrivateDataInterface(Name_1, pUnknown);
        }
    }

    /// <summary>
    /// The callee learns the buffer's size only from pDataSize, so keep pDataSize within
    /// pData.Length.
    /// </summary>
    public static unsafe void GetPrivateData(this global::Windows.Win32.Graphics.Dxgi.IDXGIObject @this, in global::System.Guid Name, ref uint pDataSize, global::System.Span<byte> pData)
    {
        fixed (byte* _pinned_pData = &pData.GetPinnableReference())
        fixed (global::System.Guid* Name_1 = &Name)
        {
            @this.GetPrivateData(Name_1, ref pDataSize, _pinned_pData);
        }
    }

    /// <summary>
    /// iid is typeof(T).GUID, and the object returned is cast to T; a null result stays null.
    /// </summary>
    [global::System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
    public static unsafe void GetParent<T>(this global::Windows.Win32.Graphics.Dxgi.IDXGIObject @this, out T ppParent)
        where T : class
    {
        global::System.Guid iid = typeof(T).GUID;
        object ppParent_local;
        @this.GetParent(&iid, out ppParent_local);
        ppParent = (T)ppParent_local;
    }
}
