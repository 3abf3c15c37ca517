using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Statistics of one Jabber account for the usage report: the server domain and the extensions
	/// the server offers, kept in the account's repository folder until they are deleted.
	/// </summary>
	internal sealed class Telemetry : IDisposable
	{
		private readonly object sync = new object();
		private readonly string path;
		private Dictionary<string, string> statistics;

		public Telemetry(JabberAccount account, DataStore dataStore)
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
		/// While disabled, Update records nothing; what was recorded stays for GetTelemetryStatistics.
		/// </summary>
		public bool Enabled { get; set; }

		public void Update(string domain, string extensions)
		{
			lock (this.sync)
			{
				if (!this.Enabled)
				{
					return;
				}

				this.statistics = new Dictionary<string, string>
				{
					["domain"] = domain,
					["extensions"] = extensions
				};
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(this.path));
					File.WriteAllText(this.path, JsonSerializer.Serialize(this.statistics));
				}
				catch (IOException)
				{
				}
			}
		}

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
	}
}
