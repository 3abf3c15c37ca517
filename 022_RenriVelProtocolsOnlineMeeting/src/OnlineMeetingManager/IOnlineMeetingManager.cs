/*
 * Contract for a disposable service that holds the stored provider configurations and returns
 * providers, either all of them or one looked up by configuration uid, which may be null.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Logging;

namespace RenriVel.Protocols.OnlineMeeting.OnlineMeetingManager;

public interface IOnlineMeetingManager : IDisposable
{
    JsonConfigurationCollection<IOnlineMeetingAccountConfiguration> OnlineMeetingProvidersConfigurations { get; }

	List<IOnlineMeetingProvider> GetOnlineMeetingProviders();

	IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationUid);

	IEnumerable<IOnlineMeetingAccountConfiguration> GetNewConfigurations();
}
