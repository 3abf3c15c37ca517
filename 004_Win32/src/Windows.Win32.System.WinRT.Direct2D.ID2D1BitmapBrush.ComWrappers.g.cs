#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[DynamicInterfaceCastableImplementation]
internal interface IBitmapBrushDispatch : global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly BitmapBrushVtable Vtable;

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) =>
        throw new UnreachableException();

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Brush.SetOpacity(float opacity) =>
        throw new UnreachableException();

    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Brush.SetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform) =>
        throw new UnreachableException();

    float global::Windows.Win32.Graphics.Direct2D.ID2D1Brush.GetOpacity() =>
        throw new UnreachableException();

    unsafe void global::Windows.Win32.Graphics.Direct2D.ID2D1Brush.GetTransform(global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform) =>
        throw new UnreachableException();

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetExtendModeX(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendModeX)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetExtendModeX(extendModeX);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetExtendModeY(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE extendModeY)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetExtendModeY(extendModeY);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetInterpolationMode(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE interpolationMode)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetInterpolationMode(interpolationMode);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetBitmap(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, void* __bitmap_native)
    {
        global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap @bitmap = default;
        try
        {
            // Marshal - Convert native data to managed data.
            @bitmap = ComInterfaceMarshaller<global::Windows.Win32.Graphics.Direct2D.ID2D1Bitmap>.ConvertToManaged(__bitmap_native);
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetBitmap(@bitmap);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE ABI_GetExtendModeX(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE.D2D1_EXTEND_MODE_CLAMP;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetExtendModeX();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE ABI_GetExtendModeY(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE.D2D1_EXTEND_MODE_CLAMP;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetExtendModeY();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE ABI_GetInterpolationMode(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE.D2D1_BITMAP_INTERPOLATION_MODE_NEAREST_NEIGHBOR;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1BitmapBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetInterpolationMode();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_BITMAP_INTERPOLATION_MODE>.ConvertToUnmanaged(__exception);
        }
        return result;
    }
}

internal class SolidColorBrushInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::ISolidColorBrushDispatch.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(new byte[] { 169, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
