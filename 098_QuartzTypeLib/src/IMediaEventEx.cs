/*
 * Extends the event interface with window notification. SetNotifyWindow takes a window handle, a
 * message number and instance data, while SetNotifyFlags and GetNotifyFlags write and read a flag
 * value. As with other derived ComImport interfaces, the six base methods are redeclared with new
 * in the base order, so the three added methods take the slots after them.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868C0-0AD4-11CE-B03A-0020AF0BA770")]
    [TypeLibType(4096)]
    [ComImport]
    public interface IMediaEventEx : IMediaEvent
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetEventHandle([ComAliasName("QuartzTypeLib.LONG_PTR")] out int hEvent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetEvent(out int lEventCode, [ComAliasName("QuartzTypeLib.LONG_PTR")] out int lParam1, [ComAliasName("QuartzTypeLib.LONG_PTR")] out int lParam2, [In] int msTimeout);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void WaitForCompletion([In] int msTimeout, out int pEvCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void CancelDefaultHandling([In] int lEvCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void RestoreDefaultHandling([In] int lEvCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void FreeEventParams([In] int lEvCode, [ComAliasName("QuartzTypeLib.LONG_PTR"), In] int lParam1, [ComAliasName("QuartzTypeLib.LONG_PTR"), In] int lParam2);
        /// <summary>
        /// The three added methods must stay after the inherited ones and keep this order, since
        /// moving any of them shifts every later vtable slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNotifyWindow([ComAliasName("QuartzTypeLib.LONG_PTR"), In] int hwnd, [In] int lMsg, [In, ComAliasName("QuartzTypeLib.LONG_PTR")] int lInstanceData);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNotifyFlags([In] int lNoNotifyFlags);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNotifyFlags(out int lplNoNotifyFlags);
    }
}
