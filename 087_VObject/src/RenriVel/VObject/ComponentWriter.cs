/*
 * Writes vObject components as text: BEGIN and END lines around property lines of the form
 * NAME;PARAM=value:value. Every line goes through one wrapping writer with CRLF endings.
 * WriteProperty builds each line and calls overridable hooks for the extra parameters, the value
 * type and its per-version default, the separator and the value text, which derived writers
 * supply. Protected helpers format primitives in invariant culture and escape text and parameter
 * values. Callers must write a component start, its properties and the matching end, in that
 * order, on the same writer.
 */
using System;
using System.Globalization;
using System.IO;

using RenriVel.Utils.Text;
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.CalendarProperties;
using RenriVel.VObject.Values;

using ValueType = RenriVel.VObject.CalendarParameters.ValueType;
namespace RenriVel.VObject;

#nullable disable

public abstract class ComponentWriter
{
    protected RenriVel.Utils.Text.WrappingWriter writer;
    /// <summary>
    /// Derived writers may replace these; WriteProperty appends the literal after any VALUE
    /// parameter when the value type equals the comparand.
    /// </summary>
    protected string BinaryEncodingLiteral { get; set; }= ";ENCODING=BASE64";
    protected Parameter BinaryParameterComparand { get; set; }= ValueType.Binary;
    public ComponentWriter(TextWriter writer)
    {
        this.writer=new RenriVel.Utils.Text.WrappingWriter(writer, 75, true)
        {
            NewLine="\r\n"
        };
    }
    protected void WriteComponentStart(Component component) => WriteComponentStart(component.Name);
    protected void WriteComponentStart(string componentName) => this.writer.WriteLineM("BEGIN:", componentName);
    protected void WriteComponentEnd(Component component) => WriteComponentEnd(component.Name);
    protected void WriteComponentEnd(string componentName) => this.writer.WriteLineM("END:", componentName);
    protected void WriteProperty(Property property, System.Version version)
    {
        writer.Write(property.Name);
        foreach(Parameter parameter in property.Parameters)
        {
            writer.Write(';');
            writer.Write(parameter.Name);
            writer.Write('=');
            WriteParameterValue(parameter);
        }
        // Hook output lands after the property's own parameters and before VALUE.
        WriteAdditionalParameters(property, version);
        // With no values the line holds only the name and parameters, with no VALUE, ENCODING or
        // colon. Otherwise the type comes from property.Value and is written only when it differs
        // from the version default.
        if(property.Values.Length>0)
        {
            var valueType=GetValueType(property, property.Value);
            if( !Equals(valueType, GetDefaultValueType(version, property)))
            {
                writer.Write(";VALUE=");
                WriteParameterValue(valueType);
            }
            if(Equals(valueType, BinaryParameterComparand))
                writer.Write(BinaryEncodingLiteral);
        }
        var separator=GetSeparator(property);
        for(var i=0;i<property.Values.Length;i++)
        {
            // The first value follows ':' and later ones follow the separator; values a and b give
            // NAME:a,b by default.
            writer.Write(i==0 ? ':' : separator);
            Value value=property.Values[i];
            WriteValue(property, value, version);
        }
        writer.WriteLine();
    }
    protected virtual char GetSeparator(Property property) => ',';
    protected virtual void WriteAdditionalParameters(Property property, System.Version version) { }
    protected virtual Parameter GetValueType(Property property, Value value) => GetValueType(value);
    protected abstract Parameter GetValueType(Value value);
    protected abstract Parameter GetDefaultValueType(System.Version version, Property property);
    protected virtual void WriteValue(Property property, Value value, System.Version version) => WriteValue(value, version);
    protected abstract void WriteValue(Value value, System.Version version);
    protected virtual void WriteParameterValue(Parameter parameter) => WriteParameterValue(parameter.Value);
    protected void WriteParameterValue(string[] parameterValues)
    {
        for(var i=0;i<parameterValues.Length;i++)
        {
            var parameterValue=parameterValues[i];
            if(i>0)
                writer.Write(',');
            WriteParameterValue(parameterValue);
        }
    }
    protected void WriteParameterValue(string parameterValue)
    {
        // A value containing '"', ';', ':' or ',' is quoted. The split on '"' writes only the text
        // between quote marks, so a"b;c becomes "ab;c".
        if(parameterValue.IndexOfAny(escapableParameterChars)!= -1)
        {
            writer.Write('"');
            parameterValue.AsSpan().SplitVoid('"', StringSplitOptions.RemoveEmptyEntries, writer, (writer, s, _, _)=>writer.Write(s));
            writer.Write('"');
        }
        else 
            writer.Write(parameterValue);
    }

    protected void WriteTextValue(string text) => WriteTextValue(text, defaultEscapableValueChars);
    protected void WriteTextValue(string text, char[] escapableValueChars)
    {

        // Copies each run before the next escapable char, writes that char's escaped form and
        // resumes after it. For example, a,b CR LF c gives a\,b\nc. Empty text writes nothing.
        var last=0;
        while(true)
        {
            var i=text.IndexOfAny(escapableValueChars, last);
            if(i== -1)
            {
                writer.Write(text.AsSpan(last, text.Length-last));
                break;
            }
            if(i-last!=0)
                writer.Write(text.AsSpan(last, i-last));
            switch(text[i])
            {
            case '\n':
                writer.Write("\\n");
                break;
            case ']':
                // A doubled ']' is written together with a line break and a leading space, and
                // both brackets are consumed; a lone ']' is written as is.
                if(i<(text.Length - 1)&&text[i + 1]==']')
                {
                    writer.Write("]]");
                    writer.WriteLine();
                    writer.Write(' ');
                    i++;
                }
                else
                    writer.Write(text[i]);
                break;
            case '\r':
                break;
            default:
                // Backslash, ';' and ',' each get a preceding backslash.
                writer.Write((char)0x5C);
                writer.Write(text[i]);
                break;
            }
            last=i + 1;
        }
    }
    protected void WriteStructuredTextValue(string[][] text)
    {
        // Items are joined by ';' and values inside an item by ','. Each value is text-escaped, so
        // [[a,b],[c]] gives a,b;c.
        var itemSep=true;
        foreach(var items in text)
        {
            if(!itemSep)
                writer.Write(';');
            var valueSep=true;
            foreach(var value in items)
            {
                if(!valueSep)
                    writer.Write(',');
                WriteTextValue(value);
                valueSep=false;
            }
            itemSep=false;
        }
    }
    protected void WriteBinaryValue(byte[] value) => this.writer.WriteAsBase64String(value);
    protected void WriteBooleanValue(bool value) => writer.Write(value ? "TRUE" : "FALSE");
    protected void WriteDateValue(System.DateTime value)
    {
        WriteDateValue(writer, value);
    }
    public static void WriteDateValue(TextWriter writer, System.DateTime value)
    {

        // Eight digits, year then month then day; the buffer length equals the format's output
        // length.
        Span<char> buffer=stackalloc char[8];
        value.TryFormat(buffer, out _, "yyyyMMdd".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
        writer.Write(buffer);
    }
    protected void WriteDateTimeValue(System.DateTime value)
    {
        WriteDateTimeValue(this.writer, value);
    }
    public static void WriteDateTimeValue(TextWriter writer, System.DateTime value)
    {
        // Basic form of eight date digits, 'T' and six time digits; Z is appended only for
        // DateTimeKind.Utc, never for Local or Unspecified.
        Span<char> buffer=stackalloc char[8];
        value.TryFormat(buffer, out _, "yyyyMMdd".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
        writer.Write(buffer);
        writer.Write('T');
        value.TryFormat(buffer, out _, "HHmmss".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
        writer.Write(buffer[..6]);
        if(value.Kind==System.DateTimeKind.Utc)
            writer.Write('Z');
    }
    protected void WriteTimeValue(System.DateTime value)
    {
        Span<char> buffer=stackalloc char[6];
        value.TryFormat(buffer, out _, "HHmmss".AsSpan(), System.Globalization.CultureInfo.InvariantCulture);
        writer.Write(buffer);
        if(value.Kind==System.DateTimeKind.Utc)
            writer.Write("Z");
    }
    protected void WriteIntegerValue(int value)
    {
        // 11 chars fit the longest int, -2147483648.
        Span<char> buffer=stackalloc char[11];
        value.TryFormat(buffer, out var charsWritten, default, System.Globalization.CultureInfo.InvariantCulture);
        writer.Write(buffer[..charsWritten]);
    }
    protected void WriteFloatValue(decimal value)
    {
        Span<char> buffer=stackalloc char[64];
        // Only if the decimal does not fit in 64 chars does it fall back to an allocated string.
        if(value.TryFormat(buffer, out var charsWritten, default, System.Globalization.CultureInfo.InvariantCulture))
        {
            writer.Write(buffer[..charsWritten]);
            return;
        }
        writer.Write(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    protected void WriteUtcOffsetValue(System.TimeSpan value)
    {
        // Zero counts as positive. Hours and minutes are padded to two digits, so minus 5h30m
        // gives -0530 and zero gives +0000; seconds are dropped.
        writer.Write(value.Ticks < 0 ? '-' : '+');
        var absoluteValue=value.Ticks < 0 ? value.Negate() : value;
        if(absoluteValue.Hours < 10)
            writer.Write('0');
        writer.Write(absoluteValue.Hours);
        if(absoluteValue.Minutes < 10)
            writer.Write('0');
        writer.Write(absoluteValue.Minutes);
    }
    /// <summary>
    /// Any of these in a parameter value makes WriteParameterValue wrap it in quotes.
    /// </summary>
    protected static readonly char[] escapableParameterChars=
    {
        '"', ';', ':', ','
    };
    /// <summary>
    /// Backslash (0x5C), ';' and ',' are backslash-escaped, CR is dropped, LF becomes \n and ']' is
    /// checked for a doubled pair.
    /// </summary>
    private static readonly char[] defaultEscapableValueChars=
    {
        (char)0x5C, ';', ',', '\r', '\n', ']'
    };
}
