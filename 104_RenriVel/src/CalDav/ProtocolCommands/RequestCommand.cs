/*
 * Base classes for CalDAV HTTP commands. Execute sets the method, XML content headers and length,
 * writes the body, then waits for the response; either wait ends early if the cancellation token
 * fires. XmlRequestCommand lets subclass constructors write an XML body into a memory buffer. It
 * closes the writer in Execute so the length is final, then copies the buffer to the request
 * stream.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using RenriVel.Mail.Streams;
using System.Xml;
using System.Text;

namespace RenriVel.CalDav.ProtocolCommands
{
	abstract class RequestCommand : ICommand
	{
		public abstract Uri Uri
		{ 
			get; 
		}

		public abstract IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody);

		#region Request
		protected abstract string Method
		{
			get;
		}

		protected abstract long Length
		{
			get;
		}

		protected abstract void WriteRequest(Stream stream, Action<string> logBody);

		protected abstract void SetHeaders(HttpWebRequest httpRequest);

		public virtual HttpWebResponse Execute(HttpWebRequest httpRequest, CancellationToken cancellationToken, Action<string> logBody)
		{
			httpRequest.Method = this.Method;
			httpRequest.ContentType = "text/xml; charset=utf-8";
			httpRequest.Accept = "text/xml";
			SetHeaders(httpRequest);
			httpRequest.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
			httpRequest.ContentLength = Length;

			// WaitAny returns 1 when the token fires first; the request is then aborted, so the
			// following End call fails instead of blocking.
			var async = httpRequest.BeginGetRequestStream(null, null);
			if (WaitHandle.WaitAny(new WaitHandle[] { async.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
			{
				httpRequest.Abort();
			}
			using (var stream = httpRequest.EndGetRequestStream(async))
			{
				WriteRequest(stream, logBody);
			}

			async = httpRequest.BeginGetResponse(null, null);
			if (WaitHandle.WaitAny(new WaitHandle[] { async.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
			{
				httpRequest.Abort();
			}
			return (HttpWebResponse)httpRequest.EndGetResponse(async);
		}
		#endregion
	}

	abstract class XmlRequestCommand : RequestCommand
	{
		/// <summary>
		/// UTF-8 without a byte order mark, so the body starts directly with XML.
		/// </summary>
		private static readonly Encoding encoding = new UTF8Encoding(false);

		protected XmlWriter requestWriter;
		protected ScatteredMemoryStream ScatteredMemoryStream;

		protected XmlRequestCommand()
		{
			this.ScatteredMemoryStream = new ScatteredMemoryStream();
			// CloseOutput false keeps the buffer readable after the writer is closed in Execute.
			var settings = new XmlWriterSettings { CloseOutput = false, Encoding = encoding };
			requestWriter = XmlWriter.Create(ScatteredMemoryStream, settings);
		}

		public override HttpWebResponse Execute(HttpWebRequest httpRequest, CancellationToken cancellationToken, Action<string> logBody)
		{
			// Closing flushes and ends open elements; it must precede base.Execute, which reads
			// Length.
			requestWriter.Close();
			
			return base.Execute(httpRequest, cancellationToken, logBody);
		}

		protected override long Length
		{
			get { return ScatteredMemoryStream.Length; }
		}

		protected override void WriteRequest(Stream stream, Action<string> logBody)
		{
			if (logBody != null)
			{
				logBody(Encoding.UTF8.GetString(this.ScatteredMemoryStream.ToArray()));
			}
			// GetBuffer can be longer than the content, so only Length bytes are written.
			stream.Write(ScatteredMemoryStream.GetBuffer(), 0, (int)ScatteredMemoryStream.Length);
		}

		protected override void SetHeaders(HttpWebRequest httpRequest)
		{
			// Every XML command sends the header "Brief: t".
			httpRequest.Headers.Add("Brief: t");
		}
	}
}
