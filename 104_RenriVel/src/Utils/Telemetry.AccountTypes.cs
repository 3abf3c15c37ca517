using RenriVel.Mail.Accounts;
using RenriVel.Storage.Backup;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace RenriVel.Utils;

/// <summary>
/// Telemetry class.
/// </summary>
internal partial class Telemetry : ILiveBackupCapable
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
    private partial class TelemetryJsonSourceGenerationContext : JsonSerializerContext;

}
