/*
 * Declares the Windows COM interface, based on IUnknown, through which an object is given an owner
 * window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.Licensing.MicrosoftStore
{
    [ComImport]
    [Guid("3E68D4BD-7135-4D10-8018-9FB6D9F33FA1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInitializeWithWindow
    {
        void Initialize(IntPtr hwnd);
    }
}
