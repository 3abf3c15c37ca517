using System;

namespace RenriVel.Accounts.Mail;

/// <summary>
/// The signature snippets put into new mails, replies and forwards of one sender address, and
/// where the signature goes; Guid.Empty means no signature.
/// </summary>
public sealed record SignaturePreset(Guid New, Guid Reply, Guid Forward, SignaturePosition Position = default);
