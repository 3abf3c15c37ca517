/*
 * Static helpers that connect the application to Windows. They make it the default mail handler,
 * register or remove run-at-startup, register its URI scheme, place sound files where a packaged
 * build can read them, and read a few settings from the registry and command line. Most paths
 * branch on MicrosoftStoreAPI.IsPackagedApp: packaged builds use store APIs, the settings store or
 * the package's local folder, while other builds write under HKEY_CURRENT_USER directly. Failures
 * in default-client and startup handling are wrapped in IntegrationException with a product-named
 * resource message, whereas URI registration reports access failures by returning false.
 */
using Microsoft.Win32;
using RenriVel.Attachments;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Storage;
using RenriVel.UI;
using RenriVel.Utils.Text;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using WinApi;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Buffers;

namespace RenriVel.Utils
{
    static class Integration
    {
        /// <summary>
        /// Settings-store key under which packaged builds keep the database location;
        /// TryRegisterApplicationUri writes it and GetRegisteredApplicationUri reads it.
        /// </summary>
        const string LastOAuthRequestDbLocationKey = "LastOAuthRequestDbLocation";

        /// <summary>
        /// Summaizes values of given keys.
        /// </summary>
        /// <param name="countsByType">Data source.</param>
        /// <param name="keys">Keys to filter the data source with, all keys are used if <see langword="null"/> (default).</param>
        /// <returns>Integer with sum.</returns>
        public static int Sum(this Dictionary<string, int> countsByType, string[] keys = null)
        {
            int result = 0;
            // A null keys array falls back to a snapshot of all keys. Keys absent from the
            // dictionary add nothing, and a key repeated in the array is counted each time: with
            // {a:2, b:3}, keys [a, c] gives 2 and [a, a] gives 4.
            foreach (string key in keys ?? countsByType.Keys.ToArray())
            {
                if (countsByType.TryGetValue(key, out int typeCount))
                {
                    result += typeCount;
                }
            }

            return result;
        }
        public static List<string> AdvancedParameters
        {
            get
            {
                // Builds a new list on every read, with the registry arguments first and then the
                // process command line, whose first element is the executable path.
                var args = RegistrySettings.GetValue("AdvancedParameters", string.Empty).SplitAsCommandLineArgs();
                args.AddRange(Environment.GetCommandLineArgs()); //advanced parameters from the command line
                return args;
            }
        }

        public static bool DisableWindowsEmojiRendering
        {
            get
            {
                // Either the command-line switch, matched case-insensitively, or the registry
                // setting turns custom rendering off; nothing is cached, so each read checks both
                // again.
                string[] args = Environment.GetCommandLineArgs();
                if (args.Contains("--disable-custom-emoji-rendering", StringComparer.OrdinalIgnoreCase))
                    return true;

                if (RegistrySettings.GetValue("DisableCustomEmojiRendering", false))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Returns CPU name string, not available here.
        /// </summary>
        /// <returns>"N/A".</returns>
        public static string GetCPUBrand()
        {
            return "N/A";
        }
        /// <summary>
        /// Returns operating system version string.
        /// </summary>
        /// <returns>Operating system version string.</returns>
        public static string GetOSVersionString()
        {
            return Environment.OSVersion.ToString();
        }

        static bool IsAssociated(bool urlScheme, string urlSchemeOrExtension)
        {
            // Asks the shell for the friendly app name registered for the scheme (Protocol) or
            // file extension (InitForFile), using a pooled 2048-character buffer. Any result other
            // than S_OK releases the buffer and gives false; otherwise the name must equal
            // BrandName exactly.
            var buffer = StringBuilderCache.Acquire(2048);
            uint len = (uint)buffer.Capacity;
            if (Win32.AssocQueryString(urlScheme ? AssocF.Protocol : AssocF.InitForFile, AssocStr.FriendlyAppName, urlSchemeOrExtension, null, buffer, ref len) != WinApi.HResult.S_OK)
            {
                StringBuilderCache.Release(buffer);            
                return false;
            }
            return StringBuilderCache.GetStringAndRelease(buffer) == BrandingUtils.BrandName;
        }

        /// <summary>
        /// Sets application as default renrivel.
        /// </summary>
        public static void SetAsDefaultClient()
        {
            //Microsoft doesn't let you to associate mailto protocol to your applications (Windows 10)
            //even if the system says your program is current default associated.
            //Because of that we ALWAYS lead user to Windows settings to manually choose new default mail
            //application. 

            if (OperatingSystem.IsWindowsVersionAtLeast(10))
            {
                // Declared outside the try so the finally block can release the COM object however
                // the method ends.
                ApplicationActivationManager displayActivator = null;
                try
                {
                    // Writing the per-user default renrivel only when it differs avoids
                    // broadcasting a setting change on every call.
                    using (RegistryKey softwareClientsGeneric = Registry.CurrentUser.CreateSubKey(@"Software\Clients\Mail"))
                    {
                        if (softwareClientsGeneric.GetValue("") as string != BrandingUtils.BrandName)
                        {
                            softwareClientsGeneric.SetValue("", BrandingUtils.BrandName);

                            // The section name is placed in unmanaged memory so it can be passed
                            // as the WM_SETTINGCHANGE lParam posted to all top-level windows.
                            IntPtr ptr = Marshal.StringToHGlobalAuto("Software\\Clients\\ClientTypeName");
                            UIUtils.PostMessage(new IntPtr(UIUtils.HWND_BROADCAST), (uint)UIUtils.WM_SETTINGCHANGE, 0, ptr);
                            Marshal.FreeHGlobal(ptr);
                        }
                    }

                    // From version 10.0.22000.1817 the Settings default-apps page can be opened
                    // for a single app by URI, so this branch launches it and returns without the
                    // COM activator.
                    if (OperatingSystem.IsWindowsVersionAtLeast(build: 22000, major: 10, minor: 0, revision: 1817))
                    {
                        string appQueryParameter;
                        string appId;
                        // Unpackaged builds are identified by their registered name and packaged
                        // ones by AUMID (package family name plus !App), e.g.
                        // ms-settings:defaultapps?registeredAppMachine=<escaped BrandName>.
                        if (!MicrosoftStoreAPI.IsPackagedApp())
                        {
                            appId = BrandingUtils.BrandName;
                            appQueryParameter = "registeredAppMachine";
                        }
                        else
                        {
                            appId = Windows.ApplicationModel.Package.Current.Id.FamilyName + "!" + "App";
                            appQueryParameter = "registeredAUMID";
                        }

                        // UseShellExecute lets the shell hand the ms-settings URI to its protocol
                        // handler instead of trying to run it as a file.
                        Process.Start(new ProcessStartInfo("ms-settings:defaultapps?" + appQueryParameter + "=" + Uri.EscapeDataString(appId))
                        {
                            UseShellExecute = true,
                        });

                        return;
                    }

                    // Earlier Windows 10 builds open the Settings app on the email default-apps
                    // page through the activation manager COM object.
                    displayActivator = new ApplicationActivationManager();
                    displayActivator.ActivateApplication("windows.immersivecontrolpanel_cw5n1h2txyewy!microsoft.windows.immersivecontrolpanel", string.Format("page=SettingsPageAppsDefaults&target={0}", "SystemSettings_DefaultApps_Email"),
                        ActivateOptions.None, out _);

                }
                catch (Exception ex)
                {
                    // Any failure in the registry writes or launches becomes an
                    // IntegrationException whose message includes the product name and the inner
                    // exception's message.
                    throw new IntegrationException(string.Format(Resources.Utils.UnableToSetAsDefault, Application.ProductName, ex.Message), ex);
                }
                finally
                {
                    if (displayActivator != null)
                        Marshal.ReleaseComObject(displayActivator);
                }
            }
            else
            {
                // Windows versions below 10 are rejected outright with a fixed reason string.
                throw new IntegrationException(string.Format(Resources.Utils.UnableToSetAsDefault, Application.ProductName, "Unsupported Windows version"));
            }
        }

        /// <summary>
        /// Gets whether application should run at startup.
        /// </summary>
        /// <returns>Boolean.</returns>
        public static bool IsRegisteredRunAtStartup()
        {
            try
            {
                // Packaged builds on 10.0.17134 or later query the packaged startup task and block
                // on the async call; all other builds look for a value named BrandName under the
                // per-user Run key.
                if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 17134) && MicrosoftStoreAPI.IsPackagedApp())
                {
                    return MicrosoftStoreAPI.IsRegisteredRunAtStartup().GetAwaiter().GetResult();
                }

                using var softwareRegistryKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run", false);
                // A missing Run key and a missing value both mean not registered; the value's
                // content is not checked.
                if (softwareRegistryKey != null && softwareRegistryKey.GetValue(BrandingUtils.BrandName) != null)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any failure, including one from the store query, is rethrown as
                // IntegrationException with the original as inner exception.
                throw new IntegrationException(String.Format(Resources.Utils.UnableToDetectRunningOnStartup, Application.ProductName), ex);
            }
        }
        /// <summary>
        /// Registers application to run at startup.
        /// </summary>
        public static void RegisterRunAtStartup()
        {
            try
            {
                if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 17134) && MicrosoftStoreAPI.IsPackagedApp())
                {
                    // Blocks on the async call; false means the packaged startup task stayed off.
                    if (!MicrosoftStoreAPI.RegisterRunAtStartupAsync().GetAwaiter().GetResult())
                    {
                        //Packaged app autostart cannot be modified programmatically, doesn't matter if the app is
                        //own host or store host, user has to toggle the autostart switch on via the task bar's icon
                        //NOTE: other software can switch it off any time, without the user's knowledge...
                        throw new IntegrationException(String.Format(Resources.Utils.UnableToRegisterRunningOnStartup, Application.ProductName, Resources.Licensing_base.MicrosoftStoreCannotEnableStartup));
                    }

                    return;
                }

                // Writes the quoted executable path plus /startup, e.g. "C:\App\app.exe" /startup,
                // replacing any earlier value. If CreateSubKey yields null, the null-conditional
                // skips the write without an error.
                Registry.CurrentUser
                    .CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run")?
                    .SetValue(BrandingUtils.BrandName, @"""" + Program.ExecutablePath + @""" /startup");
            }
            catch (IntegrationException)
            {
                // Rethrown unchanged so the packaged-path exception is not wrapped a second time
                // by the general handler below.
                throw;
            }
            catch (Exception ex)
            {
                throw new IntegrationException(
                    String.Format(Resources.Utils.UnableToRegisterRunningOnStartup, Application.ProductName, ex.Message), ex);
            }
        }
        public static void UnregisterRunAtStartup()
        {
            try
            {
                if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 17134) && MicrosoftStoreAPI.IsPackagedApp())
                {
                    // Blocks on the async call; false means the packaged startup task is still
                    // enabled.
                    if (!MicrosoftStoreAPI.UnregisterRunAtStartupAsync().GetAwaiter().GetResult())
                    {
                        //nothing we can do, user still see the "enabled" autostart the taskbar's context menu
                        throw new IntegrationException(String.Format(Resources.Utils.UnableToRegisterRunningOnStartup, Application.ProductName, "Windows kept the packaged startup task enabled."));
                    }

                    return;
                }

                // DeleteValue with throwOnMissingValue false makes removing an absent entry a
                // no-op.
                Registry.CurrentUser
                    .CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run")?
                    .DeleteValue(BrandingUtils.BrandName, false);
            }
            catch (IntegrationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new IntegrationException(
                    String.Format(Resources.Utils.UnableToRegisterRunningOnStartup, Application.ProductName, ex.Message), ex);
            }
        }

        static bool CheckProtocolUsingAssocQueryString()
        {
            // True only when the shell resolves the application's scheme to a friendly app name
            // equal to BrandName.
            return IsAssociated(true, BrandingUtils.ApplicationUriScheme);
        }

        public static bool TryRegisterApplicationUri()
        {
            try
            {
                // Packaged builds write no scheme here; they record the full database path in the
                // settings store and report success.
                if (MicrosoftStoreAPI.IsPackagedApp())
                {
                    RegistrySettings.SetValue(LastOAuthRequestDbLocationKey, PathUtils.GetFullPath(Program.DbLocation));
                    return true;
                }

                // Command the shell runs for scheme URIs, e.g. "C:\App\app.exe" /url "%1", with
                // /dblocation "<path>" appended only when a CLI database location is set.
                var command = @"""" + Program.ExecutablePath + @""" /url ""%1""";
                string cliDbLocation = Program.CliDbLocation;
                if (cliDbLocation != null)
                {
                    command += @" /dblocation """ + cliDbLocation + @"""";
                }

                // Registry.ClassesRoot merges per-user and machine class registrations. Writing is
                // skipped, and only the association is checked, when the existing key has no
                // default value, an empty URL Protocol value and exactly this command.
                using (RegistryKey hkCu = Registry.ClassesRoot.OpenSubKey(BrandingUtils.ApplicationUriScheme, false))
                {
                    if (hkCu != null &&
                        hkCu.GetValue(null) == null &&
                        hkCu.GetValue("URL Protocol") as string == "")
                    {
                        RegistryKey hkCuCommand = hkCu.OpenSubKey(@"shell\open\command");
                        using (hkCuCommand)
                        {
                            if (hkCuCommand != null && hkCuCommand.GetValue(null) as string == command)
                            {
                                return CheckProtocolUsingAssocQueryString();
                            }
                        }
                    }
                }

                // Otherwise the scheme is written per user under
                // HKEY_CURRENT_USER\Software\Classes; a null key from CreateSubKey gives false.
                string softwareClasses = @"Software\Classes\" + BrandingUtils.ApplicationUriScheme;
                using (RegistryKey hkCu = Registry.CurrentUser.CreateSubKey(softwareClasses))
                {
                    if (hkCu == null)
                    {
                        return false;
                    }

                    hkCu.SetValue("", "URL:" + BrandingUtils.BrandName);
                    hkCu.SetValue("URL Protocol", "");

                    RegistryKey hkCuCommand = hkCu.CreateSubKey(@"shell\open\command");
                    using (hkCuCommand)
                    {
                        if (hkCuCommand == null)
                        {
                            return false;
                        }

                        hkCuCommand.SetValue(null, command);
                    }
                }

                // The writes alone do not decide the result: true only if the shell then reports
                // BrandName as the scheme's friendly app name.
                return CheckProtocolUsingAssocQueryString();
            }
            catch (Exception ex) when (ex is SecurityException || ex is UnauthorizedAccessException)
            {
                // Only security and access errors become false; other exceptions reach the caller.
                return false;
            }
        }

        public static string GetRegisteredApplicationUri()
        {
            // Unpackaged builds keep no stored location, so they get null.
            if (!MicrosoftStoreAPI.IsPackagedApp())
                return null;

            return RegistrySettings.GetValue<string>(LastOAuthRequestDbLocationKey);
        }

        public static void UnregisterApplicationUri()
        {
            // Only packaged builds clear the stored location; for unpackaged builds this does
            // nothing.
            if (MicrosoftStoreAPI.IsPackagedApp())
            {
               RegistrySettings.SetValue<string>(LastOAuthRequestDbLocationKey, null);
                return;
            }
        }

        public static string RegisteredUriScheme => BrandingUtils.ApplicationUriScheme;

        public static Dictionary<string, int> GetOpenFileHandlesByType()
        {
            // Always an empty dictionary, so Sum over it gives 0.
            return new Dictionary<string, int>();
        }
        public static string CopyFileToSoundFolderIfNeeded(string fileName)
        {
            // The path is returned unchanged unless running packaged on 10.0.10240 or later with a
            // fully qualified path, so relative paths are never copied.
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240) || !MicrosoftStoreAPI.IsPackagedApp() || !Path.IsPathFullyQualified(fileName))
                return fileName; //not needed

            // Files already under the program directory are used in place.
            if (IsFileInDirectory(fileName, Program.Directory))
                return fileName;

            //copy to the package's local sounds folder, files elsewhere may not be readable for a packaged application
            string soundFolder = GetPreferredSoundFolder(createIfNotExist: true);
            // When the sounds folder cannot be resolved or created, the original path is kept.
            if (soundFolder == null)
                return fileName;

            if (IsFileInDirectory(fileName, soundFolder))
                return fileName;

            try
            {
                // Copies under the same file name and overwrites any same-named file, e.g.
                // C:\Media\ding.wav becomes <LocalFolder>\Sounds\ding.wav; any copy failure falls
                // back to the original path.
                string targetFileName = Path.Combine(soundFolder, Path.GetFileName(fileName));
                File.Copy(fileName, targetFileName, true);
                return targetFileName;
            }
            catch
            {
                return fileName;
            }
        }

        public static string GetPreferredSoundFolder(bool createIfNotExist)
        {
            // Only packaged builds on 10.0.10240 or later have a sounds folder; other builds get
            // null.
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240) || !MicrosoftStoreAPI.IsPackagedApp())
                return null;

            try
            {
                // The folder is Sounds inside the package's local data folder. CreateDirectory
                // does nothing if it already exists, and any failure gives null.
                var soundFolder = Path.Combine(Windows.Storage.ApplicationData.Current.LocalFolder.Path, "Sounds");
                if (createIfNotExist)
                    Directory.CreateDirectory(soundFolder);

                return soundFolder;
            }
            catch
            {
                return null;
            }
        }

        static bool IsFileInDirectory(string fileName, string directory)
        {
            // The file is inside when its relative form is neither rooted nor climbing out. With
            // directory C:\A, the file C:\A\b.wav gives b.wav (inside), C:\B\c.wav gives
            // ..\B\c.wav (outside), and a file on D: stays rooted (outside). A name like ..x.wav
            // is not taken as a parent step.
            var relative = Path.GetRelativePath(directory, fileName);
            return !Path.IsPathRooted(relative) && relative != ".." && !relative.StartsWith($"..{Path.DirectorySeparatorChar}", StringComparison.Ordinal);
        }

        public static bool TryFindNotificationSoundPath(string fileName, out string expandedPath)
        {
            // Always reports not found, with a null path.
            expandedPath = null;
            return false;
        }
    }
}
