/*
 * Describes an account being imported: its name, provider and target account type, plus optional
 * upgrades such as a better configuration or switching from POP3 to IMAP.
 */
using RenriVel.Accounts;
using static RenriVel.Accounts.AutoDiscover.XmlProviderServices;
    
namespace RenriVel.Importers
{
	internal interface IImportAccount
	{
        bool BetterConfigurationFound { get; }

        AccountType ProviderAccountType { get; }

		AccountType ImportAccountType { get; set; }

	    string AccountName { get; }

        bool FindBetterConfiguration();

		bool CanChangeFromPop3ToImap { get; }

		bool ChangeFromPop3ToImap { get; set; }

		ProviderXml Provider { get; }
	}
}
