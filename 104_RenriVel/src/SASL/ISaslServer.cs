#region Using Directives

using System.IO;
#endregion
namespace Sasl
{
	/// <summary>
	/// Server-side authenticator.
	/// </summary>
	public interface ISaslServer
	{
		#region Public Members
		/// <summary>
		/// Takes one client response and returns the next challenge for the client.
		/// </summary>
		byte[] EvaluateResponse(byte[] response);
		
		/// <summary>
		/// Returns <b>true</b> if authentication exchange is complete; otherwise returns <b>false</b>.
		/// </summary>
		bool IsComplete
		{
			get;
		}
		
		/// <summary>
		/// Gets stream wrapper.
		/// </summary>
		Stream WrapStream(Stream stream);
		
		/// <summary>
		/// Gets negotiated authorization identity.
		/// </summary>
		string AuthorizationIdentity
		{
			get;
		}
		#endregion
	}
}
