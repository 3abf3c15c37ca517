/*
 * Writes the program's settings, accounts, web calendars and certificates to an XML file as a
 * background job, building on the shared SettingsExporter logic and filling in the
 * Windows-specific parts. ImportDataWorker opens the file and runs the base Export, which calls
 * back into the overrides here for account details, internet calendars, secret encryption and
 * progress. The worker passed to ImportDataWorker is kept in a field so later progress callbacks
 * can report through it. The two HasCertificateCandidates methods let callers check what
 * certificates an export would include before it runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Threading;
using System;
using System.Runtime.InteropServices;
using System.Globalization;
using RenriVel.Settings;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Accounts;
using RenriVel.Protocols.WebCal;
using RenriVel.UI.Shortcuts;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Matrix;

namespace RenriVel.Exporters.Settings
{
	public class SettingsExport : SettingsExporter, IExporterJob
	{
		/// <summary>
		/// Set only by ImportDataWorker; until then it is null, so ReportProgress stays silent when
		/// Export runs outside a worker.
		/// </summary>
		private BackgroundWorker worker;

		public string FileName { get; set; }

		internal CertificateExportPlan PreparedCertificateExportPlan { get; set; }

		protected override string BrandName => BrandingUtils.ShortBrandName;

		protected override Platform Platform => Platform.Windows;

		/// <summary>
		/// Secrets are encrypted with the custom password when one is given, else with the default
		/// one; the "crypted" element ("custom" or "yes") tells the importer which.
		/// </summary>
		protected override string EncryptText(string toEncrypt) =>
			string.IsNullOrEmpty(Password) ? Obfuscation.ObfuscateString(toEncrypt) : Obfuscation.ObfuscateString(toEncrypt, Password);

		/// <summary>
		/// Hands the application-wide managers to the base exporter; GetModifiedShortcuts is passed
		/// as a method group, a delegate, rather than as a result.
		/// </summary>
		public SettingsExport() : base(Program.Settings, ServerSettings.Instance, Program.AccountManager,
			Program.CategoryManager, Program.MailFilterManager, Program.QuickActionsManager,
			ShortcutManager.GetModifiedShortcuts, Program.Snippets, Program.Templates, Program.SecurityManager,
			new KeysConverter())
		{
		}

		/// <summary>
		/// Each access builds a new settings object, so a caller that changes it does not affect
		/// other exports; line breaks inside text are normalised to the platform newline.
		/// </summary>
		public static XmlWriterSettings DefaultXmlWriterSettings => new XmlWriterSettings
		{
			Encoding = System.Text.Encoding.UTF8,
			Indent = true,
			IndentChars = new string(' ', 2),
			NewLineHandling = NewLineHandling.Replace,
			NewLineChars = System.Environment.NewLine
		};

		public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
		{
			var success = true;

			// Must be stored before Export runs, because the ReportProgress override reads this
			// field.
			this.worker = worker;
			worker.ReportProgress(0, Resources.Exporters.Settings.ProgressExportStarted);

			try
			{
				// Disposing the writer at the end of the using block flushes and closes the file
				// before success is reported.
				using (var xml = XmlWriter.Create(FileName, DefaultXmlWriterSettings))
					Export(xml, PreparedCertificateExportPlan);
			}
			catch (System.IO.IOException ex)
			{
				success = false;

				// Only the low 16 bits of the HRESULT are compared; two specific codes each get
				// their own message, while any other IOException shows none but still marks the
				// export as failed.
				int hr = Marshal.GetHRForException(ex);
				if ((hr & 0xFFFF) == 32)
					Marshalling.SafeInvoke(Marshalling.InvokeForm, () => RenriVel.Common.UI.MessageBox.Show(Resources.Exporters.Settings.PermissionDeniedForFolder, Resources.Exporters.Settings.ExportingErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error));
				else if ((hr & 0xFFFF) == 5)
					Marshalling.SafeInvoke(Marshalling.InvokeForm, () => RenriVel.Common.UI.MessageBox.Show(Resources.Exporters.Settings.FileSharingViolation, Resources.Exporters.Settings.ExportingErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error));
			}
			catch (Exception)
			{
				success = false;
				Marshalling.SafeInvoke(Marshalling.InvokeForm, () => RenriVel.Common.UI.MessageBox.Show(Resources.Exporters.Settings.UnknowErrorOccurred, Resources.Exporters.Settings.ExportingErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error));
			}

			// A final 100% report is always sent, with a status text that depends on whether any
			// exception was caught.
			if (success)
				worker.ReportProgress(100, Resources.Exporters.Settings.ProgressExportSuccessfullyFinished);
			else
				worker.ReportProgress(100, Resources.Exporters.Settings.ProgressExportFinishedWithError);
		}

		public string Name => Resources.Exporters.Settings.ExportingToFile;

		/// <summary>The certificates stored for the account's addresses, the primary address first.</summary>
		private static IEnumerable<Security.Certificate> GetAccountCertificates(Accounts.Mail.MailAccountConfiguration account, DateTime requestTime) =>
			account.Aliases.Prepend(account.EmailAddress).SelectMany(address => Program.SecurityManager.FindCertificatesByEmail(address,
				Security.CertificateValidationOptions.NoValidation, Security.CertificateFindType.Both, Security.CertificateUseIntent.Unknown, requestTime));

		/// <summary>
		/// Whether certificates are stored for the account's addresses, and whether one of them holds
		/// a private key of the program's own store.
		/// </summary>
		public (bool hasAnyCandidate, bool needsPrivateKey) HasCertificateCandidatesForAccount(Accounts.Mail.MailAccountConfiguration account)
		{
			// Listed once so the collection is not enumerated twice; the second value is true when
			// any certificate has a private key and is not in the system store.
			var certificates = GetAccountCertificates(account, DateTime.UtcNow).ToList();
			return (certificates.Count > 0, certificates.Any(c => c.HasPrivateKey && !c.IsInSystemStore));
		}

		/// <summary>
		/// Whether the export would write any certificate (those of the accounts' addresses in
		/// ReferencedByAccountsOnly mode, else every stored one), and whether one of them holds a
		/// private key of the program's own store.
		/// </summary>
		public (bool hasAnyCandidate, bool hasLocalCertificatesWithPrivateKeys) HasCertificateCandidatesForExport()
		{
			// One timestamp is shared by every lookup so all accounts are checked against the same
			// moment.
			var requestTime = DateTime.UtcNow;
			// A null ExplicitAccounts falls back to every configured account; only mail accounts
			// can supply certificates, and Distinct keeps a certificate shared by two accounts
			// from being counted twice.
			var certificates = ExportCertificates == ExportSet.ReferencedByAccountsOnly
				? (ExplicitAccounts ?? Program.AccountManager.AccountConfigurations.ToList()).OfType<Accounts.Mail.MailAccountConfiguration>()
					.SelectMany(a => GetAccountCertificates(a, requestTime)).Distinct().ToList()
				: Program.SecurityManager.AllCertificates.ToList();
			return (certificates.Count > 0, certificates.Any(c => c.HasPrivateKey && !c.IsInSystemStore));
		}

		protected override void WriteInternetCalendars(XmlWriter xml)
		{
			var webCalAccountConfigurations = Program.AccountManager.AccountConfigurations.OfType<WebCalAccountConfiguration>().ToList();
			// No element is written when there are no web calendar configurations; when there are
			// some but none yields a valid feed, the element is written empty.
			if (webCalAccountConfigurations.Count == 0)
				return;

			xml.WriteStartElement("internet-calendars");

			foreach (var webCalAccountConfiguration in webCalAccountConfigurations)
			{
				// Configurations without a live WebCalAccount behind them are skipped.
				if (Program.AccountManager.GetAccountById(webCalAccountConfiguration.ConfigurationUID) is not WebCalAccount account)
					continue;
				bool holidays = false;
				string nodeName;

				// Only the two account names matched here are exported; this continue skips to the
				// next configuration, not out of the switch.
				switch (account.Configuration.AccountName)
				{
					case "Internet Calendars":
						nodeName = "InternetCalendar";
						break;
					case "Holidays":
						holidays = true;
						nodeName = "Holidays";
						break;
					default:
						continue;
				}

				// A missing root folder counts as having no subfolders, so nothing is written for
				// that account.
				foreach (var folder in account.FolderCache.AccountFolder?.Subfolders ?? Array.Empty<Storage.Application.Folder>())
				{
					var feedUrl = folder.dataObject.UniqueId;
					if (feedUrl is not null && Uri.TryCreate((string)feedUrl, UriKind.Absolute, out _))
					{
						xml.WriteStartElement(nodeName);
						xml.WriteAttributeString("uid", webCalAccountConfiguration.ConfigurationUID);
						// Holiday calendars keep the folder's own Name, while other calendars use
						// the name shown to the user.
						xml.WriteElementString("Name", holidays ? folder.Name : folder.DisplayName);
						xml.WriteElementString("Address", (string)feedUrl);
						xml.WriteEndElement();
					}
				}
			}

			xml.WriteEndElement();
		}

		protected override void WriteAccountConfiguration(XmlWriter xml, IAccountConfiguration accountConfiguration)
		{
			if (accountConfiguration is JabberAccountConfiguration jabberAccountConfiguration)
			{
				xml.WriteElementString("Type", "XMPP");
				xml.WriteElementString("Server", jabberAccountConfiguration.Host);
				xml.WriteElementString("Port", jabberAccountConfiguration.Port.ToString(CultureInfo.InvariantCulture));
				xml.WriteElementString("SSL", jabberAccountConfiguration.UseSSL ? "on" : "off");
				// "on" when the login name equals the account name exactly, by case-sensitive
				// string comparison.
				xml.WriteElementString("DomainRequired", jabberAccountConfiguration.Credentials.Username.Equals(jabberAccountConfiguration.AccountName) ? "on" : "off");
				xml.WriteElementString("ServerDomain", jabberAccountConfiguration.ServerDomain);

				return;
			}

			// Each protocol branch writes its own fields and returns, so only configurations not
			// matched here reach the base implementation.
			if (accountConfiguration is SlackAccountConfiguration slackAccountConfiguration)
			{
				xml.WriteElementString("Type", "SLACK");
				WriteOAuthToken(xml, slackAccountConfiguration);
				// The cookie token is written whenever refresh tokens are included, without the
				// provider check that WriteOAuthToken applies.
				if (IncludeOAuthRefreshToken)
				{
					xml.WriteElementString("Token", "http://licensing.zaltavik.com/XSD/accounts",
						EncryptText(slackAccountConfiguration.CookieToken.Reveal()));
				}

				return;
			}

			if (accountConfiguration is TeamsAccountConfiguration teamsAccountConfiguration)
			{
				xml.WriteElementString("Type", "TEAMS");
				WriteOAuthToken(xml, teamsAccountConfiguration);
				return;
			}

			if (accountConfiguration is IceWarpChatAccountConfiguration iceWarpChatAccountConfiguration)
			{
				xml.WriteElementString("Type", "X-ICEWARP-TEAMCHAT");
				xml.WriteElementString("Server", iceWarpChatAccountConfiguration.Server);
				return;
			}

			if (accountConfiguration is RocketChatAccountConfiguration rocketChatAccountConfiguration)
			{
				xml.WriteElementString("Type", "ROCKET-CHAT");
				xml.WriteElementString("Server", rocketChatAccountConfiguration.BaseUrl);
				return;
			}

			if (accountConfiguration is MatrixAccountConfiguration matrixAccountConfiguration)
			{
				xml.WriteElementString("Type", "MATRIX");
				xml.WriteElementString("Server", matrixAccountConfiguration.BaseUrl);
				return;
			}

			base.WriteAccountConfiguration(xml, accountConfiguration);
		}

		private void WriteOAuthToken(XmlWriter xml, IAccountConfigurationWithOAuth accountConfiguration)
		{
			// The refresh token is written, encrypted, only when tokens are requested, the
			// provider can be recreated on import, and a secret is actually set; otherwise no
			// password element appears.
			var canCreate = OAuthHelperBase.CanCreate(accountConfiguration.ProviderName);
			if (IncludeOAuthRefreshToken && canCreate && accountConfiguration.HasOAuthSecretSet())
			{
				xml.WriteElementString("Password", "http://licensing.zaltavik.com/XSD/accounts",
					EncryptText(accountConfiguration.Credentials.RevealOAuthRefreshToken()));
			}
		}

		protected override void ReportProgress(int exported, int totalCount, Stage stage)
		{
			// The fraction is truncated toward zero; for example 3 of 8 gives 37.5, which becomes
			// 37.
			int percentageProgress = (int)((double)exported / totalCount * 100);
			string status;

			switch (stage)
			{
				case Stage.Settings:
					status = string.Format(Resources.Exporters.Settings.ProgressExportSettingsStatus, exported, totalCount);
					break;
				case Stage.Categoroies:
					status = string.Format(Resources.Exporters.Settings.ProgressExportCategories, exported, totalCount);
					break;
				case Stage.Rules:
					status = string.Format(Resources.Exporters.Settings.ProgressExportRulesStatus, exported, totalCount);
					break;
				case Stage.Accounts:
					status = string.Format(Resources.Exporters.Settings.ProgressExportAccountsStatus, exported, totalCount);
					break;
				// Stages without a localised text show a plain count, such as "3/8".
				default:
					status = $"{exported}/{totalCount}";
					break;
			}

			worker?.ReportProgress(percentageProgress, status);
		}

		/// <summary>
		/// A plain type test against the web calendar configuration class.
		/// </summary>
		protected override bool IsWebCalAccount(IAccountConfiguration accountConfiguration)
		{
			return accountConfiguration is WebCalAccountConfiguration;
		}
	}
}
