/*
 * Serializes a Card as vCard text, reusing ComponentWriter's property-line layout and overriding
 * the vCard-specific steps. WriteCard writes BEGIN, then each property in collection order, then
 * END. Each property is written for the version of the most recent VERSION property seen so far,
 * starting at 4.0. The overrides choose the VALUE type, add an X-APPLE-OMIT-YEAR parameter, write
 * yearless or time-only birthday and anniversary forms, and switch the date-time layout between
 * version 3 and 4.
 */
#region Using Directives
using System;
using System.IO;
using System.Text;

using RenriVel.Utils.Text;
using RenriVel.VObject.CardParameters;
using RenriVel.VObject.CardProperties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;

using Encoding = RenriVel.VObject.CardParameters.Encoding;
using DateTime = RenriVel.VObject.Values.DateTime;
using ValueType = RenriVel.VObject.CardParameters.ValueType;
using Boolean = RenriVel.VObject.Values.Boolean;
using Uri = RenriVel.VObject.Values.Uri;
using Version = System.Version;
using YearlessDateUtils = RenriVel.Utils.Text.YearlessDateUtils;
#endregion
namespace RenriVel.VObject;
/// <summary>
///     Writes Cards in their transport format.
/// </summary>
public class CardWriter:ComponentWriter
{
	/// <summary>
	///     Initializes a new instance of the <see cref="CardWriter">ComponentWriter</see> class.
	/// </summary>
	/// <param name="writer">The <see cref="TextWriter">TextWriter</see> backing this writer.</param>
	public CardWriter(TextWriter writer):base(writer)
	{
		// Supplies the per-version default VALUE type; a VALUE parameter is written only when the
		// chosen type differs from it.
		propertyFactory=new CardPropertyFactory();
		// Replaces the base defaults so that a binary value is marked with ';ENCODING=b' and
		// matched against the vCard Binary type instead of the calendar one.
		BinaryEncodingLiteral=";ENCODING=b";
		BinaryParameterComparand=ValueType.Binary;
	}
	private readonly CardPropertyFactory propertyFactory;
	/// <summary>
	///     Writes a <see cref="Card">Card</see> to the underlying writer.
	/// </summary>
	/// <param name="card">The <see cref="Card">Card</see> to write.</param>
	public void WriteCard(Card card)
	{
		WriteComponentStart(card);
		// Properties before a VERSION property, or all of them if there is none, use 4.0 rules, so
		// where VERSION sits in the collection decides how earlier properties are formatted.
		var version=new System.Version(4, 0);
		foreach(var property in card.Properties)
		{
			if(property is CardProperties.Version versionProperty)
				version=versionProperty.ToVersion();
			WriteProperty(property, version);
		}
		WriteComponentEnd(card);
	}
	/// <summary>
	///     Writes a single <see cref="Property">Property</see> to the underlying writer.
	/// </summary>
	/// <param name="version">The card version to write the property for.</param>
	/// <param name="property">The <see cref="Property">Property</see> to write.</param>
	public void WriteProperty(Version version, Property property) => WriteProperty(property, version);
	#region ComponentWriter _Members
	/// <summary>
	/// Text and StructuredText both map to Text; any value type not listed throws
	/// NotSupportedException.
	/// </summary>
	protected override Parameter GetValueType(Value value)
	{
		ValueType valueType;
		switch(value)
		{
			case Binary _:
				valueType=ValueType.Binary;
				break;
			case Boolean _:
				valueType=ValueType.Boolean;
				break;
			case Date _:
				valueType=ValueType.Date;
				break;
			case DateTime _:
				valueType=ValueType.DateTime;
				break;
			case Float _:
				valueType=ValueType.Float;
				break;
			case Integer _:
				valueType=ValueType.Integer;
				break;
			case LanguageTag _:
				valueType=ValueType.LanguageTag;
				break;
			case Text _:
			case StructuredText _:
				valueType=ValueType.Text;
				break;
			case Time _:
				valueType=ValueType.Time;
				break;
			case Timestamp _:
				valueType=ValueType.Timestamp;
				break;
			case Uri _:
				valueType=ValueType.Uri;
				break;
			case UtcOffset _:
				valueType=ValueType.UtcOffset;
				break;
			default:
				throw new NotSupportedException();
		}
		return valueType;
	}
	protected override Parameter GetValueType(Property property, Value value)
	{
		// For BDAY and ANNIVERSARY, date, date-time and time values all report DateAndOrTime
		// instead of their own types.
		if((property.Name is "BDAY" or "ANNIVERSARY") && (value is Date or DateTime or Time))
			return ValueType.DateAndOrTime;
		return GetValueType(value);
	}
	protected override void WriteAdditionalParameters(Property property, Version version)
	{
		// ShouldWriteAppleOmitYear returns false when the property already carries this parameter
		// with this value, so it is never written twice.
		if(ShouldWriteAppleOmitYear(property, version))
			writer.Write(";X-APPLE-OMIT-YEAR=1604");
	}
	/// <summary>
	/// The ENCODING parameter, if any, is passed along so the default can depend on how the value
	/// is encoded.
	/// </summary>
	protected override Parameter GetDefaultValueType(Version version, Property property) => propertyFactory.GetDefaultValueType(version, property.Name, property.Parameters.Find<Encoding>());
	/// <summary>
	/// URI values escape only commas; backslashes, semicolons and line breaks in a URI are written
	/// unchanged.
	/// </summary>
	private static readonly char[] UriEscapableChars={','};
	protected override void WriteValue(Property property, Value value, Version version)
	{
		// A yearless birthday or anniversary date uses WriteYearlessDateValue, and a bare time
		// gets a 'T' prefix, e.g. 10:30:00 becomes T103000; all other values go to the generic
		// writer.
		if((property.Name is "BDAY" or "ANNIVERSARY") && value is Date date && YearlessDateUtils.IsYearlessDate(date.Value))
			WriteYearlessDateValue(version, date.Value);
		else if((property.Name is "BDAY" or "ANNIVERSARY") && value is Time time)
		{
			writer.Write('T');
			WriteTimeValue(time.Value);
		}
		else 
			WriteValue(value, version);
	}
	protected override void WriteValue(Value value, Version version)
	{
		switch(value)
		{
			case Binary binary:
				WriteBinaryValue(binary.Value);
				break;
			case Boolean boolean:
				WriteBooleanValue(boolean.Value);
				break;
			case Date date:
				WriteDateValue(date.Value);
				break;
			case DateTime dateTime:
				WriteDateTimeValue(version, dateTime.Value);
				break;
			case Float durFloat:
				WriteFloatValue(durFloat.Value);
				break;
			case Integer integer:
				WriteIntegerValue(integer.Value);
				break;
			case LanguageTag languageTag:
				WriteLanguageTagValue(languageTag.Value);
				break;
			case Text text:
				WriteTextValue(text.Value);
				break;
			case StructuredText structuredText:
				WriteStructuredTextValue(structuredText.Value);
				break;
			case Time time:
				if(Equals(GetValueType(value), ValueType.DateAndOrTime))
					writer.Write('T');
				WriteTimeValue(time.Value);
				break;
			case Timestamp timestamp:
				WriteDateTimeValue(version, timestamp.Value);
				break;
			case Uri uri:
				WriteUriValue(uri.Value);
				break;
			case UtcOffset offset:
				WriteUtcOffsetValue(offset.Value);
				break;
			default:
				throw new NotSupportedException();
		}
	}
	protected override void WriteParameterValue(Parameter parameter)
	{
		// Writes every value of the parameter, comma-separated and each quoted as needed, instead
		// of the single Value string.
		if(parameter is MultiValueParameter mvp)
			WriteParameterValue(mvp.Values);
		else
			base.WriteParameterValue(parameter);
	}
	#endregion
	private void WriteUriValue(string value) => WriteTextValue(value, UriEscapableChars);
	private void WriteYearlessDateValue(Version version, System.DateTime value)
	{
		Span<char> buffer=stackalloc char[10];
		var isVcard3=version.Major==3;
		// Version 3 writes the placeholder date from CreatePlaceholderDate as yyyy-MM-dd,
		// alongside the X-APPLE-OMIT-YEAR parameter. Other versions write the '--MMdd' form. Both
		// fit the 10-char buffer.
		var normalized=isVcard3 ? YearlessDateUtils.CreatePlaceholderDate(value) : value;
		var format=isVcard3 ? "yyyy'-'MM'-'dd" : "'--'MMdd";
		normalized.TryFormat(buffer, out var charsWritten, format.AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
		writer.Write(buffer[..charsWritten]);
	}
	private static bool ShouldWriteAppleOmitYear(Property property, Version version)
	{
		// True only for a version 3 BDAY or ANNIVERSARY whose Value is a yearless Date and which
		// lacks the omit-year parameter.
		if(version.Major!=3||property.Name is not ("BDAY" or "ANNIVERSARY")||HasAppleOmitYear(property)||property.Value is not Date date||!YearlessDateUtils.IsYearlessDate(date.Value))
			return false;
		return true;
	}
	private static bool HasAppleOmitYear(Property property) => property.Parameters.Find<XParameter>("X-APPLE-OMIT-YEAR")?.Value=="1604";
	private void WriteDateTimeValue(Version version, System.DateTime value)
	{
		// Major version 4 and later use the basic yyyyMMddTHHmmss form; any lower version gets the
		// extended yyyy-MM-ddTHH:mm:ss form below.
		if(version.Major>=4)
		{
			WriteDateTimeValue(value);
			return;
		}
		Span<char> buffer=stackalloc char[10];
		value.TryFormat(buffer, out _, "yyyy-MM-dd".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
		writer.Write(buffer);
		writer.Write('T');
		value.TryFormat(buffer, out _, "HH:mm:ss".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
		// Only the first 8 chars hold HH:mm:ss; the rest of the buffer still holds date text.
		writer.Write(buffer[..8]);
		if(value.Kind==System.DateTimeKind.Utc)
			writer.Write('Z');
	}
	/// <summary>
	/// Language tags are written verbatim, with no escaping.
	/// </summary>
	private void WriteLanguageTagValue(string value) => writer.Write(value);
}
