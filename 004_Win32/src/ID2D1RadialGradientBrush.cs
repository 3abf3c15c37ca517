/*
 * Lets native code drive a managed radial gradient brush through a vtable of native-callable entry
 * points. Each setter resolves the managed brush from the COM pointer and forwards one value: the
 * center, the gradient origin offset or a radius. Each getter reads one value back. Exceptions
 * stop at this boundary: setters swallow them, point getters return a default point, and radius
 * getters return NaN. The marshaller class beside it supplies a vtable address and an interface
 * ID.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Windows.Win32.Graphics.Direct2D.Common;
using static System.Runtime.InteropServices.ComWrappers;

internal class LayerMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Hands the address of ILayerVtable.Vtable to the COM wrapper machinery as a table of function
    /// pointers; this depends on that field being pinned with FixedAddressValueType.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ILayerVtable.Vtable);
    public static Guid Iid { get; } = new Guid(new byte[] { 155, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
[DynamicInterfaceCastableImplementation]
internal interface IRadialGradientBrushVtable : ID2D1RadialGradientBrush
{
    /// <summary>
    /// Pinned with FixedAddressValueType, so taking its address with Unsafe.AsPointer gives a
    /// pointer that stays valid.
    /// </summary>
    [FixedAddressValueType]
    public static readonly RadialGradientBrushVtableStruct Vtable;

    /// <summary>
    /// These explicit implementations satisfy the inherited ID2D1Resource and ID2D1Brush members;
    /// any call to them through this interface throws UnreachableException.
    /// </summary>
    void ID2D1Resource.GetFactory(out ID2D1Factory factory) => throw new UnreachableException();
    void ID2D1Brush.SetOpacity(float opacity) => throw new UnreachableException();
    unsafe void ID2D1Brush.SetTransform(D2D_MATRIX_3X2_F* transform) => throw new UnreachableException();
    float ID2D1Brush.GetOpacity() => throw new UnreachableException();
    unsafe void ID2D1Brush.GetTransform(D2D_MATRIX_3X2_F* transform) => throw new UnreachableException();

    /// <summary>
    /// Native code calls this with the member-function convention; GetInstance maps the COM this
    /// pointer back to the managed brush that receives the center.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetCenter(ComInterfaceDispatch* __this_native, D2D_POINT_2F center)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .SetCenter(center);
        }
        catch (Exception __exception_local)
        {
            // Nothing can be returned from a void entry point, so the exception is given to the
            // void marshaller, and the native caller sees a normal return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    /// <summary>
    /// The offset arrives by value as a two-float point struct and is forwarded as is to the
    /// managed brush.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetGradientOriginOffset(ComInterfaceDispatch* __this_native, D2D_POINT_2F gradientOriginOffset)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .SetGradientOriginOffset(gradientOriginOffset);
        }
        catch (Exception __exception_local)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    /// <summary>
    /// No range check happens here, so a negative or NaN radius reaches the managed brush exactly
    /// as the native caller passed it.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetRadiusX(ComInterfaceDispatch* __this_native, float radiusX)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .SetRadiusX(radiusX);
        }
        catch (Exception __exception_local)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetRadiusY(ComInterfaceDispatch* __this_native, float radiusY)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .SetRadiusY(radiusY);
        }
        catch (Exception __exception_local)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe D2D_POINT_2F ABI_GetCenter(ComInterfaceDispatch* __this_native)
    {
        D2D_POINT_2F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .GetCenter();
        }
        catch (Exception __exception_local)
        {
            // A throwing getter yields the default point, (0, 0), so a native caller cannot tell a
            // failure from a real center at the origin.
            __retVal = ExceptionAsDefaultMarshaller<D2D_POINT_2F>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe D2D_POINT_2F ABI_GetGradientOriginOffset(ComInterfaceDispatch* __this_native)
    {
        D2D_POINT_2F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .GetGradientOriginOffset();
        }
        catch (Exception __exception_local)
        {
            __retVal = ExceptionAsDefaultMarshaller<D2D_POINT_2F>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
    /// <summary>
    /// Returns the managed brush's X radius unchanged when the call succeeds.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe float ABI_GetRadiusX(ComInterfaceDispatch* __this_native)
    {
        float __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .GetRadiusX();
        }
        catch (Exception __exception_local)
        {
            // Float getters map a thrown exception to NaN rather than 0, which a native caller can
            // tell apart from a real radius of zero.
            __retVal = ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe float ABI_GetRadiusY(ComInterfaceDispatch* __this_native)
    {
        float __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1RadialGradientBrush>(__this_native)
                .GetRadiusY();
        }
        catch (Exception __exception_local)
        {
            // As with the X radius, a failure here comes back to native code as NaN.
            __retVal = ExceptionAsNaNMarshaller<float>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
}
