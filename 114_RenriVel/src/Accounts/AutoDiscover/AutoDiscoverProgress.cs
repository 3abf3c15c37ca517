/*
 * Immutable progress message passed to the autodiscovery progress callback. It carries the
 * provider being tried, a detailed status text and a short status text, all fixed at construction.
 */
using RenriVel.Protocols;

namespace RenriVel.Accounts.AutoDiscover
{
    public class AutoDiscoverProgress
    {
        private readonly Provider provider;
        private readonly string status;
        private readonly string simpleStatus;

        public AutoDiscoverProgress(Provider provider, string status, string simpleStatus)
        {
            this.provider = provider;
            this.status = status;
            this.simpleStatus = simpleStatus;
        }

        public Provider Provider
        {
            get { return this.provider; }
        }

        public string Status
        {
            get { return this.status; }
        }

        public string SimpleStatus
        {
            get { return this.simpleStatus; }
        }
    }
}
