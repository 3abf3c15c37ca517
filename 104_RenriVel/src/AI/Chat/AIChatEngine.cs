/*
 * Runs one chat session against an AI endpoint; each prompt streams its answer to an observer and
 * loops while the model asks for tool approvals. RunPromptAsync builds fresh options for each
 * round and sends either the locally kept history plus the pending messages, or only the pending
 * messages with the provider's conversation id, as the profile decides. It folds the streamed
 * updates into a response and stores it in the history only if no reset happened meanwhile.
 * Compaction replaces that history with one summary message. All shared state is read and written
 * under one lock. The client is built lazily and dropped on a model switch or on disposal.
 * Disposal can be deferred until the last running prompt ends.
 */
using System.ClientModel.Primitives;
using System.Net.Http;
using RenriVel.AI.Attachments;
using RenriVel.Protocols.AI;
using RenriVel.UI.Controls.RightSpine;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using OpenAI;

namespace RenriVel.AI.Chat;

/// <summary>
/// Runs the AI assistant chat: one session of messages against the configured endpoint and
/// model, streamed to an <see cref="IAIChatEngineObserver"/>, with the tools the options give,
/// tool approvals, context usage and session compaction. The wire client comes from the
/// OpenAI (Responses or Chat Completions) or Anthropic (Messages) package, as the provider
/// profile names.
/// </summary>
internal sealed class AIChatEngine : IDisposable
{
    /// <summary>
    /// How a prompt goes on after the provider refused a feature of the request.
    /// </summary>
    internal enum AttemptRetry
    {
        /// <summary>The same request is sent again without the feature.</summary>
        SameRequest,
        /// <summary>The feature stays off for the later requests of the session.</summary>
        RestOfSession,
    }

    /// <summary>
    /// Mode names returned in each AIChatPromptResult, chosen by the planMode flag.
    /// </summary>
    private const string PlanMode = "plan";
    private const string ActMode = "act";

    private readonly AIChatEngineOptions options;
    private readonly ILogger logger;
    private readonly List<ChatMessage> history = new();
    /// <summary>
    /// Seeded from the profile and handed to every attachment function the options build, so they
    /// all share one case-insensitive set.
    /// </summary>
    private readonly HashSet<string> rejectedMediaTypes = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Tool names the user approved for the rest of the session; compared ordinally and emptied by
    /// ResetSession.
    /// </summary>
    private readonly HashSet<string> approvedForSession = new(StringComparer.Ordinal);
    private readonly IServiceProvider services;
    /// <summary>
    /// Guards the history, approvals, conversation id, counters, client and disposal flags.
    /// </summary>
    private readonly object sync = new();

    /// <summary>
    /// Built on first use by GetClient; set back to null by ReplaceClient so the next use builds
    /// one for the current model and profile.
    /// </summary>
    private IChatClient? client;
    /// <summary>
    /// Sent only when the profile keeps no local history; otherwise the whole history is sent each
    /// time.
    /// </summary>
    private string? conversationId;
    private ReasoningEffort effort;
    /// <summary>
    /// Bumped by every reset; a run captures it at the start and writes its results only if it is
    /// unchanged at the end.
    /// </summary>
    private int sessionGeneration;
    /// <summary>
    /// Counts running prompts and compactions; it blocks compaction and delays disposal while above
    /// zero.
    /// </summary>
    private int runningPrompts;
    private bool disposeWhenIdle;
    private bool disposed;

    public AIChatEngine(AIChatEngineOptions options, string model, ReasoningEffort effort)
    {
        this.options = options;
        this.logger = options.LoggerFactory.CreateLogger<AIChatEngine>();
        this.ValidationUtils = new ValidationUtils(false);
        // The provider holds only the ValidationUtils singleton; it is given to the
        // function-invocation pipeline in CreateClient and disposed in Dispose.
        this.services = new ServiceCollection().AddSingleton(ValidationUtils).BuildServiceProvider();
        this.Model = model;
        this.effort = effort;
        // Uses the stored profile for this endpoint and model when there is one, else the default
        // profile of the options; only a stored one counts as confirmed.
        this.Profile = LoadProfile(model, out bool confirmed);
        this.IsProfileConfirmed = confirmed;
        foreach (string mediaType in Profile.RejectedMediaTypes ?? Array.Empty<string>())
            rejectedMediaTypes.Add(mediaType);
    }

    public ValidationUtils ValidationUtils { get; }

    public string Model { get; private set; }

    public AIProviderProfile Profile { get; private set; }

    /// <summary>Whether the profile was stored for the model or answered a prompt.</summary>
    public bool IsProfileConfirmed { get; private set; }

    /// <summary>
    /// The profile maps the requested effort to one the model takes.
    /// </summary>
    public ReasoningEffort EffectiveEffort => Profile.GetEffectiveEffort(effort);

    public AIChatContextUsage? ContextUsage { get; private set; }

    public bool CanCompactSession
    {
        get
        {
            // Compaction needs no running prompt, a profile that keeps history locally, and at
            // least one message to summarise.
            lock (sync)
                return runningPrompts == 0 && Profile.HasLocalHistory && history.Count > 0;
        }
    }

    /// <summary>Whether the stored profile of a model says it takes no tools.</summary>
    public bool IsChatOnlyModel(string model) =>
        options.ProfileStore?.Get(options.Endpoint, model) is { Tools: false };

    /// <summary>Switching to the model drops the reasoning the history holds.</summary>
    public bool WouldTransferConversation(string model)
    {
        lock (sync)
            return model != Model && history.Any(m => m.Contents.OfType<TextReasoningContent>().Any());
    }

    /// <summary>Switching to the model sends the whole history to it again.</summary>
    public bool WouldReprocessConversation(string model)
    {
        lock (sync)
            return model != Model && Profile.HasLocalHistory && history.Count > 0;
    }

    /// <summary>
    /// Switching to the model loses the conversation: a stateful provider keeps it on its side,
    /// under the current model.
    /// </summary>
    public bool WouldDropConversation(string model)
    {
        lock (sync)
            return model != Model && !Profile.HasLocalHistory && conversationId != null;
    }

    /// <summary>
    /// Sets the model and the reasoning effort for later prompts; returns true when the session
    /// was reset because the conversation cannot go on with the new model.
    /// </summary>
    public bool SetModel(string model, ReasoningEffort effort)
    {
        // Checked before the lock and before Model changes, because the test compares against the
        // current Model and conversation id and would give false after the switch.
        bool reset = WouldDropConversation(model);
        lock (sync)
        {
            if (model != Model)
            {
                Model = model;
                Profile = LoadProfile(model, out bool confirmed);
                IsProfileConfirmed = confirmed;
                // Disposes the cached client, since its model and API may no longer fit the new
                // profile.
                ReplaceClient();
            }
            // The effort is stored even when the model is unchanged.
            this.effort = effort;
        }
        if (reset)
            ResetSession();
        return reset;
    }

    /// <summary>
    /// Clears the session and bumps the generation, so prompts still running finish without writing
    /// into the new session.
    /// </summary>
    public void ResetSession()
    {
        lock (sync)
        {
            history.Clear();
            approvedForSession.Clear();
            conversationId = null;
            ContextUsage = null;
            sessionGeneration++;
        }
    }

    /// <summary>
    /// The tool carries only the names of the deferred functions, in their given order.
    /// </summary>
    public static HostedToolSearchTool CreateHostedToolSearchTool(
        string namespaceName,
        string namespaceDescription,
        IEnumerable<AIFunction> deferredTools) => new()
        {
            Namespace = namespaceName,
            NamespaceDescription = namespaceDescription,
            DeferredTools = deferredTools.Select(tool => tool.Name).ToList(),
        };

    public async Task<AIChatPromptResult> RunPromptAsync(
        ChatMessage message,
        bool planMode,
        IAIChatEngineObserver observer,
        CancellationToken cancellationToken)
    {
        int generation;
        lock (sync)
        {
            ThrowIfDisposed();
            // Counted under the same lock as the disposal check, so DisposeWhenIdle sees this run.
            runningPrompts++;
            generation = sessionGeneration;
        }

        string mode = planMode ? PlanMode : ActMode;
        try
        {
            IChatClient chatClient = GetClient();
            List<ChatMessage> pending = new() { message };

            // Each round sends one request; the loop ends at the first response that holds no tool
            // approval request.
            while (true)
            {
                // Rebuilt each round, so instructions and tools follow the current Model and
                // Profile.
                ChatOptions chatOptions = CreateChatOptions(planMode);
                List<ChatMessage> request;
                lock (sync)
                {
                    // For example, with 4 stored messages and 1 pending, 5 messages go out;
                    // without local history only the 1 pending message goes, with the conversation
                    // id.
                    request = Profile.HasLocalHistory ? history.Concat(pending).ToList() : pending.ToList();
                    chatOptions.ConversationId = Profile.HasLocalHistory ? null : conversationId;
                }

                List<ChatResponseUpdate> updates = new();
                await foreach (ChatResponseUpdate update in chatClient.GetStreamingResponseAsync(request, chatOptions, cancellationToken).ConfigureAwait(false))
                {
                    updates.Add(update);
                    foreach (AIContent content in update.Contents)
                    {
                        // Usage is taken as it streams, and again from the assembled response
                        // below.
                        if (content is UsageContent usage)
                            UpdateContextUsage(usage.Details);
                        // Approval requests are held back from the observer and answered once the
                        // stream ends.
                        if (content is not ToolApprovalRequestContent)
                            await observer.OnContentAsync(update.ResponseId ?? string.Empty, content, cancellationToken).ConfigureAwait(false);
                    }
                }

                ChatResponse response = updates.ToChatResponse();
                if (response.Usage is { } responseUsage)
                    UpdateContextUsage(responseUsage);

                lock (sync)
                {
                    // A reset during the run started another session; this run's messages do
                    // not go into it.
                    if (generation == sessionGeneration)
                    {
                        history.AddRange(pending);
                        history.AddRange(response.Messages);
                        // A response without an id keeps the earlier one.
                        conversationId = response.ConversationId ?? conversationId;
                    }
                    // Any completed response confirms the profile, even one from an outdated
                    // session.
                    IsProfileConfirmed = true;
                }

                // Truncation and filtering are reported, but the response is kept and approvals
                // are still handled.
                if (response.FinishReason == ChatFinishReason.Length)
                    observer.OnTerminalError(AIChatTerminalErrorStatusKind.ResponseTruncated);
                else if (response.FinishReason == ChatFinishReason.ContentFilter)
                    observer.OnTerminalError(AIChatTerminalErrorStatusKind.ContentRestricted);

                List<ToolApprovalRequestContent> approvals = response.Messages
                    .SelectMany(m => m.Contents)
                    .OfType<ToolApprovalRequestContent>()
                    .ToList();
                if (approvals.Count == 0)
                    break;

                // Each requested tool call is answered, and the answers go back as the next
                // request of this prompt.
                List<AIContent> answers = new();
                foreach (ToolApprovalRequestContent approval in approvals)
                {
                    // Calls that are not function calls get the empty name in the session approval
                    // set.
                    string toolName = (approval.ToolCall as FunctionCallContent)?.Name ?? string.Empty;
                    bool approved;
                    string? reason = null;
                    lock (sync)
                        approved = approvedForSession.Contains(toolName);
                    if (!approved)
                    {
                        AIChatToolApprovalResult result = await observer.RequestToolApprovalAsync(
                            response.ResponseId ?? string.Empty, approval, null, cancellationToken).ConfigureAwait(false);
                        // Both Approved and ApprovedForSession count as approval; the steering
                        // instruction goes back as the reason in either case.
                        approved = result.Approval != AIChatToolApproval.Rejected;
                        reason = result.SteeringInstruction;
                        if (result.Approval == AIChatToolApproval.ApprovedForSession)
                        {
                            lock (sync)
                                approvedForSession.Add(toolName);
                        }
                    }
                    answers.Add(approval.CreateResponse(approved, reason));
                }
                // All answers go back as one user message, which becomes the only pending message
                // of the next round.
                pending = new() { new ChatMessage(ChatRole.User, answers) };
            }

            // The result says whether the session was reset or the engine disposed during the run.
            return new AIChatPromptResult(mode, IsCurrent(generation));
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            // Reached only when the caller's token caused the cancellation; other cancellations
            // fall to the general handler as errors.
            observer.OnCancelled();
            return new AIChatPromptResult(mode, IsCurrent(generation));
        }
        catch (Exception ex)
        {
            // Classification may read the response body, bounded by the cleanup timeout.
            AIChatEngineError error = await CreateErrorAsync(ex, IsCurrent(generation)).ConfigureAwait(false);
            logger.LogError(ex, "AI chat prompt of model {Model} failed: {Kind}", Model, error.Kind);
            observer.OnError(error);
            return new AIChatPromptResult(mode, error.IsCurrentSession);
        }
        finally
        {
            bool dispose;
            lock (sync)
            {
                // The last run to finish after DisposeWhenIdle performs the deferred disposal.
                runningPrompts--;
                dispose = disposeWhenIdle && runningPrompts == 0;
            }
            if (dispose)
                Dispose();
        }
    }

    /// <summary>
    /// Replaces the history with a summary the model writes of it; the summary text is passed
    /// to onText as it streams.
    /// </summary>
    public async Task<AIChatSessionCompaction> CompactSessionAsync(Action<string> onText, CancellationToken cancellationToken)
    {
        List<ChatMessage> transcript;
        int generation;
        lock (sync)
        {
            ThrowIfDisposed();
            runningPrompts++;
            generation = sessionGeneration;
            // A copy, so prompts that start later do not change what is summarised.
            transcript = history.ToList();
        }

        try
        {
            // The request is added only to the copy; the history never holds it.
            transcript.Add(new ChatMessage(ChatRole.User,
                "Summarize the conversation so far for continuing it later: the user's goals, the decisions made, " +
                "the facts and identifiers (email, conversation, folder and account IDs) still needed, and the open tasks. " +
                "Write only the summary."));

            // No tools, reasoning options or conversation id are set, so the whole transcript is
            // the only context sent.
            ChatOptions chatOptions = new()
            {
                ModelId = Model,
                Instructions = options.ContextSource.GetInstructions(Model, EffectiveEffort, Profile, options.ToolResultSchemaFormat),
                MaxOutputTokens = Profile.MaxOutputTokens ?? AIProviderProfile.DefaultMaxOutputTokens,
            };

            List<ChatResponseUpdate> updates = new();
            await foreach (ChatResponseUpdate update in GetClient().GetStreamingResponseAsync(transcript, chatOptions, cancellationToken).ConfigureAwait(false))
            {
                updates.Add(update);
                if (!string.IsNullOrEmpty(update.Text))
                    onText(update.Text);
            }

            ChatResponse response = updates.ToChatResponse();
            string summary = response.Text;
            // An empty or blank summary fails and leaves the history as it was.
            if (string.IsNullOrWhiteSpace(summary))
                return new AIChatSessionCompaction(AIChatSessionCompactionStatus.Failed, Error: "The AI service returned no summary.");

            lock (sync)
            {
                // A reset during compaction keeps the new session; the summary is still returned.
                if (generation == sessionGeneration)
                {
                    history.Clear();
                    // The history shrinks to one user message holding the summary.
                    history.Add(new ChatMessage(ChatRole.User, $"Summary of the conversation so far:\r\n\r\n{summary}"));
                    // The old token count no longer describes the history, so usage is unknown
                    // until the next response.
                    ContextUsage = null;
                }
            }
            return new AIChatSessionCompaction(AIChatSessionCompactionStatus.Compacted, summary, response.Usage);
        }
        catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
        {
            return new AIChatSessionCompaction(AIChatSessionCompactionStatus.Cancelled);
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "AI chat session compaction of model {Model} failed", Model);
            return new AIChatSessionCompaction(AIChatSessionCompactionStatus.Failed, Error: ex.Message);
        }
        finally
        {
            bool dispose;
            lock (sync)
            {
                runningPrompts--;
                dispose = disposeWhenIdle && runningPrompts == 0;
            }
            if (dispose)
                Dispose();
        }
    }

    /// <summary>Disposes now, or after the running prompt when one is running.</summary>
    public void DisposeWhenIdle()
    {
        lock (sync)
        {
            // While any prompt or compaction runs, disposal is left to the one that ends last.
            if (runningPrompts > 0)
            {
                disposeWhenIdle = true;
                return;
            }
        }
        Dispose();
    }

    public void Dispose()
    {
        lock (sync)
        {
            // Later calls do nothing.
            if (disposed)
                return;
            disposed = true;
            // The client is released under the lock so GetClient cannot hand it out meanwhile.
            ReplaceClient();
        }
        (services as IDisposable)?.Dispose();
    }

    private bool IsCurrent(int generation)
    {
        // False after a reset or after disposal.
        lock (sync)
            return generation == sessionGeneration && !disposed;
    }

    private void ThrowIfDisposed()
    {
        // Callers check this while they hold the lock.
        if (disposed)
            throw new ObjectDisposedException(nameof(AIChatEngine));
    }

    private AIProviderProfile LoadProfile(string model, out bool confirmed)
    {
        AIProviderProfile? stored = options.ProfileStore?.Get(options.Endpoint, model);
        confirmed = stored != null;
        return stored ?? options.Profile;
    }

    private void ReplaceClient()
    {
        client?.Dispose();
        client = null;
    }

    private void UpdateContextUsage(UsageDetails usage)
    {
        // Only input tokens set the usage; for example 12000 input tokens against a 128000-token
        // window give that pair plus the cached count. A report without input tokens keeps the
        // last value.
        if (usage.InputTokenCount is long input)
            ContextUsage = new AIChatContextUsage(input, usage.CachedInputTokenCount, Profile.ContextWindowTokens);
    }

    private ChatOptions CreateChatOptions(bool planMode)
    {
        string instructions = options.ContextSource.GetInstructions(Model, EffectiveEffort, Profile, options.ToolResultSchemaFormat);
        if (planMode)
            instructions += "\r\nPlan mode is on: describe the steps you would take and do not call tools that change data until the user turns plan mode off.";

        ChatOptions chatOptions = new()
        {
            ModelId = Model,
            Instructions = instructions,
            MaxOutputTokens = Profile.MaxOutputTokens ?? AIProviderProfile.DefaultMaxOutputTokens,
        };

        // Effort is sent only to models whose profile accepts reasoning options.
        if (Profile.Reasoning != AIProviderReasoning.None)
            chatOptions.Reasoning = new ReasoningOptions { Effort = EffectiveEffort };

        if (Profile.Tools)
        {
            List<AITool> tools = new();
            // The second argument is true only for endpoints that are not custom.
            AIProviderAttachmentCapabilities capabilities = AIProviderAttachmentCapabilities.For(Profile, !options.IsCustomEndpoint);
            foreach (AIFunction function in options.AdditionalTools)
            {
                // The function with the attachment name is wrapped so it can check attachments
                // against the capabilities and rejected types; other functions pass as they are.
                tools.Add(function.Name == AIChatAttachmentFunction.FunctionName
                    ? new AIChatAttachmentFunction(function, capabilities, rejectedMediaTypes, logger, options.AttachmentPassThrough)
                    : function);
            }
            if (options.AllowWebSearch && Profile.HostedWebSearch)
                tools.Add(Profile.Api == AIProviderApi.Messages ? AIChatAnthropic.CreateWebSearchTool() : new HostedWebSearchTool());
            chatOptions.Tools = tools;
            // Null leaves the parallel-tool-calls parameter out of the request for providers that
            // do not take it.
            if (!Profile.ParallelToolCallsParameter)
                chatOptions.AllowMultipleToolCalls = null;
        }

        return chatOptions;
    }

    private IChatClient GetClient()
    {
        lock (sync)
        {
            ThrowIfDisposed();
            // Built on first use after creation, a model switch or ReplaceClient.
            return client ??= CreateClient();
        }
    }

    private IChatClient CreateClient()
    {
        IChatClient inner;
        if (Profile.Api == AIProviderApi.Messages)
        {
            // A new HttpClient is made when the options give none.
            inner = AIChatAnthropic.CreateChatClient(
                options.Endpoint,
                options.ApiKey,
                options.HttpClient ?? new HttpClient(),
                options.NetworkTimeout,
                new AIChatAnthropicRequestHandler(null, logger),
                Model,
                Profile.MaxOutputTokens ?? AIProviderProfile.DefaultMaxOutputTokens,
                Profile.ExtendedThinking);
        }
        else
        {
            OpenAIClientOptions clientOptions = new()
            {
                Endpoint = options.Endpoint,
                NetworkTimeout = options.NetworkTimeout,
            };
            if (options.HttpClient != null)
                clientOptions.Transport = new HttpClientPipelineTransport(options.HttpClient);
            // The retry policy is set only when a retry count is configured.
            if (options.MaxTransientRetries is int retries)
                clientOptions.RetryPolicy = new ClientRetryPolicy(retries);

            OpenAIClient openAI = new(options.AuthenticationPolicy, clientOptions);
            // Chat Completions binds the model to the chat client; the Responses client gets it in
            // the adapter.
            inner = Profile.Api == AIProviderApi.ChatCompletions
                ? openAI.GetChatClient(Model).AsIChatClient()
                : openAI.GetResponsesClient().AsIChatClient(Model);
        }

        // Function calls the model makes are run by this middleware, which resolves services from
        // the engine's provider.
        return inner
            .AsBuilder()
            .UseFunctionInvocation(options.LoggerFactory)
            .Build(services);
    }

    /// <summary>
    /// Classifies a failed prompt through <see cref="AIChatServiceError"/>: certificate, name
    /// lookup and HTTP status first, then the provider's own message from the response body.
    /// </summary>
    private async Task<AIChatEngineError> CreateErrorAsync(Exception ex, bool isCurrentSession)
    {
        // Null when the exception carries no service details; the body is then never read.
        AIChatServiceError? serviceError = AIChatServiceError.FromException(ex);
        string? body = serviceError is null ? null : await serviceError.ReadBodyAsync(options.CleanupTimeout).ConfigureAwait(false);

        // The handler sees the raw response only when there is an HTTP status and a pipeline
        // response.
        if (serviceError?.Status is int && options.ServiceErrorResponseHandler is { } handler && serviceError.PipelineResponse is { } response)
            await handler(response, CancellationToken.None).ConfigureAwait(false);

        // The arms are tried in order: a 413 whose body names an unsupported format is still
        // RequestPayloadTooLarge, since the body is tested only when no earlier arm matched.
        AIChatEngineErrorKind kind = serviceError switch
        {
            null => ex is AIException ? AIChatEngineErrorKind.ServiceError : AIChatEngineErrorKind.Unexpected,
            { UntrustedCertificate: not null } => AIChatEngineErrorKind.UntrustedCertificate,
            { IsNameResolutionFailure: true } => AIChatEngineErrorKind.EndpointUnresolvable,
            { Status: 401 or 403 } => AIChatEngineErrorKind.Unauthorized,
            { Status: 404 } => AIChatEngineErrorKind.ModelUnavailable,
            { Status: 413 } => AIChatEngineErrorKind.RequestPayloadTooLarge,
            { Status: 429 } => AIChatEngineErrorKind.ProviderLimit,
            _ when AIChatServiceError.IsUnsupportedAttachmentFormat(body, ex.Message) => AIChatEngineErrorKind.UnsupportedAttachmentFormat,
            _ => AIChatEngineErrorKind.ServiceError,
        };
        // The provider's message from the body is preferred over the exception text.
        string message = AIChatServiceError.GetProviderMessage(body) ?? ex.Message;
        return new AIChatEngineError(kind, message, isCurrentSession, Model, ex as AIException);
    }
}
