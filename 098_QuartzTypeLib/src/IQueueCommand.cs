/*
 * Declares a vtable-only COM interface whose two methods have the same parameters. Each takes a
 * double time, an interface id, a dispatch id, flags, an argument count, parameters and a result
 * slot, and hands back an IDeferredCommand through pCmd.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    /// <summary>
    /// InterfaceIsIUnknown gives no IDispatch, so callers must bind early, and no member carries a
    /// DispId.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("56A868B7-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IQueueCommand
    {
        /// <summary>
        /// pDispParams and pvarResult are marshaled as VARIANTs; pvarResult goes both ways, so its
        /// value after the call comes from the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InvokeAtStreamTime(
            [Out][MarshalAs(UnmanagedType.Interface)] out IDeferredCommand pCmd,
            [In] double time,
            [In] ref Guid iid,
            [In] int dispidMethod,
            [In] short wFlags,
            [In] int cArgs,
            [In][MarshalAs(UnmanagedType.Struct)] ref object pDispParams,
            [In][MarshalAs(UnmanagedType.Struct)] [Out] ref object pvarResult,
            out short puArgErr);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void InvokeAtPresentationTime(
            [Out][MarshalAs(UnmanagedType.Interface)] out IDeferredCommand pCmd,
            [In] double time,
            [In] ref Guid iid,
            [In] int dispidMethod,
            [In] short wFlags,
            [In] int cArgs,
            [In][MarshalAs(UnmanagedType.Struct)] ref object pDispParams,
            [In][MarshalAs(UnmanagedType.Struct)] [Out] ref object pvarResult,
            out short puArgErr);
    }
}
