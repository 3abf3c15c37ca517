/*
 * Parses vCard text from a TextReader or Stream into Card objects, or into a single Property from
 * a string. LoadCard checks for the opening BEGIN:VCARD line and clears the card. LoadFromReader
 * then takes one property header at a time until END, and each header goes through LoadProperty,
 * which splits off the group, name and parameters and picks a value type. LoadValues undoes any
 * transfer encoding or charset and dispatches to a static Load*Values helper, which builds Value
 * objects through the StringToDate, StringToTime, StringToTimestamp and StringToUtcOffset parsers.
 * A VERSION property read earlier in a card changes how later properties in that card are parsed,
 * and the two factories decide which concrete property and parameter classes are built.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RenriVel.Utils.Text;
using RenriVel.VObject.Values;
using DateTime = System.DateTime;

namespace RenriVel.VObject
{
    /// <summary>
    /// Reads VCards defined in ver. 2.1, 3.0 and 4.0 formats.
    /// </summary>
    public class CardReader : VObjectReader
    {
        /// <summary>
        /// Supplies the default value type for a property name, tells whether a name is structured
        /// or multi-valued, and builds the final Property from name, parameters and values.
        /// </summary>
        private CardPropertyFactory   propertyFactory;
        /// <summary>
        /// Turns a parameter name and its list of raw string values into a Parameter instance; used
        /// once per parameter found in a header.
        /// </summary>
        private CardParameterFactory  parameterFactory;

        /// <summary>
        /// Initializes a new instance of the CardReader class for reading VCards from a TextReader.
        /// </summary>
        /// <param name="reader">The TextReader that provides the VCard for reading.</param>
        public CardReader(TextReader      reader)
            :this(reader, new CardPropertyFactory(), new CardParameterFactory())
        {
        }

        /// <summary>
        /// Initializes a new instance of the CardReader class for reading VCards from a stream.
        /// </summary>
        /// <param name="stream">The stream that provides the VCard for reading.</param>
        public CardReader(Stream      stream)
            :this(stream, new CardPropertyFactory(), new CardParameterFactory())
        {
        }

        /// <summary>
        /// Initializes a new instance of the CardReader class for reading VCards from a TextReader.
        /// </summary>
        /// <param name="reader">The TextReader that provides the VCard for reading.</param>
        /// <param name="propertyFactory">The CardPropertyFactory used to create instances of implemented properties.</param>
        /// <param name="parameterFactory">The CardParameterFactory used to create instances of implemented parameters.</param>
        public CardReader(TextReader reader, CardPropertyFactory propertyFactory, CardParameterFactory parameterFactory)
            : base(reader)
        {
            this.propertyFactory = propertyFactory;
            this.parameterFactory = parameterFactory;
        }

        /// <summary>
        /// Initializes a new instance of the CardReader class for reading VCards from a stream.
        /// </summary>
        /// <param name="stream">The stream that provides the VCard for reading.</param>
        /// <param name="propertyFactory">The CardPropertyFactory used to create instances of implemented properties.</param>
        /// <param name="parameterFactory">The CardParameterFactory used to create instances of implemented parameters.</param>
        public CardReader(Stream stream, CardPropertyFactory propertyFactory, CardParameterFactory parameterFactory)
            : base(stream)
        {
            this.propertyFactory = propertyFactory;
            this.parameterFactory = parameterFactory;
        }

        /// <summary>
        /// Loads a property from a string. Assumes that the property is defined in version 4.0 of the VCard.
        /// </summary>
        /// <param name="value">The string that contains the formatted property.</param>
        /// <returns>A Property instance.</returns>
        public static Property        LoadProperty(string value)
        {
			// A throwaway reader over the string lets the static entry point reuse the same header
			// and value parsing as whole cards.
			CardReader	reader = new CardReader(new StringReader(value));
			string		line = reader.ReadLineUpToValue();

			// Input with no header line yields null rather than an exception.
			if(line == null)
            	return null;
                
            // No VERSION property is available here, so 4.0 rules decide the default value types
            // and whether text is split on commas.
            return reader.LoadProperty(new Version(4, 0), line);
        }

        /// <summary>
        /// Tries to load a property from a string. Assumes that the property is defined in version 4.0 of the VCard.
        /// </summary>
        /// <param name="value">The string that contains the formatted property.</param>
        /// <returns>A Property instance.</returns>
        public static Property TryLoadProperty(string value)
        {
            try
            {
                // Only FormatException and ArgumentException are turned into null; any other
                // exception type still propagates to the caller.
                return LoadProperty(value);
            }
            catch (FormatException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>
        /// Loads a VCard from the underlying reader.
        /// </summary>
        /// <exception cref="System.FormatException">The VCard is wrongly formatted.</exception>
        /// <param name="card">The vcard where the loaded properties are placed.  The existing properties in the vcard are cleared.</param>
        public void     LoadCard(Card card)
        {
            string      line;
            string      actual;
               
            // Blank lines before the card are skipped; a null from ReadLine ends the loop because
            // null is not equal to the empty string.
            do
            {
				actual = ReadLine();
				line = actual;
           	} while (actual == string.Empty);
            
            // End of input, or any first non-blank line other than BEGIN:VCARD (compared without
            // regard to case), rejects the card before anything is changed.
            if(line == null || !String.Equals(line, "BEGIN:VCARD", StringComparison.OrdinalIgnoreCase))
                throw new FormatException();

            // The card is cleared only after the header is accepted, so a rejected header leaves
            // the existing properties in place.
            card.Properties.Clear();
            try
            {
                LoadFromReader(card);
            }
            catch(ArgumentException e)
            {
                // Argument errors from the factories or parsers are rethrown as FormatException,
                // keeping the original as the inner exception, so callers catch a single type.
                throw new FormatException(e.Message, e);
            }
        }

        /// <summary>
        /// Tries to recover a corrupted vCard by locating the next END:VCARD command.
        /// </summary>
        public void Recover()
        {
            string line;
            string actual;

            do
            {
                // Stops at end of stream, so a card with no END line cannot loop forever.
                if (EndOfStream)
                    break;

                // The END:VCARD line itself is consumed, so the next LoadCard call starts on
                // whatever follows it.
                actual = ReadLine();
                line = actual;
            } while (actual != null && !line.StartsWith("END:VCARD", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Reads property headers until END and adds each parsed property to the card; if input
        /// ends without END, the card keeps the properties read so far.
        /// </summary>
        private void     LoadFromReader(Card   card)
        {
            string  line;
            // Properties before any VERSION property are parsed with 4.0 rules.
            Version version = new Version(4,0);

            while ((line = ReadLineUpToValue()) != null)
            {
                // A second BEGIN inside a card is not supported and rejects the whole card.
                if(line.Equals("BEGIN:", StringComparison.OrdinalIgnoreCase))
                    throw new FormatException();
                else if(line.Equals("END:", StringComparison.OrdinalIgnoreCase))
                {
                    // Reads the rest of the END line that follows the header.
                    ReadLine();
                    // Trailing whitespace and blank lines are skipped so that the stream is
                    // positioned at the next card, or at its end.
                    while (Peek() != -1 && Char.IsWhiteSpace((char) Peek()))
                        Read();
                    return;
                }
                else
                {
                    Property property = LoadProperty(version, line);

                    // Once VERSION is seen, every later property in this card is parsed with that
                    // version, which changes default value types and comma splitting of text.
                    if(property is CardProperties.Version)
                        version = ((CardProperties.Version)property).ToVersion();

                    card.Properties.Add(property);
                }
            }
        }

        /// <summary>
        /// Only a case-insensitive TRUE gives true; every other value, including the empty string,
        /// gives false rather than an error.
        /// </summary>
        private static new Value[]  LoadBooleanValue(string  encodedValue)
        {
            if(String.Equals(encodedValue, "TRUE", StringComparison.OrdinalIgnoreCase))
                return new Value[] {new Values.Boolean(true)};
            else
                return new Value[] {new Values.Boolean(false)};
        }

        /// <summary>
        /// Parses a time of day into a DateTime on day 1 of year 1. Hours, minutes and seconds are
        /// two digits each, with optional colons between them, and an optional fraction is read as
        /// exactly three millisecond digits. Example: 10:30:15.250 gives 10 h, 30 min, 15 s and 250
        /// ms, with kind Unspecified.
        /// </summary>
        private static DateTime    StringToTime(string   value)
        {
            try
            {
                int         offset;
                int         hours = 0;
                int         minutes = 0;
                int         seconds = 0;
                int         fractions = 0;

                // A leading double hyphen means hours and minutes are absent, so only seconds may
                // follow; for example --15 gives 15 seconds.
                if (value.StartsWith("--"))
                {
                    hours = 0;
                    minutes = 0;
                    offset = 2;
                    if (value.Length > offset && Char.IsDigit(value[offset]))
                    {
                        seconds = Int32.Parse(value.AsSpan(offset, 2).ToString());
                        offset += 2;
                    }

                }
                else
                {
                    // A single leading hyphen means the hour is absent and minutes come next; for
                    // example -3015 gives 30 minutes and 15 seconds.
                    if (value.StartsWith("-"))
                    {
                        hours = 0;
                        offset = 1;
                    }
                    else
                    {
                        // Any other form must start with two hour digits; a shorter string makes
                        // AsSpan throw, and the catch below turns that into FormatException.
                        hours = Int32.Parse(value.AsSpan(0, 2).ToString());
                        offset = 2;
                        if (offset < value.Length && value[offset] == ':')
                            ++offset;
                    }

                    // Each later field is read only if a digit follows, so 10 alone gives 10:00:00
                    // and 1030 gives 10:30:00.
                    if (value.Length > offset && Char.IsDigit(value[offset]))
                    {
                        minutes = Int32.Parse(value.AsSpan( offset, 2).ToString());
                        offset += 2;
                        if (offset < value.Length && value[offset] == ':')
                            ++offset;
                        if (value.Length > offset && Char.IsDigit(value[offset]))
                        {
                            seconds = Int32.Parse(value.AsSpan(offset, 2).ToString());
                            offset += 2;
                            if (offset < value.Length && ((value[offset] == ',') | (value[offset] == '.')))
                                ++offset;
                            if (value.Length > offset && Char.IsDigit(value[offset]))
                            {
                                // Exactly three fraction digits are read; fewer remaining
                                // characters make AsSpan throw an ArgumentOutOfRangeException,
                                // which becomes FormatException.
                                fractions = Int32.Parse(value.AsSpan(offset, 3).ToString());
                                offset += 3;
                            }
                        }
                    }
                }

                // Anything left after the time is a zone: a Z gives a UTC time, and any other
                // suffix is parsed by StringToUtcOffset, added to the time and marked as UTC.
                if (value.Length > offset)
                {
                    if (value[offset] == 'Z')
                    {
                        // The Z must be the final character; text after it rejects the value.
                        if (value.Length - 1 != offset)
                            throw new FormatException();
                        return new DateTime(1, 1, 1, hours, minutes, seconds, fractions, DateTimeKind.Utc);
                    }
                    else
                        return new DateTime(1, 1, 1, hours, minutes, seconds, fractions, DateTimeKind.Utc) + StringToUtcOffset(value.Substring(offset));
                }
                
                // With no zone suffix the kind stays Unspecified.
                return new DateTime(1, 1, 1, hours, minutes, seconds, fractions, DateTimeKind.Unspecified);
            }
            catch (IndexOutOfRangeException)
            {
                // Out-of-range indexes and invalid field values, such as hour 25, both surface to
                // callers as FormatException.
                throw new FormatException();
            }
            catch (ArgumentException)
            {
                throw new FormatException();
            }
        }

        /// <summary>
        /// Advances offset over at most maxLength consecutive digits and parses them. If no digit
        /// is found, Int32.Parse gets an empty string and throws FormatException.
        /// </summary>
        private static int  ReadNumber(string value, int maxLength, ref int offset)
        {
            int    start = offset;
            for (int i = 0; i < maxLength; i++)
            {
                if (offset < value.Length && Char.IsDigit(value[offset]))
                    ++offset;
                else
                    break;
            }
            return Int32.Parse(value.AsSpan(start, offset - start).ToString());
        }

        /// <summary>
        /// Parses a date in one of several forms. A date without a year is given year 1909. Year
        /// and month default to 1 when those fields are absent, and hyphens between fields are
        /// optional.
        /// </summary>
        private static DateTime    StringToDate(string   value)
        {
            try
            {
                int offset = 0;

                int year;
                int month = 1;
                int day = 1;
                if (value.StartsWith("--"))
                {
                    // The double-hyphen form carries no year; the month and day are read by the
                    // shared code below.
                    year = 1909;
                    offset = 2;
                }
                else
                {
                    // A bare 4- or 5-character value is read as month and day (MMDD or MM-DD) with
                    // year 1909, so these lengths are never taken as a year.
                    if (value.Length == 4 || value.Length == 5)
                    {
                        year = 1909;
                        month = ReadNumber(value, 2, ref offset);
                        if (value[offset] == '-')
                            ++offset;
                        day = ReadNumber(value, 2, ref offset);
                    }
                    else
                    {
                        // Otherwise up to four year digits are read.
                        year = ReadNumber(value, 4, ref offset);
                        // The hyphen after the year is skipped only when more than three
                        // characters follow it.
                        if (offset < value.Length && value[offset] == '-' && value.Length - offset > 3)
                            ++offset;
                    }
                }

                if (value.Length > offset)
                {
                    // A hyphen where the month should be means the month is absent; month stays 1
                    // and the day is read next.
                    if (value[offset] == '-')
                    {
                        month = 1;
                        ++offset;
                    }
                    else
                        month = ReadNumber(value, 2, ref offset);

                    if (offset < value.Length && value[offset] == '-')
                        ++offset;

                    if (value.Length > offset)
                        day = ReadNumber(value, 2, ref offset);
                }

                // Any year before 1910 combined with February 29 goes to YearlessDateUtils instead
                // of new DateTime; this includes 1909, which has no February 29, so the
                // constructor would throw for it.
                if (year <1910 && month == 2 && day ==29)
                    return YearlessDateUtils.CreateYearlessDate(month, day);

                return new DateTime(year, month, day);
            }
            catch (IndexOutOfRangeException)
            {
                throw new FormatException();
            }
            catch (ArgumentException)
            {
                throw new FormatException();
            }
        }

        /// <summary>
        /// Splits the value at the first T: the part before it is parsed as a date and the part
        /// after it as a time. The result takes the time's kind, so a Z suffix makes the whole
        /// value UTC. A value with no T, or with T at position 0, is parsed as a date only.
        /// </summary>
        private static DateTime     StringToDateTime(string value)
        {
            int index = value.IndexOf('T');

            if(index > 0)
            {
                DateTime time = StringToTime(value.Substring(index + 1));
                return DateTime.SpecifyKind(StringToDate(value.Substring(0, index)).Add(time.TimeOfDay), time.Kind);
            }
            else
                return StringToDate(value);
        }

        /// <summary>
        /// Parses a full timestamp by separating any zone suffix, then any fractional seconds, and
        /// matching the remainder against a fixed list of invariant-culture formats.
        /// </summary>
        private static DateTime     StringToTimestamp(string value)
        {
            string withoutUtcOffset = String.Empty;
            try
            {
                // A Z, plus or minus at index 15 or later is taken as the start of a zone suffix.
                // The compact form yyyyMMddTHHmmss is 15 characters long, so the hyphens inside an
                // extended date always sit at lower indexes and are kept.
                int index = value.LastIndexOfAny(new char[]{'Z', '+', '-'});
            
                if(index >= 15)
                    withoutUtcOffset = value.Substring(0, index);
                else
                    withoutUtcOffset = value;
                // Fractional seconds are removed from the string before ParseExact, because none
                // of the formats accepts them, and are added back as ticks.
                TimeSpan fraction = SplitSecondFraction(ref withoutUtcOffset);

                DateTime timestamp =
                    DateTime.ParseExact(
                        withoutUtcOffset,
                        new[] {"yyyyMMddTHHmmss", "yyyy'-'MM'-'ddTHH':'mm':'ss", "yyyy'-'MM'-'dd", @"yyyy'-'MM'-'dd HH':'mm':'ss", "yyyy'-'MM'-'ddTh':'mm':'ss tt"},
                        CultureInfo.InvariantCulture, DateTimeStyles.None) +
                     fraction;

                // True only when a suffix was cut off; a suffix other than Z is parsed as a UTC
                // offset and added, and in both cases the kind is set to UTC.
                if(index >= withoutUtcOffset.Length)
                {
                    if (!value[index].Equals('Z'))
                        timestamp = DateTime.SpecifyKind(timestamp + StringToUtcOffset(value.Substring(index)), DateTimeKind.Utc);
                    else
                        timestamp = DateTime.SpecifyKind(timestamp, DateTimeKind.Utc);
                }
                return timestamp;

            }
            catch(System.FormatException)
            {
                // Year 0000 cannot be parsed into a DateTime, so this exact literal is mapped to
                // DateTime.MinValue.
                if(value.Equals("00001231T000000Z"))
                    return DateTime.MinValue;

                // Handles the short UTC form without seconds, yyyyMMddTHHmmZ: its Z sits at index
                // 13, below the index-15 threshold, so it was not cut off above and is removed and
                // parsed here.
                if (withoutUtcOffset.Length > 0
                    && withoutUtcOffset[withoutUtcOffset.Length - 1] == 'Z'
                    && DateTime.TryParseExact(withoutUtcOffset.Substring(0, withoutUtcOffset.Length - 1),
                        "yyyyMMddTHHmm", CultureInfo.InvariantCulture,
                        DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var timeStamp))
                    return timeStamp;

                throw new FormatException();
            }
        }

        /// <summary>
        /// Removes a trailing fraction of a second from value and returns it as a TimeSpan. If
        /// anything looks wrong, zero is returned and the string is left unchanged.
        /// </summary>
        private static TimeSpan SplitSecondFraction(ref string value)
        {
            var separatorIndex = value.LastIndexOfAny(new []{',', '.'});
            // The separator must have a digit before it and at least one character after it;
            // otherwise there is no fraction.
            if (separatorIndex <= 0 || separatorIndex == value.Length - 1 || !char.IsAsciiDigit(value[separatorIndex - 1]))
                return TimeSpan.Zero;

            var fractionText = value.AsSpan(separatorIndex + 1);
            // Any non-digit after the separator means this is not a fraction, so the string is
            // left untouched.
            if (fractionText.ContainsAnyExceptInRange('0', '9'))
                return TimeSpan.Zero;

            // A tick is 100 ns, so seven digits is the finest precision that can be kept; any
            // further digits are dropped.
            if (fractionText.Length > 7)
                fractionText = fractionText.Slice(0, 7);

            long fractionTicks = Int64.Parse(fractionText.ToString(), CultureInfo.InvariantCulture);
            // Pads the digits to seven places; for example .5 gives 5 * 10^6 = 5,000,000 ticks,
            // which is 0.5 s.
            for (int i = fractionText.Length; i < 7; ++i)
                fractionTicks *= 10;

            value = value.Substring(0, separatorIndex);
            return TimeSpan.FromTicks(fractionTicks);
        }

        /// <summary>
        /// The whole value is tried first as one date-time. Only if that fails is it split on
        /// commas, with empty items dropped. The list is still empty at that point, because Add
        /// runs only after a successful parse.
        /// </summary>
        private static new Value[]     LoadDateTimeValues(string   encodedValue)
        {
            var values = new List<Value>();
            try
            {
                values.Add(new Values.DateTime(StringToDateTime(encodedValue)));
                return values.ToArray();
            }
            catch (FormatException)
            {
            }

            foreach (string s in encodedValue.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries))
                values.Add(new Values.DateTime(StringToDateTime(s)));

            return values.ToArray(); 
        }

        /// <summary>
        /// Each comma-separated item is typed by its shape: a leading T gives a Time, a T elsewhere
        /// gives a DateTime, and no T gives a Date.
        /// </summary>
        private static new Value[]      LoadDateAndOrTimeValues(string encodedValue)
        {
            List<Value> values = new List<Value>();
            
            foreach(string s in encodedValue.Split(new [] {','}, StringSplitOptions.RemoveEmptyEntries))
			{
				if(s.StartsWith("T"))
					values.Add(new Time(StringToTime(s.Substring(1))));
				else
					if(s.Contains("T"))
						values.Add(new Values.DateTime(StringToDateTime(s)));
					else
						values.Add(new Date(StringToDate(s)));
			}
            
			return values.ToArray();               
        }

        /// <summary>
        /// Like LoadDateTimeValues, one timestamp is tried first and comma splitting is the
        /// fallback. Empty items are not removed here, so an empty item fails to parse.
        /// </summary>
        private static new Value[]      LoadTimestampValues(string encodedValue)
        {
            try
            {
                return new Value[] { new Timestamp(StringToTimestamp(encodedValue)) };
            }
            catch (FormatException)
            {
                return encodedValue.Split(',').Select(s => new Timestamp(StringToTimestamp(s))).ToArray();
            }
        }

        /// <summary>
        /// Every comma-separated item must parse as a date; one bad item fails the whole value.
        /// </summary>
        private static new Value[]      LoadDateValues(string   encodedValue)
        {
            Value[]     result;

            result = encodedValue.Split(',').Select(s => new Date(StringToDate(s))).ToArray();

            return result;               
        }

        /// <summary>
        /// Every comma-separated item must parse as a time; one bad item fails the whole value.
        /// </summary>
        private static new Value[]      LoadTimeValues(Version version, string     encodedValue)
        {
            Value[] result;
            
            result = encodedValue.Split(',').Select(s => new Time(StringToTime(s))).ToArray();

            return result;               
        }

        /// <summary>
        /// Unescapes text and, when a separator is given, splits it into several Text values at
        /// unescaped separators. A backslash followed by n or N becomes a newline, any other
        /// escaped character is kept as is, and a lone trailing backslash is kept. Example with a
        /// comma separator: a\,b,c gives a,b and c.
        /// </summary>
        private static new Value[]              LoadTextValues(string   encodedValue, char? separator)
        {
            var values = new List<Value>();
            var value = StringBuilderCache.Acquire();
            int length = encodedValue.Length;

            // The search set is always the backslash plus the separator, if there is one; the
            // comma case and the no-separator case use shared arrays from Consts.
            var separators = separator != null ? 
                (separator != ',' ? new[] { '\\', separator.Value } : Consts.SPECIAL_CHARS_BACKSLASH_COMMA) : 
                Consts.SPECIAL_CHARS_BACKSLASH;

            int start = 0;
            try
            {
                while (true)
                {
                    // length is the count of characters still unscanned from start, so the search
                    // never runs past the end of the string.
                    var separatorIndex = encodedValue.IndexOfAny(separators, start, length);
                    if (separatorIndex == -1)
                    {
                        value.Append(encodedValue, start, length);
                        values.Add(new Text(value.ToString()));
                        return values.ToArray();
                    }

                    if (encodedValue[separatorIndex] == '\\')
                    {
                        // Two characters are used up here: the backslash and the character it
                        // escapes.
                        length -= separatorIndex - start + 2;

                        if(separatorIndex - start > 0)
                            value.Append(encodedValue, start, separatorIndex - start);

                        // A backslash as the last character has nothing to escape, so it is kept
                        // literally and ends the value.
                        if (separatorIndex + 1 >= encodedValue.Length)
                        {
                            value.Append('\\');
                            values.Add(new Text(value.ToString()));
                            return values.ToArray();
                        }

                        if (encodedValue[separatorIndex + 1] == 'n' || encodedValue[separatorIndex + 1] == 'N')
                        {
                            value.Append('\n');
                            start = separatorIndex + 2;
                        }
                        else
                        {
                            value.Append(encodedValue[separatorIndex + 1]);
                            start = separatorIndex + 2;
                        }
                    }
                    else
                    {
                        // An unescaped separator closes the current value; the builder is reset so
                        // that the next value starts empty.
                        length -= separatorIndex - start + 1;
                        value.Append(encodedValue, start, separatorIndex - start);
                        values.Add(new Text(value.ToString()));
                        value.Length = 0;
                        start = separatorIndex + 1;
                    }
                }
            }
            finally
            {
                // The builder goes back to the cache on every path, including early returns and
                // exceptions.
                StringBuilderCache.Release(value);
            }
        }

        /// <summary>
        /// Splits a structured value into components at unescaped separators. Each component is
        /// then split on commas and unescaped through LoadTextValues, so the result is an array of
        /// string arrays.
        /// </summary>
        private static new Value            LoadStructuredTextValue(string encodedValue)
        {
            var     components = new List<string[]>();
            var     start = 0;
            int     index;
            int     componentStart = 0;

            char[]  separators = Consts.SPECIAL_CHARS_BACKSLASH_SEMICOLON;

            while (true)
            {
                // Any match that is not a backslash closes the current component; escaped
                // characters stay in the component text for LoadTextValues to unescape.
                index = encodedValue.IndexOfAny(separators, start, encodedValue.Length - start);

                if (index == -1)
                {
                    components.Add(LoadTextValues(encodedValue.Substring(componentStart), ',').Cast<Text>().Select(v => v.Value).ToArray());
                    return new StructuredText(components.ToArray());
                }

                if (encodedValue[index] == '\\')
                    start = index + 2;      // skip the special character;
                else
                {
                    // The component runs from componentStart rather than from start, so escaped
                    // sections skipped inside it are kept.
                    components.Add(LoadTextValues(encodedValue.Substring(componentStart, index - componentStart), ',').Cast<Text>().Select(v => v.Value).ToArray());
                    start = componentStart = index + 1;
                }
            }
        }

        /// <summary>
        /// Numbers are parsed with the invariant culture, so a dot is the decimal mark no matter
        /// what the current locale is.
        /// </summary>
        private static new Value[]              LoadFloatValues(string encodedValue, char? separator)
        {
            if(separator != null)
            {
                List<Value> values = new List<Value>();

                foreach(string token in encodedValue.Split(separator.Value))
                    values.Add(new Float(Decimal.Parse(token, CultureInfo.InvariantCulture)));

                return values.ToArray();
            }

            return new Value[] {new Float(Decimal.Parse(encodedValue, CultureInfo.InvariantCulture))};
        }

        /// <summary>
        /// Parses a UTC offset by its length: +HHMM (5 characters), +HH (3), HHMM with no sign (4),
        /// +HHMMSS (7) or +HH:MM (6). Any other length throws FormatException. Example: -0530 gives
        /// 5 h 30 min, which is then negated to -05:30.
        /// </summary>
        private static TimeSpan    StringToUtcOffset(string encodedValue)
        {
            TimeSpan   utcOffset;

            if(encodedValue.Length == 5)
                utcOffset = new TimeSpan(Int32.Parse(encodedValue.AsSpan(1, 2).ToString()), Int32.Parse(encodedValue.AsSpan(3, 2).ToString()), 0);
            else
            if (encodedValue.Length == 3)
                utcOffset = new TimeSpan(Int32.Parse(encodedValue.AsSpan(1, 2).ToString()), 0, 0);
            else
            if (encodedValue.Length == 4)
                utcOffset = new TimeSpan(Int32.Parse(encodedValue.AsSpan(0, 2).ToString()), Int32.Parse(encodedValue.AsSpan(2, 2).ToString()), 0);
            else
            if(encodedValue.Length == 7)
                utcOffset = new TimeSpan(Int32.Parse(encodedValue.AsSpan(1, 2).ToString()), Int32.Parse(encodedValue.AsSpan(3, 2).ToString()), Int32.Parse(encodedValue.AsSpan(5, 2).ToString()));
            else
                if(encodedValue.Length == 6 && encodedValue[3] == ':')
                utcOffset = new TimeSpan(Int32.Parse(encodedValue.AsSpan(1, 2).ToString()), Int32.Parse(encodedValue.AsSpan(4, 2).ToString()), 0);
            else
                throw new FormatException();

            // Only a leading minus changes the sign; a plus or a missing sign leaves the offset
            // positive.
            if(encodedValue[0] == '-')
                return utcOffset.Negate();
        
            return utcOffset;
        }

        private static new Value[]              LoadUtcOffsetValue(string   encodedValue)
        {
            return new Value[] {new UtcOffset(StringToUtcOffset(encodedValue))};
        }

        /// <summary>
        /// Only escaped commas are unescaped; other backslash sequences stay in the URI.
        /// </summary>
        private static new Value[]              LoadUriValue(string encodedValue)
        {
            return new Value[] {new Values.Uri(encodedValue.Replace("\\,", ","))};
        }

        private static new Value[]      LoadLanguageTagValue(string encodedValue)
        {
            return new Value[] {new LanguageTag(encodedValue)};
        }

        /// <summary>
        /// Decodes the raw value text for one property and turns it into typed values. Base64 or
        /// quoted-printable transfer encoding is undone first, or the charset is applied while
        /// reading, and then the value type picks the parser. A value type with no matching branch
        /// throws FormatException.
        /// </summary>
        private Value[]                 LoadValues(Version version, CardParameters.ValueType type, CardParameters.Encoding encoding, CardParameters.Charset charset, 
										bool structured, bool multiValued)
        {
            string  line;

            if (!object.Equals(type, CardParameters.ValueType.Binary))
            {
                // Non-binary Base64 content is decoded to bytes, and those bytes are read as UTF-8
                // text.
                if (object.Equals(encoding, CardParameters.Encoding.Base64))
                {
                    line = ReadUnfoldedLine();
                    var encodedBytes = Convert.FromBase64String(line);
                    line = Encoding.UTF8.GetString(encodedBytes, 0, encodedBytes.Length);
                }
                else if (object.Equals(encoding, CardParameters.Encoding.QuotedPrintable))
                {
                    // Quoted-printable bytes are turned into text with the given charset, or with
                    // ASCII when no charset is set.
                    line = ReadUnfoldedLine();
                    Encoding enc = Encoding.ASCII;
                    if (charset != null)
                        enc = Encoding.GetEncoding((string)charset);
                    // A line ending in = continues on the next physical line, so lines are joined
                    // with CRLF before decoding.
                    while (line.Length > 0 && line[line.Length - 1] == '=')
                        line = line + "\r\n" + ReadLine();
                    var decodedSegment = ExtensionMethods.DecodeQuotedPrintable(line);
                    // Decoded line breaks become the two characters backslash and n, so the later
                    // text parsing turns them back into newlines instead of treating them as line
                    // ends.
                    line = enc.GetString(decodedSegment.Array, decodedSegment.Offset, decodedSegment.Count).Replace("\r", string.Empty).Replace("\n", @"\n");
                    // The decoded buffer comes from the shared ArrayPool, so it is returned once
                    // the text has been built from it.
                    ArrayPool<byte>.Shared.Return(decodedSegment.Array);
                }
                else if (charset != null)
                {
                    string actual = charset.Value;
                    try
                    {
                        Encoding enc = Encoding.GetEncoding(actual);
                        line = ReadUnfoldedLine(enc);
                    }
                    catch
                    {
                        // If the charset name is unknown or reading with it fails, the value is
                        // read again with the reader's default handling.
                        line = ReadUnfoldedLine();
                    }
                }
                else
                    line = ReadUnfoldedLine();

                if (type.Equals(CardParameters.ValueType.Boolean))
                    return LoadBooleanValue(line);
                if (type.Equals(CardParameters.ValueType.Date))
                    return LoadDateValues(line);
                if (type.Equals(CardParameters.ValueType.DateTime))
                    return LoadDateTimeValues(line);
                if (type.Equals(CardParameters.ValueType.DateAndOrTime))
                    return LoadDateAndOrTimeValues(line);
                if (type.Equals(CardParameters.ValueType.Float))
                    return LoadFloatValues(line, ',');
                if (type.Equals(CardParameters.ValueType.Integer))
                    return LoadIntegerValues(line);
                if (type.Equals(CardParameters.ValueType.Text))
                {
                    if (structured) // Labels are structures and look like texts
                        return new[] { LoadStructuredTextValue(line) };
                    else
                    {
                        // Text is split on commas only for version 3 and above and only when the
                        // factory reports the property as multi-valued; otherwise the whole line
                        // is one value, with its escapes still resolved.
                        return LoadTextValues(line, version.Major >= 3 & multiValued ? ',' : (char?)null);
                    }
                }
                if (type.Equals(CardParameters.ValueType.UtcOffset))
                    return LoadUtcOffsetValue(line);
                // A VALUE of URL is read the same way as a URI.
                if (type.Equals(CardParameters.ValueType.Uri) || type.Value == "URL")
                    return LoadUriValue(line);
                if (type.Equals(CardParameters.ValueType.Time))
                    return LoadTimeValues(version, line);
                if (type.Equals(CardParameters.ValueType.Timestamp))
                    return LoadTimestampValues(line);
                if (type.Equals(CardParameters.ValueType.LanguageTag))
                    return LoadLanguageTagValue(line);
            }
            else
                if (encoding == null || object.Equals(encoding, CardParameters.Encoding.Base64) || String.Equals(encoding.Value, "base64", StringComparison.OrdinalIgnoreCase))
                return LoadBinaryValue();

            // Reached by an unhandled non-binary type, or by a binary value whose encoding is not
            // Base64.
            throw new FormatException();
        }

        /// <summary>
        /// Parses one parameter starting at index, just after a semicolon, and leaves index on the
        /// character that ends it.
        /// </summary>
        private Parameter               LoadParameter(string line, ref int index)
        {
            int start = index;
            string value;

            while (index < line.Length && IsNameCharacter(line[index]))
                index++;

            // A name that runs to the end of the line means the header has no value part.
            if(index == line.Length)
                throw new FormatException();

            string name = line.Substring(start, index - start);

            // A name with no equals sign becomes a parameter with no values.
            if(line[index] != '=')
                return parameterFactory.Create(name, new string[0]);

            List<string> values = new List<string>();
            
            do
            {
                // A quoted value runs to the next double quote and may contain semicolons, colons
                // and commas; index ends up just past the closing quote.
                if(line.Length > index + 1 && line[index + 1] == '"')
                {
                    int end = line.IndexOf("\"", index + 2);

                    if(end == -1)
                        throw new FormatException();

                    value = line.Substring(index + 2, end - index - 2);
                    index = end + 1;

                    values.Add(value);
                }
                else
                {
                    // An unquoted value ends at the next semicolon, colon or comma; index is left
                    // on that character so the loop and the caller can see it. Example:
                    // TYPE=work,voice: gives work and voice.
                    int end = line.IndexOfAny(new char[] {';', ':', ','}, index + 1);
                    
                    if(end == -1)
                        throw new FormatException();

                    value = line.Substring(index + 1, end - index - 1);
                    index = end;

                    values.Add(value);
                }
            }
            while (line[index] == ',');

            return parameterFactory.Create(name, values.ToArray());
        }

        /// <summary>
        /// Parses a header of the form group.NAME;param=value:, with the group optional, and then
        /// reads and decodes the property value.
        /// </summary>
        private Property LoadProperty(Version version, string line)
        {
            int index = 0;
            string group = null;
            string value;

            while (index < line.Length && IsNameCharacter(line[index]))
                index++;

            if(index == line.Length)
                throw new FormatException();

            // A dot after the first name marks a group prefix; the name that follows it is the
            // property name.
            if(line[index] == '.')
            {
                group = line.Substring(0, index);

                index++;

                while (index < line.Length && IsNameCharacter(line[index]))
                    index++;

                if(index == line.Length)
                    throw new FormatException();

                value = line.Substring(group.Length + 1, index - group.Length - 1);
            }
            else
                value = line.Substring(0, index);

            ParameterCollection parameters = new ParameterCollection();
            // Parameters are read for as long as a semicolon follows; each call leaves index on
            // the next separator.
            while (line[index] == ';')
            {
                ++index;
                Parameter parameter = LoadParameter(line, ref index);
                parameters.Add(parameter);
            }
            CardParameters.Encoding encoding = parameters.Find<CardParameters.Encoding>();
            CardParameters.ValueType valueType = parameters.Find<CardParameters.ValueType>();
            // With no VALUE parameter, or an unknown one, the factory picks the default type from
            // the version, the name and the encoding. An explicit type is removed from the
            // parameters because it is now held in valueType.
            if (valueType == null || valueType.Equals(CardParameters.ValueType.Unknown))
                valueType = propertyFactory.GetDefaultValueType(version, value, encoding);
            else
                parameters.RemoveAll("VALUE");
            // ENCODING and CHARSET are used up by LoadValues, so they are removed before the
            // property is built.
            if (encoding != null)
                parameters.RemoveAll("ENCODING");
            CardParameters.Charset charset = parameters.Find<CardParameters.Charset>();
            bool structured=propertyFactory.IsStructuredValue(value);
            bool multiValued=propertyFactory.IsMultiValued(value);
            if (charset != null)
                parameters.RemoveAll("CHARSET");
            // Must run after the header has been fully parsed, because it reads the value that
            // follows from the underlying reader.
            Value[] values = LoadValues(version, valueType, encoding, charset,structured,multiValued);
            Property property = propertyFactory.Create(value, parameters, values);
            // The group is set after creation, so the factory never sees it.
            property.Group = group;
            return property;
        }
    }
}
