namespace RenriVel.Storage.Mail.Data
{
    using RenriVel.Mail;

    /// <summary>
    /// Represents a <see cref="IMimePart"/> that has been stored.
    /// </summary>
    public interface IStoredMimePart : IMimePart
    {
        /// <summary>
        /// Gets a value indicating whether the headers of the part have been downloaded.
        /// </summary>
        bool IsHeaderDownloaded
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the content of the part has been downloaded.
        /// </summary>
        bool IsContentDownloaded
        {
            // This flag is declared separately from the header flag.
            get;
        }

        /// <summary>
        /// Gets or sets a synchronization key for the current 
        /// object instance.
        /// </summary>
        object SynchronizationKey
        {
            // The interface only declares a read-write object; it places no rule on what the key
            // holds, and a null value is not excluded by anything declared here.
            get;
            set;
        }
    }
}
