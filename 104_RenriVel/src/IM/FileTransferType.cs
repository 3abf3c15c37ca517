/*
 * How file data travels: out of band, in band, or through a SOCKS proxy.
 */
namespace RenriVel.IM
{
    public enum FileTransferType
    {
        OutOfBand,
        InBand,
        SocksProxy
    }
}
