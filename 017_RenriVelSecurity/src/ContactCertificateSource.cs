/*
 * Finds certificates for an email address in contact records. It filters the all-contacts folder
 * by the address and walks a contact view, loading each key stored as application/pkcs7-mime
 * content as an X.509 certificate. Only certificates whose own email list contains the address,
 * ignoring case, are yielded. The sequence is lazy, and the view is disposed when enumeration ends
 * or is abandoned.
 */
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Storage.Contact.Query;
using RenriVel.Storage.Views;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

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
            var filteredFolder = allContactsFolder.CreateFilteredFolder(new MailAddressQuery(email));

            using var collectionView = filteredFolder.CreateContactView(DiscardingUIDispatcher.Instance, CancellationToken.None);
            foreach (var contactItem in (ICollectionView<Storage.Application.Contact.ContactItem>)collectionView)
            {
                foreach (var keyContentItem in contactItem.Keys.Where(k => k.MediaType == "application/pkcs7-mime" && k.Content != null))
                {
                    Certificate certificate = null;
                    try
                    {
                        certificate = Certificate.FromX509(System.Security.Cryptography.X509Certificates.X509CertificateLoader.LoadCertificate(keyContentItem.Content));
                    }
                    catch (System.Security.Cryptography.CryptographicException)
                    {
                        // Content that is not a valid certificate is skipped, so one bad key does
                        // not stop the search.
                        continue;
                    }

                    // The contact matched the address, but a key it holds may belong to another
                    // address, so the certificate's own emails are checked too.
                    if (certificate.Emails.Any(e => e.Equals(email, System.StringComparison.InvariantCultureIgnoreCase)))
                    {
                        Trace.WriteLineIf(Logging.TraceSwitches.SecurityTrace.TraceVerbose, $"SecurityManager.FindAllCertificatesByEmail: Contact store yielded {certificate.Subject}");
                        yield return certificate;
                    }
                }
            }
        }
    }
}
