/*
 * Declares what a protocol-specific tester provides for account discovery: generating candidate
 * configurations, testing one asynchronously with cancellation and a progress callback, and
 * reading or applying host, port and URI details.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;

namespace RenriVel.Protocols.Discovery
{
	public interface IConfigurationTester
	{
		Task<ConfigurationTestResult> TestConfigurationAsync(IAccountConfiguration configuration,
			CancellationToken token, Action<ConfigurationTestProgress> progress);

		string GetConfigurationHost(IAccountConfiguration configuration);
		int GetConfigurationPort(IAccountConfiguration configuration);
		string ComposeConfigurationURI(IAccountConfiguration configuration);

		string Protocol { get; }

		/// <summary>
		/// Returns a task for a mutable list of candidates, taking the password as a
		/// Secret&lt;char&gt; rather than a plain string.
		/// </summary>
		Task<IList<ConfigurationCandidate<IBindableAccountConfiguration>>> GenerateCandidatesAsync(Secret<char> password, IEnumerable<string> additionalServers,
			IReadOnlyCollection<string> usernames, bool includeAnonymous, IAccountConfiguration original);

		IEnumerable<string> SubdomainsCandidates(IEnumerable<string> domains);
		IEnumerable<string> GenerateUpperDomains(string domain);
		IAccountConfiguration GetTestConfiguration(IBindingAccountConfiguration bindingConfiguration, IAccountConfiguration configuration);

		void ApplyTestConfiguration(IBindingAccountConfiguration bindingConfiguration, IAccountConfiguration sourceConfiguration, IAccountConfiguration targetConfiguration);

		/// <summary>
		/// Both readable and writable, unlike Protocol, and the interface does not fix its unit.
		/// </summary>
		int Timeout { get; set; }
	}
}
