/*
 * Declares a dual COM interface that the runtime binds by the IID in its Guid attribute. It
 * exposes a read-only double Duration, read/write doubles for CurrentPosition, StopTime,
 * PrerollTime and Rate, and two methods that return an int. No member has a body: each
 * InternalCall accessor or method forwards to a slot of the COM object's vtable, so the
 * declaration order must match the native interface. No member sets PreserveSig, so a failing
 * HRESULT from any call is raised as a managed exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    /// <summary>
    /// ComImport together with Guid means casting a runtime-callable wrapper to this interface
    /// makes the runtime call QueryInterface for that IID.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("56A868B2-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaPosition
    {
        [DispId(1610743808)]
        double Duration
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        double CurrentPosition
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            set;
        }

        [DispId(1610743811)]
        double StopTime
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            set;
        }

        [DispId(1610743813)]
        double PrerollTime
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            set;
        }

        [DispId(1610743815)]
        double Rate
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743815)]
            set;
        }

        /// <summary>
        /// The int result is the native call's retval output, not its HRESULT; the marshaller
        /// checks the HRESULT itself and throws on failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        int CanSeekForward();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743818)]
        int CanSeekBackward();
    }
}
