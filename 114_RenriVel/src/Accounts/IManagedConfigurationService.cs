/*
 * Exposes the current managed configuration together with an optional
 * ManagedConfigurationException.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Common;
namespace RenriVel.Accounts;

public interface IManagedConfigurationService
{
    IManagedConfiguration Configuration { get; }
    ManagedConfigurationException? Exception { get; }
}
