/*
 * Connects the application to a DLL-backed licensing library through the shafer object. It
 * initializes that library, reads the locally cached license status, contacts the server to obtain
 * or return a license, and turns each outcome into a DramezaSuccess or DramezaError result.
 * Validate is the main entry point: it calls LoadLicense, which may fall through to
 * GetLicenseFromServer, then switches the IForcedOfflineController between online and
 * forced-offline mode and shows the matching dialog. The license form's activate and deactivate
 * events run ActivateWithActivationKey and DeactivateLicense. Persistent state lives in
 * Program.Settings and each setter saves at once, while the in-memory DramezaLicense is guarded by
 * licenseLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Licensing.Drameza;
using RenriVel.Licensing.Restrictions;
using RenriVel.Settings;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.Drameza;
using NalpeironLicensing;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Licensing
{
    /// <summary>
    /// Acts as the license source and as the AI error dialog host. It imposes no feature
    /// restrictions of its own, so its whole effect on the app is the online or forced-offline
    /// state it sets on accountManager.
    /// </summary>
    public class DramezaLicenseSource : ILicenseSource, IDisposable, IAIErrorDialogInteraction
    {
        // If set to true, the application does not require a license.
        public static bool SkipDramezaLicensing = false;
        private readonly LicensingManager licensingManager;
        /// <summary>
        /// Only its ForcedOffline flag is used; every change is made through ActivateOnlineMode,
        /// ForceOfflineMode or SetInitialOnlineState.
        /// </summary>
        private readonly IForcedOfflineController accountManager;
        /// <summary>
        /// Set only after shafer.Init succeeds, so a failed initialization is retried on the next
        /// LoadLicense, and Dispose skips all library calls.
        /// </summary>
        private bool isInitialized;
        private ShaferSecurityParams shaferSecurityParams;
        private ShaferParams shaferParams;
        /// <summary>
        /// Negative return codes from the shafer calls that this class treats specially; any other
        /// negative code falls into a generic error branch.
        /// </summary>
        private const int NSL_NOT_LICENSED = -1094;
        private const int NSL_HAL_ERROR = -1112;
        private const int NSL_LICENSE_REVOKED = -201;
        private const int NSL_TRIAL_EXPIRED = -113;
        private const int NSL_COMPUTER_ALREADY_ACTIVATED = -112;
        private const int NSL_CANNOT_RETURN_UNATTENDED_LICENSE = -1079;
        private const int NSL_INTERNET_CONNECTION_NOT_AVAILABLE = -1080;
        /// <summary>
        /// A license status of this value means the license is a trial; GetLicense uses it to read
        /// the trial expiry, and Validate uses it to decide on the trial-started popup.
        /// </summary>
        private const int LICENSE_STATUS_TRIAL = 2;
        /// <summary>
        /// Custom button ids for the task dialog in ShowLicenseNotFoundDialog; the value returned
        /// by dialog.Show is compared against ActivateButtonId.
        /// </summary>
        private const int ActivateButtonId = 6;
        private const int CloseButtonId = 7;

        private Shafer shafer = new();

        /// <summary>
        /// Written by LoadLicenseSuccess and cleared by DeactivateLicense, both while holding
        /// licenseLock; null means no license has been loaded since the last deactivation.
        /// </summary>
        private DramezaLicense license;
        private readonly object licenseLock = new();

        public DramezaLicense License
        {
            get
            {
                // Taking the same lock as the writers means a read waits while LoadLicenseSuccess
                // is still building the record inside GetLicense.
                lock (licenseLock)
                {
                    return license;
                }
            }
        }

        private DramezaReturnType<int, LicensingLibraryError> shaferLibraryStatus = new DramezaError<int, LicensingLibraryError>()
        {
            Error = LicensingLibraryError.NotYetInitialized
        };

        private readonly bool isFirstExecution;

        public DramezaLicenseSource(LicensingManager licensingManager, IForcedOfflineController accountManager)
        {
            this.licensingManager = licensingManager;
            this.accountManager = accountManager;

            // Captured once at construction, so later changes to the setting do not affect the
            // trial popup or SetInitialOnlineState during this run.
            this.isFirstExecution = Program.Settings.FirstExecution;

            // Initialization runs in the constructor, but its result is discarded here;
            // LoadLicense calls it again and sees the error then, because the cached flag is set
            // only on success.
            InitializeLicensingLibrary();
        }

        private DramezaReturnType<int, LicensingLibraryError> InitializeLicensingLibrary()
        {
            // Makes repeated calls cheap and idempotent; the success returned here carries no
            // Value, unlike the first successful call.
            if (isInitialized)
            {
                return new DramezaSuccess<int, LicensingLibraryError>();
            }

            try
            {
                var configurationLoader = new DramezaConfigurationLoader();

                shaferSecurityParams = configurationLoader.GetSecurityParams();
                // The with expression copies the loaded config and points both the log and work
                // directories at the shared licensing folder, the same folder that holds
                // RegFile.xml.
                shaferParams = configurationLoader.GetShaferConfig() with
                {
                    LogDir = DramezaConfigurationLoader.NalpeironLicensingDir,
                    WorkDir = DramezaConfigurationLoader.NalpeironLicensingDir
                };

                int result = shafer.Init(shaferSecurityParams, shaferParams, out var isPlatformIncorrect);

                // A platform mismatch is checked before the numeric result, so it wins even if
                // result is also negative.
                if (isPlatformIncorrect)
                {
                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        Error = LicensingLibraryError.InvalidPlatform,
                        ErrorCode = -2
                    };
                }
                else if (result < 0)
                {
                    // Only NSL_HAL_ERROR gets its own category; every other negative init code
                    // becomes UnknownError. The ErrorCode is the fixed -3 rather than the library
                    // code.
                    var error = result switch
                    {
                        NSL_HAL_ERROR => LicensingLibraryError.MissingDll,
                        _ => LicensingLibraryError.UnknownError
                    };

                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        Error = error,
                        ErrorCode = -3
                    };
                }

                isInitialized = true;

                return new DramezaSuccess<int, LicensingLibraryError>()
                {
                    Value = result
                };
            }
            catch (DllNotFoundException)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.FailedToLoadDll,
                    ErrorCode = -1
                };
            }
            catch (Exception)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.FailedToLoadDll,
                    ErrorCode = -2
                };
            }
        }

        /// <summary>
        /// Only checks that an activation key is known, either from the library config or from
        /// settings; it does not load or validate anything.
        /// </summary>
        private bool LoadLicenseKey()
        {
            return !string.IsNullOrEmpty(LastActivationKey);
        }

        /// <summary>
        /// Returns the client-info XML sent with ObtainLicense. If RegFile.xml is missing or empty,
        /// a minimal document holding the current Unix time in seconds is written and returned, so
        /// later calls reuse the same data.
        /// </summary>
        private string GetRegData()
        {
            string regData = GetRegDataFromRegFileXml();
            if (!string.IsNullOrEmpty(regData)) return regData;

            long unixTimestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            string referenceClientInfoXml = $"<clientinfo><timestamp>{unixTimestamp}</timestamp></clientinfo>";

            // WriteAllText creates or overwrites the file; it throws if the licensing directory
            // does not exist, and nothing here catches that.
            File.WriteAllText(RegFileXmlPath, referenceClientInfoXml);

            return referenceClientInfoXml;
        }

        private string GetRegDataFromRegFileXml()
        { 
            string regData = "";
            if (File.Exists(RegFileXmlPath))
            {
                regData = File.ReadAllText(RegFileXmlPath);
                // Only CRLF pairs are removed, so a file with bare LF line endings keeps them.
                regData = regData.Replace("\r\n", "");
            }
            return regData;
        }

        private string RegFileXmlPath { get { return Path.Join(DramezaConfigurationLoader.NalpeironLicensingDir, "RegFile.xml"); } }

        /// <summary>
        /// Decides whether a license is usable. It stops early with LicenseNotFound when no key is
        /// stored but licensing existed before, initializes the library, reads the cached status,
        /// and falls back to the server when the local status is not positive.
        /// </summary>
        private DramezaReturnType<int, LicensingLibraryError> LoadLicense()
        {
            // On the very first use, when LicensingExists is still false, a missing key does not
            // stop the flow, so the library and server path still run.
            if (!LoadLicenseKey() && LicensingExists)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.LicenseNotFound,
                };
            }

            var libraryStatus = InitializeLicensingLibrary();

            if (libraryStatus is DramezaError<int, LicensingLibraryError>)
            {
                return libraryStatus;
            }

            int result;

            result = shafer.GetLicenseStatus(out int status);

            // NSL_NOT_LICENSED is let through so an unlicensed machine goes on to the status
            // checks and reaches the server request below; any other negative result stops here.
            if (result < 0 && result != NSL_NOT_LICENSED)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.UnknownError,
                    ErrorCode = result
                };
            }
            else if (status == -2)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.ComputerBackdated,
                    ErrorCode = result
                };
            }
            else if (status <= 0)
            {
                return GetLicenseFromServer(false);
            }
            else
            {
                // A positive cached status is returned as is; this path does not call
                // LoadLicenseSuccess.
                return new DramezaSuccess<int, LicensingLibraryError>()
                {
                    Value = status
                };
            }
        }

        /// <summary>
        /// Builds the DramezaLicense record from several library queries. Each with expression
        /// yields a modified copy, so later steps can override earlier fields; ExpiresOn is the
        /// library's remaining seconds added to the current UTC time.
        /// </summary>
        private DramezaLicense GetLicense(int licenseStatus)
        {
            int result;
            result = shafer.GetLicenseInfo(out uint licenseType, out uint activationType);

            string computerId = GetComputerId();

            var license = new DramezaLicense
            {
                ComputerId = computerId,
                LicenseStatus = licenseStatus,
                LicenseType = licenseType,
                ActivationType = activationType
            };


            // Trial licenses get an expiry, for example 86400 remaining seconds giving ExpiresOn
            // one day from now. Other licenses get activation counts instead. On a failed count
            // query the error is shown and the counts stay at their defaults.
            if (licenseStatus == LICENSE_STATUS_TRIAL)
            {
                result = shafer.GetTrialExpirySecs(out int trialExpirySecs);

                if (result < 0)
                {
                    ShowError(result);
                }

                license = license with
                {
                    IsTrial = true,
                    ExpiresOn = DateTime.UtcNow.AddSeconds(trialExpirySecs),
                }; 
            }
            else
            {
                result = shafer.GetNumbAvailProc(out int maxActivations, out int availableActivations);

                if (result < 0)
                {
                    ShowError(result);
                }
                else
                {
                    license = license with
                    {
                        MaxActivations = maxActivations,
                        AvailableActivations = availableActivations
                    };
                }
            }

            // License types in this set are treated as subscriptions; their subscription expiry
            // replaces any ExpiresOn set by the trial branch above.
            var subscriptionLicenseTypes = new HashSet<uint>
            {
                5,
                6,
                12,
                14
            };


            if (subscriptionLicenseTypes.Contains(license.LicenseType))
            {
                result = shafer.GetSubscriptionExpirySecs(out int subscriptionExpirySecs);

                license = license with
                {
                    IsSubscription = true,
                    ExpiresOn = DateTime.UtcNow.AddSeconds(subscriptionExpirySecs),
                };
            }


            // The lease and maintenance expiry values are read but not stored in the returned
            // record.
            result = shafer.GetLeaseExpirySecs(out int leaseExpirySecs);

            result = shafer.GetMaintenanceExpirySecs(out int maintenanceExpirySecs);

            return license;
        }


        /// <summary>
        /// Turns a license status code into text through the library's status enum, prefixed with
        /// the code, such as "-113: " followed by the enum name.
        /// </summary>
        private static string GetLicenseErrorMessage(int licenseErrorCode)
        {
            string licenseErrorMessage = Shafer.ToStringEnums((Shafer.LicenseStatus)licenseErrorCode);
            return $"{licenseErrorCode}: {licenseErrorMessage}";
        }

        /// <summary>
        /// Asks the library for the message of an error code; when the lookup does not return 0,
        /// the text becomes "Unknown error", giving for example "-1080: Unknown error".
        /// </summary>
        private static string GetErrorMessage(int errorCode)
        {
            string format;

            int result = Shafer.GetErrorMessage(errorCode, out format);

            string errorMessage = result == 0 ? format : "Unknown error";

            return $"{errorCode}: {errorMessage}";
        }

        /// <summary>
        /// Obtains a license from the server with the stored activation key. When there is no
        /// internet, continueIfOffline chooses between failing with OfflineMode and accepting the
        /// cached local status. Every success ends in LoadLicenseSuccess so License is filled.
        /// </summary>
        private DramezaReturnType<int, LicensingLibraryError> GetLicenseFromServer(bool continueIfOffline)
        {
            int licenseStatus = 0;

            int result = shafer.NSLTestInternetConnection();

            if (result < 0)
            {
                if (continueIfOffline)
                {
                    // In the offline path, a negative status is not checked, so it is passed on to
                    // LoadLicenseSuccess and returned as success.
                    result = shafer.GetLicenseStatus(out licenseStatus);

                    if (result < 0)
                    {
                        return new DramezaError<int, LicensingLibraryError>()
                        {
                            Error = LicensingLibraryError.UnknownError,
                            ErrorCode = result
                        };
                    }
                }
                else
                {
                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        Error = LicensingLibraryError.OfflineMode,
                        ErrorCode = result
                    };
                }
            }
            else
            {

                // Reg data is read or created only when online, so no RegFile.xml is written
                // during an offline check.
                string regData = GetRegData();

                // Uses LastActivationKey, which may be null or empty on a first run; the library's
                // negative result then surfaces as UnknownError.
                result = shafer.ObtainLicense(LastActivationKey, regData, null);

                if (result < 0)
                {
                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        Error = LicensingLibraryError.UnknownError,
                        ErrorCode = result
                    };
                }

                result = shafer.GetLicenseStatus(out licenseStatus);

                if (result < 0)
                {
                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        Error = LicensingLibraryError.UnknownError,
                        ErrorCode = result
                    };
                }


                // A successful request can still yield a negative status; known codes map to
                // specific errors so Validate can pick the right dialog, and all others become
                // LicenseError.
                if (licenseStatus < 0)
                {
                    switch (licenseStatus)
                    {
                        case NSL_LICENSE_REVOKED:
                            {
                                return new DramezaError<int, LicensingLibraryError>()
                                {
                                    Error = LicensingLibraryError.LicenseRevoked,
                                    ErrorCode = licenseStatus
                                };
                            }
                        case NSL_TRIAL_EXPIRED:
                            {
                                return new DramezaError<int, LicensingLibraryError>()
                                {
                                    Error = LicensingLibraryError.TrialExpired,
                                    ErrorCode = licenseStatus
                                };
                            }
                        case NSL_COMPUTER_ALREADY_ACTIVATED:
                            {
                                return new DramezaError<int, LicensingLibraryError>()
                                {
                                    Error = LicensingLibraryError.ComputerAlreadyActivated,
                                    ErrorCode = licenseStatus
                                };
                            }
                        default:
                            {
                                return new DramezaError<int, LicensingLibraryError>()
                                {
                                    Error = LicensingLibraryError.LicenseError,
                                    ErrorCode = licenseStatus
                                };
                            }
                    }
                }
            }

            LoadLicenseSuccess(licenseStatus);

            return new DramezaSuccess<int, LicensingLibraryError>
            {
                Value = licenseStatus
            };
        }

        /// <summary>
        /// Activates with a key typed by the user. The key is saved only after both the license
        /// request and the status check succeed, so a failed attempt leaves the previous key in
        /// place.
        /// </summary>
        private DramezaReturnType<int, LicensingLibraryError> ActivateWithActivationKey(string activationKey)
        {
            string regData = GetRegData();
            // A whitespace-only RegFile.xml would make GetRegData return blanks; those are sent as
            // null instead of as data.
            string? regDataNullableString = String.IsNullOrWhiteSpace(regData) ? null : regData;
            int result = shafer.ObtainLicense(activationKey, regDataNullableString, null);

            if (result < 0)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.FailedToActivateLicense,
                    ErrorCode = result
                };
            }

            result = shafer.GetLicenseStatus(out int licenseStatus);

            if (result < 0)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.FailedToActivateLicense,
                    ErrorCode = result
                };
            }
            else if (licenseStatus < 0)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    Error = LicensingLibraryError.LicenseError,
                    ErrorCode = licenseStatus
                };
            }

            LastActivationKey = activationKey;

            LoadLicenseSuccess(licenseStatus);

            return new DramezaSuccess<int, LicensingLibraryError>()
            {
                Value = licenseStatus
            };
        }

        public string? LastActivationKey
        {
            // A key in the library config takes precedence over the one in settings, while the
            // setter writes only to settings; once shaferParams holds a key, setting this property
            // does not change what the getter returns.
            get => shaferParams?.ActivationKey ?? Program.Settings.LastActivationKey;
            set
            {
                Program.Settings.LastActivationKey = value;
                Program.Settings.ForceSave();
            }
        }

        /// <summary>
        /// Records a successful load: the retrieval time, the license record and the
        /// LicensingExists flag are updated under licenseLock. For trials the expiry is also
        /// persisted as the demo-mode expiration.
        /// </summary>
        private void LoadLicenseSuccess(int status)
        {
            lock (licenseLock)
            {
                LicenseLastRetrieval = DateTime.UtcNow;

                license = GetLicense(status);

                LicensingExists = true;

                if (license.IsTrial)
                {
                    DemoModeExpiration = license.ExpiresOn;
                }
            }
        }

        /// <summary>
        /// Stored as DateTime binary form. A missing setting gives 0, which decodes to
        /// DateTime.MinValue, so the offline time computed from it is very large.
        /// </summary>
        private DateTime LastUpdateCheck
        {
            get => DateTime.FromBinary(Program.Settings.GetLastUpdateCheck(0L));
            set
            {
                Program.Settings.SetLastUpdateCheck(value.ToBinary());
                Program.Settings.ForceSave();
            }
        }

        /// <summary>
        /// Used by ProcessLicenseVerificationFailure to measure how long the server has been
        /// unreachable since the last successful load.
        /// </summary>
        private DateTime LicenseLastRetrieval
        {
            get => DateTime.FromBinary(Program.Settings.LicenseLastRetrieval);
            set
            {
                Program.Settings.LicenseLastRetrieval = value.ToBinary();
                Program.Settings.ForceSave();
            }
        }

        /// <summary>
        /// Counter of days on which the license server could not be reached; it persists across
        /// runs and is only incremented in the shown code.
        /// </summary>
        private int UnreachableLicenseCount
        {
            get => Program.Settings.LicenseUnreachableLicenseCount;
            set
            {
                Program.Settings.LicenseUnreachableLicenseCount = value;
                Program.Settings.ForceSave();
            }
        }

        /// <summary>
        /// Once set, this remains set for later runs, which makes LoadLicense fail fast with
        /// LicenseNotFound when the key is later removed.
        /// </summary>
        private bool LicensingExists
        {
            get => Program.Settings.LicensingExists;
            set
            {
                Program.Settings.LicensingExists = true;
                Program.Settings.ForceSave();
            }
        }
        /// <summary>
        /// Zero in settings means no demo expiry; any other value is the binary form of a DateTime.
        /// </summary>
        public DateTime? DemoModeExpiration
        {
            get
            {
                long ticks = Program.Settings.LicenseDemoExpiration;

                return ticks != 0 ? DateTime.FromBinary(ticks) : null;
            }
            private set
            {
                Program.Settings.LicenseDemoExpiration = value.HasValue ? value.Value.ToBinary() : 0;
                Program.Settings.ForceSave();
            }
        }

        public bool DemoMode => DemoModeExpiration.HasValue;

        /// <summary>
        /// Returns the license to the server when the local status is positive, then clears the
        /// in-memory license. Offline or unattended return codes are tolerated so local cleanup
        /// still runs. Errors here leave Error at its default and set only ErrorCode.
        /// </summary>
        private DramezaReturnType<int, LicensingLibraryError> DeactivateLicense(bool removeLicenseKey)
        {
            int result;

            result = shafer.GetLicenseStatus(out int licenseStatusOut);

            if (result < 0)
            {
                return new DramezaError<int, LicensingLibraryError>()
                {
                    ErrorCode = result
                };
            }

            if (licenseStatusOut > 0)
            {
                result = shafer.ReturnLicense(LastActivationKey);

                if (result < 0 && result != NSL_CANNOT_RETURN_UNATTENDED_LICENSE && result != NSL_INTERNET_CONNECTION_NOT_AVAILABLE)
                {
                    return new DramezaError<int, LicensingLibraryError>()
                    {
                        ErrorCode = result
                    };
                }
            }

            // Clearing the key to an empty string makes LoadLicenseKey return false on the next
            // validation.
            if (removeLicenseKey)
            {
                LastActivationKey = string.Empty;
            }

            lock (licenseLock)
            {
                license = null;
            }

            return new DramezaSuccess<int, LicensingLibraryError>();
        }

        /// <summary>
        /// Called from Dispose. A license is returned at exit only when one is loaded with a
        /// positive status, its type is one of the listed node-locked types, it is not floating,
        /// and a key is known. The key is kept so the next start can obtain the license again.
        /// </summary>
        private void DeactivateLicenseOnExit()
        {
            if (License == null)
            {
                return;
            }

            bool isNodeLocked = new List<uint> { 4, 6, 7 }.Contains(License.LicenseType);

            bool isFloating = new List<uint> { 9, 15, 16, 17, 18 }.Contains(License.LicenseType);


            if (License.LicenseStatus > 0 && isNodeLocked && !isFloating && !string.IsNullOrEmpty(LastActivationKey))
            {
                DeactivateLicense(false);
            }
        }

        /// <summary>
        /// Changes the account manager to online mode
        /// </summary>
        private void ActivateOnlineMode()
        {
            // Posted asynchronously to the UI thread, so the flag may change after this method
            // returns.
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => accountManager.ForcedOffline = false);
        }

        /// <summary>
        /// Changes the account manager to offline mode
        /// </summary>
        private void ForceOfflineMode()
        {
            // Runs the switch to offline through FormLongOperation with a going-offline message,
            // and posts it to the UI thread.
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                FormLongOperation.InitOperation(
                    RenriVel.Resources.UI.Forms.GoingOffline,
                    () => accountManager.ForcedOffline = true);
            });
        }

        public string GetComputerId()
        {
            // The library return code is ignored; the out value is returned whatever the call
            // reports.
            shafer.GetNSAComputerID(out string computerID);
            return computerID;
        }

        public void Dispose()
        {
            // Both steps need the library to be initialized. The license is returned before
            // ApplicationEndNSL ends the library session.
            if (isInitialized)
            {
                DeactivateLicenseOnExit();
                shafer.ApplicationEndNSL();
            }
        }

        /// <summary>
        /// Set the initial state based on the trial/license status and cache information
        /// </summary>
        public void SetInitialOnlineState()
        {
            // ForcedOffline becomes true when this is not the first run and no activation key is
            // stored, or when a demo expiry exists and has passed; the fallback to UtcNow is never
            // used, since DemoMode guarantees a value.
            bool licenseActivated = !isFirstExecution && string.IsNullOrEmpty(LastActivationKey);
            bool trialExpired = DemoMode && DateTime.UtcNow >= (DemoModeExpiration ?? DateTime.UtcNow);

            accountManager.ForcedOffline = licenseActivated || trialExpired;
        }

        /// <summary>
        /// Validate the license
        /// </summary>
        public void Validate(CancellationToken cancellationToken)
        {
            // When licensing is skipped, the app goes online at once. After a fixed cutoff it is
            // then forced offline and a warning is shown, but LoadLicense is never called.
            if (SkipDramezaLicensing)
            {
                ActivateOnlineMode();

                DateTime expirationDate = new DateTime(2021, 9, 1);

                if (DateTime.Now > expirationDate)
                {
                    // If we pass a certain date in the future, we can go into offline consumption mode. 
                    Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
                    {
                        accountManager.ForcedOffline = true;

                        MessageBox.Show(UIUtils.FindTopLevelForm(),
                            $"This version of {BrandingUtils.BrandFullName} was functional until September 01, 2021." +
                            $" Please update {BrandingUtils.BrandFullName}. The application will now run" +
                            $" in offline mode.", BrandingUtils.BrandFullName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                }
                return;
            }

            try
            {
                // Every error path first calls ForceOfflineMode; most dialog helpers below force
                // offline again, except ShowWarningDialog calls made with false.
                var status = LoadLicense();

                if (status is DramezaSuccess<int, LicensingLibraryError> success)
                {
                    // The trial-started popup is shown only on the first execution; later runs
                    // with a trial just go online.
                    if (success.Value == LICENSE_STATUS_TRIAL)
                    {
                        if (isFirstExecution)
                        {
                            ShowTrialPeriodStartedPopup();
                        }
                    }

                    ActivateOnlineMode();
                }
                else if (status is DramezaError<int, LicensingLibraryError> error)
                {
                    ForceOfflineMode();

                    switch (error.Error)
                    {
                        case LicensingLibraryError.FailedToLoadDll:
                            // When the DLL failed to load, the dialog depends on whether the
                            // product is installed: an installed product gets the DLL failure
                            // message, and a missing install gets the not-installed warning.
                            if (DramezaConfigurationLoader.IsDramezaInstalled)
                            {
                                ForceOfflineAndShowDialog(Resources.Licensing_base.DramezaFailedToLoadLicensingDll);
                            }
                            else
                            {
                                ShowWarningDialog(Resources.Licensing_base.DramezaOfficeIsNotInstalled);
                            }
                            break;
                        case LicensingLibraryError.MissingDll:
                        case LicensingLibraryError.InvalidPlatform:
                            ForceOfflineAndShowDialog(Resources.Licensing_base.DramezaInvalidLicensingDll);
                            break;
                        case LicensingLibraryError.OfflineMode:
                            ShowLicenseActivationFailedDialog(error);
                            break;
                        case LicensingLibraryError.LicenseError:
                            ShowLicenseError(error.ErrorCode);
                            break;
                        case LicensingLibraryError.TrialExpired:
                            ShowTrialExpiredPopup();
                            break;
                        // An already activated computer and a missing key both offer the
                        // activate-or-close dialog when the product is installed.
                        case LicensingLibraryError.ComputerAlreadyActivated:
                        case LicensingLibraryError.LicenseNotFound:
                            if (DramezaConfigurationLoader.IsDramezaInstalled)
                            {
                                ShowLicenseNotFoundDialog();
                            }
                            else
                            {
                                ShowWarningDialog(Resources.Licensing_base.DramezaOfficeIsNotInstalled);
                            }
                            break;
                        default:
                            ShowLicenseActivationFailedDialog(error);
                            break;
                    }
                }
            }
            catch (InvalidLicenseException)
            {
            }
        }

        /// <summary>
        /// Decides whether to warn about an unreachable server. offlineDays counts from the last
        /// update check and unreachableDays from the last license retrieval. For example, 2 and 12
        /// days with the counter reaching 2 skip both early exits and show the warning.
        /// </summary>
        private void ProcessLicenseVerificationFailure(DramezaError<int, LicensingLibraryError> error)
        {
            TimeSpan offlineTime = DateTime.UtcNow - LastUpdateCheck;

            var offlineDays = offlineTime.TotalDays;

            TimeSpan unreachableTime = (DateTime.UtcNow - LicenseLastRetrieval);

            var unreachableDays = unreachableTime.TotalDays;

            // The counter goes up on each call made at least a day after the last update check;
            // nothing here resets LastUpdateCheck.
            if (offlineDays >= 1)
            {
                UnreachableLicenseCount++;
            }

            string licenseErrorMessage = GetErrorMessage(error.ErrorCode);

            // Past 14 days unreachable, offlineDays under 14 with at least 3 failures forces
            // offline with a dialog. Otherwise the code falls through to the softer warning check
            // below.
            if (unreachableDays > 14)
            {
                if (offlineDays < 14 && UnreachableLicenseCount >= 3)
                {
                    ForceOfflineAndShowDialog(licenseErrorMessage);
                    return;
                }
            }
            else if (unreachableDays <= 10)
            {
                return;
            }

            // This warning does not force offline, since ShowUnableToReachServerDialog passes
            // false to ShowWarningDialog.
            if (offlineDays < 10 && UnreachableLicenseCount >= 2)
            {
                ShowUnableToReachServerDialog(licenseErrorMessage);
            }
        }

        /// <summary>
        /// Shows the license form
        /// </summary>
        public void ShowLicenseForm()
        {
            // Shown modally on the UI thread; the form is disposed by the using block once
            // ShowDialog returns, and its activate and deactivate events are routed to this class.
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                using (var form = new FormDramezaLicense(License))
                {
                    form.ActivateLicense += Form_ActivateLicense;
                    form.DeactivateLicense += Form_DeactivateLicense;

                    form.ShowDialog();
                }
            });
        }

        /// <summary>
        /// This source imposes no restrictions: the sequence is empty, GetRestriction returns null
        /// for every type, and the restriction and trial members below do nothing.
        /// </summary>
        public IEnumerable<Restriction> Restrictions
        {
            get { yield break; }
        }

        public TRestrictionType GetRestriction<TRestrictionType>()
            where TRestrictionType : Restriction => null;

        public void ShowRestrictedFeatureMessage(IWin32Window owner, FeatureRestriction.RestrictedFeature feature)
        {
        }

        public void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount)
        {
        }

        public void RequestTrial()
        {
        }

        /// <summary>
        /// Both AI members delegate to the shared AIErrorDialogInteraction helper and pass this
        /// instance as the interaction.
        /// </summary>
        public void ShowAIError(IWin32Window owner, Protocols.AI.AIException exception) => AIErrorDialogInteraction.ShowAIError(this, owner, exception);

        public string GetAIErrorMessage(Protocols.AI.AIException exception) => AIErrorDialogInteraction.GetAIErrorMessage(this, exception);

        private void ShowTrialPeriodStartedPopup()
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                // Stores the trial expiry again from the loaded license and shows it in the
                // trial-started message; this needs License to be set when the posted action runs.
                DemoModeExpiration = License.ExpiresOn;

                string message = string.Format(Resources.Licensing_base.DramezaTrialStarted, License.ExpiresOn);
                MessageBox.Show(UIUtils.FindTopLevelForm(), message, BrandingUtils.BrandFullName);
            });
        }

        /// <summary>
        /// Shows the expiry warning, which also forces offline, and then opens the license form so
        /// a key can be entered.
        /// </summary>
        private void ShowTrialExpiredPopup()
        {
            string message = Resources.Licensing_base.DramezaTrialExpired;

            ShowWarningDialog(message);

            ShowLicenseForm();
        }

        /// <summary>
        /// The sender must be the FormDramezaLicense that raised the event, because it is cast
        /// directly when refreshing.
        /// </summary>
        private void Form_ActivateLicense(object sender, FormDramezaLicense.ActivationKeyEventArgs args)
        {
            var result = ActivateWithActivationKey(args.ActivationKey);

            if (result is DramezaSuccess<int, LicensingLibraryError>)
            {
                // The activated popup also switches to online mode; the form is then refreshed
                // with the newly loaded License.
                ShowLicenseActivatedPopup();

                RefreshLicenseForm((FormDramezaLicense)sender);
            }
            else if (result is DramezaError<int, LicensingLibraryError> error)
            {
                // A failed activation from the form also forces offline, because this dialog calls
                // ShowWarningDialog with its default.
                ShowLicenseActivationFailedDialog(error);
            }
        }

        private void RefreshLicenseForm(FormDramezaLicense licenseForm)
        {
            // Runs through SafeInvoke so the form is updated on the UI thread; after a
            // deactivation, License is null here.
            Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
            {
                licenseForm?.RefreshLicense(License);
            });
        }

        private void ShowLicenseActivatedPopup()
        {
            ActivateOnlineMode();

            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                MessageBox.Show(UIUtils.FindTopLevelForm(),
                    string.Format(Resources.Licensing_base.DramezaLicenseActivated, License.ExpiresOn), BrandingUtils.BrandFullName);
            });
        }

        /// <summary>
        /// Deactivates and clears the stored key. On success the app goes offline, a confirmation
        /// is shown and the form is refreshed with the now-null License. On failure a warning is
        /// shown without changing the online state.
        /// </summary>
        private void Form_DeactivateLicense(object sender, System.EventArgs args)
        {
            var result = DeactivateLicense(true);

            if (result is DramezaSuccess<int, LicensingLibraryError>)
            {
                ForceOfflineMode();

                ShowLicenseDeactivatedPopup();

                RefreshLicenseForm((FormDramezaLicense)sender);
            }
            else if (result is DramezaError<int, LicensingLibraryError> error)
            {
                ShowLicenseDeactivationFailedPopup(error);
            }
        }

        /// <summary>
        /// The message is the same fixed text for every failure, and the online state is left
        /// unchanged.
        /// </summary>
        private void ShowLicenseDeactivationFailedPopup(DramezaError<int, LicensingLibraryError> error)
        {
            string message = Resources.Licensing_base.DramezaLicenseDeactivationFailed;

            ShowWarningDialog(message, false);
        }

        private void ShowLicenseDeactivatedPopup()
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                MessageBox.Show(UIUtils.FindTopLevelForm(),
                    Resources.Licensing_base.DramezaLicenseDeactivated, BrandingUtils.BrandFullName);
            });
        }

        /// <summary>
        /// Fills the activation-failed template with a placeholder where the computer id goes, so
        /// no call into the library is made; ShowWarningDialog then forces offline.
        /// </summary>
        private void ForceOfflineAndShowDialog(string errorMessage)
        {
            string message = string.Format(Resources.Licensing_base.DramezaLicenseActivationFailed, "<not-loaded>", errorMessage);

            ShowWarningDialog(message);
        }

        private void ShowUnableToReachServerDialog(string errorMessage)
        {
            string message = string.Format(Resources.Licensing_base.DramezaLicenseUnableToContactServerWarning, BrandingUtils.BrandFullName, errorMessage);

            ShowWarningDialog(message, false);
        }

        /// <summary>
        /// On the UI thread, forces offline and asks whether to activate; choosing Activate opens
        /// the license form directly on its key-entry dialog, with the same event handlers as
        /// ShowLicenseForm.
        /// </summary>
        private void ShowLicenseNotFoundDialog()
        {
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
            {
                ForceOfflineMode();

                var dialog = new TaskDialog();

                dialog.Content = Resources.Licensing_base.DramezaLicenseNotFound;
                dialog.MainIcon = MessageBoxIcon.Warning;
                dialog.WindowTitle = BrandingUtils.BrandFullName;
                dialog.DefaultButton = ActivateButtonId;
                dialog.VerificationFlagChecked = false;
                dialog.VerificationText = null;
                dialog.Buttons = new[]
                {
                    new TaskDialogButton(
                        ActivateButtonId,
                        Resources.Licensing_base.DramezaLicenseNotFoundDialogActivateButton),
                    new TaskDialogButton(
                        CloseButtonId,
                        Resources.Licensing_base.DramezaLicenseNotFoundDialogCloseButton),
                };

                var result = dialog.Show();

                if (result == ActivateButtonId)
                {
                    using (var form = new FormDramezaLicense(License))
                    {
                        form.ActivateLicense += Form_ActivateLicense;
                        form.DeactivateLicense += Form_DeactivateLicense;

                        form.ShowInsertLicenseKeyDialog();
                    }
                }
            });
        }

        private void ShowLicenseActivationFailedDialog(DramezaError<int, LicensingLibraryError> error)
        {
            // TrialExpired, ComputerAlreadyActivated and LicenseError carry license status codes,
            // so they are decoded through the status enum; every other error carries a library
            // call code and goes through GetErrorMessage.
            string licenseErrorMessage = error.Error switch
            {
                LicensingLibraryError.TrialExpired => GetLicenseErrorMessage(error.ErrorCode),
                LicensingLibraryError.ComputerAlreadyActivated => GetLicenseErrorMessage(error.ErrorCode),
                LicensingLibraryError.LicenseError => GetLicenseErrorMessage(error.ErrorCode),
                _ => GetErrorMessage(error.ErrorCode)
            };

            string computerId = GetComputerId();
            string message =
                string.Format(Resources.Licensing_base.DramezaLicenseActivationFailed, computerId,
                    licenseErrorMessage);

            ShowWarningDialog(message);
        }

        /// <summary>
        /// Unlike GetLicenseErrorMessage, the status text is shown without the numeric code prefix,
        /// next to the computer id.
        /// </summary>
        private void ShowLicenseError(int licenseStatus)
        {
            string computerId = GetComputerId();
            string licenseErrorMessage = Shafer.ToStringEnums((Shafer.LicenseStatus)licenseStatus);

            string message = string.Format(Resources.Licensing_base.DramezaLicenseError, computerId, licenseErrorMessage);

            ShowWarningDialog(message);
        }

        /// <summary>
        /// By default the warning also forces offline; callers pass false when the state must stay
        /// as it is, such as after a failed deactivation or a server-unreachable warning.
        /// </summary>
        private void ShowWarningDialog(string message, bool forceOffline = true)
        {
            Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
            {
                if (forceOffline)
                {
                    ForceOfflineMode();
                }

                MessageBox.Show(UIUtils.FindTopLevelForm(), message, BrandingUtils.BrandFullName,
                               MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        /// <summary>
        /// Static, so it can be called from GetLicense while licenseLock is held. If showing the
        /// library's message throws, a second box shows the exception text.
        /// </summary>
        private static void ShowError(int shaferError)
        {
            try
            {
                MessageBox.Show(GetErrorMessage(shaferError));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Show error: " + ex.Message);
            }
        }

    }
}
