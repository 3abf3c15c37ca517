#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[DynamicInterfaceCastableImplementation]
internal interface IBrushDispatch : global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly BrushVtable Vtable;

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) =>
        throw new UnreachableException();

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetOpacity(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, float opacity)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetOpacity(opacity);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetTransform(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetTransform(transform);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe float ABI_GetOpacity(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = default(float);
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetOpacity();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value (float).
            result = ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_GetTransform(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D_MATRIX_3X2_F* transform)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1Brush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.GetTransform(transform);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }
}

internal class BitmapBrushInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::IBitmapBrushDispatch.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(new byte[] { 170, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
