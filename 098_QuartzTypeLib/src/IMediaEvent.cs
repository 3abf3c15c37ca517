/*
 * Reads notifications from a COM event queue. A caller can get a handle to wait on, take one event
 * at a time with its code and two parameters, or block until completion. Default handling of a
 * given event code can be cancelled or restored. FreeEventParams takes back the code and both
 * parameters that a GetEvent call returned.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868B6-0AD4-11CE-B03A-0020AF0BA770")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IMediaEvent
    {
        [DispId(0x60020000)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEventHandle([ComAliasName("QuartzTypeLib.LONG_PTR")] out int hEvent);
        /// <summary>
        /// Each event read here should be passed, with the same three values, to FreeEventParams
        /// once the caller is done with it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020001)]
        void GetEvent(out int lEventCode, [ComAliasName("QuartzTypeLib.LONG_PTR")] out int lParam1, [ComAliasName("QuartzTypeLib.LONG_PTR")] out int lParam2, [In] int msTimeout);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020002)]
        void WaitForCompletion([In] int msTimeout, out int pEvCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020003)]
        void CancelDefaultHandling([In] int lEvCode);
        [DispId(0x60020004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestoreDefaultHandling([In] int lEvCode);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020005)]
        void FreeEventParams([In] int lEvCode, [In, ComAliasName("QuartzTypeLib.LONG_PTR")] int lParam1, [In, ComAliasName("QuartzTypeLib.LONG_PTR")] int lParam2);
    }
}
