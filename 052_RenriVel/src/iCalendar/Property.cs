/*
 * Turns one iCalendar or vCard content line into an upper-cased name, an optional group, a
 * parameter list and typed values, and writes it back with Compose. Parsing starts in the
 * line-based constructor and runs through LoadProperty. LoadProperty splits off the name, hands
 * the parameter section to LoadParameters and ReadParameter, and passes the rest to
 * CreatePropertyValue. That method may first undo quoted-printable encoding, pulling continuation
 * lines from the reader, and then picks the value type from the property name. Length reports the
 * characters consumed while parsing, or the composed length for properties built in code.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text;

using RenriVel.Resources;
using RenriVel.Mail;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Implements iCalendar content line & rfc 2426 property line.
	/// </summary>
	public sealed class Property : IProperty, ICloneable
	{
		#region Class Member Declarations

		private string name;
		/// <summary>
		/// Text before the first dot of the name, such as ITEM1 in ITEM1.TEL; it is null when the
		/// name has no dot.
		/// </summary>
		private string group;
		private readonly ValueCollection values = new ValueCollection();
		private readonly ParameterCollection parameters = new ParameterCollection();
		/// <summary>
		/// Zero means unknown, and Length then computes and stores the composed length instead.
		/// </summary>
		private int lengthCache;

		#endregion

		/// <summary>
		/// Default constructor to create new property by string data.
		/// </summary>
		/// <param name="propertyLine">Property data.</param>
		/// <param name="reader">Reader for stream that is producing data for content line, 
		/// so that value parsers can read multiple lines for single property.</param>
		public Property(string propertyLine, CalendarStreamReader reader)
			: this(propertyLine, reader, null)
		{ }

		/// <summary>
		/// Default constructor to create new property by string data.
		/// </summary>
		/// <param name="propertyLine">Content property line.</param>
		/// <param name="reader">Reader for stream that is producing data for content line, 
		/// so that value parsers can read multiple lines for single property.</param>
		/// <param name="component">Component what is owning this property.</param>
		public Property(string propertyLine, CalendarStreamReader reader, Component component)
		{
			// The component is only passed on to CreatePropertyValue; the property is filled
			// entirely from the line and the reader.
			LoadProperty(propertyLine, reader, component);
		}

		/// <summary>
		/// Default constructor to create new property by string data.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="values">Property values.</param>
		public Property(string name, params IValue[] values)
		{
			// Properties built this way start with no parameters and a zero length cache, so
			// Length falls back to the composed text.
			this.name = name;
			this.values.AddRange(values);
		}

		/// <summary>
		/// Default constructor to create new property by string data.
		/// </summary>
		/// <param name="name">Property name.</param>
		/// <param name="values">Property values.</param>
		public Property(string name, IEnumerable<IValue> values)
		{
			this.name = name;
			this.values.AddRange(values);
		}

		#region Private Methods

		// Loads content line property
		private void LoadProperty(string propertyLine, CalendarStreamReader reader, Component component)
		{
			// Compute initial length (decreases length of reader also)
			lengthCache = propertyLine.Length - ((reader != null) ? reader.Position : 0);

			// Read property name
			int pos = propertyLine.IndexOfAny(new char[] { ';', ':' });
			// A line with neither ';' nor ':' has no value separator and cannot be a property.
			if (pos == -1)
				throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, propertyLine));
			// Only the first separator matters here; in NOTE;LANGUAGE=en:Hi it is the ';' at index
			// 4, so the name is NOTE.
			LoadPropertyName(propertyLine.Substring(0, pos));

			// Read property parameters
			if (propertyLine[pos] == ';')
			{
				// Skips the ';' so parsing starts on the first parameter name; LoadParameters
				// returns with pos on the ':' that ends the parameters (index 16 in the NOTE
				// example).
				pos++;
				LoadParameters(ref pos, propertyLine);
			}
			// Steps past the ':' from either branch, so the value starts at index 17 ("Hi") in the
			// NOTE example.
			pos++;

			// Read rest property value
			string propertyValue = propertyLine.Substring(pos);
			// An empty value after ':' leaves the value list empty instead of adding an empty
			// value.
			if (!string.IsNullOrEmpty(propertyValue))
				values.AddRange(CreatePropertyValue(propertyValue, reader, component));

			// Value parsers may advance the reader, so the cached length is the line length plus
			// that advance: a 40-character line with reader position 100 before and 160 after
			// gives 40 - 100 + 160 = 100.
			if (reader != null)
				lengthCache += reader.Position;
		}

		private void LoadPropertyName(string propertyName)
		{
			// Upper-casing here is what lets the case labels in CreatePropertyValue match names
			// written in any case.
			propertyName = propertyName.ToUpper();

			int pos = propertyName.IndexOf('.');

			if (pos != -1)
			{
				// A name ending in a dot, such as ITEM1., would leave an empty property name, so
				// it is rejected.
				if (pos + 1 >= propertyName.Length)
					throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, propertyName));

				this.name = propertyName.Substring(pos + 1);
				this.group = propertyName.Substring(0, pos);

				// The group is also stored as a parameter with no values, added before any parsed
				// parameters, so Compose writes it after the name as ";ITEM1" and not as a dotted
				// prefix.
				this.parameters.Add(new Parameter(this.group));
			}
			else
			{
				this.name = propertyName;
				this.group = null;
			}
		}

		private static byte[] DecodeQuotedPrintable(string qpString)
		{
			byte[] bytes;
			int count = 0;

			// Each input character yields at most one byte, so the input length is an upper bound
			// and the array is trimmed at the end.
			bytes = new byte[qpString.Length];

			int i = 0;
			while (i < qpString.Length)
			{
				char c = qpString[i];

				// quoted printable escape
				// look for '=XX' where XX is a hex value
				// special case for soft line breaks
				//  if the = is followed by CR, skip all following CR & LF

				if (c == '=' && i + 1 < qpString.Length)
				{
					// An '=' followed by CR is a soft line break: the '=' and CR are skipped, then
					// every following CR or LF, and no byte is written.
					if (qpString[i + 1] == '\r')
					{
						i += 2;

						while (i < qpString.Length)
						{
							if (qpString[i] != '\n' && qpString[i] != '\r')
								break;
							i++;
						}

						continue;
					}
					else if (i + 2 < qpString.Length)
					{
						string hex = qpString.Substring(i + 1, 2);
						try
						{
							// Text that is not hex, as in "=G1", throws here, is caught, and the
							// '=' falls through to be copied literally.
							int value = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
							bytes[count++] = (byte)value;
							i += 3;
							continue;
						}
						catch (System.FormatException) { }
					}
				}

				// Keeps only the low 8 bits of the character; "a=3Db" decodes to the three bytes
				// a, 0x3D and b.
				bytes[count++] = (byte)qpString[i];
				i++;
			}

			byte[] outbytes = new byte[count];

			Array.Copy(bytes, outbytes, count);

			return outbytes;
		}

		private IEnumerable<IValue> CreatePropertyValue(string data, CalendarStreamReader reader, Component component)
		{
			IParameter encoding = parameters.Find("ENCODING"),
				charset = parameters.Find("CHARSET");

			// Decoding is attempted only when ENCODING carries exactly one value.
			if (encoding != null && encoding.Values.Count == 1)
			{
				// ASCII is used unless CHARSET carries exactly one value that names another
				// encoding.
				Encoding dataEncoding = Encoding.ASCII;

				if (charset != null && charset.Values.Count == 1)
					dataEncoding = CharsetEncoding.GetEncoding(charset.Values[0].Data);

				// The cast relies on parsed parameter values always being ParameterValue, as
				// CreateParameterValue builds them; encodings other than quoted-printable leave
				// the data and parameters unchanged.
				switch (((ParameterValue)encoding.Values[0]).ParameterData.ToLowerInvariant())
				{
					case "quoted-printable":
						// A trailing '=' marks a soft break that continues on the next physical
						// line, so lines are joined with CRLF for the decoder to drop; this path
						// needs a non-null reader.
						while (data.Length > 0 && data[data.Length - 1] == '=')
							data += "\r\n" + reader.ReadLine();

						// After decoding, CR characters are dropped and each LF becomes the
						// two-character text escape "\n", so the value stays on one line.
						data = dataEncoding.GetString(DecodeQuotedPrintable(data))
							.Replace("\r", string.Empty)
							.Replace("\n", "\\n");

						// The data is now plain text, so the encoding parameters are removed and
						// Compose will not write them again.
						this.parameters.Remove("ENCODING");
						this.parameters.Remove("CHARSET");
						break;
				}
			}

			// The upper-cased name chooses the value type; any name without a case gets a plain
			// Value.
			switch (name)
			{
				//
				// Common properties
				//
				case "COMMENT":
				case "DESCRIPTION":
					return new IValue[] { new TextValue(data, true) };

				case "CREATED":
				case "DTSTAMP":
				case "LAST-MODIFIED":
					return new IValue[] { new DateTimeValue(data) };

				// BASE64 encoding or VALUE=BINARY, both compared ignoring case, select binary
				// data; anything else is treated as a URI.
				case "ATTACH":
					IParameter encodingParameter = this.parameters.Find("ENCODING");

					if (encodingParameter != null && encodingParameter.Values.Count == 1 && ((ParameterValue)encodingParameter.Values[0]).ParameterData.Equals("BASE64", StringComparison.InvariantCultureIgnoreCase))
						return new IValue[] { new BinaryValue(data) };
					else
					{
						IParameter valueParameter = this.parameters.Find("VALUE");

						if (valueParameter != null && valueParameter.Values.Count == 1 && ((ParameterValue)valueParameter.Values[0]).ParameterData.Equals("BINARY", StringComparison.InvariantCultureIgnoreCase))
							return new IValue[] { new BinaryValue(data) };
						else
							return new IValue[] { new URIValue(data) };
					}

				case "SOURCE":
					return new IValue[] { new URIValue(data) };


				case "NAME":
				case "KIND":
				case "X-KIND":
				case "X-ADDRESSBOOKSERVER-KIND":
					return new IValue[] { new TextValue(data, true) };


				//
				// vCard properties (vCard is RFC 2426)
				//
				case "FN":
					return new IValue[] { new TextValue(data, true) };

				case "N":
					return new IValue[] { new StructuredTextValue(data) };

				// NICKNAME and CATEGORIES may hold several comma-separated values, and each piece
				// becomes its own TextValue.
				case "NICKNAME":
					List<IValue> values = new List<IValue>();
					foreach (string value in SplitValues(data))
						values.Add(new TextValue(value, true));
					return values.ToArray();

				case "PHOTO":
					IParameter valueParameter2 = this.parameters.Find("VALUE");

					if (valueParameter2 != null && valueParameter2.Values.Count == 1 && ((ParameterValue)valueParameter2.Values[0]).ParameterData.Equals("URI", StringComparison.InvariantCultureIgnoreCase))
						return new IValue[] { new URIValue(data) };
					else if (data.StartsWith("https://") || data.StartsWith("http://") || data.StartsWith("data:"))
						return new IValue[] { new URIValue(data) };
					else
						return new IValue[] { new BinaryValue(data) };


				// VALUE=text keeps the raw text; any other or missing VALUE parses it as a
				// date-time.
				case "BDAY":
					IParameter valueParameter3 = this.parameters.Find("VALUE");

					if (valueParameter3 != null && valueParameter3.Values.Count == 1 && ((ParameterValue)valueParameter3.Values[0]).ParameterData.Equals("text", StringComparison.OrdinalIgnoreCase))
						return new IValue[] { new TextValue(data, true) };
					else
						return new IValue[] { new CardDateTimeValue(data) };

				case "DDAY":
					IParameter valueParameter4 = this.parameters.Find("VALUE");

					if (valueParameter4 != null && valueParameter4.Values.Count == 1 && ((ParameterValue)valueParameter4.Values[0]).ParameterData.Equals("text", StringComparison.OrdinalIgnoreCase))
						return new IValue[] { new TextValue(data, true) };
					else
						return new IValue[] { new CardDateTimeValue(data) };

				case "BIRTH":
				case "DEATH":
				case "GENDER":
				case "X-WAB-GENDER":
				case "SEX":
					return new IValue[] { new TextValue(data, true) };

				case "ADR":
					return new IValue[] { new StructuredTextValue(data) };

				case "LABEL":
					return new IValue[] { new TextValue(data, true) };

				case "TEL":
					return new IValue[] { new URIValue(data) };

				case "EMAIL":
				case "IMPP":
				case "LANG":
					return new IValue[] { new TextValue(data, true) };

				case "TZ":
				case "GEO":
				case "TITLE":
				case "ROLE":
					return new IValue[] { new TextValue(data, true) };

				case "LOGO":
					IParameter valueParameter5 = this.parameters.Find("VALUE");

					if (valueParameter5 != null && valueParameter5.Values.Count == 1 && ((ParameterValue)valueParameter5.Values[0]).ParameterData.Equals("URI", StringComparison.InvariantCultureIgnoreCase))
						return new IValue[] { new URIValue(data) };
					else
						return new IValue[] { new BinaryValue(data) };

				case "ORG":
					return new IValue[] { new StructuredTextValue(data) };

				case "X-ADDRESSBOOKSERVER-MEMBER":
				case "X-MEMBER":
				case "MEMBER":
					return new IValue[] { new URIValue(data) };

				case "RELATED":
					return new IValue[] { new TextValue(data, true) };

				case "CATEGORIES": // Implicitly comma separated values
					List<IValue> textValueCollection = new List<IValue>();

					foreach (string value in SplitValues(data))
						textValueCollection.Add(new TextValue(value, true));

					return textValueCollection.ToArray();

				case "NOTE":
					return new IValue[] { new TextValue(data, true) };

				case "PRODID":
					return new IValue[] { new TextValue(data, true) };

				case "SORT-STRING":
					return new IValue[] { new TextValue(data, true) };

				case "SOUND":
					// Uses the ENCODING parameter found before decoding; a single value "b",
					// ignoring case, means inline binary data.
					IParameter typeParameter = encoding;

					if (typeParameter != null && typeParameter.Values.Count == 1 && ((ParameterValue)typeParameter.Values[0]).ParameterData.Equals("b", StringComparison.OrdinalIgnoreCase))
						return new IValue[] { new BinaryValue(data) };
					else
						return new IValue[] { new URIValue(data) };


				case "UID":
					return new IValue[] { new TextValue(data, true) };

				case "URL":
					return new IValue[] { new URIValue(data) };

				case "VERSION":
					return new IValue[] { new TextValue(data, true) };

				case "CLASS":
					return new IValue[] { new TextValue(data, true) };

				case "KEY":
					// KEY follows the same ENCODING=b test as SOUND but falls back to text instead
					// of a URI.
					IParameter keyTypeParameter = encoding;

					if (keyTypeParameter != null && keyTypeParameter.Values.Count == 1 && ((ParameterValue)keyTypeParameter.Values[0]).ParameterData.Equals("b", StringComparison.OrdinalIgnoreCase))
						return new IValue[] { new BinaryValue(data) };
					else
						return new IValue[] { new TextValue(data, true) };


				case "FBURL":
					return new IValue[] { new URIValue(data) };

				case "CALADRURI":
					return new IValue[] { new URIValue(data) };

				case "CALURI":
					return new IValue[] { new URIValue(data) };

				case "ORGANIZER":
				case "ATTENDEE":
					return new IValue[] { new CalAddressValue(data) };

				// Unlike BDAY and DDAY, the date branch here builds a DateTimeValue, not a
				// CardDateTimeValue.
				case "ANNIVERSARY":
					IParameter valueParameter6 = this.parameters.Find("VALUE");

					if (valueParameter6 != null && valueParameter6.Values.Count == 1 && ((ParameterValue)valueParameter6.Values[0]).ParameterData.Equals("text", StringComparison.OrdinalIgnoreCase))
						return new IValue[] { new TextValue(data, true) };
					else
						return new IValue[] { new DateTimeValue(data) };

				//
				// Non-standard properties
				//

				 // -> DateTime
				case "X-MOZ-LASTACK":
				case "X-MOZ-SNOOZE":
					return new IValue[] { new DateTimeValue(data) };

				// -> Text
				case "X-OUTLOOK-APPOINTMENT-COLOR":
				case "OFFICE":
				case "X-EM-BANKACCOUNT":
				case "X-MS-INTERESTS":
				case "X-SALUTATION":
				case "X-JABBER":
				case "X-AIM":
				case "X-MS-ASSISTANT":
				case "X-MS-MANAGER":
				case "X-MS-SPOUSE":
				case "X-MS-CHILD":
					return new IValue[] { new TextValue(data, true) };

				// -> Integer
				case "X-OUTLOOK-BUSY-STATUS":
					return new IValue[] { new IntegerValue(data) };

				case "X-MICROSOFT-CDO-BUSYSTATUS":
					return new IValue[] { new TextValue(data, true) };

				case "X-GOOGLE-CALENDAR-CONTENT-DISPLAY":
				case "X-GOOGLE-CALENDAR-CONTENT-TYPE":
				case "X-GOOGLE-CALENDAR-CONTENT-TITLE":
				case "X-GOOGLE-CALENDAR-CONTENT-URL":
				case "X-GOOGLE-CALENDAR-CONTENT-ICON":
				case "X-GOOGLE-CALENDAR-CONTENT-GADGET-PREF":
					return new IValue[] { new TextValue(data, true) };

				case "X-GOOGLE-CALENDAR-CONTENT-WIDTH":
				case "X-GOOGLE-CALENDAR-CONTENT-HEIGHT":
					return new IValue[] { new IntegerValue(data) };


				case "X-GOOGLE-CALENDAR-GUESTS-CAN-INVITE-OTHERS":
				case "X-GOOGLE-CALENDAR-GUESTS-CAN-MODIFY":
				case "X-GOOGLE-CALENDAR-GUESTS-CAN-SEE-OTHER-GUESTS":
				case "X-GOOGLE-CALENDAR-ANYONE-CAN-ADD-SELF":
					return new IValue[] { new BooleanValue(data) };

				case "X-GOOGLE-CALENDAR-COLOR-ID":
					return new IValue[] { new TextValue(data, true) };

				case "X-GOOGLE-EXTPROP":
					return new IValue[] { new TextValue(data, true) };

				case "X-SERVER-SCHEDULED":
					return new IValue[] { new TextValue(data, true) };

				//
				// Rest
				//
				default:
					return new IValue[] { new Value(data) };
			}
		}

		/// <summary>
		/// Splits at commas not escaped by an odd number of backslashes and keeps the escapes in
		/// the pieces. For a,b\,c the comma at index 1 splits off "a"; the comma at index 4 has one
		/// backslash before it and is skipped; the tail gives "b\,c". Empty input yields one empty
		/// string, and a trailing comma yields a trailing empty string.
		/// </summary>
		private static IEnumerable<string> SplitValues(string data)
		{
			List<string> list = new List<string>();

			// Extract values
			int len = 0;
			for (int i = 0; i < data.Length; i++)
			{
				bool multiple = false;
				// When no comma is left this is -1; the backslash count then finds nothing, and
				// the branch below ends the loop.
				i = data.IndexOf(',', i);

				int x = i - 1;
				// The x > 0 test means a backslash at index 0 is never counted.
				while (x > 0 && data[x--].Equals('\\'))
					multiple = !multiple;

				if (!multiple)
				{
					if (i == -1)
					{
						// Setting i to the length ends the loop; the final piece is added after
						// it.
						i = data.Length;
					}
					else
					{
						list.Add(data.Substring(len, i - len));
						len = i + 1;
					}
				}
			}

			// Least string value
			list.Add(data.Substring(len));

			return list;
		}

		// Loads parameters from content line property value. Pos will be position of value after load.
		private void LoadParameters(ref int pos, string parametersString)
		{
			// Each ReadParameter call leaves pos on the ';' or ':' that ended the parameter, so
			// the loop stops on ':' and skips each ';'.
			while (pos < parametersString.Length)
			{
				ReadParameter(ref pos, parametersString);
				if (parametersString[pos] == ':')
					return;
				pos++;
			}
			// Running out of text means the parameters were never followed by ':' and a value.
			throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, parametersString));
		}

		// Reads parameter and moves pos on parameter value separator ':' or next parameter separator ';'
		private void ReadParameter(ref int pos, string parametersString)
		{
			ValueCollection values = new ValueCollection();

			// Read parameter name
			int nextPos = parametersString.IndexOfAny(new char[] { ';', ':', '=' }, pos);
			if (nextPos == -1)
				throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, parametersString));
			string name = parametersString.Substring(pos, nextPos - pos);

			// Parse value of parameter by type of separator
			if (parametersString[nextPos] == '=')
			{
				pos = nextPos + 1;
				while (pos < parametersString.Length)
				{
					switch (parametersString[pos])
					{
						case ';': // Paramater separator
						case ':': // Value separator
							// The parameter is stored only when its terminator is reached, with
							// pos left on that character for LoadParameters.
							parameters.Add(new Parameter(name, values));
							return;

						// Commas only separate values, so A=x,,y gives two values and A=; gives
						// none.
						case ',': // Next value inside parameter
							pos++;
							continue;

						// The quotes stay in the stored value, and ';', ':' or ',' between them do
						// not end it.
						case '"': // Blindly search for next " even if it's not valid End Of Quoted Data
							int endPos = parametersString.IndexOf('"', pos + 1);
							if (endPos == -1)
								throw new FormatException(string.Format(iCalendar_base.ICalendarParameterNotValid, parametersString));
							values.Add(CreateParameterValue(name, parametersString.Substring(pos, endPos - pos + 1)));
							pos = endPos + 1;
							break;

						default:
							// An unquoted value ends at the next ',', ';' or ':'; pos is left on
							// that character so the switch handles it next.
							int valueEndPos = parametersString.IndexOfAny(new char[] { ',', ';', ':' }, pos);
							if (valueEndPos == -1)
								throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, parametersString));

							string paramValue = parametersString.Substring(pos, valueEndPos - pos);
							pos = valueEndPos;

							values.Add(CreateParameterValue(name, paramValue));
							break;
					}
				}
				// The text ended before a ';' or ':' closed the parameter.
				throw new FormatException(string.Format(iCalendar_base.ICalendarPropertyNotValid, parametersString));
			}
			else
			{
				pos = nextPos;
				parameters.Add(new Parameter(name, values));
			}
		}

		private static IValue CreateParameterValue(string name, string data)
		{
			// Every parsed value becomes a ParameterValue whatever the parameter name, which the
			// ParameterValue casts in CreatePropertyValue rely on.
			Value value = new ParameterValue(data, true);
			return value;
		}

		#endregion


		#region Public Properties

		/// <summary>
		/// Gets property name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets property group.
		/// </summary>
		public string Group
		{
			get { return group; }
		}

		/// <summary>
		/// Gets property values.
		/// </summary>
		public ValueCollection Values
		{
			get { return values; }
		}

		/// <summary>
		/// Gets property parameters.
		/// </summary>
		public ParameterCollection Parameters
		{
			get { return parameters; }
		}

		public string CapitalizedName => Name.ToUpper();

		#endregion


		/// <summary>
		/// Composes property and returns data string.
		/// </summary>
		/// <returns>Returns property as string.</returns>
		public string Compose()
		{
			// Produces NAME;P1;P2:values; each parameter adds its own ';' through
			// ParameterCollection.Compose.
			return this.name + this.parameters.Compose() + ':' + this.values.Compose();
		}

		/// <summary>
		/// Calculates and returns length of this property line in characters.
		/// </summary>
		public int Length
		{
			get
			{
				// After parsing, this is the number of characters consumed, which can differ from
				// the composed length, for example after quoted-printable decoding; a zero cache
				// is replaced by the composed length and kept.
				int len = lengthCache;
				if (len == 0)
					lengthCache = len = ComputeLength();
				return len;
			}
		}

		private int ComputeLength()
		{
			return Compose().Length;
		}

		/// <summary>
		/// Returns only the name, without parameters or values.
		/// </summary>
		public override string ToString() => this.Name;

		public object Clone()
		{
			List<IValue> values = new List<IValue>();

			foreach (IValue value in this.values)
				values.Add(value.Clone() as IValue);

			// The name constructor leaves group null on the clone; a group parameter is still
			// copied with the other parameters below.
			Property clone = new Property(this.Name, values);

			foreach (IParameter parameter in this.parameters)
				clone.parameters.Add(parameter.Clone() as IParameter);

			// Copying the cache makes the clone report the same Length as the original, including
			// a length measured while parsing.
			clone.lengthCache = this.lengthCache;

			return clone;
		}
	}
}
