using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Contact;
using System.Diagnostics;
using RenriVel.Import;
using RenriVel.Storage.Contact.Query;
using RenriVel.Accounts;
using System.Threading;

namespace RenriVel.Security
{
	/// <summary>
	/// Contact based certificate source
	/// </summary>
	internal class ContactCertificateSource :
		ICertificateSource
	{
		/// <summary>
		/// Folder containing all contacts
		/// </summary>
		private readonly Folder allContactsFolder;

		/// <summary>
		/// Creates a new contact certificate source and initializes
		/// it with the specified account manager.
		/// </summary>
		/// <param name="accountManager">Account manager used by this
		/// certificate source to find public keys within contacts</param>
		public ContactCertificateSource(AccountManager accountManager)
		{
			// The folder is captured once at construction; a later change to
			// AccountManager.AllContactsFolder is not seen by this source.
			this.allContactsFolder = accountManager.AllContactsFolder;
		}

		/// <summary>
		/// Retrieves the certificates 
		/// </summary>
		public IEnumerable<Certificate> FindCertificatesByEmail(string email)
		{
			// Find all contacts with specific email
			Folder folder = this.allContactsFolder.CreateFilteredFolder(
				new RenriVel.Storage.Contact.Query.MailAddressQuery(email), false);

			// The contact view is disposed when enumeration finishes or the caller stops early,
			// because the using block sits inside the iterator.
			using (ICollectionView<Storage.Application.Contact.ContactItem> contactView =
				folder.CreateContactView(
					DiscardingUIDispatcher.Instance, 
					CancellationToken.None
				))
			{
				foreach (Storage.Application.Contact.ContactItem contact in contactView)
				{
					// Only keys with the pkcs7-mime media type are tried as X.509 certificates;
					// other key types on the contact are ignored.
					IEnumerable<ContactKey> encryptionKeys = contact.Keys.Where(k => k.MediaType == "application/pkcs7-mime");

					foreach (var encryptionKey in encryptionKeys)
					{
						Certificate certificate = null;
						try
						{
							certificate = Certificate.FromX509(new X509Certificate2(encryptionKey.Content));
						}
						catch (System.Security.Cryptography.CryptographicException)
						{
							// Key content that can't be parsed as a certificate is skipped, so one
							// broken key doesn't stop the search through other keys and contacts.
							continue;
						}

						// Ensure that the certificate really matches the email address
						if (certificate.Emails.Any(e => e.Equals(email, StringComparison.InvariantCultureIgnoreCase)))
						{
							// A contact matched by address can hold certificates issued for its
							// other addresses, so each certificate's own emails are checked
							// case-insensitively before it is yielded.
							Trace.WriteLineIf(ImportTrace.TraceSwitch.TraceVerbose, "SecurityManager.FindAllCertificatesByEmail: Contact store yielded " + certificate.Subject);
							yield return certificate;
						}
					}
				}
			}
		}
	}
}
