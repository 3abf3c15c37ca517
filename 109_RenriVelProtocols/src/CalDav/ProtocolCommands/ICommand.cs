/*
 * A command exposes its target Uri, sends an HttpWebRequest through Execute, then wraps the
 * HttpWebResponse into a disposable IResponse, reading the body through getBody.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
	interface ICommand
	{
		Uri Uri { get; }

		HttpWebResponse Execute(HttpWebRequest request, CancellationToken cancellationToken, Action<string> logBody);
		IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody);
	}

	interface IResponse : IDisposable
	{
		bool Success { get; }
		HttpStatusCode StatusCode { get; }
		string StatusMessage { get; }
	}
}
