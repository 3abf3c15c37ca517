/*
 * Converts the scheduling model's classification, transparency and attendees into Microsoft Graph
 * event values for writing events to Graph. Each method is a static mapping with a fallback for
 * values it does not know.
 */
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using Microsoft.Graph.Models;
using Attendee = Microsoft.Graph.Models.Attendee;
using AttendeeType = Microsoft.Graph.Models.AttendeeType;

namespace RenriVel.Protocols.MSGraph;

internal static class ToMSGraphEventConversion
{
    public static Sensitivity ConvertSensitivity(ScheduleClass cls)
    {
        // Among custom classes only X-PERSONAL maps to Personal; any other custom class becomes
        // Normal.
        return cls.Class switch
        {
            StandardScheduleClass.Public => Sensitivity.Normal,
            StandardScheduleClass.Private => Sensitivity.Private,
            StandardScheduleClass.Confidential => Sensitivity.Confidential,
            _ => cls.CustomClass == "X-PERSONAL" ?
                Sensitivity.Personal : Sensitivity.Normal
        };
    }

    public static FreeBusyStatus ConvertBusyStatus(ScheduleTransparency transparency)
    {
        // Any unlisted transparency is sent as Busy.
        return transparency switch
        {
            ScheduleTransparency.Tentative => FreeBusyStatus.Tentative,
            ScheduleTransparency.Opaque => FreeBusyStatus.Busy,
            ScheduleTransparency.Transparent => FreeBusyStatus.Free,
            ScheduleTransparency.OutOfOffice => FreeBusyStatus.Oof,
            _ => FreeBusyStatus.Busy
        };
    }

    public static EmailAddress? NameAndUriToEmailAddress(string? name, Uri? uri)
    {
        if (uri == null)
        {
            return null;
        }

        // The literal urn:x-empty produces an email address that has a name but no Address.
        if (uri.OriginalString == "urn:x-empty")
        {
            return new EmailAddress { Name = name };
        }

        if (uri is { IsAbsoluteUri: true, Scheme: "mailto" })
        {
            return new EmailAddress
            {
                Name = name,
                Address = uri.OriginalString[7..]
            };
        }

        // Any other URI is passed through verbatim as the address.
        return new EmailAddress
        {
            Name = name,
            Address = uri.OriginalString
        };
    }

    internal static List<Attendee> ConvertAttendees(ICollection<Schedule.Attendee.Attendee> attendees)
    {
        List<Attendee> graphAttendees = [];

        foreach (Schedule.Attendee.Attendee attendee in attendees)
        {
            // Resources always map to Resource whatever their role. Roles other than optional or
            // required participant keep the Required default.
            AttendeeType type = AttendeeType.Required;
            if (attendee.Type.Type == StandardAttendeeType.Resource)
            {
                type = AttendeeType.Resource;
            }
            else
            {
                switch (attendee.Role.Role)
                {
                    case StandardAttendeeRole.OptionalParticipant:
                        type = AttendeeType.Optional;
                        break;
                    case StandardAttendeeRole.RequiredParticipant:
                        type = AttendeeType.Required;
                        break;
                }
            }

            // Part statuses without a Graph counterpart become None.
            ResponseType responseType = attendee.PartStatus.PartStatus switch
            {
                StandardAttendeePartStatus.Accepted => ResponseType.Accepted,
                StandardAttendeePartStatus.Declined => ResponseType.Declined,
                StandardAttendeePartStatus.Tentative => ResponseType.TentativelyAccepted,
                StandardAttendeePartStatus.NeedsAction => ResponseType.NotResponded,
                _ => ResponseType.None
            };

            // EmailAddress is null when the attendee has no address URI.
            Attendee graphAttendee = new Attendee
            {
                Type = type,
                Status = new ResponseStatus { Response = responseType },
                EmailAddress =
                    NameAndUriToEmailAddress(attendee.DisplayName, attendee.AttendeeAddress)
            };
            graphAttendees.Add(graphAttendee);
        }

        return graphAttendees;
    }
}
