/*
 * Thunderbird-style importer that points the shared base at the Postbox profile directory and
 * offers static checks for whether Postbox is installed or running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace RenriVel.Importers.Thunderbird
{
    internal class PostboxImport : ThunderbirdImportBase
    {
        /// <summary>
        /// Empty until first read. Setting it to null or empty makes the next read rebuild the
        /// default, which is the application data folder followed by \Postbox\.
        /// </summary>
        private static string _RootDirectory = string.Empty;
        public static string RootDirectory
        {
            get
            {
                if (String.IsNullOrEmpty(_RootDirectory))
                {
                    _RootDirectory = String.Format("{0}\\Postbox\\", Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));

                }
                return _RootDirectory;
            }
            set
            {
                _RootDirectory = value;
            }
        }

        public static bool IsPostboxInstalled()
        {
            // Counts as installed when the root directory exists; nothing else is checked.
            return Directory.Exists(RootDirectory);
        }

        public static bool IsPostboxRunning()
        {
            foreach (Process proc in Process.GetProcesses())
            {
                try
                {
                    // Both the lower-cased process name and the main module's file name must
                    // match.
                    if (proc.ProcessName.ToLower() == "postbox" && proc.MainModule.ModuleName == "postbox.exe")
                        return true;
                }
                catch (Win32Exception) // when called without administrator rights in Vista and above
                {
                    return true;
                }
            }
            return false;
        }

        public override string Name
        {
            get
            {
                return "Postbox";
            }
        }

        public override string RootDir
        {
            get
            {
                return RootDirectory;
            }
        }

        #region ctor
        public PostboxImport()
        { }
        #endregion
    }
}
