using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan;

//Mail (14)
[JsonSerializable(typeof(Mail.Objects.Settings), TypeInfoPropertyName = "EmailSettings")]
[JsonSerializable(typeof(Mail.Objects.NewMessage))]
[JsonSerializable(typeof(Mail.Objects.MoveMessage))]
[JsonSerializable(typeof(Mail.Objects.Message))]
[JsonSerializable(typeof(Mail.Objects.MessageIdObject))]
[JsonSerializable(typeof(Mail.Objects.MessageIdsObject))]
[JsonSerializable(typeof(Mail.Objects.Rule))]
[JsonSerializable(typeof(Mail.Objects.RuleSort))]
[JsonSerializable(typeof(List<Mail.Objects.Diff>))]
[JsonSerializable(typeof(List<Mail.Objects.Message>))]
[JsonSerializable(typeof(List<Mail.Objects.MessageDetail>))]
[JsonSerializable(typeof(List<Mail.Objects.MessageDetailWithBody>))]
[JsonSerializable(typeof(List<Mail.Objects.Rule>))]
[JsonSerializable(typeof(List<Mail.Objects.UploadedAttachment>))]

//Contacts (6)
[JsonSerializable(typeof(Contacts.Objects.Contact))]
[JsonSerializable(typeof(Contacts.Objects.ContactChange))]
[JsonSerializable(typeof(Contacts.Objects.ContactChangeResponse))]
[JsonSerializable(typeof(Contacts.Objects.DirectoryContactDetail))]
[JsonSerializable(typeof(List<Contacts.Objects.ContactDiff>))]
[JsonSerializable(typeof(List<Contacts.Objects.Contact>))]

//Calendar (11)
[JsonSerializable(typeof(Calendar.Objects.AnswerInvitation))]
[JsonSerializable(typeof(Calendar.Objects.AppointmentDetail))]
[JsonSerializable(typeof(Calendar.Objects.Attachment), TypeInfoPropertyName = "CalendarAttachment")]
[JsonSerializable(typeof(Calendar.Objects.BulkDetailRequest))]
[JsonSerializable(typeof(Calendar.Objects.ChangeAppointmentResponse))]
[JsonSerializable(typeof(Calendar.Objects.DeleteAppointment))]
[JsonSerializable(typeof(Calendar.Objects.FreeBusy))]
[JsonSerializable(typeof(Calendar.Objects.ProposeNewTime))]
[JsonSerializable(typeof(List<Calendar.Objects.AppointmentDiff>))]
[JsonSerializable(typeof(List<Calendar.Objects.AppointmentDetail>))]
[JsonSerializable(typeof(List<Calendar.Objects.Attachment>), TypeInfoPropertyName = "ListCalendarAttachment")]

//Folder (26)
[JsonSerializable(typeof(Folder.Objects.Account))]
[JsonSerializable(typeof(Folder.Objects.Calendar))]
[JsonSerializable(typeof(Folder.Objects.ContactTag))]
[JsonSerializable(typeof(Folder.Objects.CreateCalendar))]
[JsonSerializable(typeof(Folder.Objects.CreateFolder))]
[JsonSerializable(typeof(Folder.Objects.DelegatedCalendar))]
[JsonSerializable(typeof(Folder.Objects.Folder))]
[JsonSerializable(typeof(Folder.Objects.GalSearch))]
[JsonSerializable(typeof(Folder.Objects.MoveFolder))]
[JsonSerializable(typeof(Folder.Objects.OpenCalendar))]
[JsonSerializable(typeof(Folder.Objects.OpenCalendarDeleteRequest))]
[JsonSerializable(typeof(Folder.Objects.OpenCalendarRequest))]
[JsonSerializable(typeof(Folder.Objects.Profile))]
[JsonSerializable(typeof(Folder.Objects.QuarantineDelete))]
[JsonSerializable(typeof(Folder.Objects.QuarantineRecover))]
[JsonSerializable(typeof(Folder.Objects.QuarantineSearch))]
[JsonSerializable(typeof(Folder.Objects.Settings))]
[JsonSerializable(typeof(Folder.Objects.SharedCalendars))]
[JsonSerializable(typeof(Folder.Objects.SharedCalendarsUpdate))]
[JsonSerializable(typeof(Folder.Objects.UpdateCalendar))]
[JsonSerializable(typeof(Folder.Objects.UpdateFolder))]
[JsonSerializable(typeof(Folder.Objects.RequestCalendarAccess))]
[JsonSerializable(typeof(List<Folder.Objects.ContactTag>))]
[JsonSerializable(typeof(List<Folder.Objects.DelegatedCalendar>))]
[JsonSerializable(typeof(List<Folder.Objects.GalSearch>))]
[JsonSerializable(typeof(List<Folder.Objects.OpenCalendarRequest>))]

//System (8)
[JsonSourceGenerationOptions(JsonSerializerDefaults.Web, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull)]
[JsonSerializable(typeof(Objects.Error))]
[JsonSerializable(typeof(Objects.RoomLink))]
[JsonSerializable(typeof(Objects.RefreshTokenResponse))]
[JsonSerializable(typeof(Objects.SenderList))]
[JsonSerializable(typeof(Objects.ServerSentEvent))]
[JsonSerializable(typeof(Objects.WebUrlResponse))]
[JsonSerializable(typeof(List<Objects.Autocomplete>))]
[JsonSerializable(typeof(List<Objects.BlackListEntry>))]
partial class RalroVanJsonSourceGenerationContext : JsonSerializerContext
{
}
