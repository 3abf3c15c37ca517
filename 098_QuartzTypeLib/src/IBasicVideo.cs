/*
 * Declares a COM interface for reading a video stream's frame time, bit rate, error rate and
 * native size, and for getting or setting its source and destination rectangles. Each rectangle
 * can be handled as four separate properties or in one Set/Get call, and each can be reset to its
 * default. The runtime binds the interface to an existing COM object by its Guid.
 * TypeLibType(4160) marks it dual and dispatchable, so it can be called through the vtable or
 * through IDispatch by the DispId values. No member has a managed body, and none is marked
 * PreserveSig, so a failing HRESULT from the object surfaces as an exception.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("56A868B5-0AD4-11CE-B03A-0020AF0BA770")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IBasicVideo
    {
        /// <summary>
        /// Member order here fixes the vtable order. Reordering, inserting or removing a member
        /// would send calls to the wrong native method.
        /// </summary>
        [DispId(0x60020000)]
        double AvgTimePerFrame { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020000)] get; }
        [DispId(0x60020001)]
        int BitRate { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020001)] get; }
        [DispId(0x60020002)]
        int BitErrorRate { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020002)] get; }
        [DispId(0x60020003)]
        int VideoWidth { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020003)] get; }
        [DispId(0x60020004)]
        int VideoHeight { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020004)] get; }
        /// <summary>
        /// Each read-write property takes two vtable slots, getter then setter, and both accessors
        /// share the property's DispId.
        /// </summary>
        [DispId(0x60020005)]
        int SourceLeft { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020005)] set; }
        [DispId(0x60020007)]
        int SourceWidth { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020007)] set; }
        [DispId(0x60020009)]
        int SourceTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020009)] set; }
        [DispId(0x6002000B)]
        int SourceHeight { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000B)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000B)] set; }
        [DispId(0x6002000D)]
        int DestinationLeft { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000D)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000D)] set; }
        [DispId(0x6002000F)]
        int DestinationWidth { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000F)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6002000F)] set; }
        [DispId(0x60020011)]
        int DestinationTop { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020011)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020011)] set; }
        [DispId(0x60020013)]
        int DestinationHeight { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020013)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60020013)] set; }
        /// <summary>
        /// Sets all four source values in one call, in Left, Top, Width, Height order.
        /// GetSourcePosition returns them through out parameters in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020015)]
        void SetSourcePosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020016)]
        void GetSourcePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
        /// <summary>
        /// Takes no arguments and only resets the object's source rectangle, so any values set
        /// earlier through the properties are replaced.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020017)]
        void SetDefaultSourcePosition();
        /// <summary>
        /// The destination methods mirror the source trio above, with the same argument order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020018)]
        void SetDestinationPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020019)]
        void GetDestinationPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001A)]
        void SetDefaultDestinationPosition();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001B)]
        void GetVideoSize(out int pWidth, out int pHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001C)]
        void GetVideoPaletteEntries([In] int StartIndex, [In] int Entries, out int pRetrieved, out int pPalette);
        /// <summary>
        /// pBufferSize travels both ways: the caller's value goes in and the object may write a
        /// different value back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001D)]
        void GetCurrentImage([In, Out] ref int pBufferSize, out int pDIBImage);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001E)]
        void IsUsingDefaultSource();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002001F)]
        void IsUsingDefaultDestination();
    }
}
