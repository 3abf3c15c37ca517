using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import
{
	/// <summary>
	/// Finds the accounts of another mail program (its profiles and settings); each account
	/// gives the importers of its data.
	/// </summary>
	public abstract class AccountImporter
	{
		/// <summary>
		/// The accounts found.
		/// </summary>
		public abstract IList<IImportAccount> Accounts { get; }

		/// <summary>
		/// Importers of settings that belong to no single account (signatures, quick texts,
		/// categories). A program without such settings gives none.
		/// </summary>
		public virtual IEnumerable<Importer> GetSettingsImporters()
		{
			return Enumerable.Empty<Importer>();
		}
	}
}
