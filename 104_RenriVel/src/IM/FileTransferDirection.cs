/*
 * Whether a file transfer is incoming or outgoing.
 */
namespace RenriVel.IM
{
    public enum FileTransferDirection
    {
        Incoming,
        Outgoing
    }
}
