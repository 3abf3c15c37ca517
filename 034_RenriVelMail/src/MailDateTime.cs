using System;
using System.Buffers;
using System.Globalization;

namespace RenriVel.Mail;

/// <summary>
/// Date and time for <c>internetdate</c> fields.
/// </summary>
public class MailDateTime
{
	private readonly DateTime value;
	private readonly TimeSpan timeZoneOffset;

	/// <summary>
	/// Creates new instance of the <see cref="MailDateTime"/> class.
	/// </summary>
	/// <param name="value">Universal time or time that has timeZoneOffset specified.</param>
	public MailDateTime(DateTime value)
	{
		this.value = value.ToUniversalTime();
		// Offset is local minus universal, so a Local value keeps its zone offset and a Utc value
		// gets zero.
		this.timeZoneOffset = value - this.value;
	}

	/// <summary>
	/// Creates new instance of the <see cref="MailDateTime"/> class.
	/// </summary>
	/// <param name="value">DateTime</param>
	/// <param name="timeZoneOffset">timeZoneOffset</param>
	public MailDateTime(DateTime value, TimeSpan timeZoneOffset)
	{
		// The value is stored as universal time with the offset kept apart, so a Local kind is
		// refused; Unspecified is accepted as is.
		if (value.Kind == DateTimeKind.Local)
			throw new ArgumentException("Non-UTC date used.", nameof(value));
		this.value = value;
		this.timeZoneOffset = timeZoneOffset;
	}

	/// <summary>
	/// Parses the specified <c>internetdate</c> value and creates new instance of the <see cref="MailDateTime"/> class.
	/// </summary>
	/// <param name="rawDateTime"><c>internetdate</c> conforming string.</param>
	/// <exception cref="FormatException"><c>internetdate</c> string is invalidly formatted.</exception>
	public MailDateTime(string rawDateTime)
	{
		// Every field starts at DateTime.MinValue, so a part that is missing or unreadable falls
		// back to its minimum instead of failing.
		int year = DateTime.MinValue.Year;
		int month = DateTime.MinValue.Month;
		int day = DateTime.MinValue.Day;
		int hour = DateTime.MinValue.Hour;
		int minute = DateTime.MinValue.Minute;
		int second = DateTime.MinValue.Second;
		int timeZoneOffset = 0;
		int timeZoneOffsetMin = 0;
		if (rawDateTime == null)
		{
			// Null yields DateTime.MinValue with a zero offset; callers treat MinValue as "no
			// date".
			value = DateTime.MinValue;
			return;
		}
		// Each early return still runs the finally block, which builds the value from whatever
		// fields were read so far.
		try
		{
			HeaderParser parser = new HeaderParser(rawDateTime.AsSpan());
			string word = parser.ReadWord();
			// A period after the weekday, as in "Mon.", is skipped before looking for the comma.
			if (parser.NextCharacter() == '.')
				parser.ReadCharacter();
			parser.SkipCommentAndWhitespace();
			if (parser.NextCharacter() == ',')
			{
				parser.ReadCharacter();
				word = parser.ReadWord();
			}
			else
			{
				// Without a comma, a leading English weekday name is dropped; any other word is
				// taken as the day.
				if (word.Equals("Mon") || word.Equals("Tue") ||
					word.Equals("Wed") || word.Equals("Thu") ||
					word.Equals("Fri") || word.Equals("Sat") ||
					word.Equals("Sun"))
				{
					word = parser.ReadWord();
				}
			}
			if (parser.NextCharacter() == -1)
				return;
			int index;
			// Hyphenated form such as "05-Mar-2024": two-digit day, month name at 3..5, year from
			// 7.
			if (word.Length > 7 && word[2] == '-' && word[6] == '-')
			{
				if (!int.TryParse(word.Substring(0, 2), out day))
					day = DateTime.MinValue.Day;
				month = MailDateTime.MonthFromName(word.Substring(3, 3));
				if (month == -1)
					month = DateTime.MinValue.Month;
				if (!int.TryParse(word.Substring(7), out year))
					year = -1;
			}
			else if (word.Length > 6 && word[1] == '-' && word[5] == '-')
			{
				if (!int.TryParse(word.Substring(0, 1), out day))
					day = DateTime.MinValue.Day;
				month = MailDateTime.MonthFromName(word.Substring(2, 3));
				if (month == -1)
					month = DateTime.MinValue.Month;
				if (!int.TryParse(word.Substring(6), out year))
					year = -1;
			}
			else
			{
				if (!int.TryParse(word, out day))
					day = DateTime.MinValue.Day;
				word = parser.ReadWord();
				month = MailDateTime.MonthFromName(word);
				if (month == -1)
				{
					// invalid month but could be numeric, fix it
					if (!int.TryParse(word, out month) ||
						month < 1 || month > 12)
					{
						month = DateTime.MinValue.Month;
					}
				}
				word = parser.ReadWord();
				if (!int.TryParse(word, out year))
					year = -1;
			}
			// Two-digit years: 19 becomes 2019, 20 becomes 1920, 99 becomes 1999; four-digit years
			// are kept.
			if (year == -1)
				year = DateTime.MinValue.Year;
			else if (year < 20)
				year += 2000;
			else if (year < 1900)
				year += 1900;
			word = parser.ReadWord();
			if (!int.TryParse(word, out hour))
				hour = DateTime.MinValue.Hour;
			parser.SkipCommentAndWhitespace();
			if (parser.ReadCharacter() != ':')
				return;
			word = parser.ReadWord();
			string timeZoneShortCode = null;
			// An offset glued to the minutes or seconds, as in "12:30+0200", is split off and used
			// as the zone.
			if ((index = word.IndexOf('-')) != -1 ||
				(index = word.IndexOf('+')) != -1)
			{
				timeZoneShortCode = word.Substring(index);
				word = word.Substring(0, index);
			}
			if (!int.TryParse(word, out minute))
				minute = DateTime.MinValue.Minute;
			parser.SkipCommentAndWhitespace();
			int character = parser.ReadCharacter();
			if (character == ':')
			{
				word = parser.ReadWord();
				if ((index = word.IndexOf('-')) != -1 || (index = word.IndexOf('+')) != -1)
				{
					timeZoneShortCode = word.Substring(index);
					word = word.Substring(0, index);
				}
				if (!int.TryParse(word, out second))
					second = DateTime.MinValue.Second;
			}
			if (timeZoneShortCode == null)
			{
				parser.SkipCommentAndWhitespace();
				word = parser.ReadWord();
				// When seconds are absent, the character read after the minutes is the first
				// character of the zone (an offset sign or a letter); it is put back in front of the
				// zone word.
				if (character != ':' && character != -1)
				{
					word = ((char)character) + word;
				}
			}
			else
			{
				word = timeZoneShortCode;
			}
			if (word.Length == 5)
			{
				// Numeric offset "+HHMM": first hour digit 0-2, first minute digit 0-5. "-0130"
				// gives -1 hour and -30 minutes so both parts subtract together.
				if ((word[0] == '+' || word[0] == '-') &&
					word[1] >= '0' && word[1] <= '2' &&
					word[2] >= '0' && word[2] <= '9' &&
					word[3] >= '0' && word[3] <= '5' &&
					word[4] >= '0' && word[4] <= '9')
				{
					timeZoneOffset = ((word[1] - '0') * 10) + (word[2] - '0');
					timeZoneOffsetMin = ((word[3] - '0') * 10) + (word[4] - '0');
					if (word[0] == '-')
					{
						timeZoneOffset = -timeZoneOffset;
						timeZoneOffsetMin = -timeZoneOffsetMin;
					}
					return;
				}
			}
			// Single-letter military zones leave the offset at zero.
			if (word.Length == 1 &&
				((word[0] >= 'A' && word[0] <= 'I') ||
				 (word[0] >= 'a' && word[0] <= 'i') ||
				 (word[0] >= 'K' && word[0] <= 'Z')))
				return;
			if (word.Length == 1 &&
				((word[0] >= 'k' && word[0] <= 'z')))
				return;
			// Only these North American names are known; any other name leaves the offset at zero.
			if (word == "EDT")
				timeZoneOffset = -4;
			if (word == "EST")
				timeZoneOffset = -5;
			if (word == "CDT")
				timeZoneOffset = -5;
			if (word == "CST")
				timeZoneOffset = -6;
			if (word == "MDT")
				timeZoneOffset = -6;
			if (word == "MST")
				timeZoneOffset = -7;
			if (word == "PDT")
				timeZoneOffset = -7;
			if (word == "PST")
				timeZoneOffset = -8;
		}
		finally
		{
			try
			{
				// A field combination that makes no valid date, such as day 31 in April, yields
				// DateTime.MinValue with a zero offset.
				value = new DateTime(year, month, day, hour, minute, second, DateTimeKind.Utc);
				// Subtracting the offset turns wall-clock time into universal time: 10:00 at +0200
				// becomes 08:00.
				value = value.AddHours(-timeZoneOffset);
				value = value.AddMinutes(-timeZoneOffsetMin);
				this.timeZoneOffset = new TimeSpan(timeZoneOffset, timeZoneOffsetMin, 0);
			}
			catch (ArgumentException)
			{
				value = DateTime.MinValue;
			}
		}
	}

	/// <summary>
	/// Converts the <see cref="MailDateTime"/> to <see cref="DateTime"/> representing universal time.
	/// </summary>
	/// <param name="mailDateTime"><see cref="MailDateTime"/> instance.</param>
	public static implicit operator DateTime(MailDateTime mailDateTime)
	{
		return mailDateTime.UniversalTime;
	}

	/// <summary>
	/// Gets the universal date and time.
	/// </summary>
	public DateTime UniversalTime => value;

	/// <summary>
	/// Gets the time zone offset.
	/// </summary>
	public TimeSpan TimeZoneOffset => timeZoneOffset;

	/// <summary>
	/// Converts <see cref="MailDateTime"/> value to internet date string compliant string.
	/// </summary>
	/// <returns>An internet date string compliant string representing <see cref="MailDateTime"/> value.</returns>
	public string ToEncodedString()
	{
		// Adding the offset back restores wall-clock time; -1:30 prints as " -0130".
		return (value + timeZoneOffset).ToString(@"ddd, dd MMM yyyy HH:mm:ss", CultureInfo.InvariantCulture) +
			   (timeZoneOffset.Ticks < 0 ? @" -" : @" +") +
			   string.Format(CultureInfo.InvariantCulture, @"{0:00}{1:00}", Math.Abs(timeZoneOffset.Hours),
			                 Math.Abs(timeZoneOffset.Minutes));
	}

	/// <summary>
	/// Gets string representation of the <see cref="MailDateTime"/>.
	/// </summary>
	/// <returns>An internet date string compliant string representing <see cref="MailDateTime"/> value.</returns>
	public override string ToString()
	{
		return ToEncodedString();
	}

	private static int MonthFromName(string name)
	{
		// Month names match case-insensitively; anything else gives -1.
		switch (name.ToLowerInvariant())
		{
			case "jan": return 1;
			case "feb": return 2;
			case "mar": return 3;
			case "apr": return 4;
			case "may": return 5;
			case "jun": return 6;
			case "jul": return 7;
			case "aug": return 8;
			case "sep": return 9;
			case "oct": return 10;
			case "nov": return 11;
			case "dec": return 12;
			default: return -1;
		}
	}
}
