namespace RenriVel.Accounts.AutoDiscover
{
	/// <summary>
	/// The interaction controller that account discovery works with: besides the common requests it
	/// creates the configurations of protocols that live outside the discovery code (CalDAV/CardDAV,
	/// Jabber, IceWarp chat); null means the program does not offer the protocol.
	/// </summary>
	public interface IAutoDiscoverInteractionController : IInteractionController
	{
		IBindableAccountConfiguration CreateWebDavConfiguration(string accountName,
			CredentialsConfiguration credentials,
			string host,
			CredentialsModelTypes accountCredentialsModel,
			bool onlyCalDAV,
			bool onlyCardDAV);

		IBindableAccountConfiguration CreateJabberAccountConfiguration(string accountName,
			CredentialsConfiguration credentials,
			string host,
			int port,
			string serverDomain,
			bool useSSL,
			CredentialsModelTypes accountCredentialsModel);

		IBindableAccountConfiguration CreateIceWarpChatAccountConfiguration(string accountName,
			string server,
			CredentialsConfiguration credentials);
	}
}
