/*
 * Declares a dual COM interface with a read-only string Name and a Filter method that returns an
 * object through an out parameter.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("56A868BB-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IRegFilterInfo
    {
        [DispId(1610743808)]
        string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Filter is a method rather than a property, so callers pass an out variable and receive
        /// an IDispatch-marshaled object.
        /// </summary>
        [DispId(1610743809)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Filter([Out][MarshalAs(UnmanagedType.IDispatch)] out object ppUnk);
    }
}
