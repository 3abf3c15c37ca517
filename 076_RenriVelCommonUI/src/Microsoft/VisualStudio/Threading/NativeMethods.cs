// ReSharper disable InconsistentNaming
namespace Microsoft.VisualStudio.Threading
{
    using System;
    using System.Runtime.InteropServices;

    internal static class NativeMethods
    {
        /// <summary>
        /// Binds kernel32 WaitForMultipleObjects; SetLastError keeps the Win32 error for
        /// Marshal.GetLastWin32Error, and waitAll is marshalled as a four-byte BOOL.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern int WaitForMultipleObjects(uint handleCount, IntPtr[] waitHandles, [MarshalAs(UnmanagedType.Bool)] bool waitAll, uint millisecondsTimeout);
    }
}
