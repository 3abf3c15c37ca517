/*
 * Reads and writes AddNoteActionExistingNote as its enum name string, and falls back to Ask
 * whenever a stored value cannot be read.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.QuickActions
{
    public class AddNoteActionExistingNoteConverter : JsonConverter<AddNoteActionExistingNote>
    {
        /// <summary>
        /// Built on first use from the options passed to Read or Write and then reused, so later
        /// calls keep the settings of those first options.
        /// </summary>
        private JsonConverter<AddNoteActionExistingNote>? _converter;

        public override AddNoteActionExistingNote Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            _converter ??= (JsonConverter<AddNoteActionExistingNote>)new JsonStringEnumConverter<AddNoteActionExistingNote>().CreateConverter(typeof(AddNoteActionExistingNote), options);
            try
            {
                return _converter.Read(ref reader, typeToConvert, options);
            }
            catch
            {
                // Any exception, such as one from an unknown name, becomes Ask rather than failing
                // the whole document.
                return AddNoteActionExistingNote.Ask;
            }
        }

        public override void Write(Utf8JsonWriter writer, AddNoteActionExistingNote value, JsonSerializerOptions options)
        {
            _converter ??= (JsonConverter<AddNoteActionExistingNote>)new JsonStringEnumConverter<AddNoteActionExistingNote>().CreateConverter(typeof(AddNoteActionExistingNote), options);
            _converter.Write(writer, value, options);
        }
    }
}
