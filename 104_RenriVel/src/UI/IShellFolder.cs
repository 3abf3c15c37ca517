/*
 * COM import of the shell folder interface, declaring item-ID-list parsing, enumeration, binding
 * and attribute queries in vtable order. PreserveSig makes each method return its raw HRESULT as
 * uint, so callers must test for zero themselves instead of catching exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenriVel.UI
{
    [ComImportAttribute()]
    [GuidAttribute("000214E6-0000-0000-C000-000000000046")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    interface IShellFolder
    {
        /// <summary>
        /// Turns a display name into an item ID list in ppidl that the caller owns and frees
        /// through IMalloc; pchEaten counts the characters consumed.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint ParseDisplayName(IntPtr hwnd, IntPtr pbc, [In][MarshalAs(UnmanagedType.LPWStr)]
                         String pszDisplayName, out uint pchEaten, out IntPtr ppidl, ref uint pdwAttributes);

        /// <summary>
        /// ppenumIDList receives a raw enumerator pointer that the caller must release.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint EnumObjects(IntPtr hwnd, uint grfFlags, out IntPtr ppenumIDList);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint BindToObject(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, out IntPtr ppv);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint BindToStorage(IntPtr pidl, IntPtr pbc, [In] ref Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

        /// <summary>
        /// Returns int because the comparison result is carried in the low 16 bits of the HRESULT.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        int CompareIDs(int lParam, IntPtr pidl1, IntPtr pidl2);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint CreateViewObject(IntPtr hwndOwner, [In] ref  Guid riid, [MarshalAs(UnmanagedType.Interface)] out object ppv);

        /// <summary>
        /// rgfInOut carries the requested attribute mask in and the attributes shared by all cidl
        /// items out.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint GetAttributesOf(int cidl, [In][MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, [MarshalAs(UnmanagedType.LPArray)] uint[] rgfInOut);

        /// <summary>
        /// With riid set to the IContextMenu GUID, this yields a context menu for the items in
        /// apidl.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint GetUIObjectOf(IntPtr hwndOwner, int cidl, [In][MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, [In] ref Guid riid, IntPtr rgfReserved, [MarshalAs(UnmanagedType.Interface)] out object ppv);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint GetDisplayNameOf(IntPtr pidl, uint uFlags, out IntPtr pName);

        [MethodImplAttribute(MethodImplOptions.PreserveSig)]
        uint SetNameOf(IntPtr hwnd, IntPtr pidl, [In][MarshalAs(UnmanagedType.LPWStr)] String pszName, uint uFlags, out IntPtr ppidlOut);
    }
}
