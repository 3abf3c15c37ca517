using System.Runtime.CompilerServices;using System;using System.Collections.Generic;using System.Linq;using RenriVel.Collections;using System.Text;using System.Text.Json;using System.Text.Json.Serialization;using System.Text.RegularExpressions;using System.Xml.Linq;using RenriVel.Accounts.IM;using RenriVel.HtmlConversion;using RenriVel.Mail;using JavaScriptEncoder = System.Text.Encodings.Web.JavaScriptEncoder;namespace RenriVel.Protocols.Slack.Client;
/// <summary>
/// the base class of all json structs
/// </summary>
public abstract class SlackJson{
/// <summary>
/// Holds the raw payload text for the object; it is set after parsing and is never serialized.
/// </summary>
[JsonIgnore]
public string?Json{get;set;}}
/// <summary>
/// base object
/// </summary>
public abstract class SlackRoot:SlackJson{
/// <summary>
/// True if the requests error free
/// </summary>
public bool ok{get;set;}
/// <summary>
/// error description if any
/// </summary>
public string?error{get;set;}}
/// <summary>
/// base object which contains paging info
/// </summary>
public abstract class SlackRootWithPage:SlackRoot{
/// <summary>
/// If there are more results
/// </summary>
[JsonIgnore]
public bool HasMore=>!string.IsNullOrEmpty(response_metadata?.next_cursor);
/// <summary>
/// Paging info
/// </summary>
public ResponseMetadata?response_metadata{get;set;}}
/// <summary>
/// Paging info
/// </summary>
public class ResponseMetadata{
/// <summary>
/// Next page key if there are more results
/// </summary>
public string?next_cursor{get;set;}}
/// <summary>
/// Used for calls whose reply carries only the ok and error fields.
/// </summary>
public class EmptyResponse:SlackRoot{}
/// <summary>
/// Accepts a text value either as a bare string or as an object with type and text fields, so both
/// reply shapes read into the same type.
/// </summary>
class TextObjectJsonConverter:JsonConverter<SlackCommunicationHistory.TextObject>{
/// <summary>Reads and converts the JSON to a text object.</summary>
/// <param name="reader">The reader.</param>
/// <param name="typeToConvert">The type to convert.</param>
/// <param name="options">An object that specifies serialization options to use.</param>
/// <returns>The converted value.</returns>
public override SlackCommunicationHistory.TextObject?Read(ref Utf8JsonReader reader,Type typeToConvert,JsonSerializerOptions options){switch (reader.TokenType){
case JsonTokenType.String:return new(){text =reader.GetString()};
case JsonTokenType.StartObject:return ReadObject(ref reader);
case JsonTokenType.Null:return null;
// Any other token, such as a number, array or boolean, is skipped whole so that the reader stays
// positioned on the next property.
default:reader.Skip();return null;
}}
/// <summary>Writes a specified value as JSON.</summary>
/// <param name="writer">The writer to write to.</param>
/// <param name="value">The value to convert to JSON.</param>
/// <param name="options">An object that specifies serialization options to use.</param>
public override void Write(Utf8JsonWriter writer,SlackCommunicationHistory.TextObject value,JsonSerializerOptions options){writer.WriteStartObject();writer.WriteString(nameof(SlackCommunicationHistory.TextObject.type),value.type);writer.WriteString(nameof(SlackCommunicationHistory.TextObject.text),value.text);writer.WriteEndObject();}
static SlackCommunicationHistory.TextObject ReadObject(ref Utf8JsonReader reader){var ret=new SlackCommunicationHistory.TextObject();while (reader.Read()){
if (reader.TokenType==JsonTokenType.EndObject)break;
var prop=reader.GetString();
// Moves from the property name to its value; the when clauses below then take the value only if it
// is a string.
reader.Read();
switch (prop){
case nameof(SlackCommunicationHistory.TextObject.type)when reader.TokenType==JsonTokenType.String:ret.type=reader.GetString();break;
case nameof(SlackCommunicationHistory.TextObject.text)when reader.TokenType==JsonTokenType.String:ret.text=reader.GetString();break;
default:
// Skipping covers unknown properties and non-string values, including nested objects and arrays,
// so the enclosing object ends at the expected EndObject.
reader.Skip();
break;
}}
return ret;}}
class TimestampJsonConverter:JsonConverter<Timestamp>{
public override bool CanConvert(Type typeToConvert){return typeToConvert==typeof(Timestamp);}
/// <summary>Reads and converts the JSON to a timestamp.</summary>
/// <param name="reader">The reader.</param>
/// <param name="typeToConvert">The type to convert.</param>
/// <param name="options">An object that specifies serialization options to use.</param>
/// <returns>The converted value.</returns>
public override Timestamp Read(ref Utf8JsonReader reader,Type typeToConvert,JsonSerializerOptions options){
// A JSON null becomes the default Timestamp instead of an error.
if (reader.TokenType==JsonTokenType.Null)return default;
if (reader.TokenType==JsonTokenType.Number){
// Splits integer inputs into two kinds: values of 100,000,000,000 or more take the long
// constructor, smaller ones take the double constructor. For example, 1700000000 goes to the
// double overload.
const ulong largest =100_000_000_000UL;
// GetUInt64 throws on negative or fractional numbers, so values such as 1700000000.5 sent as
// numbers are rejected.
var value =reader.GetUInt64();
return value>=largest ?new((long) value):new((double) value);}
if (reader.TokenType==JsonTokenType.String){
var value =reader.GetString();
// An empty string gives the default Timestamp, the same as null.
return string.IsNullOrEmpty(value) ?default:Timestamp.Parse(value);}
// Any other token, such as an object, array or boolean, is rejected.
throw new NotSupportedException();
}
/// <summary>Writing timestamps as JSON is not supported.</summary>
/// <param name="writer">The writer to write to.</param>
/// <param name="value">The value to convert to JSON.</param>
/// <param name="options">An object that specifies serialization options to use.</param>
public override void Write(Utf8JsonWriter writer,Timestamp value,JsonSerializerOptions options){throw new NotSupportedException();}}
public class UserTypingEventArgs(SlackTypingEvent evt,bool typing):EventArgs{
public SlackTypingEvent Evt{get;}=evt;
public bool Typing{get;}=typing;}
