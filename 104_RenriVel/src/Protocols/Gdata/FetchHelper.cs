using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Kiota.Models;
using Google.Apis.Requests;
using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata
{
	internal static class FetchHelper
	{
		/// <summary>
		/// Waits on the fetch and the token together; index 1 is the token, so cancellation throws
		/// without calling EndFetch.
		/// </summary>
		public static T FetchWithCancellation<T>(this ServiceRequest<T> request, CancellationToken cancellationToken)
		{
			var asyncResult = request.BeginFetch(null, null);
			if (WaitHandle.WaitAny(new[] {asyncResult.AsyncWaitHandle, cancellationToken.WaitHandle}) == 1)
			{
				throw new CommandAbortedException();
			}

			return request.EndFetch(asyncResult);
		}

		/// <summary>
		/// Waits for a Google API (Kiota) request; throttled and unavailable answers were already retried by the retry
		/// handler of the Kiota pipeline, so a failure arrives as the request's own exception (a GoogleApiException),
		/// not wrapped in an AggregateException.
		/// </summary>
		public static T FetchWithRetry<T>(Task<T> task)
		{
			return task.ConfigureAwait(false).GetAwaiter().GetResult();
		}

		/// <summary>
		/// The reason of the first single error of a Google API error, e.g. "failedPrecondition"; without single
		/// errors the canonical status, e.g. "FAILED_PRECONDITION".
		/// </summary>
		public static string GetFirstError(GoogleApiException exception)
		{
			return exception.Error?.Errors?.FirstOrDefault()?.Reason ?? exception.Error?.Status;
		}
	}
}
