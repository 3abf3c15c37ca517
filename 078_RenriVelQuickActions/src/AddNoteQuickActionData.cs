/*
 * Holds the settings of an add-note step and renders them as a comma-separated summary of the
 * text, the form option and how an existing note is handled.
 */
using System.Text.Json.Serialization;

using RenriVel.Utils.Text;
using RenriVel.QuickActions.Resources;

namespace RenriVel.QuickActions
{
    public class AddNoteQuickActionData
    {
        public string Text { get; set; }

        public bool OpenForm { get; set; }

        [JsonConverter(typeof(AddNoteActionExistingNoteConverter))]
        public AddNoteActionExistingNote Existing { get; set; }

        /// <summary>
        /// Parts are joined with ", ": non-blank Text, then the open-form label if OpenForm is set,
        /// then always the Existing label. For example, Text "x", OpenForm false and Existing
        /// Append give "x, " followed by the Append label. Blank Text with OpenForm false gives the
        /// label alone. Any value other than Ignore, Overwrite or Append shows the Ask label.
        /// </summary>
        public override string ToString()
        {
            var hasValue = false;

            var stringBuilder = StringBuilderCache.Acquire();
            if (!string.IsNullOrWhiteSpace(Text))
            {
                stringBuilder.Append(Text);
                hasValue = true;
            }

            if (OpenForm)
            {
                if (hasValue)
                    stringBuilder.Append(", ");

                stringBuilder.Append(Base.AddNoteOpenForm);
                hasValue = true;
            }

            if (hasValue)
            {
                stringBuilder.Append(", ");
            }
            
            stringBuilder.Append(Existing switch
            {
                AddNoteActionExistingNote.Ignore => Base.AddNoteExistingIgnore,
                AddNoteActionExistingNote.Overwrite => Base.AddNoteExistingOverwrite,
                AddNoteActionExistingNote.Append => Base.AddNoteExistingAppend,
                _ => Base.AddNoteExistingAsk
            });

            return StringBuilderCache.GetStringAndRelease(stringBuilder);
        }
    }
}
