/*
 * Serializes a card as vCard-style text: a BEGIN line, one content line per property, then an END
 * line, all ended with CRLF. WriteCard walks the properties in order and tracks the version, so
 * date-times are formatted for it. WriteProperty builds each content line in a StringBuilder from
 * the group, name, parameters, an inferred VALUE parameter and the values, then folds it onto the
 * writer. GetValueType picks the value kind from the runtime type, and the private Write*Value
 * helpers append each kind's text form.
 */
namespace VObject
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    public class CardWriter
    {
        /// <summary>
        /// Characters WriteTextValue treats specially: backslash, semicolon and comma get a
        /// backslash prefix, newline becomes \n, carriage return is dropped and ']' has its own
        /// rule.
        /// </summary>
        private static readonly char[] escapableChars = new char[] { '\\', ';', ',', '\r', '\n', ']' };

        private TextWriter writer;
        private CardPropertyFactory propertyFactory;

        public CardWriter(TextWriter writer)
        {
            this.writer = writer;
            this.propertyFactory = new CardPropertyFactory();
            // Sets the line terminator on the caller's writer itself, so every WriteLine here, and
            // any later use of that writer, ends lines with CRLF.
            writer.NewLine = "\r\n";
        }

        public void WriteCard(Card card)
        {
            this.writer.WriteLine("BEGIN:" + card.Name);
            // Until a VERSION property is met the card is written as version 4.0; the version
            // applies only to properties after it, so earlier date-times keep the 4.0 format.
            Version version = new Version(4, 0);
            foreach (Property property in card.Properties)
            {
                if (property is CardProperties.Version)
                    version = ((CardProperties.Version)property).ToVersion();
                this.WriteProperty(version, property);
            }
            this.writer.WriteLine("END:" + card.Name);
        }

        /// <summary>
        /// Maps a value's runtime type to the VALUE parameter describing it, testing types in the
        /// listed order; structured text reports as plain text, and any other type throws
        /// NotSupportedException.
        /// </summary>
        private CardParameters.ValueType GetValueType(Value value)
        {
            if (value is Values.Binary)
                return CardParameters.ValueType.Binary;
            if (value is Values.Boolean)
                return CardParameters.ValueType.Boolean;
            if (value is Values.Date)
                return CardParameters.ValueType.Date;
            if (value is Values.DateTime)
                return CardParameters.ValueType.DateTime;
            if (value is Values.Float)
                return CardParameters.ValueType.Float;
            if (value is Values.Integer)
                return CardParameters.ValueType.Integer;
            if (value is Values.LanguageTag)
                return CardParameters.ValueType.LanguageTag;
            if (value is Values.Text)
                return CardParameters.ValueType.Text;
            if (value is Values.StructuredText)
                return CardParameters.ValueType.Text;
            if (value is Values.Time)
                return CardParameters.ValueType.Time;
            if (value is Values.Timestamp)
                return CardParameters.ValueType.Timestamp;
            if (value is Values.Uri)
                return CardParameters.ValueType.Uri;
            if (value is Values.UtcOffset)
                return CardParameters.ValueType.UtcOffset;
            throw new NotSupportedException();
        }

        public void WriteProperty(Version version, Property property)
        {
            StringBuilder builder = new StringBuilder();

            // A null group writes nothing, so the line starts with the bare name; a group such as
            // item1 gives item1.TEL.
            if (property.Group != null)
            {
                builder.Append(property.Group);
                builder.Append('.');
            }
            builder.Append(property.Name);

            foreach (Parameter parameter in property.Parameters)
            {
                builder.Append(";");
                builder.Append(parameter.Name);
                builder.Append("=");

                // Multi-value parameters are joined with commas, each part quoted separately if
                // needed, e.g. TYPE=work,voice.
                CardParameters.MultiValueParameter multivalue = parameter as CardParameters.MultiValueParameter;
                if (multivalue != null)
                {
                    bool first = true;
                    foreach (string parameterValue in multivalue.Values)
                    {
                        if (!first)
                            builder.Append(",");
                        WriteParameterValue(builder, parameterValue);
                        first = false;
                    }
                }
                else
                    WriteParameterValue(builder, parameter.Value);
            }

            CardParameters.ValueType valueType = this.GetValueType(property.Value);
            // The value kind is written explicitly only when it differs from the default the
            // factory gives for this version, property name and ENCODING parameter.
            if (!object.Equals(valueType, this.propertyFactory.GetDefaultValueType(version, property.Name, property.Parameters.Find<CardParameters.Encoding>())))
            {
                builder.Append(";VALUE=");
                WriteParameterValue(builder, valueType.Value);
            }

            // Binary values are written as base64 below, so the line also declares that encoding.
            if (object.Equals(valueType, CardParameters.ValueType.Binary))
                builder.Append(";ENCODING=b");

            // The first value follows a colon and later ones follow commas, so values a and b give
            // :a,b.
            char seperator = ':';
            foreach (Value value in property.Values)
            {
                builder.Append(seperator);
                if (value is Values.Binary)
                    WriteBinaryValue(builder, ((Values.Binary)value).Value);
                else if (value is Values.Boolean)
                    WriteBooleanValue(builder, ((Values.Boolean)value).Value);
                else if (value is Values.Date)
                    WriteDateValue(builder, ((Values.Date)value).Value);
                else if (value is Values.DateTime)
                    WriteDateTimeValue(version, builder, ((Values.DateTime)value).Value);
                else if (value is Values.Float)
                    WriteFloatValue(builder, ((Values.Float)value).Value);
                else if (value is Values.Integer)
                    WriteIntegerValue(builder, ((Values.Integer)value).Value);
                else if (value is Values.LanguageTag)
                    WriteLanguageTagValue(builder, ((Values.LanguageTag)value).Value);
                else if (value is Values.Text)
                    WriteTextValue(builder, ((Values.Text)value).Value);
                else if (value is Values.StructuredText)
                    WriteStructuredTextValue(builder, ((Values.StructuredText)value).Value);
                else if (value is Values.Time)
                {
                    if (this.Equals(valueType == CardParameters.ValueType.DateAndOrTime))
                        builder.Append('T');
                    WriteTimeValue(builder, ((Values.Time)value).Value);
                }
                else if (value is Values.Timestamp)
                    WriteDateTimeValue(version, builder, ((Values.Timestamp)value).Value);
                else if (value is Values.Uri)
                    WriteUriValue(builder, ((Values.Uri)value).Value);
                else if (value is Values.UtcOffset)
                    WriteUtcOffsetValue(builder, ((Values.UtcOffset)value).Value);
                else
                    throw new NotSupportedException();
                seperator = ',';
            }

            // Folds the content line: the first physical line holds up to 75 characters and each
            // continuation is a space plus up to 74 more. For 160 characters this writes 0-74,
            // then 75-148, then 149-159.
            this.writer.WriteLine(builder.ToString(0, Math.Min(75, builder.Length)));
            for (int index = 75; index < builder.Length; index += 74)
            {
                this.writer.Write(" ");
                this.writer.WriteLine(builder.ToString(index, Math.Min(74, builder.Length - index)));
            }
        }

        /// <summary>
        /// A value containing a double quote, semicolon, colon or comma is wrapped in double quotes
        /// after its own double quotes are removed, so a,b becomes "a,b"; other values are copied
        /// as is.
        /// </summary>
        private static void WriteParameterValue(StringBuilder builder, string parameterValue)
        {
            if (parameterValue.IndexOfAny(new char[] { '"', ';', ':', ',' }) != -1)
                builder.AppendFormat("\"{0}\"", parameterValue.Replace("\"", ""));
            else
                builder.Append(parameterValue);
        }

        /// <summary>
        /// Copies runs of ordinary characters in bulk and handles each special character IndexOfAny
        /// finds; a;b followed by CRLF and c becomes a\;b\nc, since the CR is dropped and the LF
        /// escaped.
        /// </summary>
        private static void WriteTextValue(StringBuilder builder, string text)
        {
            int start = 0;
            while (true)
            {
                int index = text.IndexOfAny(escapableChars, start);
                if (index == -1)
                {
                    builder.Append(text, start, text.Length - start);
                    break;
                }
                if (index - start != 0)
                    builder.Append(text, start, index - start);

                switch (text[index])
                {
                    case '\n':
                        builder.Append("\\n");
                        break;
                    case ']':
                        // A doubled ]] is written followed by the platform newline and a space,
                        // and index advances so the second bracket is not scanned again; a lone ]
                        // is copied unchanged.
                        if (index < text.Length - 1 && text[index + 1] == ']')
                        {
                            builder.Append("]]" + Environment.NewLine + " ");
                            index++;
                        }
                        else
                            builder.Append(text[index]);
                        break;
                    case '\r':
                        // Ignored
                        break;
                    default:
                        builder.Append("\\");
                        builder.Append(text[index]);
                        break;
                }
                start = index + 1;
            }
        }

        /// <summary>
        /// Components are separated by semicolons and the values inside a component by commas, each
        /// escaped as text, so {{Doe},{John,J}} gives Doe;John,J.
        /// </summary>
        private static void WriteStructuredTextValue(StringBuilder builder, string[][] text)
        {
            bool firstTime = true;
            foreach (string[] value in text)
            {
                if (!firstTime)
                    builder.Append(';');
                bool firstValue = true;
                foreach (string compount in value)
                {
                    if (!firstValue)
                        builder.Append(',');
                    WriteTextValue(builder, compount);
                    firstValue = false;
                }
                firstTime = false;
            }
        }

        /// <summary>
        /// Base64 here carries no line breaks of its own; folding happens later in WriteProperty.
        /// </summary>
        private static void WriteBinaryValue(StringBuilder builder, byte[] value)
        {
            builder.Append(Convert.ToBase64String(value));
        }

        private static void WriteBooleanValue(StringBuilder builder, bool value)
        {
            builder.Append(value ? "TRUE" : "FALSE");
        }

        private static void WriteDateValue(StringBuilder builder, DateTime value)
        {
            // Dates use the basic yyyyMMdd form in every version, unlike date-times.
            builder.Append(value.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
        }

        private static void WriteDateTimeValue(Version version, StringBuilder builder, DateTime value)
        {
            // Version 4 and later use the basic form yyyyMMddTHHmmss; earlier versions use the
            // extended form yyyy-MM-ddTHH:mm:ss.
            if (version.Major >= 4)
                builder.Append(value.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "T" + value.ToString("HHmmss", CultureInfo.InvariantCulture));
            else
                builder.Append(value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "T" + value.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
            // Only UTC values are marked with Z; local and unspecified kinds are written without
            // any zone.
            if (value.Kind == DateTimeKind.Utc)
                builder.Append("Z");
        }

        private static void WriteTimeValue(StringBuilder builder, DateTime value)
        {
            builder.Append(value.ToString("HHmmss", CultureInfo.InvariantCulture));
            if (value.Kind == DateTimeKind.Utc)
                builder.Append("Z");
        }

        private static void WriteIntegerValue(StringBuilder builder, int value)
        {
            builder.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        private static void WriteFloatValue(StringBuilder builder, decimal value)
        {
            // Invariant culture keeps a dot as the decimal separator whatever the current culture.
            builder.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        private static void WriteUtcOffsetValue(StringBuilder builder, TimeSpan value)
        {
            // A zero offset counts as positive and gives +0000. The sign is written once and the
            // magnitude formatted separately, so minus five and a half hours gives -0530; seconds
            // and whole days are not written.
            builder.Append(value.Ticks < 0 ? '-' : '+');
            TimeSpan positiveValue = value.Ticks < 0 ? value.Negate() : value;
            builder.Append((positiveValue.Hours < 10 ? "0" : "") + positiveValue.Hours.ToString());
            builder.Append((positiveValue.Minutes < 10 ? "0" : "") + positiveValue.Minutes.ToString());
        }

        private static void WriteUriValue(StringBuilder builder, string value)
        {
            builder.Append(value);
        }

        private static void WriteLanguageTagValue(StringBuilder builder, string value)
        {
            builder.Append(value);
        }
    }
}
