/*
 * Recognizes the provider of a mail address from an XML provider list and builds the account from
 * the protocol settings listed for it. TryCreateAccountAsync loads the list, picks a provider with
 * FindMatchingProviderFromEmailAsync and creates the configuration. It stamps the provider name on
 * it and, when the request carries a password, tests the IMAP part before returning. CreateAccount
 * builds for an already chosen provider without testing. Subclasses supply the list and the
 * tracking-pixel stream, and may use the protected helpers to deserialize.
 */
using RenriVel.Mail;
using RenriVel.Protocols.Discovery;
using RenriVel.Resources.Accounts;
using RenriVel.Security;
using RenriVel.Utils;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover
{
	public abstract class XmlProviderServices : XmlProvider
	{
		public const string ServiceProvidersNamespace = "http://zaltavik.com/ns/autodiscover/2009";

		[XmlRoot(ElementName = "Services", Namespace = ServiceProvidersNamespace)]
		public class ServiceProvidersXml
		{
			[XmlElement]
			public ProviderXml[] Provider;
		}

		[XmlRoot(ElementName = "Provider", Namespace = ServiceProvidersNamespace)]
		public class ProviderXml
		{
			public string Id;
			public string Name;
			public string Web;
			public string WebRegister;
			public string Company;
			public string WebCompany;
			public string Group;

			[XmlElement]
			public MatchXml Match;

			[XmlElement]
			public NotesXml Notes;

			[XmlElement]
			public string AutodiscoverIncorrectCredentialsHintURL;

			[XmlElement]
			public DisplayXml Display;

			[XmlElement]
			public BrandXml Brand;

			[XmlElement]
			public ProviderAccountXml Account;

			/// <summary>
			/// The note in the UI language, else the English one, else the first; null when there is none.
			/// </summary>
			public string LocalizedNote()
			{
				var notes = Notes?.Note;
				if (notes == null || notes.Length == 0)
					return null;
				// Language codes compare case-insensitively, so a note with lang DE serves a
				// German UI; the Text returned can itself be null.
				string lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return (Array.Find(notes, n => string.Equals(n.Lang, lang, StringComparison.OrdinalIgnoreCase))
					?? Array.Find(notes, n => string.Equals(n.Lang, "en", StringComparison.OrdinalIgnoreCase))
					?? notes[0]).Text;
			}
		}

		[XmlRoot(ElementName = "Match", Namespace = ServiceProvidersNamespace)]
		public class MatchXml
        {
            [XmlElement("Domain")]
            public string[] Domain;
            [XmlElement("DNS")]
            public string[] DNS;
		}

		[XmlRoot(ElementName = "Display", Namespace = ServiceProvidersNamespace)]
		public class DisplayXml
		{
			[XmlElement("Yes")]
			public string[] Yes;
			[XmlElement("No")]
			public string[] No;
			[XmlElement("Type")]
			public string[] Type;
		}

		[XmlRoot(ElementName = "Brand", Namespace = ServiceProvidersNamespace)]
		public class BrandXml
		{
			[XmlElement("Yes")]
			public string[] Yes;
			[XmlElement("No")]
			public string[] No;
		}

		[XmlRoot(ElementName = "Notes", Namespace = ServiceProvidersNamespace)]
		public class NotesXml
		{
			[XmlElement("Note")]
			public NoteXml[] Note;
		}

		[XmlRoot(ElementName = "Note", Namespace = ServiceProvidersNamespace)]
		public class NoteXml
		{
			[XmlAttribute("lang")]
			public string Lang;
			[XmlText]
			public string Text;
		}

		[XmlRoot(ElementName = "Account", Namespace = ServiceProvidersNamespace)]
		public class ProviderAccountXml
		{
			/// <summary>
			/// Protocol elements use the Outlook response namespace, so they deserialize into the
			/// same ProtocolXml that TryCreateAccount takes from Autodiscover responses.
			/// </summary>
			[XmlElement("Protocol", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
			public ProtocolXml[] Protocol;
		}

		public abstract ServiceProvidersXml GetServiceProviders(string overridenFile = null);
		protected abstract Stream GetTrackingPixelProvidersStream(string overridenFile = null);

		protected XmlProviderServices(CreateCalDavConfiguration createCalDavConfiguration, CreateJabberAccountConfiguration createJabberAccountConfiguration) : base(createCalDavConfiguration, createJabberAccountConfiguration)
		{
		}

		public override string Name => AutoDiscover_base.KnownServices;

		/// <summary>
		/// Case-insensitive match where * acts as a wildcard only as the first or last character:
		/// *x* means contains, *x means ends with, x* means starts with, and anything else must be
		/// equal. For example, *.mail.example.net matches MX1.Mail.Example.NET, while a * in the
		/// middle is taken literally.
		/// </summary>
		private static bool Match(string text, string pattern)
		{
			var startsWithWildcard = pattern.StartsWith("*", StringComparison.Ordinal);
			var endsWithWildcard = pattern.EndsWith("*", StringComparison.Ordinal);

			if (startsWithWildcard && endsWithWildcard)
				return text.IndexOf(pattern.Substring(1, pattern.Length - 2), StringComparison.OrdinalIgnoreCase) >= 0;
			
			if (startsWithWildcard)
				return text.EndsWith(pattern.Substring(1), StringComparison.OrdinalIgnoreCase);
			
			if (endsWithWildcard)
				return text.StartsWith(pattern.Substring(0, pattern.Length - 1), StringComparison.OrdinalIgnoreCase);

			return text.Equals(pattern, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Returns NotFound when the list is missing, no provider matches or the match lists no
		/// protocols. Both progress messages go out before any lookup, and progress may be null
		/// here.
		/// </summary>
		public override async Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress,
			IInteractionController interactionController, CancellationToken token)
		{
            string note;

            var serviceProviders = GetServiceProviders();
			if (serviceProviders == null) return AutoDiscoverResult.NotFound;

			progress?.Invoke(new AutoDiscoverProgress(this, AutoDiscover_base.ObtainingMXRecords, AutoDiscover_base.ObtainingMXRecords));
			progress?.Invoke(new AutoDiscoverProgress(this, AutoDiscover_base.SearchingDatabase, AutoDiscover_base.SearchingDatabase));

			var providerFound = await FindMatchingProviderFromEmailAsync(request.MailAddress);

			if (providerFound != null)
			{
				// The password is the one the credentials give for a Basic request to about:blank;
				// without credentials Sensitive.From receives null.
				var credentialPassword = Sensitive.From(request.Credentials?.GetCredential(new Uri("about:blank"), "Basic").Password);

				var providerName = providerFound.Id ?? providerFound.Name;
				// A clear password passes only when OAuthHelperBase can create a helper for the
				// provider's Id, or for its Name when Id is null. Otherwise the result is
				// Unauthorized with the provider's incorrect-credentials hint URL.
				if (Sensitive.IsClear(credentialPassword) && (string.IsNullOrWhiteSpace(providerName) || !OAuthHelperBase.CanCreate(providerName)))
				{
					return AutoDiscoverResult.CreateUnauthorized(null, providerFound.AutodiscoverIncorrectCredentialsHintURL, null, null);
				}

				if (providerFound.Account?.Protocol != null)
				{
					// Always built with AuthenticationSource.Stored, whatever credentials the
					// request holds.
					AutoDiscoverResult result = TryCreateAccount(null, providerFound.Account.Protocol, request.MailAddress, AuthenticationSource.Stored, true, interactionController);
					var mailAccountConfiguration = result.Identity as RenriVel.Accounts.Mail.MailAccountConfiguration;
					if (mailAccountConfiguration != null)
					{
						mailAccountConfiguration.ProviderName = providerFound.Id ?? providerFound.Name ?? string.Empty;
					}
					// The IMAP configuration to test is the identity itself, or else the first
					// IMAP entry among the mail configuration's AccountConfigurations. Every IMAP
					// entry gets the provider name, but only the first is tested.
					var imapAccountConfiguration = result.Identity as RenriVel.Protocols.Imap.ImapAccountConfiguration;
					if (imapAccountConfiguration == null && mailAccountConfiguration != null)
					{
						foreach (var item in mailAccountConfiguration.AccountConfigurations)
						{
							if (item is RenriVel.Protocols.Imap.ImapAccountConfiguration imap)
							{
								if (imapAccountConfiguration == null) imapAccountConfiguration = imap;
								imap.ProviderName = mailAccountConfiguration.ProviderName;
							}
						}
					} else if (imapAccountConfiguration != null && mailAccountConfiguration != null)
					{
						imapAccountConfiguration.ProviderName = mailAccountConfiguration.ProviderName;
					}

					// Testing needs both a successful build and a password that is not clear;
					// otherwise the code goes straight to the note handling.
					if (result.Status == AutoDiscoverStatus.OK && !Sensitive.IsClear(credentialPassword))
					{
						if (imapAccountConfiguration != null)
						{
							if (Protocols.Discovery.ConfigurationTesterFactory.IsTestableConfiguration(imapAccountConfiguration))
							{
								// The password is set on the clone only, not on the configuration
								// held by the returned identity. interactionController is
								// dereferenced here, so it must not be null on this path.
								var configurationWithPassword = imapAccountConfiguration.Clone();
								configurationWithPassword.Credentials = configurationWithPassword.Credentials.SetPassword(credentialPassword);
								var tester = Protocols.Discovery.ConfigurationTesterFactory.GetConfigurationTester(configurationWithPassword, mailAccountConfiguration?.EmailAddress ?? MailAddress.Invalid, interactionController.ApplicationName, "9.0.1763.0", interactionController);
								tester.Timeout = 8000; //8 seconds
								var testResult = await tester.TestConfigurationAsync(configurationWithPassword, token, _ => { });
								// Only cancellation, untestable or unsupported settings and
								// rejected credentials end the method early; any other test code
								// falls through to the built result.
								switch (testResult.Code)
								{
									case Protocols.Discovery.ConfigurationTestResultCode.Cancelled:
										return AutoDiscoverResult.UserAborted;
									case Protocols.Discovery.ConfigurationTestResultCode.IsNotTestable:
									case Protocols.Discovery.ConfigurationTestResultCode.NotSupported:
										return AutoDiscoverResult.NotFound;
									case Protocols.Discovery.ConfigurationTestResultCode.InvalidCredentials:
										return AutoDiscoverResult.CreateUnauthorized(null, providerFound.AutodiscoverIncorrectCredentialsHintURL, null, null);
								}
							}
						}
					}

					// A localized note is attached by wrapping the same identity in a new success
					// result. With no note, no identity or a non-OK status, the built result is
					// returned unchanged.
					if (result.Status == AutoDiscoverStatus.OK && (note = providerFound.LocalizedNote()) != null && result.Identity != null)
					{
						return AutoDiscoverResult.CreateSuccess(result.Identity, note, null);
					}
					else
					{
						return result;
					}
				}
			}

			return AutoDiscoverResult.NotFound;
		}

		/// <summary>
		/// Builds the account for a provider the caller already chose, with no DNS lookup or
		/// connection test. note is set first and reset to null whenever null is returned, so a
		/// note only comes with a configuration.
		/// </summary>
		public IAccountConfiguration CreateAccount(MailAddress email, ProviderXml providerXml, IInteractionController interactionController, out string note)
		{
			note = providerXml.LocalizedNote();

			if (providerXml.Account?.Protocol != null)
			{
				var result = TryCreateAccount(null, providerXml.Account.Protocol, email, AuthenticationSource.Stored, true, interactionController);
				if (result.Status == AutoDiscoverStatus.OK)
				{
					if (result.Identity is RenriVel.Accounts.Mail.MailAccountConfiguration mailAccountConfiguration)
					{
						mailAccountConfiguration.ProviderName = providerXml.Id ?? providerXml.Name ?? string.Empty;
					}

					return result.Identity;
				}
			}

			note = null;
			return null;
		}

		/// <summary>
		/// Providers are checked in list order, and the first with any hit wins. For each one, its
		/// DNS patterns are tried against the host from GetPreferredMxRecordAsync, then its domains
		/// are compared exactly and case-insensitively with the address host. So an earlier
		/// provider matching only by domain beats a later one matching by MX host.
		/// </summary>
		public async Task<ProviderXml> FindMatchingProviderFromEmailAsync(MailAddress email)
		{
			// The list is loaded again here rather than passed in; a null Provider array means no
			// match.
			var serviceProviders = GetServiceProviders();
			if (serviceProviders.Provider == null) return null;

			var domain = email.Host;
			var mxHost = await GetPreferredMxRecordAsync(email.Host);

			foreach (var provider in serviceProviders.Provider)
			{
				if (provider.Match != null)
				{
					// DNS matching (preferred)
					if (mxHost != null && provider.Match.DNS != null)
					{
						foreach (var dnsName in provider.Match.DNS)
						{
							if (Match(mxHost, dnsName))
							{
								return provider;
							}
						}
					}

					// E-mail matching (fallback)
					if (provider.Match.Domain != null)
					{
						foreach (var domainName in provider.Match.Domain)
						{
							if (domain.Equals(domainName, StringComparison.InvariantCultureIgnoreCase))
							{
								return provider;
							}
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Builds a new empty list on every read, so changes to one returned object never reach
		/// another.
		/// </summary>
		public static ServiceProvidersXml EmptyProviderXml => new ServiceProvidersXml { Provider = Array.Empty<ProviderXml>() };

		protected static ServiceProvidersXml GetServiceProviders(Stream stream)
		{
			// The StreamReader disposes the given stream when the method returns.
			using var reader = new StreamReader(stream);
			return GetServiceProviders(reader);
		}

		/// <summary>
		/// Malformed XML, or a document the serializer cannot map, gives null instead of an
		/// exception; XmlSerializer reports most read errors as InvalidOperationException.
		/// </summary>
		protected static ServiceProvidersXml GetServiceProviders(TextReader reader)
		{
			try
			{
				var serializer = new XmlSerializer(typeof(ServiceProvidersXml));
				return serializer.Deserialize(reader) as ServiceProvidersXml;
			}
			catch (XmlException) { }
			catch (InvalidOperationException) { }
			return null;
		}

		/// <summary>
		/// A null stream leaves the tracking-pixel providers as they were; otherwise the stream is
		/// disposed after the refresh.
		/// </summary>
		public void RefreshTrackingPixelProviders(string overridenFile = null)
		{
			using var stream = GetTrackingPixelProvidersStream(overridenFile);
			if (stream != null) TrackingPixelProviders.RefreshProviders(stream);
		}
	}
}
