/*
 * Managed layout of the shell structure passed to IContextMenu.InvokeCommand, with both string
 * fields marshalled as ANSI strings.
 */
using System;
using System.Runtime.InteropServices;

namespace RenriVel.UI
{
    public struct CMINVOKECOMMANDINFO
    {
        /// <summary>
        /// Must hold the marshalled size of this structure, which is usually taken from
        /// Marshal.SizeOf.
        /// </summary>
        public int cbSize;
        public int fMask;
        public IntPtr hwnd;
        public IntPtr lpVerb;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpParameters;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpDirectory;
        public int nShow;
        public int dwHotKey;
        public IntPtr hIcon;
    }
}
