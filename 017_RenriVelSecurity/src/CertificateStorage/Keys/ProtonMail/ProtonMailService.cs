/*
 * Looks up public keys for an email address on a fixed remote key server and returns them tagged
 * with this service. SearchForCertificatesAsync requests the key by address, parses the response
 * body as PGP keys and wraps each in a LookupCertificate. A non-OK status, an unparsable body or
 * any exception, cancellation included, yields an empty list instead of an error. IsEnabled reads
 * the settings object on every access, and Dispose releases the HTTP client created in the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;

namespace RenriVel.Security.CertificateStorage.Keys.ProtonMail
{
    public class ProtonMailService : ICertificateLookupService , IDisposable
    {
        private readonly HttpClient httpClient;
        private readonly ICertificateLookupServiceSettings settings;

        public bool IsEnabled { get { return settings.EnableProtonMail; } }

        public string Name
        {
            get
            {
                return "ProtonMail";
            }
        }

        public string InformationLink => "https://www.mailer.example/application/sendmail/key-found-on-protonmail";

        public ProtonMailService(IInteractionController interactionController, ICertificateLookupServiceSettings settings)
        {
            httpClient = interactionController.CreateHttpClient(null, null, false, true, false, null, true);
            // The trailing slash keeps relative request paths under this base path; without it,
            // resolving the relative lookup path would replace the last segment.
            httpClient.BaseAddress = new Uri("https://api.protonmail.ch/pks/");
            this.settings = settings;
        }

        public async Task<List<LookupCertificate>> SearchForCertificatesAsync(string emailAddress, CancellationToken cancellationToken)
        {
            try
            {
                // The address is escaped so characters such as '+' or '&' stay inside the query
                // value; a null address searches for an empty string.
                var response = await httpClient.GetAsync("lookup?op=get&search=" + Uri.EscapeDataString(emailAddress ?? string.Empty), cancellationToken);
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    return new List<LookupCertificate>();
                }
                var content = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
                var certificates = Certificate.ManyFromPGP(content, cancellationToken);
                return certificates != null ? certificates.Select((c) => new LookupCertificate(c, this)).ToList() : new List<LookupCertificate>();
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
