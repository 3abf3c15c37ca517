/*
 * Runs Reply with AI, the model listing and Translate against AIServices. Each test starts its own
 * AIServices and disposes it at the end, and every endpoint is built from its Root: the prompt
 * catalog, the chat and model routes under "v1/", and "translator". Every HttpClient turns the
 * proxy off so its requests go straight to that local root.
 */
using System.Net.Http;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.UI;
using RenriVel.WebServices;
using Xunit;

namespace RenriVel.Tests;

// Reply with AI and Translate as the program joins them (Program.Main): the AI service factory with the prompt
// catalog of the AI service, and the translator facade with the Azure translator service, against the local
// stand-in of those services (stubs/AIServices).
public class AIServicesTests
{
    [Fact]
    public async Task ReplyWithAIComposesFromTheServedCatalogAndStreamsTheAnswer()
    {
        using var services = new AIServices.AIServices();
        // The catalog's address is handed over as a function of Root, not as a fixed Uri.
        var catalog = new PromptCatalogProvider(new HttpClient(new HttpClientHandler { UseProxy = false }), () => new Uri(services.Root, "api/prompt-catalog"));
        var factory = new ChatAIServiceFactory(new RenriVel.Protocols.DummyInteractionController(), new RenriVel.AI.DesktopClientAIIdentityProvider(), catalog);
        using var service = (IDisposable)factory.Create(new AIServiceConfiguration(AIServiceKind.ThirdParty,
            new ThirdPartyAIProviderOptions(new Uri(services.Root, "v1/"), "sk-local", "stand-in", null)));

        var reply = new List<string>();
        // The answer arrives token by token, so the tokens are joined before checking; a quoted
        // line split across tokens still matches.
        await foreach (var token in ((IChatAIService)service).ComposeEmailReplyAsync(ReplyWithAI.Reply, "Can we meet on Friday at ten?", null, null,
                           new MailAddress("Ann", "ann@renrivel.test"), null, CancellationToken.None))
            reply.Add(token);

        Assert.Contains("> Can we meet on Friday at ten?", string.Concat(reply));
        // ChatRequests holds exactly one request, and it carries the catalog's reply prompt. This
        // shows the prompt was taken from the served catalog.
        Assert.Contains("Write a reply to the original email", services.ChatRequests.Single());
    }

    [Fact]
    public async Task AISettingsConnectionTestListsTheServiceModels()
    {
        using var services = new AIServices.AIServices();
        var provider = new RenriVel.AI.OpenAICompatibleModelProvider(() => new HttpClient(new HttpClientHandler { UseProxy = false }));

        // The connection test reads the ids from the "v1" model list, which here holds exactly one
        // model.
        Assert.Equal(new[] { "stand-in" }, await provider.GetModelIdsAsync(new Uri(services.Root, "v1"), null, CancellationToken.None));
    }

    [Fact]
    public async Task TranslateGoesToTheTranslatorServiceAndWithoutAServiceGivesNothing()
    {
        using var services = new AIServices.AIServices();
        string? url = new Uri(services.Root, "translator").ToString();
        var facade = new TranslatorServiceFacade();
        // The service reads url through a closure, so setting url to null later affects this same
        // service.
        facade.AddTranslatorService(new AzureTranslatorService(new HttpClient(new HttpClientHandler { UseProxy = false }), () => url, _ => Task.FromResult<string?>(null)));
        var helper = new TranslateHelper(new TranslateHelperLoader(), facade);

        using var translated = await helper.TranslateAsync(() => new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<p>Guten Tag</p>")), "de", "en", CancellationToken.None);
        // The translated body is the source HTML unchanged behind an "[en] " prefix naming the
        // target language.
        Assert.Equal("[en] <p>Guten Tag</p>", new StreamReader(translated).ReadToEnd());
        // The message detail keeps the translation in its cache as a ScatteredMemoryStream.
        Assert.IsType<RenriVel.Streams.ScatteredMemoryStream>(translated);
        Assert.Equal("German", (await helper.GetLanguageNamesAsync("en"))["de"]);

        // With the address gone, the facade's TranslateAsync returns null instead of throwing.
        url = null;
        Assert.Null(await facade.TranslateAsync("de", "en", "Hallo"));
    }
}
