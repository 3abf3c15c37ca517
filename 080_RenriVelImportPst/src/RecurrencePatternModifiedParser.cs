/*
 * Reads the blob sequentially with a single cursor, idx, which each reader advances by exactly the
 * bytes it consumes; RecurrencePatternParser.Parse supplies the position where the base pattern
 * ends. The exceptions are read in two passes. The first pass builds one RecurrencePatternModified
 * per ExceptionInfo with ANSI texts, and the second reads the extended blocks in the same order
 * and overwrites subject and location with their Unicode forms. A skip of the wrong size shifts
 * every later field, so the order of reads must follow the layout exactly. BitConverter reads
 * integers in the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using RenriVel.Logging;

namespace RenriVel.Import.Pst;

/// <summary>
/// Parses an appointment recurrence blob (AppointmentRecurrencePattern, [MS-OXOCAL] 2.2.1.44.2):
/// the recurrence pattern followed by the changed occurrences (ExceptionInfo) and their extended
/// data (ExtendedException) with the Unicode subject and location.
/// </summary>
public static class RecurrencePatternModifiedParser
{
    /// <summary>
    /// Subject and location are the only overrides that also appear in the extended data, so they
    /// get named flags; the other bits are tested with literals.
    /// </summary>
    private const short SubjectFlag = 0x0001;
    private const short LocationFlag = 0x0010;

    /// <summary>
    /// The pattern with its ModifiedInstances; single-byte subjects and locations are decoded with
    /// ansiEncoding and replaced by their Unicode copies from the extended data.
    /// </summary>
    public static RecurrencePattern ParseAppointmentRecurrence(byte[] data, Encoding ansiEncoding)
    {
        RecurrencePattern pattern = RecurrencePatternParser.Parse(data, out int idx);

        // Only reader version 0x3006 is accepted; the writer version decides later whether each
        // extended block starts with a change-highlight block.
        pattern.Reader2 = BitConverter.ToInt32(data, idx);
        pattern.Writer2 = BitConverter.ToInt32(data, idx + 4);
        idx += 8;
        if (pattern.Reader2 != 0x3006)
        {
            throw new ArgumentException("Data is not an appointment recurrence");
        }

        // StartTimeOffset and EndTimeOffset: the callers take the times from the appointment.
        idx += 8;

        // A negative count from corrupt data makes the array allocation below throw.
        short exceptionCount = BitConverter.ToInt16(data, idx);
        idx += 2;
        ReportTrace("Exceptions parsing started", idx, data.Length);

        pattern.ModifiedInstances = new RecurrencePatternModified[exceptionCount];
        for (int i = 0; i < exceptionCount; i++)
        {
            pattern.ModifiedInstances[i] = ParseExceptionInfo(data, ref idx, ansiEncoding);
        }

        // ReservedBlock1 is skipped by its own size; for example, a size of 0 moves idx past the
        // 4-byte size field only.
        int reservedBlock1Size = BitConverter.ToInt32(data, idx);
        idx += 4 + reservedBlock1Size;

        ReportTrace("Extended exceptions parsing started", idx, data.Length);
        foreach (RecurrencePatternModified instance in pattern.ModifiedInstances)
        {
            // Extended blocks are matched to instances by position, so they are read in the same
            // order as the ExceptionInfo records.
            ParseExtendedException(pattern, instance, data, ref idx);
        }

        return pattern;
    }

    private static RecurrencePatternModified ParseExceptionInfo(byte[] data, ref int idx, Encoding ansiEncoding)
    {
        // The fixed part is three 4-byte minute values and a 2-byte flags field, 14 bytes in all;
        // the reads use offsets from the record start, and idx moves only afterwards.
        var instance = new RecurrencePatternModified
        {
            StartDateTime = RecurrencePatternParser.GetDateFrom1601(data, idx),
            EndDateTime = RecurrencePatternParser.GetDateFrom1601(data, idx + 4),
            OriginalStartDate = RecurrencePatternParser.GetDateFrom1601(data, idx + 8),
            OverrideFlags = BitConverter.ToInt16(data, idx + 12),
        };
        idx += 14;
        short flags = instance.OverrideFlags;

        // The optional fields follow one another in the order of their flag bits.
        if ((flags & SubjectFlag) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.Subject] = ReadAnsiString(data, ref idx, ansiEncoding);
        }

        if ((flags & 0x0002) != 0)
        {
            // Bits 0x1, 0x2 and 0x4 each add one meeting type, and other bits are ignored; for
            // example, 5 gives Meeting and Canceled.
            int meetingType = ReadInt32(data, ref idx);
            var meetingTypes = new List<MeetingType>();
            if ((meetingType & 0x1) != 0)
                meetingTypes.Add(MeetingType.Meeting);
            if ((meetingType & 0x2) != 0)
                meetingTypes.Add(MeetingType.Received);
            if ((meetingType & 0x4) != 0)
                meetingTypes.Add(MeetingType.Canceled);
            instance.ModifiedValues[ModifiedItemType.MeetingType] = meetingTypes;
        }

        if ((flags & 0x0004) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.ReminderDelta] = ReadInt32(data, ref idx);
        }

        if ((flags & 0x0008) != 0)
        {
            // Any nonzero value is stored as true.
            instance.ModifiedValues[ModifiedItemType.Reminder] = ReadInt32(data, ref idx) != 0;
        }

        if ((flags & LocationFlag) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.Location] = ReadAnsiString(data, ref idx, ansiEncoding);
        }

        if ((flags & 0x0020) != 0)
        {
            int busyStatus = ReadInt32(data, ref idx);
            // An unknown status is skipped; its bytes are still consumed.
            if (busyStatus is >= (int)BusyStatus.Free and <= (int)BusyStatus.OutOfOffice)
                instance.ModifiedValues[ModifiedItemType.BusyStatus] = (BusyStatus)busyStatus;
        }

        if ((flags & 0x0040) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.Attachment] = ReadInt32(data, ref idx);
        }

        if ((flags & 0x0080) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.SubType] = ReadInt32(data, ref idx);
        }

        if ((flags & 0x0100) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.AppointmentColor] = ReadInt32(data, ref idx);
        }

        ReportTrace("Exception parsed", idx, data.Length);
        return instance;
    }

    private static void ParseExtendedException(RecurrencePattern pattern, RecurrencePatternModified instance, byte[] data, ref int idx)
    {
        // Only writer version 0x3009 or later has the change-highlight block.
        if (pattern.Writer2 >= 0x3009)
        {
            // The highlight block's size is read, and the whole block is then skipped without
            // being parsed.
            int changeHighlightSize = ReadInt32(data, ref idx);
            idx += changeHighlightSize;
        }

        int reservedBlockEE1Size = ReadInt32(data, ref idx);
        idx += reservedBlockEE1Size;

        // For an instance without a subject or location change, the times, strings and trailing
        // reserved block are not read, and its extended block ends here.
        if ((instance.OverrideFlags & (SubjectFlag | LocationFlag)) == 0)
            return;

        // The times read in the first pass are replaced with these.
        instance.StartDateTime = RecurrencePatternParser.GetDateFrom1601(data, idx);
        instance.EndDateTime = RecurrencePatternParser.GetDateFrom1601(data, idx + 4);
        instance.OriginalStartDate = RecurrencePatternParser.GetDateFrom1601(data, idx + 8);
        idx += 12;

        if ((instance.OverrideFlags & SubjectFlag) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.Subject] = ReadUnicodeString(data, ref idx);
        }

        if ((instance.OverrideFlags & LocationFlag) != 0)
        {
            instance.ModifiedValues[ModifiedItemType.Location] = ReadUnicodeString(data, ref idx);
        }

        int reservedBlockEE2Size = ReadInt32(data, ref idx);
        idx += reservedBlockEE2Size;
    }

    private static int ReadInt32(byte[] data, ref int idx)
    {
        int value = BitConverter.ToInt32(data, idx);
        idx += 4;
        return value;
    }

    /// <summary>A string with its two lengths (the first one more than the second, the byte count).</summary>
    private static string ReadAnsiString(byte[] data, ref int idx, Encoding ansiEncoding)
    {
        short length = BitConverter.ToInt16(data, idx);
        short length2 = BitConverter.ToInt16(data, idx + 2);
        idx += 4;
        // Example: lengths 6 and 5 pass, and 5 bytes are decoded; any other pair throws.
        if (length - 1 != length2)
        {
            throw new ArgumentException("The lengths of a changed occurrence's text differ");
        }

        string value = ansiEncoding.GetString(data, idx, length2);
        idx += length2;
        return value;
    }

    /// <summary>A UTF-16 string after its length in characters.</summary>
    private static string ReadUnicodeString(byte[] data, ref int idx)
    {
        // The length counts UTF-16 code units, so a length of 3 consumes 6 bytes after the 2-byte
        // length field.
        short length = BitConverter.ToInt16(data, idx);
        idx += 2;
        string value = Encoding.Unicode.GetString(data, idx, length * 2);
        idx += length * 2;
        return value;
    }

    private static void ReportTrace(string message, int idx, int length)
    {
        // Output appears only at verbose level on the import switch, and each line shows the
        // cursor against the blob length.
        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, $"{message}; Parsing state {idx}/{length}", "PST Import - RecurrencePatternModifiedParser");
    }
}
