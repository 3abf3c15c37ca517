/*
 * Keeps one account's usage counters as a string-to-string map. The map is loaded from
 * Telemetry.json in the account's repository folder and rewritten whole after each recorded
 * change. Derived classes change it only through Record, which does nothing while Enabled is
 * false. A shared lock orders recording, reading and deletion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common
{
	/// <summary>
	/// Statistics of one account for the usage report, kept in the account's repository folder
	/// until they are deleted. The protocols' Telemetry classes add what they record.
	/// </summary>
	internal abstract class AccountTelemetry : IDisposable
	{
		private readonly object sync = new object();
		private readonly string path;
		private Dictionary<string, string>? statistics;

		protected AccountTelemetry(string accountRepositoryPath, DataStore dataStore)
		{
			this.path = Path.Combine(dataStore.Location, accountRepositoryPath, "Telemetry.json");
			try
			{
				// A missing or unreadable file leaves the map null, so nothing is reported until
				// the first recorded change, which overwrites the file.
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
			// Disabling after the delete keeps a later Record from writing the file again.
			this.Dispose();
		}

		public void Dispose()
		{
			this.Enabled = false;
		}

		protected void Record(Action<Dictionary<string, string>> change)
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

		/// <summary>
		/// Counts are stored as invariant-culture text, and a missing or non-numeric value counts
		/// as 0. So a missing key becomes "1" and "4" becomes "5".
		/// </summary>
		protected static void Increment(Dictionary<string, string> statistics, string key)
		{
			statistics.TryGetValue(key, out string? value);
			int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int count);
			statistics[key] = (count + 1).ToString(CultureInfo.InvariantCulture);
		}
	}
}
