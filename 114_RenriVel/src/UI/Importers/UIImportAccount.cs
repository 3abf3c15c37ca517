/*
 * Wraps an IImportAccount for an import screen. It keeps an on/off flag and a bit mask of the data
 * kinds (mail, calendars, contacts) to import. The boolean Import* setters change the mask through
 * ImportData, which clears the cached importer list, so the next GetCachedImporters call asks the
 * account again with the new mask. Search and rules importers are cached in their own lists, and
 * neither changing the mask nor swapping the account resets them. GetAccountConfiguration returns
 * the account's configuration and turns a plain binding configuration into a mail one.
 */
using RenriVel.Accounts;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Import;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.Pop3;

namespace RenriVel.UI.Importers
{
	public class UIImportAccount
	{
		private IImportAccount importAccount;
		/// <summary>
		/// Captured once in the constructor and not refreshed when ImportAccount is replaced. The
		/// Import* setters test against this value, while the ImportData getter masks with the
		/// current account's SupportedData.
		/// </summary>
		private AccountType supportedData;
		private AccountType importData;
		private List<Importer>? importers;
		private List<Importer>? searchImporters;
		private List<Importer>? rulesImporters;

		public UIImportAccount(IImportAccount importAccount)
		{
			this.importAccount = importAccount;
			supportedData = importAccount.SupportedData;
			// Starts with every supported kind selected.
			importData = supportedData;
			Import = true;
		}

		public string ProfileName
		{
			get
			{
				return importAccount.ProfileName ?? string.Empty;
			}
		}

		public string AccountName
		{
			get
			{
				return importAccount.AccountName;
			}
		}

		public bool Import
		{
			get;
			set;
		}

		public bool ImportMails
		{
			get
			{
				return (importData & AccountType.Mail) != 0;
			}
			set
			{
				// A kind the account does not support is cleared even when value is true. For
				// example, setting ImportCalendars to true on a mail-only account leaves the
				// Calendar bit off.
				if (value && (supportedData & AccountType.Mail) != 0)
				{
					// Assigns through the ImportData property rather than the field, so the cached
					// importers are dropped as well.
					ImportData |= AccountType.Mail;
				}
				else
				{
					ImportData &= ~AccountType.Mail;
				}
			}
		}

		public bool ImportCalendars
		{
			get
			{
				return (importData & AccountType.Calendar) != 0;
			}
			set
			{
				if (value && (supportedData & AccountType.Calendar) != 0)
				{
					ImportData |= AccountType.Calendar;
				}
				else
				{
					ImportData &= ~AccountType.Calendar;
				}
			}
		}

		public bool ImportContacts
		{
			get
			{
				return (importData & AccountType.Contact) != 0;
			}
			set
			{
				if (value && (supportedData & AccountType.Contact) != 0)
				{
					ImportData |= AccountType.Contact;
				}
				else
				{
					ImportData &= ~AccountType.Contact;
				}
			}
		}

		public AccountType ImportData
		{
			get
			{
				// Masking on read keeps bits outside the current account's supported kinds from
				// reaching callers, even if the setter was given them.
				return importData & importAccount.SupportedData;
			}
			set
			{
				importData = value;
				// Forces GetCachedImporters to rebuild its list for the new mask.
				importers = null;
			}
		}

		public IImportAccount ImportAccount
		{
			get
			{
				return importAccount;
			}
			set
			{
				importAccount = value;
				importers = null;
			}
		}

		public IEnumerable<Importer> GetCachedImporters()
		{
			if (importers == null)
			{
				// Copied into a list so the enumerable is evaluated once and reused until
				// ImportData or ImportAccount changes.
				importers = new List<Importer>(importAccount.GetImporters(ImportData));
			}

			return importers;
		}

		public IEnumerable<Importer> GetSearchImporters()
		{
			if (searchImporters == null)
			{
				searchImporters = new List<Importer>(importAccount.GetImporters(AccountType.Search));
			}

			return searchImporters;
		}
		
		public IEnumerable<Importer> GetRulesImporters()
		{
			if (rulesImporters == null)
			{
				rulesImporters = new List<Importer>(importAccount.GetImporters(AccountType.Rules));
			}

			return rulesImporters;
		}

		public IAccountConfiguration GetAccountConfiguration()
		{
			IAccountConfiguration accountConfiguration = ImportAccount.GetAccountConfiguration();
			
			// Only a binding configuration that is not already a mail configuration is converted;
			// anything else is returned unchanged.
			if (accountConfiguration is BindingAccountConfiguration bindingAccountConfiguration
				&& accountConfiguration is not MailAccountConfiguration)
			{
				// UseSeparateFolderTree is turned on when any sub-configuration is a POP3 one.
				var mailAccountConfiguration = new MailAccountConfiguration(
					bindingAccountConfiguration.AccountName,
					bindingAccountConfiguration.EmailAddress.Name,
					bindingAccountConfiguration.EmailAddress.Address,
					bindingAccountConfiguration.Authentication,
					bindingAccountConfiguration.Credentials,
					bindingAccountConfiguration.Enabled,
					true,
					bindingAccountConfiguration.Priority)
				{
					UseSeparateFolderTree = bindingAccountConfiguration.AccountConfigurations.Any(a => a is Pop3AccountConfiguration)
				};

				// Carries the source's UID over so the converted configuration keeps the same
				// identifier.
				mailAccountConfiguration.ConfigurationUID = bindingAccountConfiguration.ConfigurationUID;

				// The same sub-configuration objects are added to the new configuration's list.
				foreach (IAccountConfiguration subConfiguration in bindingAccountConfiguration.AccountConfigurations)
				{
					mailAccountConfiguration.AccountConfigurations.Add(subConfiguration);
				}

				bindingAccountConfiguration.CopyMailAddressingSettingsTo(mailAccountConfiguration);

				return mailAccountConfiguration;
			}

			return accountConfiguration;
		}
	}
}
