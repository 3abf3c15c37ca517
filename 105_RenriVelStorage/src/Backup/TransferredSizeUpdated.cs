namespace RenriVel.Storage.Backup
{
    /// <summary>
    /// Reports the number of bytes a backup has written so far.
    /// </summary>
    public delegate void TransferredSizeUpdated(long transferredSize);
}
