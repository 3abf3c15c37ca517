/*
 * Stands in for an account wherever a real one is absent: every member returns an empty, null,
 * false or fixed value, and no call changes state. The shared Value instance holds a private
 * configuration whose CreateAccount builds another DummyAccount. The folder cache and item
 * repositories are drawn from the dummy repositories, so code that walks accounts, folders or
 * items finds nothing instead of failing.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts;

/// <summary>
/// A dummy account that always returns or does nothing.
/// </summary>
public class DummyAccount : IAccountWithFolder
{
    /// <summary>
    /// The dummy account instance.
    /// </summary>
    public static IAccountWithFolder Value = new DummyAccount();

    /// <summary>
    /// Fixed configuration with protocol name "Dummy", the None credentials configuration and
    /// priority zero, so that Configuration can return a non-null object.
    /// </summary>
    private sealed class DummyAccountConfiguration : AccountConfiguration
    {
        public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Chat;

        public override string ProtocolName => "Dummy";

        public DummyAccountConfiguration() : base("DummyAccount", CredentialsConfiguration.None, false, 0)
        {
        }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new DummyAccount();
        }
    }

    /// <summary>
    /// A protected default constructor is implemented to prevent initialization.
    /// </summary>
    protected DummyAccount()
    {
    }

    /// <summary>
    /// Each instance holds its own configuration object, so the shared Value and any account made
    /// by CreateAccount do not share one.
    /// </summary>
    private readonly IAccountConfiguration configuration = new DummyAccountConfiguration();

    AccountType IAccount.AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Chat;

    IAccountConfiguration IAccount.Configuration => configuration;

    Credentials IAccount.Credentials => null;

    /// <summary>
    /// Builds a new cache over the empty folder repository on every read, so two reads give two
    /// distinct objects.
    /// </summary>
    AccountFolderCache IAccountWithFolder.FolderCache => new AccountFolderCache(this, DummyRepository<IFolder>.Value);

    bool IAccount.IsOnline => false;

    IItemRepositories IAccountWithFolder.ItemRepositories => DummyItemRepositories.Value;

    bool IAccountWithFolder.LocalizeSpecialFolders => false;

    /// <summary>
    /// Empty accessors discard subscriptions: handlers are never stored, so they never run and the
    /// account keeps no reference to subscribers.
    /// </summary>
    event EventHandler<OnlineStatusEventArgs> IAccount.OnlineChanged { add { } remove { } }
    event Action<IAccountWithFolder> IAccountWithFolder.HomeSetChanged { add { } remove { } }
    event SpecialFolderPathChanged IAccountWithFolder.SpecialFolderPathChanged { add { } remove { } }

    void IAccount.DeleteAndDispose()
    {
    }

    void IDisposable.Dispose()
    {
    }

    IEnumerable<Folder> IAccountWithFolder.GetHomeSet(FolderType folderType)
    {
        yield break;
    }

    /// <summary>
    /// Reports offline, matching IsOnline, with ConfigurationChanged as the reason.
    /// </summary>
    bool IAccount.GetOnlineState(out OfflineReason offlineReason)
    {
        offlineReason = OfflineReason.ConfigurationChanged;
        return false;
    }

    Folder IAccountWithFolder.GetSpecialFolder(SpecialFolderType type, bool create)
    {
        return null;
    }

    string IAccountWithFolder.GetSpecialFolderPath(SpecialFolderType type)
    {
        return null;
    }

    public string GetLocalizedName(SpecialFolderType type)
    {
        return null;
    }

    public bool CanHaveSpecialFolder(SpecialFolderType type)
    {
        return false;
    }

    SpecialFolderType IAccountWithFolder.GetSpecialFolderType(Folder folder)
    {
        return SpecialFolderType.Undefined;
    }

    void IAccount.GoOffline(OfflineReason reason)
    {
    }

    void IAccount.GoOnline()
    {
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="newConfiguration">The new configuration to use for the underlying services.</param>
    public void UpdateCredentialsAndRestoreOnlineState(IAccountConfiguration newConfiguration)
    {
    }
}
