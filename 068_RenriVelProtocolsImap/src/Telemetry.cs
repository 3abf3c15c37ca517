using RenriVel.Accounts;
using RenriVel.Imap.Base;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Imap
{
	/// <summary>
	/// Statistics of one IMAP account for the usage report: the server's greeting, software, type
	/// and capabilities, and counts of the workarounds met during synchronization, kept in the
	/// account's repository folder until they are deleted (see <see cref="AccountTelemetry"/>).
	/// </summary>
	internal sealed class Telemetry : AccountTelemetry
	{
		public Telemetry(ImapAccount account, DataStore dataStore)
			: base(account.GetAccountRepositoryPath(), dataStore)
		{
		}

		public void Update(string greeting, string? serverSoftware, ImapServerType serverType, IImapCapabilities capabilities)
		{
			Record(s =>
			{
				s["greeting"] = greeting;
				s["software"] = serverSoftware ?? string.Empty;
				s["serverType"] = serverType.ToString();
				s["capabilities"] = capabilities.Capabilities.ToString() +
					(capabilities.UnknownCapabilities.Count > 0 ? " " + string.Join(" ", capabilities.UnknownCapabilities) : string.Empty);
			});
		}

		public void ReportListDuplicates(bool identicalDuplicates, bool identicalDuplicatesDifferInFlags)
		{
			Record(s =>
			{
				Increment(s, "listDuplicates");
				if (identicalDuplicates)
				{
					Increment(s, "listIdenticalDuplicates");
				}
				if (identicalDuplicatesDifferInFlags)
				{
					Increment(s, "listDuplicatesDifferInFlags");
				}
			});
		}

		public void ReportAppendNoFlags() => Record(s => Increment(s, "appendNoFlags"));

		public void ReportCatenateFailed() => Record(s => Increment(s, "catenateFailed"));

		public void ReportLimitedSyncFailure(string location) => Record(s => Increment(s, "limitedSyncFailure:" + location));
	}
}
