using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications;

/// <summary>
/// System.Text.Json source-generated metadata of the stored mail notification actions.
/// </summary>
[JsonSerializable(typeof(object))]
[JsonSerializable(typeof(IReadOnlyList<object>))]
[JsonSerializable(typeof(IMailNotificationActionDTO))]
[JsonSerializable(typeof(IReadOnlyList<IMailNotificationActionDTO>))]
[JsonSerializable(typeof(MoveToSpamMailNotificationAction.DTO), TypeInfoPropertyName = "MoveToSpamMailNotificationAction_DTO")]
[JsonSerializable(typeof(MoveToSpamMailNotificationAction.DataDTO), TypeInfoPropertyName = "MoveToSpamMailNotificationAction_DataDTO")]
[JsonSerializable(typeof(SnoozeMailNotificationAction.DTO), TypeInfoPropertyName = "SnoozeMailNotificationAction_DTO")]
[JsonSerializable(typeof(SnoozeMailNotificationAction.DataDTO), TypeInfoPropertyName = "SnoozeMailNotificationAction_DataDTO")]
[JsonSerializable(typeof(TagMailNotificationAction.DTO), TypeInfoPropertyName = "TagMailNotificationAction_DTO")]
[JsonSerializable(typeof(TagMailNotificationAction.DataDTO), TypeInfoPropertyName = "TagMailNotificationAction_DataDTO")]
[JsonSerializable(typeof(AddNoteMailNotificationAction.DTO), TypeInfoPropertyName = "AddNoteMailNotificationAction_DTO")]
[JsonSerializable(typeof(AddNoteMailNotificationAction.DataDTO), TypeInfoPropertyName = "AddNoteMailNotificationAction_DataDTO")]
[JsonSerializable(typeof(FolderMailNotificationAction.DTO), TypeInfoPropertyName = "FolderMailNotificationAction_DTO")]
[JsonSerializable(typeof(FolderMailNotificationAction.DataDTO), TypeInfoPropertyName = "FolderMailNotificationAction_DataDTO")]
[JsonSerializable(typeof(CustomMailNotificationAction.DataDTO), TypeInfoPropertyName = "CustomMailNotificationAction_DataDTO")]
internal partial class MailNotificationJsonSourceGenerationContext : JsonSerializerContext
{
}
