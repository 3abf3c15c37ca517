/*
 * Adapts a plain HttpWebRequest to the IEwsHttpWebRequest interface so the Exchange web services
 * client can issue requests through it. The constructor creates the request, turns on automatic
 * decompression and links it to a cancellation token. Every interface member then forwards to that
 * single inner request. Responses come back wrapped in ExchangeHttpWebResponse, so the client sees
 * the same adapter whether it calls synchronously or uses the Begin/End pairs.
 */
using System;
using System.Threading;
using Microsoft.Exchange.WebServices.Data;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace RenriVel.Protocols.Exchange {
	public class ExchangeHttpWebRequest : IEwsHttpWebRequest {
		/// <summary>
		/// Assigned once in the constructor and never replaced; all members below read or write
		/// this same object.
		/// </summary>
		private HttpWebRequest request;

		#region IEwsHttpWebRequest members

		string IEwsHttpWebRequest.Accept {
			get { return request.Accept; }
			set { request.Accept = value; }
		}

		bool IEwsHttpWebRequest.AllowAutoRedirect {
			get { return request.AllowAutoRedirect; }
			set { request.AllowAutoRedirect = value; }
		}

		X509CertificateCollection IEwsHttpWebRequest.ClientCertificates {
			get { return request.ClientCertificates; }
			set { request.ClientCertificates = value; }
		}

		string IEwsHttpWebRequest.ContentType {
			get { return ((WebRequest)this.request).ContentType; }
			set { ((WebRequest)this.request).ContentType = value; }
		}

		CookieContainer IEwsHttpWebRequest.CookieContainer {
			get { return request.CookieContainer; }
			set { request.CookieContainer = value; }
		}

		System.Net.ICredentials IEwsHttpWebRequest.Credentials {
			get { return ((WebRequest)this.request).Credentials; }
			set { ((WebRequest)this.request).Credentials = value; }
		}

		System.Net.WebHeaderCollection IEwsHttpWebRequest.Headers {
			get {
				return ((WebRequest)this.request).Headers;
			}
			set {
				((WebRequest)this.request).Headers = value;
			}
		}

		string IEwsHttpWebRequest.Method {
			get { return ((WebRequest)this.request).Method; }
			set { ((WebRequest)this.request).Method = value; }
		}

		System.Net.IWebProxy IEwsHttpWebRequest.Proxy {
			get { return ((WebRequest)this.request).Proxy; }
			set { ((WebRequest)this.request).Proxy = value; }
		}

		bool IEwsHttpWebRequest.PreAuthenticate {
			get { return ((WebRequest)this.request).PreAuthenticate; }
			set { ((WebRequest)this.request).PreAuthenticate = value; }
		}

		/// <summary>
		/// Read-only here, because the address is fixed by the URI given to the constructor.
		/// </summary>
		Uri IEwsHttpWebRequest.RequestUri {
			get { return ((WebRequest)this.request).RequestUri; }
		}

		/// <summary>
		/// Value is in milliseconds, as on WebRequest; for HttpWebRequest it governs the
		/// synchronous GetRequestStream and GetResponse calls.
		/// </summary>
		int IEwsHttpWebRequest.Timeout {
			get { return ((WebRequest)this.request).Timeout; }
			set { ((WebRequest)this.request).Timeout = value; }
		}

		bool IEwsHttpWebRequest.UseDefaultCredentials {
			get { return ((WebRequest)this.request).UseDefaultCredentials; }
			set { ((WebRequest)this.request).UseDefaultCredentials = value; }
		}

		string IEwsHttpWebRequest.UserAgent {
			get { return request.UserAgent; }
			set { request.UserAgent = value; }
		}

		/// <summary>
		/// Aborting makes pending or later operations on this request fail with a WebException; the
		/// cancellation registration in the constructor relies on this.
		/// </summary>
		void IEwsHttpWebRequest.Abort() {
			((WebRequest)this.request).Abort();
		}

		IAsyncResult IEwsHttpWebRequest.BeginGetRequestStream(AsyncCallback callback, object state) {
			return ((WebRequest)this.request).BeginGetRequestStream(callback, state);
		}

		IAsyncResult IEwsHttpWebRequest.BeginGetResponse(AsyncCallback callback, object state) {
			return ((WebRequest)this.request).BeginGetResponse(callback, state);
		}

		System.IO.Stream IEwsHttpWebRequest.EndGetRequestStream(IAsyncResult asyncResult) {
			return ((WebRequest)this.request).EndGetRequestStream(asyncResult);
		}

		/// <summary>
		/// The direct cast throws if the completed response is not an HttpWebResponse, while
		/// GetResponse below uses "as" and would wrap null instead.
		/// </summary>
		IEwsHttpWebResponse IEwsHttpWebRequest.EndGetResponse(IAsyncResult asyncResult) {
			return new ExchangeHttpWebResponse((HttpWebResponse)((WebRequest)this.request).EndGetResponse(asyncResult));
		}

		System.IO.Stream IEwsHttpWebRequest.GetRequestStream() {
			return ((WebRequest)this.request).GetRequestStream();
		}

		IEwsHttpWebResponse IEwsHttpWebRequest.GetResponse() {
			return new ExchangeHttpWebResponse(((WebRequest)this.request).GetResponse() as HttpWebResponse);
		}
		#endregion

		/// <summary>
		/// Defines whether the underlying connection should be kept alive.
		/// </summary>
		public bool KeepAlive {
			// KeepAlive and ConnectionGroupName are public on the concrete type rather than part
			// of the interface, so only code holding an ExchangeHttpWebRequest can set them.
			get {
				return request.KeepAlive;
			}
			set {
				request.KeepAlive = value;
			}
		}

		/// <summary>
		/// Gets who the connection group belongs to.
		/// </summary>
		public string ConnectionGroupName {
			get {
				return ((WebRequest)this.request).ConnectionGroupName;
			}
			set {
				((WebRequest)this.request).ConnectionGroupName = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ExchangeHttpWebRequest"/> class.
		/// </summary>
		/// <param name="uri">The URI.</param>
		/// <param name="cancellationToken">The cancellation token wherefrom to register cancelation action.</param>
		public ExchangeHttpWebRequest(Uri uri, CancellationToken cancellationToken) {
			request = (HttpWebRequest)HttpWebRequest.Create(uri);
			// With GZip and Deflate enabled, the request advertises both encodings and the
			// response body is decompressed before any stream reaches the caller.
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			// Cancelling the token aborts the in-flight request; with CancellationToken.None this
			// registration never fires, and an already cancelled token aborts immediately.
			cancellationToken.Register(() => this.request.Abort());
		}
	}
}
