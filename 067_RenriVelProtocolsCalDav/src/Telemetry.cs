using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CalDav
{
	/// <summary>
	/// Statistics of one CalDAV account for the usage report (see <see cref="AccountTelemetry"/>).
	/// </summary>
	internal sealed class Telemetry : AccountTelemetry
	{
		public Telemetry(CalDavAccount account, DataStore dataStore)
			: base(account.GetAccountRepositoryPath(), dataStore)
		{
		}
	}
}
