/*
 * Declares a dual COM interface over a pin object. Its read-only properties return the underlying
 * Pin as a raw IUnknown, related objects as IDispatch wrappers, and name, direction and id values,
 * and five methods connect, disconnect or render the pin. Connect, ConnectDirect and
 * ConnectWithType take the peer pin as an IUnknown object, the same marshaled type that Pin
 * returns. As in the other interfaces here, member order fixes the vtable slots and failures
 * surface as exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("56A868BD-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IPinInfo
    {
        [DispId(1610743808)]
        object Pin
        {
            // Only this getter marshals as IUnknown; every other object-valued property comes back
            // as IDispatch, usable through late binding or a cast to a matching interface.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
        }

        [DispId(1610743809)]
        object ConnectedTo
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(1610743810)]
        object ConnectionMediaType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(1610743811)]
        object FilterInfo
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [DispId(1610743812)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743812)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Direction is exposed as a plain int, and no enumeration for its values is declared here.
        /// </summary>
        [DispId(1610743813)]
        int Direction
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            get;
        }

        [DispId(1610743814)]
        string PinID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1610743815)]
        object MediaTypes
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743816)]
        void Connect([In][MarshalAs(UnmanagedType.IUnknown)] object pPin);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        void ConnectDirect([In][MarshalAs(UnmanagedType.IUnknown)] object pPin);

        /// <summary>
        /// Both arguments are input only: the pin goes as IUnknown and the media-type object as
        /// IDispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        void ConnectWithType(
            [In][MarshalAs(UnmanagedType.IUnknown)] object pPin,
            [In][MarshalAs(UnmanagedType.IDispatch)] object pMediaType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        void Disconnect();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743820)]
        void Render();
    }
}
