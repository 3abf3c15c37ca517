/*
 * Translates Microsoft Graph event data (sensitivity, free/busy status, attendees, attachments and
 * response types) into the RenriVel schedule and attachment models. Each method is a stateless
 * mapping with a fallback default, so null or unrecognised Graph values never throw from the
 * switches but turn into a neutral value. ConvertAttendees relies on
 * ResponseTypeToAttendeePartStatus for each attendee's reply, and on FromMSGraphCommonConversion
 * for the address URI.
 */
using System.IO;
using System.Linq;
using RenriVel.Attachments;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using Microsoft.Graph.Models;
using Attendee = RenriVel.Schedule.Attendee.Attendee;
using AttendeeType = RenriVel.Schedule.Attendee.AttendeeType;

namespace RenriVel.Protocols.MSGraph;

internal static class FromMSGraphEventConversion
{
    /// <summary>
    /// Null and Normal both fall to Public, while Personal has no standard class and becomes the
    /// custom "X-PERSONAL" class.
    /// </summary>
    public static ScheduleClass ConvertSensitivity(Sensitivity? sensitivity)
    {
        return sensitivity switch
        {
            Microsoft.Graph.Models.Sensitivity.Personal => new ScheduleClass("X-PERSONAL"),
            Microsoft.Graph.Models.Sensitivity.Confidential => new ScheduleClass(StandardScheduleClass.Confidential),
            Microsoft.Graph.Models.Sensitivity.Private => new ScheduleClass(StandardScheduleClass.Private),
            _ => new ScheduleClass(StandardScheduleClass.Public)
        };
    }

    public static ScheduleTransparency ConvertBusyStatus(FreeBusyStatus? showAs)
    {
        // Out-of-office and working-elsewhere both collapse to OutOfOffice, so they cannot be told apart
        // afterwards; null or unknown yields None.
        return showAs switch
        {
            Microsoft.Graph.Models.FreeBusyStatus.Free => ScheduleTransparency.Transparent,
            Microsoft.Graph.Models.FreeBusyStatus.Tentative => ScheduleTransparency.Tentative,
            Microsoft.Graph.Models.FreeBusyStatus.Busy => ScheduleTransparency.Opaque,
            Microsoft.Graph.Models.FreeBusyStatus.Oof => ScheduleTransparency.OutOfOffice,
            Microsoft.Graph.Models.FreeBusyStatus.WorkingElsewhere => ScheduleTransparency.OutOfOffice,
            _ => ScheduleTransparency.None
        };
    }

    /// <summary>
    /// A null input gives an empty list rather than null.
    /// </summary>
    public static List<Attendee> ConvertAttendees(IEnumerable<Microsoft.Graph.Models.Attendee?>? graphAttendees)
    {
        var attendees = new List<Attendee>();

        if (graphAttendees is null)
        {
            return attendees;
        }

        foreach (var graphAttendee in graphAttendees)
        {
            // Type and role are both derived from the single Graph Type value. Resource gives a
            // Resource type with the Required role, Optional gives Individual with Optional, and
            // Required or null gives Individual with Required.
            var type = graphAttendee.Type == Microsoft.Graph.Models.AttendeeType.Resource
                ? new AttendeeType(StandardAttendeeType.Resource)
                : new AttendeeType(StandardAttendeeType.Individual);

            var role = graphAttendee.Type == Microsoft.Graph.Models.AttendeeType.Optional
                ? new AttendeeRole(StandardAttendeeRole.OptionalParticipant)
                : new AttendeeRole(StandardAttendeeRole.RequiredParticipant);

            // A missing Status or Response reaches the mapper as null and becomes None.
            var partStatus = ResponseTypeToAttendeePartStatus(graphAttendee.Status?.Response);

            // A missing display name becomes an empty string.
            var attendee = new Attendee(
                graphAttendee.EmailAddress?.Name ?? string.Empty,
                FromMSGraphCommonConversion.EmailAddressToUri(graphAttendee.EmailAddress),
                type,
                role,
                new AttendeePartStatus(partStatus),
                true,
                [],
                [],
                null,
                int.MinValue,
                graphAttendee.Status?.Time?.UtcDateTime ?? DateTime.MinValue);

            attendees.Add(attendee);
        }

        return attendees;
    }

    /// <summary>
    /// Despite the nullable return type, this iterator yields an empty sequence for a null list.
    /// Because it is lazy, the list is read only when the result is enumerated, and each
    /// enumeration builds new streams.
    /// </summary>
    public static IEnumerable<IAttachment>? ConvertAttachments(List<Attachment>? attachments)
    {
        if (attachments is null)
        {
            yield break;
        }

        // Only file attachments carry inline bytes; other Graph attachment kinds are skipped.
        var fileAttachments = attachments.OfType<FileAttachment>();
        foreach (var fileAttachment in fileAttachments)
        {
            yield return new AttachmentComposer(
                RenriVel.Attachments.AttachmentType.Local,
                fileAttachment.Name ?? string.Empty,
                fileAttachment.Id,
                fileAttachment.ContentBytes is not null ? new MemoryStream(fileAttachment.ContentBytes) : Stream.Null,
                null,
                fileAttachment.ContentType);
        }
    }

    /// <summary>
    /// Organizer and null have no explicit case and map to None, and NotResponded becomes
    /// NeedsAction.
    /// </summary>
    internal static StandardAttendeePartStatus ResponseTypeToAttendeePartStatus(ResponseType? responseType)
    {
        return responseType switch
        {
            Microsoft.Graph.Models.ResponseType.None => StandardAttendeePartStatus.None,
            Microsoft.Graph.Models.ResponseType.Accepted => StandardAttendeePartStatus.Accepted,
            Microsoft.Graph.Models.ResponseType.Declined => StandardAttendeePartStatus.Declined,
            Microsoft.Graph.Models.ResponseType.TentativelyAccepted => StandardAttendeePartStatus.Tentative,
            Microsoft.Graph.Models.ResponseType.NotResponded => StandardAttendeePartStatus.NeedsAction,
            _ => StandardAttendeePartStatus.None,
        };
    }
}
