namespace RenriVel.Import.Pst
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// Describes an exceptional instance to the recurrence pattern. For example, if one
    /// (and only one) occurrence of a monthly meeting had to be changed to a different
    /// time, that occurrence would be the exceptional instance.
    /// </summary>
    public class RecurrencePatternModifiedInstance
    {
        /// <summary>
        /// Gets or sets the start date/time component of the exceptional instance.
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the end date/time component of the exceptional instance.
        /// </summary>
        public DateTime EndDateTime { get; set; }

        /// <summary>
        /// Gets or sets the date the exceptional instance would have been on had it not been moved.
        /// </summary>
        public DateTime OriginalStartDate { get; set; }

        /// <summary>
        /// Gets a collection of overridden properties on this instance.
        /// </summary>
        public Dictionary<ModifiedItemType, object> ModifiedValues { get; set; }

        /// <summary>
        /// Gets or sets the flags that tell which properties of the instance are overridden.
        /// </summary>
        public short OverrideFlags { get; set; }

        /// <summary>
        /// Gets or sets the UTF-16 representation of the modified subject.
        /// </summary>
        public byte[] WideCharSubject { get; set; }

        /// <summary>
        /// Gets or sets the UTF-16 representation of the modified location.
        /// </summary>
        public byte[] WideCharLocation { get; set; }

        /// <summary>
        /// Parses the specified source PT_BINARY object and latest Appointment Recurrence Pattern structure.
        /// </summary>
        /// <param name="pattern">The recurrence pattern.</param>
        /// <param name="data">The source.</param>
        /// <param name="startIdx">The start IDX.</param>
        /// <param name="lastIdx">The last IDX.</param>
        /// <exception cref="System.ArgumentException">
        /// Data is not Recurrence.
        /// or
        /// Length of modified Subjects are not same.
        /// or
        /// Length of modified Locations are not same.
        /// </exception>
        public static void Parse(RecurrencePattern pattern, byte[] data, int startIdx, out int lastIdx)
        {
            // The first eight bytes hold two 32-bit version words, read as Reader2 and Writer2.
            // Writer2 is kept on the pattern because ParseExtendedException uses it to choose the
            // layout of each extended entry.
            pattern.Reader2 = BitConverter.ToInt32(data, startIdx);
            pattern.Writer2 = BitConverter.ToInt32(data, startIdx + 4);
            if (pattern.Reader2 != 0x3006 && pattern.Writer2 != 0x3009 && pattern.Writer2 != 0x3008)
            {
                throw new ArgumentException("Data is not Recurrence");
            }

            // The cursor now points just past the 8-byte version header. Every read below moves
            // lastIdx forward by exactly the size of the field it consumed.
            lastIdx = startIdx + 8;
            ReportTrace("Parsing started", lastIdx, data.Length);
            // The pattern type and calendar type are read here only so that their 8 bytes are
            // stepped over.
            int patternTypeNew = BitConverter.ToInt32(data, lastIdx);
            lastIdx = lastIdx + 4;

            int calendarTypeNew = BitConverter.ToInt32(data, lastIdx);
            lastIdx = lastIdx + 4;

            short exceptionCount = BitConverter.ToInt16(data, lastIdx);
            lastIdx = lastIdx + 2;
            // A negative count would make the array allocation below throw. Zero is allowed and
            // gives an empty array with no entries parsed.
            if (exceptionCount < 0)
            {
                throw new ArgumentException("Data is not Recurrence");
            }

            ReportTrace("Parsing modified instances started", lastIdx, data.Length);
            pattern.ModifiedInstances = new RecurrencePatternModifiedInstance[exceptionCount];
            // Each entry starts with 14 fixed bytes: three 4-byte times and a 2-byte flag word.
            // These are followed only by the fields whose flag bits are set, in ascending bit
            // order. Any change to this order breaks the position of every later field and entry.
            for (int cnt = 0; cnt < exceptionCount; cnt++)
            {
                try
                {
                    // Each time value is a 4-byte field converted by the pattern, so the three
                    // together take 12 bytes.
                    DateTime startDateTime = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx = lastIdx + 4;

                    DateTime endDateTime = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx = lastIdx + 4;

                    DateTime originalStartDate = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx = lastIdx + 4;

                    short overrideFlags = BitConverter.ToInt16(data, lastIdx);
                    lastIdx = lastIdx + 2;

                    ReportTrace("Modified item times", lastIdx, data.Length);
                    RecurrencePatternModifiedInstance modifiedInstance = default(RecurrencePatternModifiedInstance);
                    modifiedInstance = new RecurrencePatternModifiedInstance()
                    {
                        ModifiedValues = new Dictionary<ModifiedItemType, object>(),
                        StartDateTime = startDateTime,
                        EndDateTime = endDateTime,
                        OriginalStartDate = originalStartDate,
                        OverrideFlags = overrideFlags
                    };

                    ReportTrace("RecurrencePatternModifiedInstance item created", lastIdx, data.Length);

                    // Subject
                    if ((overrideFlags & 0x001) != 0)
                    {
                        short subjetcLength = BitConverter.ToInt16(data, lastIdx);
                        lastIdx = lastIdx + 2;
                        short subjectLength2 = BitConverter.ToInt16(data, lastIdx);
                        lastIdx = lastIdx + 2;
                        // The first length is always one more than the second, and only the second
                        // is used as the byte count. For example, 6 and 5 means 5 bytes of text
                        // follow.
                        if ((subjetcLength - 1) != subjectLength2)
                        {
                            throw new ArgumentException("Length of modified Subjects are not same");
                        }

                        string modifiedSubject = Encoding.UTF8.GetString(SubArray(data, lastIdx, subjectLength2));
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.Subject, modifiedSubject);
                        lastIdx = lastIdx + subjectLength2;
                    }

                    if ((overrideFlags & 0x002) != 0)
                    {
                        var newMeetingType = new List<MeetingType>();
                        int meetingType = BitConverter.ToInt32(data, lastIdx);
                        // The meeting type bits can combine, so one value may add several entries
                        // to the list. Bits other than 0x1, 0x2 and 0x4 are ignored.
                        if ((meetingType & 0x1) > 0)
                        {
                            newMeetingType.Add(MeetingType.Meeting);
                        }

                        if ((meetingType & 0x2) > 0)
                        {
                            newMeetingType.Add(MeetingType.Received);
                        }

                        if ((meetingType & 0x4) > 0)
                        {
                            newMeetingType.Add(MeetingType.Canceled);
                        }

                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.MeetingType, newMeetingType);
                        lastIdx = lastIdx + 4;
                    }

                    //// ReminderDelta
                    if ((overrideFlags & 0x004) != 0)
                    {
                        int reminderDelta = BitConverter.ToInt32(data, lastIdx);
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.ReminderDelta, reminderDelta);
                        lastIdx = lastIdx + 4;
                    }

                    //// Reminder
                    if ((overrideFlags & 0x008) != 0)
                    {
                        int reminderSet = BitConverter.ToInt32(data, lastIdx);
                        // Only a positive value counts as a set reminder, so zero and negative
                        // values both store false.
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.Reminder, reminderSet > 0);
                        lastIdx = lastIdx + 4;
                    }

                    // Location
                    if ((overrideFlags & 0x010) != 0)
                    {
                        short locationLength = BitConverter.ToInt16(data, lastIdx);
                        lastIdx = lastIdx + 2;
                        short locationLength2 = BitConverter.ToInt16(data, lastIdx);
                        lastIdx = lastIdx + 2;
                        // The two lengths follow the same rule as for the subject: the first is
                        // one more than the second, and the second is the byte count.
                        if ((locationLength - 1) != locationLength2)
                        {
                            throw new ArgumentException("Length of modified location are not same");
                        }

                        byte[] subData = SubArray(data, lastIdx, locationLength2);
                        string modifiedLocation = Encoding.UTF8.GetString(subData);
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.Location, modifiedLocation);
                        lastIdx = lastIdx + locationLength2;
                    }

                    if ((overrideFlags & 0x020) != 0)
                    {
                        int busyStateNew = BitConverter.ToInt32(data, lastIdx);
                        BusyStatus? modifiedBusySstatus = null;
                        if (busyStateNew == 0)
                        {
                            modifiedBusySstatus = BusyStatus.Free;
                        }
                        else if (busyStateNew == 1)
                        {
                            modifiedBusySstatus = BusyStatus.Tentative;
                        }
                        else if (busyStateNew == 2)
                        {
                            modifiedBusySstatus = BusyStatus.Busy;
                        }
                        else if (busyStateNew == 3)
                        {
                            modifiedBusySstatus = BusyStatus.OutOfOffice;
                        }

                        // Values outside 0 to 3 leave no BusyStatus entry. The 4 bytes are still
                        // skipped below, so the fields that follow stay aligned.
                        if (modifiedBusySstatus != null)
                        {
                            modifiedInstance.ModifiedValues.Add(ModifiedItemType.BusyStatus, modifiedBusySstatus);
                        }

                        lastIdx = lastIdx + 4;
                    }

                    if ((overrideFlags & 0x040) != 0)
                    {
                        int attach = BitConverter.ToInt32(data, lastIdx);
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.Attachment, attach);
                        lastIdx = lastIdx + 4;
                    }

                    if ((overrideFlags & 0x080) != 0)
                    {
                        int subType = BitConverter.ToInt32(data, lastIdx);
                        modifiedInstance.ModifiedValues.Add(ModifiedItemType.SubType, subType);
                        lastIdx = lastIdx + 4;
                    }

                    ReportTrace("Modified items properties fetched", lastIdx, data.Length);
                    // If any read runs past the end of the data, the ArgumentOutOfRangeException
                    // is caught below. In that case this slot stays null, and lastIdx keeps
                    // whatever position it had reached when the read failed.
                    pattern.ModifiedInstances[cnt] = modifiedInstance;
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
        }

        /// <summary>
        /// Parses the extended exception.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="data">The data.</param>
        /// <param name="startIdx">The start index.</param>
        /// <param name="lastIdx">The last index.</param>
        public static void ParseExtendedException(RecurrencePattern pattern, byte[] data, int startIdx, out int lastIdx)
        {
            // This method walks ModifiedInstances in the same order that Parse filled them, so
            // Parse must have run first on the same pattern. Each extended entry is matched to an
            // instance by its position.
            lastIdx = startIdx;

            ReportTrace("Extended exception parsing started", startIdx, data.Length);
            for (int i = 0; i < pattern.ModifiedInstances.Length; i++)
            {
                // Only when Writer2 is 0x3009 or higher does each entry begin with a size-prefixed
                // block, which is skipped here.
                if (pattern.Writer2 >= 0x3009)
                {
                    int reservedBlock1Size = BitConverter.ToInt32(data, lastIdx);
                    lastIdx = lastIdx + 4;
                    lastIdx = AdvanceIndex(data, lastIdx, reservedBlock1Size);
                }

                int change = BitConverter.ToInt32(data, lastIdx);
                lastIdx = lastIdx + 4;
                // The change block is also size-prefixed and is skipped without being read.
                lastIdx = AdvanceIndex(data, lastIdx, change);

                var instance = pattern.ModifiedInstances[i];
                lastIdx = GetStartEndTime(pattern, data, lastIdx, instance);

                // Subject
                lastIdx = GetModifiedSubject(data, lastIdx, instance);

                // Location
                lastIdx = GetModifiedLocation(data, lastIdx, instance);

                // 17 is 0x11, which combines the subject bit and the location bit. This block,
                // like the time fields, appears only when either of those two is overridden.
                if ((instance.OverrideFlags & 17) != 0)
                {
                    int reservedBlock2Size = BitConverter.ToInt32(data, lastIdx);
                    lastIdx = lastIdx + 4;
                    lastIdx = AdvanceIndex(data, lastIdx, reservedBlock2Size);
                }
            }
        }

        /// <summary>
        /// Gets the modified location.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="lastIdx">The last index.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>The last index.</returns>
        private static int GetModifiedLocation(byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            // Location
            if ((instance.OverrideFlags & 0x10) != 0)
            {
                // This length counts UTF-16 code units, not bytes, so 5 characters take 10 bytes.
                // That is why the byte count and the advance below both use length * 2.
                short length = BitConverter.ToInt16(data, lastIdx);
                lastIdx += 2;
                instance.WideCharLocation = SubArray(data, lastIdx, length * 2);
                string newLocation = Encoding.Unicode.GetString(instance.WideCharLocation);
                // This replaces the location read earlier in Parse with the wide-character text,
                // or adds it if Parse did not record one.
                if (instance.ModifiedValues.ContainsKey(ModifiedItemType.Location))
                {
                    instance.ModifiedValues[ModifiedItemType.Location] = newLocation;
                }
                else
                {
                    instance.ModifiedValues.Add(ModifiedItemType.Location, newLocation);
                }

                lastIdx += length * 2;
            }

            return lastIdx;
        }

        /// <summary>
        /// Gets the modified subject.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="lastIdx">The last index.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>The last index.</returns>
        private static int GetModifiedSubject(byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            if ((instance.OverrideFlags & 0x01) != 0)
            {
                // This length counts UTF-16 code units, so the byte count is length * 2. For
                // example, a length of 4 reads 8 bytes.
                short length = BitConverter.ToInt16(data, lastIdx);
                lastIdx += 2;
                instance.WideCharSubject = SubArray(data, lastIdx, length * 2);
                string newSubject = Encoding.Unicode.GetString(instance.WideCharSubject);
                // This replaces the subject read in Parse with the wide-character text, or adds it
                // if Parse did not record one.
                if (instance.ModifiedValues.ContainsKey(ModifiedItemType.Subject))
                {
                    instance.ModifiedValues[ModifiedItemType.Subject] = newSubject;
                }
                else
                {
                    instance.ModifiedValues.Add(ModifiedItemType.Subject, newSubject);
                }

                lastIdx += length * 2;
            }

            return lastIdx;
        }

        /// <summary>
        /// Gets the start end time.
        /// </summary>
        /// <param name="pattern">The pattern.</param>
        /// <param name="data">The data.</param>
        /// <param name="lastIdx">The last index.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>The last index.</returns>
        private static int GetStartEndTime(RecurrencePattern pattern, byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            // 17 is 0x11 (subject or location). When either bit is set, the three 4-byte times
            // here overwrite the values that Parse stored for this instance.
            if ((instance.OverrideFlags & 17) != 0)
            {
                instance.StartDateTime = pattern.GetDateFrom1601(data, lastIdx);
                lastIdx += 4;
                instance.EndDateTime = pattern.GetDateFrom1601(data, lastIdx);
                lastIdx += 4;
                instance.OriginalStartDate = pattern.GetDateFrom1601(data, lastIdx);
                lastIdx += 4;
            }

            return lastIdx;
        }

        /// <summary>
        /// Subs the array.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="startIdx">The start index.</param>
        /// <param name="count">The count.</param>
        /// <returns>The result array.</returns>
        private static byte[] SubArray(byte[] source, int startIdx, int count)
        {
            // The bounds are checked as count > Length - startIdx rather than as startIdx + count
            // > Length. This way a large count cannot overflow the int sum and slip past the test.
            // A count of zero at startIdx == Length is allowed and returns an empty array.
            if (startIdx < 0 || count < 0 || startIdx > source.Length || count > source.Length - startIdx)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            byte[] result = new byte[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = source[startIdx + i];
            }

            return result;
        }

        /// <summary>
        /// Moves the index past a block of the given size within the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="idx">The current index.</param>
        /// <param name="size">The block size.</param>
        /// <returns>The index after the block.</returns>
        private static int AdvanceIndex(byte[] data, int idx, int size)
        {
            // This uses the same overflow-proof bounds test as SubArray. A size that would land
            // exactly at the end of the data is accepted, and a negative size is rejected.
            if (idx < 0 || size < 0 || idx > data.Length || size > data.Length - idx)
            {
                throw new ArgumentOutOfRangeException(nameof(size));
            }

            return idx + size;
        }

        /// <summary>
        /// Reports the trace.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="idx">The index.</param>
        /// <param name="length">The length.</param>
        private static void ReportTrace(string message, int idx, int length)
        {
            // The message is written only when the import trace switch is at verbose level. It
            // shows the cursor position against the total data length.
            Trace.WriteLineIf(ImportTrace.TraceSwitch.TraceVerbose, string.Format("{0}; Parsing state {1}/{2}", message, idx, length), "PST Import - RecurrencePatternModifiedInstance");
        }
    }
}
