using System;
using System.Net.Http;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands;

/// <summary>
/// Represents a command to be sent to the CalDAV server.
/// </summary>
interface ICommand
{

	/// <summary>
	/// URI of the endpoint where the command targets.
	/// </summary>
	Uri Uri { get; }

	/// <summary>
	/// Fills in method, headers and body on a request the caller creates for Uri.
	/// </summary>
	void Prepare( HttpRequestMessage request );

	/// <summary>
	/// Wraps the HTTP reply in a command-specific response that the caller must dispose.
	/// </summary>
	IResponse CreateResponse( HttpResponseMessage response, CancellationToken cancellationToken );

}
