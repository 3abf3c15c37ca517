/*
 * Provides the shared scaffolding for testing and discovering account configurations by protocol.
 * ConfigurationTester<TConfiguration> adapts the untyped IAccountConfiguration calls to its
 * strongly typed abstract members by casting, and converts the typed candidate lists it gets back
 * into IBindableAccountConfiguration candidates. ConfigurationTesterBase supplies helpers for
 * random text, parent-domain enumeration and picking the lowest-preference MX host.
 * ConfigurationTesterFactory chooses a concrete tester from a configuration's protocol name and
 * runtime type. ConfigurationCandidate sorts higher priorities first, while
 * ConfigurationTestProgress and ConfigurationTestResult carry a test's state back through the
 * progress callback and the returned task.
 */
#nullable enable annotations
#nullable disable warnings

// Ignore Spelling: Pop Imap pop imap smtp

using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using netlib.Dns;
using netlib.Dns.Records;



namespace RenriVel.Protocols.Discovery
{
    /// <summary>
    /// The primary constructor parameters are copied into get-only properties, so a candidate
    /// cannot change after it is created.
    /// </summary>
    public class ConfigurationCandidate<TConfiguration>( TConfiguration configuration , int priority )
        : IComparable<ConfigurationCandidate<TConfiguration>>
        where TConfiguration : IAccountConfiguration
    {
        //===============================================================================================================================================
        #region Methods
        //===============================================================================================================================================

        public override string ToString ( )
        {
            return Configuration.AccountName;
        }

        /// <summary>
        /// Returning -1 for null places an existing candidate before a null entry when sorting.
        /// </summary>
        public int CompareTo ( ConfigurationCandidate<TConfiguration>? other )
        {
            if ( other == null ) return -1;

            // The operands are reversed so that a higher Priority sorts first: if this Priority is
            // 10 and the other's is 3, the result is 3 − 10 = −7, and this candidate comes first
            // in List.Sort.
            return other.Priority - Priority;
        }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties
        //===============================================================================================================================================

        public int Priority { get; } = priority;

        public TConfiguration Configuration { get; } = configuration;

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }
}

namespace RenriVel.Commands
{
}

namespace RenriVel.Protocols.Discovery
{
    /// <summary>
    /// Concrete testers implement only the typed abstract members; the untyped overloads below cast
    /// and forward to them. This is how IConfigurationTester callers that hold a plain
    /// IAccountConfiguration reach protocol-specific code.
    /// </summary>
    public abstract class ConfigurationTester<TConfiguration>
        : ConfigurationTesterBase
        , IConfigurationTester
        where TConfiguration : class , IBindableAccountConfiguration
    {
        //===============================================================================================================================================
        #region Methods
        //===============================================================================================================================================

        public abstract Task<ConfigurationTestResult> TestConfiguration ( TConfiguration configuration , CancellationToken token , Action<ConfigurationTestProgress> progress );

        public  async Task<ConfigurationTestResult> TestConfigurationAsync ( IAccountConfiguration configuration , CancellationToken token , Action<ConfigurationTestProgress> progress )
        {
            // Callers must pass a TConfiguration; any other configuration type makes the explicit
            // cast throw InvalidCastException before the test starts, while null is passed through
            // the cast unchanged.
            return await TestConfiguration ( ( TConfiguration ) configuration , token , progress );
        }

        /// <summary>
        /// Untyped entry point. It casts original the same way as TestConfigurationAsync, awaits
        /// the typed override, and returns a new list in the same order.
        /// </summary>
        public async Task<IList<ConfigurationCandidate<IBindableAccountConfiguration>>> GenerateCandidatesAsync ( Secret<char> password , IEnumerable<string> additionalServers , IReadOnlyCollection<string> usernames , bool includeAnonymous , IAccountConfiguration original )
        {
            var candidates = await GenerateCandidatesAsync ( password , additionalServers , usernames , includeAnonymous , ( TConfiguration ) original );

            // The capacity is set to the typed list's count, since every candidate is copied
            // across one for one.
            var result = new List<ConfigurationCandidate<IBindableAccountConfiguration>> ( candidates.Count );
            foreach ( var candidate in candidates )
            {
                // Each candidate needs a new wrapper because ConfigurationCandidate is a class and
                // cannot be converted covariantly; the configuration reference and the priority
                // carry over unchanged.
                result.Add ( new ConfigurationCandidate<IBindableAccountConfiguration> ( candidate.Configuration , candidate.Priority ) );
            }
            return result;
        }

        public abstract Task<IList<ConfigurationCandidate<TConfiguration>>> GenerateCandidatesAsync ( Secret<char> password , IEnumerable<string> additionalServers , IReadOnlyCollection<string> usernames , bool includeAnonymous , TConfiguration original );

        /// <summary>
        /// Lazily forms every domain × template combination, with domains in the outer loop, and
        /// yields each resulting string only the first time it appears. For example, with templates
        /// "imap.{0}" and "{0}" and domains ["a.com", "a.com"], it yields "imap.a.com" and "a.com"
        /// once each.
        /// </summary>
        public IEnumerable<string> SubdomainsCandidates ( IEnumerable<string> domains )
        {
            // The dictionary is used only as a set: its values are always null, and its keys use
            // default case-sensitive string equality, so "A.com" and "a.com" are both yielded.
            var used = new Dictionary<string , object?> ();

            // SubdomainsTemplates is called again for each domain, so an override runs once per
            // domain, and any template that string.Format rejects throws FormatException as the
            // sequence is enumerated.
            foreach ( var templateString in domains.SelectMany ( domain => SubdomainsTemplates ( ).Select ( pf => string.Format ( pf , domain ) ) ) )
            {
                if ( !used.ContainsKey ( templateString ) )
                {
                    used[ templateString ] = null;
                    yield return templateString;
                }
            }
        }

        /// <summary>
        /// By default the domain itself is the only candidate. Overrides return format strings in
        /// which {0} is replaced by the domain.
        /// </summary>
        protected virtual IEnumerable<string> SubdomainsTemplates ( )
        {
            yield return "{0}";
        }

        public abstract string ComposeConfigurationURI ( TConfiguration configuration );

        /// <summary>
        /// This and the two untyped overloads below follow the same pattern: cast to
        /// TConfiguration, which throws on a mismatched type, and call the abstract typed member.
        /// </summary>
        public string ComposeConfigurationURI ( IAccountConfiguration configuration )
        {
            return ComposeConfigurationURI ( ( TConfiguration ) configuration );
        }

        public abstract string GetConfigurationHost ( TConfiguration configuration );

        public string GetConfigurationHost ( IAccountConfiguration configuration )
        {
            return GetConfigurationHost ( ( TConfiguration ) configuration );
        }

        public abstract int GetConfigurationPort ( TConfiguration configuration );

        public int GetConfigurationPort ( IAccountConfiguration configuration )
        {
            return GetConfigurationPort ( ( TConfiguration ) configuration );
        }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties and Abstract Members - Public
        //===============================================================================================================================================

        public abstract string Protocol { get; }

        public abstract IAccountConfiguration GetTestConfiguration ( IBindingAccountConfiguration bindingConfiguration , IAccountConfiguration configuration );

        public abstract void ApplyTestConfiguration ( IBindingAccountConfiguration bindingConfiguration , IAccountConfiguration sourceConfiguration , IAccountConfiguration targetConfiguration );

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }

    /// <summary>
    /// Protocol-independent helpers and the Timeout setting shared by every tester.
    /// </summary>
    public abstract class ConfigurationTesterBase
    {
        //===============================================================================================================================================
        #region Methods
        //===============================================================================================================================================

        protected string GenerateRandomText ( int length )
        {
            // 62 letters and digits; each output character is an independent pick from this set.
            const string chars = "abcdefghijklmnopqrstuvwxyz0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            var sb = new System.Text.StringBuilder();
            var r = new Random();
            // A length of zero or less skips the loop and returns an empty string.
            for ( int i = 0 ; i < length ; i++ )
            {
                sb.Append ( chars[ r.Next ( chars.Length ) ] );
            }

            return sb.ToString();
        }

        /// <summary>
        /// Lazily yields the domain and then each suffix left after removing its leading label,
        /// stopping once no dot remains or the only remaining dot is the last character.
        /// "mail.example.org" yields "mail.example.org" and "example.org", but never "org";
        /// "example.org." yields "example.org." and stops at "org."; a name without a dot yields
        /// nothing.
        /// </summary>
        public IEnumerable<string> GenerateUpperDomains ( string domain )
        {
            for ( int index ; ( index = domain.IndexOf ( ".", StringComparison.Ordinal ) ) >= 0 && index != domain.Length - 1 ; )
            {
                yield return domain;
                domain = domain[ ( index + 1 ).. ];
            }
        }

        /// <summary>
        /// Returns the Exchange host of the MX record with the lowest Preference value, or null
        /// when the lookup returns null or no records.
        /// </summary>
        public static async Task<string?> GetBestMxRecordAsync ( string host , CancellationToken cancellationToken )
        {
            // A new DNS service is created on every call; nothing is cached between lookups.
            var dnsService = DnsServiceFactory.Create();

            var records = await dnsService.TryGetMxRecordsAsync ( host , cancellationToken ).ConfigureAwait ( false );
            if ( records == null ) return null;

            MXRecord? best = null;
            foreach ( var mxRecord in records )
            {
                // The strict comparison keeps the first of several equal preferences: for
                // preferences 20, 10 and 10 in that order, the first record with 10 wins.
                if ( best == null || best.Value.Preference > mxRecord.Preference )
                {
                    best = mxRecord;
                }
            }

            // best is still null only when the record sequence was empty.
            if ( best != null )
            {
                return best.Value.Exchange;
            }

            return null;
        }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties - Public
        //===============================================================================================================================================

        public int Timeout { get; set; }

        protected ConfigurationTesterBase ()
        {
            // Timeout starts at 0. Nothing in this class reads it, so its meaning is up to derived
            // testers and their callers.
            Timeout = 0;
        }
        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }
}

namespace RenriVel.Protocols.Discovery
{
    public static class ConfigurationTesterFactory
    {
        //===============================================================================================================================================
        #region Methods
        //===============================================================================================================================================

        public static IConfigurationTester? GetConfigurationTester ( IAccountConfiguration configuration , MailAddress address , String applicationName , string applicationVersion , IInteractionController interactionController )
        {
            // The protocol-name check runs before any type test, so a CardDAV configuration gets
            // no tester even if its runtime type matches one below; the comparison is
            // case-sensitive.
            if ( configuration.ProtocolName == "CardDAV" )
                return null;

            if ( configuration is ImapAccountConfiguration )
            {
                // Only the IMAP tester is also given the application name and version.
                return new ImapConfigurationTester ( address , applicationName , applicationVersion , interactionController );
            }

            if ( configuration is SmtpAccountConfiguration )
            {
                return new SmtpConfigurationTester ( address , interactionController );
            }

            if ( configuration is Pop3AccountConfiguration )
            {
                return new Pop3ConfigurationTester ( address , interactionController );
            }

            if ( configuration is CalDavAccountConfiguration )
            {
                // This branch does not consult TestCalDavConfiguration, so a CalDAV tester is
                // returned even when IsTestableConfiguration reports false for the same
                // configuration.
                return new CalDavConfigurationTester ( address , interactionController );
            }

            // Any other configuration type gets no tester, and callers must handle null.
            return null;
        }

        /// <summary>
        /// Uses the same protocol-name and type checks as GetConfigurationTester, except that
        /// CalDAV is testable only when the static flag is set.
        /// </summary>
        public static bool IsTestableConfiguration ( IAccountConfiguration configuration )
        {
            if ( configuration.ProtocolName == "CardDAV" )
                return false;

            if ( configuration is ImapAccountConfiguration or SmtpAccountConfiguration or Pop3AccountConfiguration )
                return true;

            // The flag is a static property and defaults to false, so CalDAV stays untestable
            // until some code sets it, and the setting applies to every caller in the process.
            if ( configuration is CalDavAccountConfiguration )
                return TestCalDavConfiguration;

            return false;
        }
        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties - Public
        //===============================================================================================================================================

        public static bool TestCalDavConfiguration { get; set; }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }
}

namespace RenriVel.Protocols.Discovery
{
    /// <summary>
    /// Passed to the progress callback. Its values are fixed by the constructor through private
    /// setters, and percent is stored without any range check.
    /// </summary>
    public class ConfigurationTestProgress
    {
        public ConfigurationTestProgress ( int percent , TestingState testingState , IAccountConfiguration configuration )
        {
            Percent = percent;
            State = testingState;
            Configuration = configuration;
        }

        /// <summary>
        /// Gets current configuration.
        /// </summary>
        public IAccountConfiguration Configuration { get; private set; }

        /// <summary>
        /// Gets the current progress.
        /// </summary>
        public int Percent { get; private set; }

        /// <summary>
        /// Gets the current testing state.
        /// </summary>
        public TestingState State { get; private set; }
    }
}

namespace RenriVel.Protocols.Discovery
{
    /// <summary>
    /// Returned from a test. The single-argument constructor leaves Exception null, so a null
    /// Exception does not by itself mean the test succeeded; check Code.
    /// </summary>
    public class ConfigurationTestResult
    {
        //===============================================================================================================================================
        #region Constructors
        //===============================================================================================================================================

        public ConfigurationTestResult ( ConfigurationTestResultCode code)
        {
            Code = code;
        }

        //-------------------------------------------------------------------------------------------

        public ConfigurationTestResult ( ConfigurationTestResultCode code , Exception? exception )
        {
            Code = code;
            Exception = exception;
        }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
        #region Properties - Public
        //===============================================================================================================================================

        /// <summary>
        /// Gets configuration testing result code.
        /// </summary>
        public ConfigurationTestResultCode Code { get; private set; }

        /// <summary>
        /// Gets the exception, which might have occured during the test. Can be null.
        /// </summary>
        public Exception? Exception { get; private set; }

        //---------------------------------------------------------------------------------------------------------------------------------------------
        #endregion //===========================================================================================================================
        //===============================================================================================================================================
    }
}
