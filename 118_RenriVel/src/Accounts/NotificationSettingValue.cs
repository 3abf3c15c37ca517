using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Serialized as the member name, so renaming a member changes stored JSON.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<NotificationSettingValue>))]
public enum NotificationSettingValue
{
    Unknown,

    /// <summary>
    /// Notifications will be shown even they are disabled locally
    /// </summary>
    Force,

    /// <summary>
    /// Do not show notification
    /// </summary>
    Never
}
