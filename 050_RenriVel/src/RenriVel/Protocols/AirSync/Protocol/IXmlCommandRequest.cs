using System;
using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol {
	/// <summary>
	/// A command sent to the server: the body is written through GetXmlWriter, then the result is
	/// read with GetResponse.
	/// </summary>
	interface IXmlCommandRequest {
		/// <summary>
		/// Gets the name of the request.
		/// </summary>
		string Command { get; }

		/// <summary>
		/// The protocol version to use for this request.
		/// </summary>
		Version Version { get; set; }

		/// <summary>
		/// Gets an <see cref="XmlWriter"/> used to write the input stream of the request.
		/// </summary>
		/// <returns>
		/// An <see cref="XmlWriter"/> used to write the input stream of the request.
		/// </returns>
		/// <param name="cancellationToken">A cancellation token used to cancel the request.</param>
		XmlWriter GetXmlWriter(System.Threading.CancellationToken cancellationToken);

		/// <summary>
		/// Gets the response from the request.
		/// </summary>
		/// <returns>An instance of <see cref="IXmlCommandResponse"/>.</returns>
		/// <param name="cancellationToken">A cancellation token used to cancel the request.</param>
		IXmlCommandResponse GetResponse(System.Threading.CancellationToken cancellationToken);
	}
}
