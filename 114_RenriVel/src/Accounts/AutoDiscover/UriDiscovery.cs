#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Mail;

namespace RenriVel.Accounts.AutoDiscover
{
    /// <summary>
    /// Runs Autodiscover against several URIs at once. A result is accepted only when every URI
    /// added before it has already finished, so earlier URIs take precedence over later ones.
    /// </summary>
    public class UriDiscovery
    {
        private readonly DiscoveryClient client;
        private readonly List<Discoverable> discoverables = new List<Discoverable>();

        /// <summary>
        /// Keyed by the discoverable's index in the list, so a key of 0 marks the highest-priority
        /// URI.
        /// </summary>
        private readonly Dictionary<int, Task<AutoDiscoverResult>> running = new Dictionary<int, Task<AutoDiscoverResult>>();

        private readonly MailAddress email;

        private readonly DiscoveryOptions defaultOptions;

        private bool isRunning;

        /// <summary>
        /// Occurs when any of the added URIs has successfully created a new account configuration.
        /// </summary>
        public event EventHandler<TryCreateAccountEventArgs> TryCreateAccount;

        public UriDiscovery(DiscoveryClient client, MailAddress email, DiscoveryOptions defaultOptions)
        {
            this.client = client;
            this.email = email;
            this.defaultOptions = defaultOptions;

            isRunning = false;
        }

        /// <summary>
        /// Attempts to add a new URI to autodiscover through.
        /// </summary>
        /// <param name="scheme">
        /// Scheme of the URI.
        /// </param>
        /// <param name="host">
        /// Host name of the new URI.
        /// </param>
        /// <param name="port">
        /// Port of the URI.
        /// </param>
        /// <param name="path">
        /// Path of the URI.
        /// </param>
        /// <param name="isInternal">
        /// <c>true</c> if the URI is a known internal Autodiscover service, <c>false</c> otherwise, 
        /// such as a domain directly hosted by a specific provider or available on the Internet.
        /// </param>
        /// <returns>
        /// <c>false</c> when the given scheme, host, port or path is invalid.
        /// </returns>
        public bool TryAddUri(string scheme, string host, int port, string path, bool isInternal = false, DiscoveryOptions? options = null)
        {
            // UriBuilder throws UriFormatException on an invalid host or port, and that is turned
            // into a false return. A URI already in the list also returns false, via Add.
            try
            {
                var uri = new UriBuilder(scheme, host, port, path).Uri;

                Add(ToDiscoverable(uri, isInternal, options));
            }
            catch (UriFormatException)
            {
                return false;
            }

            return true;
        }

        public bool AddUri(Uri uri, bool isInternal = false, DiscoveryOptions? options = null) => Add(ToDiscoverable(uri, isInternal, options));

        /// <summary>
        /// Returns how many URIs were actually added, so duplicates are not counted.
        /// </summary>
        public int AddUris(IEnumerable<Uri> uris, bool areAllInternal = false, DiscoveryOptions? options = null) => Add(uris.Select(u => ToDiscoverable(u, areAllInternal, options)));

        public void RunAll(CancellationToken cancellationToken)
        {
            // if running, ignored
            if (isRunning) return;

            // A call with an empty list leaves isRunning false, so a later call can still start a
            // run.
            isRunning = discoverables.Any();

            running.Clear();

            for (int i = 0, c = discoverables.Count; i < c; ++i)
            {
                // Every discovery is started here before any result is awaited, so all of them run
                // concurrently.
                var context = discoverables[i].DiscoverAsync(cancellationToken);

                running.Add(i, context);
            }
        }

        /// <summary>
        /// Returns (null, null) when nothing was started or no URI gave a useful result.
        /// </summary>
        public async Task<(Discoverable discoverable, AutoDiscoverResult result)> GetBestResultAsync()
        {
            // 0 running
            if (running.Count == 0) return (null, null);

            var checkList = running.Select(kv => kv.Value).ToList();
            while(checkList.Any())
            {
                var discovery = await Task.WhenAny(checkList);
                checkList.Remove(discovery);

                // The completion order tells nothing about priority, so the finished task is
                // mapped back to its index.
                int completedIndex = running.Single(kv => kv.Value == discovery).Key;
                // do we have a winner, otherwise wait for more tasks
                int winnerIndex = TryFindWinner(completedIndex);
                // A negative value means that either a higher-priority task is still pending or
                // nothing useful has finished yet.
                if (winnerIndex < 0)
                    continue;
                else
                    return (discoverables[winnerIndex], running[winnerIndex].Result);
            }

            // we can declare the one with the highest priority as the winner
            int i;
            // Every task has finished at this point, so the search covers all indices up to the
            // highest key.
            if ((i = TryFindWinner(running.Max(kv => kv.Key))) >= 0)
                return (discoverables[i], running[i].Result);

            // otherwise no winner
            return (null, null);
        }

        /// <summary>
        /// Awaits the tasks in priority order and collects every useful one. It stops after the
        /// first result whose status is something other than SiteCertificateNotTrusted.
        /// </summary>
        public async Task<Discoverable[]> GetUntrustedListAsync()
        {
            if (running.Count == 0) return Array.Empty<Discoverable>();

            int index = -1;
            var checkList = running
                .Select(kv => kv.Value)
                .ToArray();

            var untrusted = new List<Discoverable>();

            while (++index < checkList.Length)
            {
                var discovery = checkList[index];
                // Awaiting a faulted task rethrows its exception here; IsDiscoveryUseful is never
                // reached for it.
                var result = await discovery;

                // only keep tasks that have finished their run and had a certain degree of success 
                if (!IsDiscoveryUseful(discovery)) continue;

                untrusted.Add(discoverables[index]);

                // break if we found a trusted result
                if (result.Status != AutoDiscoverStatus.SiteCertificateNotTrusted) break;
            }

            return untrusted.ToArray();
        }

        /// <summary>
        /// Clears this client of any URIs.
        /// </summary>
        public void Clear()
        {
            // The handlers are detached so that discoverables cleared from the list no longer
            // bubble events through this instance.
            foreach (var discoverable in discoverables)
            {
                discoverable.TryCreateAccount -= OnTryCreateAccount;
            }

            discoverables.Clear();
        }

        /// <summary>
        /// Scans in priority order and returns -1 at the first unfinished task, so a lower-priority
        /// success never beats a higher-priority task that is still running.
        /// </summary>
        private int TryFindWinner(int stopIndex)
        {
            int index = 0;
            // index is ascending so all completed tasks up to stopIndex
            while (index <= stopIndex)
            {
                var completed = running[index];
                if (!completed.IsCompleted) return -1;

                // does the completed task have a useful result?
                if (IsDiscoveryUseful(completed)) return index;
                
                ++index;
            }
            // none of the completed tasks have useful results
            return -1;
        }

        /// <summary>
        /// Redirects, Unauthorized and untrusted-certificate answers all count as useful, because
        /// each shows a live Autodiscover endpoint.
        /// </summary>
        private static bool IsDiscoveryUseful(Task<AutoDiscoverResult> discovery)
        {
            return discovery.Status == TaskStatus.RanToCompletion &&
                discovery.Result.Status switch
                {
                    AutoDiscoverStatus.OK => true,
                    AutoDiscoverStatus.Unauthorized => true,
                    AutoDiscoverStatus.SeeOther => true,
                    AutoDiscoverStatus.Redirect => true,
                    AutoDiscoverStatus.SiteCertificateNotTrusted => true,
                    _ => false
                };
        }

        private Discoverable ToDiscoverable(Uri uri, bool isInternal = false, DiscoveryOptions? options = null)
        {
            // Options given per URI override the instance defaults.
            var discoverable = new Discoverable(client, uri, email, isInternal, options ?? defaultOptions);
            discoverable.TryCreateAccount += OnTryCreateAccount;

            return discoverable;
        }

        private bool Add(Discoverable discoverable)
        {
            // URIs are compared by value, so the same address added twice is stored only once.
            if (discoverables.Any(d => d.Uri == discoverable.Uri)) return false;

            discoverables.Add(discoverable);
            return true;
        }

        private int Add(IEnumerable<Discoverable> ds) => ds.Count(Add);
               
        /// <summary>
        /// Bubbling <see cref="TryCreateAccount"/>.
        /// </summary>
        private void OnTryCreateAccount(object sender, TryCreateAccountEventArgs ea) => TryCreateAccount?.Invoke(sender, ea);
    }
}
