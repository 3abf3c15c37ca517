using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Each value is a single bit, so types combine. The JSON form uses member names, comma-separated
/// when combined.
/// </summary>
[Flags, JsonConverter(typeof(JsonStringEnumConverter<AccountType>))]
public enum AccountType
{
    None = 0,
    Mail = 1 << 1,
    Contact = 1 << 2,
    Calendar = 1 << 3,
    Archive = 1 << 4,
    Note = 1 << 5,
    Chat = 1 << 16,
    Category = 1 << 17,
    Search = 1 << 18,
    CloudStorage = 1 << 19,
    OnlineMeeting = 1 << 20,
    Rules = 1 << 21,
    Sync = 1 << 22,
    // An Exchange account (counted by the licence's account count restriction).
    Exchange = 1 << 23,
    // The "Local Folders" account.
    Local = 1 << 24,
    // An Exchange ActiveSync (AirSync) account.
    ExchangeActiveSync = 1 << 25,
    // A mail account without a folder tree of its own: its folders are shown in the shared tree.
    SharesFolders = 1 << 26
}
