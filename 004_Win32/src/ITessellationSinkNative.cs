/// <summary>
/// Lets native code feed tessellation output to a managed ID2D1TessellationSink. ABI_AddTriangles
/// forwards a raw triangle array with its count and returns no status. ABI_Close reports 0 on
/// success or an exception's HRESULT. The pinned Vtable is the table TessellationSinkMarshaller
/// hands out.
/// </summary>
[global::System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal unsafe interface ITessellationSinkNative : global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink
{
    /// <summary>
    /// Pinned so the pointer TessellationSinkMarshaller takes with Unsafe.AsPointer stays valid.
    /// </summary>
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly TessellationSinkVtable Vtable;

    /// <summary>
    /// The triangle array stays in native memory. The pointer and trianglesCount are handed over
    /// unchanged, so a count of 0 reaches the implementation as-is.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static void ABI_AddTriangles(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_TRIANGLE* triangles, uint trianglesCount)
    {
        try
        {
            // The lookup and the call share one expression, so either step failing lands in the
            // same catch.
            global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink>(__this_native).AddTriangles(triangles, trianglesCount);
        }
        catch (global::System.Exception e)
        {
            global::System.Runtime.InteropServices.Marshalling.ExceptionAsVoidMarshaller.ConvertToUnmanaged(e);
        }
    }

    /// <summary>
    /// Unlike ABI_AddTriangles, this returns an HRESULT, so a failure while closing is visible to
    /// the native caller.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = [typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction)])]
    internal static int ABI_Close(global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        int __retVal = default;
        try
        {
            global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink @this = global::System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1TessellationSink>(__this_native);
            @this.Close();

            // Setting the return value
            __retVal = 0;
        }
        catch (global::System.Exception e)
        {
            // Setting the return value
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
        return __retVal;
    }
}
