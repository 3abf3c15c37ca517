/*
 * Lets native COM callers use a managed IMFMediaTimeRange implementation. Each static entry point
 * receives the native dispatch pointer, recovers the managed object behind it, calls the matching
 * interface method, and turns the result or any exception into the native return value. The
 * marshaller class gives COM wrappers the interface GUID and a pointer to a vtable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using static System.Runtime.InteropServices.ComWrappers;

/// <summary>
/// This attribute lets an object that does not implement this interface directly be cast to it at
/// runtime, with these members serving as the implementation.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface IMediaTimeRangeDispatch : Windows.Win32.Media.MediaFoundation.IMFMediaTimeRange
{
    /// <summary>
    /// Native code calls this through the vtable, so no exception may escape; each entry point
    /// catches everything.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe uint ABI_GetLength(ComInterfaceDispatch* __this_native)
    {
        uint __ret;
        try
        {
            // GetInstance finds the managed object behind the dispatch pointer that the native
            // caller passed in.
            __ret = ComInterfaceDispatch.GetInstance<Windows.Win32.Media.MediaFoundation.IMFMediaTimeRange>(__this_native).GetLength();
        }
        catch (Exception __exception)
        {
            // On failure, the exception becomes an HRESULT value returned in the place of the
            // length.
            __ret = ExceptionAsHResultMarshaller<uint>.ConvertToUnmanaged(__exception);
        }
        return __ret;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_ContainsTime(ComInterfaceDispatch* __this_native, double time)
    {
        int __ret;
        try
        {
            // The managed bool is converted to a 32-bit BOOL for the native caller.
            __ret = BOOLMarshaller.ConvertToUnmanaged(ComInterfaceDispatch.GetInstance<Windows.Win32.Media.MediaFoundation.IMFMediaTimeRange>(__this_native).ContainsTime(time));
        }
        catch (Exception __exception)
        {
            __ret = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __ret;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_AddRange(ComInterfaceDispatch* __this_native, double startTime, double endTime)
    {
        int __ret;
        try
        {
            ComInterfaceDispatch.GetInstance<Windows.Win32.Media.MediaFoundation.IMFMediaTimeRange>(__this_native).AddRange(startTime, endTime);
            // The managed method returns nothing, so success is reported as S_OK.
            __ret = HRESULT.S_OK;
        }
        catch (Exception __exception)
        {
            __ret = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __ret;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Clear(ComInterfaceDispatch* __this_native)
    {
        int __ret;
        try
        {
            ComInterfaceDispatch.GetInstance<Windows.Win32.Media.MediaFoundation.IMFMediaTimeRange>(__this_native).Clear();
            __ret = HRESULT.S_OK;
        }
        catch (Exception __exception)
        {
            __ret = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __ret;
    }

    /// <summary>
    /// FixedAddressValueType keeps this static at a stable address, so a raw pointer to it stays
    /// valid for native code.
    /// </summary>
    [FixedAddressValueType]
    public static readonly ExtensionVtable Vtable;
}




internal class MediaTimeRangeMarshaller : IIUnknownInterfaceType
{
#pragma warning disable CA1859, SYSLIB1096
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in IMediaEngineDispatch.Vtable);
#pragma warning restore CA1859, SYSLIB1096

    /// <summary>
    /// Native callers request this interface by this identifier.
    /// </summary>
    public static Guid Iid { get; } = new Guid("98A1B0BB-03EB-4935-AE7C-93C1FA0E1C93");
}
