using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenriVel.Storage.Backup;

namespace RenriVel.Utils;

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
    // arrays of POCO objects
    [JsonSerializable(typeof(List<ScreenDto>))]
    [JsonSerializable(typeof(List<NetworkAdapterDto>))]
    // arrays of primitive values
    [JsonSerializable(typeof(List<int>))]
    [JsonSerializable(typeof(List<string>))]
    private partial class TelemetryJsonSourceGenerationContext : JsonSerializerContext { }
}
