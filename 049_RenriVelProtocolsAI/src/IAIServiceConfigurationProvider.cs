/*
 * Exposes the current configuration and raises ConfigurationChanged so consumers can re-read
 * Current.
 */
namespace RenriVel.Protocols.AI;

public interface IAIServiceConfigurationProvider
{
    AIServiceConfiguration Current { get; }

    event EventHandler ConfigurationChanged;
}
