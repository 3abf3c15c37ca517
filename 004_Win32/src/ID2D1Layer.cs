/*
 * Connects managed Direct2D objects to native COM callers. Each marshaller class supplies a
 * pointer to a static vtable and an interface ID. Each vtable interface holds native-callable
 * entry points that find the managed object behind the COM pointer and forward the call to it.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Graphics.Direct2D;
using Windows.Win32.Graphics.Direct2D.Common;
using static System.Runtime.InteropServices.ComWrappers;

internal class MeshMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IMeshVtable.Vtable);
    public static Guid Iid { get; } = new Guid(new byte[] { 194, 6, 217, 44, 226, 18, 220, 17, 159, 237, 0, 17, 67, 160, 85, 249 });
}
[DynamicInterfaceCastableImplementation]
internal interface ILayerVtable : ID2D1Layer
{
    /// <summary>
    /// FixedAddressValueType keeps this static struct at one address, so a pointer taken to it with
    /// Unsafe.AsPointer stays valid.
    /// </summary>
    [FixedAddressValueType]
    public static readonly LayerVtableStruct Vtable;

    void ID2D1Resource.GetFactory(out ID2D1Factory factory) => throw new UnreachableException();

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe D2D_SIZE_F ABI_GetSize(ComInterfaceDispatch* __this_native)
    {
        D2D_SIZE_F __retVal = default;
        try
        {
            __retVal = ComInterfaceDispatch.GetInstance<ID2D1Layer>(__this_native)
                .GetSize();
        }
        catch (Exception __exception_local)
        {
            // An exception must not cross back into native code, so it is caught here and replaced
            // with a default size (0 by 0).
            __retVal = ExceptionAsDefaultMarshaller<D2D_SIZE_F>.ConvertToUnmanaged(__exception_local);
        }
        return __retVal;
    }
}
