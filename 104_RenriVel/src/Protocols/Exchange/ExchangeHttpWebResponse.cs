/*
 * Adapts an HttpWebResponse to the IEwsHttpWebResponse interface expected by the Exchange web
 * services client. Status, header and content properties forward to the wrapped response. When the
 * body is XML, reading goes through XmlSanitizingStream instead of the raw stream. Resources are
 * released only through Close, because Dispose does nothing.
 */
using System;
using Microsoft.Exchange.WebServices.Data;
using System.Net;
using System.IO;
using RenriVel.Streams;

namespace RenriVel.Protocols.Exchange {
	internal class ExchangeHttpWebResponse : IEwsHttpWebResponse, IDisposable {
		private HttpWebResponse response;

		public ExchangeHttpWebResponse(HttpWebResponse response) {
			this.response = response;
		}

		#region IEwsHttpWebResponse members

		string IEwsHttpWebResponse.ContentEncoding {
			get { return response.ContentEncoding; }
		}

		string IEwsHttpWebResponse.ContentType {
			get { return ((WebResponse)this.response).ContentType; }
		}

		System.Net.WebHeaderCollection IEwsHttpWebResponse.Headers {
			get { return ((WebResponse)this.response).Headers; }
		}

		Uri IEwsHttpWebResponse.ResponseUri {
			get { return ((WebResponse)this.response).ResponseUri; }
		}

		HttpStatusCode IEwsHttpWebResponse.StatusCode {
			get { return response.StatusCode; }
		}

		string IEwsHttpWebResponse.StatusDescription {
			get { return response.StatusDescription; }
		}

		Version IEwsHttpWebResponse.ProtocolVersion {
			get { return response.ProtocolVersion; }
		}

		void IEwsHttpWebResponse.Close() {
			((WebResponse)this.response).Close();
		}

		System.IO.Stream IEwsHttpWebResponse.GetResponseStream() {
			// Case-insensitive prefix match, so a value such as "text/xml; charset=utf-8" still
			// selects the sanitizing stream.
			if (((WebResponse)this.response).ContentType.StartsWith("text/xml", StringComparison.OrdinalIgnoreCase) || ((WebResponse)this.response).ContentType.StartsWith("application/xml", StringComparison.OrdinalIgnoreCase)) {
				return new XmlSanitizingStream(((WebResponse)this.response).GetResponseStream());
			}
			return ((WebResponse)this.response).GetResponseStream();
		}
		#endregion

		/// <summary>
		/// Empty, so a using block releases nothing; the connection is freed only when Close is
		/// called.
		/// </summary>
		void IDisposable.Dispose() {
		}
	}
}
