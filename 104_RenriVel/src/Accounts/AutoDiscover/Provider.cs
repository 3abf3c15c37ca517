/*
 * Defines the base type for autodiscover providers. Each provider supplies a display name and a
 * TryCreateAccount that reports progress and takes a cancellation token. The base type also shares
 * a helper that looks up a domain's preferred mail exchanger.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Protocols;

namespace RenriVel.Accounts.AutoDiscover;

/// <summary>
/// Represents a configurator for an email.
/// </summary>
public abstract class Provider
{
    /// <summary>
    /// Gets the name of the provider.
    /// </summary>
    public abstract string Name { get; }

    public abstract AutoDiscoverResult TryCreateAccount(
        AutoDiscoverRequest request,
        System.Action<AutoDiscoverProgress> progress,
        System.Threading.CancellationToken token);

    /// <summary>
    /// Returns the Exchange host of the MX record with the lowest Preference. It returns null when
    /// the lookup throws a DNS or not-supported error, or returns no records. Ties keep the earlier
    /// record, so preferences 20, 10, 10 select index 1.
    /// </summary>
    protected static string GetPreferredMxRecord(string host)
    {
        var records = default(IList<netlib.Dns.Records.MXRecord>);
        try
        {
            netlib.Dns.DnsService net = netlib.Dns.DnsServiceFactory.Create();
            records = net!.GetMxRecords(host);
        }
        catch (netlib.Dns.DnsException)
        {
            return null;
        }
        catch (NotSupportedException)
        {
            return null;
        }

        var preferred = -1;
        var best = int.MaxValue;
        for (var i = 0; i < records.Count; ++i)
        {
            if (records[i].Preference < best)
            {
                preferred = i;
                best = records[i].Preference;
            }
        }

        if (preferred == -1)
        {
            return null;
        }

        return records[preferred].Exchange;
    }
}
