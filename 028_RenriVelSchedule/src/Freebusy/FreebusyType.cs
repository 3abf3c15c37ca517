/*
 * Represents a free/busy type as either a standard enum value or a custom string. A custom string
 * is stored alongside the enum value None.
 */
using System;

namespace RenriVel.Schedule.Freebusy
{
	public class FreebusyType
	{
		private readonly StandardFreebusyType freebusyType;
		private readonly string? customType;

		public FreebusyType(StandardFreebusyType freebusyType)
		{
			this.freebusyType = freebusyType;
		}

		public FreebusyType(string customType)
		{
			this.freebusyType = StandardFreebusyType.None;
			this.customType = customType;
		}

		#region Static parsing functions

		public static FreebusyType FromString(string freebusyTypeString)
		{
			// Only the digit strings "0" to "4" map to enum values; other text becomes custom. So
			// FromString("2") gives Busy, while FromString("BUSY") gives a custom type printing
			// "BUSY".
			return freebusyTypeString switch
			{
				"0" => new FreebusyType(StandardFreebusyType.None),
				"1" => new FreebusyType(StandardFreebusyType.Free),
				"2" => new FreebusyType(StandardFreebusyType.Busy),
				"3" => new FreebusyType(StandardFreebusyType.BusyUnavailable),
				"4" => new FreebusyType(StandardFreebusyType.BusyTentative),
				_ => new FreebusyType(freebusyTypeString)
			};
		}
		#endregion

		#region Overrides

		public override string ToString()
		{
			if (this.freebusyType == StandardFreebusyType.None)
			{
				// None without custom text, such as from FromString("0"), falls back to the enum
				// name.
				return this.customType ?? this.freebusyType.ToString();
			}
			return this.freebusyType.ToString();
		}
		#endregion

		public StandardFreebusyType Type => this.freebusyType;

		public string? CustomType => this.customType;
	}
}
