#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[DynamicInterfaceCastableImplementation]
internal interface IDynamicComInterface : global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap, global::Windows.Win32.Graphics.Direct2D.ID2D1Image, global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly DynamicComInterfaceVtable Vtable;

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) =>
        throw new UnreachableException();

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F ABI_GetSize(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = default(global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F);
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetSize();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_F>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U ABI_GetPixelSize(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = default(global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U);
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetPixelSize();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D_SIZE_U>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT ABI_GetPixelFormat(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = default(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT);
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetPixelFormat();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D1_PIXEL_FORMAT>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_CopyFromBitmap(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2U* destPoint, void* __bitmap_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_U* srcRect)
    {
        var result = 0;
        global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap @bitmap = default;
        try
        {
            // Marshal - Convert native data to managed data.
            @bitmap = ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>.ConvertToManaged(__bitmap_native);
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.CopyFromBitmap(destPoint, @bitmap, srcRect);
            return result;
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_CopyFromRenderTarget(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_POINT_2U* destPoint, void* __renderTarget_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_U* srcRect)
    {
        var result = 0;
        global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget @renderTarget = default;
        try
        {
            // Marshal - Convert native data to managed data.
            @renderTarget = ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1RenderTarget>.ConvertToManaged(__renderTarget_native);
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.CopyFromRenderTarget(destPoint, @renderTarget, srcRect);
            return result;
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_CopyFromMemory(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_RECT_U* dstRect, void* srcData, uint pitch)
    {
        var result = 0;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.CopyFromMemory(dstRect, srcData, pitch);
            return result;
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return result;
    }
}

internal class BrushInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::IBrushDispatch.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(new byte[] { 168, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
