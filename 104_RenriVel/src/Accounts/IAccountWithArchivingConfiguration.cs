namespace RenriVel.Accounts
{
    using System.ComponentModel;

    /// <summary>
    /// Allows messages which are consumed by the account to be archived to a specified location
    /// </summary>
    public interface IAccountWithArchivingConfiguration : IAccountConfiguration, INotifyPropertyChanged
    {
        /// <summary>
        /// Specifies archiving scope (fileset) of the account
        /// </summary>
        RenriVel.Accounts.ArchivingScope ArchivingScope { get; set; }
        /// <summary>
        /// Gets a value indicating if the archiving is enabled
        /// </summary>
        bool ArchivingEnabled { get; }
    }
}
