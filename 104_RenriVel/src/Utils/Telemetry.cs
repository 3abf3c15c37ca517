using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text.Json;
using Microsoft.Win32;
using RenriVel.Utils;
using RenriVel;
using File = System.IO.File;

namespace RenriVel.Utils
{
    partial class Telemetry : Storage.Backup.ILiveBackupCapable
    {
        [JsonSerializable(typeof(UsageAnalyticsDto))]
        [JsonSerializable(typeof(AccountStatsDto))]
        [JsonSerializable(typeof(AccountInfoDto))]
        [JsonSerializable(typeof(LimitedSyncDto))]
        [JsonSerializable(typeof(SigningEncryptionPresetDto))]
        [JsonSerializable(typeof(SystemStatisticsDto))]
        [JsonSerializable(typeof(ScreenDto))]
        [JsonSerializable(typeof(NetworkAdapterDto))]
        [JsonSerializable(typeof(Dictionary<string, string>))]
        [JsonSerializable(typeof(List<AccountInfoDto>))]
        [JsonSerializable(typeof(List<SigningEncryptionPresetDto>))]
        [JsonSerializable(typeof(List<ScreenDto>))]
        [JsonSerializable(typeof(List<NetworkAdapterDto>))]
        [JsonSerializable(typeof(List<int>))]
        [JsonSerializable(typeof(List<string>))]
        private partial class TelemetryJsonSourceGenerationContext : JsonSerializerContext
        {
        }
    }
}
