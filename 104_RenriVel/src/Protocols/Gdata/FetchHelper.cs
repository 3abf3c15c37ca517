using System.Threading;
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
	}
}
