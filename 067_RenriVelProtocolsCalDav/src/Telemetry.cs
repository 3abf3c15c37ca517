using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CalDav
{
	/// <summary>
	/// Statistics of one CalDAV account for the usage report, kept in the account's repository
	/// folder until they are deleted.
	/// </summary>
	internal sealed class Telemetry : IDisposable
	{
		private readonly object sync = new object();
		private readonly string path;
		private Dictionary<string, string>? statistics;

		public Telemetry(CalDavAccount account, DataStore dataStore)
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
		/// While disabled nothing new is collected; what was recorded stays for GetTelemetryStatistics.
		/// </summary>
		public bool Enabled { get; set; }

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
