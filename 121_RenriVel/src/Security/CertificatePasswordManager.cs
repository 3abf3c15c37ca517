/*
 * Reads and writes a certificate's password through the app-wide password manager, so the
 * certificate itself holds only the encrypted form.
 */
using RenriVel.Contact;
using RenriVel.Mobile;
using RenriVel.Security;

namespace RenriVel.Security
{
    public class CertificatePasswordManager : ICertificatePasswordManager
    {
        public string GetPassword(Certificate certificate)
        {
            return App.PasswordManager.Decrypt(certificate.EncryptedPassword);
        }

        public void SetPassword(Certificate certificate, string value)
        {
            // An unchanged password is not re-encrypted, and a null encryption result is stored as
            // an empty string.
            if (value != GetPassword(certificate))
            {
                certificate.EncryptedPassword = App.PasswordManager.Encrypt(value) ?? string.Empty;
            }
        }
    }
}
