/*
 * Lists assistant model names and creates an IChatClient for a chosen model.
 */
using Microsoft.Extensions.AI;

namespace RenriVel.Protocols.AI;

public interface IAssistantAIClientProvider
{
    IReadOnlyList<string> AssistantModels { get; }

    IChatClient CreateAssistantClient(string model);
}
