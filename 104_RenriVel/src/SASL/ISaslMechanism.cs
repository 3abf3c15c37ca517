#region Using Directives


#endregion

namespace Sasl
{
	/// <summary>
	/// SASL mechanism interface.
	/// </summary>
	public interface ISaslMechanism
	{
		#region Public Members

		/// <summary>
		/// Returns the name of this mechanism.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// Creates a new SASL client object supplied with the specified credentials and service type.
		/// </summary>
		/// <param name="credential">Credentials.</param>
		/// <param name="serviceType">Service type.</param>
		ISaslClient CreateClient(
			IClientCredential credential,
			string serviceType);

		/// <summary>
		/// Creates a new SASL server object supplied with the specified authorizer.
		/// </summary>
		/// <param name="authorizer">Authorizer object.</param>
		ISaslServer CreateServer(
			IServerAuthorizer authorizer);
		#endregion

	}
}
