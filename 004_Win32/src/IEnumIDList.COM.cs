/*
 * Exposes a managed IEnumIDList implementation to native COM callers. Each static ABI method can
 * be called from native code: it finds the managed object behind the incoming COM pointer,
 * forwards the call, and turns any thrown exception into a failure HRESULT. The marshaller class
 * supplies the IID and a pointer to the static Vtable field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.Shell.Common;

/// <summary>
/// Implements the COM interface that maps to <see cref="IEnumIDList"/>.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface IEnumIdListComCallable : IEnumIDList
{
    /// <summary>
    /// FixedAddressValueType keeps this static struct at one address, so the raw pointer returned
    /// by ManagedVirtualMethodTable stays valid.
    /// </summary>
    [FixedAddressValueType]
    public static readonly EnumIdListVtable Vtable;

    /// <inheritdoc cref="IEnumIDList.Next" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Next(ComWrappers.ComInterfaceDispatch* __this_native, uint celt, ITEMIDLIST** rgelt, uint* pceltFetched)
    {
        int __retVal;
        try
        {
            // GetInstance maps the dispatch pointer back to the managed object it wraps. The
            // HRESULT is reinterpreted bit for bit, so nonzero success codes and negative failure
            // codes reach the caller unchanged. The rgelt and pceltFetched pointers are passed
            // through unconverted.
            __retVal = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<IEnumIDList>(__this_native).Next(celt, rgelt, pceltFetched));
        }
        catch (global::System.Exception exception)
        {
            // An exception must not escape an UnmanagedCallersOnly method, so it is turned into an
            // int HRESULT instead.
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="IEnumIDList.Skip" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Skip(ComWrappers.ComInterfaceDispatch* __this_native, uint celt)
    {
        int __retVal;
        try
        {
            __retVal = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<IEnumIDList>(__this_native).Skip(celt));
        }
        catch (global::System.Exception exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="IEnumIDList.Reset" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Reset(ComWrappers.ComInterfaceDispatch* __this_native)
    {
        int __retVal;
        try
        {
            __retVal = Unsafe.BitCast<HRESULT, int>(ComWrappers.ComInterfaceDispatch.GetInstance<IEnumIDList>(__this_native).Reset());
        }
        catch (global::System.Exception exception)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(exception);
        }
        return __retVal;
    }
}

internal class IEnumIdListComCallableMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IEnumIdListComCallable.Vtable);

    /// <inheritdoc cref="Guid" />
    public static Guid Iid { get; } = new(0x000214F2, 0x0000, 0x0000, 0xC0, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x46);
}
