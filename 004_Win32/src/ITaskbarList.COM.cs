/*
 * Adapts a managed ITaskbarList implementation to native COM calls through static entry points
 * marked UnmanagedCallersOnly with the member-function calling convention. Each entry converts any
 * native window handle to HWND, gets the managed target from the dispatch pointer and calls the
 * matching void method. It then returns 0 on success or an HRESULT derived from the exception on
 * failure. The Vtable field has a fixed address so that a pointer to it can be given to native
 * code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using Windows.Win32.UI.Shell;

[DynamicInterfaceCastableImplementation]
internal interface ITaskbarListComCallable : ITaskbarList
{
    [FixedAddressValueType]
    public static readonly TaskbarListVtable Vtable;

    /// <inheritdoc cref="ITaskbarList.HrInit" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_HrInit(ComWrappers.ComInterfaceDispatch* __this_native)
    {
        int __retVal;
        try
        {
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList>(__this_native).HrInit();
            // The managed method returns void, so reaching this line means success and 0 is
            // returned. A non-exception failure code cannot be reported through this path.
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            // Throwing is the only way to report failure. ExceptionAsHResultMarshaller turns the
            // exception into an int HRESULT, because it may not propagate out of a method called
            // from native code.
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList.AddTab" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_AddTab(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native)
    {
        // The handle is defaulted outside the try and filled from the raw void* inside it, so a
        // conversion that throws is also reported as an HRESULT.
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList>(__this_native).AddTab(hwnd);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList.DeleteTab" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_DeleteTab(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native)
    {
        // Same pattern as AddTab: convert the raw handle, call DeleteTab on the wrapped object,
        // and return 0 or the exception's HRESULT.
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList>(__this_native).DeleteTab(hwnd);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList.ActivateTab" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_ActivateTab(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native)
    {
        // Same pattern again, forwarding the converted handle to ActivateTab.
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList>(__this_native).ActivateTab(hwnd);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList.SetActiveAlt" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetActiveAlt(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native)
    {
        // Same pattern again, forwarding the converted handle to SetActiveAlt.
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList>(__this_native).SetActiveAlt(hwnd);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }
}
