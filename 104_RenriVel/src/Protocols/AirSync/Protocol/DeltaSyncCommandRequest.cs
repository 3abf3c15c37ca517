/*
 * Buffers an XML command body in memory and posts it to a DeltaSync endpoint built from the
 * command name and a token obtained at send time. Callers fill the body through GetXmlWriter or
 * GetRequestStream before calling GetResponse, which sends the whole buffer on every attempt.
 * Redirects are followed by hand, each wait can be cancelled through the token, and the response
 * is wrapped for logging when a logging writer is set.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using RenriVel.Commands;
using RenriVel.Protocols.AirSync.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	internal class DeltaSyncCommandRequest : IXmlCommandRequest
	{
		/// <summary>
		/// Holds the entire request body and is never cleared, so each POST attempt sends the same
		/// bytes; WriteTo copies the whole buffer regardless of the stream position.
		/// </summary>
		private readonly MemoryStream requestContent;
		private readonly TextWriter loggingWriter;

		public Func<CancellationToken, string> TokenGetter { get; set; }
		public string Command { get; private set; }
		public bool UseMtom { get; set; }
		public Version Version { get; set; }

		public DeltaSyncCommandRequest(string command) : this(command, null) { }

		public DeltaSyncCommandRequest(string command, TextWriter loggingWriter)
		{
			requestContent = new MemoryStream();
			Command = command;
			Version = new Version(2, 0);
			this.loggingWriter = loggingWriter;
		}

		public Stream GetRequestStream(CancellationToken cancellationToken)
		{
			return requestContent;
		}

		public XmlWriter GetXmlWriter(CancellationToken cancellationToken)
		{
			// The MTOM writer's output is why GetResponse sends application/xop+xml rather than
			// text/xml when UseMtom is set.
			if (UseMtom) return XmlDictionaryWriter.CreateMtomWriter(requestContent, new UTF8Encoding(false), int.MaxValue, "text/xml");
			return XmlWriter.Create(requestContent, new XmlWriterSettings() { Encoding = new UTF8Encoding(false) });
		}

		public IXmlCommandResponse GetResponse(CancellationToken cancellationToken)
		{
			if (TokenGetter == null || Command == null) {
				throw new InvalidDataException("DSCommandRequest not initialized.");
			}
			// The token is fetched once and then reused as the query string for the first URI and
			// for every redirect target.
			var liveToken = TokenGetter(cancellationToken);

			var requestUri = new Uri(string.Format("http://mail.services.live.com/DeltaSync_v2.0.0/{0}.aspx?{1}",
													 Command, liveToken));

			// Three attempts allow at most two redirects; a third redirect in a row ends the loop
			// and raises the WebException.
			for (int i = 0; i < 3; i++) {
				var httpWebRequest = (HttpWebRequest) WebRequest.Create(requestUri);
				httpWebRequest.Method = "POST";
				httpWebRequest.ContentType = UseMtom ? "application/xop+xml" : "text/xml";
				httpWebRequest.UserAgent = "WindowsLiveMail/4.1";
				
				// Redirects are handled here so the token can be reattached as the query of the
				// new Location.
				httpWebRequest.AllowAutoRedirect = false;

				if (loggingWriter != null) {
					loggingWriter.WriteLine("POST " + requestUri.GetLeftPart(UriPartial.Path));
				}

				var ar = httpWebRequest.BeginGetRequestStream(null, null);
				// Index 1 is the cancellation handle, so a cancellation aborts the request and
				// surfaces as CommandAbortedException.
				if (WaitHandle.WaitAny(new[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1) {
					httpWebRequest.Abort();
					throw new CommandAbortedException();
				}
				using (var httpRequestStream = httpWebRequest.EndGetRequestStream(ar)) {
					requestContent.WriteTo(httpRequestStream);
				}

				ar = httpWebRequest.BeginGetResponse(null, null);
				if (WaitHandle.WaitAny(new[] { ar.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1) {
					httpWebRequest.Abort();
					throw new CommandAbortedException();
				}
				var httpResponse = (HttpWebResponse) httpWebRequest.EndGetResponse(ar);

				if (httpResponse.StatusCode == HttpStatusCode.Redirect) {
					requestUri = new UriBuilder(httpResponse.Headers["Location"]) {
						Query = liveToken
					}.Uri;

					if (loggingWriter != null) {
						loggingWriter.WriteLine("-> Redirect to " + requestUri.GetLeftPart(UriPartial.Path));
					}

					httpResponse.Close();
				} else {
					if (loggingWriter != null) {
						var writer = loggingWriter as StreamWriter;
						if (writer != null) {
							writer.Flush();
							// Flushing first keeps text already written ahead of the raw body
							// bytes copied straight to the underlying stream.
							requestContent.WriteTo(writer.BaseStream);
						} else
							loggingWriter.Write(System.Text.Encoding.ASCII.GetString(requestContent.ToArray()));
						loggingWriter.WriteLine();
						loggingWriter.WriteLine();

						// ItemOperations does not log
						if (Command != "ItemOperations")
							return new LoggingCommandResponse(new DeltaSyncCommandResponse(httpResponse), loggingWriter);
					}

					return new DeltaSyncCommandResponse(httpResponse);
				}
			} // for loop

			throw new WebException("Too many redirects");
		}
	}
}
