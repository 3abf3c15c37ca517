namespace RenriVel.Accounts.Test
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Interface for all accounts configuration testers
    /// </summary>
    public interface IConfigurationTester
    {
        /// <summary>
        /// Test supplied configuration and return ConfigurationTestResult object that describes result
        /// </summary>
        /// <param name="configuration">Configuration to test</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="progress">Testing progress listener</param>
        /// <returns>Result of the test</returns>
        ConfigurationTestResult TestConfiguration(IAccountConfiguration configuration, CancellationToken token, Action<ConfigurationTestProgress> progress);
        /// <summary>
        /// Get host name of supplied configuration
        /// </summary>
        /// <param name="configuration">Configuration object</param>
        /// <returns>Host name</returns>
        string GetConfigurationHost(IAccountConfiguration configuration);
        /// <summary>
        /// Get port number of supplied configuration
        /// </summary>
        /// <param name="configuration">Configuration object</param>
        /// <returns>Port number</returns>
        int GetConfigurationPort(IAccountConfiguration configuration);
        /// <summary>
        /// Compose testable URI from supplied configuration
        /// </summary>
        /// <param name="configuration">Configuration object</param>
        /// <returns>Composed URI</returns>
        string ComposeConfigurationURI(IAccountConfiguration configuration);
        /// <summary>
        /// Get protocol that tester can test
        /// </summary>
        string Protocol { get; }
        /// <summary>
        /// Generates list candidates for configurations
        /// </summary>
        /// <param name="password">Password</param>
        /// <param name="additionalServers">Additional server names</param>
        /// <param name="usernames">Usernames</param>
        /// <param name="includeAnonymous">Include anonymous or not</param>
        /// <param name="original">Original configuration, may be null</param>
        /// <returns>IList of IAccountConfiguration objects</returns>
        IList<ConfigurationCandidate<IAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalServers, IEnumerable<string> usernames, bool includeAnonymous, IAccountConfiguration original);
        /// <summary>
        /// Isolate proposed hosts with given domains
        /// </summary>
        /// <param name="domains"></param>
        /// <returns>Isolated domains</returns>
        IEnumerable<string> SubdomainsCandidates(IEnumerable<string> domains);
        /// <summary>
        /// Isolate higher level domains for given domain
        /// </summary>
        /// <param name="domain">Base domain name</param>
        /// <returns>Domains</returns>
        IEnumerable<string> GenerateUpperDomains(string domain);
        /// <summary>
        /// Timeout in ms
        /// </summary>
        int Timeout { get; set; }
    }
}
