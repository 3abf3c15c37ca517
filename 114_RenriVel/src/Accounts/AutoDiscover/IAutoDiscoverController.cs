/*
 * Callbacks through which discovery asks the user for credentials, for a retry or for consent to
 * send credentials to a host, and gets running progress for a provider.
 */
using System.Threading;

namespace RenriVel.Accounts.AutoDiscover
{
	public interface IAutoDiscoverController
	{
		(bool authenticated, string newUsername, string newPassword, bool savePassword) OnRequestCredentials(string initialUsername, bool initialSavePassword, CancellationToken cancellationToken);

		bool OnRetryWithDifferentCredentials(CancellationToken cancellationToken);

		(SendCredentialsResult result, bool rememberChoice) OnSendCredentialsPrompt(string host, CancellationToken cancellationToken);

		AutoDiscoverProgress GetProgressRunning(Provider provider);

		public enum SendCredentialsResult
		{
			Yes,
			No,
			Cancel
		}
	}
}
