/*
 * Exception for configuration errors; deriving from InvalidOperationException lets catches of that
 * type handle it too.
 */
namespace RenriVel.Protocols.AI;

public sealed class AIServiceConfigurationException : InvalidOperationException
{
    public AIServiceConfigurationException(string message) : base(message)
    {
    }

    public AIServiceConfigurationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
