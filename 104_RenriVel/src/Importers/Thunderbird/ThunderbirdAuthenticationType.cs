/*
 * Authentication methods with explicit values zero to five, None being zero.
 */
namespace RenriVel.Importers.Thunderbird
{
    public enum ThunderbirdAuthenticationType
    {
        None = 0,
        Password = 1,
        EncryptedPassword = 2,
        Kerberos = 3,
        NTLM = 4,
        Autodetect = 5
    }
}
