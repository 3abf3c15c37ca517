/*
 * Data types for System.Text.Json that map the translator's language-list and translation
 * responses, with JsonPropertyName fixing the camel-case JSON names. Every property is nullable,
 * and a field missing from the JSON leaves it null.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract
{
    public class Languages
    {
        [JsonPropertyName("translation")]
        public Dictionary<string, LanguageTranslation>? Translation { get; set; }
    }

    public class LanguageTranslation
    {
        [JsonPropertyName("name")]
        public string? Name { get; set; }
        [JsonPropertyName("nativeName")]
        public string? NativeName { get; set; }
        [JsonPropertyName("dir")]
        public string? Dir { get; set; }
    }

    public class TranslationsResponse
    {
        [JsonPropertyName("translations")]
        public List<Translation>? Translations { get; set; }
    }

    public class Translation
    {
        [JsonPropertyName("to")]
        public string? To { get; set; }
        [JsonPropertyName("text")]
        public string? Text { get; set; }
    }
}
