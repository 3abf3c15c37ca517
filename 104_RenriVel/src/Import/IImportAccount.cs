using System.Collections.Generic;
using RenriVel.Accounts;

namespace RenriVel.Import
{
	/// <summary>
	/// One account found in another program by an <see cref="AccountImporter"/>.
	/// </summary>
	public interface IImportAccount
	{
		/// <summary>The profile the account belongs to, or null.</summary>
		string ProfileName { get; }

		string AccountName { get; }

		/// <summary>The kinds of data the account can import.</summary>
		AccountType SupportedData { get; }

		/// <summary>The account settings to create here, or null when there are none.</summary>
		IAccountConfiguration GetAccountConfiguration();

		/// <summary>The importers for the kinds of data asked for.</summary>
		IEnumerable<Importer> GetImporters(AccountType importData);
	}
}
