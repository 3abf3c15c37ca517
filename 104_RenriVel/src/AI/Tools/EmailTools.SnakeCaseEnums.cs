using System.Text.Json;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Query;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// The snake-case converters for the enums the email tools take and return, written in upper
    /// snake case ("RECEIVED_DATE") as the tool schemas list them (see the schema transforms of
    /// the search tools); names are read ignoring case.
    /// </summary>
    internal static class GeneratedSnakeCaseEnumConverters
    {
        internal static void Configure(JsonSerializerOptions options)
        {
            // Inserted at index 0 so they take precedence over any enum converter already in the
            // copied options.
            options.Converters.Insert(0, Create<SpecialMailFolderType>());
            options.Converters.Insert(0, Create<MailClassification>());
            options.Converters.Insert(0, Create<MailImportance>());
            options.Converters.Insert(0, Create<ConversationSearchSortBy>());
            options.Converters.Insert(0, Create<EmailSearchSortBy>());
            options.Converters.Insert(0, Create<IncludeBody>());
            options.Converters.Insert(0, Create<EmailReplyType>());
            options.Converters.Insert(0, Create<SortField.SortOrder>());
        }

        private static SnakeCaseEnumConverter<TEnum> Create<TEnum>() where TEnum : Enum =>
            new(Enum.GetValues(typeof(TEnum)).Cast<TEnum>()
                .Select(value => (value, SnakeCaseUtils.ConvertEnumValueToUpperSnakeCase(value.ToString()))));
    }
}
