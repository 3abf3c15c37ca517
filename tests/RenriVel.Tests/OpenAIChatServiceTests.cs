/*
 * Runs OpenAIChatService against a LoopbackHttp server that answers with canned replies in the
 * order given and records each raw request as text. Composer supplies the prompt for each request,
 * PromptCatalogChatPromptComposer turns that prompt into chat messages, and Service wires both to
 * a base URI ending in v1/. Completion wraps a string as a non-streaming chat.completion body.
 * Each test creates its own server and service and disposes both.
 */
using System.Net.Http;
using System.Text.Json;
using Microsoft.Extensions.AI;
using RenriVel.AI.Prompting;
using RenriVel.Protocols.AI;
using Xunit;

namespace RenriVel.Tests;

// Jobs A1/A2: the third-party (OpenAI-compatible) AI service against a loopback endpoint: the composed prompt goes
// to chat/completions with the key and model, the answer is read back (whole, streamed, structured with retries),
// and a provider error keeps its status, code and request id. The assistant chat client talks to the same endpoint.
public class OpenAIChatServiceTests
{
    // The prompt catalog comes from the vendor's cloud; this composer stands in for the catalog's composition.
    sealed class Composer(int maxAttempts = 1) : IPromptComposer
    {
        /// <summary>
        /// The instructions name the contract id, and the user input is the raw JSON of the request
        /// input. Only the convert-rule-to-ui-rule action gets a JSON schema named "rule" and a
        /// validator that requires ui_rule_xml; every other action gets free text and no validator.
        /// </summary>
        public PromptComposition Compose(PromptCompositionRequest request) => new()
        {
            Instructions = "You are " + request.ContractId,
            UserInput = request.Input.GetRawText(),
            MaxOutputTokens = 100,
            Streaming = false,
            Output = request.ActionId == "convert-rule-to-ui-rule"
                ? new PromptOutput("rule", JsonDocument.Parse("{\"type\":\"object\"}").RootElement, true)
                : new PromptOutput(null, null, true),
            MaxAttempts = maxAttempts,
            IsValidOutput = request.ActionId == "convert-rule-to-ui-rule" ? v => v.TryGetProperty("ui_rule_xml", out _) : null,
        };
    }

    /// <summary>
    /// The trailing slash in "v1/" matters under Uri resolution: without it, a relative
    /// "chat/completions" would replace "v1" instead of following it.
    /// </summary>
    static OpenAIChatService Service(LoopbackHttp server, int maxAttempts = 1) =>
        new(new ThirdPartyAIProviderOptions(new Uri(server.Root, "v1/"), "sk-test", "small-model", null),
            new PromptCatalogChatPromptComposer(new Composer(maxAttempts)), new HttpClient());

    /// <summary>
    /// JsonSerializer.Serialize quotes and escapes the content, so it can be spliced into the body
    /// as a JSON string.
    /// </summary>
    static string Completion(string content) => LoopbackHttp.Reply("200 OK", "application/json",
        "{\"id\":\"c1\",\"object\":\"chat.completion\",\"created\":1,\"model\":\"small-model\",\"choices\":[{\"index\":0,\"message\":{\"role\":\"assistant\",\"content\":"
        + JsonSerializer.Serialize(content) + "},\"finish_reason\":\"stop\"}]}");

    [Fact]
    public async Task ACompletionIsAskedWithKeyModelAndPromptAndItsTextReturned()
    {
        using var server = new LoopbackHttp(Completion("Short and friendly."));
        using var service = Service(server);

        // A blank sample sits beside a real one; the call still sends the real one and returns the
        // reply text.
        var style = await service.AnalyzeWritingStyleAsync(new[] { " ", "Hi Bob, thanks!" }, CancellationToken.None);

        Assert.Equal("Short and friendly.", style);
        var request = server.Requests.Single();
        Assert.StartsWith("POST /v1/chat/completions ", request);
        Assert.Contains("Authorization: Bearer sk-test", request);
        Assert.Contains("\"model\":\"small-model\"", request);
        // The contract id reaches the request through the instructions Composer writes.
        Assert.Contains("analyze-writing-style/v1", request);
        Assert.Contains("Hi Bob, thanks!", request);
        // A sample list holding only an empty string gives null instead of a style.
        Assert.Null(await service.AnalyzeWritingStyleAsync(new[] { "" }, CancellationToken.None));
    }

    [Fact]
    public async Task StreamedTokensAreJoinedWithLineBreaksMendedAcrossChunks()
    {
        // Builds one server-sent event whose delta carries the given text.
        string Chunk(string text) => "data: {\"choices\":[{\"delta\":{\"content\":" + JsonSerializer.Serialize(text) + "}}]}\n\n";
        // The stream mixes in a keep-alive comment, a delta with no content and a CRLF split
        // across two chunks, and it ends with a lone CR before [DONE].
        using var server = new LoopbackHttp(LoopbackHttp.Reply("200 OK", "text/event-stream",
            ": keep-alive\n\n" + Chunk("Dear Ann,\r") + Chunk("\nthanks") + "data: {\"choices\":[{\"delta\":{}}]}\n\n" + Chunk("!\r") + "data: [DONE]\n\n"));
        using var service = Service(server);

        var text = new List<string>();
        await foreach (var token in service.TextTransformAsync(AIInstruction.Shorten, TextLength.Short, Tone.Friendly,
                           "Dear Ann, many thanks", null, null, CancellationToken.None))
            text.Add(token);

        // Worked through: "Dear Ann,\r" then "\nthanks" are joined so that CR and LF become one
        // Environment.NewLine; the final "!\r" keeps its CR as an Environment.NewLine too.
        Assert.Equal("Dear Ann," + Environment.NewLine + "thanks!" + Environment.NewLine, string.Concat(text));
        Assert.Contains("\"stream\":true", server.Requests.Single());
    }

    [Fact]
    public async Task AStructuredAnswerIsRetriedUntilValidAndRefusedAfterTheLastAttempt()
    {
        // The three replies are not JSON, JSON without ui_rule_xml, and a valid answer, so with
        // three attempts the third one succeeds.
        using (var server = new LoopbackHttp(Completion("not json"), Completion("{\"other\":1}"), Completion("{\"ui_rule_xml\":\"<rule/>\"}")))
        using (var service = Service(server, maxAttempts: 3))
        {
            var rule = await service.ConvertRulePromptToUiRuleXml("move mail from Bob to Later", new List<RulePromptEntityLookupResult>(), CancellationToken.None);
            Assert.Equal("<rule/>", rule.UiRuleXml);
            // The first request already carries the JSON schema response format that Composer's
            // PromptOutput asks for.
            Assert.Contains("\"json_schema\"", server.Requests[0]);
        }
        // With two attempts and two invalid replies, no attempt is left, so the call throws.
        using (var server = new LoopbackHttp(Completion("{\"other\":1}"), Completion("not json")))
        using (var service = Service(server, maxAttempts: 2))
            await Assert.ThrowsAsync<OpenAIChatServiceException>(() =>
                service.ConvertRulePromptToUiRuleXml("x", new List<RulePromptEntityLookupResult>(), CancellationToken.None));
    }

    [Fact]
    public async Task AProviderErrorKeepsStatusCodeAndRequestId()
    {
        // The extra header line is appended to the reply, so the request id comes from a header
        // while the code comes from the body.
        using var server = new LoopbackHttp(LoopbackHttp.Reply("401 Unauthorized", "application/json",
            "{\"error\":{\"message\":\"bad key\",\"code\":\"invalid_api_key\"}}", "x-request-id: req-7\r\n"));
        using var service = Service(server);

        var error = await Assert.ThrowsAsync<OpenAIChatServiceException>(() =>
            service.AnalyzeWritingStyleAsync(new[] { "Hi" }, CancellationToken.None));

        // The status comes from the HTTP status line, the provider code from error.code in the
        // body, and the request id from x-request-id.
        Assert.Equal(401, error.StatusCode);
        Assert.Equal("invalid_api_key", error.ProviderCode);
        Assert.Equal("req-7", error.RequestId);
    }

    [Fact]
    public async Task TheAssistantChatClientTalksToTheSameEndpoint()
    {
        using var server = new LoopbackHttp(Completion("Three unread mails."));
        using var service = Service(server);

        // The assistant client takes its own model name but posts to the same chat/completions
        // address.
        var response = await service.CreateAssistantClient("big-model").GetResponseAsync("How many unread?");

        Assert.Equal("Three unread mails.", response.Text);
        var request = server.Requests.Single();
        Assert.StartsWith("POST /v1/chat/completions ", request);
        Assert.Contains("\"model\":\"big-model\"", request);
        Assert.Contains("How many unread?", request);
    }
}
