using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using System.IO;

namespace RenriVel.Accounts;

/// <summary>
/// A mail account who's mails and special folders are stored in a local data file.
/// </summary>
public class DataFileAccount : IAccountWithFolder, IBindableAccount
{
    /// <inheritdoc/>
    public event EventHandler<OnlineStatusEventArgs> OnlineChanged = (_, _) => { };

    /// <inheritdoc/>
    public event Action<IAccountWithFolder> HomeSetChanged = _ => { };

    /// <inheritdoc/>
    public event SpecialFolderPathChanged SpecialFolderPathChanged = (_, _, _, _) => { };

    /// <summary>
    /// Gets the controller implementing support user interaction.
    /// </summary>
    public IInteractionController Controller { get; init; }

    /// <inheritdoc/>
    public IAccountConfiguration Configuration { get; init; }

    /// <summary>
    /// Gets the configuration for this account. This is equal to <see cref="Configuration"/>.
    /// </summary>
    public DataFileAccountConfiguration DataFileAccountConfiguration => (DataFileAccountConfiguration)Configuration;

    /// <summary>
    /// Always <c>true</c> since there is an account web service independent of the email protocols.
    /// </summary>
    public bool IsOnline => true;

    /// <inheritdoc/>
    public AccountType AccountType => Configuration.AccountType;

    /// <inheritdoc/>
    public Credentials Credentials => null;

    /// <inheritdoc/>
    public IItemRepositories ItemRepositories => itemRepositories ?? DummyItemRepositories.Value;

    /// <inheritdoc/>
    public AccountFolderCache FolderCache => folderCache;

    /// <summary>
    /// Specifies if the account could/did fail to open.
    /// </summary>
    public bool FailedToOpen => itemRepositories is null;

    /// <inheritdoc/>
    public IBindingAccount BindingAccount { get; init; }

    /// <inheritdoc/>
    public bool LocalizeSpecialFolders => false;

    private DataStore dataStore;
    private ItemRepositories itemRepositories;
    private readonly AccountFolderCache folderCache;

    /// <summary>
    /// Initializes a new instance of <see cref="DataFileAccount"/> base on the <paramref name="configuration"/> given.
    /// </summary>
    /// <param name="configuration">The configuration of the account to create.</param>
    /// <param name="bindingAccount">The binding account.</param>
    /// <param name="controller">The controller implementing support user interaction.</param>
    public DataFileAccount(DataFileAccountConfiguration configuration, IBindingAccount bindingAccount, IInteractionController controller)
    {
        this.Configuration = configuration;
        this.Controller = controller;
        this.BindingAccount = bindingAccount;

        try
        {
            // Without permission for blank creation a missing file is treated as an open failure
            // instead of letting the store create a new empty file.
            if (!configuration.AllowBlankFileCreation && !File.Exists(configuration.DataFilePath))
                throw new FileLoadException(null, configuration.DataFilePath);

            dataStore = new DataStore(configuration.DataFilePath);
            itemRepositories = new ItemRepositories(dataStore, controller.MailClassifier, this);
        }
        catch
        {
            itemRepositories = null;
        }

        // ItemRepositories falls back to the dummy repositories on failure, so the folder cache is
        // always built, just over an empty folder repository.
        folderCache = new AccountFolderCache(this, ItemRepositories.FolderRepository);
        accountRoot = folderCache.AccountFolder;
    }

    /// <inheritdoc/>
    public void DeleteAndDispose()
        => Dispose();

    /// <inheritdoc/>
    public void Dispose()
    {
        if (itemRepositories != null)
        {
            itemRepositories.Close();
            itemRepositories = null;
        }

        // The folder cache is disposed before the data store it reads through.
        folderCache.Dispose();

        // dataStore can be null when opening failed before it was created.
        dataStore?.Dispose();
    }

    /// <summary>
    /// Gets the online state of this account.
    /// </summary>
    /// <param name="offlineReason">The reason for the current online state.</param>
    /// <returns>A bool indicating if this account is online or offline in general.</returns>
    public bool GetOnlineState(out OfflineReason offlineReason)
    {
        // The account always reports online; the reason returned carries no meaning here.
        offlineReason = OfflineReason.User;
        return true;
    }

    /// <summary>
    /// Does nothing as key features are always available for data file accounts.
    /// </summary>
    public void GoOffline(OfflineReason reason)
    {
    }

    /// <summary>
    /// Reports an error if the data file could not be opened, otherwise does nothing.
    /// </summary>
    public void GoOnline()
    {
        // Notify the user that the account wasn't actually opened successfully.
        if (FailedToOpen)
        {
            var exception = new AccountException(this, String.Format(RenriVel.Resources.DataFile.FailedToOpen, this.DataFileAccountConfiguration.DataFilePath));
            Controller.CreateWorkerStatus(this).ReportException(exception);
        }
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="newConfiguration">The new configuration to use for the underlying services.</param>
    public void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration)
    {
        // Nothing to do here since there is no stored credentials.
    }

    /// <inheritdoc/>
    public IEnumerable<Folder> GetHomeSet(FolderType folderType)
    {
        if (accountRoot != null)
            yield return accountRoot;
    }

    /// <summary>
    /// Gets whether this account can have special folders of the specified type.
    /// </summary>
    /// <param name="type">The type of special folder to get.</param>
    public bool CanHaveSpecialFolder(SpecialFolderType type)
    {
        return !string.IsNullOrEmpty(GetSpecialFolderPath(type));
    }

    /// <inheritdoc/>
    public Folder GetSpecialFolder(SpecialFolderType type, bool create)
    {
        // Undefined maps to the account root rather than to a stored path.
        if (type == SpecialFolderType.Undefined)
            return accountRoot;

        var path = GetSpecialFolderPath(type);

        // A null path means this account has no such special folder.
        if (path == null)
            return null;

        var existingFolder = GetFolder(path);

        var folderType = GetFolderType(type);

        // Check that the existing folder is valid for the expected type.
        if (existingFolder != null && (existingFolder.Type & folderType) == folderType)
        {
            return existingFolder;
        }

        if (create)
            return BindingAccountBase.CreateSpecialFolder(path, '/', folderType, GetFolder);

        return null;
    }

    static FolderType GetFolderType(SpecialFolderType type)
    {
        FolderType folderType;

        switch (type)
        {
            case SpecialFolderType.Inbox:
            case SpecialFolderType.Outbox:
            case SpecialFolderType.Sent:
            case SpecialFolderType.Trash:
            case SpecialFolderType.Draft:
            case SpecialFolderType.Spam:
            case SpecialFolderType.All:
            case SpecialFolderType.Archive:
                folderType = FolderType.Mail;
                break;
            case SpecialFolderType.DefaultCalendar:
                folderType = FolderType.Event;
                break;
            case SpecialFolderType.DefaultContacts:
                folderType = FolderType.Contact;
                break;
            case SpecialFolderType.DefaultTasks:
                folderType = FolderType.Task;
                break;
            case SpecialFolderType.DefaultNotes:
                folderType = FolderType.Note;
                break;
            case SpecialFolderType.ScheduleInbox:
                folderType = FolderType.Event | FolderType.Task;
                break;

            // A special folder type without a mapping here throws instead of returning a default.
            default: throw new NotImplementedException();
        }
        return folderType;
    }

    /// <inheritdoc/>
    public string GetLocalizedName(SpecialFolderType type)
    {
        // Nothing to do here since we can't totally control the internals of the local archive format.
        return null;
    }

    /// <inheritdoc/>
    public Folder GetFolder(string path)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        // Folders are stored in /<UID> prefixed folder names in the folder cache so we can get it directly from this path alone.
        if (path.StartsWith('/' + Configuration.ConfigurationUID))
            return FolderCache.GetFolder(path[(Configuration.ConfigurationUID.Length + 1)..]);

        // Paths belonging to another account's UID, or without the prefix, are not resolved.
        return null;
    }

    /// <inheritdoc/>
    public string GetSpecialFolderPath(SpecialFolderType type)
    {
        return BindingAccountBase.GetLocalSpecialFolderPath(type, AccountType, accountRoot);
    }

    /// <inheritdoc/>
    public SpecialFolderType GetSpecialFolderType(Folder folder)
    {
        return BindingAccountBase.GetLocalSpecialFolderType(folder.Path, accountRoot);
    }

    private Folder accountRoot;
}
