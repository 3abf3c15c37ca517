using System;
using System.Net;

namespace RenriVel.Protocols.CalDav.ProtocolCommands;

/// <summary>
/// Represents the response from the CalDAV server.
/// </summary>
interface IResponse : IDisposable
{

	/// <summary>
	/// Whether the command succeeded, read from the reply beyond the bare status code.
	/// </summary>
	bool Success { get; }

	/// <summary>
	/// Gets the status code of the response to the CalDAV command.
	/// </summary>
	HttpStatusCode StatusCode { get; }

	/// <summary>
	/// Gets the full status message of the response.
	/// </summary>
	string StatusMessage { get; }

}
