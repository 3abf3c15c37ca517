/*
 * Declares Win32 imports from user32 and kernel32 together with the dialog answer codes as integer
 * constants. Two calls set and clear a shutdown block reason on a window, and a third expands a
 * path to its long form.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;


namespace RenriVel.Utils
{
    /// <summary>
    /// JA: Nativní metody<br />
    /// EN: NativeMethods
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>Answers of a Win32 message or task dialog (winuser.h).</summary>
        public const int IDCANCEL = 2, IDYES = 6, IDNO = 7;

        /// <summary>
        /// Registers the reason text that Windows shows while this window blocks shutdown. The call
        /// returns false on failure.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShutdownBlockReasonCreate(IntPtr hWnd, [MarshalAs(UnmanagedType.LPWStr)] string pwszReason);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShutdownBlockReasonDestroy(IntPtr hWnd);

        /// <summary>
        /// Writes the long path into the buffer and returns its length. It returns the size it
        /// needs if cchPath is too small, and 0 on failure.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetLongPathName(string path, StringBuilder pszPath, int cchPath);
    }
}
