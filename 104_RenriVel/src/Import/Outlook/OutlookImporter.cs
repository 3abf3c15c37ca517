// Plain stand-in: the Outlook importer reads the Outlook profiles through Outlook's MAPI/COM
// interface, a Windows host that cannot run here; it finds no accounts.
using System.Collections.Generic;

namespace RenriVel.Import
{
	/// <summary>
	/// Finds the accounts of the Outlook profiles on this computer.
	/// </summary>
	public class OutlookImporter : AccountImporter
	{
		private readonly List<IImportAccount> accounts = new List<IImportAccount>();

		public override IList<IImportAccount> Accounts => accounts;
	}
}
