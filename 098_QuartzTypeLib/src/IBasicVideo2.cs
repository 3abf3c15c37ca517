/*
 * Extends the video interface with one call that reports the preferred aspect ratio as two
 * integers. A .NET interface deriving from another ComImport interface does not inherit its vtable
 * slots. For that reason every IBasicVideo member is redeclared with new, in exactly the base
 * order, before the added method, and the added method takes the slot right after them.
 * TypeLibType(4096) marks it dispatchable but, unlike the base, not dual.
 */
namespace QuartzTypeLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    [Guid("329BB360-F6EA-11D1-9038-00A0C9697298")]
    [TypeLibType(4096)]
    [ComImport]
    public interface IBasicVideo2 : IBasicVideo
    {
        /// <summary>
        /// The redeclared properties keep the base DispIds but drop them from the accessors. For
        /// vtable calls, the slot position, not the attribute, decides which native method runs.
        /// </summary>
        [DispId(0x60020000)]
        new double AvgTimePerFrame { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020001)]
        new int BitRate { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020002)]
        new int BitErrorRate { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020003)]
        new int VideoWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020004)]
        new int VideoHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60020005)]
        new int SourceLeft { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60020007)]
        new int SourceWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60020009)]
        new int SourceTop { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x6002000B)]
        new int SourceHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x6002000D)]
        new int DestinationLeft { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x6002000F)]
        new int DestinationWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60020011)]
        new int DestinationTop { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(0x60020013)]
        new int DestinationHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// These methods carry no DispId, so they are matched by position alone. Keep them in the
        /// same order as IBasicVideo, or every later slot shifts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetSourcePosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetSourcePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetDefaultSourcePosition();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetDestinationPosition([In] int Left, [In] int Top, [In] int Width, [In] int Height);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetDestinationPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetDefaultDestinationPosition();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetVideoSize(out int pWidth, out int pHeight);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetVideoPaletteEntries([In] int StartIndex, [In] int Entries, out int pRetrieved, out int pPalette);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetCurrentImage([In, Out] ref int pBufferSize, out int pDIBImage);
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void IsUsingDefaultSource();
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void IsUsingDefaultDestination();
        /// <summary>
        /// The one added member must stay last so that all inherited slots keep their offsets. Both
        /// ratio parts come back through out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPreferredAspectRatio(out int plAspectX, out int plAspectY);
    }
}
