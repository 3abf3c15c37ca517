/*
 * Gets and sets a password string kept per Certificate.
 */
using System.Security;

namespace RenriVel.Security
{
    public interface ICertificatePasswordManager
    {
        string GetPassword(Certificate certificate);
        void SetPassword(Certificate certificate, string value);
    }
}
