/*
 * Decodes the exception part of a recurrence blob, giving one RecurrencePatternModifiedInstance
 * per changed occurrence with its times, override flags and a dictionary of changed values keyed
 * by ModifiedItemType. Parse reads the Reader2 and Writer2 version fields into the pattern and
 * then a count. It then reads each instance's fixed header and the optional fields that bits of
 * OverrideFlags call for, and stores the instances in pattern.ModifiedInstances.
 * ParseExtendedException runs afterwards over the next bytes and walks the same instances in the
 * same order. For flagged instances it reads the UTF-16 subject and location, which replace the
 * UTF-8 values from Parse.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using static RenriVel.Utils.Tracing;

namespace RenriVel.Importers.Pst
{
    public class RecurrencePatternModifiedInstance
    {
        public DateTime StartDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// End Time (PR_EXCEPTION_ENDTIME)
        /// </summary>
        public DateTime EndDateTime
        {
            get;
            set;
        }

        public DateTime OriginalStartDate
        {
            get;
            set;
        }

        /// <summary>
        /// Holds only the fields whose override bits were set: a string for Subject and Location, a
        /// List&lt;MeetingType&gt;, an int reminder delta, a bool reminder, a BusyStatus, or an int
        /// for Attachment and SubType.
        /// </summary>
        public Dictionary<ModifiedItemType, object> ModifiedValues
        {
            get;
            set;
        }

        /// <summary>
        /// Bits read by Parse: 0x1 subject, 0x2 meeting type, 0x4 reminder delta, 0x8 reminder,
        /// 0x10 location, 0x20 busy status, 0x40 attachment, 0x80 sub type.
        /// </summary>
        public short OverrideFlags
        {
            get;
            set;
        }

        /// <summary>
        /// Raw UTF-16 bytes of the subject from the extended block, set only for instances with bit
        /// 0x1.
        /// </summary>
        public byte[] WideCharSubject
        {
            get;
            set;
        }


        /// <summary>
        /// Raw UTF-16 bytes of the location from the extended block, set only for instances with
        /// bit 0x10.
        /// </summary>
        public byte[] WideCharLocation
        {
            get;
            set;
        }
        
        public static void Parse(RecurrencePattern pattern, byte[] data, int startIdx, out int lastIdx)
        {
            // The first 8 bytes at startIdx are two 32-bit version fields, stored on the pattern
            // so ParseExtendedException can check Writer2 later.
            pattern.Reader2 = BitConverter.ToInt32(data, startIdx);
            pattern.Writer2 = BitConverter.ToInt32(data, startIdx + 4);

            if (pattern.Reader2!=0x3006 && (pattern.Writer2!=0x3009 
                || pattern.Writer2!=0x3008))
            {
                throw new ArgumentException("Data is not Recurrence");
            }

            // Reading continues right after the two version fields.
            lastIdx = startIdx + 8;

			ReportTrace("Parsing started", lastIdx, data.Length);
			
            int firstDateTime = BitConverter.ToInt32(data, lastIdx);
            lastIdx += 4;
            
            //Period
            int period = BitConverter.ToInt32(data, lastIdx);
            lastIdx += 4;

            // The count is a 16-bit field and sizes the array directly, so a count of 0 leaves an
            // empty array and no instances are read.
            short modifiedInstanceCount = BitConverter.ToInt16(data, lastIdx);
            lastIdx += 2;

			ReportTrace("Parsing modified instances started", lastIdx, data.Length);
			
            pattern.ModifiedInstances = new RecurrencePatternModifiedInstance[modifiedInstanceCount];
            // Each pass reads a 14-byte header (three 4-byte minute dates and a 2-byte flag
            // field), then only the optional fields its flags name, in rising bit order. The order
            // matters because each field moves lastIdx for the next one.
            for (int i = 0; i < modifiedInstanceCount; i++)
            {
                // An ArgumentOutOfRangeException while reading an instance is swallowed, leaving
                // that slot null, and reading goes on from wherever lastIdx stopped. The
                // length-mismatch ArgumentException is not caught and ends the whole parse.
                try
                {
                    DateTime startDateTime = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx += sizeof(int);

                    DateTime endDateTime = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx += sizeof(int);

                    DateTime originalStartDate = pattern.GetDateFrom1601(data, lastIdx);
                    lastIdx += sizeof(int);

                    short overrideFlags = BitConverter.ToInt16(data, lastIdx);
                    lastIdx += 2;

					ReportTrace("Modified item times", lastIdx, data.Length);
					
                    RecurrencePatternModifiedInstance recurrencePatternModifiedInstance = null;
                    recurrencePatternModifiedInstance = new RecurrencePatternModifiedInstance()
                    {
                        ModifiedValues = new Dictionary<ModifiedItemType, object>(),
                        StartDateTime = startDateTime,
                        EndDateTime = endDateTime,
                        OriginalStartDate = originalStartDate,
                        OverrideFlags = overrideFlags
                    };
					
					ReportTrace("RecurrencePatternModifiedInstance item created", lastIdx, data.Length);

                    // The subject is stored as two 16-bit lengths, the first one larger than the
                    // second by one, followed by that many bytes. For example, lengths 6 and 5
                    // read 5 bytes and advance 9 bytes in total.
                    if ((overrideFlags & 0x0001) != 0)
                    {
                        short subjectLength = BitConverter.ToInt16(data, lastIdx);
                        lastIdx += 2;
                        short subjectLength2 = BitConverter.ToInt16(data, lastIdx);
                        lastIdx += 2;

                        if (subjectLength-1 != subjectLength2)
                        {
                            throw new ArgumentException("Length of modified Subjects are not same");
                        }

                        // Decoded as UTF-8 here; ParseExtendedException may later replace it with
                        // the UTF-16 subject.
                        string ansiSubject = Encoding.UTF8.GetString(SubArray(data, lastIdx, subjectLength2));
                        recurrencePatternModifiedInstance.ModifiedValues.Add(ModifiedItemType.Subject, ansiSubject);
                        lastIdx += subjectLength2;
                    }

                    if ((overrideFlags & 0x0002) != 0)
                    {

                        // One 32-bit field whose bits 0x1, 0x2 and 0x4 add Meeting, Received and
                        // Canceled; a value of 5 gives Meeting and Canceled, and other bits are
                        // ignored.
                        List<MeetingType> meetingTypes = new List<MeetingType>();
                        int itemType = BitConverter.ToInt32(data, lastIdx);

                        if ((itemType & 0x00000001)>0)
                        {
                            meetingTypes.Add(MeetingType.Meeting);
                        }
                        if ((itemType & 0x00000002)>0)
                        {
                            meetingTypes.Add(MeetingType.Received);
                        }
                        if ((itemType & 0x00000004)>0)
                        {
                            meetingTypes.Add(MeetingType.Canceled);
                        }

                        recurrencePatternModifiedInstance.ModifiedValues.Add(
                            ModifiedItemType.MeetingType, meetingTypes);
                        lastIdx += sizeof(int);
                    }

                    if ((overrideFlags & 0x0004) != 0)
                    {
                        int reminderDelta = BitConverter.ToInt32(data, lastIdx);
                        recurrencePatternModifiedInstance.ModifiedValues.Add(
                            ModifiedItemType.ReminderDelta, reminderDelta);
                        lastIdx += sizeof(int);
                    }

                    if ((overrideFlags & 0x0008) != 0)
                    {
                        int reminder = BitConverter.ToInt32(data, lastIdx);
                        recurrencePatternModifiedInstance.ModifiedValues.Add(
                            ModifiedItemType.Reminder, reminder>0);
                        lastIdx += sizeof(int);
                    }

                    if ((overrideFlags & 0x0010) != 0)
                    {
                        // The location uses the same two-length layout and check as the subject.
                        short locationLength1 = BitConverter.ToInt16(data, lastIdx);
                        lastIdx += 2;
                        short locationLength2 = BitConverter.ToInt16(data, lastIdx);
                        lastIdx += 2;
                        if (locationLength1-1 != locationLength2)
                        {
                            throw new ArgumentException("Length of modified location are not same");
                        }

                        byte[] subArray = SubArray(data, lastIdx, locationLength2);
                        string ansiLocation = Encoding.UTF8.GetString(subArray);
                        recurrencePatternModifiedInstance.ModifiedValues.Add(
                            ModifiedItemType.Location, ansiLocation);
                        lastIdx += locationLength2;
                    }

                    if ((overrideFlags & 0x0020) != 0)
                    {
                        // Only 0 to 3 map to a busy status; any other value adds no entry but
                        // still uses up its 4 bytes.
                        int busyStatusInt = BitConverter.ToInt32(data, lastIdx);
                        BusyStatus? busyStatus = null;
                        if (busyStatusInt == 0)
                        {
                            busyStatus = BusyStatus.Free;
                        }
                        else if (busyStatusInt == 1)
                        {
                            busyStatus = BusyStatus.Tentative;
                        }
                        else if (busyStatusInt == 2)
                        {
                            busyStatus = BusyStatus.Busy;
                        }
                        else if (busyStatusInt == 3)
                        {
                            busyStatus = BusyStatus.OutOfOffice;
                        }

                        if (busyStatus!= null)
                        {
                            recurrencePatternModifiedInstance.ModifiedValues.
                                Add(ModifiedItemType.BusyStatus, busyStatus);
                        }

                        lastIdx += sizeof(int);
                            
                    }
                    if ((overrideFlags & 0x0040) != 0)
                    {
                        // Attachment and sub type are stored as the raw ints read from the blob.
                        int attachment = BitConverter.ToInt32(data, lastIdx);
                        recurrencePatternModifiedInstance.ModifiedValues.
                            Add(ModifiedItemType.Attachment, attachment);

                        lastIdx += sizeof(int);
                    }

                    if ((overrideFlags & 0x0080) != 0)
                    {
                        int subType = BitConverter.ToInt32(data, lastIdx);
                        recurrencePatternModifiedInstance.ModifiedValues.
                            Add(ModifiedItemType.SubType, subType);

                        lastIdx += sizeof(int);
                    }
					
					ReportTrace("Modified items properties fetched", lastIdx, data.Length);
					
                    // Slots are filled by position, so entry i of ModifiedInstances matches the
                    // i-th exception in the blob.
                    pattern.ModifiedInstances[i] = recurrencePatternModifiedInstance;
                }
                catch (ArgumentOutOfRangeException)
                {

                    //Maybe wrong data or unknown byte structure | or data broken
                }
            }
        }

        public static void ParseExtendedException(RecurrencePattern pattern, byte[] data, int startIdx, out int lastIdx)
        {
            // ModifiedInstances must already be filled by Parse, since the loop walks that array
            // and reads each instance's flags.
            lastIdx = startIdx;
			
			ReportTrace("Extended exception parsing started", startIdx, data.Length);
			
            for (int i = 0; i < pattern.ModifiedInstances.Length; i++)
            {
                // When Writer2 is 0x3009 or higher, each instance starts with a block that is
                // skipped: a 4-byte size and then that many bytes.
                if (pattern.Writer2 >= 0x3009)
                {
                    int changeHighlightSize = BitConverter.ToInt32(data, lastIdx);
                    lastIdx += sizeof(int);
                    lastIdx += changeHighlightSize;
                }

                // This size-prefixed block is always skipped the same way; a size of 0 moves the
                // index by 4 bytes.
                int reservedBlockEE1 = BitConverter.ToInt32(data, lastIdx);
                lastIdx += sizeof(int);
                lastIdx += reservedBlockEE1;

                RecurrencePatternModifiedInstance instance = pattern.ModifiedInstances[i];

                // The order of times, then subject, then location follows the blob layout, and
                // each helper returns the index where the next one starts.
                lastIdx = GetStartEndTime(pattern, data, lastIdx, instance);

                lastIdx = GetModifiedSubject(data, lastIdx, instance);

                lastIdx = GetModifiedLocation(data, lastIdx, instance);

                // Mask 0x0011 is 0x1 (subject) or 0x10 (location), the same test as in
                // GetStartEndTime; when either bit is set, another size-prefixed block follows the
                // location and is skipped.
                if ((instance.OverrideFlags & 0x0011) != 0)
                {
                    int reservedBlockEE2Size = BitConverter.ToInt32(data, lastIdx);
                    lastIdx += sizeof(int);
                    lastIdx += reservedBlockEE2Size;
                }
            }
        }

        private static int GetModifiedLocation(byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            if ((instance.OverrideFlags & 0x0010) != 0)
            {
                // The 16-bit length counts UTF-16 code units, so a length of 5 reads 10 bytes; the
                // decoded text replaces any UTF-8 location from Parse or adds a new entry.
                short wideCharLocationLength = BitConverter.ToInt16(data, lastIdx);
                lastIdx += 2;
                instance.WideCharLocation = SubArray(data, lastIdx, wideCharLocationLength * 2);
                string modifiedLocationWideChar = Encoding.Unicode.GetString(instance.WideCharLocation);

                if (instance.ModifiedValues.ContainsKey(ModifiedItemType.Location))
                {
                    instance.ModifiedValues[ModifiedItemType.Location] = modifiedLocationWideChar;
                }
                else
                {
                    instance.ModifiedValues.Add(ModifiedItemType.Location, modifiedLocationWideChar);
                }
                lastIdx = lastIdx + sizeof(short) * wideCharLocationLength;
            }

            return lastIdx;
        }

        private static int GetModifiedSubject(byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            if ((instance.OverrideFlags & 0x0001) != 0)
            {
                // Same layout as the location: a unit count, then twice that many bytes,
                // overwriting or adding the Subject entry.
                short wideCharSubjectLength = BitConverter.ToInt16(data, lastIdx);
                lastIdx += 2;
                instance.WideCharSubject = SubArray(data, lastIdx, wideCharSubjectLength * 2);
                string modifiedSubjectWideChar = Encoding.Unicode.GetString(instance.WideCharSubject);
                if (instance.ModifiedValues.ContainsKey(ModifiedItemType.Subject))
                {
                    instance.ModifiedValues[ModifiedItemType.Subject] = modifiedSubjectWideChar;
                }
                else
                {
                    instance.ModifiedValues.Add(ModifiedItemType.Subject, modifiedSubjectWideChar);
                }
                lastIdx = lastIdx + sizeof(short) * wideCharSubjectLength;
            }

            return lastIdx;
        }

        private static int GetStartEndTime(RecurrencePattern pattern, byte[] data, int lastIdx, RecurrencePatternModifiedInstance instance)
        {
            // For instances with a changed subject or location, the three dates are read again, 12
            // bytes in total, and overwrite the values from the Parse header.
            if ((instance.OverrideFlags & 0x0011) != 0)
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
        /// Copies count bytes one at a time; a count of zero gives an empty array, and reading past
        /// the end of source throws IndexOutOfRangeException.
        /// </summary>
        private static byte[] SubArray(byte[] source, int startIdx, int count)
        {
            byte[] target = new byte[count];

            for (int i = 0; i < count; i++)
            {
                target[i] = source[startIdx + i];
            }

            return target;
        }
		
		/// <summary>
		/// Same verbose-only trace as the pattern parser, but under this class's own category.
		/// </summary>
		private static void ReportTrace(string message, int idx, int length)
		{
			Trace.WriteLineIf(ImportTrace.TraceVerbose, String.Format("{0}; Parsing state {1}/{2}", 
				message, idx, length), "PST Import - RecurrencePatternModifiedInstance");
		}
    }
}
