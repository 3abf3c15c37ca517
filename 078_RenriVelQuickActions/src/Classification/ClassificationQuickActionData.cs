/*
 * Holds the settings of a classification step and renders them as a readable summary. The
 * classification is stored as an enum name through a custom converter, which turns values it
 * cannot read into -1 instead of failing the whole deserialization.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using RenriVel.Mail.Classification;

namespace RenriVel.QuickActions.Classification
{
    public class ClassificationQuickActionData
    {
        [JsonConverter(typeof(MailClassificationConverter))]
        public Mail.Classification.MailClassification Classification { get; set; } = default!;

        public bool LookupAllSimilar { get; set; } = default!;

        public bool DoNotAddRules { get; set; } = default!;

        public override string ToString()
        {
            // For example, with only LookupAllSimilar true this gives the display name followed by
            // ", " and the localized lookup phrase; each true flag appends its own comma-separated
            // phrase.
            return Classification.GetDisplayName() + (LookupAllSimilar ? ", " + RenriVel.QuickActions.Resources.Base.ClassificationLookupAllSimilar : "") + (DoNotAddRules ? ", " + RenriVel.QuickActions.Resources.Base.ClassificationDoNotAddToCustomRules : "");
        }
    }

    internal class MailClassificationConverter : JsonConverter<Mail.Classification.MailClassification>
    {
        private JsonConverter<Mail.Classification.MailClassification> _converter = default!;

        public MailClassificationConverter()
        {
        }

        public override Mail.Classification.MailClassification Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // The inner string-enum converter is created on first use with the options of that
            // call and kept for later reads and writes.
            if (_converter is null)
                _converter = (JsonConverter<Mail.Classification.MailClassification>)new JsonStringEnumConverter<Mail.Classification.MailClassification>().CreateConverter(typeof(Mail.Classification.MailClassification), options);

            try
            {
                return _converter.Read(ref reader, typeToConvert, options);
            }
            catch
            {
                // Any exception from the inner read, such as an unknown name, is swallowed, and
                // the integer -1 cast to the enum is returned, so loading continues.
                return (Mail.Classification.MailClassification)(-1);
            }
        }

        public override void Write(Utf8JsonWriter writer, Mail.Classification.MailClassification value, JsonSerializerOptions options)
        {
            if (_converter is null)
                _converter = (JsonConverter<Mail.Classification.MailClassification>)new JsonStringEnumConverter<Mail.Classification.MailClassification>().CreateConverter(typeof(Mail.Classification.MailClassification), options);

            _converter.Write(writer, value, options);
        }
    }
}
