using System;

namespace RenriVel.Accounts.Mail;

/// <summary>
/// The templates used for new mails, replies and forwards of one sender address; Guid.Empty means
/// no template. Same as <see cref="SignaturePreset"/> without the position.
/// </summary>
public sealed record TemplatePreset(Guid New, Guid Reply, Guid Forward);
