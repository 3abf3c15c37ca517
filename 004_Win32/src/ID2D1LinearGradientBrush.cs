/*
 * Lets native code drive a managed linear gradient brush. Native calls arrive at the static ABI_
 * entry points listed in the vtable. Each entry point resolves the managed brush from the COM
 * pointer and forwards the start or end point to it, or reads the point back. Exceptions are
 * caught and turned into a plain return or a default value, so they never reach the native caller.
 * The inherited resource and brush members are stubs that throw.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Windows.Win32.Graphics.Direct2D.Common;
using static System.Runtime.InteropServices.ComWrappers;

internal class LinearGradientBrushMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Exposes the address of a pinned static Vtable field as an unmanaged array of function
    /// pointers for the COM wrapper machinery to hand out.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IRadialGradientBrushVtable.Vtable);
    /// <summary>
    /// The Guid(byte[]) constructor needs exactly 16 bytes; the Guid is built once and then served
    /// from the property's backing field.
    /// </summary>
    public static Guid Iid { get; } = new Guid(new byte[] { 172, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
[DynamicInterfaceCastableImplementation]
internal interface ILinearGradientBrushVtable : ID2D1LinearGradientBrush
{
    [FixedAddressValueType]
    public static readonly GenericVtable Vtable;

    /// <summary>
    /// These explicit implementations satisfy the inherited ID2D1Resource and ID2D1Brush members;
    /// calling any of them through this interface throws UnreachableException instead of doing
    /// work.
    /// </summary>
    void ID2D1Resource.GetFactory(out ID2D1Factory factory) => throw new UnreachableException();
    void ID2D1Brush.SetOpacity(float opacity) => throw new UnreachableException();
    unsafe void ID2D1Brush.SetTransform(D2D_MATRIX_3X2_F* transform) => throw new UnreachableException();
    float ID2D1Brush.GetOpacity() => throw new UnreachableException();
    unsafe void ID2D1Brush.GetTransform(D2D_MATRIX_3X2_F* transform) => throw new UnreachableException();

    /// <summary>
    /// Native code calls this through a function pointer using the member-function convention; the
    /// first argument is the COM this pointer, from which GetInstance recovers the managed brush.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetStartPoint(ComInterfaceDispatch* __this_native, D2D_POINT_2F startPoint)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1LinearGradientBrush>(__this_native)
                .SetStartPoint(startPoint);
        }
        catch (Exception __exception_local)
        {
            // Setters return nothing, so a caught exception is only handed to the void marshaller,
            // and the native caller sees an ordinary return.
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe void ABI_SetEndPoint(ComInterfaceDispatch* __this_native, D2D_POINT_2F endPoint)
    {
        try
        {
            ComInterfaceDispatch.GetInstance<ID2D1LinearGradientBrush>(__this_native)
                .SetEndPoint(endPoint);
        }
        catch (Exception __exception_local)
        {
            ExceptionAsVoidMarshaller.ConvertToUnmanaged(__exception_local);
        }
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe D2D_POINT_2F ABI_GetStartPoint(ComInterfaceDispatch* __this_native)
    {
        D2D_POINT_2F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1LinearGradientBrush>(__this_native)
                .GetStartPoint();
        }
        catch (Exception __exception_local)
        {
            // If the managed getter throws, the native caller receives a default point, (0, 0),
            // instead of an exception.
            __retVal = ExceptionAsDefaultMarshaller<D2D_POINT_2F>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe D2D_POINT_2F ABI_GetEndPoint(ComInterfaceDispatch* __this_native)
    {
        D2D_POINT_2F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1LinearGradientBrush>(__this_native)
                .GetEndPoint();
        }
        catch (Exception __exception_local)
        {
            __retVal = ExceptionAsDefaultMarshaller<D2D_POINT_2F>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
}
