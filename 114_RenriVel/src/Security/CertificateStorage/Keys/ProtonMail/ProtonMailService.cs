/*
 * Looks up PGP keys for an email address on ProtonMail's public key server and wraps each parsed
 * key as a LookupCertificate tagged with this service. The HttpClient is created once in the
 * constructor and released by Dispose. IsEnabled only reflects the settings flag. A lookup never
 * throws, so callers get an empty list on any failure.
 */
using RenriVel.Accounts;
using RenriVel.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Security.CertificateStorage.Keys.ProtonMail
{
	public class ProtonMailService : ICertificateLookupService, IDisposable
	{
		private readonly HttpClient httpClient;
		private readonly ICertificateLookupServiceSettings settings;
		public bool IsEnabled => settings.EnableProtonMail;
		public string Name => "ProtonMail";
		public string InformationLink => "https://www.vendor.example/application/sendmail/key-found-on-protonmail";

		public ProtonMailService(IInteractionController interactionController, ICertificateLookupServiceSettings settings)
		{
			httpClient = interactionController.CreateHttpClient(null, null, true, false);
			// The trailing slash matters: the relative "lookup?..." request then resolves to
			// ".../pks/lookup?...". Without the slash, "pks" would be replaced.
			httpClient.BaseAddress = new Uri("https://api.protonmail.ch/pks/");
			this.settings = settings;
		}

		public async Task<List<LookupCertificate>> SearchForCertificatesAsync(string emailAddress, CancellationToken cancellationToken)
		{
			try
			{
				// The address is escaped so characters such as "+" or "@" reach the server
				// unchanged in the query.
				var response = await httpClient.GetAsync("lookup?op=get&search=" + Uri.EscapeDataString(emailAddress), cancellationToken);

				// Any status other than 200, including other 2xx codes, gives an empty list.
				if (response.StatusCode != HttpStatusCode.OK)
					return new List<LookupCertificate>();

				var certificates = RenriVel.Security.Certificate.ManyFromPGP(await response.Content.ReadAsStreamAsync().ConfigureAwait(false), cancellationToken);

				// A null parse result becomes an empty list.
				return certificates?.Select(c => new LookupCertificate(c, this)).ToList() ?? new List<LookupCertificate>();
			}
			catch
			{
				return new List<LookupCertificate>();
			}
		}

		public void Dispose()
		{
			httpClient?.Dispose();
		}
	}
}
