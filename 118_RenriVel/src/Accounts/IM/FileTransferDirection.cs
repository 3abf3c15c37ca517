/*
 * Tells whether an instant-message file transfer is incoming or outgoing.
 */
namespace RenriVel.Accounts.IM
{
    public enum FileTransferDirection
    {
        Incoming,
        Outgoing
    }
}
