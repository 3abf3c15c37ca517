/*
 * COM import of the task memory allocator, with methods in vtable order; PreserveSig returns raw
 * results instead of raising exceptions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace RenriVel.UI
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("00000002-0000-0000-C000-000000000046")]
    interface IMalloc
    {
        /// <summary>
        /// Returns IntPtr.Zero when the block cannot be allocated, so callers must check for it
        /// before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        IntPtr Alloc([In] uint cb);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        IntPtr Realloc([In] IntPtr pv, [In] uint cb);
        /// <summary>
        /// Frees memory such as shell item ID lists that other shell calls hand back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void Free([In] IntPtr pv);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        uint GetSize([In] IntPtr pv);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        short DidAlloc([In] IntPtr pv);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        void HeapMinimize();
    }
}
