/*
 * Exposes DirectWrite rendering parameters to native callers through five entry points that return
 * their data directly instead of an HRESULT. RenderingParamsInterfaceType supplies the IID and a
 * pointer to the fixed-address method table. Each ABI_ method gets the managed object back from
 * the dispatch pointer, calls the matching getter, and returns its value. Because the return slot
 * carries data, failures cannot be reported as HRESULTs: the float getters return NaN when an
 * exception is thrown, and the enum getters return the enum's default value.
 */
using static System.Runtime.InteropServices.ComWrappers;

internal class RenderingParamsInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    /// <summary>
    /// Same pattern as the other interface types: the pointer is only valid because Vtable is a
    /// fixed-address static.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in IRenderingParamsImplementation.Vtable));
    public static global::System.Guid Iid { get; } = new global::System.Guid(new global::System.ReadOnlySpan<byte>(new byte[] { 58, 165, 13, 47, 221, 42, 205, 71, 130, 238, 217, 236, 52, 104, 142, 117 }));
}

[System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal interface IRenderingParamsImplementation : global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly RenderingParamsVtable Vtable;
    /// <summary>
    /// The float return slot holds the gamma value itself, so there is no separate status code for
    /// native callers to check.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe float ABI_GetGamma(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref float __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>(__this_native);
            // The assignment happens inside the body, so if GetGamma throws, __result is still 0
            // until the catch replaces it.
            __result = __this.GetGamma();
        }
        // This initial 0 is overwritten on every path, either by the getter's value or by NaN in
        // the catch.
        float __result = 0;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            // Any exception becomes NaN, so a native caller can only detect failure by testing for
            // NaN. For example, if GetGamma throws, the caller receives NaN instead of a gamma
            // value, and the exception is discarded.
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    /// <summary>
    /// Same shape as ABI_GetGamma: GetEnhancedContrast's value is returned, and NaN is returned if
    /// it throws.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe float ABI_GetEnhancedContrast(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref float __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>(__this_native);
            __result = __this.GetEnhancedContrast();
        }
        float __result = 0;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    /// <summary>
    /// Same NaN-on-exception rule, applied to GetClearTypeLevel.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe float ABI_GetClearTypeLevel(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref float __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>(__this_native);
            __result = __this.GetClearTypeLevel();
        }
        float __result = 0;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.DirectWrite.DWRITE_PIXEL_GEOMETRY ABI_GetPixelGeometry(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref global::Windows.Win32.Graphics.DirectWrite.DWRITE_PIXEL_GEOMETRY __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>(__this_native);
            __result = __this.GetPixelGeometry();
        }
        // Starting at FLAT does not affect the result, because either the getter or the catch
        // overwrites it before the return.
        global::Windows.Win32.Graphics.DirectWrite.DWRITE_PIXEL_GEOMETRY __result = global::Windows.Win32.Graphics.DirectWrite.DWRITE_PIXEL_GEOMETRY.DWRITE_PIXEL_GEOMETRY_FLAT;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            // ExceptionAsDefaultMarshaller yields default(DWRITE_PIXEL_GEOMETRY), the value whose
            // underlying number is 0. A native caller sees the same result as from a getter that
            // returned that value normally.
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.DirectWrite.DWRITE_PIXEL_GEOMETRY>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE ABI_GetRenderingMode(ComInterfaceDispatch* __this_native)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            ref global::Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWriteRenderingParams>(__this_native);
            __result = __this.GetRenderingMode();
        }
        // As with the pixel geometry getter, this starting value is always replaced before the
        // return.
        global::Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE __result = global::Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE.DWRITE_RENDERING_MODE_DEFAULT;
        try
        {

                ABI_MethodBody(__this_native,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            // A throwing GetRenderingMode comes back to the native caller as the zero value of
            // DWRITE_RENDERING_MODE, with no other sign of the failure.
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.DirectWrite.DWRITE_RENDERING_MODE>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
}
