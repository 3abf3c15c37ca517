/*
 * Stands in for the chat AI service when its configuration is invalid, so every AI operation fails
 * with a configuration error instead of reaching a model. The constructor stores the configuration
 * error. Each text-streaming method hands off to FailStreamAsync and each single-result method to
 * FailTask<T>; both build their error through CreateException, which turns the stored error into a
 * localized message. Failures appear only when the caller awaits or enumerates the result, not
 * when the method is called.
 */
using System.ClientModel.Primitives;
using RenriVel.Mail;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Protocols.AI.Resources;

namespace RenriVel.Protocols.AI;

internal sealed class InvalidConfigurationChatAIService : IChatAIService
{
    /// <summary>
    /// Set once by the constructor and read only by CreateException, so every failure from one
    /// instance carries the same message.
    /// </summary>
    private AIServiceConfigurationError _error;

    public InvalidConfigurationChatAIService(AIServiceConfigurationError error)
    {
        _error = error;
    }

    /// <summary>
    /// Unlike the other members, this getter throws synchronously as soon as it is read rather than
    /// returning a faulted task.
    /// </summary>
    public BearerTokenPolicy BearerTokenPolicy => throw CreateException();

    /// <summary>
    /// Returns a fixed value without failing, so callers that only read the limit can keep working.
    /// </summary>
    public int MaxTokens => 4046;

    public IAsyncEnumerable<string> TextTransformAsync(
        AIInstruction instructionType,
        TextLength length,
        Tone tone,
        string message,
        string codeLanguage,
        AIPersonalization personalization,
        CancellationToken cancellationToken)
        => FailStreamAsync(cancellationToken);

    public IAsyncEnumerable<string> ComposeEmailReplyAsync(
        ReplyWithAI replyType,
        string originalEmailText,
        string codeLanguage,
        string additionalData,
        MailAddress sendingAddress,
        AIPersonalization personalization,
        CancellationToken cancellationToken)
        => FailStreamAsync(cancellationToken);

    public Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(
        string naturalLanguageQuery,
        SearchItemType itemType,
        string[] availableTags,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken)
        => FailTask<ConvertSearchQueryResponse>(cancellationToken);

    public IAsyncEnumerable<string> ComposeEmailReplyFromSuggestionAsync(
        string emailText,
        string suggestion,
        string codeLanguage,
        string[] contextEmails,
        MailAddress sendingAddress,
        AIPersonalization personalization,
        CancellationToken cancellationToken)
        => FailStreamAsync(cancellationToken);

    public Task<string> GenerateUserSummaryAsync(
        string name,
        MailAddress emailAddress,
        CancellationToken cancellationToken)
        => FailTask<string>(cancellationToken);

    public Task<string> AnalyzeWritingStyleAsync(
        string[] sentEmails,
        CancellationToken cancellationToken)
        => FailTask<string>(cancellationToken);

    public Task<RulePromptToUiRuleResponse> ConvertRulePromptToUiRuleXml(
        string naturalLanguageRule,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults,
        CancellationToken cancellationToken)
        => FailTask<RulePromptToUiRuleResponse>(cancellationToken);

    public Task<AnalyzeEmailResponse> AnalyzeEmailAsync(
        string mailSubject,
        string mailBody,
        string language,
        DateTime? mailDate,
        string sender,
        string[] recipients,
        EmailAnalysisType[] analysis,
        CancellationToken cancellationToken)
        => FailTask<AnalyzeEmailResponse>(cancellationToken);

    /// <summary>
    /// Holds no resources, so there is nothing to release.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>
    /// Nothing here runs until enumeration starts; the attribute lets a token passed through
    /// WithCancellation reach this check as well.
    /// </summary>
    private async IAsyncEnumerable<string> FailStreamAsync([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        // Awaiting the faulted task throws the configuration exception on the first MoveNextAsync,
        // so no item is ever yielded; the yield return is what makes this method an iterator.
        yield return await System.Threading.Tasks.Task.FromException<string>(CreateException()).ConfigureAwait(false);
    }

    private Task<T> FailTask<T>(CancellationToken cancellationToken)
    {
        // Cancellation takes priority, so an already-cancelled caller sees a cancelled task rather
        // than the configuration error.
        if (cancellationToken.IsCancellationRequested)
        {
            return Task.FromCanceled<T>(cancellationToken);
        }

        // Returns a faulted task instead of throwing, so the exception appears when the task is
        // awaited.
        return Task.FromException<T>(CreateException());
    }

    private AIServiceConfigurationException CreateException()
    {
        // Missing and invalid variants of the same setting share one message, and any value not
        // listed, for example a newly added error, falls back to the general
        // incomplete-configuration text.
        string message = _error switch
        {
            AIServiceConfigurationError.MissingThirdPartyBaseUrl or AIServiceConfigurationError.InvalidThirdPartyBaseUrl
                => Base.ThirdPartyAIInvalidBaseUrl,
            AIServiceConfigurationError.MissingThirdPartyPrimaryModel
                => Base.ThirdPartyAIMissingPrimaryModel,
            AIServiceConfigurationError.MissingThirdPartyAssistantModels or AIServiceConfigurationError.InvalidThirdPartyAssistantModels
                => Base.ThirdPartyAIInvalidAssistantModels,
            AIServiceConfigurationError.PromptCatalogUnavailable
                => Base.ThirdPartyAIPromptCatalogUnavailable,
            _ => Base.ThirdPartyAIIncompleteConfiguration,
        };

        // Builds a new exception on each call, so separate failures never share one exception
        // object.
        return new AIServiceConfigurationException(message);
    }
}
