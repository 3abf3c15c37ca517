using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters;

/// <summary>
/// 	A mail item with a custom sound.
/// </summary>
/// <param name="MailItem"> The mail item. </param>
/// <param name="Filename"> The sound filename. </param>
public record MailItemWithCustomSound(MailItem MailItem, string? Filename);
