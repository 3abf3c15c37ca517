using RenriVel.Mail;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// The stored form of a mail notification action: its Name and payload. Written with the
/// properties of the actual type; read back by name (MailNotificationActionDataJsonConverter).
/// </summary>
[JsonDerivedType(typeof(SimpleMailNotificationAction.DTO))]
[JsonDerivedType(typeof(MoveToSpamMailNotificationAction.DTO))]
[JsonDerivedType(typeof(SnoozeMailNotificationAction.DTO))]
[JsonDerivedType(typeof(TagMailNotificationAction.DTO))]
[JsonDerivedType(typeof(AddNoteMailNotificationAction.DTO))]
[JsonDerivedType(typeof(FolderMailNotificationAction.DTO))]
[JsonDerivedType(typeof(CustomMailNotificationAction.DTO))]
public interface IMailNotificationActionDTO : IMailNotificationActionData
{
	new string Name { get; }
}
