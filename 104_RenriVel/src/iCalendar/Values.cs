using System;
using System.Globalization;

using RenriVel.Resources.iCalendar;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Text property value.
	/// </summary>
	public class Value : IValue, ICloneable
	{
		/// <summary>
		/// String data contained in an iCalendar property value.
		/// </summary>
		protected string data;

		/// <summary>
		/// Creates a new instance of the Value class.
		/// </summary>
		protected Value()
		{
		}

		/// <summary>
		/// Creates a new instance of the Value class.
		/// </summary>
		/// <param name="data">String data representation of iCalendar value.</param>
		/// <exception cref="System.FormatException">String data is null or otherwise
		/// not in the correct format for this object.</exception>
		public Value(string data)
		{
			this.data = data;
			CacheValue();
		}

		/// <summary>
		/// Gets or sets the string data representation of the value.
		/// </summary>
		/// <value>String data.</value>
		public virtual string Data
		{
			get { return this.data; }
			set
			{
				this.data = value;
				CacheValue();
			}
		}

		#region IValue Members

		/// <summary>
		/// Composes string data in the format specified in section 3.3 of RFC 5545.
		/// </summary>
		/// <returns>Composed string data.</returns>
		public virtual string Compose()
		{
			return data;
		}

		#endregion

		/// <summary>
		/// Cache the strongyl-typed value of the object from the string data.
		/// </summary>
		protected virtual void CacheValue()
		{
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public virtual object Clone()
		{
			return new Value(data);
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="RenriVel.iCalendar.Value"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="RenriVel.iCalendar.Value"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="RenriVel.iCalendar.Value"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			Value bObj = obj as Value;
			if(bObj != null)
				return bObj.Data == Data;

			return base.Equals(obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>Hash code for object.</returns>
		public override int GetHashCode()
		{
			return Data.GetHashCode();
		}
	}

	/// <summary>
	/// Data-time property value.
	/// </summary>
	public class DateTimeValue : Value
	{
		/// <summary>
		/// ParseExact tries these patterns in order; the FFFFFFF forms also accept up to seven
		/// optional fractional-second digits.
		/// </summary>
		private static readonly string[] formats =
			new string[]
				{
					"yyyyMMdd",
					"yyyyMMddTHHmmss",
					"yyyy-MM-dd",
					"yyyy-MM-ddTHH:mm:ss",
					"yyyyMMddTHHmmssFFFFFFF",
					"yyyyMMddTHHmmss.FFFFFFF",
					"yyyy-MM-ddTHH:mm:ss.FFFFFFF",
				};
		
		/// <summary>
		/// Cached DateTime value.
		/// </summary>
		protected DateTime cachedValue;

		/// <summary>
		/// Creates a new instance of the DateTimeValue class.
		/// </summary>
		/// <param name="data">The DateTime to get representation from.</param>
		public DateTimeValue(DateTime data)
		{
			DateTimeData = data;
		}

		/// <summary>
		/// Creates a new instance of the DateTimeValue class.
		/// </summary>
		/// <param name="data">String data representation of iCalendar value.</param>
		/// <exception cref="System.FormatException">String data is null or otherwise
		/// not in the correct format for this object.</exception>
		public DateTimeValue(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Gets or sets the DateTime data.
		/// </summary>
		/// <value>DateTime.</value>
		public virtual DateTime DateTimeData
		{
			get { return cachedValue; }
			set
			{
				// Values are written in basic format without fractions, so any sub-second part is
				// dropped, and a Utc kind adds the trailing Z.
				data = value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
				if(value.Kind == DateTimeKind.Utc)
					data += "Z";

				cachedValue = value;
			}
		}

		/// <summary>
		/// Cache the strongyl-typed value of the object from the string data.
		/// </summary>
		/// <exception cref="System.FormatException">The string does not contain a valid string representation of a date and time.</exception>
		protected override void CacheValue()
		{
			try
			{
				string dataStripped = data;
				// The search covers '-' as well, so only a sign after index 7 is treated as a UTC
				// offset; dashes in the date part fall at index 4 or 7.
				int indexOfSign = dataStripped.LastIndexOfAny(new char[] { 'Z', '+', '-' });
				// "20240102T030405+0200" has its sign at index 15, so "+0200" is split off before
				// parsing.
				if (indexOfSign > 7) // T separator is located at index 8 so any location after that is a UTC offset
				{
					dataStripped = data.Substring(0, indexOfSign);
				}

				cachedValue = DateTime.ParseExact(dataStripped, formats, CultureInfo.InvariantCulture, DateTimeStyles.None);
				if (indexOfSign > 7)
				{
					if (!data[indexOfSign].Equals('Z'))
					{
						var offset = new UTCOffsetValue(data.Substring(indexOfSign));
						// Subtracting the offset turns local time into UTC: 03:04:05 at +02:00
						// becomes 01:04:05Z.
						cachedValue = cachedValue.Subtract(offset.OffsetData);
					}

					cachedValue = DateTime.SpecifyKind(cachedValue, DateTimeKind.Utc);
				}
				else
				{
					// Values with no Z or offset are floating times and stay Unspecified, not
					// Local.
					cachedValue = DateTime.SpecifyKind(cachedValue, DateTimeKind.Unspecified);
				}
			}
			catch (SystemException)
			{
				// Some systems use the year 0 date "00001231T000000Z", which cannot be parsed
				if (data.Equals("00001231T000000Z"))
					cachedValue = DateTime.MinValue;
				else
					throw new FormatException(ValueTypes.InvalidDatetimeValue + " (" + data + ")");
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="RenriVel.iCalendar.DateTimeValue"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="RenriVel.iCalendar.DateTimeValue"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="RenriVel.iCalendar.DateTimeValue"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			DateTimeValue bObj = obj as DateTimeValue;
			if(bObj != null)
				return bObj.DateTimeData == DateTimeData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>Hash code for object.</returns>
		public override int GetHashCode()
		{
			return DateTimeData.GetHashCode();
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone()
		{
			return new DateTimeValue(data);
		}
	}

	/// <summary>
	/// Data-time property value for business cards.
	/// </summary>
	public sealed class CardDateTimeValue : DateTimeValue
	{
		/// <summary>
		/// Creates a new instance of the CardDateTimeValue class.
		/// </summary>
		/// <param name="data">The DateTime to get representation from.</param>
		public CardDateTimeValue(DateTime data)
			: base(data)
		{
		}

		/// <summary>
		/// Creates a new instance of the CardDateTimeValue class.
		/// </summary>
		/// <param name="data">String data representation of iCalendar value.</param>
		/// <exception cref="System.FormatException">String data is null or otherwise
		/// not in the correct format for this object.</exception>
		public CardDateTimeValue(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Gets or sets the DateTime data.
		/// </summary>
		/// <value>DateTime.</value>
		public override DateTime DateTimeData
		{
			get { return base.DateTimeData; }
			set
			{
				// Business cards use the extended format with dashes and colons; the base class
				// parser still reads it back.
				data = value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
				if(value.Kind == DateTimeKind.Utc)
					data += "Z";

				cachedValue = value;
			}
		}
	}

	/// <summary>
	/// Date property value.
	/// </summary>
	public class DateValue : Value
	{
		/// <summary>
		/// Cached DateTime value.
		/// </summary>
		protected DateTime cachedValue;

		/// <summary>
		/// Creates a new instance of the DateValue class.
		/// </summary>
		/// <param name="data">The DateTime to get representation from.</param>
		public DateValue(DateTime data)
		{
			DateData = data;
		}

		/// <summary>
		/// Creates a new instance of the DateValue class.
		/// </summary>
		/// <param name="data">String data representation of iCalendar value.</param>
		/// <exception cref="System.FormatException">String data is null or otherwise
		/// not in the correct format for this object.</exception>
		public DateValue(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Gets or sets the DateTime data.
		/// </summary>
		/// <value>DateTime.</value>
		public virtual DateTime DateData
		{
			get { return this.cachedValue; }
			set
			{
				this.data = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				this.cachedValue = value;
			}
		}

		/// <summary>
		/// Cache the strongyl-typed value of the object from the string data.
		/// </summary>
		/// <exception cref="System.FormatException">The string does not contain a valid string representation of a date and time.</exception>
		protected override void CacheValue()
		{
			// Removing the dashes lets "2024-01-02" and "20240102" both parse; any text after the
			// first eight characters is ignored.
			string dataString = data.Replace("-", ""); // Strip dashes for ISO 8601 dates
			try
			{
				// A null string, non-digit text, or an invalid date all end up as the
				// FormatException below.
				cachedValue = new DateTime(Convert.ToInt32(dataString.Substring(0, 4)),
										   Convert.ToInt32(dataString.Substring(4, 2)),
										   Convert.ToInt32(dataString.Substring(6, 2)));
			}
			catch (Exception)
			{
				throw new FormatException(ValueTypes.InvalidDateValue + " (" + data + ")");
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to the current <see cref="RenriVel.iCalendar.DateValue"/>.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with the current <see cref="RenriVel.iCalendar.DateValue"/>.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current
		/// <see cref="RenriVel.iCalendar.DateValue"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals(object obj)
		{
			DateValue bObj = obj as DateValue;
			if(bObj != null)
				return bObj.DateData == DateData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>Hash code for object.</returns>
		public override int GetHashCode()
		{
			return DateData.GetHashCode();
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance.</returns>
		public override object Clone()
		{
			return new DateValue(data);
		}
	}

	/// <summary>
	/// Date property value for business cards.
	/// </summary>
	public sealed class CardDateValue : DateValue
	{
		/// <summary>
		/// Creates a new instance of the CardDateValue class.
		/// </summary>
		/// <param name="data">The DateTime to get representation from.</param>
		public CardDateValue(DateTime data)
			: base(data)
		{
		}

		/// <summary>
		/// Creates a new instance of the CardDateValue class.
		/// </summary>
		/// <param name="data">String data representation of iCalendar value.</param>
		/// <exception cref="System.FormatException">String data is null or otherwise
		/// not in the correct format for this object.</exception>
		public CardDateValue(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Gets or sets the DateTime data.
		/// </summary>
		/// <value>DateTime.</value>
		public override DateTime DateData
		{
			get { return base.DateData; }
			set
			{
				// Written in extended form; DateValue's parser strips the dashes when it is read
				// back.
				this.data = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				this.cachedValue = value;
			}
		}
	}
}
