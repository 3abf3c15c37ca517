/*
 * Maps iCalendar property names to a default value type, to a property object, and to two flags
 * that describe how the value is laid out. Names are matched without regard to case.
 * GetDefaultValueType falls back to Text for any unlisted name, and Create falls back to a generic
 * XProperty. The class has no fields, so its four methods share no state and can be called in any
 * order. Each method is virtual, so a subclass can change one mapping without touching the others.
 */
using System;

namespace VObject
{
    /// <summary>
    /// The default property factory.
    /// </summary>
    public class CalendarPropertyFactory
    {
        /// <summary>
        /// Gets the default value type for a property.
        /// </summary>
        /// <param name="name">
        /// The name of the property to get the default value type for.
        /// </param>
        /// <returns>
        /// Returns the default value type of the given parameter.
        /// </returns>
        public virtual VObject.CalendarParameters.ValueType GetDefaultValueType(
            string name)
        {
            // Upper-casing with the invariant culture makes the match independent of case and of
            // the current culture, so "dtStart" and "DTSTART" both reach the DateTime branch. The
            // name must not be null, because ToUpperInvariant is called on it directly.
            switch (name.ToUpperInvariant())
            {
                // Scalar types of properties according to RFC 2445.
                case "CALSCALE": // Calendar properties
                case "METHOD":
                case "PRODID":
                case "VERSION":
                {
                    // The four calendar-level names all default to Text; these strings are taken
                    // as plain text, not as URIs or numbers.
                    return CalendarParameters.ValueType.Text;
                }
                case "ATTACH": // Descriptive component properties
                {
                    // ATTACH defaults to Uri, so an attachment is read as a reference unless
                    // something outside this method picks another type.
                    return CalendarParameters.ValueType.Uri;
                }
                // CATEGORIES reports a single type, Text, even though Create gives it the whole
                // value array; that one type applies to every item in the list.
                case "CATEGORIES":
                case "CLASS":
                case "COMMENT":
                case "DESCRIPTION":
                case "X-ALT-DESC":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "GEO":
                {
                    // GEO is structured (see IsStructuredValue), and both of its parts, latitude
                    // and longitude, share this one Float type.
                    return CalendarParameters.ValueType.Float;
                }
                case "LOCATION":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "PERCENT-COMPLETE":
                {
                    // PERCENT-COMPLETE and PRIORITY are the first of the Integer defaults; REPEAT
                    // and SEQUENCE below use the same type.
                    return CalendarParameters.ValueType.Integer;
                }
                case "PRIORITY":
                {
                    return CalendarParameters.ValueType.Integer;
                }
                case "RESOURCES":
                case "STATUS":
                case "SUMMARY":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "COMPLETED": // Date and time properties
                case "DTEND":
                case "DUE":
                case "DTSTART":
                {
                    // These default to DateTime, not Date, so a value that carries only a date
                    // needs an explicit type from elsewhere to be read as one.
                    return CalendarParameters.ValueType.DateTime;
                }
                case "DURATION":
                {
                    return CalendarParameters.ValueType.Duration;
                }
                case "FREEBUSY":
                {
                    // FREEBUSY defaults to Period, and IsMultiValued also lists it, so each entry
                    // in its list is read as a period.
                    return CalendarParameters.ValueType.Period;
                }
                case "TRANSP":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "TZID":
                case "TZNAME":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "TZOFFSETFROM":
                case "TZOFFSETTO":
                {
                    // Both offset names use UtcOffset, the type for the signed hour and minute
                    // offsets in time zone definitions.
                    return CalendarParameters.ValueType.UtcOffset;
                }
                case "TZURL":
                {
                    return CalendarParameters.ValueType.Uri;
                }
                case "ATTENDEE": // Relationship component properties
                {
                    // ATTENDEE and ORGANIZER share CalAddress, which keeps them apart from URL and
                    // TZURL even though all four hold addresses.
                    return CalendarParameters.ValueType.CalAddress;
                }
                case "CONTACT":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "ORGANIZER":
                {
                    return CalendarParameters.ValueType.CalAddress;
                }
                case "RECURRENCE-ID":
                {
                    return CalendarParameters.ValueType.DateTime;
                }
                case "RELATED-TO":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "URL":
                {
                    return CalendarParameters.ValueType.Uri;
                }
                case "UID":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "EXDATE": // Recurrence component properties
                case "RDATE":
                {
                    // EXDATE and RDATE default to DateTime, and IsMultiValued lists both, so each
                    // date in their lists uses this type.
                    return CalendarParameters.ValueType.DateTime;
                }
                case "RRULE":
                {
                    // RRULE is the only name mapped to Recur.
                    return CalendarParameters.ValueType.Recur;
                }
                case "ACTION": // Alarm component properties
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "REPEAT":
                {
                    return CalendarParameters.ValueType.Integer;
                }
                case "TRIGGER":
                {
                    // TRIGGER defaults to Duration, an offset relative to the event, rather than
                    // an absolute DateTime.
                    return CalendarParameters.ValueType.Duration;
                }
                case "CREATED": // Change management properties
                case "DTSTAMP":
                case "LAST-MODIFIED":
                {
                    return CalendarParameters.ValueType.DateTime;
                }
                case "SEQUENCE":
                {
                    return CalendarParameters.ValueType.Integer;
                }
                case "REQUEST-STATUS": // Miscellaneous component properties
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "XML": // Experimental iCal extension properties
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "X-MOZ-LASTACK": // Mozilla extension properties
                case "X-MOZ-SNOOZE-TIME":
                {
                    // These two names start with "X-" but still have their own type here, so they
                    // skip the Text fallback at the end.
                    return CalendarParameters.ValueType.DateTime;
                }
                case "X-APPLE-STRUCTURED-LOCATION": // Apple Calendar extensions
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "ACKNOWLEDGED": // Outlook extensions
                {
                    return CalendarParameters.ValueType.DateTime;
                }
                case "X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS": // Google Calendar extensions
                case "X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY":
                case "X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS":
                case "X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF":
                {
                    // The Google names get Boolean or Text here, but Create has no case for any of
                    // them, so they are built as XProperty objects.
                    return CalendarParameters.ValueType.Boolean;
                }
                case "X-GOOGLE-CALENDAR-COLOR-ID":
                {
                    return CalendarParameters.ValueType.Text;
                }
                case "X-GOOGLE-EXTPROP":
                {
                    return CalendarParameters.ValueType.Text;
                }
            }
            // Any name that matches no case falls through to Text. For example "X-FOO" gives Text,
            // and so does a name with a typo such as "DTSTRAT".
            return CalendarParameters.ValueType.Text;
        }

        /// <summary>
        /// Creates a property.
        /// </summary>
        /// <param name="name">
        /// The name of the property to create.
        /// </param>
        /// <param name="parameters">
        /// The parameter to use for the new property.
        /// </param>
        /// <param name="values">
        /// The values of the new property.
        /// </param>
        /// <returns>
        /// Returns a newly created property.
        /// </returns>
        public virtual VObject.Property Create(
            string name, 
            VObject.ParameterCollection parameters, 
            VObject.Value[] values)
        {
            // Most constructors below take a single Value, so this picks the first entry of the
            // array. With three values only values[0] is used. With an empty array the constructor
            // gets null. The array itself must not be null, because its Length is read here.
            Value value = (values.Length > 0 ? values[0] : null);

            // This uses the same invariant upper-casing as GetDefaultValueType, so both methods
            // accept the same spellings of a name.
            switch (name.ToUpperInvariant())
            {
                // Calendar properties.
                case "CALSCALE":
                {
                    // Single-valued branches like this one pass only the value picked above, so
                    // any extra values in the array do not reach the property.
                    return new CalendarProperties.CalScale(parameters, value);
                }
                case "METHOD":
                {
                    return new CalendarProperties.Method(parameters, value);
                }
                case "PRODID":
                {
                    return new CalendarProperties.ProdId(parameters, value);
                }
                case "VERSION":
                {
                    return new CalendarProperties.Version(parameters, value);
                }

                // Descriptive component properties.
                case "ATTACH":
                {
                    return new CalendarProperties.Attach(parameters, value);
                }
                case "CATEGORIES":
                    // CATEGORIES is one of the seven names that receive the whole array. The
                    // others are GEO, RESOURCES, FREEBUSY, EXDATE, RDATE and REQUEST-STATUS. Five
                    // of these are the non-"X-" names in IsMultiValued, and the other two are the
                    // names in IsStructuredValue.
                    return new CalendarProperties.Categories(parameters, values);
                case "CLASS":
                {
                    return new CalendarProperties.Class(parameters, value);
                }
                case "COMMENT":
                {
                    return new CalendarProperties.Comment(parameters, value);
                }
                case "DESCRIPTION":
                {
                    return new CalendarProperties.Description(parameters, value);
                }
                case "X-ALT-DESC":
                {
                    return new CalendarProperties.AlternateDescription(parameters, value);
                }
                case "GEO":
                {
                    // GEO gets the whole array, not the first value alone. Because it is
                    // structured, its parts come in as separate entries, and keeping only the
                    // first would lose the longitude.
                    return new CalendarProperties.Geo(parameters, values);
                }
                case "LOCATION":
                {
                    return new CalendarProperties.Location(parameters, value);
                }
                case "PERCENT-COMPLETE":
                {
                    return new CalendarProperties.PercentComplete(parameters, value);
                }
                case "PRIORITY":
                {
                    return new CalendarProperties.Priority(parameters, value);
                }
                case "RESOURCES":
                {
                    // RESOURCES, like CATEGORIES, is a list of text items and receives every
                    // value.
                    return new CalendarProperties.Resources(parameters, values);
                }
                case "STATUS":
                {
                    return new CalendarProperties.Status(parameters, value);
                }
                case "SUMMARY":
                {
                    return new CalendarProperties.Summary(parameters, value);
                }

                // Date and time properties.
                case "COMPLETED":
                {
                    return new CalendarProperties.Completed(parameters, value);
                }
                case "DTEND":
                {
                    return new CalendarProperties.DtEnd(parameters, value);
                }
                case "DUE":
                {
                    return new CalendarProperties.Due(parameters, value);
                }
                case "DTSTART":
                {
                    return new CalendarProperties.DtStart(parameters, value);
                }
                case "DURATION":
                {
                    return new CalendarProperties.Duration(parameters, value);
                }
                case "FREEBUSY":
                {
                    // FREEBUSY receives every period in the array, so one property can hold
                    // several busy intervals.
                    return new CalendarProperties.FreeBusy(parameters, values);
                }
                case "TRANSP":
                {
                    return new CalendarProperties.Transp(parameters, value);
                }
                case "TZID":
                {
                    return new CalendarProperties.TzId(parameters, value);
                }
                case "TZNAME":
                {
                    return new CalendarProperties.TzName(parameters, value);
                }
                case "TZOFFSETFROM":
                {
                    return new CalendarProperties.TzOffsetFrom(parameters, value);
                }
                case "TZOFFSETTO":
                {
                    return new CalendarProperties.TzOffsetTo(parameters, value);
                }
                case "TZURL":
                {
                    return new CalendarProperties.TzUrl(parameters, value);
                }

                // Relationship component properties.
                case "ATTENDEE":
                {
                    return new CalendarProperties.Attendee(parameters, value);
                }
                case "CONTACT":
                {
                    return new CalendarProperties.Contact(parameters, value);
                }
                case "ORGANIZER":
                {
                    return new CalendarProperties.Organizer(parameters, value);
                }
                case "RECURRENCE-ID":
                {
                    return new CalendarProperties.RecurrenceId(parameters, value);
                }
                case "RELATED-TO":
                {
                    return new CalendarProperties.RelatedTo(parameters, value);
                }
                case "URL":
                {
                    return new CalendarProperties.Url(parameters, value);
                }
                case "UID":
                {
                    return new CalendarProperties.Uid(parameters, value);
                }

                // Recurrence component properties.
                case "EXDATE":
                {
                    // EXDATE and RDATE receive the full list of dates, matching IsMultiValued,
                    // which reports both names as multi-valued.
                    return new CalendarProperties.ExDate(parameters, values);
                }
                case "RDATE":
                {
                    return new CalendarProperties.RDate(parameters, values);
                }
                case "RRULE":
                {
                    // RRULE gets a single Value. Its rule parts are not split into separate array
                    // entries, because IsStructuredValue does not list this name.
                    return new CalendarProperties.RRule(parameters, value);
                }

                // Alarm component properties.
                case "ACTION":
                {
                    return new CalendarProperties.Action(parameters, value);
                }
                case "REPEAT":
                {
                    return new CalendarProperties.Repeat(parameters, value);
                }
                case "TRIGGER":
                {
                    return new CalendarProperties.Trigger(parameters, value);
                }

                // Change management properties.
                case "CREATED":
                {
                    return new CalendarProperties.Created(parameters, value);
                }
                case "DTSTAMP":
                {
                    return new CalendarProperties.DtStamp(parameters, value);
                }
                case "LAST-MODIFIED":
                {
                    return new CalendarProperties.LastModified(parameters, value);
                }
                case "SEQUENCE":
                {
                    return new CalendarProperties.Sequence(parameters, value);
                }

                // Miscellaneous component properties.
                case "REQUEST-STATUS":
                {
                    // REQUEST-STATUS is the second structured name, so its parts arrive as
                    // separate values and all of them are passed on.
                    return new CalendarProperties.RequestStatus(parameters, values);
                }

                // Experimental iCal extension properties.
                case "XML":
                {
                    return new CalendarProperties.Xml(parameters, value);
                }

                // Mozilla extension properties.
                case "X-MOZ-LASTACK":
                {
                    // These two "X-" names have their own classes, so they are caught here and
                    // never reach the XProperty fallback. IsMultiValued still reports them as
                    // multi-valued because of their prefix.
                    return new CalendarProperties.XMozLastAck(parameters, value);
                }
                case "X-MOZ-SNOOZE-TIME":
                {
                    return new CalendarProperties.XMozSnoozeTime(parameters, value);
                }
                case "X-APPLE-STRUCTURED-LOCATION": // Apple Calendar extensions
                {
                    // This case also catches an "X-" name before the fallback. Like the Mozilla
                    // ones, it is built from the first value only.
                    return new CalendarProperties.XAppleStructuredLocation(parameters, value);
                }

                // Outlook extensions.
                case "ACKNOWLEDGED":
                {
                    // ACKNOWLEDGED needs no "X-" prefix to get its own class. Without this case it
                    // would fall through to XProperty.
                    return new CalendarProperties.Acknowledged(parameters, value);
                }
            }

            // Any unmatched name, such as "x-google-extprop" or a misspelled standard name,
            // becomes an XProperty. It keeps the name exactly as given rather than upper-cased,
            // and it receives the full values array instead of just the first value.
            return new VObject.Properties.XProperty(name, parameters, values);
        }

        /// <summary>
        /// Returns a flag if the given property name is
        /// structured as a semi-colon seperated value list.
        /// </summary>
        /// <param name="name">
        /// The name of the property to check.
        /// </param>
        /// <returns>
        /// Returns true if the property value consists of
        /// semi-colon seperated list of values, otherwise
        /// false is returned.
        /// </returns>
        public virtual bool IsStructuredValue(string name)
        {
            // Only GEO and REQUEST-STATUS count as structured, meaning their parts are separated
            // by semicolons. The comparison ignores case through ordinal rules. The static
            // string.Equals accepts a null name and returns false for it.
            return
                string.Equals(name, "GEO", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "REQUEST-STATUS", StringComparison.OrdinalIgnoreCase);
        }


        /// <summary>
        /// Returns a flag if the given property name is
        /// multi-valued.
        /// </summary>
        /// <param name="name">
        /// The name of the property to check.
        /// </param>
        /// <returns>
        /// Returns true if the property value consists of
        /// multiple values, otherwise false is returned.
        /// </returns>
        public virtual bool IsMultiValued(string name)
        {
            // Five named properties count as multi-valued, and so does any name starting with
            // "X-". For example, "X-GOOGLE-EXTPROP" and "x-custom" both return true, and so do
            // X-ALT-DESC and the X-MOZ names. A null name passes the Equals checks but reaches
            // StartsWith, which is called on the name itself.
            return
                string.Equals(name, "CATEGORIES", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "RESOURCES", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "FREEBUSY", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "EXDATE", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "RDATE", StringComparison.OrdinalIgnoreCase) ||
                name.StartsWith("X-", StringComparison.OrdinalIgnoreCase);
        }
    }
}
