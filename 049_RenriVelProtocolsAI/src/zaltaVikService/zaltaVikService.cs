// Stand-in for the client of the vendor's AI cloud service (a paid add-on), whose code the first commit does
// not hold and which cannot be reached here. It keeps the shape its callers use (constructors, HTTP client,
// token check, quota query, response error handling) and answers like an account without the AI add-on:
// every AI request fails with AIError.MissingAddon and the quota query reports nothing left.
using System.ClientModel.Primitives;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using RenriVel.Accounts;
using RenriVel.Mail;

namespace RenriVel.Protocols.AI.zaltaVikService;

public class zaltaVikService : IChatAIService
{
    protected readonly HttpClient httpClient;
    private readonly Func<string> getPersonalStringCallback;

    public zaltaVikService(IInteractionController controller, IClientAIIdentityProvider identityProvider)
        : this(controller, identityProvider.GeneratePersonalString)
    {
    }

    protected zaltaVikService(IInteractionController controller, Func<string> getPersonalStringCallback)
    {
        this.getPersonalStringCallback = getPersonalStringCallback;
        httpClient = controller.CreateHttpClient(null, null, false, true, false, null);
        httpClient.BaseAddress = new Uri(ZaltaVikAIEndpoints.ApiBaseAddress);
    }

    public BearerTokenPolicy BearerTokenPolicy { get; } = new(new DummyAuthenticationTokenProvider(), string.Empty);

    public int MaxTokens => 4046;

    /// <summary>Checks (and would refresh) the service token before a request; the stand-in has none to check.</summary>
    protected virtual Task CheckTokenAsync(CancellationToken cancellationToken) => Task.CompletedTask;

    /// <summary>The quota left: an account without the add-on has none.</summary>
    public async Task<RemainingQuota> GetRemainingQuota(CancellationToken cancellationToken)
    {
        await CheckTokenAsync(cancellationToken).ConfigureAwait(false);
        return new RemainingQuota { Type = AiQuotaType.TokensUsed, RemainingAiTokens = 0 };
    }

    /// <summary>
    /// Turns an error response of the AI service into its exception: 402 (quota exceeded) into an AIException
    /// with the refill date, a content-filter or validation problem into an InvalidOperationException with its
    /// text, any other failure into an HttpRequestException. A success does nothing.
    /// </summary>
    public static async Task HandleExceptionsInResponse(HttpResponseMessage response, CancellationToken cancellationToken)
    {
        if (response.IsSuccessStatusCode)
            return;

        switch (response.StatusCode)
        {
            case HttpStatusCode.PaymentRequired:
                var quota = await response.Content.ReadFromJsonAsync(AIJsonSourceGenerationContext.Default.QuotaExceededProblemDetails, cancellationToken).ConfigureAwait(false);
                throw new AIException(AIError.OutOfTokens, quota?.Quota?.RefillDate);
            case HttpStatusCode.BadRequest:
                string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (body.Contains("content_filter"))
                {
                    var violation = System.Text.Json.JsonSerializer.Deserialize(body, AIJsonSourceGenerationContext.Default.ResponsibleAIPolicyViolationProblemDetails);
                    throw new InvalidOperationException(violation?.Detail ?? body);
                }
                var validation = System.Text.Json.JsonSerializer.Deserialize(body, AIJsonSourceGenerationContext.Default.ValidationProblemDetails);
                throw new InvalidOperationException(validation?.Errors is { Count: > 0 } errors
                    ? string.Join(" ", errors.SelectMany(error => error.Value))
                    : validation?.Title ?? body);
            default:
                throw new HttpRequestException($"The AI service answered {(int)response.StatusCode} ({response.ReasonPhrase}).", null);
        }
    }

    /// <summary>An error response of the chat pipeline, handled as <see cref="HandleExceptionsInResponse(HttpResponseMessage, CancellationToken)"/>.</summary>
    public static async Task HandleExceptionsInResponse(PipelineResponse response, CancellationToken cancellationToken)
    {
        using var message = new HttpResponseMessage((HttpStatusCode)response.Status) { ReasonPhrase = response.ReasonPhrase, Content = new ByteArrayContent(response.Content.ToArray()) };
        message.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
        await HandleExceptionsInResponse(message, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>The models the assistant may offer: an account without the add-on is refused.</summary>
    public Task<Model[]> GetAvailableModelsAsync(CancellationToken cancellationToken = default) => RefuseAsync<Model[]>(cancellationToken);

    public IAsyncEnumerable<string> TextTransformAsync(AIInstruction instructionType, TextLength length, Tone tone, string message,
        string codeLanguage, AIPersonalization personalization, CancellationToken cancellationToken)
        => RefuseStreamAsync(cancellationToken);

    public IAsyncEnumerable<string> ComposeEmailReplyAsync(ReplyWithAI replyType, string originalEmailText, string codeLanguage,
        string additionalData, MailAddress sendingAddress, AIPersonalization personalization, CancellationToken cancellationToken)
        => RefuseStreamAsync(cancellationToken);

    public Task<ConvertSearchQueryResponse> ConvertNaturalLanguageQuery(string naturalLanguageQuery, SearchItemType itemType,
        string[] availableTags, IReadOnlyList<RulePromptEntityLookupResult> lookupResults, CancellationToken cancellationToken)
        => RefuseAsync<ConvertSearchQueryResponse>(cancellationToken);

    public IAsyncEnumerable<string> ComposeEmailReplyFromSuggestionAsync(string emailText, string suggestion, string codeLanguage,
        string[] contextEmails, MailAddress sendingAddress, AIPersonalization personalization, CancellationToken cancellationToken)
        => RefuseStreamAsync(cancellationToken);

    public Task<string> GenerateUserSummaryAsync(string name, MailAddress emailAddress, CancellationToken cancellationToken)
        => RefuseAsync<string>(cancellationToken);

    public Task<string> AnalyzeWritingStyleAsync(string[] sentEmails, CancellationToken cancellationToken)
        => RefuseAsync<string>(cancellationToken);

    public Task<RulePromptToUiRuleResponse> ConvertRulePromptToUiRuleXml(string naturalLanguageRule,
        IReadOnlyList<RulePromptEntityLookupResult> lookupResults, CancellationToken cancellationToken)
        => RefuseAsync<RulePromptToUiRuleResponse>(cancellationToken);

    public Task<AnalyzeEmailResponse> AnalyzeEmailAsync(string mailSubject, string mailBody, string language, DateTime? mailDate,
        string sender, string[] recipients, EmailAnalysisType[] analysis, CancellationToken cancellationToken)
        => RefuseAsync<AnalyzeEmailResponse>(cancellationToken);

    /// <summary>Reports the user's AI activity to the service (after a service error); the stand-in has no service to tell.</summary>
    public Task LogUserActivityAsync(CancellationToken cancellationToken) => CheckTokenAsync(cancellationToken);

    public void Dispose()
    {
        httpClient.Dispose();
    }

    private async Task<T> RefuseAsync<T>(CancellationToken cancellationToken)
    {
        await CheckTokenAsync(cancellationToken).ConfigureAwait(false);
        cancellationToken.ThrowIfCancellationRequested();
        throw new AIException(AIError.MissingAddon);
    }

    private async IAsyncEnumerable<string> RefuseStreamAsync([System.Runtime.CompilerServices.EnumeratorCancellation] CancellationToken cancellationToken)
    {
        yield return await RefuseAsync<string>(cancellationToken).ConfigureAwait(false);
    }
}
