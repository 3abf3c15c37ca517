/*
 * Declares a dual COM interface for a video window. Its read/write properties cover caption,
 * styles, state, visibility, position, size, owner, message drain, border colour and full-screen
 * mode, and its methods set or read the whole position in one call, query ideal image sizes and
 * the restore rectangle, and control the cursor. Every property is a get/set pair sharing one
 * DispId, and every numeric value crosses as a 32-bit int, including the handle-like ones tagged
 * LONG_PTR. Member order fixes the vtable slots, so inserting or reordering declarations shifts
 * every later call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("56A868B4-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IVideoWindow
    {
        /// <summary>
        /// Both accessors marshal BSTR: the setter passes a native copy of the managed string, and
        /// the getter copies the result back and frees it.
        /// </summary>
        [DispId(1610743808)]
        string Caption
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Styles and state are raw ints, and no flag or enum type is declared for them here.
        /// </summary>
        [DispId(1610743810)]
        int WindowStyle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            set;
        }

        [DispId(1610743812)]
        int WindowStyleEx
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            set;
        }

        [DispId(1610743814)]
        int AutoShow
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            set;
        }

        [DispId(1610743816)]
        int WindowState
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743816)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743816)]
            set;
        }

        [DispId(1610743818)]
        int BackgroundPalette
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743818)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743818)]
            set;
        }

        /// <summary>
        /// Visible, like AutoShow and BackgroundPalette, is an int rather than a bool, so the
        /// marshaller passes the value unchanged with no boolean conversion.
        /// </summary>
        [DispId(1610743820)]
        int Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743820)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743820)]
            set;
        }

        /// <summary>
        /// Left, Width, Top and Height are four separate properties, so setting them one by one
        /// takes four calls, while SetWindowPosition sets all four in one.
        /// </summary>
        [DispId(1610743822)]
        int Left
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743822)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743822)]
            set;
        }

        [DispId(1610743824)]
        int Width
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743824)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743824)]
            set;
        }

        [DispId(1610743826)]
        int Top
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743826)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743826)]
            set;
        }

        [DispId(1610743828)]
        int Height
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743828)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743828)]
            set;
        }

        /// <summary>
        /// ComAliasName only records the type-library alias LONG_PTR; the managed type, and what is
        /// marshaled, stays a 32-bit int.
        /// </summary>
        [DispId(1610743830)]
        [ComAliasName("QuartzTypeLib.LONG_PTR")]
        int Owner
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743830)]
            [return: ComAliasName("QuartzTypeLib.LONG_PTR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743830)]
            [param: ComAliasName("QuartzTypeLib.LONG_PTR")]
            set;
        }

        [DispId(1610743832)]
        [ComAliasName("QuartzTypeLib.LONG_PTR")]
        int MessageDrain
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743832)]
            [return: ComAliasName("QuartzTypeLib.LONG_PTR")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743832)]
            [param: ComAliasName("QuartzTypeLib.LONG_PTR")]
            set;
        }

        [DispId(1610743834)]
        int BorderColor
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743834)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743834)]
            set;
        }

        [DispId(1610743836)]
        int FullScreenMode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743836)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743836)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743838)]
        void SetWindowForeground([In] int Focus);

        /// <summary>
        /// hwnd, wParam and lParam carry the same LONG_PTR alias and are likewise passed as 32-bit
        /// ints, while uMsg is a plain int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743839)]
        void NotifyOwnerMessage(
            [In][ComAliasName("QuartzTypeLib.LONG_PTR")] int hwnd,
            [In] int uMsg,
            [In][ComAliasName("QuartzTypeLib.LONG_PTR")] int wParam,
            [In][ComAliasName("QuartzTypeLib.LONG_PTR")] int lParam);

        /// <summary>
        /// Arguments go in the order Left, Top, Width, Height, which differs from the property
        /// declaration order Left, Width, Top, Height.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743840)]
        void SetWindowPosition(
            [In] int Left,
            [In] int Top,
            [In] int Width,
            [In] int Height);

        /// <summary>
        /// The native call writes each out int; if it fails, an exception is thrown and the
        /// caller's variables are never assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743841)]
        void GetWindowPosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);

        /// <summary>
        /// The minimum and maximum ideal sizes are read through separate calls, each returning
        /// width and then height.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743842)]
        void GetMinIdealImageSize(out int pWidth, out int pHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743843)]
        void GetMaxIdealImageSize(out int pWidth, out int pHeight);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743844)]
        void GetRestorePosition(out int pLeft, out int pTop, out int pWidth, out int pHeight);

        /// <summary>
        /// HideCursor takes an int flag, and IsCursorHidden reports the state back through an out
        /// int rather than a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743845)]
        void HideCursor([In] int HideCursor);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743846)]
        void IsCursorHidden(out int CursorHidden);
    }
}
