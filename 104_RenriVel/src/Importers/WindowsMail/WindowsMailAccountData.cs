/*
 * Wraps one Windows Mail account for the import UI, holding the user's choices to import the
 * account, its mails and its contacts, and whether to switch from POP3 to IMAP.
 * FindBetterConfiguration looks the account up among the known provider descriptions, first by
 * email address and then by server names. It records which better account types the matching
 * provider offers. Import defaults to true, and mail import starts on only for POP3 accounts.
 */
using System;

using RenriVel.Accounts;


using MessageBox = RenriVel.Common.UI.MessageBox;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using DialogResult = System.Windows.Forms.DialogResult;

using RenriVel.Accounts.AutoDiscover;
using RenriVel.Mail;
using static RenriVel.Accounts.AutoDiscover.XmlProvider;
using StringComparison = System.StringComparison;
using RenriVel.Storage.Application.Mail;

using XmlProviderServices = RenriVel.Accounts.AutoDiscover.XmlProviderServices;
using ProviderXml = RenriVel.Accounts.AutoDiscover.XmlProviderServices.ProviderXml;

namespace RenriVel.Importers.WindowsMail
{
	class WindowsMailAccountData : IImportAccount
	{
		private bool importMails;
		private AccountType providerAccountType;
		private AccountType importAccountType;
		private ProviderXml provider;
		private bool betterConfigurationFound;
		private bool canChangeFromPop3ToImap;

		public AccountData AccountData { get; private set; }

		public WindowsMailImportDirectory RootDirectory { get; private set; }

		public virtual bool Import { get; set; }

		/// <summary>
		/// Turning mail import on for an IMAP4 or Hotmail account asks the user first, and a No
		/// answer leaves the current value unchanged. Any other value, including false, is stored
		/// directly.
		/// </summary>
		public virtual bool ImportMails
		{
			get
			{
				return importMails;
			}
			set
			{
				if (value && (this.AccountData.AccountType == WmAccountType.IMAP4 || this.AccountData.AccountType == WmAccountType.Hotmail))
				{
					if (MessageBox.Show(Resources.Importers.Importers_base.IMAPAccountMessagesImportWarning, Resources.Importers.Importers_base.IMAPAccountMessagesImportWarningTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						importMails = true;
					}
				}
				else
				{
					importMails = value;
				}
			}
		}

		public virtual bool ImportContacts { get; set; }

		public virtual string AccountName
		{
			get { return this.AccountData.AccountName; }
		}

		public virtual string Type
		{
			get { return this.AccountData.AccountType.ToString(); }
		}

		public bool BetterConfigurationFound
		{
			get
			{
				return betterConfigurationFound;
			}
		}

		public bool CanChangeFromPop3ToImap
		{
			get
			{
				return canChangeFromPop3ToImap;
			}
		}

		/// <summary>
		/// Defaults to true through its field initializer below.
		/// </summary>
		public bool ChangeFromPop3ToImap
		{
			get { return changeFromPop3ToImap; }
			set { changeFromPop3ToImap = value; }
		}

		public ProviderXml Provider
		{
			get { return provider; }
		}

		private bool changeFromPop3ToImap = true;

		public WindowsMailAccountData(AccountData data, WindowsMailImportDirectory directory)
		{
			this.Import = true;
			this.RootDirectory = directory;
			this.AccountData = data;

			if (data != null)
			{
				if (data.AccountType == WmAccountType.POP3)
				{
					importMails = true;
				}
				else
				{
					importMails = false;
				}
			}
		}

		public AccountType ProviderAccountType
		{
			get { return providerAccountType; }
		}

		public AccountType ImportAccountType
		{
			get
			{
				return importAccountType;
			}
			set
			{
				importAccountType = value;
			}
		}

		/// <summary>
		/// Sets provider and reports whether it offers a better setup, returning false when no
		/// provider matches. For a POP3 account, an IMAP protocol entry allows the POP3 to IMAP
		/// switch. Display support for Exchange Web Services, IMAP4 and ActiveSync is OR-ed into
		/// providerAccountType.
		/// </summary>
		public bool FindBetterConfiguration()
		{
			provider = findSuitableProvider();
			betterConfigurationFound = false;
			if (provider != null)
			{
				if (this.AccountData.AccountType == WmAccountType.POP3 && provider.Account != null)
				{
					foreach (RenriVel.Accounts.AutoDiscover.XmlProvider.ProtocolXml a in provider.Account.Protocol)
					{
						if (a.Type == "IMAP")
						{
							canChangeFromPop3ToImap = true;
							betterConfigurationFound = true;
							break;
						}
					}
				}
				if (provider.CanDisplay(AccountType.ExchangeWebServices))
				{
					this.providerAccountType |= AccountType.ExchangeWebServices;
					betterConfigurationFound = true;
				}
				if (provider.CanDisplay(AccountType.IMAP4))
				{
					this.providerAccountType |= AccountType.IMAP4;
					betterConfigurationFound = true;
				}
				if (provider.CanDisplay(AccountType.ExchangeActiveSync))
				{
					this.providerAccountType |= AccountType.ExchangeActiveSync;
					betterConfigurationFound = true;
				}
			}
			return betterConfigurationFound;
		}

		/// <summary>
		/// Tries the provider that matches the email address first. Otherwise it scans all
		/// providers for one whose IMAP or POP3 entry, chosen by account type, names the incoming
		/// server (ignoring case). That provider also needs an SMTP entry naming the outgoing
		/// server, unless the account has no outgoing server. The first such provider wins, and the
		/// result is null if there is none.
		/// </summary>
		private ProviderXml findSuitableProvider()
		{
			if (this.AccountData == null)
			{
				return null;
			}
			ProviderXml result = XmlProviderServices.FindMatchingProviderFromEmail(new MailAddress(this.AccountData.EmailId));
			if (result == null)
			{
				string incomingServer = this.AccountData.IncomingServer;
				string outgoingServer = this.AccountData.OutgoingServer;
				foreach (ProviderXml item in XmlProviderServices.GetServiceProviders(null).Provider)
				{
					if (item.Account != null)
					{
						bool incomingMatches = false;
						bool outgoingMatches = false;
						foreach (RenriVel.Accounts.AutoDiscover.XmlProvider.ProtocolXml current in item.Account.Protocol)
						{
							if ((current.Type == "IMAP" && this.AccountData.AccountType == WmAccountType.IMAP4) || (current.Type == "POP3" && this.AccountData.AccountType == WmAccountType.POP3))
							{
								if (current.Server.Equals(incomingServer, StringComparison.OrdinalIgnoreCase))
								{
									incomingMatches = true;
								}
							}
							if (current.Type == "SMTP" && current.Server == outgoingServer)
							{
								outgoingMatches = true;
							}
						}
						if (incomingMatches)
						{
							if (outgoingMatches || string.IsNullOrEmpty(outgoingServer))
							{
								result = item;
								break;
							}
						}
					}
				}
			}
			return result;
		}
	}
}
