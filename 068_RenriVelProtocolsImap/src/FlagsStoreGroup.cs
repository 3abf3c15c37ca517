using RenriVel.Storage;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// The grouping key of a flag upload: items with equal flags and snooze state go out in one STORE.
/// </summary>
internal readonly record struct FlagsStoreGroup(MailFlags Flags, SnoozeReplyInfo? SnoozeReply);
