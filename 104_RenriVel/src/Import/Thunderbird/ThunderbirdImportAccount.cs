/*
 * Wraps one Thunderbird account for import: it turns the account's settings into a mail account
 * configuration with bound incoming and outgoing parts, and lists the importers that copy its
 * data. The constructor builds that configuration once, which also fills AccountSignatureMap. It
 * then derives an account URI and records in the shared accountIdMap which configuration UID that
 * URI stands for. SupportedData tells which kinds of data can be imported, and GetImporters yields
 * folder, POP3 state and filter importers for the requested flags, giving the filter importers the
 * same accountIdMap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using RenriVel.Storage.Application;
using ThunderbirdAccountType = RenriVel.Importers.Thunderbird.ThunderbirdAccountType;

namespace RenriVel.Import.Thunderbird {
	internal class ThunderbirdImportAccount : IImportAccount {
		private readonly MailAccountConfiguration accountConfiguration;
		/// <summary>
		/// Shared across accounts: each constructor adds its URI-to-UID entry, and a later account
		/// with the same URI overwrites it.
		/// </summary>
		private readonly IDictionary<string, string> accountIdMap;

		public string ProfileName => Profile.Name;
		public ThunderbirdProfile Profile { get; private set; }
		public ThunderbirdAccount AccountData { get; private set; }
		public string AccountName => AccountData.DisplayAccountName;
		/// <summary>
		/// Reads null and ignores writes when no configuration was built, as for local accounts.
		/// </summary>
		public string AccountGroup {
			get => accountConfiguration?.AccountGroup;
			set {
				if (accountConfiguration != null) {
					accountConfiguration.AccountGroup = value;
				}
			}
		}

		public string AccountUri { get; private set; }

		public ThunderbirdImportFolder RootFolder { get; set; }

		private IBindableAccountConfiguration CreatePop3Account() {
			// Messages are deleted from the server after DeleteMessageInDays only when
			// DeleteFromServerAfterTime is set; otherwise 0 is passed.
			return new Pop3AccountConfiguration(AccountData.DisplayAccountName,
				new CredentialsConfiguration(SecretType.None, AccountData.IncomingUserName, Sensitive.None, false),
				true, 0, AccountData.IncomingHost, AccountData.IncomingPort, 
				AccountData.IncomingSSLType, CredentialsModelTypes.UseAccountDefaults,
				AccountData.LeaveMessagesOnServer,
				AccountData.DeleteFromServerAfterTime
					? AccountData.DeleteMessageInDays
					: 0, AccountData.RemoveWhenDeleted, new NotificationSettingCollection());
		}

		private IBindableAccountConfiguration CreateImapAccount() {
			return new ImapAccountConfiguration(AccountData.DisplayAccountName,
				new CredentialsConfiguration(SecretType.None, AccountData.IncomingUserName, Sensitive.None, false),
				true, 0, AccountData.IncomingHost, AccountData.IncomingPort, 
				AccountData.IncomingSSLType, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection());
		}

		private IBindableAccountConfiguration CreateExchangeAccount() {
			return new ExchangeAccountConfiguration(AccountData.DisplayAccountName, 
				new CredentialsConfiguration(SecretType.None, AccountData.IncomingUserName, Sensitive.None, false),
				true, AccountData.EwsUrl, 0, true) {
					AccountCredentialsModel = CredentialsModelTypes.UseAccountDefaults
			};
		}

		/// <summary>
		/// Returns null for local accounts and for type None, so GetAccountConfiguration and
		/// AccountGroup can yield null for them.
		/// </summary>
		public IAccountConfiguration CreateAccountConfiguration() {
			if (AccountData.IsLocalAccount || AccountData.AccountType == ThunderbirdAccountType.None) {
				return null;
			}
			
			var email = AccountData.GetEmailAddress(AccountData.PrimaryIdentity);

			IBindableAccountConfiguration incomingAccount;
			// The display name, address and automatic BCC list all come from the primary identity.
			var mailAccountConfiguration = new MailAccountConfiguration(AccountData.DisplayAccountName, 
				AccountData.GetFullName(AccountData.PrimaryIdentity), email, AuthenticationSource.Stored,
				new CredentialsConfiguration(SecretType.None, AccountData.IncomingUserName, Sensitive.None, false),
				true, true, 0) {
				AutoBcc = AccountData.GetBccList(AccountData.PrimaryIdentity)
			};

			// The Exchange-based types EWS and OWL get no SMTP part; every other type gets one.
			if (AccountData.AccountType != ThunderbirdAccountType.EWS && AccountData.AccountType != ThunderbirdAccountType.OWL) {
				IBindableAccountConfiguration outgoingAccount;
				if (AccountData.HasOutgoing || AccountData.UsesDefaultOutgoing) {
					string outgoingUserName = string.Empty;
					CredentialsModelTypes outgoingAccountModel;
					// Authentication type 0 becomes anonymous with an empty user name; any other
					// value reuses the account credentials with the outgoing user name.
					if (AccountData.OutgoingAuthenticationType == 0) {
						outgoingAccountModel = CredentialsModelTypes.Anonymous;
					} else {
						outgoingAccountModel = CredentialsModelTypes.UseAccountDefaults;
						outgoingUserName = AccountData.OutgoingUserName;
					}
					
					outgoingAccount = new SmtpAccountConfiguration(AccountData.DisplayAccountName, 
						new CredentialsConfiguration(SecretType.None, outgoingUserName, Sensitive.None, false),
						true, 0, AccountData.OutgoingHost, AccountData.OutgoingPort, AccountData.OutgoingSSLType, outgoingAccountModel);
				} else {
					// Create a default SMTP-account
					outgoingAccount = new SmtpAccountConfiguration(string.Empty, CredentialsConfiguration.None,
						false, 0, String.Empty, 25, TlsType.NoTls, CredentialsModelTypes.Anonymous);
				}

				// Each child configuration is added to the parent and bound to it through the
				// parent's ConfigurationUID.
				mailAccountConfiguration.AccountConfigurations.Add(outgoingAccount);
				outgoingAccount.BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID;
			}

			// Only POP3 accounts get their own folder tree; any type other than POP3, EWS and OWL
			// falls through to IMAP.
			if (AccountData.AccountType == ThunderbirdAccountType.POP3) {
				incomingAccount = CreatePop3Account();
				mailAccountConfiguration.UseSeparateFolderTree = true;
			} else if (AccountData.AccountType == ThunderbirdAccountType.EWS || AccountData.AccountType == ThunderbirdAccountType.OWL) {
				incomingAccount = CreateExchangeAccount();
			} else {
				incomingAccount = CreateImapAccount();
			}
			
			mailAccountConfiguration.AccountConfigurations.Add(incomingAccount);
			incomingAccount.BindingConfigurationUID = mailAccountConfiguration.ConfigurationUID;
			
			var aliases = new List<MailAddress>();
			foreach (var id in AccountData.Identities) {
				var identityEmail = AccountData.GetEmailAddress(id);
				// Every identity, including the primary one, maps its address to its signature; a
				// repeated address keeps the last signature.
				this.AccountSignatureMap[identityEmail] = AccountData.GetSignature(id);
				
				if (id != AccountData.PrimaryIdentity) {
					aliases.Add(MailAddress.Create(AccountData.GetFullName(id), identityEmail));
				}
			}
			
			// Aliases is left untouched when the account has only its primary identity.
			if (aliases.Count > 0) {
				mailAccountConfiguration.Aliases = aliases.ToArray();
			}
			
			return mailAccountConfiguration;
		}

		/// <summary>
		/// Its initializer runs before the constructor body, so the map already exists when the
		/// constructor calls CreateAccountConfiguration.
		/// </summary>
		public Dictionary<string, string> AccountSignatureMap { get; private set; } = new Dictionary<string, string>();

		public ThunderbirdImportAccount(ThunderbirdAccount account, IDictionary<string, string> accountIdMap) {
			this.AccountData = account;
			this.Profile = account.Profile;
			this.accountConfiguration = (MailAccountConfiguration)CreateAccountConfiguration();
			this.accountIdMap = accountIdMap;
			
			if (AccountData.AccountType == ThunderbirdAccountType.POP3) {
				this.AccountUri = new UriBuilder(
					"mailbox", AccountData.IncomingHost) {
					UserName = AccountData.IncomingUserName
				}.ToString();

				accountIdMap[AccountUri] = accountConfiguration.ConfigurationUID;
			} else if (AccountData.AccountType == ThunderbirdAccountType.IMAP) {
				this.AccountUri = new UriBuilder(
					"imap", AccountData.IncomingHost) {
					UserName = AccountData.IncomingUserName
				}.ToString();

				accountIdMap[AccountUri] = accountConfiguration.AccountConfigurations.OfType<ImapAccountConfiguration>().First().ConfigurationUID;
			} else if (AccountData.AccountType == ThunderbirdAccountType.EWS) {
				this.AccountUri = new UriBuilder(
					"ews", AccountData.IncomingHost) {
					UserName = AccountData.IncomingUserName
				}.ToString();

				accountIdMap[AccountUri] = accountConfiguration.AccountConfigurations.OfType<ExchangeAccountConfiguration>().First().ConfigurationUID;
			} else if (AccountData.AccountType == ThunderbirdAccountType.OWL) {
				this.AccountUri = new UriBuilder(
					"owl", AccountData.IncomingHost) {
					UserName = AccountData.IncomingUserName
				}.ToString();

				accountIdMap[AccountUri] = accountConfiguration.AccountConfigurations.OfType<ExchangeAccountConfiguration>().First().ConfigurationUID;
			} else {
				// Any other account, including local ones, uses this fixed local-folders URI,
				// mapped to the name "Local Folders".
				this.AccountUri = $"mailbox://nobody@Local%20Folders/";
				accountIdMap[AccountUri] = "Local Folders";
			}
		}
		
		/// <summary>
		/// Example: a local account of type None gives Local | Mail, a POP3 account gives Mail, and
		/// an IMAP, EWS or OWL account gives None.
		/// </summary>
		public AccountType SupportedData => 
			// Always import local account-contents
			(AccountData.IsLocalAccount ? AccountType.Local : AccountType.None)
			// Import folder-contents
			| (
				(AccountData.AccountType != ThunderbirdAccountType.IMAP
				 && AccountData.AccountType != ThunderbirdAccountType.EWS && AccountData.AccountType != ThunderbirdAccountType.OWL)
					? AccountType.Mail
					: AccountType.None);

		/// <summary>
		/// Runs lazily as an iterator, so the File.Exists checks happen only when the caller
		/// enumerates the result.
		/// </summary>
		public IEnumerable<Importer> GetImporters(AccountType importData) {
			if (importData.HasFlag(AccountType.Mail)) {
				// IMAP accounts get no folder importer even with a root folder; EWS and OWL still
				// get one here, although SupportedData omits Mail for them.
				if (RootFolder != null && AccountData.AccountType != ThunderbirdAccountType.IMAP) {
					yield return new ThunderbirdFolderImporter(RootFolder);
				}
				
				var popState = Path.Combine(this.AccountData.Directory, "popstate.dat");
				if (File.Exists(popState)) {
					// Pop-State importer
					yield return new ThunderbirdPop3StateImport(popState);
				}
			}

			// Both the account's own filter file and the one in FilterDirectory are imported when
			// present, each with the shared accountIdMap.
			if (importData.HasFlag(AccountType.Rules)) {
				var accountFilter = Path.Combine(this.AccountData.Directory, "msgFilterRules.dat");
				if (File.Exists(accountFilter)) {
					yield return new ThunderbirdFilterImporter(accountFilter, this.accountIdMap);
				}

				var globalFilter = Path.Combine(this.AccountData.FilterDirectory, "msgFilterRules.dat");
				if (File.Exists(globalFilter)) {
					yield return new ThunderbirdFilterImporter(globalFilter, this.accountIdMap);
				}
			}
		}
		
		public IAccountConfiguration GetAccountConfiguration() {
			return accountConfiguration;
		}
	}
}
