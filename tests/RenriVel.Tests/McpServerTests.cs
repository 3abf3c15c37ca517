/*
 * Hosts the program's MCP tools in-process. Two Pipes connect a server transport and a client
 * transport crosswise. The server is built from the email and attachment tools, filtered by the
 * settings' enabled flags and renamed to snake case, and it runs in the background until a token
 * is cancelled. The client then checks that the disabled tool is absent, that every name is lower
 * case, and that parameters use snake case. A call with a bogus id must come back as an error
 * result.
 */
using System.IO.Pipelines;
using Microsoft.Extensions.DependencyInjection;
using ModelContextProtocol.Client;
using ModelContextProtocol.Protocol;
using ModelContextProtocol.Server;
using RenriVel.AI;
using RenriVel.AI.Tools;
using RenriVel.MCP;
using RenriVel.Storage.Data;
using Xunit;

namespace RenriVel.Tests;

// Job A3: an external agent reaches the mailbox tools of the MCP server over the session stream.
public class McpServerTests
{
    [Fact]
    public async Task AgentSeesOnlyTheEnabledToolsUnderSnakeCaseNamesAndGetsToolErrorsBack()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-mcp-" + Guid.NewGuid().ToString("N"));
        using var dataStore = new DataStore(location, DataStoreOptions.None);
        var settings = new RenriVel.Settings.Settings(dataStore);
        // Cancelling this token in the finally ends the background RunAsync loop.
        using var stop = new CancellationTokenSource();
        try
        {
            // The flag is set before the tool collection is built, so the filter already leaves
            // this tool out.
            settings.SetMcpToolEnabled("delete_emails", false);

            // The server reads toServer and writes toClient, and the client does the reverse, so
            // each side reads what the other writes.
            Pipe toServer = new(), toClient = new();
            var services = new ServiceCollection();
            // ValidationUtils is the only service the provider passed to McpServer.Create
            // supplies.
            services.AddSingleton(new ValidationUtils(mcp: true));
            using var provider = services.BuildServiceProvider();
            var transport = new McpStreamServerTransport(toServer.Reader.AsStream(), toClient.Writer.AsStream(), "test");
            await using var server = McpServer.Create(transport, new McpServerOptions
            {
                ToolCollection = [.. McpUtils.GetEnabledToolsInSnakeCase(settings, [.. EmailTools.McpTools, .. McpAttachments.McpTools])],
            }, null!, provider);
            // RunAsync is not awaited, so the server keeps serving while the client below talks to
            // it.
            _ = server.RunAsync(stop.Token);

            await using var client = await McpClient.CreateAsync(new StreamClientTransport(toServer.Writer.AsStream(), toClient.Reader.AsStream(), null!));
            var tools = await client.ListToolsAsync();
            var names = tools.Select(t => t.Name).ToList();
            Assert.Contains("list_email_accounts", names);
            Assert.Contains("move_emails", names);
            Assert.Contains("get_attachment", names);
            Assert.DoesNotContain("delete_emails", names);
            // No listed name has an upper-case letter.
            Assert.DoesNotContain(names, n => n.Any(char.IsUpper));

            var search = tools.Single(t => t.Name == "search_emails");
            // Parameter names in the tool's JSON schema are in snake case as well, so "sort_by" is
            // present.
            Assert.True(search.JsonSchema.GetProperty("properties").TryGetProperty("sort_by", out _));

            // A bogus id does not throw on the client side; it comes back as a result with IsError
            // set and a text block that mentions the attachment.
            var refused = await client.CallToolAsync("get_attachment", new Dictionary<string, object?> { ["attachment_id"] = "bogus" });
            Assert.True(refused.IsError);
            Assert.Contains("attachment", ((TextContentBlock)refused.Content.Single()).Text, StringComparison.OrdinalIgnoreCase);
        }
        finally
        {
            // The server loop is cancelled before the settings are disposed and the directory is
            // deleted.
            stop.Cancel();
            settings.Dispose();
            Directory.Delete(location, true);
        }
    }
}
