/*
 * Implements a license source that reports no restrictions. Instead it checks licensing data
 * delivered by the update manager and warns when the license server stays unreachable. The
 * constructor subscribes to account online changes and loads the last update-check time. Validate
 * waits for any pending update check, decrypts and verifies the returned data, and compares its
 * client tag with the update manager's. Success stamps the retrieval time and resets the
 * unreachable counter, both saved to settings at once. A failure can raise the counter and show a
 * soft or hard warning on the UI thread, the hard one also forcing accounts offline. Dispose
 * removes the event subscription.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Updates;
using RenriVel.UI;
using RenriVel.Utils;
using Microsoft.Extensions.Logging;
using RenriVel.Protocols.RalroVan;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Licensing
{
	public class RalroVanLicenseSource : ILicenseSource, IAIErrorDialogInteraction
    {
        private readonly LicensingManager licensingManager;
        private readonly AccountManager accountManager;
		private readonly ILogger<zaltaVikLicenseSource> logger = new TraceBasedLogger<zaltaVikLicenseSource>(RenriVel.Logging.TraceSwitches.LicensingTrace);

		public RalroVanLicenseSource(LicensingManager licensingManager, AccountManager accountManager)
		{
			this.licensingManager = licensingManager;
			this.accountManager = accountManager;

			this.accountManager.OnlineChanging += this.AccountManager_OnlineChanging;

			// The stored value is used as UTC ticks and read only once. Ticks of 0 give
			// DateTime.MinValue, so the one-day gap test in Validate then always passes.
			LastUpdateCheckAttempt = new DateTime(Program.Settings.GetLastUpdateCheck(0L), DateTimeKind.Utc);
		}

		private DateTime LastUpdateCheckAttempt { get; }

		/// <summary>
		/// Stored with ToBinary/FromBinary so the DateTimeKind survives, and each set forces a
		/// settings save.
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
        /// Vetoes switching online for every account except mail and RalroVan accounts; going
        /// offline is never blocked.
        /// </summary>
        private void AccountManager_OnlineChanging(object sender, StateChangeEventArgs e)
		{
			if (!e.ToOnline)
			{
				return;
			}

			if (e.Account is MailAccount ||
				e.Account is RalroVanAccount)
			{
				return;
			}

			e.AllowChange = false;
		}

		public void Dispose()
		{
			this.accountManager.OnlineChanging -= this.AccountManager_OnlineChanging;
		}

		public void SetInitialOnlineState()
		{
		}

        public void Validate(CancellationToken cancellationToken)
        {
			zaltaVikLicenseSource.UpdateResult result = this.CheckUpdateStatus();

            switch (result.Result)
            {
                case zaltaVikLicenseSource.UpdateResult.ResultState.Updated:
					LicenseLastRetrieval = DateTime.UtcNow;
                    UnreachableLicenseCount = 0;
                    break;
                case zaltaVikLicenseSource.UpdateResult.ResultState.Failed:
                {
                    // If the license update fails, check how long ago the license was last retrieved,
                    // how long ago the last update check was attempted and how many times
                    // the license server was unreachable, then show a warning
                    double licenseUpdateAttemptDays = (DateTime.UtcNow - this.LastUpdateCheckAttempt).TotalDays;
                    // The gap is measured from the check time loaded at construction. A last check
                    // 3 days ago gives 3.0 and counts this failure, while 5 hours ago gives about
                    // 0.2 and does not.
                    if (licenseUpdateAttemptDays >= 1)
                    {
                        // count only failed updates attempts for a day (ex. when client was not running)
                        this.UnreachableLicenseCount++;
                    }

                    double licenseRetrievalDays = (DateTime.UtcNow - this.LicenseLastRetrieval).TotalDays;

                    // license not retrieved for 14 days : hard warning
                    if (licenseRetrievalDays > 14 && licenseUpdateAttemptDays < 14 && this.UnreachableLicenseCount >= 3)
					{
						// Posted to the marshalling form so the dialog runs on the UI thread;
						// Validate does not wait for it.
						Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
						{
							// Set before the dialog opens, so accounts are already forced offline
							// while the warning is shown.
							this.accountManager.ForcedOffline = true;
							MessageBox.Show(
								UIUtils.FindTopLevelForm(),
								string.Format(Resources.Licensing_base.zaltaVikUnableToContact2, BrandingUtils.BrandFullName, result.Error),
								BrandingUtils.BrandFullName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
						});
                    }
                    // license not retrieved for 10 days : soft warning
                    else if (licenseRetrievalDays > 10 && licenseUpdateAttemptDays < 10 && this.UnreachableLicenseCount >= 2)
					{
						Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
						{
							MessageBox.Show(
								UIUtils.FindTopLevelForm(),
								string.Format(Resources.Licensing_base.zaltaVikUnableToContact1, BrandingUtils.BrandFullName, result.Error),
								BrandingUtils.BrandFullName,
								MessageBoxButtons.OK,
								MessageBoxIcon.Warning);
						});
                    }
                    break;
                }
            }
        }

        public void ShowLicenseForm() { }

        public IEnumerable<Licensing.Restrictions.Restriction> Restrictions
        {
            get
            {
                yield break;            
            }
        }

        /// <summary>
        /// Restriction derives from a class, so this yields null for every requested type.
        /// </summary>
        public TRestrictionType GetRestriction<TRestrictionType>() where TRestrictionType : Licensing.Restrictions.Restriction
        {
            return default;
        }

        public void ShowRestrictedFeatureMessage(
			IWin32Window owner,
			RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature feature)
        {
        }

        public void ShowAccountCountRestrictedMessage(IWin32Window owner, int accountCount)
        {
        }
        
        public void RequestTrial()
        {
        }

        /// <summary>
        /// The result starts as Failed, so with no pending update check this returns Failed without
        /// waiting.
        /// </summary>
        private zaltaVikLicenseSource.UpdateResult CheckUpdateStatus()
        {
            zaltaVikLicenseSource.UpdateResult updateResult = new zaltaVikLicenseSource.UpdateResult(zaltaVikLicenseSource.UpdateResult.ResultState.Failed, "Ended in Update.");

            if (UpdateManager.Instance.UpdateCheckPending)
            {
                // WaitOne with no timeout blocks the calling thread until the update manager
                // signals completion.
                UpdateManager.Instance.UpdateFinishedEvent.WaitOne();

                if (UpdateManager.Instance.UpdateServerReached)
                {
                    updateResult = this.ProcessLicense(UpdateManager.Instance.LicensingData, UpdateManager.Instance.ClientTag);
                }
                else
                {
                    updateResult = new zaltaVikLicenseSource.UpdateResult(zaltaVikLicenseSource.UpdateResult.ResultState.Failed, "Update server not reached. " + UpdateManager.Instance.UpdateServerError);
                }
            }

            return updateResult;
        }

        private zaltaVikLicenseSource.UpdateResult ProcessLicense(string data,string clientTag)
        {
            try
            {
                // A null payload or failed verification skips parsing and falls through to the
                // generic Failed result at the end.
                DecryptAndVerify decrypter = new DecryptAndVerify(BrandingUtils.ServerPublicKey, BrandingUtils.ClientPrivateKey);
                string xmlString;
                if (data != null && decrypter.DecryptAndVerifyString(data, out xmlString))
                {
                    string tag = null;
                    using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
                    {
                        // ReadElementContentAsString already moves past the element, so Read runs
                        // only otherwise. If several clienttag elements exist the last wins. If
                        // there are none, tag stays null.
                        reader.Read();
                        while (!reader.EOF)
                        {
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "clienttag")
                            {
                                tag = reader.ReadElementContentAsString();
                            }
                            else
                            {
                                reader.Read();
                            }
                        }
                    }

                    // Ordinal comparison in which two nulls count as equal.
                    if (!string.Equals(tag, clientTag))
                    { 
                        return new zaltaVikLicenseSource.UpdateResult(zaltaVikLicenseSource.UpdateResult.ResultState.Failed, "Tags not matching.");
                    }

                    return new zaltaVikLicenseSource.UpdateResult(zaltaVikLicenseSource.UpdateResult.ResultState.Updated, string.Empty);
                }
            }
            catch (FormatException exc)
            {
                this.logger.LogError(exc, "Exception in ProcessLicense"); 
            }
            catch (CryptographicException exc)
            {
                this.logger.LogError(exc, "Exception in ProcessLicense");
            }

            return new zaltaVikLicenseSource.UpdateResult(zaltaVikLicenseSource.UpdateResult.ResultState.Failed, "Ended in Update(data).");
        }

		public void ShowAIError(IWin32Window owner, AIException exception)
		{
		}

		/// <summary>
		/// Delegates to the shared helper, passing this source as the interaction.
		/// </summary>
		public string GetAIErrorMessage(AIException exception) => AIErrorDialogInteraction.GetAIErrorMessage(this, exception);
	}
}
