/*
 * Eight dialog-style results, ranging from None through No.
 */
namespace RenriVel.Accounts
{
    public enum UIResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No,
    }
}
