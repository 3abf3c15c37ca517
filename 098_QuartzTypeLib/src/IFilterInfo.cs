/*
 * Describes one COM filter: its name, vendor text, underlying object, pins, whether it is a file
 * source, and a settable file name. Strings cross as BSTRs. Pins and FindPin results come back as
 * IDispatch objects, so callers reach them through late binding or a cast to another imported
 * interface.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868BA-0AD4-11CE-B03A-0020AF0BA770")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IFilterInfo
    {
        /// <summary>
        /// Looks up a pin by its string identifier and hands it back through ppUnk as an IDispatch
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020000)]
        void FindPin([In, MarshalAs(UnmanagedType.BStr)] string strPinID, [MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);
        [DispId(0x60020001)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)]
[return: MarshalAs(UnmanagedType.BStr)]
get; }
        [DispId(0x60020002)]
        string VendorInfo { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)]
[return: MarshalAs(UnmanagedType.BStr)]
get; }
        /// <summary>
        /// Filter is marshaled as IUnknown rather than IDispatch, so a caller can cast it to any
        /// interface the object supports.
        /// </summary>
        [DispId(0x60020003)]
        object Filter { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)]
[return: MarshalAs(UnmanagedType.IUnknown)]
get; }
        [DispId(0x60020004)]
        object Pins { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)]
[return: MarshalAs(UnmanagedType.IDispatch)]
get; }
        [DispId(0x60020005)]
        int IsFileSource { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)]
get; }
        /// <summary>
        /// Filename is the only settable member, and its setter passes the string in as a BSTR.
        /// </summary>
        [DispId(0x60020006)]
        string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)][return: MarshalAs(UnmanagedType.BStr)]
get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)][param: MarshalAs(UnmanagedType.BStr)]
set; }
    }
}
