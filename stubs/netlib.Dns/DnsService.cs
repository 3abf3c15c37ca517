// Replacement for the DNS service of netlib.Dns (jabber-net), which no package registry serves: the
// members the account discovery code calls, handing the MX and SRV lookups to the DnsClient package
// (LookupClient with the system's name servers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DnsClient;
using DnsClient.Protocol;
using netlib.Dns.Records;

namespace netlib.Dns
{
    /// <summary>Thrown when a DNS query fails (no answer from the name servers, or an error code other
    /// than "no such name").</summary>
    public class DnsException : Exception
    {
        public DnsException(string message) : base(message) { }

        public DnsException(string message, Exception innerException) : base(message, innerException) { }
    }

    public interface IDnsService
    {
        /// <summary>Returns the MX records of a host; empty when it has none. Throws DnsException when
        /// the query fails.</summary>
        IList<MXRecord> GetMxRecords(string host);

        /// <summary>Returns the SRV records of a name; empty when it has none. Throws DnsException when
        /// the query fails.</summary>
        IList<SRVRecord> GetSrvRecords(string name);

        /// <summary>False when the query fails.</summary>
        bool TryGetMxRecords(string host, out IReadOnlyList<MXRecord> records);

        /// <summary>False when the query fails.</summary>
        bool TryGetSrvRecords(string name, out IReadOnlyList<SRVRecord> records);

        /// <summary>The MX records of a host, or null when the query fails.</summary>
        Task<IReadOnlyList<MXRecord>?> TryGetMxRecordsAsync(string host, CancellationToken cancellationToken);
    }

    public static class DnsServiceFactory
    {
        public static DnsService Create() => new DnsService();
    }

    public class DnsService : IDnsService
    {
        private readonly LookupClient client = new LookupClient(new LookupClientOptions { ThrowDnsErrors = false, UseCache = true });

        public IList<MXRecord> GetMxRecords(string host) => ToMx(Query(host, QueryType.MX));

        public IList<SRVRecord> GetSrvRecords(string name) => ToSrv(Query(name, QueryType.SRV));

        public bool TryGetMxRecords(string host, out IReadOnlyList<MXRecord> records)
        {
            try
            {
                records = ToMx(Query(host, QueryType.MX));
                return true;
            }
            catch (DnsException)
            {
                records = Array.Empty<MXRecord>();
                return false;
            }
        }

        public bool TryGetSrvRecords(string name, out IReadOnlyList<SRVRecord> records)
        {
            try
            {
                records = ToSrv(Query(name, QueryType.SRV));
                return true;
            }
            catch (DnsException)
            {
                records = Array.Empty<SRVRecord>();
                return false;
            }
        }

        public async Task<IReadOnlyList<MXRecord>?> TryGetMxRecordsAsync(string host, CancellationToken cancellationToken)
        {
            IDnsQueryResponse response;
            try
            {
                response = await client.QueryAsync(host, QueryType.MX, QueryClass.IN, cancellationToken).ConfigureAwait(false);
            }
            catch (DnsResponseException)
            {
                return null;
            }
            catch (ArgumentException)
            {
                return null;
            }
            if (IsFailure(response))
                return null;
            return ToMx(response);
        }

        private IDnsQueryResponse Query(string name, QueryType type)
        {
            IDnsQueryResponse response;
            try
            {
                response = client.Query(name, type);
            }
            catch (DnsResponseException e)
            {
                throw new DnsException(e.Message, e);
            }
            catch (ArgumentException e)
            {
                throw new DnsException(e.Message, e);
            }
            if (IsFailure(response))
                throw new DnsException(response.ErrorMessage);
            return response;
        }

        // A name that does not exist has no records; any other error is a failed query.
        private static bool IsFailure(IDnsQueryResponse response) =>
            response.HasError && response.Header.ResponseCode != DnsHeaderResponseCode.NotExistentDomain;

        private static MXRecord[] ToMx(IDnsQueryResponse response) =>
            response.Answers.MxRecords()
                .Select(r => new MXRecord(TrimDot(r.Exchange.Value), r.Preference))
                .ToArray();

        private static SRVRecord[] ToSrv(IDnsQueryResponse response) =>
            response.Answers.SrvRecords()
                .Select(r => new SRVRecord(TrimDot(r.Target.Value), r.Port, r.Priority, r.Weight))
                .ToArray();

        private static string TrimDot(string name) => name.TrimEnd('.');
    }

    public enum DnsRecordType
    {
        MX,
        SRV,
    }

    /// <summary>The answer to one DnsRequest.</summary>
    public class DnsResponse
    {
        public DnsResponse(IList<MXRecord> mxRecords, IList<SRVRecord> srvRecords)
        {
            MXRecords = mxRecords;
            SRVRecords = srvRecords;
        }

        public IList<MXRecord> MXRecords { get; }

        public IList<SRVRecord> SRVRecords { get; }
    }

    /// <summary>One query for the records of a host; GetResponse throws DnsException when it fails.</summary>
    public class DnsRequest
    {
        private readonly string host;

        public DnsRequest(string host)
        {
            this.host = host;
        }

        public DnsResponse GetResponse(DnsRecordType type)
        {
            var service = DnsServiceFactory.Create();
            return type == DnsRecordType.MX
                ? new DnsResponse(service.GetMxRecords(host), Array.Empty<SRVRecord>())
                : new DnsResponse(Array.Empty<MXRecord>(), service.GetSrvRecords(host));
        }
    }
}
