#region Using Directives
using System;
using System.Buffers;
using System.Globalization;
using System.IO;
using System.Linq;

using RenriVel.Utils.Text;
using RenriVel.VObject.Values;

#endregion
using CultureInfo=System.Globalization.CultureInfo;

namespace RenriVel.VObject;
/// <summary>
///     Provides extension methods other components.
/// </summary>
public static class ExtensionMethods
{
	/// <summary>
	///     Composes a <see cref="Calendar"></see> in the iCalendar format.
	/// </summary>
	/// <param name="calendar">The <see cref="Calendar"></see> to convert.</param>
	/// <returns>The <see cref="Calendar"></see> in the iCalendar format as a <see cref="String">String</see>.</returns>
	public static string Compose(this Calendar calendar)
	{
		// The builder comes from a shared cache and is released when the string is taken; it must
		// not be used after that.
		var stringBuilder=StringBuilderCache.Acquire();
		calendar.Write(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
		return StringBuilderCache.GetStringAndRelease(stringBuilder);
	}
	/// <summary>
	///     Composes a <see cref="Card"></see> in the vCard format.
	/// </summary>
	/// <param name="card">The <see cref="Card"></see> to convert.</param>
	/// <returns>The <see cref="Card"></see> in the vCard format as a <see cref="String">String</see>.</returns>
	public static string Compose(this Card? card)
	{
		if(card==null)
			return string.Empty;
		var stringBuilder=StringBuilderCache.Acquire();
		card.Write(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
		return StringBuilderCache.GetStringAndRelease(stringBuilder);
	}
	public static string Compose(this NoteBase? note)
	{
		if(note==null)
			return string.Empty;
		var stringBuilder=StringBuilderCache.Acquire();
		note.Write(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
		return StringBuilderCache.GetStringAndRelease(stringBuilder);
	}
	/// <summary>
	///     Composes a <see cref="Property">Property</see> in the iCalendar format.
	/// </summary>
	/// <param name="property">The <see cref="Property">Property</see> to convert.</param>
	/// <returns>The <see cref="Property">Property</see> in the iCalendar format as a <see cref="String">String</see>.</returns>
	public static string ComposeCalendar(this Property property)
	{
		// Returns an empty string for null instead of writing anything.
		if(property == null)
			return string.Empty;
		var stringBuilder=StringBuilderCache.Acquire();
		var writer=new CalendarWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
		writer.WriteProperty(property);
		return StringBuilderCache.GetStringAndRelease(stringBuilder);
	}
	/// <summary>
	///     Composes a <see cref="Property">Property</see> in the vCard format.
	/// </summary>
	/// <param name="property">The <see cref="Property">Property</see> to convert.</param>
	/// <returns>The <see cref="Property">Property</see> in the vCard format as a <see cref="String">String</see>.</returns>
	public static string ComposeCard(this Property property)
	{
		var stringBuilder=StringBuilderCache.Acquire();
		var writer=new CardWriter(new StringWriter(stringBuilder, CultureInfo.InvariantCulture));
		// Written with version 4.0 rules, since a single property has no VERSION to read from.
		writer.WriteProperty(new System.Version(4, 0), property);
		return StringBuilderCache.GetStringAndRelease(stringBuilder);
	}
	/// <summary>
	///     Gets an approximation of the value's size.  This is used by
	///     <see cref="Calendar.Load(System.IO.Stream)">Calendar.Load(Stream)</see>
	///     and <see cref="Card.Load(System.IO.Stream)">Card.Load(Stream)</see> to determine how much data to
	///     read when parsing large vObject files.
	/// </summary>
	/// <param name="value">The value for which we're calculating the approximate size.</param>
	/// <returns>The approximate size of the value.</returns>
	public static int GetApproximateSize(this Value value)
	{
		// Text is counted by its length in characters, binary by its Size, and every other value
		// as a flat 10.
		if(value is Values.Text valueAsString)
			return valueAsString.Value.Length;
		if(value is Binary valueAsBinary)
			return (int)valueAsBinary.Size;
		return 10;
	}
	/// <summary>
	///     Gets an approximation of the property's size.  This is used by
	///     <see cref="Calendar.Load(System.IO.Stream)">Calendar.Load(Stream)</see>
	///     and <see cref="Card.Load(System.IO.Stream)">Card.Load(Stream)</see> to determine how much data to
	///     read when parsing large vObject files.
	/// </summary>
	/// <param name="property">The property for which we're calculating the approximate size.</param>
	/// <returns>The approximate size of the property.</returns>
	public static int GetApproximateSize(this Property property)=>property.Name.Length+
		3+
		property.Values.Sum(v=>v.GetApproximateSize())+
		property.Parameters.Count*20;
	/// <summary>
	///     Gets an approximation of the component's size.  This is used by
	///     <see cref="Calendar.Load(System.IO.Stream)">Calendar.Load(Stream)</see>
	///     and <see cref="Card.Load(System.IO.Stream)">Card.Load(Stream)</see> to determine how much data to
	///     read when parsing large vObject files.
	/// </summary>
	/// <param name="component">The component for which we're calculating the approximate size.</param>
	/// <returns>The approximate size of the component.</returns>
	public static int GetApproximateSize(this Component component)=>14+
		(component.Name.Length*2)+
		component.Components.Sum(c=>c.GetApproximateSize())+
		component.Properties.Sum(c=>c.GetApproximateSize());
	/// <summary>
	/// Decodes a quoted-printable (QP) encoded string into an array of bytes.
	/// </summary>
	/// <param name="qpString">The quoted-printable encoded string. Must not be <c>null</c>. This string represents
	/// textual data where certain bytes are represented using the "=XX" format, where "XX" is the hexadecimal
	/// representation of the byte value.</param>
	/// <returns>An array of bytes representing the decoded string</returns>
	internal static ArraySegment<byte> DecodeQuotedPrintable(this string qpString)
	{
		int outPos=0;
		// Decoding never produces more bytes than input characters, so a buffer of that length is
		// enough. The array is rented from the shared pool, may be longer than needed, and is not
		// returned here; only the segment up to outPos holds data.
		byte[] outBytes=ArrayPool<byte>.Shared.Rent(qpString.Length);
		int z=0;
		while(z<qpString.Length)
		{
			if(qpString[z]=='='&&z+1<qpString.Length)
			{
				// A soft line break, "=" followed by CR, is removed together with any CR or LF
				// characters that follow it.
				if(qpString[z+1]=='\r')
				{
					z+=2;
					while((z<qpString.Length)&&(qpString[z]=='\n'||qpString[z]=='\r'))
						z++;
					continue;
				}
				// A complete "=XX" needs two more characters. If they are not valid hex, the "="
				// is copied literally, as is a trailing "=".
				if(z+2<qpString.Length)
					try
					{
						var v=int.Parse(qpString.AsSpan(z+1, 2).ToString(), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
						outBytes[outPos++]=(byte)v;
						z+=3;
						continue;
					}
					catch(FormatException) { }
			}
			// Any other character is stored as its low byte; characters above 255 are truncated.
			outBytes[outPos++]=(byte)qpString[z];
			z++;
		}
		return new ArraySegment<byte>(outBytes, 0, outPos);
	}
}
