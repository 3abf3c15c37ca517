/*
 * Hosts an AI chat in a sidebar box. ConfigureAgent reads the provider, model and reasoning-effort
 * settings, builds the model list and creates a new AIChatEngine. LoadAvailableModels can later
 * refresh that list in the background. Send reads the composer HTML and hands it to
 * ExecuteUserPromptAsync, which runs the prompt through the engine and drives the embedded browser
 * with JavaScript calls keyed by a per-message id. The fields model, effort, availableModels and
 * engine are shared by all of these paths. ConfigureAgent must run before anything that reads
 * engine or its Profile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;
using RenriVel.Accounts;
using RenriVel.AI;
using RenriVel.AI.Chat;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Settings;
using RenriVel.Storage.Mail;
using RenriVel.UI.AI;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using Xilium.CefGlue;

namespace RenriVel.UI.Controls.RightSpine;

/// <summary>
/// Sidebar box for AI chat
/// </summary>
public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
{
    /// <summary>
    /// Settings key for the chosen model id; ConfigureAgent reads it and falls back to
    /// DefaultEmModel.
    /// </summary>
    private const string AiChatSettingsModelKey = "__AiChat_Model";
    /// <summary>
    /// Settings key for the JSON model list fetched from the service, so ConfigureAgent can restore
    /// the last fetched list instead of the built-in defaults.
    /// </summary>
    private const string AiChatSettingsModelsKey = "__AiChat_Models";

    private const double ContextNearlyFullRatio = 0.8;

    private bool contextNearlyFullNoticeShown;

    private readonly AvatarsTracker avatarsTracker;



    private const string SupportKnowledgebaseUrlPrefix = "https://support.renrivel.example/index.php?";

    private readonly BalloonManager balloonManager;
    private readonly System.Windows.Forms.Timer balloonPointerTimer;
    private readonly ContactsCache contactsCache;
    // Images in the composer that stand for referenced emails, by their source, with the reference text sent instead.
    private readonly Dictionary<string, string> chatInlineImages = new();

    // Browser initialization state
    private bool browserInitialized;
    /// <summary>
    /// Holds the third-party provider setting as last applied by ConfigureAgent; if the setting
    /// changes between calls, availableModels is cleared.
    /// </summary>
    private bool useCustomEndpoint;
    private string apiKey;
    private string endpoint;
    private bool webSearchAllowed;
    private bool usageBreakdown;
    /// <summary>
    /// Replaced on every ConfigureAgent call; the previous instance gets DisposeWhenIdle.
    /// </summary>
    private AIChatEngine engine;
    /// <summary>
    /// Created lazily on the first ConfigureAgent and reused by every later engine.
    /// </summary>
    private HttpClient chatHttpClient;
    /// <summary>
    /// Reads through the current engine, so it follows an engine that ConfigureAgent has rebuilt.
    /// </summary>
    private RenriVel.AI.ValidationUtils validationUtils => engine.ValidationUtils;

    /// <summary>
    /// While this is non-null, Send does nothing, so only one prompt runs at a time.
    /// </summary>
    private CancellationTokenSource promptCancellationTokenSource;

    private readonly ILoggerFactory aiChatLoggerFactory;
    private readonly IAIServiceConfigurationProvider aIServiceConfigurationProvider;
    private readonly ILogger logger;

    private string model;
    private ReasoningEffort effort;
    private IMailMessageItem currentVisibleMessage;
    /// <summary>
    /// Fallback model id, used when no model is stored in settings and the model list is empty.
    /// </summary>
    private const string DefaultEmModel = "GPT-6-luna";
    private List<AvailableModel> availableModels;
    private TaskCompletionSource<AIChatToolApprovalResult> toolApprovalTCS;

    private TableLayoutPanelEx tableLayoutPanel_Main;
    private CefWebBrowserEx webBrowser;
    private ControlToolStripButton stripButton_Attachment;
    private ControlToolStripButton stripButton_AIOptions;
    private ToolStripMenuItemEx menuItem_PlanMode;
    private ToolStripMenuItemEx menuItem_AIOptions_Model;
    private ToolStripMenuItemEx menuItem_AIOptions_Effort;
    private ToolStripMenuItemEx menuItem_AIOptions_Show;
    private ToolStripMenuItemEx menuItem_AIOptions_Settings;
    private ToolStripMenuItemEx menuItem_Effort_None;
    private ToolStripMenuItemEx menuItem_Effort_Low;
    private ToolStripMenuItemEx menuItem_Effort_Medium;
    private ToolStripMenuItemEx menuItem_Effort_High;
    private ToolStripMenuItemEx menuItem_Effort_ExtraHigh;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_ToolCalls;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_Reasoning;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_CodeInterpreter;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_WebSearches;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_Sources;
    private ToolStripMenuItemEx menuItem_AIOptions_Show_Usage;
    private ToolStripMenuItemEx menuItem_AIOptions_ResetSession;
    private ToolStripMenuItemEx menuItem_AIOptions_CompactSession;
    private ToolStripSeparator toolStripSeparator_AIOptions_BeforeResetSession;
    private ToolStripSeparator toolStripSeparator_AIOptions_AfterResetSession;
    private ControlToolStripButtonSendMessage stripButton_Send;
    private TableLayoutPanelEx tableLayoutPanel_PlanMode;
    private PictureBoxEx pictureBox_PlanMode;
    private LinkLabelEx linkLabel_PlanMode;
    private ControlToolStripButton stripButton_StoredPrompts;
    private ControlHtmlEditor editorPrompt;
    private ControlAttachmentsNonMail controlAttachments;

    private bool backColorChanged;
    private string iconsSalt;
    private bool baloonCancelledCheck;
    private readonly Dictionary<string, Action<CefProcessMessage, CefListValue>> jsHandlers;

    /// <summary>
    /// Load the list of available models
    /// and if the model is not yet selected, select the default one
    /// </summary>
    private void LoadAvailableModels()
    {
        // Built-in provider: seed defaults if the list is empty, always show the Model menu, then
        // try a background refresh from the service.
        if (!useCustomEndpoint)
        {
            // Defaults go in only when the list is empty, so a list ConfigureAgent restored from
            // settings is kept.
            if (availableModels.Count == 0)
                availableModels.AddRange(defaultModels);

            menuItem_AIOptions_Model.Visible = true;

            // Fetch the available models from the zaltaVik service
            var service = RenriVel.Program.AIServiceManager.GetChatService() as zaltaVikService;
            // Without the zaltaVik service, the built-in or saved list stays in use.
            if (service is null) return;

            // Fetch the available models asynchronously and update the UI accordingly
            _ = Task.Run(async () =>
            {
                try
                {
                    // Runs on the thread pool; any exception, including one from the service call,
                    // is logged and the current list stays.
                    var zaltaVikAvailableModels =
                        await service.GetAvailableModelsAsync();
                    // A null or empty reply leaves the list untouched, as does a reply where no
                    // model has ShowInAssistant set.
                    if (zaltaVikAvailableModels is not { Length: > 0 })
                        return;
                    // Keeps assistant-visible models in Order order and divides the multiplier by
                    // ten; for example, a Multiplier of 15 becomes 1.5.
                    var newAvailableModels = zaltaVikAvailableModels
                        .Where(m => m.ShowInAssistant)
                        .OrderBy(m => m.Order)
                        .Select(m => new AvailableModel(m.DisplayName, m.ModelName, m.Multiplier / 10.0))
                        .ToArray();
                    if (newAvailableModels.Length == 0)
                        return;
                    // The fetched list is saved under the models key and forced to disk, so the
                    // next ConfigureAgent starts from it.
                    var serializedAvailableModels = JsonSerializer.Serialize(
                        newAvailableModels,
                        AIJsonSourceGenerationContext.Default.AvailableModelArray);
                    RenriVel.Program.Settings.SetDynamicKeyStringValue(
                        AiChatSettingsModelsKey,
                        serializedAvailableModels);
                    RenriVel.Program.Settings.ForceSave();
                    // The list, model and engine are changed on the UI thread, because the menus
                    // and engine are used there.
                    Marshalling.SafeBeginInvoke(this, () =>
                    {
                        // If the current model is not in the fetched list, it switches to the
                        // first fetched entry and the engine and effort menu are updated to match.
                        if (!newAvailableModels.Any(m => m.Id == model))
                        {
                            model = newAvailableModels[0].Id;
                            engine.SetModel(model, effort);
                            UpdateEffortMenuVisibility();
                        }

                        availableModels.Clear();
                        availableModels.AddRange(newAvailableModels);
                    });
                }
                catch (Exception ex)
                {
                    AIChatLog.ModelListFailed(logger, ex);
                }
            });
        }
        else
        {
            // Custom provider: the list holds only CustomAIModels; with none configured it stays
            // empty and the Model menu is hidden.
            availableModels.Clear();
            if (CustomAIModels is { Length: > 0 })
            {
                availableModels.AddRange(CustomAIModels);
                // Model choice order: keep the current model if listed, else
                // ThirdPartyAIPrimaryModel if listed, else the first entry. For example, with
                // models [a, b], current x and primary b, the result is b.
                if (!availableModels.Any(t => t.Id == model))
                {
                    if (!availableModels.Any(t => t.Id == RenriVel.Program.Settings.ThirdPartyAIPrimaryModel))
                        model = availableModels.FirstOrDefault()?.Id ?? string.Empty;
                    else
                        model = RenriVel.Program.Settings.ThirdPartyAIPrimaryModel!;
                }
            }

            menuItem_AIOptions_Model.Visible = availableModels.Count != 0;
        }
    }

    [MemberNotNull(nameof(engine))]
    private void ConfigureAgent()
    {

        
        #region Load settings
        // A switch between built-in and third-party provider drops the other provider's list
        // before it is rebuilt.
        if (useCustomEndpoint != RenriVel.Program.Settings.UseThirdPartyAIProvider)
            availableModels.Clear();
        useCustomEndpoint = RenriVel.Program.Settings.UseThirdPartyAIProvider;
        if (!useCustomEndpoint)
        {
            if (availableModels.Count == 0)
                availableModels.AddRange(defaultModels);

            // A stored list replaces the defaults only when it deserializes to a non-empty array;
            // invalid JSON is ignored.
            string availableModelsJson = RenriVel.Program.Settings.GetDynamicKeyStringValue(
                AiChatSettingsModelsKey,
                string.Empty);
            if (!string.IsNullOrWhiteSpace(availableModelsJson))
            {
                try
                {
                    AvailableModel[]? savedAvailableModels = System.Text.Json.JsonSerializer.Deserialize(
                        availableModelsJson,
                        AIJsonSourceGenerationContext.Default.AvailableModelArray);
                    if (savedAvailableModels is { Length: > 0 })
                    {
                        availableModels.Clear();
                        availableModels.AddRange(savedAvailableModels);
                    }
                }
                catch
                {
                    // Keep built-in defaults when old or invalid settings are stored.
                }
            }
            // The stored model is kept only if it is in the list; otherwise the first entry is
            // used, and DefaultEmModel only when the list is empty.
            model = RenriVel.Program.Settings.GetDynamicKeyStringValue(
                AiChatSettingsModelKey,
                DefaultEmModel);
            if (!availableModels.Any(t => t.Id == model))
                model = availableModels.FirstOrDefault()?.Id ?? DefaultEmModel;
        }
        else
        {
            // Same selection rules as the custom branch of LoadAvailableModels.
            availableModels.Clear();
            if (CustomAIModels is { Length: > 0 })
            {
                availableModels.AddRange(CustomAIModels);
                if (!availableModels.Any(t => t.Id == model))
                {
                    if (!availableModels.Any(t => t.Id == RenriVel.Program.Settings.ThirdPartyAIPrimaryModel))
                        model = availableModels.FirstOrDefault()?.Id ?? string.Empty;
                    else
                        model = RenriVel.Program.Settings.ThirdPartyAIPrimaryModel!;
                }
            }

            menuItem_AIOptions_Model.Visible = availableModels.Count != 0;
        }

        // Parsed case-insensitively, so "medium" yields Medium; an unparsable stored value falls
        // back to Medium.
        string savedReasoningEffort = RenriVel.Program.Settings.GetDynamicKeyStringValue(
            "__AiChat_ReasoningEffort",
            ReasoningEffort.Medium.ToString());
        if (!Enum.TryParse<ReasoningEffort>(savedReasoningEffort, true, out ReasoningEffort parsedEffort))
            parsedEffort = ReasoningEffort.Medium;
        effort = parsedEffort;
        AIChatLog.AgentConfigured(logger, model, effort);
        #endregion

        // Built-in endpoint by default. A custom endpoint replaces it, and a placeholder is used
        // when the setting is missing or not an absolute URI, so new Uri below cannot throw.
        endpoint = "https://ai.renrivel.example/api/ai/";
        if (useCustomEndpoint)
        {
            apiKey = CustomAIApiKey;
            endpoint = CustomAIEndpoint ?? "https://invalid.invalid/openai/v1/";
            if (!Uri.TryCreate(endpoint, UriKind.Absolute, out _))
                endpoint = "https://invalid.invalid/openai/v1/";
        }

        IChatAIService chatService = RenriVel.Program.AIServiceManager.GetChatService();
        // The API key is passed only for a custom endpoint; the built-in provider authenticates
        // with the chat service's bearer token policy.
        bool useAnonymousCustomEndpoint = this.useCustomEndpoint;
        AIProviderProfile aiProviderProfile = AIProviderProfile.OpenAIResponses;
        // Provider profiles are stored only for custom endpoints; see CreateProfileStore.
        AIProviderProfileStore? profileStore = useCustomEndpoint ? CreateProfileStore() : null;

        ToolResultSchemaFormat resultSchemaFormat = ToolResultSchemaFormat.Notation;
        // Usage breakdown is on only for custom endpoints.
        this.usageBreakdown = useCustomEndpoint;

        // ExecuteUserPromptAsync copies the engine into a local, so a prompt already running keeps
        // using the old instance after this replacement.
        engine?.DisposeWhenIdle();
        // Web search is always allowed for the built-in provider. For a custom one it depends on
        // ThirdPartyAIWebSearch, and the result is also stored in webSearchAllowed.
        this.engine = new AIChatEngine(new AIChatEngineOptions
        {
            Endpoint = new Uri(endpoint),
            AuthenticationPolicy = useCustomEndpoint ? new OptionalBearerAuthenticationPolicy(apiKey) : chatService.BearerTokenPolicy,
            ApiKey = useAnonymousCustomEndpoint ? apiKey : null,
            Profile = aiProviderProfile,
            ProfileStore = profileStore,
            IsCustomEndpoint = useCustomEndpoint,
            LoggerFactory = aiChatLoggerFactory,
            ContextSource = this,
            HttpClient = chatHttpClient ??= CreateChatHttpClient(),
            ApproveCertificateAsync = ApproveCertificateAsync,
            ToolResultSchemaFormat = resultSchemaFormat,
            AllowWebSearch = webSearchAllowed = !useCustomEndpoint || RenriVel.Program.Settings.ThirdPartyAIWebSearch,
            ServiceErrorResponseHandler = async (response, cancellationToken) =>
            {
                // Error responses go to the zaltaVik handler only while that is the active chat
                // service; otherwise this handler does nothing.
                if (RenriVel.Program.AIServiceManager.GetChatService() is zaltaVikService)
                    await zaltaVikService.HandleExceptionsInResponse(response, cancellationToken);
            },
        }, model, effort);
        // Must follow engine creation, because the effort menu reads engine.Profile.
        UpdateEffortMenuVisibility();
    }

    private static HttpClient CreateChatHttpClient()
    {
        HttpClient httpClient = RenriVel.Program.InteractionController.CreateHttpClient();
        // An infinite timeout keeps long streamed replies from being cut off by HttpClient's
        // default limit; prompts end through their cancellation tokens instead.
        httpClient.Timeout = Timeout.InfiniteTimeSpan;
        return httpClient;
    }

    /// <summary>
    /// Builds the chain and asks the interaction controller on the thread pool; the chain is
    /// disposed once the answer is returned.
    /// </summary>
    private static Task<bool> ApproveCertificateAsync(
        CertificateValidationInfo certificate,
        CancellationToken cancellationToken) => Task.Run(() =>
    {
        using X509Chain chain = certificate.BuildChain();
        return RenriVel.Program.InteractionController.ValidateCertificate(
            certificate.Host,
            certificate.Certificate,
            chain,
            certificate.SslPolicyErrors,
            cancellationToken);
    }, cancellationToken);

    /// <summary>
    /// Reads and writes the provider-profile JSON in settings; a null value is saved as an empty
    /// string and the save is forced.
    /// </summary>
    private static AIProviderProfileStore CreateProfileStore() =>
        new(() => RenriVel.Program.Settings.GetDynamicKeyStringValue("__AiChat_ProviderProfiles", string.Empty),
            json =>
            {
                RenriVel.Program.Settings.SetDynamicKeyStringValue("__AiChat_ProviderProfiles", json ?? string.Empty);
                RenriVel.Program.Settings.ForceSave();
            });

    private void UpdateEffortMenuVisibility()
    {
        // The Effort submenu is hidden when the profile reports no reasoning support.
        bool supportsReasoning = engine.Profile.Reasoning != AIProviderReasoning.None;
        menuItem_AIOptions_Effort.Visible = supportsReasoning;
        IReadOnlyList<ReasoningEffort>? supportedEfforts = engine.Profile.Efforts;
        foreach (ToolStripMenuItemEx item in new[]
        {
            menuItem_Effort_None,
            menuItem_Effort_Low,
            menuItem_Effort_Medium,
            menuItem_Effort_High,
            menuItem_Effort_ExtraHigh
        })
        {
            // A null Efforts list shows every item; otherwise an item shows only if its Tag is a
            // listed ReasoningEffort.
            item.Visible = supportedEfforts is null ||
                           item.Tag is ReasoningEffort itemEffort &&
                           supportedEfforts.Contains(itemEffort);
        }

        // The check mark is refreshed after visibility changes so it matches the current effort.
        UpdateSelectedEffortMenuItem();
    }

    /// <summary>
    /// Clears the message's transient error status and refreshes the effort items from the profile
    /// detected for the provider.
    /// </summary>
    private void OnProviderDetected(string messageId)
    {
        webBrowser.ExecuteJavaScript(UpdatePromptTransientErrorStatusJS(messageId, string.Empty, 0));
        UpdateEffortMenuVisibility();
    }

    /// <summary>
    /// Build the system instructions from the current culture, date and time formats.
    /// Locale and date/time format depend on culture.
    /// </summary>
    private ConversationsModeOptions reportedConversationsMode;
    /// <summary>
    /// Set as a side effect of GetInstructions, recording the conversation mode and mail formats
    /// last written into the instructions.
    /// </summary>
    private MessageFormatType reportedNewMailFormat;
    private int reportedReplyMailFormat;
    /// <summary>
    /// Rebuilt on each call from the current culture name, short time and date patterns,
    /// conversation mode and new/reply mail formats.
    /// </summary>
    string IAIChatContextSource.GetInstructions(
        string model,
        ReasoningEffort effort,
        RenriVel.AI.Chat.AIProviderProfile profile,
        RenriVel.AI.ToolResultSchemaFormat resultSchemaFormat) => AIChatInstructions.Build(
            model,
            effort,
            profile,
            new AIChatInstructionValues(
                BrandingUtils.ShortVersion,
                CultureChanger.Instance.CurrentCulture.Name,
                DateTimeUtils.CurrentDateTimeFormat.ShortTimePattern,
                DateTimeUtils.CurrentDateTimeFormat.ShortDatePattern,
                AIChatInstructions.GetConversationsInstructions(reportedConversationsMode = CommonSettings.ConversationsMode),
                AIChatInstructions.GetNewMailFormatInstructions(reportedNewMailFormat = (MessageFormatType)RenriVel.Program.Settings.NewMailFormat),
                AIChatInstructions.GetReplyMailFormatInstructions(reportedReplyMailFormat = RenriVel.Program.Settings.ReplyMailFormat)),
            resultSchemaFormat);

    /// <summary>
    /// Culture changes are applied through CheckCulture, the same call ExecuteUserPromptAsync makes
    /// before each prompt.
    /// </summary>
    void IAIChatContextSource.ApplyCulture() => CheckCulture();

    /// <summary>
    /// Static pass-through to the engine's factory, so other UI code can create the tool without an
    /// engine instance.
    /// </summary>
    internal static HostedToolSearchTool CreateHostedToolSearchTool(
        string namespaceName,
        string namespaceDescription,
        IEnumerable<AIFunction> deferredTools) =>
        RenriVel.AI.Chat.AIChatEngine.CreateHostedToolSearchTool(namespaceName, namespaceDescription, deferredTools);



    private void Send()
    {
        // Ignored before the browser is initialized and while a prompt is running.
        if (!browserInitialized || this.promptCancellationTokenSource is not null) return;
        // The scaled icon size is computed here on the UI thread and passed along with the prompt.
        var scale = ScaleUtils.Scale(this, new Size(16, 16));

        // The prompt is started before the HTML is read; if anything here throws synchronously,
        // StopPrompt undoes it and the exception is rethrown.
        StartPrompt(out CancellationToken cancellationToken);
        try
        {
            editorPrompt.Focus();
            editorPrompt.WebBrowser.Focus();
            // The HTML arrives in a callback; inline images that stand for emails are replaced by
            // their reference text, then the prompt runs without being awaited.
            editorPrompt.WebBrowser.GetCleanedInnerHtml((html) =>
            {
                html = RenriVel.UI.Controls.Chat.EmailReferenceHelper.ConvertInlineImagesToReferences(chatInlineImages, html);
                _ = ExecuteUserPromptAsync(html, scale, cancellationToken);
            }, default(CefWebBrowserEx.HtmlCleanType));
        }
        catch (Exception ex)
        {
            AIChatLog.PromptSendFailed(logger, ex);
            StopPrompt();
            throw;
        }
    }

    private async Task ExecuteUserPromptAsync(string html, Size scale, CancellationToken cancellationToken)
    {
        // Forces service reconfiguration first; if no chat service is available, it returns
        // without sending.
        if (!AISettingsUtils.TryGetChatService(RenriVel.Program.AIServiceManager, this, out _, forceReconfiguration: true))
            return;

        CheckCulture();
        // Plain text from the HTML is what the engine receives; the composer is cleared
        // immediately afterwards.
        string text = HtmlConversion.HtmlConversion.MakePlainText(html);
        AIChatLog.PromptSubmitted(logger, text.Length, controlAttachments.HasItems);
        editorPrompt.WebBrowser.ExecuteJavaScript("document.body.innerHTML = '';");
        // The Reset Session item and its separator are shown once any prompt has been submitted.
        menuItem_AIOptions_ResetSession.Visible = toolStripSeparator_AIOptions_BeforeResetSession.Visible = true;
        // For custom endpoints the settings are checked against the model before sending; a failed
        // check returns.
        if (useCustomEndpoint && !this.ValidateCustomAISettingsBeforePrompt(model)) return;

        // Whitespace-only text with no attachments sends nothing; attachments alone are enough to
        // send.
        if (!string.IsNullOrWhiteSpace(text) || controlAttachments.HasItems)
        {
            // Local copy so a ConfigureAgent call during the prompt cannot swap the engine
            // mid-run.
            AIChatEngine engine = this.engine;
            // A fresh GUID ties the user message, the browser's JavaScript updates and any error
            // report together.
            string messageId = Guid.NewGuid().ToString();
            ChatMessage userMessage = new(
                ChatRole.User,
                text)
            {
                CreatedAt = DateTimeOffset.UtcNow,
                MessageId = messageId
            };

            // The user's message is shown in the browser before the engine runs.
            webBrowser.ExecuteJavaScript(StartPromptJS(userMessage.MessageId!, text));
            try
            {
                await RunStartedPromptAsync(engine, userMessage, messageId, scale, cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Treated as a user cancel only when this prompt's token was cancelled; the
                // browser is told to cancel and then end the message.
                AIChatLog.StartedPromptCancelled(logger);
                webBrowser.ExecuteJavaScript(CancelPromptJS(messageId));
                webBrowser.ExecuteJavaScript(EndPromptJS(messageId));
            }
            catch (Exception ex)
            {
                // Any other failure is reported as an unexpected engine error with the exception
                // message, and the message is then ended in the browser.
                AIChatLog.StartedPromptFailed(logger, ex);
                ReportEngineError(messageId, new AIChatEngineError(AIChatEngineErrorKind.Unexpected, ex.Message, true));
                webBrowser.ExecuteJavaScript(EndPromptJS(messageId));
            }
        }
    }
}
