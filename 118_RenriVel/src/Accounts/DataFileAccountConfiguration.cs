using RenriVel.Storage;
using RenriVel.Storage.Data;
using System.Text.Json.Serialization;

namespace RenriVel.Accounts;

/// <summary>
/// Account configuration containing all the information needed to log in to a data file account.
/// </summary>
public class DataFileAccountConfiguration : AccountConfiguration
{
    /// <summary>
    /// Specifies whether the <see cref="DataFileAccount"/> should be allowed to create a blank data storage file if missing.
    /// This can happen with offline data loading where setting the data file doesn't equate to copying the file contents from the storage store.
    /// </summary>
    [JsonIgnore]
    public bool AllowBlankFileCreation { get; set; }

    /// <inheritdoc/>
    public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Note;

    /// <summary>
    /// Get the name of the protocol supported.
    /// </summary>
    public override string ProtocolName => "DataFile";

    /// <summary>
    /// The path of the data storage file for the <see cref="DataFileAccount"/>.
    /// </summary>
    public string DataFilePath
    {
        get
        {
            return dataFilePath;
        }
        set
        {
            // Assigning the same path raises no change notification.
            if (dataFilePath == value)
                return;

            dataFilePath = value;

            OnPropertyChanged(nameof(DataFilePath));
        }
    }

    /// <summary>
    /// Initializes a new instance of <see cref="DataFileAccountConfiguration"/> using specified arguments.
    /// </summary>
    /// <param name="dataFilePath">The path of the data storage file for the <see cref="DataFileAccount"/>.</param>
    /// <param name="accountName">The name to associate with the account as displayed to the user.</param>
    /// <param name="priority">The account holder priority (larger value means earlier in priority).</param>
    public DataFileAccountConfiguration(string dataFilePath, string accountName, int priority) : base(accountName, new CredentialsConfiguration(), true, priority)
    {
        // Set through the field so no change notification fires during construction.
        this.dataFilePath = dataFilePath;
    }

    /// <summary>
    /// Creates an account using this configuration, should default to use non-static properties and methods only.
    /// </summary>
    /// <param name="localDataStore">The <see cref="DataStore"/> to store data on this computer.</param>
    /// <param name="roamingDataStore">The <see cref="DataStore"/> to store data that is to be shared across computers.</param>
    /// <param name="bindingAccount">The account binding the value.</param>
    /// <param name="interactionController">The controller implementing support user interaction.</param>
    /// <returns>The <see cref="IAccount"/> created.</returns>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new DataFileAccount(this, bindingAccount, interactionController);
    }

    string dataFilePath;
}
