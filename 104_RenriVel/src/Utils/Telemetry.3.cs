/*
 * Declares the source-generated JSON serialization context for the telemetry types, and the
 * consent states a user can be in.
 */
using RenriVel.Accounts;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap;
using RenriVel.Settings;
using RenriVel.Storage.Backup;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json.Serialization;


namespace RenriVel.Utils
{
    internal partial class Telemetry : ILiveBackupCapable
    {
        [JsonSerializable(typeof(ScreenDto))]
        [JsonSerializable(typeof(Dictionary<string, string>))]
        [JsonSerializable(typeof(List<ScreenDto>))]
        [JsonSerializable(typeof(List<int>))]
        [JsonSerializable(typeof(List<string>))]
        private partial class TelemetryJsonSourceGenerationContext : JsonSerializerContext
        {
        }

        /// <summary>
        /// NotResponded is the zero value, so an unset UserConsent reads as not responded.
        /// </summary>
        public enum UserConsent
        {
            NotResponded,
            Allow,
            Forbid
        }
    }
}
