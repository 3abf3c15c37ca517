/*
 * Looks up certificates for an email address among the contacts of the account manager's
 * all-contacts folder. A folder filtered on the address yields a contact view, and each contact
 * key of media type application/pkcs7-mime is parsed as a certificate. A certificate is yielded
 * only if it lists the address itself, compared ignoring case. Results are produced lazily, so the
 * view stays open while the caller enumerates.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Utils.Tracing;

namespace RenriVel.Security
{
    public class ContactCertificateSource : ICertificateSource
    {
        private readonly Folder allContactsFolder;

        public ContactCertificateSource(AccountManager accountManager)
        {
            allContactsFolder = accountManager.AllContactsFolder;
        }

        public IEnumerable<Certificate> FindCertificatesByEmail(string email)
        {
            var matchingContactsFolder = allContactsFolder.CreateFilteredFolder(
                new QueryDefinition(new MailAddressQuery(email)), false);
            // The view is disposed when enumeration completes or the enumerator is disposed early.
            using var contactView = matchingContactsFolder.CreateContactView(
                DiscardingUIDispatcher.Instance, CancellationToken.None);
            foreach (var contact in contactView)
            {
                foreach (var key in contact.Keys.Where(k => k.MediaType == "application/pkcs7-mime"))
                {
                    Certificate certificate;
                    try
                    {
                        var x509cert = new X509Certificate2(key.Content);
                        certificate = Certificate.FromX509(x509cert);
                    }
                    catch (CryptographicException)
                    {
                        // Key content that cannot be parsed as a certificate is skipped instead of
                        // ending the search.
                        continue;
                    }

                    // A contact may match the address while holding a certificate issued for a
                    // different address; such certificates are not returned.
                    if (certificate.Emails.Any(e =>
                            e.Equals(email, System.StringComparison.InvariantCultureIgnoreCase)))
                    {
                        Trace.WriteLineIf(SecurityTrace.TraceVerbose,
                            $"SecurityManager.FindAllCertificatesByEmail: Contact store yielded {certificate.Subject}");
                        yield return certificate;
                    }
                }
            }
        }
    }
}
