namespace Sasl
{
	/// <summary>
	/// User name and password supplied to a client-side mechanism.
	/// </summary>
	public interface IClientCredential
	{
		string UserName { get; }

		string Password { get; }

		/// <summary>
		/// The identity whose password is used (authcid), the identity to act as (authzid) and the
		/// domain, as the mechanisms send them.
		/// </summary>
		string AuthenticationId { get; }

		string AuthorizationId { get; }

		string Domain { get; }
	}

	public interface IServerAuthorizer
	{
		/// <summary>
		/// Decides whether the authenticated identity may act as the requested authorization
		/// identity.
		/// </summary>
		bool Authorize(string authId, string authzId);

		string LookupPassword(string authcid);
	}

	/// <summary>
	/// Factory for client and server exchanges of one named mechanism.
	/// </summary>
	public abstract class SaslMechanism
	{
		public abstract SaslClient CreateClient(IClientCredential credential, string serviceType);

		public virtual SaslServer CreateServer(IServerAuthorizer authorizer) => throw new System.NotSupportedException();

		public abstract string Name { get; }
	}
}
