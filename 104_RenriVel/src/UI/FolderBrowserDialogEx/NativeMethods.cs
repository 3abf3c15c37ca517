using System;

namespace RenriVel.UI.FileFolderBrowserDialogEx
{
    internal static class NativeMethods
    {
        /// <summary>
        /// Checks if the OS is Vista or newer.
        /// </summary>
        public static bool IsWindowsVistaOrLater
        {

            get
            {
                // Vista is NT 6.0 build 6000, so any earlier NT release fails this test.
                return (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version >= new Version(6, 0, 6000));
            }
        }
    }
}
