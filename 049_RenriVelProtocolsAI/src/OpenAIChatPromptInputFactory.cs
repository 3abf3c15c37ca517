/*
 * Turns the app's AI request arguments into JsonElement payloads for the chat prompts, with one
 * public method per prompt kind. Each method maps enums to prompt strings through ToPromptValue
 * and copies text and addresses into the matching PromptInput type. Shared personalization and
 * lookup shapes are attached through two private helpers. Each method then serializes through
 * CreateInput with that type's source-generated metadata. The factory keeps no state, so its
 * methods can be called in any order. Only CreateWritingStyleInput can return null, which happens
 * when no usable sent email remains.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Linq;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

internal sealed class OpenAIChatPromptInputFactory
{
    /// <summary>
    /// Builds the text-transform payload. An enum value outside the mapped cases makes
    /// ToPromptValue throw ArgumentOutOfRangeException while the object is built, so nothing is
    /// serialized.
    /// </summary>
    public JsonElement CreateTransformInput(
        AIInstruction instructionType,
        TextLength length,
        Tone tone,
        string message,
        string codeLanguage,
        AIPersonalization personalization)
    {
        // Personalization sits in content, not in parameters, as it does in the reply payloads.
        // CreatePersonalization turns a null or empty profile into null here.
        TransformTextPromptInput input = new TransformTextPromptInput
        {
            Parameters = new TransformTextPromptParameters
            {
                Instruction = instructionType.ToPromptValue(),
                Length = length.ToPromptValue(),
                Tone = tone.ToPromptValue(),
                OutputLanguage = codeLanguage
            },
            Content = new TransformTextPromptContent
            {
                Text = message,
                Personalization = CreatePersonalization(personalization)
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.TransformTextPromptInput);
    }

    /// <summary>
    /// Builds the reply payload for one email. From the MailAddress only the Address string is
    /// kept.
    /// </summary>
    public JsonElement CreateEmailReplyInput(
        ReplyWithAI replyType,
        string originalEmailText,
        string codeLanguage,
        string additionalData,
        RenriVel.Mail.MailAddress sendingAddress,
        AIPersonalization personalization)
    {
        // ContextEmails is fixed to an empty array, so the key is sent as [] rather than null.
        // ReplyWithAI.FromSuggestion produces the same "reply" value as ReplyWithAI.Reply.
        EmailReplyPromptInput input = new EmailReplyPromptInput
        {
            Parameters = new EmailReplyPromptParameters
            {
                ReplyType = replyType.ToPromptValue(),
                OutputLanguage = codeLanguage
            },
            Content = new EmailReplyPromptContent
            {
                MainEmail = originalEmailText,
                AdditionalData = additionalData,
                ContextEmails = [],
                SendingAddress = sendingAddress.Address,
                Personalization = CreatePersonalization(personalization)
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.EmailReplyPromptInput);
    }

    /// <summary>
    /// Builds the search payload. availableTags is passed through unchanged, and a null
    /// lookupResults leaves lookup_results null rather than an empty array.
    /// </summary>
    public JsonElement CreateSearchQueryInput(
        string naturalLanguageQuery,
        SearchItemType itemType,
        string[] availableTags,
        IReadOnlyList<RulePromptEntityLookupResult>? lookupResults)
    {
        SearchQueryPromptInput input = new SearchQueryPromptInput
        {
            Parameters = new SearchQueryPromptParameters
            {
                ItemType = itemType.ToPromptValue()
            },
            Content = new SearchQueryPromptContent
            {
                NaturalLanguageQuery = naturalLanguageQuery,
                AvailableTags = availableTags,
                LookupResults = CreateLookupResults(lookupResults)
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.SearchQueryPromptInput);
    }

    /// <summary>
    /// Builds the payload for turning a chosen suggestion into a full reply. Unlike
    /// CreateEmailReplyInput, it forwards the caller's contextEmails array and has no reply-type
    /// parameter.
    /// </summary>
    public JsonElement CreateSuggestionReplyInput(
        string emailText,
        string suggestion,
        string codeLanguage,
        string[] contextEmails,
        RenriVel.Mail.MailAddress sendingAddress,
        AIPersonalization personalization)
    {
        SuggestionReplyPromptInput input = new SuggestionReplyPromptInput
        {
            Parameters = new SuggestionReplyPromptParameters
            {
                OutputLanguage = codeLanguage
            },
            Content = new SuggestionReplyPromptContent
            {
                MainEmail = emailText,
                Suggestion = suggestion,
                ContextEmails = contextEmails,
                SendingAddress = sendingAddress.Address,
                Personalization = CreatePersonalization(personalization)
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.SuggestionReplyPromptInput);
    }

    /// <summary>
    /// Builds the user-summary payload from a display name and the bare address string.
    /// EmptyPromptParameters has no properties, so the parameters object carries nothing.
    /// </summary>
    public JsonElement CreateUserSummaryInput(string name, RenriVel.Mail.MailAddress emailAddress)
    {
        UserSummaryPromptInput input = new UserSummaryPromptInput
        {
            Parameters = new EmptyPromptParameters(),
            Content = new UserSummaryPromptContent
            {
                Name = name,
                EmailAddress = emailAddress.Address
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.UserSummaryPromptInput);
    }

    /// <summary>
    /// Builds the writing-style payload from previously sent emails. It returns null instead of a
    /// payload when no email is left to analyze.
    /// </summary>
    public JsonElement? CreateWritingStyleInput(string[] sentEmails)
    {
        // Drops null, empty and whitespace-only entries and keeps the rest in order. For example,
        // ["Hi", " ", null, "Thanks"] keeps "Hi" and "Thanks".
        string[] filteredEmails = sentEmails.Where(email => !string.IsNullOrWhiteSpace(email)).ToArray();
        // When every entry was dropped there is no text to learn a style from, so callers must
        // handle a null result.
        if (filteredEmails.Length == 0)
        {
            return null;
        }

        WritingStylePromptInput input = new WritingStylePromptInput
        {
            Parameters = new EmptyPromptParameters(),
            Content = new WritingStylePromptContent
            {
                SentEmails = filteredEmails
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.WritingStylePromptInput);
    }

    /// <summary>
    /// Builds the rule payload from the rule text and any entity lookups already resolved. The
    /// lookups are shaped by the same helper that the search payload uses.
    /// </summary>
    public JsonElement CreateRuleInput(
        string naturalLanguageRule,
        IReadOnlyList<RulePromptEntityLookupResult>? lookupResults)
    {
        RulePromptInput input = new RulePromptInput
        {
            Parameters = new EmptyPromptParameters(),
            Content = new RulePromptContent
            {
                NaturalLanguageRule = naturalLanguageRule,
                LookupResults = CreateLookupResults(lookupResults)
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.RulePromptInput);
    }

    /// <summary>
    /// Builds the email-analysis payload. The analysis array selects which of the three detections
    /// are switched on.
    /// </summary>
    public JsonElement CreateAnalyzeEmailInput(
        string mailSubject,
        string mailBody,
        string language,
        DateTime? mailDate,
        string sender,
        string[] recipients,
        EmailAnalysisType[] analysis)
    {
        // Without a sent date, the current UTC date is used instead, and ReferenceDateSource below
        // records which of the two was chosen.
        DateTime referenceDate = mailDate ?? DateTime.UtcNow;
        // A null analysis array is treated as empty, so all three flags become false. For example,
        // [TaskDetection] sets only PerformTaskDetection to true, and duplicates make no
        // difference.
        EmailAnalysisType[] resolvedAnalysis = analysis ?? [];

        // A blank or whitespace language becomes null in OutputLanguage, and null recipients
        // become an empty array.
        AnalyzeEmailPromptInput input = new AnalyzeEmailPromptInput
        {
            Parameters = new AnalyzeEmailPromptParameters
            {
                PerformEventDetection = resolvedAnalysis.Contains(EmailAnalysisType.EventDetection),
                PerformTaskDetection = resolvedAnalysis.Contains(EmailAnalysisType.TaskDetection),
                PerformQuickReplySuggestions = resolvedAnalysis.Contains(EmailAnalysisType.QuickReplySuggestions),
                ReferenceDate = referenceDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                ReferenceDateSource = mailDate is null ? "current_date" : "email_sent_date",
                OutputLanguage = string.IsNullOrWhiteSpace(language) ? null : language
            },
            Content = new AnalyzeEmailPromptContent
            {
                Body = mailBody,
                Subject = mailSubject,
                Sender = sender,
                Recipients = recipients ?? []
            }
        };

        return CreateInput(input, AIJsonSourceGenerationContext.Default.AnalyzeEmailPromptInput);
    }

    /// <summary>
    /// Uses the source-generated type info, so every input type must be registered in
    /// AIJsonSourceGenerationContext.
    /// </summary>
    private static JsonElement CreateInput<T>(T input, JsonTypeInfo<T> jsonTypeInfo)
    {
        // Serializes straight into a JsonElement using the given generated metadata. This is why
        // each payload type has its own property on AIJsonSourceGenerationContext.Default.
        return JsonSerializer.SerializeToElement(input, jsonTypeInfo);
    }

    /// <summary>
    /// Copies only UserSummary and WritingStyle from the profile into the prompt shape.
    /// </summary>
    private static PromptPersonalizationInput? CreatePersonalization(AIPersonalization personalization)
    {
        // A null profile and a profile reporting IsEmpty both give null, so no personalization
        // object is sent for either.
        if (personalization is null || personalization.IsEmpty)
        {
            return null;
        }

        return new PromptPersonalizationInput
        {
            UserSummary = personalization.UserSummary,
            WritingStyle = personalization.WritingStyle
        };
    }

    /// <summary>
    /// Copies each lookup result into its prompt shape in input order. A result with a null Match
    /// gets a null match instead of an object with empty fields.
    /// </summary>
    private static PromptLookupResultInput[]? CreateLookupResults(IReadOnlyList<RulePromptEntityLookupResult>? lookupResults)
    {
        // Null input stays null instead of becoming an empty array, so "no lookup list" serializes
        // differently from "an empty list", which gives [].
        if (lookupResults is null)
        {
            return null;
        }

        // ToArray runs the projection immediately, so later changes to the source list do not
        // reach the payload.
        return lookupResults.Select(result => new PromptLookupResultInput
        {
            EntityType = result.EntityType,
            Query = result.Query,
            Match = result.Match is null
                ? null
                : new PromptLookupMatchInput
                {
                    ExactValue = result.Match.ExactValue,
                    DisplayName = result.Match.DisplayName,
                    Description = result.Match.Description
                }
        }).ToArray();
    }
}
