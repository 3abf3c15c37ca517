/*
 * Wraps a queued COM command that can be cancelled, postponed to a new time, or asked for its
 * confidence and result. InterfaceType(1) makes it IUnknown-based, so calls go through the vtable
 * only.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868B8-0AD4-11CE-B03A-0020AF0BA770")]
    [InterfaceType(1)]
    [ComImport]
    public interface IDeferredCommand
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Cancel();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Confidence(out int pConfidence);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Postpone([In] double newtime);
        /// <summary>
        /// UnmanagedType.Error marshals the out value as an HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHResult([MarshalAs(UnmanagedType.Error)] out int phrResult);
    }
}
