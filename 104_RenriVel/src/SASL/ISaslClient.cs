#region Using Directives

using System.IO;

#endregion

namespace Sasl
{
	/// <summary>
	/// Client-side authenticator.
	/// </summary>
	public interface ISaslClient
	{
		#region Public Members
		/// <summary>
		/// True when the client sends data before the first server challenge.
		/// </summary>
		bool HasInitialResponse
		{
			get;
		}

		/// <summary>
		/// Produces the reply to one server challenge.
		/// </summary>
		byte[] EvaluateChallenge(
			byte[] challenge);
		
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
		#endregion
	}
}
