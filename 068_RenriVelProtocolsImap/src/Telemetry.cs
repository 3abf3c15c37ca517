using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using RenriVel.Imap.Base;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Imap
{
	/// <summary>
	/// Statistics of one IMAP account for the usage report: the server's greeting, software, type
	/// and capabilities, and counts of the workarounds met during synchronization, kept in the
	/// account's repository folder until they are deleted.
	/// </summary>
	internal sealed class Telemetry : IDisposable
	{
		private readonly object sync = new object();
		private readonly string path;
		private Dictionary<string, string>? statistics;

		public Telemetry(ImapAccount account, DataStore dataStore)
		{
			this.path = Path.Combine(dataStore.Location, account.GetAccountRepositoryPath(), "Telemetry.json");
			try
			{
				this.statistics = File.Exists(this.path)
					? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(this.path))
					: null;
			}
			catch (Exception)
			{
				this.statistics = null;
			}
		}

		/// <summary>
		/// While disabled, nothing is recorded; what was recorded stays for GetTelemetryStatistics.
		/// </summary>
		public bool Enabled { get; set; }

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

		public JsonElement? GetTelemetryStatistics()
		{
			lock (this.sync)
			{
				return this.statistics == null ? null : JsonSerializer.SerializeToElement(this.statistics);
			}
		}

		public void DeleteAndDispose()
		{
			lock (this.sync)
			{
				this.statistics = null;
				try
				{
					File.Delete(this.path);
				}
				catch (IOException)
				{
				}
			}
			this.Dispose();
		}

		public void Dispose()
		{
			this.Enabled = false;
		}

		private void Record(Action<Dictionary<string, string>> change)
		{
			lock (this.sync)
			{
				if (!this.Enabled)
				{
					return;
				}

				this.statistics ??= new Dictionary<string, string>();
				change(this.statistics);
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(this.path)!);
					File.WriteAllText(this.path, JsonSerializer.Serialize(this.statistics));
				}
				catch (IOException)
				{
				}
			}
		}

		private static void Increment(Dictionary<string, string> s, string key)
		{
			s.TryGetValue(key, out string? value);
			int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int count);
			s[key] = (count + 1).ToString(CultureInfo.InvariantCulture);
		}
	}
}
