using System;

namespace RenriVel.TimeZone
{
    /// <summary>
    /// The Windows time zone records that <see cref="TimeZoneInfo"/> reads from the registry.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// SYSTEMTIME: a date and time, or in a time zone rule the month, the week of the month
        /// (Day 1-5) and the day of the week of a transition when Year is 0.
        /// </summary>
        internal struct SystemTime
        {
            public short Year;
            public short Month;
            public short DayOfWeek;
            public short Day;
            public short Hour;
            public short Minute;
            public short Second;
            public short Milliseconds;

            internal SystemTime(byte[] data, int offset)
            {
                Year = BitConverter.ToInt16(data, offset);
                Month = BitConverter.ToInt16(data, offset + 2);
                DayOfWeek = BitConverter.ToInt16(data, offset + 4);
                Day = BitConverter.ToInt16(data, offset + 6);
                Hour = BitConverter.ToInt16(data, offset + 8);
                Minute = BitConverter.ToInt16(data, offset + 10);
                Second = BitConverter.ToInt16(data, offset + 12);
                Milliseconds = BitConverter.ToInt16(data, offset + 14);
            }
        }

        /// <summary>
        /// REG_TZI_FORMAT, the "TZI" value of a time zone key: the biases in minutes (UTC = local
        /// time + bias) and the standard and daylight transition rules.
        /// </summary>
        internal struct RegistryTimeZoneInformation
        {
            public int Bias;
            public int StandardBias;
            public int DaylightBias;
            public SystemTime StandardDate;
            public SystemTime DaylightDate;

            internal RegistryTimeZoneInformation(byte[] data)
            {
                if (data == null || data.Length != 44)
                    throw new ArgumentException("The TZI value is not a time zone record of 44 bytes.", nameof(data));

                Bias = BitConverter.ToInt32(data, 0);
                StandardBias = BitConverter.ToInt32(data, 4);
                DaylightBias = BitConverter.ToInt32(data, 8);
                StandardDate = new SystemTime(data, 12);
                DaylightDate = new SystemTime(data, 28);
            }
        }
    }
}
