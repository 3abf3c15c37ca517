/*
 * Exposes ITaskbarList3 to native COM callers through static UnmanagedCallersOnly entry points,
 * one per ITaskbarList3 method. Members inherited from ITaskbarList and ITaskbarList2 get bodies
 * that throw UnreachableException. Each entry converts raw handles with their marshallers,
 * resolves the wrapped managed object from the dispatch pointer and calls the matching void
 * method. Pointers, counts, flags and strings are passed through unchanged. Each returns 0 when
 * the call completes and an HRESULT derived from the exception when anything throws. The
 * marshaller class reports the IID and the address of the fixed Vtable field.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using Windows.Win32.Foundation;
using Windows.Win32.Foundation.InteropServices;
using Windows.Win32.UI.Controls;
using Windows.Win32.UI.Controls.InteropServices;
using Windows.Win32.UI.Shell;
using Windows.Win32.UI.WindowsAndMessaging;
using Windows.Win32.UI.WindowsAndMessaging.InteropServices;

[DynamicInterfaceCastableImplementation]
internal interface ITaskbarList3ComCallable : ITaskbarList3, ITaskbarList2, ITaskbarList
{
    /// <summary>
    /// The fixed address is what lets ManagedVirtualMethodTable give out a raw pointer to this
    /// struct that stays valid.
    /// </summary>
    [FixedAddressValueType]
    public static readonly TaskbarList3Vtable Vtable;

    /// <summary>
    /// The bodies inherited from ITaskbarList and ITaskbarList2 all throw. Native calls come in
    /// only through the static ABI methods below, which dispatch to the wrapped object via
    /// GetInstance.
    /// </summary>
    void global::Windows.Win32.UI.Shell.ITaskbarList.HrInit() => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.AddTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.DeleteTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.ActivateTab(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList.SetActiveAlt(HWND hwnd) => throw new System.Diagnostics.UnreachableException();

    void global::Windows.Win32.UI.Shell.ITaskbarList2.MarkFullscreenWindow(HWND hwnd, BOOL fFullscreen) => throw new System.Diagnostics.UnreachableException();

    /// <inheritdoc cref="ITaskbarList3.SetProgressValue" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetProgressValue(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, ulong ullCompleted, ulong ullTotal)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            // ullCompleted and ullTotal are 64-bit values passed straight through, and no ratio or
            // range check is computed here: 3 of 10 arrives as 3 and 10.
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetProgressValue(hwnd, ullCompleted, ullTotal);
            // The managed method returns void, so 0 is returned whenever it completes without
            // throwing.
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            // Any exception, including one from handle conversion, becomes the returned HRESULT
            // instead of escaping to native code.
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetProgressState" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetProgressState(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, TBPFLAG tbpFlags)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            // tbpFlags already arrives typed as TBPFLAG and is forwarded unchanged; only the
            // handle is converted.
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetProgressState(hwnd, tbpFlags);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.RegisterTab" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_RegisterTab(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwndTab_native, void* __hwndMDI_native)
    {
        HWND hwndTab = default;
        HWND hwndMDI = default;
        int __retVal;
        try
        {
            // The two handles are converted in reverse order, hwndMDI first, but each is passed to
            // RegisterTab in its declared position.
            hwndMDI = HWNDMarshaller.ConvertToManaged(__hwndMDI_native);
            hwndTab = HWNDMarshaller.ConvertToManaged(__hwndTab_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).RegisterTab(hwndTab, hwndMDI);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.UnregisterTab" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_UnregisterTab(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwndTab_native)
    {
        HWND hwndTab = default;
        int __retVal;
        try
        {
            // Only the tab handle needs converting before UnregisterTab is called on the wrapped
            // object.
            hwndTab = HWNDMarshaller.ConvertToManaged(__hwndTab_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).UnregisterTab(hwndTab);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetTabOrder" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetTabOrder(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwndTab_native, void* __hwndInsertBefore_native)
    {
        HWND hwndTab = default;
        HWND hwndInsertBefore = default;
        int __retVal;
        try
        {
            // hwndInsertBefore is converted before hwndTab. Both then go to SetTabOrder in
            // declared order, with the tab first.
            hwndInsertBefore = HWNDMarshaller.ConvertToManaged(__hwndInsertBefore_native);
            hwndTab = HWNDMarshaller.ConvertToManaged(__hwndTab_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetTabOrder(hwndTab, hwndInsertBefore);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetTabActive" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetTabActive(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwndTab_native, void* __hwndMDI_native, uint dwReserved)
    {
        HWND hwndTab = default;
        HWND hwndMDI = default;
        int __retVal;
        try
        {
            hwndMDI = HWNDMarshaller.ConvertToManaged(__hwndMDI_native);
            hwndTab = HWNDMarshaller.ConvertToManaged(__hwndTab_native);
            // dwReserved is forwarded as received, without any check on its value.
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetTabActive(hwndTab, hwndMDI, dwReserved);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.ThumbBarAddButtons" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_ThumbBarAddButtons(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, uint cButtons, THUMBBUTTON* pButton)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            // pButton is passed as a raw pointer with cButtons and is neither copied nor checked
            // here. The managed method reads the structs straight from native memory: cButtons 3
            // means three consecutive THUMBBUTTON structs starting at pButton.
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).ThumbBarAddButtons(hwnd, cButtons, pButton);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.ThumbBarUpdateButtons" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_ThumbBarUpdateButtons(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, uint cButtons, THUMBBUTTON* pButton)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            // Same pass-through as ThumbBarAddButtons: the caller's THUMBBUTTON array and count go
            // to ThumbBarUpdateButtons unchanged.
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).ThumbBarUpdateButtons(hwnd, cButtons, pButton);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.ThumbBarSetImageList" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_ThumbBarSetImageList(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, nint __himl_native)
    {
        HWND hwnd = default;
        HIMAGELIST himl = default;
        int __retVal;
        try
        {
            // This handle arrives as nint rather than void* and is converted by
            // HIMAGELISTMarshaller before the window handle.
            himl = HIMAGELISTMarshaller.ConvertToManaged(__himl_native);
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).ThumbBarSetImageList(hwnd, himl);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetOverlayIcon" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetOverlayIcon(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, void* __hIcon_native, PCWSTR pszDescription)
    {
        HWND hwnd = default;
        HICON hIcon = default;
        int __retVal;
        try
        {
            // The icon handle is converted with HICONMarshaller. pszDescription stays a PCWSTR
            // over the caller's string pointer and is not copied.
            hIcon = HICONMarshaller.ConvertToManaged(__hIcon_native);
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetOverlayIcon(hwnd, hIcon, pszDescription);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetThumbnailTooltip" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetThumbnailTooltip(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, PCWSTR pszTip)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            // pszTip is forwarded as the caller's PCWSTR without copying, so it refers to the
            // caller's memory during the call.
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetThumbnailTooltip(hwnd, pszTip);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }

    /// <inheritdoc cref="ITaskbarList3.SetThumbnailClip" />
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_SetThumbnailClip(ComWrappers.ComInterfaceDispatch* __this_native, void* __hwnd_native, RECT* prcClip)
    {
        HWND hwnd = default;
        int __retVal;
        try
        {
            hwnd = HWNDMarshaller.ConvertToManaged(__hwnd_native);
            // prcClip is passed through as a raw RECT pointer, so the managed method reads the
            // caller's rectangle in place. Whatever pointer the caller gave reaches it unchanged.
            ComWrappers.ComInterfaceDispatch.GetInstance<ITaskbarList3>(__this_native).SetThumbnailClip(hwnd, prcClip);
            __retVal = 0;
        }
        catch (global::System.Exception __exception)
        {
            __retVal = global::System.Runtime.InteropServices.Marshalling.ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __retVal;
    }
}

internal class ITaskbarList3ComCallableMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// This returns the address of the fixed-address static Vtable, so the pointer stays valid.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ITaskbarList3ComCallable.Vtable);

    /// <inheritdoc cref="Guid" />
    public static Guid Iid { get; } = new(
        0xEA1AFB91,
        0x9E28,
        0x4B86,
        0x90, 0xE9,
        0x9E, 0x9F, 0x8A, 0x5E, 0xEF, 0xAF);
}
