/*
 * Drives a media graph through Run, Pause, Stop and StopWhenReady, and builds it from a file name
 * with RenderFile or AddSourceFilter. It also exposes the filter and registered-filter collections
 * as IDispatch objects. GetState takes a timeout value and returns the state through pfs.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868B1-0AD4-11CE-B03A-0020AF0BA770")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IMediaControl
    {
        /// <summary>
        /// None of these state calls is marked PreserveSig, so a failing HRESULT arrives as an
        /// exception rather than a return code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020000)]
        void Run();
        [DispId(0x60020001)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Pause();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020002)]
        void Stop();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020003)]
        void GetState([In] int msTimeout, out int pfs);
        /// <summary>
        /// The file name goes in as a BSTR. AddSourceFilter also returns the added filter through
        /// ppUnk as an IDispatch object.
        /// </summary>
        [DispId(0x60020004)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RenderFile([In, MarshalAs(UnmanagedType.BStr)] string strFilename);
        [DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall)]
        void AddSourceFilter([In, MarshalAs(UnmanagedType.BStr)] string strFilename, [MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);
        [DispId(0x60020006)]
        object FilterCollection { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020006)]
[return: MarshalAs(UnmanagedType.IDispatch)]
get; }
        [DispId(0x60020007)]
        object RegFilterCollection { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)]
[return: MarshalAs(UnmanagedType.IDispatch)]
get; }
        [DispId(0x60020008)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopWhenReady();
    }
}
