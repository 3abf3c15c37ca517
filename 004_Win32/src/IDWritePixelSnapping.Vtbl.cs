/*
 * Exposes DirectWrite pixel-snapping callbacks to native code. PixelSnappingInterfaceType supplies
 * the IID and the method-table pointer, and IPixelSnappingImplementation holds the fixed-address
 * table and two entry points. Each entry point gets the managed object back from the dispatch
 * pointer and forwards the opaque drawing context and the caller's output pointer unchanged. It
 * returns 0, or the exception's HRESULT if the managed method throws.
 */
using static System.Runtime.InteropServices.ComWrappers;

internal class PixelSnappingInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(ref global::System.Runtime.CompilerServices.Unsafe.AsRef(in IPixelSnappingImplementation.Vtable));
    public static global::System.Guid Iid { get; } = new global::System.Guid(new global::System.ReadOnlySpan<byte>(new byte[] { 218, 162, 243, 234, 244, 236, 36, 77, 182, 68, 179, 79, 104, 66, 2, 75 }));
}

[System.Runtime.InteropServices.DynamicInterfaceCastableImplementation]
internal interface IPixelSnappingImplementation : global::Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping
{
    [global::System.Runtime.CompilerServices.FixedAddressValueType]
    public static readonly PixelSnappingVtable Vtable;
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe int ABI_IsPixelSnappingDisabled(ComInterfaceDispatch* __this_native, void* clientDrawingContext, global::Windows.Win32.Foundation.BOOL* isDisabled)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            void* clientDrawingContext,
            global::Windows.Win32.Foundation.BOOL* isDisabled,
            ref int __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping>(__this_native);
            __this.IsPixelSnappingDisabled(clientDrawingContext,isDisabled);
        }
        int __result = 0;
        try
        {

                // Both pointers go to the managed method as they arrived. No null check is made
                // here, so handling a null isDisabled is left to the managed implementation.
                ABI_MethodBody(__this_native,clientDrawingContext,isDisabled,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
    [global::System.Runtime.InteropServices.UnmanagedCallersOnly(CallConvs = new global::System.Type[] { typeof(global::System.Runtime.CompilerServices.CallConvMemberFunction) })]
    internal static unsafe int ABI_GetCurrentTransform(ComInterfaceDispatch* __this_native, void* clientDrawingContext, global::Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* transform)
    {
        static void ABI_MethodBody(
            ComInterfaceDispatch* __this_native,
            void* clientDrawingContext,
            global::Windows.Win32.Graphics.DirectWrite.DWRITE_MATRIX* transform,
            ref int __result )
        {
            var __this = ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.DirectWrite.IDWritePixelSnapping>(__this_native);
            __this.GetCurrentTransform(clientDrawingContext,transform);
        }
        int __result = 0;
        try
        {

                ABI_MethodBody(__this_native,clientDrawingContext,transform,ref __result);

        }
        catch (global::System.Exception __exception__)
        {
            // If the managed method had already written part of the matrix before throwing, that
            // write stays in place; the caller still receives the error HRESULT.
            __result = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception__);
        }
        return __result;
    }
}
