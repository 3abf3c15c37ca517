// Replacement for the DNS record types of netlib.Dns (jabber-net), which no package registry serves:
// only the members the account discovery code reads. The lookups are done by the DnsClient package.
namespace netlib.Dns.Records
{
    /// <summary>A mail exchange record: the host that takes mail for a domain and its preference
    /// (lower is more preferred).</summary>
    public struct MXRecord
    {
        public MXRecord(string exchange, int preference)
        {
            Exchange = exchange;
            Preference = preference;
        }

        public string Exchange { get; }

        public int Preference { get; }

        public override string ToString() => Exchange + " (" + Preference + ")";
    }

    /// <summary>A service record: the host (NameNext) and port that offer a service, with its priority
    /// and weight.</summary>
    public struct SRVRecord
    {
        public SRVRecord(string nameNext, int port, int priority, int weight)
        {
            NameNext = nameNext;
            Port = port;
            Priority = priority;
            Weight = weight;
        }

        public string NameNext { get; }

        public int Port { get; }

        public int Priority { get; }

        public int Weight { get; }

        public override string ToString() => NameNext + ":" + Port;
    }
}
