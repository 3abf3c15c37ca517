/*
 * Thunderbird account kinds with explicit values zero to six.
 */
namespace RenriVel.Importers.Thunderbird
{
    public enum ThunderbirdAccountType
    {
        IMAP = 0,
        POP3 = 1,
        None = 2,
        EWS = 3,
        OWL = 4,
        Group = 5,
        Unknown = 6
    }
}
