/*
 * Keeps a per-thread stack of scopes and a process-wide map from each web request to the scope
 * that added it. Creating a scope makes it current on that thread, and Dispose unregisters its
 * requests and restores the earlier scope. Any thread can then look up a request's scope and its
 * cancellation token.
 */
namespace RenriVel.Accounts
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;

    public class WebRequestTrackingScope : IDisposable
    {
        /// <summary>
        /// Dispose restores this, so nested scopes must be disposed innermost first on the creating
        /// thread.
        /// </summary>
        private readonly WebRequestTrackingScope previous;
        private readonly List<WebRequest> localRequests = new List<WebRequest>();
        /// <summary>
        /// Shared by all threads, so every access locks on this dictionary.
        /// </summary>
        private static readonly Dictionary<WebRequest, WebRequestTrackingScope> globalRequests = new Dictionary<WebRequest, WebRequestTrackingScope>();
        [ThreadStatic]
        private static WebRequestTrackingScope current;

        public WebRequestTrackingScope(CancellationToken cancellationToken)
        {
            this.CancellationToken = cancellationToken;
            this.previous = WebRequestTrackingScope.current;
            WebRequestTrackingScope.current = this;
        }

        public void AddRequest(WebRequest request)
        {
            lock (WebRequestTrackingScope.globalRequests)
            {
                // Adding a request twice throws here, before it reaches localRequests.
                WebRequestTrackingScope.globalRequests.Add(request, this);
                this.localRequests.Add(request);
            }
        }

        public void Dispose()
        {
            lock (WebRequestTrackingScope.globalRequests)
            {
                foreach (WebRequest req in this.localRequests)
                {
                    WebRequestTrackingScope.globalRequests.Remove(req);
                }
            }
            WebRequestTrackingScope.current = this.previous;
        }

        public CancellationToken CancellationToken { get; }

        public static WebRequestTrackingScope Current => WebRequestTrackingScope.current;

        public static bool TryGetRequestScope(WebRequest request, out WebRequestTrackingScope scope)
        {
            lock (WebRequestTrackingScope.globalRequests)
            {
                return WebRequestTrackingScope.globalRequests.TryGetValue(request, out scope);
            }
        }
    }
}
