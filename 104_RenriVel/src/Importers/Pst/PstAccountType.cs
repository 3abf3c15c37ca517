/*
 * Account kinds with implicit values zero to five, PST first.
 */
namespace RenriVel.Importers.Pst
{
    public enum PstAccountType
    {
        PST,
        POP3,
        IMAP,
        Exchange,
        EAS,
        Unknown,
    }
}
