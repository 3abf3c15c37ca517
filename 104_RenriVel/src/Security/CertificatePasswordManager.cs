/*
 * Keeps certificate passwords encrypted through the program-wide master password manager. It
 * decrypts on read and re-encrypts on write only when the new value differs from the current one.
 */
namespace RenriVel.Security
{
    public class CertificatePasswordManager : ICertificatePasswordManager
    {
        public string GetPassword(Certificate certificate)
        {
            return Program.MasterPasswordManager.Decrypt(certificate.EncryptedPassword);
        }

        public void SetPassword(Certificate certificate, string value)
        {
            if (value != GetPassword(certificate))
            {
                certificate.EncryptedPassword = Program.MasterPasswordManager.Encrypt(value) ?? string.Empty;
            }
        }
    }
}
