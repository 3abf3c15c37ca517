/*
 * Keeps the application's product license up to date: it loads a stored license, falls back to a
 * 30-day demo, and fetches, verifies, reactivates or deactivates licenses through the licensing
 * client. License XML, demo start, activation key and status flags live in Program.Settings, so
 * they carry over between runs, while the in-memory license is guarded by licenseLock. The
 * constructor loads what it can, Validate later checks update-server data, may pick up an
 * activation key from an account and then verifies the license, which can force the account
 * manager offline. Every popup and form is marshalled to the UI thread through InvokeForm, and the
 * restriction members impose nothing.
 */
using RenriVel.Collections;
using RenriVel.Licensing.Restrictions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.UI.Forms;
using Licensing.Zaltavex;
using RenriVel.Accounts;
using RenriVel.Protocols.ZaltaVex.Settings;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Protocols.AI;
using static RenriVel.Common.UI.Marshalling;
using static RenriVel.Common.UI.MessageBox;
using static RenriVel.NullabilityExtensions;
using static RenriVel.BrandingUtils;
using RenriVel.Utils;
using static RenriVel.UI.UIUtils;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;

namespace RenriVel.Licensing;

/// <summary>
/// Holds a single in-memory license, backed by settings; initializationLock and initialized let
/// Dispose stop late activation attempts.
/// </summary>
public class ZaltavexLicenseSource : ILicenseSource, IDisposable, IAIErrorDialogInteraction
{
    /// <summary>
    /// A license last confirmed by the server 10 to under 14 days ago still counts as valid but
    /// shows a warning when the server can't be reached.
    /// </summary>
    private const int LICENSE_UNVERIFIED_DAYS_WARNING = 10;
    /// <summary>
    /// At 14 or more days without a successful server confirmation, an unreachable server blocks
    /// the license and forces offline.
    /// </summary>
    private const int LICENSE_UNVERIFIED_DAYS_BLOCK = 14;

    private readonly ZaltavexLicensingClient licensingClient;

    /// <summary>
    /// Written only while holding licenseLock; may be null when no license is loaded or while in
    /// demo mode.
    /// </summary>
    private ZaltavexLicense license;

    private readonly object licenseLock = new();
    private readonly object initializationLock = new();

    /// <summary>
    /// Reads under licenseLock; Monitor locks are reentrant, so code that already holds licenseLock
    /// can still call this getter.
    /// </summary>
    public ZaltavexLicense License
    {
        get
        {
            lock (licenseLock)
            {
                return license;
            }
        }
    }

    /// <summary>
    /// Stored as a DateTime.ToBinary long; if the stored value is 0, this decodes to
    /// DateTime.MinValue, so any unreachable-server check lands past the block threshold.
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
    /// The last key passed to the server activation; ReactivateLicense prefers it to reactivation
    /// by hardware guid.
    /// </summary>
    public string LastActivationKey
    {
        get => Program.Settings.LastActivationKey;
        set
        {
            Program.Settings.LastActivationKey = value;
            Program.Settings.ForceSave();
        }
    }

    /// <summary>
    /// Once true, LoadLicense and ReactivateLicense stop restoring the license automatically; only
    /// a successful Activate clears it.
    /// </summary>
    public bool IsLicenseDeactivated
    {
        get => Program.Settings.IsLicenseDeactivated;
        set
        {
            Program.Settings.IsLicenseDeactivated = value;
            Program.Settings.ForceSave();
        }
    }

    private readonly LicensingManager licensingManager;
    private bool initialized;
    private bool isLicenseInvalid;

    /// <summary>
    /// The order matters: the proxy URLs must be set before any server call, and initialized must
    /// be true before LoadLicense, or RetrieveActivationKey returns false.
    /// </summary>
    public ZaltavexLicenseSource(LicensingManager licensingManager, ZaltavexLicensingClient licensingClient)
    {
        this.licensingClient = licensingClient;
        this.licensingManager = licensingManager;

        SetZaltavexProxy();

        lock (initializationLock)
        {
            initialized = true;
        }

        // On first run, or when licensing state has never been written, a demo period starts
        // before any stored license is read.
        if (Program.Settings.FirstExecution || !Program.Settings.LicensingExists)
        {
            SetupDemoMode();
            Program.Settings.LicensingExists = true;
        }

        try
        {
            // When nothing can be loaded and no demo is running, the user is asked for a key and
            // the app goes offline.
            if (!LoadLicense())
            {
                if (!DemoMode)
                {
                    ShowLicenseActivationFailedDialog();
                }
            }
        }
        catch (InvalidLicenseException)
        {
            // A stored license XML that can't be parsed is dropped here, leaving license null, so
            // SetInitialOnlineState forces offline unless a demo is running.
            return;
        }
    }

    private void SetZaltavexProxy()
    {
        // Each ZaltaVex account's server keeps only its scheme and host, so port and path are
        // dropped, and the fixed license-api path is appended. Distinct runs on the raw server
        // strings, so two servers that differ only in path give the same URL twice. A server
        // string that Uri can't parse throws out of the constructor.
        var proxyUrls = Program.AccountManager.AllAccounts
            .Where(account => account is ZaltaVexSettingsAccount)
            .Select(account => ((ZaltaVexSettingsAccountConfiguration)account.Configuration!).Server)
            .Distinct()
            .Select(server => new Uri(server))
            .Select(srv => $"{srv.Scheme}://{srv.Host}/license-api/client-licenses")
            .ToList();

        licensingClient.ProxyUrls = proxyUrls;
    }

    public void Dispose()
    {
        lock (initializationLock)
        {
            initialized = false;
        }
    }

    public void SetInitialOnlineState()
    {
        // Goes offline when there is neither a license nor a demo, or when the demo has passed its
        // 30 days.
        if ((!DemoMode && License == null) || (DemoMode && DemoModeExpiration < DateTime.UtcNow))
        {
            Program.AccountManager.ForcedOffline = true;
        }
    }

    /// <summary>
    /// Meant to run off the UI thread: CheckUpdate can block until the update check finishes or the
    /// token is cancelled.
    /// </summary>
    public void Validate(CancellationToken cancellationToken)
    {
        CheckUpdate(cancellationToken);

        if (DemoMode)
        {
            if (license == null)
            {
                // A successful activation here has already run VerifyCurrentLicense through
                // Activate with verify true, so the method returns early.
                if (LoadActivationKeyFromLicensingAccount())
                {
                    return;
                }
            }
            else
            {
                // A license is present, so any leftover demo start timestamp is cleared.
                DemoMode = false;
            }
        }

        var currentLicenseIsValid = VerifyCurrentLicense();

        // activate online again, if we were forced offline by license
        if (currentLicenseIsValid)
        {
            // Only clears a forced-offline state; a failed verification leaves the state to the
            // popups that set it.
            InvokeForm.SafeBeginInvoke(() => Program.AccountManager.ForcedOffline = false);
        }
    }

    private bool LoadActivationKeyFromLicensingAccount()
    {
        // Subscribes so that a ZaltaVex account added later during the demo can still supply its
        // activation key.
        Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

        var licensingAccount = Program.AccountManager.AllAccounts
            .OfType<ZaltaVexSettingsAccount>()
            .FirstOrDefault();

        if (licensingAccount != null)
        {
            // Later key acquisitions by this account trigger activation again through
            // licensingAccount_LicensingKeyAcquired.
            licensingAccount.LicensingKeyAcquired += licensingAccount_LicensingKeyAcquired;

            if (RetrieveActivationKey(licensingAccount))
            {
                return true;
            }
        }

        return false;
    }

    private void CheckUpdate(CancellationToken cancellationToken)
    {
        if (RenriVel.Updates.UpdateManager.Instance.UpdateCheckPending)
        {
            // Waits for the pending update check, which may carry signed licensing data for this
            // client.
            RenriVel.Updates.UpdateManager.Instance.UpdateFinishedEvent.WaitOne(cancellationToken);

            // Nothing is recorded when the update server was not reached or sent no licensing
            // data, so earlier flag values stay in settings.
            if (RenriVel.Updates.UpdateManager.Instance.UpdateServerReached)
            {
                if (RenriVel.Updates.UpdateManager.Instance.LicensingData != null)
                {
                    var data = RenriVel.Updates.UpdateManager.Instance.LicensingData;
                    var clientTag = RenriVel.Updates.UpdateManager.Instance.ClientTag;
                    ProcessLicense(data, clientTag);
                }
            }
        }
    }

    private void ProcessLicense(string data, string clientTag)
    {
        try
        {
            // Only data that decodes and passes verification is parsed; a failed verification
            // changes neither flag.
            if (LicenseVerificationService.TryDecodeAndVerifyLicense(
                data, out var info))
            {
                string? tagFromXml = null;
                bool licenseLookupFailed = false;

                using (XmlReader infoReader =
                    XmlReader.Create(new StringReader(info!)))
                {
                    // ReadElementContentAsString moves past the element it reads, so that branch
                    // must not call Read again; every other branch calls Read once so the loop
                    // always moves forward to EOF.
                    infoReader.Read();
                    while (!infoReader.EOF)
                    {
                        if (infoReader.NodeType == XmlNodeType.Element)
                        {
                            switch (infoReader.LocalName)
                            {
                                case "clienttag":
                                    tagFromXml = infoReader.ReadElementContentAsString();
                                    break;
                                case "licenselookupfailed":
                                    licenseLookupFailed = true;
                                    infoReader.Read();
                                    break;
                                default:
                                    infoReader.Read();
                                    break;
                            }
                        }
                        else
                        {
                            infoReader.Read();
                        }
                    }
                }

                // Any mismatch between the tag in the signed data and the client's tag, including
                // a missing tag, marks the update-server data as unreliable; VerifyCurrentLicense
                // then ignores LicenseLookupFailed.
                UpdateServerDataIssue =
                    !string.Equals(tagFromXml, clientTag);
                LicenseLookupFailed = licenseLookupFailed;
            }
        }
        catch (FormatException)
        {
            // Malformed or badly signed data is treated as an update-server issue rather than a
            // license failure.
            UpdateServerDataIssue = true;
        }
        catch (System.Security.Cryptography.CryptographicException)
        {
            UpdateServerDataIssue = true;
        }
    }

    private void Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e)
    {
        // New accounts only matter while the demo is running; once licensed, added accounts are
        // ignored.
        if (DemoMode)
        {
            if (e.NewItems != null)
            {
                var licensingAccount = e.NewItems.OfType<ZaltaVexSettingsAccount>().FirstOrDefault();
                if (licensingAccount != null)
                {
                    licensingAccount.LicensingKeyAcquired += licensingAccount_LicensingKeyAcquired;

                    // Activation runs on a thread-pool thread, off the thread that raised the
                    // collection event, because it makes a server call and may wait on a dialog.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        RetrieveActivationKey(licensingAccount);
                    });
                }
            }
        }
    }

    private void licensingAccount_LicensingKeyAcquired(object? sender, EventArgs e)
    {
        // The sender is cast without a check; only ZaltaVexSettingsAccount instances are
        // subscribed to this handler.
        var account = (ZaltaVexSettingsAccount)sender!;

        RetrieveActivationKey(account);
    }

    private bool RetrieveActivationKey(ZaltaVexSettingsAccount licensingAccount)
    {
        // Holding initializationLock for the whole attempt means Dispose waits until the attempt
        // ends, and any attempt after Dispose returns false.
        lock (initializationLock)
        {
            if (!initialized)
            {
                return false;
            }

            // Once the user has declined, the choice is persisted and no account key is ever
            // offered again.
            if (Program.Settings.ZaltavexAutoActivateDeclined)
            {
                return false;
            }

            var configuration = (ZaltaVexSettingsAccountConfiguration)licensingAccount.Configuration!;

            if (DemoMode && !string.IsNullOrEmpty(configuration.LicenseKey))
            {
                // SafeInvoke blocks this thread until the user answers the Yes/No prompt on the UI
                // thread.
                DialogResult result = InvokeForm.SafeInvoke(() => Show(
                    UIUtils.FindTopLevelForm(),
                    Resources.Licensing_base.ZaltavexActivationKey,
                    Application.ProductName.EnsureNotNull(),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information));

                if (result != DialogResult.Yes)
                {
                    Program.Settings.ZaltavexAutoActivateDeclined = true;
                    return false;
                }
            }

            lock (licenseLock)
            {
                // Demo mode is checked again under licenseLock because another path may have
                // activated a license while the prompt was open.
                if (DemoMode)
                {
                    var activationKey =
                        ((ZaltaVexSettingsAccountConfiguration)licensingAccount.Configuration!).LicenseKey;

                    if (!string.IsNullOrEmpty(activationKey))
                    {
                        // Uses the default activation, which verifies the license and shows a
                        // popup on failure.
                        return Activate(activationKey);
                    }
                }
            }

            return false;
        }
    }

    public bool DemoMode
    {
        // Demo mode is simply a nonzero stored start timestamp.
        get => Program.Settings.LicenseDemoStart != 0L;
        private set
        {
            // Assigning any value ends the demo by zeroing the start timestamp; the assigned value
            // is not used.
            Program.Settings.LicenseDemoStart = 0L;
            Program.Settings.ForceSave();
        }
    }

    public DateTime DemoModeStart
    {
        get => DateTime.FromBinary(Program.Settings.LicenseDemoStart);
        private set
        {
            Program.Settings.LicenseDemoStart = value.ToBinary();
            Program.Settings.ForceSave();
        }
    }

    /// <summary>
    /// Example: a demo started at noon on some day expires at noon 30 days later.
    /// </summary>
    public DateTime DemoModeExpiration => DemoModeStart.AddDays(30);

    private ZaltavexLicense? GetLicenseFromLicensingAccountsAndHwGuid()
    {
        try
        {
            // Gathers the distinct usernames of all ZaltaVex accounts to look the license up
            // together with this machine's hardware guid.
            string[] emails = Program.AccountManager.AllAccounts
                .Where(account => account is ZaltaVexSettingsAccount)
                .Select(account =>
                    ((ZaltaVexSettingsAccountConfiguration)account.Configuration!)?.Credentials.Username)
                .Distinct()
                .ToArray();

            // With no ZaltaVex accounts no server call is made and null is returned.
            if (emails.Length > 0)
            {
                return licensingClient.GetLicenseByHwGuidAndEmails(GetHwGuid(), emails);
            }
        }
        catch (ZaltavexLicensingException)
        {
            // failure
        }
        catch (Exception e)
        {
            // Errors other than licensing errors are only traced; either way the method returns
            // null, so the caller moves on to the next source.
            System.Diagnostics.Trace.WriteLine(e.ToString(), "GARTAVIK Licensing");
        }
        return null;
    }

    private bool LoadLicense()
    {
        lock (licenseLock)
        {
            // Cleared first so that a parse failure below leaves no stale license behind.
            license = null;

            var data = Program.Settings.DecodedLicenseInfo;
            if (string.IsNullOrEmpty(data))
            {
                if (IsLicenseDeactivated)
                {
                    // License may not be restored from Zaltavex accounts and hwguid
                    return false;
                }

                // Without stored XML, the server lookup by accounts and hardware guid comes first,
                // and the profile key file is tried last; a null lookup result makes Activate
                // return false.
                if (Activate(GetLicenseFromLicensingAccountsAndHwGuid, verify: true))
                {
                    return true;
                }

                return LoadGartavikActivationKeyFromProfile();
            }

            try
            {
                license = ZaltavexLicense.ParseFromXml(data);
                return true;
            }
            catch (Exception e)
            {
                // Any parse failure becomes InvalidLicenseException, which the constructor
                // catches.
                throw new InvalidLicenseException("", e);
            }
        }
    }

    private bool LoadGartavikActivationKeyFromProfile()
    {
        // Candidate key files, roaming application data first and then local application data.
        IEnumerable<string> f = new[]
                {
                        Environment.SpecialFolder.ApplicationData,
                        Environment.SpecialFolder.LocalApplicationData
                }
                .Select(specialFolder =>
                        Path.Combine(
                                Environment.GetFolderPath(specialFolder),
                                "ZaltaVex",
                                "Licenses",
                                "Desktop Client.activation.key")
                );
        string gartavikActivationKey = string.Empty;

        // The first file that exists wins, and its entire text is used as the key as read.
        foreach (var activationKeyFile in f)
        {
            if (File.Exists(activationKeyFile))
            {
                gartavikActivationKey = File.ReadAllText(activationKeyFile);
                break;
            }
        }
        // An empty file counts as no key; a failed activation of a found key shows the
        // activation-failed dialog.
        return gartavikActivationKey != string.Empty && Activate(
            gartavikActivationKey,
            verify: true,
            (_) => ShowLicenseActivationFailedDialog());
    }

    private void ShowLicenseActivationFailedDialog()
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // Goes offline under a long-operation form before asking the user, so the app is
            // already offline whichever button is chosen.
            FormLongOperation.InitOperation(Resources.UI.Forms.GoingOffline, () =>
            {
                Program.AccountManager.ForcedOffline = true;
            });

            String brand = BrandingUtils.BrandFullName;

            TaskDialog taskDialog = new TaskDialog();
            taskDialog.Content = string.Format(Resources.UI.Forms.GartavikLicenseCannotBeActivatedLabel, brand);
            taskDialog.MainIcon = MessageBoxIcon.Warning;
            taskDialog.WindowTitle = Resources.UI.Forms.GartavikLicenseCannotBeActivatedTitle;
            taskDialog.DefaultButton = (int)DialogResult.Yes;
            taskDialog.VerificationFlagChecked = false;
            taskDialog.VerificationText = null;
            taskDialog.Buttons = new TaskDialogButton[]
            {
                    new TaskDialogButton((int)DialogResult.Yes, Resources.UI.Forms.GartavikEnterLicenseKeyButton),
                    new TaskDialogButton((int)DialogResult.No, Resources.UI.Forms.GartavikLaterButton)
            };

            int clickedButton = taskDialog.Show();

            // Only the enter-key button opens the license form; Later just closes the dialog.
            if (clickedButton == (int)DialogResult.Yes)
            {
                ShowLicenseForm();
            }
        });
    }

    private bool VerifyDemoModeExpiresSoon()
    {
        var expirationDate = DemoModeExpiration;
        var now = DateTime.UtcNow;
        var remainingDemoTime = expirationDate - now;

        // Example: 3.5 days left is between 0 and 7, so the popup shows 3 days; exactly 7 days or
        // an expired demo shows nothing.
        bool expiresSoon = remainingDemoTime.TotalDays > 0 && remainingDemoTime.TotalDays < DEMO_EXPIRES_SOON_DAYS_WARNING;
        if (expiresSoon)
        {
            ShowDemoModeExpiresSoonPopup(remainingDemoTime);
        }

        return expiresSoon;
    }

    private bool VerifyDemoIsStillValid()
    {
        // Expired once the current time is past DemoModeExpiration; the popup also forces offline.
        bool demoExpired = DateTime.UtcNow > DemoModeExpiration;
        if (demoExpired)
        {
            ShowDemoModeExpiredPopup();
        }

        return !demoExpired;
    }

    private bool ReactivateLicense()
    {
        if (IsLicenseDeactivated)
        {
            // License may not be restored from Zaltavex accounts and hwguid
            return false;
        }

        // Both paths pass verify false, because this runs inside VerifyCurrentLicense and
        // verifying again would re-enter it.
        if (!string.IsNullOrEmpty(LastActivationKey))
        {
            return Activate(LastActivationKey, verify: false);
        }

        // Without a saved key, the server reactivates by hardware guid using the email and
        // purchase id of the current license, either of which may be null.
        return Activate(() =>
            licensingClient.Reactivate(GetHwGuid(), License?.CustomerEmail, License?.PurchaseId),
            verify: false);
    }

    private bool VerifyCurrentLicense()
    {
        // In demo mode only the demo dates are checked; no server call is made.
        if (DemoMode)
        {
            VerifyDemoModeExpiresSoon();
            return VerifyDemoIsStillValid();
        }

        try
        {
            var licenseVerificationResult = VerifyLicenseOnServer(License);
            if (licenseVerificationResult is SuccessResult<ZaltavexLicense, LicenseVerificationStatus> successResult)
            {
                // A server-confirmed license restarts the unverified-days clock and replaces the
                // stored license XML with the server's copy.
                LicenseLastRetrieval = DateTime.UtcNow;
                Activate(() => successResult.Value, verify: false);
            }
            else if (licenseVerificationResult is ErrorResult<ZaltavexLicense, LicenseVerificationStatus> errorResult)
            {
                // Only NotFound is handled; any other error status throws.
                if (errorResult.Error != LicenseVerificationStatus.NotFound)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // A license the server does not know is replaced by reactivation; if that fails,
                // isLicenseInvalid is shown in the license form opened next.
                if (!ReactivateLicense())
                {
                    isLicenseInvalid = true;
                    ShowLicenseInvalidPopup();

                    ShowLicenseForm(null);
                    return false;
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        catch (ZaltavexLicensingException e)
        {
            // Example: last confirmed 12 days ago shows the warning and returns true; 15 days ago
            // blocks and returns false; 3 days ago falls through to the local checks below.
            var whenLastRetrieved = (DateTime.UtcNow - LicenseLastRetrieval).TotalDays;
            if (whenLastRetrieved >= LICENSE_UNVERIFIED_DAYS_WARNING && whenLastRetrieved < LICENSE_UNVERIFIED_DAYS_BLOCK)
            {
                ShowLicenseUnverifiedWarningPopup(e);
                return true;
            }
            else if (whenLastRetrieved >= LICENSE_UNVERIFIED_DAYS_BLOCK)
            {
                ShowLicenseUnverifiedBlockedPopup(e);
                return false;
            }
        }

        // The lookup-failed flag from update data counts only when that data's client tag matched.
        if (License == null || (
            !UpdateServerDataIssue && LicenseLookupFailed)
            )
        {
            ShowLicenseInvalidPopup();
            return false;
        }

        // A differing guid fails only when either guid is in the old form and their old-form parts
        // differ; if neither is in the old form, the mismatch is accepted.
        if (License.HwGuid != LicensingManager.HwGuid)
        {
            if (LicensingManager.IsJustHwGuidOld(License.HwGuid) || LicensingManager.IsJustHwGuidOld(LicensingManager.HwGuid))
            {
                if (LicensingManager.GetHwGuidOld(License.HwGuid) != LicensingManager.GetHwGuidOld(LicensingManager.HwGuid))
                {
                    ShowLicenseInvalidHwGuidPopup();
                    return false;
                }
            }
        }

        return true;
    }

    private void ShowCannotLoadLicensePopup(Exception e)
    {
        // Shows the inner exception's message, or an empty string when there is none.
        InvokeForm.SafeBeginInvoke(() => Show(
            UIUtils.FindTopLevelForm(),
            string.Format(Resources.Licensing_base.ZaltavexCannotLoadProductLicense, e.InnerException == null ? "" : e.InnerException.Message),
            Resources.UI.Forms.ErrorTitle,
            MessageBoxButtons.OK,
            MessageBoxIcon.Warning));
    }

    private void ShowDemoModeExpiredPopup()
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // Every failure popup that forces offline does so on the UI thread before the message
            // box opens.
            Program.AccountManager.ForcedOffline = true;

            Show(
                UIUtils.FindTopLevelForm(),
                Resources.Licensing_base.ZaltavexYourTrial,
                Resources.Licensing_base.ZaltavexTrialExpired,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    private void ShowLicenseInvalidHwGuidPopup()
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            Program.AccountManager.ForcedOffline = true;

            Show(
                UIUtils.FindTopLevelForm(),
                Resources.Licensing_base.ZaltavexLicenseDoesNotCorrespond,
                Application.ProductName.EnsureNotNull(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    private void ShowLicenseInvalidPopup()
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            Program.AccountManager.ForcedOffline = true;

            Show(
                UIUtils.FindTopLevelForm(),
                Resources.Licensing_base.ZaltavexLicenseNotFound,
                Application.ProductName.EnsureNotNull(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    private void ShowLicenseUnverifiedBlockedPopup(ZaltavexLicensingException e)
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // The message is filled with the brand name, the 14-day block threshold and the inner
            // exception message, if any.
            var message = string.Format(Resources.Licensing_base.ZaltavexUnableToContactBlock, BrandFullName, LICENSE_UNVERIFIED_DAYS_BLOCK, e?.InnerException?.Message ?? "");
            Program.AccountManager.ForcedOffline = true;

            Show(
                UIUtils.FindTopLevelForm(),
                message,
                BrandFullName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    /// <summary>
    /// The demo counts as expiring soon when fewer than this many days remain.
    /// </summary>
    private const int DEMO_EXPIRES_SOON_DAYS_WARNING = 7;

    private void ShowDemoModeExpiresSoonPopup(TimeSpan remainingDemoTime)
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // Whole days, rounded down.
            String days = Convert.ToInt32(Math.Floor(remainingDemoTime.TotalDays)).ToString();
            Show(
                UIUtils.FindTopLevelForm(),
                string.Format(Resources.Licensing_base.ZaltavexEvaluationWillExpire, days),
                string.Format(Resources.Licensing_base.DemoWillExpire, days),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        });
    }

    private void ShowLicenseUnverifiedWarningPopup(ZaltavexLicensingException e)
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // Unlike the blocked popup, this one leaves the online state unchanged.
            var message = string.Format(Resources.Licensing_base.ZaltavexUnableToContactWarning, BrandFullName, LICENSE_UNVERIFIED_DAYS_WARNING, e?.InnerException?.Message ?? "");

            Show(
                UIUtils.FindTopLevelForm(),
                message,
                BrandFullName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    private void ShowLicenseActivatedByFilePopup()
    {
        // License is read when the lambda runs on the UI thread, so it shows the expiration date
        // of whichever license is current then.
        InvokeForm.SafeBeginInvoke(() => Show(
            UIUtils.FindTopLevelForm(),
            string.Format(Resources.Licensing_base.ZaltavexYourLicenseIsValid, License.ExpirationDate),
            BrandingUtils.BrandFullName));
    }

    private void ShowLicenseActivatedByKeyPopup()
    {
        InvokeForm.SafeBeginInvoke(() => Show(
            UIUtils.FindTopLevelForm(),
            string.Format(Resources.Licensing_base.ZaltavexYourLicenseIsValid, License.ExpirationDate),
            BrandingUtils.BrandFullName));
    }

    private void ShowLicenseDeactivatedPopup()
    {
        InvokeForm.SafeBeginInvoke(() => Show(
            UIUtils.FindTopLevelForm(),
            Resources.Licensing_base.ZaltavexLicenseDeactivated,
            BrandingUtils.BrandFullName));
    }

    private void ShowLicenseDeactivationFailedPopup(Exception e)
    {
        // Uses the inner exception's message, which may be null and is then shown as empty.
        ShowLicenseDeactivationFailedPopup(e.InnerException?.Message);
    }

    private void ShowLicenseDeactivationFailedPopup(string? message)
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            Program.AccountManager.ForcedOffline = true;

            Show(
                UIUtils.FindTopLevelForm(),
                string.Format(Resources.Licensing_base.ZaltavexLicenseDeactivationFailed, message ?? string.Empty),
                Application.ProductName.EnsureNotNull(),
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        });
    }

    private Result<ZaltavexLicense, LicenseVerificationStatus> VerifyLicenseOnServer(ZaltavexLicense? license)
    {
        // A missing license short-circuits to NotFound without a network call, which sends
        // VerifyCurrentLicense into reactivation.
        if (license == null)
        {
            return Result<ZaltavexLicense, LicenseVerificationStatus>.Error(LicenseVerificationStatus.NotFound);
        }

        return licensingClient.Verify(
            GetHwGuid(),
            license.CustomerEmail,
            license.Secret);
    }

    internal bool Activate(string activationCode)
    {
        // The default activation path verifies the license and shows the cannot-load popup on a
        // licensing or invalid-license error.
        Action<Exception> onException = (e) => ShowCannotLoadLicensePopup(e);
        return Activate(activationCode, verify: true, onException);
    }

    internal bool Activate(string activationCode, bool verify, Action<Exception>? onException = null)
    {

        return Activate(() =>
        {
            // LastActivationKey is saved only when the server call returns without throwing, even
            // if it returns no license.
            var newLicense = licensingClient.Activate(GetHwGuid(), activationCode);
            LastActivationKey = activationCode;
            return newLicense;
        },
        verify, onException);
    }

    private bool Activate(Func<ZaltavexLicense?> getLicense, bool verify, Action<Exception>? onException = null)
    {
        lock (licenseLock)
        {
            try
            {
                // A null result is also persisted, as an empty string, so a failed lookup clears
                // any previously stored license XML.
                license = getLicense();
                // Store data in client settings for next execution
                Program.Settings.DecodedLicenseInfo = license?.LicenseXml ?? string.Empty;
                Program.Settings.ForceSave();

                // Use license
                if (license != null)
                {
                    // A new license clears the deactivated, demo, forced-offline and invalid
                    // states before anything else.
                    IsLicenseDeactivated = false;
                    DemoMode = false;
                    Program.AccountManager.ForcedOffline = false;
                    isLicenseInvalid = false;

                    if (verify)
                    {
                        // Callers that run inside VerifyCurrentLicense pass verify false so it is
                        // not re-entered.
                        VerifyCurrentLicense();
                    }

                    return true;
                }
            }
            catch (Exception e) when (e is InvalidLicenseException || e is ZaltavexLicensingException)
            {
                // Only these two exception types are caught; any other exception from getLicense
                // propagates to the caller.
                onException?.Invoke(e);
            }

            return false;
        }
    }

    private void SetupDemoMode()
    {
        lock (licenseLock)
        {
            // The start timestamp is set only when no demo is running, so setting up again does
            // not extend the 30 days.
            if (!DemoMode)
            {
                DemoModeStart = DateTime.Now;
            }

            // Clears the LicenseInfo setting and the in-memory license; DecodedLicenseInfo is left
            // unchanged.
            Program.Settings.LicenseInfo = "";
            Program.Settings.ForceSave();

            license = null;
        }
    }

    private bool UpdateServerDataIssue
    {
        get => Program.Settings.ZaltaVexUpdateServerIssue;
        set
        {
            // Writes only on a change and, unlike the other settings-backed properties, does not
            // force a save.
            if (UpdateServerDataIssue != value)
            {
                Program.Settings.ZaltaVexUpdateServerIssue = value;
            }
        }
    }

    private bool LicenseLookupFailed
    {
        get => Program.Settings.ZaltaVexLicenseLookupFailed;
        set
        {
            if (LicenseLookupFailed != value)
            {
                Program.Settings.ZaltaVexLicenseLookupFailed = value;
            }
        }
    }

    public void ShowLicenseForm()
    {
        // The demo expiration is passed only in demo mode, so the form gets null otherwise.
        ShowLicenseForm(License, DemoMode ? DemoModeExpiration : null);
    }

    public void ShowLicenseForm(
        ZaltavexLicense license, DateTime? demoExpiration = null)
    {
        InvokeForm.SafeBeginInvoke(() =>
        {
            // The form is created, shown modally and disposed on the UI thread; isLicenseInvalid
            // is captured when the form is built.
            using var formLicense = new FormZaltavexLicense(license, demoExpiration, isLicenseInvalid);
            {
                formLicense.ActivateLicense += Form_ActivateLicense;
                formLicense.ActivateLicenseFromFile += Form_ActivateLicenseFromFile;
                formLicense.DeactivateLicense += Form_DeactivateLicense;
                formLicense.ShowDialog();
            }
        });
    }

    private void Form_DeactivateLicense(object? sender, EventArgs e)
    {
        if (License == null)
        {
            return;
        }

        try
        {
            // The server must confirm the deactivation before any local state is touched.
            if (licensingClient.Deactivate(GetHwGuid(), License.CustomerEmail, License.Secret))
            {
                lock (licenseLock)
                {
                    license = null;

                    // Removes the stored license XML and saved activation key and forces offline;
                    // IsLicenseDeactivated then stops automatic restoration at the next start.
                    Program.Settings.DeleteValue("decodedLicenseInfo");
                    Program.Settings.ForceSave();

                    Program.Settings.DeleteValue("LastActivationKey");
                    Program.AccountManager.ForcedOffline = true;
                    IsLicenseDeactivated = true;
                }

                ((FormZaltavexLicense)sender).ShowActivateLicensePanel();
                ShowLicenseDeactivatedPopup();
            }
            else
            {
                // A false answer from the server keeps the license but still forces offline
                // through the failure popup.
                ShowLicenseDeactivationFailedPopup(Resources.Licensing_base.ZaltavexLicenseDeactivationFailedOnServer);
            }
        }
        catch (ZaltavexLicensingException ex)
        {
            ShowLicenseDeactivationFailedPopup(ex);
        }
    }

    private void Form_ActivateLicenseFromFile(object? sender, ActivationFileEventArgs e)
    {
        // A license file is parsed locally with no activation call; verify true then checks it
        // against the server through VerifyCurrentLicense.
        if (Activate(() =>
        {
            try
            {
                using var reader = new StreamReader(File.OpenRead(e.ActivationFilePath));
                return ZaltavexLicense.ParseFromXml(reader.ReadToEnd());
            }
            catch (Exception ex)
            {
                // Any read or parse error becomes InvalidLicenseException, which Activate catches
                // and, with no handler given, turns into a silent false.
                throw new InvalidLicenseException("Failed to read a file", ex);
            }
        },
        verify: true))
        {
            ShowLicenseActivatedByFilePopup();
        }
    }

    private void Form_ActivateLicense(object? sender, ActivationKeyEventArgs e)
    {
        // The form closes only after a successful activation; on failure it stays open and the
        // cannot-load popup is shown.
        if (Activate(e.ActivationKey))
        {
            ShowLicenseActivatedByKeyPopup();
            ((FormZaltavexLicense)sender!).Close();
        }
    }

    /// <summary>
    /// Wraps the current machine's hardware guid for each licensing client call.
    /// </summary>
    private HwGuidIdentifier GetHwGuid()
        => new HwGuidIdentifier(LicensingManager.HwGuid);

    public IEnumerable<Restriction> Restrictions
    {
        get
        {
            // This license source imposes no restrictions: the sequence is empty and the
            // restriction members below do nothing.
            yield break;
        }
    }

    public TRestrictionType? GetRestriction<TRestrictionType>() where TRestrictionType : Restriction
    {
        return null;
    }

    public void ShowRestrictedFeatureMessage(IWin32Window owner, FeatureRestriction.RestrictedFeature feature)
    {
        return;
    }

    public void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount)
    {
        return;
    }

    public void RequestTrial()
    {
        return;
    }

    public void ShowAIError(IWin32Window owner, AIException exception)
    {
    }

    /// <summary>
    /// Message text comes from the shared AI error helper, with this instance as the interaction.
    /// </summary>
    public string GetAIErrorMessage(AIException exception) => AIErrorDialogInteraction.GetAIErrorMessage(this, exception);
}
