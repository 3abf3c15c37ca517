/*
 * Declares the operations of an AI chat backend: text transformation and reply composition that
 * stream their output, translation of natural-language search queries and rules, user and
 * writing-style summaries, and mail analysis. Every operation takes a CancellationToken as its
 * last parameter. Implementations are disposable; AIServiceManager disposes the current one when a
 * configuration change drops it.
 */
using System.ClientModel.Primitives;
using RenriVel.Mail;
using RenriVel.Protocols.AI.zaltaVikService;

namespace RenriVel.Protocols.AI;

/// <summary>
/// An AI service the program talks to: writing help, replies, search and rule conversion, and
/// mail analysis.
/// </summary>
public interface IChatAIService : IDisposable
{
    BearerTokenPolicy BearerTokenPolicy { get; }

    int MaxTokens { get; }

    /// <summary>
    /// Streams the result as a sequence of strings, which callers consume with await foreach as the
    /// pieces arrive.
    /// </summary>
    IAsyncEnumerable<string> TextTransformAsync(
        AIInstruction instructionType,
        TextLength length,
        Tone tone,
        string message,
        string codeLanguage,
        AIPersonalization personalization,
        CancellationToken cancellationToken);

    IAsyncEnumerable<string> ComposeEmailReplyAsync(
        ReplyWithAI replyType,
        string originalEmailText,
        string codeLanguage,
        string additionalData,
        MailAddress sendingAddress,
        AIPersonalization personalization,
        CancellationToken cancellationToken);

    /// <summary>
    /// Returns one complete response object rather than a stream, as do the other Task-returning
    /// members.
    /// </summary>
    Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(
        string naturalLanguageQuery,
        SearchItemType itemType,
        string[] availableTags,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken);

    IAsyncEnumerable<string> ComposeEmailReplyFromSuggestionAsync(
        string emailText,
        string suggestion,
        string codeLanguage,
        string[] contextEmails,
        MailAddress sendingAddress,
        AIPersonalization personalization,
        CancellationToken cancellationToken);

    Task<string> GenerateUserSummaryAsync(
        string name,
        MailAddress emailAddress,
        CancellationToken cancellationToken);

    Task<string> AnalyzeWritingStyleAsync(
        string[] sentEmails,
        CancellationToken cancellationToken);

    Task<RulePromptToUiRuleResponse> ConvertRulePromptToUiRuleXml(
        string naturalLanguageRule,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken);

    /// <summary>
    /// mailDate is nullable, so analysis can be requested for a message that has no date.
    /// </summary>
    Task<AnalyzeEmailResponse> AnalyzeEmailAsync(
        string mailSubject,
        string mailBody,
        string language,
        DateTime? mailDate,
        string sender,
        string[] recipients,
        EmailAnalysisType[] analysis,
        CancellationToken cancellationToken);
}
