using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Statistics of one Jabber account for the usage report: the server domain and the extensions
	/// the server offers (see <see cref="AccountTelemetry"/>).
	/// </summary>
	internal sealed class Telemetry : AccountTelemetry
	{
		public Telemetry(JabberAccount account, DataStore dataStore)
			: base(account.GetAccountRepositoryPath(), dataStore)
		{
		}

		public void Update(string domain, string extensions)
		{
			Record(s =>
			{
				s.Clear();
				s["domain"] = domain;
				s["extensions"] = extensions;
			});
		}
	}
}
