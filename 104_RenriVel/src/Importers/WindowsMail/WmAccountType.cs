/*
 * Account kinds with explicit values; two is unassigned and Hotmail is three.
 */
namespace RenriVel.Importers.WindowsMail
{
    internal enum WmAccountType : int
    {
        POP3 = 0,
        IMAP4 = 1,
        Hotmail = 3,
    }
}
