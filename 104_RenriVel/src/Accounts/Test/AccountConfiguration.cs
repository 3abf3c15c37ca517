using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using DnsAgent = netlib.Dns.DnsRequest;
using DnsRecordType = netlib.Dns.DnsRecordType;
using DnsException = netlib.Dns.DnsException;
using DnsResponse = netlib.Dns.DnsResponse;
using MXRecord = netlib.Dns.Records.MXRecord;

namespace RenriVel.Accounts.Test
{
    /// <summary>
    /// Provides a base class for implementing the <see cref="IConfigurationTester"/> interface.
    /// </summary>
    public abstract class ConfigurationTesterBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationTesterBase"/> class.
        /// </summary>
        protected ConfigurationTesterBase()
        {
            // 0 means timeouts are not checked; positive values are milliseconds.
            Timeout = 0;
        }

        /// <summary>
        /// Gets or sets a timeout in milliseconds.
        /// </summary>
        /// <value>The timeout as a value in milliseconds or 0 to disable checking for timeouts.</value>
        public int Timeout
        {
            get;
            set;
        }
        
        /// <summary>
        /// Generates a random string of the desired length.
        /// </summary>
        /// <param name="length">The length of the string to generate.</param>
        /// <returns>The random string.</returns>
        protected string GenerateRandomText(int length)
        {
            // 62 characters; each position is picked independently, so characters can repeat.
            var chars = "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            var builder = new System.Text.StringBuilder();
            var random = new Random();
            // A length of zero or less gives an empty string.
            for (int i = 0; i < length; i++)
            {
                builder.Append(chars[random.Next(chars.Length)]);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Generates a series of increasingly larger subdomains for account configuration.
        /// </summary>
        /// <param name="domain">The domain for which to generate subdomains.</param>
        /// <returns>An enumerable sequence of unique subdomains.</returns>
        public IEnumerable<string> GenerateUpperDomains(string domain)
        {
            // Runs lazily, so a null domain fails only once enumeration starts.
            while (true)
            {
                // Ordinal search, so culture settings cannot change where the first dot is found.
                int dotPos = domain.IndexOf(".", StringComparison.Ordinal);

                // "mail.example.com" yields "mail.example.com" and "example.com" but not "com". A
                // name without a dot yields nothing, and a trailing dot ends the walk at the label
                // before it.
                if (dotPos < 0 || dotPos == domain.Length - 1) break;

                yield return domain;

                // Drops the leftmost label and its dot.
                domain = domain.Substring(dotPos + 1);
            }
        }

        /// <summary>
        /// Resolves a DNS host name to the mail exchange (MX) record with the lowest priority.
        /// </summary>
        /// <param name="host">The host to resolve.</param>
        /// <returns>A host name, or <c>null</c> if no mail exchange record exists.</returns>
        public static string GetBestMxRecord(string host)
        {
            DnsResponse response;

            try
            {
                // DNS failures and unsupported requests both give null, the same as a name with no
                // MX records.
                response = new DnsAgent(host).GetResponse(DnsRecordType.MX);
            }
            catch (DnsException)
            {
                return null;
            }
            catch (NotSupportedException)
            {
                return null;
            }

            // Nullable because MXRecord is a value type; null means no record seen yet.
            MXRecord? best = null;

            foreach (var record in response.MXRecords)
            {
                // Lower preference marks the more preferred exchange. The comparison is strict, so
                // among equal preferences the first record listed wins.
                if (!best.HasValue || best.Value.Preference > record.Preference)
                {
                    best = record;
                }
            }

            return best.HasValue ? best.Value.Exchange : null;
        }
    }

    /// <summary>
    /// Provides functionality for asynchronously testing account configuration errors.
    /// </summary>
    /// <typeparam name="TConfiguration">The configuration type this object supports.</typeparam>
    public abstract class ConfigurationTester<TConfiguration> : ConfigurationTesterBase,
                                                                IConfigurationTester
                                                                where TConfiguration : class, IAccountConfiguration
    {
        /// <summary>
        /// Generates the available candidates for a given password, additional servers and 
        /// usernames for account configuration discovery. Additional servers and usernames
        /// are given priority over automatically generated servers and usernames.
        /// </summary>
        /// <param name="password">The password for which to generate candidates.</param>
        /// <param name="additionalServers">An enumerable sequence of additional servers to configure.</param>
        /// <param name="usernames">An enumerable sequence of additional usernames to configure.</param>
        /// <param name="original">An original configuration provided.</param>
        /// <returns>A list of all configuration candidates.</returns>
        public abstract IList<ConfigurationCandidate<TConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalServers, IEnumerable<string> usernames, bool includeAnonymous, TConfiguration original);

        /// <summary>
        /// Composes a configuration URI from the given configuration object.
        /// </summary>
        /// <param name="configuration">The configuration to evaluate.</param>
        /// <returns>The configuration URI, in a <c>mailprotocol://[username[:password]@]host:port</c> notation.</returns>
        public abstract string ComposeConfigurationURI(TConfiguration configuration);

        /// <inheritdoc />
        public ConfigurationTestResult TestConfiguration(IAccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress> progress)
        {
            // A configuration of another type makes the cast throw InvalidCastException; null
            // passes through.
            return TestConfiguration((TConfiguration)configuration, token, progress);
        }

        /// <inheritdoc />
        public abstract ConfigurationTestResult TestConfiguration(TConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress> progress);

        /// <inheritdoc />
        public IList<ConfigurationCandidate<IAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalServers, IEnumerable<string> usernames, bool includeAnonymous, IAccountConfiguration original)
        {
            // Same cast rule as TestConfiguration: another configuration type throws, null passes
            // through.
            var results = GenerateCandidates(password, additionalServers, usernames, includeAnonymous, (TConfiguration)original);

            var list = new List<ConfigurationCandidate<IAccountConfiguration>>(results.Count);
            foreach (var item in results)
            {
                // Only the configuration and its priority carry over, in the same order.
                list.Add(new ConfigurationCandidate<IAccountConfiguration>(item.Configuration, item.Priority));
            }

            return list;
        }

        /// <summary>
        /// Implements a subdomain candidate generation.
        /// </summary>
        /// <param name="domains">An enumerable sequence of domain names.</param>
        /// <returns>The subdomain name candidates.</returns>
        public IEnumerable<string> SubdomainsCandidates(IEnumerable<string> domains)
        {
            // Used as a set; values are ignored. Keys compare ordinally and case-sensitively, so
            // names differing only in case both pass.
            var used = new Dictionary<string, object>();

            foreach (var domain in domains)
            {
                // All templates run for one domain before the next domain starts, so candidates
                // follow domain order first.
                foreach (var template in SubdomainsTemplates())
                {
                    var result = string.Format(template, domain);

                    // A repeat keeps its first position and is not yielded again.
                    if (used.ContainsKey(result)) continue;

                    used[result] = null;

                    yield return result;
                }
            }
        }

        /// <summary>
        /// Provides a base URI for subdomain generation.
        /// </summary>
        /// <returns>An enumeration of subdomain format strings.</returns>
        protected virtual IEnumerable<string> SubdomainsTemplates()
        {
            // The default template is the domain itself; overrides may add patterns with {0} where
            // the domain goes.
            yield return "{0}";
        }

        /// <inheritdoc />
        public string ComposeConfigurationURI(IAccountConfiguration configuration)
        {
            return ComposeConfigurationURI((TConfiguration)configuration);
        }

        /// <inheritdoc />
        public string GetConfigurationHost(IAccountConfiguration configuration)
        {
            return GetConfigurationHost((TConfiguration)configuration);
        }

        /// <inheritdoc />
        public int GetConfigurationPort(IAccountConfiguration configuration)
        {
            return GetConfigurationPort((TConfiguration)configuration);
        }

        /// <inheritdoc />
        public abstract string Protocol { get; }

        /// <inheritdoc />
        public abstract string GetConfigurationHost(TConfiguration configuration);

        /// <inheritdoc />
        public abstract int GetConfigurationPort(TConfiguration configuration);
    }
}
