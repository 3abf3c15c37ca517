/*
 * Picks source-generated JSON metadata for Restriction subclasses from a type-name string, so they
 * can be handled without runtime reflection under AOT. The nested context lists each supported
 * class. GetTypeInfo reduces an assembly-qualified name to its short class name and matches that
 * name. Any name it cannot place gets UnknownRestriction metadata, the same type that UnknownType
 * reports.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using RenriVel.Json;
using RenriVel.Licensing.Restrictions;

namespace RenriVel.Licensing.Restrictions;

/// <summary>
///     Json converter for <see cref="Restriction"/> AOT interoperability.
/// </summary>
internal partial class JsonRestrictionConverter : JsonObjectWithTypeConverter<Restriction>
{
    [JsonSerializable(typeof(AccountCountRestriction))]
    [JsonSerializable(typeof(CalendarTasksContactsRestriction))]
    [JsonSerializable(typeof(ChatRestriction))]
    [JsonSerializable(typeof(ClassificationRestriction))]
    [JsonSerializable(typeof(FeatureRestriction))]
    [JsonSerializable(typeof(MailRestriction))]
    [JsonSerializable(typeof(TranslationServiceRestriction))]
    [JsonSerializable(typeof(UnknownRestriction))]
    private partial class JsonRestrictionSourceGenerationContext : JsonSerializerContext { }

    /// <inheritdoc />
    protected override Type UnknownType => typeof(UnknownRestriction);

    /// <inheritdoc />
    protected override JsonTypeInfo GetTypeInfo(string typeName, JsonSerializerOptions options)
    {
        // The prefix includes the trailing dot, so only names qualified with exactly this
        // namespace are matched.
        const string prefix = "RenriVel.Licensing.Restrictions.";

        // The prefix has no comma, so sep is never below prefix.Length and Substring never gets a
        // negative length. A comma right after the prefix gives an empty name, which falls to the
        // unknown arm.
        if (typeName.StartsWith(prefix) && typeName.IndexOf(",", StringComparison.Ordinal) is var sep and > 0)
        {
            // For example, "RenriVel.Licensing.Restrictions.MailRestriction , RenriVel" yields
            // "MailRestriction". TrimEnd drops any spaces before the comma.
            var settingTypeName = typeName.Substring(prefix.Length, sep - prefix.Length).TrimEnd();

            // Matching is exact and case-sensitive against nameof, so a new restriction class
            // needs both a JsonSerializable attribute and an arm here. The cast gives the arms the
            // common type JsonTypeInfo.
            var jsonTypeInfo = settingTypeName switch
            {
                nameof(AccountCountRestriction) => JsonRestrictionSourceGenerationContext.Default.AccountCountRestriction,
                nameof(CalendarTasksContactsRestriction) => JsonRestrictionSourceGenerationContext.Default.CalendarTasksContactsRestriction,
                nameof(ChatRestriction) => JsonRestrictionSourceGenerationContext.Default.ChatRestriction,
                nameof(ClassificationRestriction) => JsonRestrictionSourceGenerationContext.Default.ClassificationRestriction,
                nameof(FeatureRestriction) => JsonRestrictionSourceGenerationContext.Default.FeatureRestriction,
                nameof(MailRestriction) => JsonRestrictionSourceGenerationContext.Default.MailRestriction,
                nameof(TranslationServiceRestriction) => JsonRestrictionSourceGenerationContext.Default.TranslationServiceRestriction,
                _ => (JsonTypeInfo)JsonRestrictionSourceGenerationContext.Default.UnknownRestriction,
            };
            return jsonTypeInfo;
        }

        // Names lacking the prefix or a comma also fall back to unknown.
        return JsonRestrictionSourceGenerationContext.Default.UnknownRestriction;
    }
}
