using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Mail;

namespace RenriVel.Import
{
	/// <summary>
	/// An account found in another program, together with the configuration the mail settings
	/// discovery finds for its address: the import wizard offers it in place of the one read from
	/// the program when it brings IMAP instead of POP3, other kinds of data, or an OAuth sign-in.
	/// </summary>
	public sealed class BetterConfigurationImportAccount : IImportAccount
	{
		private readonly IImportAccount importAccount;
		private readonly IAccountConfiguration originalConfiguration;
		private readonly IAccountConfiguration betterConfiguration;

		private BetterConfigurationImportAccount(IImportAccount importAccount, IAccountConfiguration originalConfiguration, IAccountConfiguration betterConfiguration)
		{
			this.importAccount = importAccount;
			this.originalConfiguration = originalConfiguration;
			this.betterConfiguration = betterConfiguration;
			CanChangeFromPop3ToImap = HasConfiguration(originalConfiguration, c => c is RenriVel.Protocols.Pop3.Pop3AccountConfiguration)
				&& HasConfiguration(betterConfiguration, c => c is RenriVel.Protocols.Imap.ImapAccountConfiguration);
			ChangeFromPop3ToImap = CanChangeFromPop3ToImap;
		}

		/// <summary>The account as the other program gave it.</summary>
		public IImportAccount ImportAccount => importAccount;

		/// <summary>The account uses POP3 and its server also offers IMAP.</summary>
		public bool CanChangeFromPop3ToImap { get; }

		/// <summary>The user's choice on the review page: take the IMAP configuration found.</summary>
		public bool ChangeFromPop3ToImap { get; set; }

		/// <summary>The configuration found signs in with OAuth.</summary>
		public bool IsOAuth => betterConfiguration is IAccountConfigurationWithOAuth { ProviderName: not null };

		public string ProfileName => importAccount.ProfileName;

		public string AccountName => importAccount.AccountName;

		/// <summary>The kinds of data the configuration found serves.</summary>
		public AccountType SupportedData => betterConfiguration.AccountType;

		/// <summary>
		/// The configuration found, unless the user chose to keep POP3, which keeps the one read
		/// from the program.
		/// </summary>
		public IAccountConfiguration GetAccountConfiguration()
		{
			return CanChangeFromPop3ToImap && !ChangeFromPop3ToImap ? originalConfiguration : betterConfiguration;
		}

		public IEnumerable<Importer> GetImporters(AccountType importData)
		{
			return importAccount.GetImporters(importData);
		}

		private static bool HasConfiguration(IAccountConfiguration configuration, System.Func<IAccountConfiguration, bool> match)
		{
			return match(configuration) || (configuration is BindingAccountConfiguration binding && binding.AccountConfigurations.Any(match));
		}

		/// <summary>
		/// Runs the mail settings discovery for the account's address with its credentials; null
		/// when the account has no mail address or nothing is found.
		/// </summary>
		public static async Task<BetterConfigurationImportAccount?> TryCreateAsync(IImportAccount importAccount)
		{
			var configuration = importAccount.GetAccountConfiguration();
			if (configuration is not BindingAccountConfiguration { EmailAddress: { } emailAddress })
				return null;

			var credentials = string.IsNullOrEmpty(configuration.Credentials?.Username)
				? null
				: new NetworkCredential(configuration.Credentials.Username, configuration.Credentials.RevealPassword());
			var request = new AutoDiscoverRequest(emailAddress, credentials: credentials);

			var result = await new MailSettingsProvider().TryCreateAccountAsync(request, null, Program.InteractionController, CancellationToken.None).ConfigureAwait(false);
			if (result.Status != AutoDiscoverStatus.OK || result.Identity == null)
				return null;

			return new BetterConfigurationImportAccount(importAccount, configuration, result.Identity);
		}
	}
}
