/*
 * Maps iCalendar property names, matched case-insensitively through ToUpperInvariant, to a default
 * value type and to a concrete Property object built from already parsed parameters and values.
 * GetDefaultValueType and Create use parallel switch tables with the same section grouping.
 * IsStructuredValue and IsMultiValued report whether a property's values form parts of one value
 * or a comma-joined list. Names missing from a table fall back to Text for the value type and to
 * XProperty for the object, so neither method throws for an unrecognised non-null name. Every
 * method is virtual, so a subclass can add or replace names and keep the rest of the table.
 */
using System;

using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Properties;

using Action = RenriVel.VObject.CalendarProperties.Action;
using TimeZone = RenriVel.VObject.CalendarComponents.TimeZone;
using TzId = RenriVel.VObject.CalendarProperties.TzId;
using ValueType = RenriVel.VObject.CalendarParameters.ValueType;
using Version = RenriVel.VObject.CalendarProperties.Version;
using FreeBusy = RenriVel.VObject.CalendarProperties.FreeBusy;

namespace RenriVel.VObject;

/// <summary>
///   A class to provide IProperty implementations for calendaring properties
/// </summary>
public class CalendarPropertyFactory
{
    /// <summary>
    ///   Returns the default value type for a given property name
    /// </summary>
    /// <param name = "name"></param>
    /// <returns></returns>
    public virtual ValueType GetDefaultValueType(string name)
    {
        // A null name throws here before any case is tried, and upper-casing lets 'dtstart' and
        // 'DTSTART' reach the same case.
        switch (name.ToUpperInvariant())
        {
            // 3.7 Calendar Components
            // ---------------------------------------------
            // 3.7.1
            case "CALSCALE":
                // These calendar-level names return the same Text that the default branch gives,
                // so removing them would not change any result.
                return ValueType.Text;
            case "METHOD":
                return ValueType.Text;
            case "PRODID":
                return ValueType.Text;
            case "VERSION":
                return ValueType.Text;

            // 3.8 Descriptive Properties
            // ---------------------------------------------
            // 3.8.1
            case "ATTACH":
                // ATTACH is the only descriptive property here that defaults to Uri.
                return ValueType.Uri;
            case "CATEGORIES":
                return ValueType.Text;
            case "CLASS":
                return ValueType.Text;
            case "COMMENT":
                return ValueType.Text;
            case "DESCRIPTION":
                return ValueType.Text;
            case "X-ALT-DESC":
                return ValueType.Text;
            case "GEO":
                // GEO is typed Float and is also one of the two names IsStructuredValue reports,
                // which matches Create passing it the whole values array.
                return ValueType.Float;
            case "LOCATION":
                return ValueType.Text;
            case "PERCENT-COMPLETE":
                // PERCENT-COMPLETE and PRIORITY are the integer-typed descriptive properties.
                return ValueType.Integer;
            case "PRIORITY":
                return ValueType.Integer;
            case "RESOURCES":
                return ValueType.Text;
            case "STATUS":
                return ValueType.Text;
            case "SUMMARY":
                return ValueType.Text;

            // 3.8.2 Date and Time Properties
            // ---------------------------------------------
            // 3.8.2.1
            case "COMPLETED":
                // COMPLETED, DTEND, DUE and DTSTART all default to DateTime, and Create builds the
                // last three with a null time zone.
                return ValueType.DateTime;
            case "DTEND":
                return ValueType.DateTime;
            case "DUE":
                return ValueType.DateTime;
            case "DTSTART":
                return ValueType.DateTime;
            // 3.8.2.3
            case "DURATION":
                // DURATION and TRIGGER both default to Duration, even though TRIGGER is grouped
                // with the alarm properties.
                return ValueType.Duration;
            // 3.8.2.6
            case "FREEBUSY":
                // FREEBUSY defaults to Period and is also listed in IsMultiValued, so one line can
                // carry several comma-separated periods.
                return ValueType.Period;
            // 3.8.2.7
            case "TRANSP":
                return ValueType.Text;

            // 3.8.3 Time Zone Properties
            // ---------------------------------------------
            // 3.8.3.1
            case "TZID":
                return ValueType.Text;
            // 3.8.3.2
            case "TZNAME":
                return ValueType.Text;
            // 3.8.3.3
            case "TZOFFSETFROM":
                // Both offset properties use UtcOffset, while the other time zone properties here
                // are Text or Uri.
                return ValueType.UtcOffset;
            // 3.8.3.4
            case "TZOFFSETTO":
                return ValueType.UtcOffset;
            // 3.8.3.5
            case "TZURL":
                return ValueType.Uri;
            // 3.8.4 Relationship Properties
            // ---------------------------------------------
            // 3.8.4.1
            case "ATTENDEE":
                // ATTENDEE and ORGANIZER are the only names that default to CalAddress.
                return ValueType.CalAddress;
            // 3.8.4.2
            case "CONTACT":
                return ValueType.Text;
            // 3.8.4.3
            case "ORGANIZER":
                return ValueType.CalAddress;
            // 3.8.4.4
            case "RECURRENCE-ID":
                // RECURRENCE-ID defaults to DateTime, the same as DTSTART.
                return ValueType.DateTime;
            // 3.8.4.5
            case "RELATED-TO":
                return ValueType.Text;
            // 3.8.4.6
            case "URL":
                return ValueType.Uri;
            // 3.8.4.7
            case "UID":
                return ValueType.Text;

            // 3.8.5 Recurrence Properties
            // ---------------------------------------------
            // 3.8.5.1
            case "EXDATE":
                // EXDATE and RDATE default to DateTime and are multi-valued, so each line may list
                // several instants.
                return ValueType.DateTime;
            // 3.8.5.2
            case "RDATE":
                return ValueType.DateTime;
            // 3.8.5.3
            // 3.3.10 - See RRULE for Recurrence ("recur")
            case "RRULE":
                // RRULE is the only name mapped to Recur.
                return ValueType.Recur;

            // 3.8.6 Alarm Component Properties
            // ---------------------------------------------
            // 3.8.6.1
            case "ACTION":
                return ValueType.Text;
            // 3.8.6.2
            case "REPEAT":
                // REPEAT holds a count, so it is typed Integer.
                return ValueType.Integer;
            // 3.8.6.3
            case "TRIGGER":
                return ValueType.Duration;

            // 3.8.7 Change Management Component Properties
            // ---------------------------------------------
            // 3.8.7.1
            case "CREATED":
                return ValueType.DateTime;
            // 3.8.7.2
            case "DTSTAMP":
                return ValueType.DateTime;
            // 3.8.7.3
            case "LAST-MODIFIED":
                return ValueType.DateTime;
            // 3.8.7.4
            case "SEQUENCE":
                // SEQUENCE is the integer among the change-management properties, and the other
                // three are DateTime.
                return ValueType.Integer;

            // 3.8.8.3 Miscellaneous Component Properties
            // ---------------------------------------------
            // 3.8.8.3
            case "REQUEST-STATUS":
                // REQUEST-STATUS is Text here, although IsStructuredValue lists it and Create
                // builds it from every value.
                return ValueType.Text;

            // XML maps to Text here and to the Xml property class in Create.
            case "XML":
                return ValueType.Text;

            // Mozilla Alarm Properties
            // ---------------------------------------------
            case "X-MOZ-LASTACK":
                // These vendor extension names get explicit types; without a case here they would
                // fall to Text like any other unknown name.
                return ValueType.DateTime;
            case "X-MOZ-SNOOZE-TIME":
                return ValueType.DateTime;
            case "X-APPLE-STRUCTURED-LOCATION":
                return ValueType.Text;
            // ACKNOWLEDGED has no X- prefix, so unlike the vendor names around it, IsMultiValued
            // returns false for it.
            case "ACKNOWLEDGED":
                return ValueType.DateTime;
            case "X-RENRIVEL-ONLINE-MEETING":
                return ValueType.Uri;

            // IceWarp
            case "X-ICEWARP-MEETING":
                return ValueType.Text;
            case "X-ICEWARP-MEETING-URL":
                return ValueType.Uri;
            case "X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD":
                // The automatic-forward name is typed Integer, not Boolean.
                return ValueType.Integer;

            // Google
            case "X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS":
                // These four names are the only Boolean defaults in the table, and Create has no
                // case for them, so they are built as XProperty.
                return ValueType.Boolean;
            case "X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY":
                return ValueType.Boolean;
            case "X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS":
                return ValueType.Boolean;
            case "X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF":
                return ValueType.Boolean;
            case "X-GOOGLE-CALENDAR-COLOR-ID":
                return ValueType.Text;
            case "X-GOOGLE-EXTPROP":
                return ValueType.Text;

            // A name that matches no case, such as an unlisted X- extension, gets Text.
            default:
                return ValueType.Text;
        }
    }

    /// <summary>
    ///   Returns IProperties based on their given name
    /// </summary>
    /// <param name = "name"></param>
    /// <param name = "parameters"></param>
    /// <param name = "values"></param>
    /// <returns></returns>
    public virtual Property Create(string name, ParameterCollection parameters, Value[] values)
    {
        // Single-valued properties receive only the first value. An empty array yields null rather
        // than an exception, and values past the first are never passed to them; for example,
        // SUMMARY with three values gets only values[0]. A null values array throws here.
        Value value = values.Length > 0 ? values[0] : null;
        // Upper-casing makes the match case-insensitive, and a null name throws at this point.
        switch (name.ToUpperInvariant())
        {
            // 3.7 Calendar Components
            // ---------------------------------------------
            // 3.7.1
            case "CALSCALE":
                return new CalScale(parameters, value);
            // 3.7.2
            case "METHOD":
                return new Method(parameters, value);
            // 3.7.3
            case "PRODID":
                return new ProdId(parameters, value);
            // 3.7.4
            case "VERSION":
                return new Version(parameters, value);

            // 3.8 Descriptive Properties
            // ---------------------------------------------
            // 3.8.1.1
            case "ATTACH":
                return new Attach(parameters, value);
            // 3.8.1.2
            case "CATEGORIES":
                // CATEGORIES receives the whole values array, matching its entry in IsMultiValued;
                // the namespace qualification selects the CalendarProperties type.
                return new CalendarProperties.Categories(parameters, values);
            // 3.8.1.3
            case "CLASS":
                return new Class(parameters, value);
            // 3.8.1.4
            case "COMMENT":
                return new Comment(parameters, value);
            // 3.8.1.5
            case "DESCRIPTION":
                return new Description(parameters, value);
            // 3.8.1.5
            case "X-ALT-DESC":
                // X-ALT-DESC has its own class and gets a single value, matching its exclusion
                // from the X- rule in IsMultiValued.
                return new AlternateDescription(parameters, value);
            // 3.8.1.6
            case "GEO":
                // GEO is passed every value, consistent with IsStructuredValue listing it.
                return new Geo(parameters, values);
            // 3.8.1.7
            case "LOCATION":
                return new Location(parameters, value);
            // 3.8.1.8
            case "PERCENT-COMPLETE":
                return new PercentComplete(parameters, value);
            // 3.8.1.9
            case "PRIORITY":
                return new Priority(parameters, value);
            // 3.8.1.10
            case "RESOURCES":
                // RESOURCES, like CATEGORIES, is multi-valued and receives all values.
                return new CalendarProperties.Resources(parameters, values);
            // 3.8.1.11
            case "STATUS":
                return new Status(parameters, value);
            // 3.8.1.12
            case "SUMMARY":
                return new Summary(parameters, value);

            // 3.8.2 Date and Time Properties
            // ---------------------------------------------
            // 3.8.2.1
            case "COMPLETED":
                return new Completed(parameters, value);
            // 3.8.2.2
            case "DTEND":
                // DTEND, DUE, DTSTART and RECURRENCE-ID receive a typed null time zone. The cast
                // fixes the null to the TimeZone parameter type, and no time zone component is
                // looked up here.
                return new DtEnd(parameters, (CalendarComponents.TimeZone)null, value);
            // 3.8.2.3
            case "DUE":
                return new Due(parameters, (CalendarComponents.TimeZone)null, value);
            // 3.8.2.4
            case "DTSTART":
                return new DtStart(parameters, (CalendarComponents.TimeZone)null, value);
            // 3.8.2.5
            case "DURATION":
                return new Duration(parameters, value);
            // 3.8.2.6
            case "FREEBUSY":
                // The FreeBusy alias at the top fixes which FreeBusy type is built, and it
                // receives all values as a multi-valued property.
                return new FreeBusy(parameters, values);
            // 3.8.2.7
            case "TRANSP":
                return new Transp(parameters, value);

            // 3.8.3 Time Zone Properties
            // ---------------------------------------------
            // 3.8.3.1
            case "TZID":
                // The TzId alias above binds this to the CalendarProperties type rather than any
                // parameter type of the same name.
                return new TzId(parameters, value);
            // 3.8.3.2
            case "TZNAME":
                return new TzName(parameters, value);
            // 3.8.3.3
            case "TZOFFSETFROM":
                return new TzOffsetFrom(parameters, value);
            // 3.8.3.4
            case "TZOFFSETTO":
                return new TzOffsetTo(parameters, value);
            // 3.8.3.5
            case "TZURL":
                return new TzUrl(parameters, value);

            // 3.8.4 Relationship Properties
            // ---------------------------------------------
            // 3.8.4.1
            case "ATTENDEE":
                // ATTENDEE and ORGANIZER receive only the first value, even though their default
                // type is CalAddress.
                return new Attendee(parameters, value);
            // 3.8.4.2
            case "CONTACT":
                return new CalendarProperties.Contact(parameters, value);
            // 3.8.4.3
            case "ORGANIZER":
                return new Organizer(parameters, value);
            // 3.8.4.4
            case "RECURRENCE-ID":
                return new RecurrenceId(parameters, (CalendarComponents.TimeZone)null, value);
            // 3.8.4.5
            case "RELATED-TO":
                return new RelatedTo(parameters, value);
            // 3.8.4.6
            case "URL":
                return new Url(parameters, value);
            // 3.8.4.7
            case "UID":
                return new Uid(parameters, value);

            // 3.8.5 Recurrence Properties
            // ---------------------------------------------
            // 3.8.5.1
            case "EXDATE":
                // EXDATE and RDATE take all values so that several dates on one line stay together
                // in one property.
                return new ExDate(parameters, values);
            // 3.8.5.2
            case "RDATE":
                return new RDate(parameters, values);
            // 3.8.5.3
            // 3.3.10 - See RRULE for Recurrence ("recur")
            case "RRULE":
                // RRULE gets a single value even though a recurrence rule contains several parts.
                return new RRule(parameters, value);

            // 3.8.6 Alarm Component Properties
            // ---------------------------------------------
            // 3.8.6.1
            case "ACTION":
                // Action is aliased to the CalendarProperties type, so it does not bind to
                // System.Action, which is also in scope through using System.
                return new Action(parameters, value);
            // 3.8.6.2
            case "REPEAT":
                return new Repeat(parameters, value);
            // 3.8.6.3
            case "TRIGGER":
                return new Trigger(parameters, value);

            // 3.8.7 Change Management Component Properties
            // ---------------------------------------------
            // 3.8.7.1
            case "CREATED":
                return new Created(parameters, value);
            // 3.8.7.2
            case "DTSTAMP":
                return new DtStamp(parameters, value);
            // 3.8.7.3
            case "LAST-MODIFIED":
                return new LastModified(parameters, value);
            // 3.8.7.4
            case "SEQUENCE":
                return new Sequence(parameters, value);

            // 3.8.8.3 Miscellaneous Component Properties
            // ---------------------------------------------
            // 3.8.8.3
            case "REQUEST-STATUS":
                // REQUEST-STATUS is structured and receives every value.
                return new RequestStatus(parameters, values);

            case "XML":
                return new Xml(parameters, value);

            // Mozilla Alarm Properties
            // ---------------------------------------------
            case "X-MOZ-LASTACK":
                // Each vendor extension below has a dedicated class here, unlike the Boolean-typed
                // names from GetDefaultValueType.
                return new XMozLastAck(parameters, value);
            case "X-MOZ-SNOOZE-TIME":
                return new XMozSnoozeTime(parameters, value);
            case "X-APPLE-STRUCTURED-LOCATION":
                return new XAppleStructuredLocation(parameters, value);
            case "ACKNOWLEDGED":
                return new Acknowledged(parameters, value);
            case "X-RENRIVEL-ONLINE-MEETING":
                return new XRenriVelOnlineMeeting(parameters, value);

            // IceWarp calendaring extensions
            // ---------------------------------------------
            case "X-ICEWARP-MEETING":
                return new XIceWarpMeeting(parameters, value);
            case "X-ICEWARP-MEETING-URL":
                return new XIceWarpMeetingUrl(parameters, value);
            case "X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD":
                return new XIceWarpAttendeeAutomaticForward(parameters, value);

            // Unmatched names, including the four Boolean-typed names, become an XProperty that
            // keeps the caller's original spelling and all values.
            default:
                return new XProperty(name, parameters, values);
        }
    }

    /// <summary>
    ///   Returns true if IProperty is a structured value
    /// </summary>
    /// <param name = "name"></param>
    /// <returns></returns>
    public virtual bool IsStructuredValue(string name)
    {
        // Only GEO and REQUEST-STATUS are structured. The comparison ignores case, and unlike
        // Create, a null name returns false instead of throwing.
        return
            string.Equals(name, "GEO", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, "REQUEST-STATUS", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    ///   Returns true if IProperty's values should be combined with a comma
    /// </summary>
    /// <param name = "name"></param>
    /// <returns></returns>
    public virtual bool IsMultiValued(string name)
    {
        // The five standard list properties and every X- name except X-ALT-DESC are multi-valued.
        // For example, 'x-foo' gives true, while 'X-Alt-Desc' and 'DESCRIPTION' give false. A null
        // name gets past the static Equals checks but throws at StartsWith.
        return
            string.Equals(name, "CATEGORIES", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, "RESOURCES", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, "FREEBUSY", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, "EXDATE", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, "RDATE", StringComparison.OrdinalIgnoreCase) ||
            (name.StartsWith("X-", StringComparison.OrdinalIgnoreCase) && !name.Equals("X-ALT-DESC", StringComparison.OrdinalIgnoreCase));
    }
}
