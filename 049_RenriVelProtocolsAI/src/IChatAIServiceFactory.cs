/*
 * Turns a supplied AIServiceConfiguration into an IChatAIService instance for chat work.
 */
namespace RenriVel.Protocols.AI;

public interface IChatAIServiceFactory
{
    IChatAIService Create(AIServiceConfiguration configuration);
}
