/*
 * Reads Windows Live Mail accounts through the base class's registry and file scan, and reports
 * whether the Live Mail key exists for the current user.
 */
using OutlookAccountInterfaces;
using Microsoft.Win32;

namespace RenriVel.Importers.WindowsMail {
    public class WindowsLiveMailImportAccount : WindowsMailAccountImport {
        
        public WindowsLiveMailImportAccount() {
            // The implicit base constructor has already scanned the Windows Mail key, so this call
            // adds Live Mail accounts to that same list.
            readAccounts("Software\\Microsoft\\Windows Live Mail");
        }

        /// <summary>
        /// Is Windows Live Mail installed?
        /// </summary>
        public static bool IsWindowsLiveMailInstalled()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows Live Mail");
                return (key != null);
            }
            catch
            {
                return false;
            }
        }
    }
}
