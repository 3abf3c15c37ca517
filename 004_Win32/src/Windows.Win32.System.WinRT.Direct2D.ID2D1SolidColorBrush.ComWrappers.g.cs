#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[DynamicInterfaceCastableImplementation]
internal interface ISolidColorBrushDispatch : global::Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush, global::Windows.Win32.Graphics.Direct2D.ID2D1Brush, global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly SolidColorBrushVtable Vtable;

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
    internal static unsafe void ABI_SetColor(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F* color)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.SetColor(color);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F ABI_GetColor(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = default(global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F);
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1SolidColorBrush>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetColor();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.Common.D2D1_COLOR_F>.ConvertToUnmanaged(__exception);
        }
        return result;
    }
}

internal class GradientStopCollectionInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::IGradientStopCollectionDispatch.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(new byte[] { 167, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
