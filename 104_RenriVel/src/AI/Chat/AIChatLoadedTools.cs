namespace RenriVel.AI.Chat;

using System.Collections.Generic;
using System.Linq;
using Anthropic.Models.Messages;
using Microsoft.Extensions.AI;

/// <summary>
/// The result of loading deferred tools: a sequence of the standard <c>tool_reference</c> blocks,
/// carried as raw representations on text contents, which makes the API expand the referenced
/// loadable tools into their full definitions.
/// </summary>
internal sealed class AIChatLoadedTools : List<AIContent>
{
    public AIChatLoadedTools(IEnumerable<string> toolNames)
    {
        foreach (var name in toolNames)
        {
            // The text is the fallback a provider sees when it ignores the raw representation.
            var content = new TextContent("Loaded tool: " + name)
            {
                RawRepresentation = new Block(new ToolReferenceBlockParam { ToolName = name }),
            };

            this.Add(content);
        }
    }

    /// <summary>
    /// The texts of the contents, one per line: what the providers that do not understand tool
    /// references receive in place of the blocks.
    /// </summary>
    public override string ToString()
    {
        return string.Join("\n", this.OfType<TextContent>().Select(content => content.Text));
    }
}
