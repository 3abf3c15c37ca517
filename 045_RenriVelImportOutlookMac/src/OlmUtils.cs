/*
 * Static helpers that read values from an Outlook for Mac OLM export's XML using a forward-only
 * XmlReader that the caller passes in. Each list reader (addresses, attachments, recurrence,
 * categories) saves the name of the element the reader is on when called, then reads forward until
 * that element's end tag or the end of input. Callers must therefore place the reader on the
 * opening tag first. The scalar readers move forward one node and take its text, or return null,
 * false, 0 or DateTime.MinValue if there is none. Attachments are looked up as entries of the
 * ZipArchive that holds the export.
 */
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Schedule.Recurrence;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace RenriVel.Import.OutlookMac;

/// <summary>
/// Keeps no state of its own. All position state lives in the caller's XmlReader, which every
/// method moves forward, so the order of calls must follow the order of the XML.
/// </summary>
public static class OlmUtils
{
    /// <summary>
    /// Collects every emailAddress or contactEmailAddress element, matched without regard to case,
    /// found anywhere before the list's end tag. A missing name or address attribute becomes an
    /// empty string rather than null.
    /// </summary>
    public static MailAddressCollection ReadAddresses(XmlReader reader)
    {
        // This is the element the reader is on at entry, so its end tag marks where the list
        // stops.
        var listNode = reader.Name;
        var addresses = new MailAddressCollection();
        while (reader.Read())
        {
            if ((reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "emailAddress", StringComparison.OrdinalIgnoreCase)) || (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "contactEmailAddress", StringComparison.OrdinalIgnoreCase)))
            {
                var m = MailAddress.Create(reader.GetAttribute("OPFContactEmailAddressName") ?? string.Empty, reader.GetAttribute("OPFContactEmailAddressAddress") ?? string.Empty);
                addresses.Add(m);
            }
            else if ((reader.NodeType == XmlNodeType.EndElement) && (string.Equals(reader.Name, listNode, StringComparison.OrdinalIgnoreCase)))
            {
                break;
            }
        }

        return addresses;
    }

    /// <summary>
    /// Expects the reader on a start tag, and one Read moves it onto the text child. For an element
    /// with text x the result is "x". For an empty element the reader lands on the end tag and the
    /// result is null. The reader stays on the node it moved to, which the callers' end-tag checks
    /// depend on.
    /// </summary>
    public static string? ReadString(XmlReader reader)
    {
        _ = reader.Read();
        return reader.NodeType == XmlNodeType.Text ? reader.Value : null;
    }

    /// <summary>
    /// Only the exact text "1" counts as true. Values such as "true", " 1" or no text at all give
    /// false.
    /// </summary>
    public static bool ReadBool(XmlReader reader)
    {
        _ = reader.Read();
        return reader.NodeType == XmlNodeType.Text && reader.Value == "1";
    }

    /// <summary>
    /// Parsing with the invariant culture means "1.5" reads as 1.5 whatever the machine's locale
    /// is. Text that cannot be parsed, or no text, returns 0, which looks the same as a real zero.
    /// </summary>
    public static double ReadDouble(XmlReader reader)
    {
        _ = reader.Read();
        if (reader.NodeType == XmlNodeType.Text && double.TryParse(reader.Value, System.Globalization.CultureInfo.InvariantCulture, out var result))
        {
            return result;
        }

        return 0;
    }

    /// <summary>
    /// Accepts only the exact pattern with seconds and no zone or fraction. A value with a trailing
    /// zone marker or fractional seconds throws FormatException, which is swallowed, and the result
    /// is DateTime.MinValue.
    /// </summary>
    public static DateTime ReadDateTime(XmlReader reader)
    {
        _ = reader.Read();
        if (reader.NodeType == XmlNodeType.Text)
        {
            try
            {
                return DateTime.ParseExact(reader.Value, "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            { }
        }

        return DateTime.MinValue;
    }

    public static List<IAttachment> ReadAttachments(ZipArchive archive, XmlReader reader, string attachmentTagName)
    {
        var listNode = reader.Name;
        var list = new List<IAttachment>();

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, attachmentTagName, StringComparison.OrdinalIgnoreCase))
            {
                var type = reader.GetAttribute("OPFAttachmentContentType");
                var name = reader.GetAttribute("OPFAttachmentName");
                var url = reader.GetAttribute("OPFAttachmentURL");

                if (url != null && name != null && !url.StartsWith("file://"))
                {
                    // The URL must equal the entry's FullName exactly, with case counted. If
                    // several entries match, the first one is used.
                    var entry = archive.Entries.Where(e => e.FullName == url).FirstOrDefault();
                    if (entry != null)
                    {
                        // The entry stream is opened here and passed to the composer. ZipArchive
                        // entry streams can only be read while the archive is still open. The
                        // content type may be null.
                        var attachment = new AttachmentComposer(AttachmentType.Local, name, string.Empty, entry.Open(), null, type);
                        list.Add(attachment);
                    }
                }
            }
            else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(listNode, StringComparison.OrdinalIgnoreCase))
            {
                break;
            }
        }

        return list;
    }

    /// <summary>
    /// Fills the given rule in place from the child elements of the current recurrence element.
    /// OPFRecurrenceHasEndDate and OPFRecurrenceIsNumbered are recognised but their values are not
    /// read.
    /// </summary>
    public static void ReadRecurrence(IRecurrenceRule rule, XmlReader reader)
    {
        var recurrenceNode = reader.Name;
        // The no-end flag and the count are held here and applied only at the closing tag, because
        // they may appear in either order.
        var noEndDate = false;
        var occurenceCount = 0;

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element)
            {
                if (string.Equals(reader.Name, "OPFRecurrenceCopyEndDate", StringComparison.OrdinalIgnoreCase))
                {
                    // If the date is missing or badly formatted, DateTime.MinValue goes into Until
                    // and later into the duration.
                    rule.Until = ReadDateTime(reader);
                }
                else if (string.Equals(reader.Name, "OPFRecurrenceCopyStartDate", StringComparison.OrdinalIgnoreCase))
                {
                    rule.RecurrenceStart = ReadDateTime(reader);
                }
                else if (string.Equals(reader.Name, "OPFRecurrenceGetOccurenceCount", StringComparison.OrdinalIgnoreCase))
                {
                    // A count that is missing or not a number leaves the count at 0.
                    if (int.TryParse(ReadString(reader), out var cnt))
                    {
                        occurenceCount = cnt;
                    }
                }
                else if (string.Equals(reader.Name, "OPFRecurrenceHasEndDate", StringComparison.OrdinalIgnoreCase))
                {
                }
                else if (string.Equals(reader.Name, "OPFRecurrenceIsNoEnd", StringComparison.OrdinalIgnoreCase))
                {
                    noEndDate = ReadBool(reader);
                }
                else if (string.Equals(reader.Name, "OPFRecurrenceIsNumbered", StringComparison.OrdinalIgnoreCase))
                {
                }
                else if (string.Equals(reader.Name, "OPFRecurrencePattern", StringComparison.OrdinalIgnoreCase))
                {
                    // Walks the pattern's children until its end tag, ignoring any elements it
                    // does not recognise.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            if (string.Equals(reader.Name, "OPFRecurrencePatternDaysOfWeek", StringComparison.OrdinalIgnoreCase))
                            {
                                var days = new List<WeekDayNum>();
                                // Holds only Monday to Friday. The allDays branch adds Saturday
                                // and Sunday separately.
                                var all = new[] { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday };
                                while (reader.Read())
                                {
                                    if (reader.NodeType == XmlNodeType.Element)
                                    {
                                        // Because of the short-circuit, ReadBool runs only when
                                        // the name matches. After a false flag the reader is on a
                                        // text node with an empty Name, so the later branches do
                                        // not match and consume nothing more. Flags add up and are
                                        // not de-duplicated, so allDays plus monday lists Monday
                                        // twice.
                                        if (string.Equals(reader.Name, "allDays", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            foreach (var d in all)
                                            {
                                                days.Add(new WeekDayNum(0, d));
                                            }
                                            days.Add(new WeekDayNum(0, DayOfWeek.Saturday));
                                            days.Add(new WeekDayNum(0, DayOfWeek.Sunday));
                                        }
                                        else if (string.Equals(reader.Name, "friday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Friday));
                                        }
                                        else if (string.Equals(reader.Name, "monday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Monday));
                                        }
                                        else if (string.Equals(reader.Name, "saturday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Saturday));
                                        }
                                        else if (string.Equals(reader.Name, "sunday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Sunday));
                                        }
                                        else if (string.Equals(reader.Name, "thursday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Thursday));
                                        }
                                        else if (string.Equals(reader.Name, "tuesday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Tuesday));
                                        }
                                        else if (string.Equals(reader.Name, "wednesday", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Wednesday));
                                        }
                                        else if (string.Equals(reader.Name, "weekdays", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            foreach (var d in all)
                                            {
                                                days.Add(new WeekDayNum(0, d));
                                            }
                                        }
                                        else if (string.Equals(reader.Name, "weekenddays", StringComparison.OrdinalIgnoreCase) && ReadBool(reader))
                                        {
                                            days.Add(new WeekDayNum(0, DayOfWeek.Saturday));
                                            days.Add(new WeekDayNum(0, DayOfWeek.Sunday));
                                        }
                                    }

                                    // Checked on every node after the element handling, so the end
                                    // tag of the days-of-week block ends this loop.
                                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("OPFRecurrencePatternDaysOfWeek", StringComparison.OrdinalIgnoreCase))
                                    {
                                        break;
                                    }
                                }

                                // Replaces ByDay completely. It becomes an empty array when no
                                // flag was "1".
                                rule.ByDay = days.ToArray();
                            }
                            else if (string.Equals(reader.Name, "OPFRecurrencePatternDayOfMonth", StringComparison.OrdinalIgnoreCase))
                            {
                                if (int.TryParse(ReadString(reader), out var day))
                                {
                                    // Only a single day of the month is stored. A value that is
                                    // not a number leaves ByMonthDay unchanged.
                                    rule.ByMonthDay = new[] { day };
                                }
                            }
                            else if (string.Equals(reader.Name, "OPFRecurrencePatternMonth", StringComparison.OrdinalIgnoreCase))
                            {
                                if (int.TryParse(ReadString(reader), out var month))
                                {
                                    rule.ByMonth = new[] { month };
                                }
                            }
                            else if (string.Equals(reader.Name, "OPFRecurrencePatternInterval", StringComparison.OrdinalIgnoreCase))
                            {
                                if (int.TryParse(ReadString(reader), out var interval))
                                {
                                    rule.Interval = interval;
                                }
                            }
                            else if (string.Equals(reader.Name, "OPFRecurrencePatternType", StringComparison.OrdinalIgnoreCase))
                            {
                                var type = ReadString(reader);
                                // Only these four pattern strings set Frequency. Any other string,
                                // or a null from ReadString, leaves Frequency as it was.
                                switch (type)
                                {
                                    case "OPFRecurrencePatternWeekly":
                                        rule.Frequency = RecurrenceFrequency.Weekly;
                                        break;
                                    case "OPFRecurrencePatternDaily":
                                        rule.Frequency = RecurrenceFrequency.Daily;
                                        break;
                                    case "OPFRecurrencePatternAbsoluteMonthly":
                                        rule.Frequency = RecurrenceFrequency.Monthly;
                                        break;
                                    case "OPFRecurrencePatternAbsoluteYearly":
                                        rule.Frequency = RecurrenceFrequency.Yearly;
                                        break;
                                }
                            }
                        }

                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("OPFRecurrencePattern", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                    }
                }
            }

            // This check runs on every node, not only on elements, so it catches the recurrence
            // element's closing tag. Until and RecurrenceStart are already set either way.
            if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(recurrenceNode, StringComparison.OrdinalIgnoreCase))
            {
                // Unless OPFRecurrenceIsNoEnd was "1", the duration becomes Until minus
                // RecurrenceStart, and Count gets the stored count, which is 0 if none was read.
                // For example, a start of 09:00 and an end of 17:00 on the same day gives eight
                // hours. If the end date was missing, Until is MinValue and the span is negative.
                if (!noEndDate)
                {
                    rule.RecurrenceDuration = rule.Until - rule.RecurrenceStart;
                    rule.Count = occurenceCount;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Gathers the OPFCategoryCopyName of each category element up to the list's end tag. Null or
    /// empty names are skipped and duplicates are kept in document order.
    /// </summary>
    public static List<string> ReadCategories(XmlReader reader)
    {
        var node = reader.Name;
        var list = new List<string>();
        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "category", StringComparison.OrdinalIgnoreCase))
            {
                var name = reader.GetAttribute("OPFCategoryCopyName");
                if (!string.IsNullOrEmpty(name))
                {
                    list.Add(name);
                }
            }
            else if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(node, StringComparison.OrdinalIgnoreCase))
            {
                break;
            }
        }

        return list;
    }
}
