/*
 * Declares a read-only dual COM interface with two string properties, Type and Subtype, each read
 * through its own vtable slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace QuartzTypeLib
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("56A868BC-0AD4-11CE-B03A-0020AF0BA770")]
    public interface IMediaTypeInfo
    {
        [DispId(1610743808)]
        string Type
        {
            // BStr marshaling copies the returned BSTR into a managed string and frees the native
            // copy.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1610743809)]
        string Subtype
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
