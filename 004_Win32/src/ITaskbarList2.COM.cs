/*
 * Exposes ITaskbarList2 to native callers. The interface also inherits ITaskbarList, whose members
 * it gives bodies that throw UnreachableException. It provides a native entry point only for
 * MarkFullscreenWindow. The marshaller class supplies the IID and a pointer to the fixed-address
 * Vtable.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using Windows.Win32.UI.Shell;

[DynamicInterfaceCastableImplementation]
internal interface ITaskbarList2ComCallable : ITaskbarList2, ITaskbarList
{
    [FixedAddressValueType]
    public static readonly TaskbarList2Vtable Vtable;

    /// <summary>
    /// Every inherited ITaskbarList member gets an explicit body, and calling one through this
    /// interface throws. Native calls come in through the static ABI methods, which reach the
    /// wrapped object via GetInstance.
    /// </summary>
    void global::Windows.Win32.UI.Shell.ITaskbarList.HrInit() => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.AddTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.DeleteTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.ActivateTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.SetActiveAlt(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    /// <inheritdoc cref="ITaskbarList2.MarkFullscreenWindow" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_MarkFullscreenWindow(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, int __fFullscreen_native)
    {
        HWND hwnd = default;
        BOOL fFullscreen = default;
        int __retVal;
        try
        {
            // The native int flag goes through BOOLMarshaller and the handle through
            // HWNDMarshaller before the call. If either conversion throws, an HRESULT is returned
            // instead of 0.
            fFullscreen = BOOLMarshaller.ConvertToManaged(__fFullscreen_native);
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList2>(__this_native).MarkFullscreenWindow(hwnd, fFullscreen);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }
}

internal class ITaskbarList2ComCallableMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Unsafe.AsPointer on the fixed-address static gives the Vtable's stable address, returned as
    /// void**.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ITaskbarList2ComCallable.Vtable);

    /// <inheritdoc cref="Guid" />
    public static Guid Iid { get; } = new(
        0x602D4995,
        0xB13A,
        0x429B,
        0xA6, 0x6E,
        0x19, 0x35, 0xE4, 0x4F, 0x43, 0x17);
}
