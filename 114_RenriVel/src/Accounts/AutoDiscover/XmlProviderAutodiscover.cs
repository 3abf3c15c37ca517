/*
 * Looks up a mail address's server settings through the Autodiscover XML exchange.
 * TryCreateAccountAsync either registers candidate URLs or re-registers the URL kept in the
 * previous result. Fresh candidates come from abstract custom and SCP lookups, DNS SRV and MX
 * records and fixed host names. UriDiscovery then runs the candidates, and the method returns its
 * best result. Responses become accounts through a handler on UriDiscovery's TryCreateAccount
 * event, and the nested classes give XmlSerializer the shapes of the request and response
 * documents.
 */
using RenriVel.Resources.Accounts;
using netlib.Dns;
using netlib.Dns.Records;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace RenriVel.Accounts.AutoDiscover
{
	public abstract class XmlProviderAutodiscover : XmlProvider
	{
		public const string OutlookRequestNamespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006";
		public const string AutodiscoverResponseNamespace = "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006";

		[XmlRoot(ElementName = "Autodiscover", Namespace = OutlookRequestNamespace)]
		public class AutodiscoverRequestXml
		{
			[XmlElement(IsNullable = false)]
			public RequestXml Request;
		}

		[XmlRoot(ElementName = "Request", Namespace = OutlookRequestNamespace)]
		public class RequestXml
		{
			public string EMailAddress;
			public string AcceptableResponseSchema;
		}

		[XmlRoot(ElementName = "Autodiscover", Namespace = AutodiscoverResponseNamespace)]
		public class AutodiscoverResponseXml
		{
			/// <summary>
			/// Both members map an element named Response, and the serializer tells them apart by
			/// namespace, so settings fill OutlookData and an error document fills ErrorResponse.
			/// </summary>
			[XmlElement(IsNullable = false, ElementName = "Response", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
			public OutlookDataXml OutlookData;

			[XmlElement(IsNullable = false, ElementName = "Response", Namespace = AutodiscoverResponseNamespace)]
			public ErrorResponseXml ErrorResponse;
		}

		[XmlRoot(ElementName = "Response", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
		public class OutlookDataXml
		{
			public UserXml User;
			public AccountXml Account;
		}

        [XmlRoot(ElementName = "User", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
        public class UserXml
        {
            public string DisplayName;
            public string LegacyDN;
            public string DeploymentId;
        }

        [XmlRoot(ElementName = "Account", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
        public class AccountXml
        {
            public string AccountType;
            public string Action;

            public string MicrosoftOnline;
            public string RedirectAddr;
            public string RedirectUrl;

            [XmlElement]
            public XmlProvider.ProtocolXml[] Protocol;

            public string SSL;
            public string AuthPackage;
        }

        [XmlRoot(ElementName = "Response", Namespace = AutodiscoverResponseNamespace)]
        public class ErrorResponseXml
        {
            public ErrorXml Error;
        }

        [XmlRoot(ElementName = "Error", Namespace = AutodiscoverResponseNamespace)]
        public class ErrorXml
        {
            [XmlAttribute]
            public string Time;
            [XmlAttribute]
            public string Id;

            public string ErrorCode;
            public string Message;
            public string DebugData;
        }

		public override string Name => AutoDiscover_base.ServerAutodiscover;

		protected abstract IEnumerable<Uri> GetCustomLocation(string host);
		protected abstract IEnumerable<Uri> GetScpUris(string domainName, string ldapPath, int maxHops);

		protected XmlProviderAutodiscover(CreateCalDavConfiguration createCalDavConfiguration, CreateJabberAccountConfiguration createJabberAccountConfiguration) : base(createCalDavConfiguration, createJabberAccountConfiguration)
		{
		}

		/// <summary>
		/// Returns NotSupported when the response has no Protocol list. Credentials count as SSO
		/// only when they are the very DefaultNetworkCredentials instance, because == on the
		/// interface compares references; anything else counts as Stored.
		/// </summary>
		private AutoDiscoverResult TryCreateAccount(AutodiscoverResponseXml responseXml, RenriVel.Mail.MailAddress email, System.Net.ICredentials credentials, bool isInternal, IInteractionController interactionController)
		{
			if (responseXml.OutlookData?.Account?.Protocol == null) return AutoDiscoverResult.NotSupported;
			return TryCreateAccount(responseXml.OutlookData.User?.DisplayName, responseXml.OutlookData.Account.Protocol, email, credentials == System.Net.CredentialCache.DefaultNetworkCredentials ? AuthenticationSource.SSO : AuthenticationSource.Stored, isInternal, interactionController);
		}

		public override async Task<AutoDiscoverResult> TryCreateAccountAsync(AutoDiscoverRequest request, Action<AutoDiscoverProgress> progress,
			IInteractionController interactionController, CancellationToken token)
		{
			using (var client = new DiscoveryClient(interactionController, request.Credentials))
			{
				var uriDiscovery = new UriDiscovery(client, request.MailAddress, DiscoveryOptions.HandleAll);
				// The handler reports progress, turns the response carried by the event into an
				// account and stores the outcome in ea.Result.
				uriDiscovery.TryCreateAccount += (_, ea) =>
				{
					progress(new AutoDiscoverProgress(this, AutoDiscover_base.CreatingAccount, AutoDiscover_base.CreatingAccount));
					ea.Result = TryCreateAccount(ea.Response, ea.Email, ea.Credentials, ea.IsInternal, interactionController);
				};
				progress(new AutoDiscoverProgress(this, AutoDiscover_base.InitializingSearch, AutoDiscover_base.InitializingSearch));
				if (request.LastResult?.Uri == null)
				{
					uriDiscovery.AddUris(GetCustomLocation(request.MailAddress.Host), true);
					uriDiscovery.AddUris(GetScpUris(request.MailAddress.Host, null, 3), true);
					// AddUris returns a count, so any SRV-derived URI suppresses the MX fallback
					// below.
					var hadSrvUri = uriDiscovery.AddUris(GetSrvUris(request.MailAddress.Host), false) > 0;
					uriDiscovery.TryAddUri(Uri.UriSchemeHttps, request.MailAddress.Host, 443, "/autodiscover/autodiscover.xml", false);
					uriDiscovery.TryAddUri(Uri.UriSchemeHttps, "autodiscover." + request.MailAddress.Host, 443, "/autodiscover/autodiscover.xml", false);
					// String.Equals here is ordinal and case-sensitive, so only the exact
					// lowercase outlook.com and hotmail.com skip the MX lookup.
					if (!hadSrvUri && !String.Equals(request.MailAddress.Host, "outlook.com") && !String.Equals(request.MailAddress.Host, "hotmail.com")) uriDiscovery.AddUris(GetMxUris(request.MailAddress.Host), false);
					// This candidate gets only Handle302Found, instead of the HandleAll options
					// the discovery was created with.
					uriDiscovery.TryAddUri(Uri.UriSchemeHttp, "autodiscover." + request.MailAddress.Host, 80, "/autodiscover/autodiscover.xml", false, DiscoveryOptions.Handle302Found);
				}
				else
				{
					// Equals(object, object) is applied to the stored status, so only a boxed true
					// gives true; null or any other value gives false.
					var isInternal = Equals(request.LastResult.ProviderStatus, true);
					uriDiscovery.AddUri(request.LastResult.Uri, isInternal);
				}

				progress(new AutoDiscoverProgress(this, AutoDiscover_base.LookingForServerRecords, AutoDiscover_base.LookingForServerRecords));
				uriDiscovery.RunAll(token);
				var (_, result) = await uriDiscovery.GetBestResultAsync();
				if (result == null) return AutoDiscoverResult.NotFound;
				IEnumerable<Uri> untrustedUriList;
				// Untrusted URLs are collected only on a fresh search whose best result is
				// SiteCertificateNotTrusted. A rerun of a stored URL carries the previous list
				// over, and with no previous result the list is empty.
				if (request.LastResult?.Uri == null && result.Status == AutoDiscoverStatus.SiteCertificateNotTrusted) untrustedUriList = (await uriDiscovery.GetUntrustedListAsync()).Select(u => u.Uri); else untrustedUriList = request.LastResult != null ? request.LastResult.UntrustedUriList : Array.Empty<Uri>();
				result = result.WithUntrustedUriList(untrustedUriList);
				return result;
			}
		}

		/// <summary>
		/// Yields one https URL per record of _autodiscover._tcp.&lt;host&gt;, using the record's
		/// target and port. Being an iterator, it queries DNS only when first enumerated. A DNS
		/// error or an unsupported DNS service gives an empty sequence, and a target that cannot
		/// form a URI is skipped.
		/// </summary>
		protected static IEnumerable<Uri> GetSrvUris(string host)
		{
			IList<SRVRecord> records;
			try
			{
				records = DnsServiceFactory.Create().GetSrvRecords("_autodiscover._tcp." + host);
			}
			catch (DnsException)
			{
				yield break;
			}
			catch (NotSupportedException)
			{
				yield break;
			}

			var srvRecords = new List<SRVRecord>(records);
			// Sorts by Priority number from highest to lowest, so records with priorities 0 and 10
			// come out as 10, then 0.
			srvRecords.Sort((a, b) => b.Priority - a.Priority);
			foreach (var record in srvRecords)
			{
				Uri uri;
				try
				{
					var uriBuilder = new UriBuilder(Uri.UriSchemeHttps, record.NameNext, record.Port, "/autodiscover/autodiscover.xml");
					uri = uriBuilder.Uri;
				}
				catch (UriFormatException)
				{
					continue;
				}

				yield return uri;
			}
		}

		/// <summary>
		/// Yields at most one https URL on port 443, built from the MX host with the lowest
		/// Preference. For preferences 20 and 10 the 10 record wins, and on a tie the first listed
		/// stays because the comparison is strict. Lookup failures or an unbuildable URI yield
		/// nothing.
		/// </summary>
		protected static IEnumerable<Uri> GetMxUris(string host)
		{
			IList<MXRecord> mxRecords;
			try
			{
				mxRecords = DnsServiceFactory.Create().GetMxRecords(host);
			}
			catch (DnsException)
			{
				yield break;
			}
			catch (NotSupportedException)
			{
				yield break;
			}

			MXRecord? bestMxRecord = null;
			foreach (var record in mxRecords)
				if (bestMxRecord == null || bestMxRecord.Value.Preference > record.Preference)
					bestMxRecord = record;

			if (bestMxRecord != null)
			{
				Uri uri = null;
				try
				{
					var uriBuilder = new UriBuilder(Uri.UriSchemeHttps, bestMxRecord.Value.Exchange, 443, "/autodiscover/autodiscover.xml");
					uri = uriBuilder.Uri;
				}
				catch (UriFormatException)
				{
				}

				if (uri != null) yield return uri;
			}
		}
	}
}
