/*
 * Runs a Google API request synchronously while letting a cancellation token end the wait. If the
 * token fires first, it throws CommandAbortedException; otherwise it returns the fetch result.
 */
using System;
using Google.Apis.Requests;
using System.Threading;
using RenriVel.Commands;

namespace RenriVel.Protocols.Gdata
{
    static class FetchHelper
    {

        public static T FetchWithCancellation<T>(ServiceRequest<T> request, CancellationToken cancellationToken)
        {
            IAsyncResult r = request.BeginFetch(null, null);

            if (WaitHandle.WaitAny(new WaitHandle[] { r.AsyncWaitHandle, cancellationToken.WaitHandle }) == 1)
                throw new CommandAbortedException();

            return request.EndFetch(r);
        }

    }
}
