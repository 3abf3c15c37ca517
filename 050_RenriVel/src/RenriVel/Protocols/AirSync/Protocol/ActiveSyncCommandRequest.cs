using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Xml;
using WbXml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	/// <summary>
	/// One ActiveSync command: the body is written as WBXML into a buffer through GetXmlWriter, and GetResponse
	/// posts it to the server's Microsoft-Server-ActiveSync endpoint with the plain (not base64-encoded) request
	/// line.
	/// </summary>
	internal class ActiveSyncCommandRequest : IXmlCommandRequest
	{
		private MemoryStream? body;

		public ActiveSyncCommandRequest(string command)
		{
			Command = command;
		}

		public string Command { get; }

		public Version? Version { get; set; }

		/// <summary>The protocol version as sent in the MS-ASProtocolVersion header, e.g. "14.0".</summary>
		public string? ProtocolVersion
		{
			get => Version?.ToString(2);
			set => Version = value == null ? null : Version.Parse(value);
		}

		/// <summary>The client that sends the request; without one, a client using <see cref="Credentials"/> is made.</summary>
		public HttpClient? HttpClient { get; set; }

		public ICredentials? Credentials { get; set; }

		public string? Server { get; set; }

		public bool UseSsl { get; set; } = true;

		public string? User { get; set; }

		public string? DeviceId { get; set; }

		public string? DeviceType { get; set; }

		public string? UserAgent { get; set; }

		public string? PolicyKey { get; set; }

		public XmlWriter GetXmlWriter(CancellationToken cancellationToken)
		{
			body = new MemoryStream();
			return new WbXmlWriter(body, ActiveSyncCodePages.CodePages, false);
		}

		public IXmlCommandResponse GetResponse(CancellationToken cancellationToken)
		{
			string query = "Cmd=" + Uri.EscapeDataString(Command) +
				"&User=" + Uri.EscapeDataString(User ?? string.Empty) +
				"&DeviceId=" + Uri.EscapeDataString(DeviceId ?? string.Empty) +
				"&DeviceType=" + Uri.EscapeDataString(DeviceType ?? string.Empty);
			var uri = new UriBuilder(UseSsl ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, Server) { Path = "/Microsoft-Server-ActiveSync", Query = query }.Uri;

			var message = new HttpRequestMessage(HttpMethod.Post, uri);
			if (body != null)
			{
				message.Content = new ByteArrayContent(body.ToArray());
				message.Content.Headers.ContentType = new MediaTypeHeaderValue("application/vnd.ms-sync.wbxml");
			}
			if (ProtocolVersion != null)
				message.Headers.TryAddWithoutValidation("MS-ASProtocolVersion", ProtocolVersion);
			if (PolicyKey != null)
				message.Headers.TryAddWithoutValidation("X-MS-PolicyKey", PolicyKey);
			if (UserAgent != null)
				message.Headers.TryAddWithoutValidation("User-Agent", UserAgent);

			HttpClient ??= new HttpClient(new HttpClientHandler { Credentials = Credentials, PreAuthenticate = true });
			HttpResponseMessage response = HttpClient.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, cancellationToken).GetAwaiter().GetResult();
			if (!response.IsSuccessStatusCode)
			{
				response.Dispose();
				throw new ActiveSyncRequestException(response.StatusCode, $"ActiveSync command {Command} failed: {(int)response.StatusCode} {response.ReasonPhrase}");
			}

			return new ActiveSyncCommandResponse(response);
		}
	}

	/// <summary>A command the server answered with an error status; net48's HttpRequestException carries no status code.</summary>
	internal sealed class ActiveSyncRequestException(HttpStatusCode statusCode, string message) : HttpRequestException(message)
	{
		public HttpStatusCode StatusCode { get; } = statusCode;
	}
}
