#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

[DynamicInterfaceCastableImplementation]
internal interface IGradientStopCollectionDispatch : global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection, global::Windows.Win32.Graphics.Direct2D.ID2D1Resource
{
    [FixedAddressValueType]
    public static readonly GradientStopCollectionVtable Vtable;

    void global::Windows.Win32.Graphics.Direct2D.ID2D1Resource.GetFactory(out global::Windows.Win32.Graphics.Direct2D.ID2D1Factory factory) =>
        throw new UnreachableException();

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe uint ABI_GetGradientStopCount(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = 0U;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetGradientStopCount();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value (uint).
            result = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_GetGradientStops(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native, global::Windows.Win32.Graphics.Direct2D.Common.D2D1_GRADIENT_STOP* gradientStops, uint gradientStopsCount)
    {
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            @__this.GetGradientStops(gradientStops, gradientStopsCount);
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native void return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception);
        }
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA ABI_GetColorInterpolationGamma(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA.D2D1_GAMMA_2_2;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetColorInterpolationGamma();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value (enum).
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_GAMMA>.ConvertToUnmanaged(__exception);
        }
        return result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE ABI_GetExtendMode(System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch* __this_native)
    {
        var result = global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE.D2D1_EXTEND_MODE_CLAMP;
        try
        {
            // Marshal - Convert native data to managed data.
            var @__this = ComWrappers.ComInterfaceDispatch.GetInstance<global::Windows.Win32.Graphics.Direct2D.ID2D1GradientStopCollection>(__this_native);
            // Invoke the managed method and convert the managed result to unmanaged data.
            return @__this.GetExtendMode();
        }
        catch (Exception __exception)
        {
            // Marshal - Convert managed exception to native return value.
            result = ExceptionAsDefaultMarshaller<global::Windows.Win32.Graphics.Direct2D.D2D1_EXTEND_MODE>.ConvertToUnmanaged(__exception);
        }
        return result;
    }
}

internal class GenericInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in global::ILinearGradientBrushVtable.Vtable);

    public static global::System.Guid Iid { get; } = new global::System.Guid(new byte[] { 171, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
