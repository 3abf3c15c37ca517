using System;
using System.Net;
using System.Threading;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Commands;

namespace RenriVel.Protocols.Exchange {
	/// <summary>
	/// Class which creates HTTP requests and responses used by the Exchange web services.
	/// </summary>
	internal class ExchangeHttpWebRequestFactory : IEwsHttpWebRequestFactory {
		/// <summary>
		/// Creates an ExchangeHttpWebRequest object.
		/// </summary>
		/// <param name="uri">Request URI.</param>
		/// <returns>ExchangeHttpWebRequest object</returns>
		IEwsHttpWebRequest IEwsHttpWebRequestFactory.CreateRequest(Uri uri) {
			// Outside a synchronization queue, requests get CancellationToken.None and can only be
			// stopped by their timeout. Inside one, they share the token of the command now
			// running.
			return new ExchangeHttpWebRequest(uri, SynchronizationQueue.Current == null ? CancellationToken.None : ExchangeGenericCommand.currentCancellationToken.Value);
		}

		/// <summary>
		/// Creates an IEwsHttpWebResponse from an exception response.
		/// </summary>
		/// <param name="exception">Exception response.</param>
		/// <returns>IEwsHttpWebResponse object.</returns>
		IEwsHttpWebResponse IEwsHttpWebRequestFactory.CreateExceptionResponse(WebException exception) {
			if (exception == null)
				throw new ArgumentNullException("exception");
			// Failures with no server reply, such as DNS or connect errors, carry no response to
			// wrap, so they are reported instead of yielding an empty wrapper.
			if (exception.Response == null)
				throw new InvalidOperationException("The exception does not contain response.");
			// A non-HTTP response turns into null through "as", leaving a wrapper whose members
			// throw when used.
			return new ExchangeHttpWebResponse(exception.Response as HttpWebResponse);
		}
	}
}
