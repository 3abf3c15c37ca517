using System.Text.Json.Serialization;

namespace RenriVel.IM;

/// <summary>
/// Serialized by name rather than by number, so renaming a member changes the JSON but reordering
/// members does not.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter<OnlineStatus>))]
public enum OnlineStatus
{
    Unknown,
    Offline,

    /// <summary>
    /// XMPP
    /// </summary>
    NotAuthorized,

    /// <summary>
    /// ICQ
    /// </summary>
    CallOut,

    /// <summary>
    /// Jabber/XMPP
    /// </summary>
    DoNotDisturb,

    /// <summary>
    /// Jabber/XMPP
    /// </summary>
    NotAvailable,
    Away,
    Online,

    /// <summary>
    /// Jabber/XMPP
    /// </summary>
    FreeForChat,
    Snooze
}
