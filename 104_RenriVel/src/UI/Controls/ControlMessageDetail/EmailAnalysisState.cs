/*
 * Ties one background email analysis per analysis key to the loading of the frame that shows it,
 * with all state guarded by one lock. A caller sets the key, starts a request, publishes its
 * result only while that request's token is still current, and applies the result once the frame
 * has loaded and nothing has been applied since BeginFrame. Changing the key or cancelling drops
 * any pending result and cancels both a request being started and one in flight. A request's token
 * source is disposed only after its task completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Controls.ControlMessageDetail;

internal sealed class EmailAnalysisState
{
    private readonly Lock syncRoot = new();

    /// <summary>
    /// The request in flight. After a successful task it stays set until a result is applied or
    /// CompleteRequest is called, and TryStartRequest refuses to start another while it is set.
    /// </summary>
    private Request request;
    /// <summary>
    /// Set only while startRequest runs inside TryStartRequest, so a key change during that call
    /// can still cancel the half-started request.
    /// </summary>
    private CancellationTokenSource startingRequestCancellation;
    private bool frameLoaded;
    private bool applied;
    /// <summary>
    /// Kept apart from pendingResult because a published null result still counts as pending.
    /// </summary>
    private bool hasPendingResult;
    private AnalyzeEmailResponse pendingResult;
    private string analysisKey;

    public bool FrameLoaded
    {
        get
        {
            lock (syncRoot)
            {
                return frameLoaded;
            }
        }
    }

    public void BeginFrame()
    {
        lock (syncRoot)
        {
            frameLoaded = false;
            applied = false;
        }
    }

    public void MarkFrameLoaded()
    {
        lock (syncRoot)
        {
            frameLoaded = true;
        }
    }

    public bool IsAnalysisKey(string value)
    {
        lock (syncRoot)
        {
            return analysisKey == value;
        }
    }

    /// <summary>
    /// Returns false and changes nothing when the key is the same, so repeated calls keep the
    /// current request and result.
    /// </summary>
    public bool SetAnalysisKey(string value)
    {
        Request cancelledRequest;
        CancellationTokenSource cancelledStartingRequest;

        lock (syncRoot)
        {
            if (analysisKey == value)
            {
                return false;
            }

            analysisKey = value;
            applied = false;
            ClearPendingResult();
            cancelledStartingRequest = startingRequestCancellation;
            startingRequestCancellation = null;
            cancelledRequest = request;
            request = null;
        }

        // Cancelling happens after the lock is released, so callbacks registered on the token do
        // not run while the lock is held.
        if (cancelledStartingRequest != null)
        {
            cancelledStartingRequest.CancelSafely();
        }

        CancelRequest(cancelledRequest);
        return true;
    }

    /// <summary>
    /// Starts in two phases. The slot is reserved under the lock, startRequest runs outside it, and
    /// the request is kept only if no key change or cancellation cleared the slot meanwhile. If the
    /// slot was cleared, the new request is cancelled and false is returned.
    /// </summary>
    public bool TryStartRequest(CancellationToken parentCancellationToken, Func<CancellationToken, Task> startRequest)
    {
        CancellationTokenSource requestCancellation;
        Task task;
        Request newRequest;
        bool keepOperation;

        lock (syncRoot)
        {
            // One request at a time: a start in progress, an unapplied result or a live request
            // each refuse a new one.
            if (startingRequestCancellation != null || hasPendingResult || request != null)
            {
                return false;
            }

            requestCancellation = CancellationTokenSource.CreateLinkedTokenSource(parentCancellationToken);
            startingRequestCancellation = requestCancellation;
        }

        try
        {
            task = startRequest(requestCancellation.Token);
        }
        catch
        {
            lock (syncRoot)
            {
                // The slot is cleared only if it still holds this source, since a key change may
                // already have taken it.
                if (startingRequestCancellation == requestCancellation)
                {
                    startingRequestCancellation = null;
                }
            }

            requestCancellation.Dispose();
            throw;
        }

        newRequest = new Request(requestCancellation, task);

        lock (syncRoot)
        {
            keepOperation = startingRequestCancellation == requestCancellation;

            if (keepOperation)
            {
                startingRequestCancellation = null;
                request = newRequest;
            }
        }

        if (!keepOperation)
        {
            CancelRequest(newRequest);
            return false;
        }

        ObserveRequest(newRequest);
        return true;
    }

    public bool TryGetPendingResult(out AnalyzeEmailResponse result)
    {
        lock (syncRoot)
        {
            if (!hasPendingResult)
            {
                result = null;
                return false;
            }

            result = pendingResult;
            return true;
        }
    }

    /// <summary>
    /// Used for a result the caller already holds. It succeeds when the frame is ready and no
    /// non-null result is pending, drops a pending null, marks the frame applied and cancels the
    /// request.
    /// </summary>
    public bool TryApplyCachedResult()
    {
        Request completedRequest;

        lock (syncRoot)
        {
            if (!CanApplyResult() || (hasPendingResult && pendingResult != null))
            {
                return false;
            }

            ClearPendingResult();
            applied = true;
            completedRequest = request;
            request = null;
        }

        CancelRequest(completedRequest);
        return true;
    }

    public bool TryPublishResult(CancellationToken requestCancellationToken, AnalyzeEmailResponse result)
    {
        lock (syncRoot)
        {
            // A result from a superseded or finished request does not match the current token and
            // is dropped. With no current request, request?.Token is null and never matches. Only
            // the first result per request is kept.
            if (request?.Token != requestCancellationToken || hasPendingResult)
            {
                return false;
            }

            pendingResult = result;
            hasPendingResult = true;
            return true;
        }
    }

    /// <summary>
    /// Hands out the pending result at most once per frame, because applied stays true until
    /// BeginFrame or a key change.
    /// </summary>
    public bool TryApplyPendingResult(out AnalyzeEmailResponse result)
    {
        Request completedRequest;

        lock (syncRoot)
        {
            if (!CanApplyResult() || !hasPendingResult)
            {
                result = null;
                return false;
            }

            result = pendingResult;
            ClearPendingResult();
            applied = true;
            completedRequest = request;
            request = null;
        }

        CancelRequest(completedRequest);
        return true;
    }

    /// <summary>
    /// Releases a request whose task ended without a result being applied. A stale token is
    /// ignored.
    /// </summary>
    public void CompleteRequest(CancellationToken requestCancellationToken)
    {
        Request completedRequest;

        lock (syncRoot)
        {
            Request currentRequest = request;

            if (currentRequest == null || currentRequest.Token != requestCancellationToken)
            {
                return;
            }

            completedRequest = currentRequest;
            request = null;
        }

        CancelRequest(completedRequest);
    }

    public void CancelAnalysisRequest()
    {
        Request cancelledRequest;
        CancellationTokenSource cancelledStartingRequest;

        lock (syncRoot)
        {
            analysisKey = null;
            applied = false;
            ClearPendingResult();
            cancelledStartingRequest = startingRequestCancellation;
            startingRequestCancellation = null;
            cancelledRequest = request;
            request = null;
        }

        if (cancelledStartingRequest != null)
        {
            cancelledStartingRequest.CancelSafely();
        }

        CancelRequest(cancelledRequest);
    }

    private void ObserveRequest(Request observedRequest)
    {
        observedRequest.Task.ContinueWith(completedTask =>
        {
            if (completedTask.IsFaulted)
            {
                // Reading Exception marks the faulted task's exception as observed.
                _ = completedTask.Exception;
            }

            // Faulted or cancelled tasks free the request slot. A successful task leaves the slot
            // to the result path.
            if (completedTask.IsFaulted || completedTask.IsCanceled)
            {
                CompleteRequest(observedRequest);
            }
        }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
    }

    private void CompleteRequest(Request completedRequest)
    {
        lock (syncRoot)
        {
            if (request == completedRequest)
            {
                request = null;
            }
        }

        CancelRequest(completedRequest);
    }

    private bool CanApplyResult()
    {
        return frameLoaded && !applied;
    }

    private void ClearPendingResult()
    {
        pendingResult = null;
        hasPendingResult = false;
    }

    /// <summary>
    /// Every way a request leaves the state ends here. Its source is cancelled, then disposed only
    /// once its task ends, so a running task's token stays valid.
    /// </summary>
    private static void CancelRequest(Request request)
    {
        if (request == null)
        {
            return;
        }

        request.Cancellation.CancelSafely();
        request.DisposeWhenCompleted();
    }

    private sealed class Request
    {
        private int disposed;

        public Request(CancellationTokenSource cancellation, Task task)
        {
            Cancellation = cancellation;
            Token = cancellation.Token;
            Task = task;
        }

        public CancellationTokenSource Cancellation { get; }

        public CancellationToken Token { get; }

        public Task Task { get; }

        public void DisposeWhenCompleted()
        {
            if (Task.IsCompleted)
            {
                Dispose();
                return;
            }

            Task.ContinueWith(completedTask =>
            {
                if (completedTask.IsFaulted)
                {
                    _ = completedTask.Exception;
                }

                Dispose();
            }, CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
        }

        private void Dispose()
        {
            // The interlocked exchange makes disposal happen once, even when more than one path
            // reaches DisposeWhenCompleted.
            if (Interlocked.Exchange(ref disposed, 1) == 0)
            {
                Cancellation.Dispose();
            }
        }
    }
}
