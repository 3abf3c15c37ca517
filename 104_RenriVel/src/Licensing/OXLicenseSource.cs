/*
 * Keeps the application's license and restriction state in step with data delivered by the update
 * manager, and checks that a server licensing account advertises an accepted capability. The
 * constructor restores the last decoded license and restrictions from settings. Validate then
 * pulls fresh encrypted data through UpdateLicense, ProcessLicense and StoreLicense, counts failed
 * retrievals in persisted settings, and escalates from a warning to forcing accounts offline as
 * the last good retrieval ages. Capability checks run per licensing account, including accounts
 * added later, and each configuration is processed once. License, restrictions and the set of
 * checked configurations are shared under one lock, while counters and timestamps live in
 * Program.Settings and are saved on every write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using System.Windows.Forms;
using System.Xml;

using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Licensing.Restrictions;
using RenriVel.Utils;
using static RenriVel.Utils.Tracing;

using Microsoft.Win32;

namespace RenriVel.Licensing
{
    /// <summary>
    /// Validate blocks on the update manager's finish event and sends its dialogs through the
    /// licensing manager, so the fields shared with the event handlers are read and written under
    /// licenseLock.
    /// </summary>
    public class OXLicenseSource : ILicenseSource, IDisposable, IAIErrorDialogInteraction
    {
        /// <summary>
        /// Outcome of one license retrieval or processing step. Validate switches on Result, and
        /// the unreachable-server messages show Error.
        /// </summary>
        public class UpdateResult
        {
            public readonly ResultState Result;

            public string Error;

            public UpdateResult(OXLicenseSource.UpdateResult.ResultState result, string error)
            {
                this.Result = result;
                this.Error = error;
            }

            /// <summary>
            /// Updated means a parsed license is now held. LicenseRemoved means a null or empty
            /// license text cleared it. Failed covers every other outcome, including a client tag
            /// mismatch, even though that path also clears the stored license.
            /// </summary>
            public enum ResultState
            {
                Updated,
                Failed,
                LicenseRemoved
            }
        }

        private readonly LicensingManager licensingManager;

        private readonly AccountManager accountManager;

        /// <summary>
        /// Guards license, restrictions and validatedConfigurationUIDs. LoadLicense holds it while
        /// calling ProcessLicense, which takes it again in StoreLicense and UpdateRestrictions;
        /// this works because Monitor locks are reentrant on the same thread.
        /// </summary>
        private readonly object licenseLock = new object();

        private License license;

        private List<Restriction> restrictions;

        /// <summary>
        /// Read once from the LastUpdateCheck setting in the constructor and never written by this
        /// class. A stored 0 gives DateTime.MinValue, which Validate treats as first execution.
        /// </summary>
        private DateTime lastUpdateCheckUtc;

        /// <summary>
        /// Used as a set of configuration UIDs whose capabilities were already processed; the
        /// values are always null.
        /// </summary>
        private readonly Dictionary<string, object> validatedConfigurationUIDs = new Dictionary<string, object>();

        public virtual License License
        {
            get
            {
                lock (licenseLock)
                {
                    return license;
                }
            }
        }

        public OXLicenseSource(LicensingManager licensingManager, AccountManager accountManager)
        {
            this.licensingManager = licensingManager;
            this.accountManager = accountManager;
            // The setting holds ticks, so the default 0 becomes DateTime.MinValue with UTC kind.
            lastUpdateCheckUtc = new DateTime(Program.Settings.GetValue<long>("LastUpdateCheck", 0L), DateTimeKind.Utc);

            //update capabilities timestamp so it doesn't trigger limits on first run. does not set them though, capabilities are set during update
            if (CapabilityLastCheck == DateTime.MinValue)
            {
                CapabilityLastCheck = DateTime.UtcNow;
            }

            try
            {
                // Restrictions are restored only when a license was found, so stored restrictions
                // without a license stay unloaded until Validate processes new data.
                if (LoadLicense(true)) // don't verify license signature
                {
                    LoadRestrictions();
                }
            }
            catch (InvalidLicenseException)
            {
                //stored restrictions/license in settings is corrupted, wait before update
            }
        }

        public void SetInitialOnlineState()
        {
        }

        /// <summary>
        /// Validate and update license
        /// </summary>
        public void Validate(System.Threading.CancellationToken cancellationToken)
        {
            WriteToLog(string.Format("Update - OXLicenseSource.Validate entered, LicenseLastRetrieval = {0}, UnreachableLicenseCount = {1}, lastupdateCheck = {2}", LicenseLastRetrieval, UnreachableLicenseCount, lastUpdateCheckUtc));

            // UpdateLicense may block here until the update manager finishes its own check.
            OXLicenseSource.UpdateResult result = this.UpdateLicense();
            switch (result.Result)
            {
                // A successful retrieval resets the failure count and stamps the local time that
                // the 10- and 14-day thresholds below measure from.
                case OXLicenseSource.UpdateResult.ResultState.Updated:
                    this.LicenseLastRetrieval = DateTime.Now;
                    this.UnreachableLicenseCount = 0;
                    break;
                // The server supplied no license, so the user is forced offline, and the
                // capability and version checks are skipped.
                case OXLicenseSource.UpdateResult.ResultState.LicenseRemoved:
                    this.ShowNoLicenseForm();
                    return;
                case OXLicenseSource.UpdateResult.ResultState.Failed:
                    // The failure counter advances only when the last update check is at least a
                    // day old. With lastUpdateCheckUtc two days back, every failed Validate adds
                    // one; with it an hour back, the count stays the same.
                    if ((DateTime.UtcNow - this.lastUpdateCheckUtc).TotalDays >= 1.0)
                    {
                        this.UnreachableLicenseCount++;
                    }
                    // First stage: more than 14 days without a retrieval, an update check under 14
                    // days old and three or more counted failures force accounts offline and end
                    // Validate. LicenseLastRetrieval defaults to MinValue, so before any success
                    // the age test always passes and the other two conditions decide.
                    if ((DateTime.Now - this.LicenseLastRetrieval).TotalDays > 14.0)
                    {
                        if ((DateTime.UtcNow - this.lastUpdateCheckUtc).TotalDays < 14.0 && this.UnreachableLicenseCount >= 3)
                        {
                            WriteToLog("Update - OXLicenseSource.Validate failed 1");
                            this.licensingManager.LicensingInvoke(new MethodInvoker(delegate
                            {
                                this.accountManager.ForcedOffline = true;
                                RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.zaltaVikUnableToContact2, BrandingUtils.BrandFullName, result.Error), BrandingUtils.BrandFullName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }), new object[0]);
                            return;
                        }
                    }
                    // Second stage: more than 10 days without a retrieval, an update check under
                    // 10 days old and at least two failures only warn, and Validate continues. A
                    // case that met the first stage has already returned, so one call never shows
                    // both messages.
                    if ((DateTime.Now - this.LicenseLastRetrieval).TotalDays > 10.0)
                    {
                        if ((DateTime.UtcNow - this.lastUpdateCheckUtc).TotalDays < 10.0 && this.UnreachableLicenseCount >= 2)
                        {
                            WriteToLog("Update - OXLicenseSource.Validate failed 2");
                            this.licensingManager.LicensingInvoke(new MethodInvoker(delegate
                            {
                                RenriVel.Common.UI.MessageBox.Show(Program.LicensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.zaltaVikUnableToContact1, BrandingUtils.BrandFullName, result.Error), BrandingUtils.BrandFullName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            }), new object[0]);
                        }
                    }
                    // Falls back to the encrypted package last saved in licenseInfo1, which is
                    // checked again for signature and client tag. When UpdateLicense reached the
                    // server, that is the package just received.
                    try
                    {
                        this.LoadLicense(false);
                    }
                    catch (InvalidLicenseException)
                    {
                        //stored restrictions/license in settings is corrupted, wait before update
                    }
                    break;
            }

            OXLicensingAccount licensingAccount = GetLicensingAccount();
            // firstExecution becomes the showWarning flag. A missing or failed capability check
            // therefore warns only on the first run, but it still counts toward forcing offline on
            // later runs.
            bool firstExecution = this.lastUpdateCheckUtc == DateTime.MinValue;
            WriteToLog(string.Format("Update - OXLicenseSource.Validate Capability check segment, firstExecution = {0}", firstExecution));

            if (licensingAccount != null)
            {
                WriteToLog("Update - OXLicenseSource.Validate licensingAccount != null");
                // The handler and the direct call below can both fire for one account. The
                // configuration UID set in ValidateCapabilities turns the second into a no-op.
                licensingAccount.CapabilityCheckFinished += (sender, e) => ValidateCapabilities(sender as OXLicensingAccount, firstExecution);

                if (licensingAccount.CapabilityCheckAttempted)
                {
                    //the check may already have finished before the handler was attached, so force processing also here
                    ValidateCapabilities(licensingAccount, firstExecution);
                }
            }
            else
            {
                WriteToLog("Update - OXLicenseSource.Validate no capability account found");
                // With no licensing account the capability check counts as failed, and it may warn
                // or force offline.
                ValidateCapabilities(null, firstExecution);
            }

            // Subscribed on every call to Validate. Mail accounts added later get the same
            // capability processing, with warnings always enabled.
            accountManager.Accounts.CollectionChanged += LocalAccounts_AccountsAdded;

            //force version check after update methods have finished
            VerifyCurrentLicense();

            WriteToLog("Update - OXLicenseSource.Validate leaving");
        }

        private void LocalAccounts_AccountsAdded(object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<IAccount> e)
        {
            if (e.NewItems != null)
            {
                foreach (IAccount newAccount in e.NewItems)
                    if (newAccount is MailAccount)
                    {
                        // Only the first licensing sub-account of each new mail account is
                        // considered.
                        var newOXAccount = ((newAccount as MailAccount).Accounts).OfType<OXLicensingAccount>().FirstOrDefault();
                        //return if another licensing account is already available in account manager
                        if (accountManager.AllAccounts.OfType<OXLicensingAccount>().Any((a) => !a.Equals(newOXAccount)))
                            return;

                        // The return above also leaves the loop, so the remaining new items are
                        // skipped. When newOXAccount is null, that check returns as soon as any
                        // licensing account exists, so the else branch runs only when there is
                        // none at all.
                        if (newOXAccount != null)
                        {
                            newOXAccount.CapabilityCheckFinished += (sender1, e1) => ValidateCapabilities(sender1 as OXLicensingAccount, true);

                            if (newOXAccount.CapabilityCheckAttempted)
                            {
                                //the check may already have finished before the handler was attached, so force processing also here
                                ValidateCapabilities(newOXAccount, true);
                            }
                        }
                        else
                        {
                            // No licensing account anywhere: this counts as an unreachable
                            // capability check and shows a warning.
                            ValidateCapabilities(null, true);
                        }
                    }
            }
        }

        private void ValidateCapabilities(OXLicensingAccount account, bool showWarning)
        {
            WriteToLog(string.Format("Update - OXLicenseSource.ValidateCapabilities entered, account = {0}, CapabilityLastCheck = {1}, UnreachableCapabilityCount = {2}", account == null ? "null" : (account.Configuration as OXLicensingAccountConfiguration).Server, CapabilityLastCheck, UnreachableCapabilityCount));

            if (account != null)
            {
                // Each configuration UID is processed at most once per instance. An account
                // already seen returns without touching the counters, even if its first check
                // failed.
                lock (this.licenseLock)
                {
                    if (this.validatedConfigurationUIDs.ContainsKey(account.Configuration.ConfigurationUID))
                        return;

                    //add to dictionary to avoid recheck of same configuration account multiple times, is done also if capability check wasn't successful for any other reason
                    this.validatedConfigurationUIDs[account.Configuration.ConfigurationUID] = null;
                }

                WriteToLog(string.Format("Update - OXLicenseSource.ValidateCapabilities account.CapabilityCheckSuccessful = {0}", account.CapabilityCheckSuccessful));

                // An unsuccessful check on a known account falls through to the same counting as a
                // missing account.
                if (account.CapabilityCheckSuccessful)
                {
                    // Aggregate passes the accumulator first and the element second, so
                    // capabilities a, b are stored as "b,a," (reverse order, trailing comma).
                    Capabilities = account.Capabilities.Aggregate("", (c, concat) => concat + "," + c);
                    WriteToLog(string.Format("Update - OXLicenseSource.ValidateCapabilities Capabilities = {0}", Capabilities));

                    // A successful check restarts the 14-day window and resets the failure count,
                    // even when the capabilities turn out not to be accepted.
                    CapabilityLastCheck = DateTime.UtcNow;
                    UnreachableCapabilityCount = 0;

                    // Either capability name is enough. Lacking both forces offline at once,
                    // whatever the counters say.
                    if (!account.Capabilities.Contains("zaltavik_basic") && !account.Capabilities.Contains("zaltavik_premium"))
                    {
                        WriteToLog("Update - OXLicenseSource.ValidateCapabilities none of accepted capabilities present");
                        ShowNotSupportedForm();
                        return;
                    }

                    WriteToLog("Update - OXLicenseSource.ValidateCapabilities capabilities validated");
                    return;
                }
            }

            // Reached for a null account or for a check that did not succeed.
            UnreachableCapabilityCount++;

            //account probably not present or capabilities weren't added, warn/force offline
            if ((DateTime.UtcNow - CapabilityLastCheck).TotalDays > 14 && UnreachableCapabilityCount >= 3)
            {
                // Forces offline once more than 14 days have passed since the last successful
                // check and at least three failures are counted. The constructor seeds
                // CapabilityLastCheck with the current time, so a fresh install counts its 14 days
                // from first launch. For example, with the last success 15 days ago, the third
                // failure forces offline; the second only warns, and only if showWarning is set.
                ShowNotSupportedForm();
                return;
            }

            // Below the forcing thresholds a failure only warns, and only when the caller asks for
            // it.
            if (showWarning)
            {
                ShowNotSupportedFormWarning();
            }
        }

        /// <summary>
        /// Prefers the licensing account under the default local account, then any licensing
        /// account in AllAccounts; returns null when neither exists.
        /// </summary>
        public OXLicensingAccount GetLicensingAccount()
        {
            return this.accountManager.DefaultLocalAccount.Accounts.OfType<OXLicensingAccount>().FirstOrDefault<OXLicensingAccount>() ?? this.accountManager.AllAccounts.OfType<OXLicensingAccount>().FirstOrDefault<OXLicensingAccount>();
        }

        /// <summary>
        /// With no license loaded nothing counts as too high, and the out value falls back to the
        /// running assembly's version.
        /// </summary>
        private bool IsCurrentVersionTooHighLicense(out string highestAllowedVersion)
        {
            if (this.License != null)
            {
                highestAllowedVersion = this.License.HighestAllowedVersion;
                return this.IsCurrentVersionTooHigh(highestAllowedVersion);
            }
            highestAllowedVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return false;
        }

        private bool IsCurrentVersionTooHigh(string highestAllowedVersionStr)
        {
            if (!string.IsNullOrEmpty(highestAllowedVersionStr))
            {
                try
                {
                    Version highestAllowedVersion = new Version(highestAllowedVersionStr);
                    Version executingVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                    if (highestAllowedVersion < executingVersion)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return false;
        }

        /// <summary>
        /// This and the following settings-backed properties write through Program.Settings and
        /// force a save on each write, so counters and timestamps survive restarts between Validate
        /// runs. ToBinary keeps the DateTimeKind, and a missing value decodes to MinValue.
        /// </summary>
        private DateTime LicenseLastRetrieval
        {
            get
            {
                return DateTime.FromBinary(Program.Settings.GetValue<long>("licenseLastRetrieval", 0L));
            }
            set
            {
                Program.Settings.SetValue<long>("licenseLastRetrieval", value.ToBinary());
                Program.Settings.ForceSave(false);
            }
        }

        private int UnreachableLicenseCount
        {
            get
            {
                return Program.Settings.GetValue<int>("licenseUnreachableLicenseCount", 0);
            }
            set
            {
                Program.Settings.SetValue<int>("licenseUnreachableLicenseCount", value);
                Program.Settings.ForceSave(false);
            }
        }

        /// <summary>
        /// Compared with DateTime.UtcNow in ValidateCapabilities. The constructor seeds it when it
        /// is unset.
        /// </summary>
        private DateTime CapabilityLastCheck
        {
            get
            {
                return DateTime.FromBinary(Program.Settings.GetValue<long>("capabilityLastCheck", 0L));
            }
            set
            {
                Program.Settings.SetValue<long>("capabilityLastCheck", value.ToBinary());
                Program.Settings.ForceSave(false);
            }
        }

        /// <summary>
        /// Comma-joined capability list from the last successful check; an empty string until one
        /// succeeds.
        /// </summary>
        public string Capabilities
        {
            get
            {
                return Program.Settings.GetValue<string>("capabilities", "");
            }
            private set
            {
                Program.Settings.SetValue<string>("capabilities", value);
                Program.Settings.ForceSave(false);
            }
        }

        private int UnreachableCapabilityCount
        {
            get
            {
                return Program.Settings.GetValue<int>("unreachableCapabilityCount", 0);
            }
            set
            {
                Program.Settings.SetValue<int>("unreachableCapabilityCount", value);
                Program.Settings.ForceSave(false);
            }
        }

        /// <summary>
        /// Loads and verifies local license
        /// </summary>
        /// <param name="loadDecoded">Don't verify signature of encrypted license</param>
        /// <returns>True if license was successfuly loaded, false otherwise</returns>
        /// throws exception on failed license verification
        private bool LoadLicense(bool loadDecoded)
        {
            WriteToLog("Update - OXLicenseSource.LoadLicense entered");
            lock (this.licenseLock)
            {
                try
                {
                    //while this method can be called during update (eg. after unreachable license)
                    string licenseString;
                    // Startup path: reads the plain XML saved by StoreLicense, with no signature
                    // check. When the setting is empty the license field is left as it was, so the
                    // result reflects whatever was already loaded.
                    if (loadDecoded)
                    {
                        string licenseInfo = Program.Settings.GetValue<string>("decodedLicenseInfo", "");
                        if (!string.IsNullOrEmpty(licenseInfo))
                        {
                            this.license = License.ParseFromXml(licenseInfo);
                        }
                        return this.license != null;
                    }

                    //new encrypted license
                    string encryptedLicenseString = Program.Settings.GetValue<string>("licenseInfo1", "");
                    // Current format: the encrypted package is decrypted, tag-checked and stored
                    // again through ProcessLicense, which also replaces the restrictions. Any
                    // result other than Updated clears the license here.
                    if (!string.IsNullOrEmpty(encryptedLicenseString))
                    {
                        string licenseClientTag = Program.Settings.GetValue<string>("licenseClientTag", "");
                        if (ProcessLicense(encryptedLicenseString, licenseClientTag).Result == OXLicenseSource.UpdateResult.ResultState.Updated)
                        {
                            return this.license != null;
                        }
                        this.license = null;
                        return false;
                    }

                    //old unencrypted license(without restrictions)
                    encryptedLicenseString = Program.Settings.GetValue<string>("licenseInfo", "");
                    // Legacy format, verified with the V1 routine. It carries no restrictions, so
                    // those stay as they were.
                    if (!string.IsNullOrEmpty(encryptedLicenseString))
                    {
                        DecryptAndVerify crypto = new DecryptAndVerify(BrandingUtils.ServerPublicKey, BrandingUtils.ClientPrivateKey);
                        if (crypto.DecryptAndVerifyStringV1(encryptedLicenseString, out licenseString))
                        {
                            this.license = License.ParseFromXml(licenseString);
                            return this.license != null;
                        }
                    }
                    this.license = null;
                    return false;
                }
                catch (Exception e)
                {
                    // Every failure, including XML parse errors, comes out as
                    // InvalidLicenseException, which both the constructor and Validate catch and
                    // ignore.
                    throw new InvalidLicenseException("", e);
                }
            }
        }

        private OXLicenseSource.UpdateResult StoreLicense(string newLicenseString)
        {
            WriteToLog(string.Format("Update - OXLicenseSource.StoreLicense entered, newLicenseString = {0}", newLicenseString));

            try
            {
                lock (this.licenseLock)
                {
                    // A null or empty string means the license was removed. It is still persisted
                    // below, so the next start loads no license.
                    if (!string.IsNullOrEmpty(newLicenseString))
                    {
                        try
                        {
                            this.license = License.ParseFromXml(newLicenseString);
                        }
                        catch (Exception e)
                        {
                            WriteToLog(string.Format("Update - OXLicenseSource.StoreLicense Exception = {0}", e.ToString()));
                            // On unparseable XML the plain and legacy stored copies are wiped
                            // before rethrowing to the outer handler; licenseInfo1 is left
                            // untouched.
                            Program.Settings.SetValue<string>("decodedLicenseInfo", "");
                            Program.Settings.SetValue<string>("licenseInfo", "");
                            Program.Settings.ForceSave(false);
                            throw;
                        }
                    }
                    else
                    {
                        this.license = null;
                    }

                    // decodedLicenseInfo is what LoadLicense(true) reads on the next start. The
                    // legacy slot is emptied so LoadLicense's legacy branch finds nothing, and the
                    // allowed version is mirrored to the registry (empty when there is no
                    // license).
                    Program.Settings.SetValue<string>("decodedLicenseInfo", newLicenseString);
                    Program.Settings.SetValue<string>("licenseInfo", "");
                    Program.Settings.ForceSave(false);
                    RegistrySettings.SetValue<string>("HighestAllowedVersion", this.license != null ? this.license.HighestAllowedVersion : "");
                }
                if (this.license == null)
                {
                    return new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.LicenseRemoved, "");
                }
                return new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.Updated, "");
            }
            catch (Exception e2)
            {
                WriteToLog(string.Format("Update - OXLicenseSource.StoreLicense Exception = {0}", e2.ToString()));
                // Any failure shows the invalid-license message and is reported as Failed,
                // carrying the exception text.
                this.licensingManager.LicensingInvoke(new MethodInvoker(delegate
                {
                    RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.zaltaVikRetrievedLicenseIsInvalid, e2.Message), BrandingUtils.BrandFullName);
                }), new object[0]);
                return new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.Failed, "Ended in UpdateLicense: " + e2.ToString());
            }
        }

        /// <summary>
        /// Returns false when nothing is stored. A stored string that fails to parse throws
        /// InvalidLicenseException, which the constructor catches, leaving restrictions null.
        /// </summary>
        private bool LoadRestrictions()
        {
            lock (this.licenseLock)
            {
                this.restrictions = null;
                string restrictionscfg = Program.Settings.GetValue<string>("restrictionsInfo", "");
                if (!string.IsNullOrEmpty(restrictionscfg))
                {
                    this.restrictions = this.licensingManager.ParseRestrictionsXml(restrictionscfg, RestrictionSource.License);
                    if (this.restrictions == null)
                    {
                        throw new InvalidLicenseException(RenriVel.Resources.Licensing_base.zaltaVikRestrictionsStoredInDatabase, null);
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Replaces the in-memory list and the persisted XML together under the lock, so
        /// LoadRestrictions on the next start matches what is in use.
        /// </summary>
        private void UpdateRestrictions(List<Restriction> newRestrictions, string newRestrictionsXml)
        {
            lock (this.licenseLock)
            {
                this.restrictions = newRestrictions;
                Program.Settings.SetValue<string>("restrictionsInfo", newRestrictionsXml);
                Program.Settings.ForceSave(false);
            }
        }

        /// <summary>
        /// No license means no check and no dialog. A license whose allowed version is below the
        /// running build forces offline through ShowVersionForm.
        /// </summary>
        private bool VerifyCurrentLicense()
        {
            if (this.License == null)
            {
                return false;
            }
            string highestAllowedVersion;
            if (this.IsCurrentVersionTooHighLicense(out highestAllowedVersion))
            {
                this.ShowVersionForm();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the raw encrypted package and its client tag so LoadLicense(false) can process
        /// them again later.
        /// </summary>
        private void StoreLicensingData(string data, string clientTag)
        {
            Program.Settings.SetValue<string>("licenseInfo1", data);
            Program.Settings.SetValue<string>("licenseClientTag", clientTag);
            Program.Settings.ForceSave(false);
        }

        private OXLicenseSource.UpdateResult ProcessLicense(string data, string clientTag)
        {
            WriteToLog("Update - OXLicenseSource.ProcessLicense entered");

            try
            {
                // A false return from decryption is only logged and ends as Failed. A
                // FormatException also clears the stored license, while a CryptographicException
                // does not.
                DecryptAndVerify crypto = new DecryptAndVerify(BrandingUtils.ServerPublicKey, BrandingUtils.ClientPrivateKey);
                string decryptedData;
                if (crypto.DecryptAndVerifyString(data, out decryptedData))
                {
                    WriteToLog(string.Format("Update - OXLicenseSource.ProcessLicense decryptedData = {0}", decryptedData));

                    string license = null;
                    string restrictions = null;
                    string clientTagOut = null;

                    if (!string.IsNullOrEmpty(decryptedData))
                    {
                        using (XmlReader xmlReader = XmlReader.Create(new StringReader(decryptedData)))
                        {
                            // ReadOuterXml and ReadElementContentAsString move the reader past the
                            // element they consume, so only the other branches call Read; without
                            // those calls the loop would not advance. Elements are matched by name
                            // at any depth, and a repeated name keeps its last value.
                            xmlReader.Read();
                            while (!xmlReader.EOF)
                            {
                                if (xmlReader.NodeType == XmlNodeType.Element)
                                {
                                    switch (xmlReader.LocalName)
                                    {
                                        case "license":
                                            license = xmlReader.ReadOuterXml();
                                            break;
                                        case "restrictions":
                                            restrictions = xmlReader.ReadOuterXml();
                                            break;
                                        case "clienttag":
                                            clientTagOut = xmlReader.ReadElementContentAsString();
                                            break;
                                        default:
                                            xmlReader.Read();
                                            break;
                                    }
                                }
                                else
                                {
                                    xmlReader.Read();
                                }
                            }
                        } //using
                        WriteToLog(string.Format("Update - OXLicenseSource.ProcessLicense clientTagOut = {0} license = {1} restrictions = {2}", clientTagOut, license, restrictions));

                        // string.Equals treats two nulls as equal, so a package without a
                        // clienttag passes only when the expected tag is null too. A mismatch
                        // clears the license but reports Failed, not LicenseRemoved.
                        if (!string.Equals(clientTagOut, clientTag))
                        {
                            StoreLicense(null);
                            return new UpdateResult(UpdateResult.ResultState.Failed, "Tags not matching.");
                        }
                    }//if (!string.IsNullOrEmpty(decryptedData))

                    // Also reached for empty decrypted data. The license is then null and gets
                    // removed, and the restrictions are replaced whatever the license result.
                    UpdateResult result = StoreLicense(license);
                    List<Restriction> newRestrictions = this.licensingManager.ParseRestrictionsXml(restrictions, RestrictionSource.License);
                    UpdateRestrictions(newRestrictions, restrictions);

                    return result;
                }
                else
                {
                    WriteToLog("Update - OXLicenseSource.ProcessLicense DecryptAndVerifyString == false");
                }
            }
            catch (FormatException fe)
            {
                WriteToLog(string.Format("Update - OXLicenseSource.UpdateLicense FormatException = {0}", fe.ToString()));
                StoreLicense(null);
            }
            catch (System.Security.Cryptography.CryptographicException ce)
            {
                WriteToLog(string.Format("Update - OXLicenseSource.UpdateLicense CryptographicException = {0}", ce.ToString()));
            }
            return new UpdateResult(UpdateResult.ResultState.Failed, "Ended in Update(data).");
        }

        /// <summary>
        /// Updates license from update server
        /// </summary>
        /// <returns>Result of the license update</returns>
        private OXLicenseSource.UpdateResult UpdateLicense()
        {
            WriteToLog("Update - OXLicenseSource.UpdateLicense entered");
            // Default outcome, kept when no update check is pending.
            OXLicenseSource.UpdateResult result = new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.Failed, "Ended in Update.");

            if (RenriVel.Updates.UpdateManager.Instance.UpdateCheckPending)
            {
                WriteToLog("Update - OXLicenseSource.UpdateLicense UpdateCheckPending = true, waiting for updates to finish");
                // Waits with no timeout until the update manager signals completion; the licensing
                // data comes from that check.
                RenriVel.Updates.UpdateManager.Instance.UpdateFinishedEvent.WaitOne();
                WriteToLog("Update - OXLicenseSource.UpdateLicense UpdateFinishedEvent set");

                if (RenriVel.Updates.UpdateManager.Instance.UpdateServerReached)
                {
                    WriteToLog("Update - OXLicenseSource.UpdateLicense UpdateServerReached = true");

                    if (RenriVel.Updates.UpdateManager.Instance.LicensingData != null)
                    {
                        string data = RenriVel.Updates.UpdateManager.Instance.LicensingData;
                        string clientTag = RenriVel.Updates.UpdateManager.Instance.ClientTag;
                        result = ProcessLicense(data, clientTag);
                        // Saved even when processing failed, so the Failed path in Validate
                        // re-reads this same package.
                        StoreLicensingData(data, clientTag);
                    }
                    else
                    {
                        result = new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.Failed, "No licensing data.");
                    }
                }
                else
                {
                    WriteToLog("Update - OXLicenseSource.UpdateLicense UpdateServerReached = false");
                    result = new OXLicenseSource.UpdateResult(OXLicenseSource.UpdateResult.ResultState.Failed, "Update server not reached. " + RenriVel.Updates.UpdateManager.Instance.UpdateServerError);
                }
            }
            else
            {
                WriteToLog("Update - OXLicenseSource.UpdateLicense UpdateCheckPending = false");
            }

            WriteToLog(string.Format("Update - OXLicenseSource.UpdateLicense result = {0} {1}", result.Result, result.Error));
            return result;
        }

        private void ShowNoLicenseForm()
        {
            // The action forces accounts offline and then explains why. It is posted
            // asynchronously to the invoke control when there is one, and otherwise runs at once
            // on the calling thread. ShowVersionForm and ShowNotSupportedForm follow the same
            // pattern with their own messages.
            MethodInvoker forceOfflineDelegate = delegate
            {
                new RenriVel.UI.LongOperationService().InitOperation(RenriVel.Resources.UI.Forms.GoingOffline, delegate ()
                {
                    this.accountManager.ForcedOffline = true;
                });
                RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.OXDoesntHave1, BrandingUtils.BrandFullName), BrandingUtils.BrandFullName, MessageBoxButtons.OK);
            };
            if (this.licensingManager.InvokeControl != null)
            {
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.licensingManager.InvokeControl, forceOfflineDelegate, new object[0]);
                return;
            }
            forceOfflineDelegate.Invoke();
        }

        public void ShowLicenseForm()
        {
        }

        private void ShowVersionForm()
        {
            MethodInvoker forceOfflineDelegate = delegate
            {
                RenriVel.UI.Forms.FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.GoingOffline, delegate ()
                {
                    this.accountManager.ForcedOffline = true;
                });
                RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.OXThisVersion, BrandingUtils.BrandFullName), BrandingUtils.BrandFullName, MessageBoxButtons.OK);
            };
            if (this.licensingManager.InvokeControl != null)
            {
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.licensingManager.InvokeControl, forceOfflineDelegate, new object[0]);
                return;
            }
            forceOfflineDelegate.Invoke();
        }

        private void ShowNotSupportedForm()
        {
            WriteToLog("Update - OXLicenseSource.ShowNotSupportedForm entered");

            MethodInvoker forceOfflineDelegate = delegate
            {
                RenriVel.UI.Forms.FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.GoingOffline, delegate ()
                {
                    this.accountManager.ForcedOffline = true;
                });
                RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.OXNotSupported, BrandingUtils.BrandFullName), BrandingUtils.BrandFullName, MessageBoxButtons.OK);
            };
            if (this.licensingManager.InvokeControl != null)
            {
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.licensingManager.InvokeControl, forceOfflineDelegate, new object[0]);
                return;
            }
            forceOfflineDelegate.Invoke();
        }

        private void ShowNotSupportedFormWarning()
        {
            WriteToLog("Update - OXLicenseSource.ShowNotSupportedFormWarning entered");

            // Same dispatch, but it only shows a message and leaves accounts online.
            MethodInvoker forceOfflineDelegate = delegate
            {
                RenriVel.Common.UI.MessageBox.Show(this.licensingManager.InvokeControl, string.Format(RenriVel.Resources.Licensing_base.OXCannotVerifySupport, BrandingUtils.BrandFullName), BrandingUtils.BrandFullName, MessageBoxButtons.OK);
            };
            if (this.licensingManager.InvokeControl != null)
            {
                RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.licensingManager.InvokeControl, forceOfflineDelegate, new object[0]);
                return;
            }
            forceOfflineDelegate.Invoke();
        }

        /// <summary>
        /// Never returns null: a missing list is replaced by an empty one stored in the field. The
        /// list returned is the field itself and is used after the lock is released.
        /// </summary>
        public IEnumerable<RenriVel.Licensing.Restrictions.Restriction> Restrictions
        {
            get
            {
                lock (this.licenseLock)
                {
                    if (this.restrictions == null)
                    {
                        this.restrictions = new List<RenriVel.Licensing.Restrictions.Restriction>();
                    }
                    return this.restrictions;
                }
            }
        }

        /// <summary>
        /// Returns the first restriction of the requested type in list order, or null when none
        /// matches.
        /// </summary>
        public TRestrictionType GetRestriction<TRestrictionType>() where TRestrictionType : RenriVel.Licensing.Restrictions.Restriction
        {
            foreach (RenriVel.Licensing.Restrictions.Restriction restriction in this.Restrictions)
            {
                TRestrictionType typedRestriction = (TRestrictionType)((object)restriction as TRestrictionType);
                if (typedRestriction != null)
                {
                    return typedRestriction;
                }
            }
            return default(TRestrictionType);
        }

        /// <summary>
        /// Writes only when the update trace switch enables the info level.
        /// </summary>
        private static void WriteToLog(string entry)
        {
            System.Diagnostics.Trace.WriteLineIf(UpdateTrace.TraceInfo, entry);
        }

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
        /// AI error handling goes to the shared helper, with this source passed in.
        /// </summary>
        public void ShowAIError(IWin32Window owner, Protocols.AI.AIException exception) => AIErrorDialogInteraction.ShowAIError(this, owner, exception);

        public string GetAIErrorMessage(Protocols.AI.AIException exception) => AIErrorDialogInteraction.GetAIErrorMessage(this, exception);

        public void Dispose()
        {
        }
    }
}
