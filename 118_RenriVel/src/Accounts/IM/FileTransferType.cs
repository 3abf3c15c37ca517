/*
 * Two instant-message file transfer methods: OutOfBand and SI.
 */
namespace RenriVel.Accounts.IM
{
    public enum FileTransferType
    {
        OutOfBand,
        SI
    }
}
