namespace RenriVel.iCalendar
{
	using System;
	using System.Globalization;
	using System.IO;
	using System.Text;

	using RenriVel.Resources;
	using RenriVel.Streams;

	/// <summary>
	/// Represents binary typed value.
	/// </summary>
	public sealed class BinaryValue : Value
	{
		/// <summary>
		/// Binary data stream.
		/// </summary>
		private ScatteredMemoryStream base64Data;
		
		/// <summary>
		/// Initializes a new instance of the <b>BinaryValue</b> class.
		/// </summary>
		/// <param name="base64Stream">Binary data stream encoded in Base64.</param>
		public BinaryValue(ScatteredMemoryStream base64Stream)
		{
			DataStream = base64Stream;
		}

		/// <summary>
		/// Initializes a new instance of the <b>BinaryValue</b> class.
		/// </summary>
		/// <param name="data">Binary data.</param>
		public BinaryValue(byte[] data)
		{
			BinaryDataStream = new ScatteredMemoryStream(data);
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public BinaryValue(string data) : base(null)
		{
			Data = data;
		}

		/// <summary>
		/// Gets or sets a stream of Base64 encoded binary data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		public ScatteredMemoryStream DataStream
		{
			get
			{
				// Each get wraps the stored data in a new stream, so callers reading or disposing
				// it do not move or close the stored one.
				return new ScatteredMemoryStream(base64Data.ToArray());
			}

			set
			{
				base64Data = value;
			}
		}

		/// <summary>
		/// Gets or sets property value data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public override string Data
		{
			get
			{
				// The stored text is the Base64 form, not the decoded bytes.
				return new StreamReader(DataStream).ReadToEnd();
			}

			set
			{
				// The capacity is the character count; the UTF-8 byte count may differ for
				// non-ASCII text.
				ScatteredMemoryStream stream = new ScatteredMemoryStream(value.Length);
				StreamWriter writer = new StreamWriter(stream);

				writer.Write(value);
				writer.Flush();

				DataStream = stream;
			}
		}

		/// <summary>
		/// Gets or sets property value data in decoded binary format.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public Stream BinaryDataStream
		{
			get
			{
				return new Base64DecodeStream(DataStream);
			}

			set
			{
				// Base64 takes 4 characters for each 3 bytes, so 300 bytes need about 400; the
				// cast truncates, so this is only an initial size.
				ScatteredMemoryStream stream = new ScatteredMemoryStream((int)(value.Length * 4 / 3));
				StreamHelper.CopyStream(new Base64EncodeStream(value), stream);

				DataStream = stream;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		protected override void CacheValue()
		{
			// Nothing to do
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			BinaryValue value = obj as BinaryValue;
			if (value != null)
				return DataStream.Equals(value.DataStream);

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return DataStream.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			// The clone shares the same underlying stream object with this value.
			return new BinaryValue(base64Data);
		}
	}

	/// <summary>
	/// Represents boolean typed value.
	/// </summary>
	public sealed class BooleanValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		private bool cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>BooleanValue</b> class.
		/// </summary>
		/// <param name="data">Boolean data.</param>
		public BooleanValue(bool data)
		{
			BooleanData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public BooleanValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets boolean value data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public bool BooleanData
		{
			get
			{
				return cachedValue;
			}

			set
			{
				// Composed in upper case; parsing in CacheValue accepts "true" in any case and
				// treats all other text as false.
				data = value ? "TRUE" : "FALSE";
				cachedValue = value;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			cachedValue = data.Equals("TRUE", StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			BooleanValue value = obj as BooleanValue;
			if (value != null)
				return value.BooleanData == BooleanData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return BooleanData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new BooleanValue(data);
		}
	}

	/// <summary>
	/// Represents DateTime typed value.
	/// </summary>
	public sealed class CardDateTimeValue : DateTimeValue
	{
		/// <summary>
		/// Initializes a new instance of the <b>CardDateTimeValue</b> class.
		/// </summary>
		/// <param name="data">Date and time data.</param>
		public CardDateTimeValue(DateTime data) : base(data)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public CardDateTimeValue(string data) : base(data)
		{
		}

		/// <summary>
		/// Gets or sets date and time.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		public override DateTime DateTimeData 
		{
			get
			{
				return base.DateTimeData;
			}

			set
			{
				// Example: 5 March 2024 14:30:00 UTC becomes "2024-03-05T14:30:00Z".
				data = value.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

				// If time is UTC time add Z to data
				if (value.Kind == DateTimeKind.Utc)
					data += "Z";

				cachedValue = value;
			}
		}
	}

	/// <summary>
	/// Represents Date typed value.
	/// </summary>
	public sealed class CardDateValue : DateValue
	{
		/// <summary>
		/// Initializes a new instance of the <b>CardDateValue</b> class.
		/// </summary>
		/// <param name="data">Date value.</param>
		public CardDateValue(DateTime data) : base(data)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public CardDateValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets date value.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		public override DateTime DateData 
		{
			get
			{
				return base.DateData;
			}

			set
			{
				data = value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
				cachedValue = value;
			}
		}
	}

	/// <summary>
	/// Represents DateTime typed value.
	/// </summary>
	public class DateTimeValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		protected DateTime cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>DateTimeValue</b> class.
		/// </summary>
		/// <param name="data">Date and time data.</param>
		public DateTimeValue(DateTime data)
		{
			DateTimeData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public DateTimeValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets date and time.
		/// </summary>
		public virtual DateTime DateTimeData 
		{
			get
			{
				return cachedValue;
			}

			set
			{
				// Example: 5 March 2024 14:30:00 UTC becomes "20240305T143000Z"; Local and
				// Unspecified times get no suffix and are written as floating.
				data = value.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture);
				
				if (value.Kind == DateTimeKind.Utc)
					data += "Z";

				cachedValue = value;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			try
			{
				string copyData = data;
				// Positions 0 to 7 hold the date, including the dashes of "yyyy-MM-dd", so a '-'
				// found there is not taken as an offset sign.
				int zuluPos = copyData.LastIndexOfAny(new [] { 'Z', '+', '-' });
				if (zuluPos > 7)
				{
					copyData = data.Substring(0, zuluPos);
				}

				cachedValue = DateTime.ParseExact(copyData, formats, CultureInfo.InvariantCulture,
					DateTimeStyles.None);

				if (zuluPos > 7)
				{
					// Is Zulu time
					if (!data[zuluPos].Equals('Z'))
					{
						UTCOffsetValue value = new UTCOffsetValue(data.Substring(zuluPos));
						// Subtracting the offset turns local time into UTC: "T120000+0200" becomes
						// 10:00 UTC.
						cachedValue = cachedValue.Subtract(value.OffsetData);
					}

					cachedValue = DateTime.SpecifyKind(cachedValue, DateTimeKind.Utc);
				}
				else
				{
					// Is floating time
					cachedValue = DateTime.SpecifyKind(cachedValue, DateTimeKind.Unspecified);
				}
			}
			catch (SystemException)
			{
				// 31.12.0000 00:00 might be encoded to this value,
				// at least windows live calendar does this
				if (data.Equals("00001231T000000Z"))
				{
					// That text is below the range of DateTime, so it is mapped to
					// DateTime.MinValue instead of failing.
					cachedValue = DateTime.MinValue;
				}
				else
				{
					throw new FormatException(
						RenriVel.Resources.iCalendar.ValueTypes.InvalidDatetimeValue + " (" + data + ")");
				}
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			DateTimeValue value = obj as DateTimeValue;
			if (value != null)
				return value.DateTimeData == DateTimeData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return DateTimeData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			// The clone parses the stored text again, so a value set as Local comes back with
			// Unspecified kind.
			return new DateTimeValue(data);
		}


		/// <summary>
		/// Avaible date and time formats.
		/// </summary>
		private static readonly string[] formats =
			new [] { "yyyyMMdd", "yyyyMMddTHHmmss", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss",
				"yyyyMMddTHHmmssFFFFFFF", "yyyyMMddTHHmmss.FFFFFFF",
				"yyyy-MM-ddTHH:mm:ss.FFFFFFF"};
	}

	/// <summary>
	/// Represents date typed value.
	/// </summary>
	public class DateValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		protected DateTime cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>DateValue</b> class.
		/// </summary>
		/// <param name="data">Date value.</param>
		public DateValue(DateTime data)
		{
			DateData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public DateValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets date value.
		/// </summary>
		public virtual DateTime DateData 
		{
			get
			{
				return cachedValue;
			}

			set
			{
                data = value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				cachedValue = value;
			}
		}

		
		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			// Dashes are removed so that "2024-03-05" and "20240305" both read as year, month and
			// day at offsets 0, 4 and 6; any time part after the date is ignored.
			string copyData = data.Replace("-", "");

			try
			{
				cachedValue = new DateTime(
					Convert.ToInt32(copyData.Substring(0, 4)),
					Convert.ToInt32(copyData.Substring(4, 2)),
					Convert.ToInt32(copyData.Substring(6, 2)));
			}
			catch(Exception)
			{
				throw new FormatException(
					RenriVel.Resources.iCalendar.ValueTypes.InvalidDateValue + " (" + data + ")");
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			DateValue value = obj as DateValue;
			if (value != null)
				return value.DateData == DateData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return DateData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new DateValue(data);
		}
	}

	/// <summary>
	/// Represents duration typed value.
	/// </summary>
	public sealed class DurationValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		private TimeSpan cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>DurationValue</b> class.
		/// </summary>
		/// <param name="data">Duration data.</param>
		public DurationValue(TimeSpan data)
		{
			DurationData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public DurationValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets duration value data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public TimeSpan DurationData
		{
			get
			{
				return cachedValue;
			}

			set
			{
				StringBuilder builder = new StringBuilder(value.Ticks < 0 ? "-P" : "P");
                // The day part is written also when the duration is under one second, so zero
                // becomes "P0D" rather than a bare "P".
                if (value.Days != 0 || Math.Abs(value.TotalSeconds) < 1)
				{
					// Days, hours, minutes and seconds are written as absolute values because the
					// sign is already in the "-P" prefix; sub-second parts are dropped.
					builder.AppendFormat("{0}D", Math.Abs(value.Days));
				}
				if (value.Hours != 0 || value.Minutes != 0 || value.Seconds != 0)
				{
					builder.Append("T");

					if (value.Hours != 0)
					{
						builder.AppendFormat("{0}H", Math.Abs(value.Hours));
					}

					if (value.Minutes != 0 || value.Seconds != 0)
					{
						// Minutes are written even when zero if seconds follow, e.g. 1 hour 5
						// seconds gives "PT1H0M5S".
						builder.AppendFormat("{0}M", Math.Abs(value.Minutes));
					}

					if (value.Seconds != 0)
					{
						builder.AppendFormat("{0}S", Math.Abs(value.Seconds));
					}
				}
				data = builder.ToString();
				cachedValue = value;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			int days = 0;
			int hours = 0;
			int minutes = 0;
			int seconds = 0;

			// "P" and "PT" are read as a zero duration.
			if (data == "P" || data == "PT")
			{
				SaveCachedValue(0,0,0,0, false);
				return;
			}

			int curPos;
			if (data.StartsWith("P"))
			{
				curPos = 1;
			}
			else if (data.StartsWith("-P") || data.StartsWith("+P"))
			{
				curPos = 2;
			}
			else
			{
				throw new FormatException(
					RenriVel.Resources.iCalendar.ValueTypes.InvalidDurationValue + " (" + data + ")");
			}

			try
			{
				// Week
				int nPos = data.IndexOf('W');
				if (nPos != -1)
				{
					// A week duration such as "P2W" is 14 days and cannot be combined with other
					// parts.
					days = Convert.ToInt32(data.Substring(curPos, nPos - curPos)) * 7;
						
					SaveCachedValue(days, hours, minutes, seconds, data.StartsWith("-"));
					return;
				}

				// Day
				nPos = data.IndexOf('D');
				if (nPos != -1)
				{
					days = Convert.ToInt32(data.Substring(curPos, nPos - curPos));
					curPos = nPos +1;

					if (curPos == data.Length)
					{
						SaveCachedValue(days, hours, minutes, seconds, data.StartsWith("-"));
						return;
					}
				}
				
				// Time
				if (data[curPos] != 'T')
				{
					throw new FormatException(
						RenriVel.Resources.iCalendar.ValueTypes.InvalidDurationValue + " (" + data + ")");
				}

				curPos++;


				// Hour
				nPos = data.IndexOf('H', curPos);
				if (nPos != -1)
				{
					hours = Convert.ToInt32(data.Substring(curPos, nPos - curPos));
					curPos = nPos + 1;

					if (curPos == data.Length)
					{
						SaveCachedValue(days, hours, minutes, seconds, data.StartsWith("-"));
						return;
					}
				}


				// Minute
				nPos = data.IndexOf('M', curPos);
				if (nPos != -1)
				{
					minutes = Convert.ToInt32(data.Substring(curPos, nPos - curPos));
					curPos = nPos + 1;

					if (curPos == data.Length)
					{
						SaveCachedValue(days, hours, minutes, seconds, data.StartsWith("-"));
						return;
					}
				}


				// Second
				nPos = data.IndexOf('S', curPos);
				if (nPos != -1)
				{
					seconds = Convert.ToInt32(data.Substring(curPos, nPos - curPos));
					curPos = nPos + 1;

					if (curPos == data.Length)
					{
						SaveCachedValue(days, hours, minutes, seconds, data.StartsWith("-"));
						return;
					}
				}

				// Too long value if flow reaches here
				throw new FormatException(
					RenriVel.Resources.iCalendar.ValueTypes.InvalidDurationValue + " (" + data + ")");
			}
			catch(SystemException)
			{
				throw new FormatException(
					RenriVel.Resources.iCalendar.ValueTypes.InvalidDurationValue + " (" + data + ")");
			}
		}

        /// <summary>
		/// Helper method to create and save time span to cache.
		/// </summary>
		/// <param name="days">Days.</param>
		/// <param name="hours">Hours.</param>
		/// <param name="minutes">Minutes.</param>
		/// <param name="seconds">Seconds.</param>
		/// <param name="negate">true to negate values, otherwise false.</param>
		private void SaveCachedValue(int days, int hours, int minutes, int seconds, bool negate)
        {
			cachedValue = new TimeSpan(days, hours, minutes, seconds);
			// A leading '+' counts as positive; only '-' negates.
			if (negate)
				cachedValue = cachedValue.Negate();
        }

        /// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			DurationValue value = obj as DurationValue;
			if (value != null)
				return value.DurationData == DurationData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return DurationData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new DurationValue(data);
		}
	}

	/// <summary>
	/// Represents float typed value.
	/// </summary>
	public sealed class FloatValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		private double cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>FloatValue</b> class.
		/// </summary>
		/// <param name="data">Float data.</param>
		public FloatValue(double data)
		{
			FloatData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public FloatValue(string data) : base(data)
		{
		}


		/// <summary>
		/// Gets or sets float value data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public double FloatData
		{
			get
			{
				return cachedValue;
			}

			set
			{
				// "f" uses the current culture and two decimals, so 1.005 may come out as "1.00"
				// and the decimal separator may be a comma.
				data = value.ToString("f");
				cachedValue = value;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			// Parsing also uses the current culture.
			cachedValue = Convert.ToDouble(data);
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			FloatValue value = obj as FloatValue;
			if (value != null)
				return value.FloatData == FloatData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return FloatData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new FloatValue(data);
		}
	}

	/// <summary>
	/// Represents integer typed value.
	/// </summary>
	public sealed class IntegerValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		private int cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>IntegerValue</b> class.
		/// </summary>
		/// <param name="data">Integer data.</param>
		public IntegerValue(int data)
		{
			IntegerData = data;
		}

		/// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public IntegerValue(string data) : base(data)
		{
		}

		
		/// <summary>
		/// Gets or sets integer value data.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public int IntegerData
		{
			get
			{
				return cachedValue;
			}

			set
			{
				data = value.ToString(CultureInfo.InvariantCulture);
				cachedValue = value;
			}
		}


		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			cachedValue = Convert.ToInt32(data, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			IntegerValue value = obj as IntegerValue;
			if (value != null)
				return value.IntegerData == IntegerData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return IntegerData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new IntegerValue(data);
		}
	}

	/// <summary>
	/// Represents parameter typed value.
	/// </summary>
	public sealed class ParameterValue : Value
	{
		/// <summary>
		/// Cache for value in non-string format.
		/// </summary>
		private string cachedValue;

		/// <summary>
		/// Initializes a new instance of the <b>ParameterValue</b> class.
		/// </summary>
		/// <param name="data">Parameter data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="FormatException">Parameter value is malformed.</exception>
		public ParameterValue(string data) : this(data, ShouldQuoteParamValue(data))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <b>ParameterValue</b> class.
		/// </summary>
		/// <param name="data">Parameter data.</param>
		/// <param name="isQuoted">true if <paramref name="data"/> is already quoted,
		/// false if it should be quoted.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="FormatException">Parameter value is malformed.</exception>
		public ParameterValue(string data, bool isQuoted)
		{
			// Quoted data is stored as given and its surrounding quotes are stripped only for
			// ParameterData.
			if (isQuoted)
			{
				this.data = data;
				CacheValue();
			}
			else
			{
				ParameterData = data;
			}
		}


		/// <summary>
		/// Gets or sets parameter value data.
		/// If parameter is quoted quoting is removed.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Parameter is not valid for iCalendar.</exception>
		public string ParameterData
		{
			get
			{
				return cachedValue;
			}

			set
			{
				SetParameterData(value, false);
			}
		}

		/// <summary>
		/// Sets parameter data which can be set as already quoted or it
		/// will be quoted.
		/// </summary>
		/// <param name="value">Value to set.</param>
		/// <param name="isQuoted">true if <paramref name="value"/> is already quoted,
		/// false if it should be quoted.</param>
		public void SetParameterData(string value, bool isQuoted)
		{
			// The unquoted form is always stored in cachedValue and the quoted form in data.
			data = !isQuoted ? QuoteString(value) : value;
			cachedValue = value;
		}

		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			// Removes the first and last characters when the data begins with a quote, so
			// "\"a;b\"" gives "a;b".
			cachedValue = data.StartsWith("\"") ?
				data.Substring(1, data.Length - 2) : data;
		}

		/// <summary>
		/// Quotes specified string. Checks that string don't contain invalid
		/// ' " ' characters.
		/// </summary>
		/// <param name="str">String to be quoted.</param>
		/// <returns>Quoted string.</returns>
		/// <exception cref="FormatException">String contains invalid characters.</exception>
		private string QuoteString(string str)
		{
			if (str.IndexOf("\"", StringComparison.Ordinal) != -1)
			{
				throw new FormatException(
					string.Format(iCalendar_base.ICalendarParameterNotValid, str));
			}
			
			return "\"" + str + "\"";
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			ParameterValue value = obj as ParameterValue;
			if (value != null)
				return value.ParameterData == ParameterData;

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return ParameterData.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new ParameterValue(data, true);
		}

		/// <summary>
		/// Checks if parameter value should be quoted.
		/// </summary>
		/// <param name="data">Parameter value.</param>
		/// <returns>true if parameter value must be quoted, otherwise false.</returns>
		public static bool ShouldQuoteParamValue(string data)
		{
			// We should not quote the value if it doesn't require it and value is
			// already quoted. Otherwise we might quote the quoted-string.
			// E.g. for parameters like "MAILTO://foo@bar.com" must be quoted.
			return data.IndexOfAny(new [] {';', ':', ','}) == -1 ||
				(data.Length > 1 && data[0] == '"' && data[data.Length - 1] == '"' &&
				data.IndexOf('"', 1, data.Length - 2) == -1);
		}
	}

	/// <summary>
	/// Represents period typed value.
	/// </summary>
	public sealed class PeriodValue : Value
	{
		/// <summary>
		/// Cache for start date value in non-string format.
		/// </summary>
		private DateTimeValue cachedStartValue;

		/// <summary>
		/// Cache for end date value in non-string format.
		/// </summary>
		private DateTimeValue cachedEndValue;

		/// <summary>
		/// Cache for duration value in non-string format.
		/// </summary>
		private DurationValue cachedDurationValue;

		/// <summary>
		/// Initializes a new instance of the <b>PeriodValue</b> class.
		/// </summary>
		/// <param name="startData">Start date.</param>
		/// <param name="durationData">Duration.</param>
		public PeriodValue(DateTime startData, TimeSpan durationData)
		{
			cachedStartValue	= new DateTimeValue(startData);
			cachedDurationValue	= new DurationValue(durationData);

			// PeriodValue holds either an end or a duration, never both; HasDuration tells which
			// one was given.
			ComposeData();
		}

		/// <summary>
		/// Initializes a new instance of the <b>PeriodValue</b> class.
		/// </summary>
		/// <param name="startData">Start date.</param>
		/// <param name="endData">End date.</param>
		public PeriodValue(DateTime startData, DateTime endData)
		{
			cachedStartValue	= new DateTimeValue(startData);
			cachedEndValue		= new DateTimeValue(endData);

			ComposeData();
		}

        /// <summary>
		/// Initializes a new instance of the <b>Value</b> class.
		/// Represents a calendar property value which can't be specialized
		/// in the iCalendar format specification.
		/// </summary>
		/// <param name="data">Property value.</param>
		public PeriodValue(string data) : base(data)
		{
		}


        /// <summary>
		/// Gets or sets start date.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public DateTime StartDateData
		{
			get
			{
				return cachedStartValue.DateTimeData;
			}

			set
			{
				cachedStartValue.DateTimeData = value;
				ComposeData();
			}
		}


	    /// <summary>
		/// Gets or sets duration.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public TimeSpan DurationData
		{
			get
			{
				if (cachedDurationValue != null)
					return cachedDurationValue.DurationData;
				else
					return TimeSpan.MinValue;
			}

			set
			{
				if (cachedDurationValue != null)
				{
					cachedDurationValue.DurationData = value;
				}
				else
				{
					cachedDurationValue = new DurationValue(value);
				}

				// Setting a duration drops the end so the composed text has exactly one second
				// part.
				cachedEndValue = null;

				ComposeData();
			}
		}

		/// <summary>
		/// Returns the value string((${start_datetime}/${end_datetime} or 
		/// ${start_datetime}/${period_length}) for the period date-time value type.
		/// </summary>
		private void ComposeData()
		{
			// Example: "20240305T100000/PT1H30M" or "20240305T100000/20240305T113000".
			data = cachedStartValue.Data + "/" + (HasDuration ?
				cachedDurationValue.Data : cachedEndValue.Data);
		}

		/// <summary>
		/// Gets or sets end date.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="value"/> is null.</exception>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		public DateTime EndDateData
		{
			get
			{
				if (cachedEndValue != null)
					return cachedEndValue.DateTimeData;
				else
					return DateTime.MinValue;
			}

			set
			{
				if (cachedEndValue != null)
				{
					cachedEndValue.DateTimeData = value;
				}
				else
				{
					cachedEndValue = new DateTimeValue(value);
				}

				// Setting an end drops the duration for the same reason.
				cachedDurationValue = null;

				ComposeData();
			}
		}

		/// <summary>
		/// Gets do we have duration or end date.
		/// </summary>
		public bool HasDuration
		{
			get
			{
				return cachedDurationValue != null;
			}
		}

		/// <summary>
		/// Maintains internal cache of the value representations.
		/// </summary>
		/// <exception cref="FormatException">Format of the value is not valid for this type.</exception>
		protected override void CacheValue()
		{
			try 
			{
				int slashPos = data.IndexOf("/", StringComparison.Ordinal);

				cachedStartValue = new DateTimeValue(data.Substring(0, slashPos));
			
				// A second part starting with 'P' or a sign is read as a duration, anything else
				// as an end time.
				if (data[slashPos + 1] == 'P' || data[slashPos + 1] == '-' || data[slashPos + 1] == '+')
				{
					cachedDurationValue = new DurationValue(data.Substring(slashPos + 1));
					cachedEndValue = null;
				}
				else
				{
					cachedEndValue = new DateTimeValue(data.Substring(slashPos + 1));
					cachedDurationValue = null;
				}
			}
			catch(Exception)
			{
				throw new FormatException(RenriVel.Resources.iCalendar.ValueTypes.InvalidPeriodValue);
			}
		}

		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.
		/// </param>
		/// <returns>
		/// true if the specified <see cref="T:System.Object"/> is equal to the current
		/// <see cref="T:System.Object"/>; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			PeriodValue value = obj as PeriodValue;
			if (value != null)
			{
				// Periods are equal when the starts match and the lengths match, so a start with
				// an end equals the same start with the matching duration.
				if (value.StartDateData != StartDateData)
					return false;

				if (value.HasDuration)
				{
					if (HasDuration)
						return value.DurationData == DurationData;
					else
						return value.DurationData == (EndDateData - StartDateData);
				}

				TimeSpan valueDuration = value.EndDateData - value.StartDateData;
				if (HasDuration)
					return valueDuration == DurationData;
				else
					return valueDuration == (EndDateData - StartDateData);
			}

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return data.GetHashCode();
		}

		/// <summary>
		/// Returns an object that is a clone of the current instance.
		/// </summary>
		/// <returns>The cloned object.</returns>
		public override object Clone()
		{
			return new PeriodValue(data);
		}
	}
}
