/*
 * Specializes a binding account for mail, deciding from UseSeparateFolderTree whether the account
 * builds its own folder storage or shares the item repositories, folder cache and root of the
 * account manager's fallback mail account. Three reserved configuration IDs, "Local Folders",
 * "Search Folders" and "Archive", change which special folders are created, which account types
 * are reported and which absolute paths count as the account's own. Scheduling responses go out
 * through the iMIP processor, and failures are shown through an interaction controller obtained
 * once in the constructor. Static helpers prompt the user for default calendar, task and contact
 * folders and write the chosen paths into the configuration. Per-address signing and encryption
 * presets and the catch-all flag are read from and written to MailAccountConfiguration, which
 * holds nearly all of this account's state.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows.Forms;

using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.Accounts;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.UI.Forms;
using RenriVel.UI.Schedule;

using MessageBox = RenriVel.Common.UI.MessageBox;

#endregion

namespace RenriVel.Accounts.Mail;

public sealed class MailAccount : BindingAccountBase, ISearchViewProvider
{
    #region Private Members

    /// <summary>
    /// The base's config is cast with "as", so this is null for any other configuration type; the
    /// members below dereference it without a check and rely on the constructor's
    /// MailAccountConfiguration parameter.
    /// </summary>
    public MailAccountConfiguration MailConfiguration
    {
        get { return config as MailAccountConfiguration; }
    }

    /// <summary>
    /// Read only on the shared-tree path of InitializeStorage, where a binding account that is not
    /// an AccountManager would give null and throw when FallbackMailAccount is read.
    /// </summary>
    private AccountManager AccountManager
    {
        get { return bindingAccount as AccountManager; }
    }

    private IInteractionController Controller { get; set; }

    #endregion

    #region Constructor

    internal MailAccount(DataStore localDataStore, DataStore roamingDataStore,

        IBindingAccount bindingAccount, MailAccountConfiguration config,
        IInteractionControllerFactory controllerFactory) : base(localDataStore,
        roamingDataStore, bindingAccount, config, controllerFactory)
    {
        // The controller is created once for this configuration and later used by
        // PerformScheduling to show scheduling errors as warnings.
        Controller = controllerFactory.GetController(config);
    }

    #endregion

    #region Storage and Folders

    protected override void InitializeStorage()
    {
        // If we are not using a separate folder tree, then use the fallback mail account.
        if (MailConfiguration.UseSeparateFolderTree)
        {
            // Use the ordinary initialization method.
            base.InitializeStorage();
        }
        else
        {
            // Initialize by referencing the fallback account.
            MailAccount fallbackMailAccount = AccountManager.FallbackMailAccount;

            // The account still gets a name file in the roaming store, even though it owns no
            // folders; acnLocation is set only when the file was created.
            if (CreateAccountNameFile(roamingDataStore.Location, this, out string filename))
            {
                this.acnLocation = filename;
            }

            // These three assignments alias the fallback account's objects rather than building
            // new ones, so both accounts see and change the same folders; the fallback must
            // already be initialized when this runs.
            itemRepositories = fallbackMailAccount.itemRepositories;
            folderCache = fallbackMailAccount.folderCache;
            accountRoot = fallbackMailAccount.accountRoot;
        }
    }

    /// <summary>
    /// Special folders are created only for an account with its own folder tree whose ID is neither
    /// the search nor the archive ID; the "Local Folders" account also asks for calendar, contacts,
    /// tasks and notes folders.
    /// </summary>
    protected override void InitializeSpecialFolders()
    {
        // Initialize the special folders if this is not the search account.
        if (MailConfiguration.UseSeparateFolderTree &&
            MailConfiguration.ConfigurationUID != "Search Folders" &&
            MailConfiguration.ConfigurationUID != "Archive")
        {
            base.InitializeSpecialFolders();

            // Create special folders for the local folders account.
            if (MailConfiguration.ConfigurationUID == "Local Folders")
            {
                GetSpecialFolder(SpecialFolderType.Calendar, true);
                GetSpecialFolder(SpecialFolderType.Contacts, true);
                GetSpecialFolder(SpecialFolderType.Tasks, true);
                GetSpecialFolder(SpecialFolderType.Notes, true);
            }
        }
    }

    /// <summary>
    /// In the shared-tree branch the repositories belong to the fallback account, so only this
    /// account's own directory in the roaming store is removed.
    /// </summary>
    protected override void UninitializeStorage(bool deleteRepositories)
    {
        // If we are not using a separate folder tree, then use the fallback mail account.
        if (MailConfiguration.UseSeparateFolderTree)
        {
            // Use the ordinary initialization method.
            base.UninitializeStorage(deleteRepositories);
        }
        else
        {
            // Delete account related directories if requested. 
            if (deleteRepositories)
            {
                // Construct the account base directory path.
                string accountDirectory = Path.Combine(roamingDataStore.Location,
                    ItemRepositories.GetAccountPath(this));

                // Check if the directory exists.
                if (Directory.Exists(accountDirectory))
                {
                    // Only the .acn files are deleted, and Directory.Delete without the recursive
                    // flag throws IOException if any other entry remains; that exception is
                    // swallowed, so the directory is then left in place without an error.
                    try
                    {
                        // Delete all files in the account directory.
                        foreach (string dir in Directory.EnumerateFiles(accountDirectory, "*.acn"))
                        {
                            File.Delete(dir);
                        }

                        // Delete the account directory itself.
                        Directory.Delete(accountDirectory);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }
    }

    /// <summary>
    /// The reserved IDs override the base type: "Local Folders" gives Archive, Contact, Calendar,
    /// Note and Local, "Search Folders" gives the same set without Local, and "Archive" gives
    /// Archive alone. Any other account gets its base type, plus Archive when it has its own folder
    /// tree.
    /// </summary>
    public override AccountType AccountType
    {
        get
        {
            if (MailConfiguration.ConfigurationUID == "Local Folders" ||
                MailConfiguration.ConfigurationUID == "Search Folders")
            {
                return AccountType.Archive | AccountType.Contact | AccountType.Calendar | AccountType.Note | (MailConfiguration.ConfigurationUID == "Local Folders" ? AccountType.Local : 0);
            }
            else if (MailConfiguration.ConfigurationUID == "Archive")
            {
                return AccountType.Archive;
            }
            else
            {
                return base.AccountType | (MailConfiguration.UseSeparateFolderTree ? AccountType.Archive : 0);
            }
        }
    }

    /// <summary>
    /// Calendar, Contacts, Tasks, Notes and Archive map to fixed absolute paths under "/Local
    /// Folders" whichever account asks; every other type is resolved by the base class.
    /// </summary>
    protected override string GetLocalSpecialFolderPath(SpecialFolderType type)
    {
        switch (type)
        {
            case SpecialFolderType.Calendar:
                return "/Local Folders/Calendar";
            case SpecialFolderType.Contacts:
                return "/Local Folders/Contacts";
            case SpecialFolderType.Tasks:
                return "/Local Folders/Tasks";
            case SpecialFolderType.Notes:
                return "/Local Folders/Notes";
            case SpecialFolderType.Archive:
                return "/Local Folders/Archive";
            default:
                return base.GetLocalSpecialFolderPath(type);
        }
    }

    /// <summary>
    /// The path must begin, ignoring case, with the account root path followed by its delimiter;
    /// the rest is then matched case-sensitively. With root "/Local Folders" and delimiter '/',
    /// "/Local Folders/Calendar" leaves "Calendar".
    /// </summary>
    protected override SpecialFolderType GetLocalSpecialFolderType(string path)
    {
        string rootPath = accountRoot.Path + accountRoot.Delimiter;

        if (!path.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase))
        {
            return SpecialFolderType.Custom;
        }

        switch (path.Substring(rootPath.Length))
        {
            // A recognized name on any account other than "Local Folders" breaks out of the switch
            // and yields Custom without asking the base; a nested path such as "Calendar/Sub"
            // falls to the default case.
            case "Calendar":
                if (MailConfiguration.ConfigurationUID == "Local Folders")
                {
                    return SpecialFolderType.Calendar;
                }
                break;
            case "Contacts":
                if (MailConfiguration.ConfigurationUID == "Local Folders")
                {
                    return SpecialFolderType.Contacts;
                }
                break;
            case "Tasks":
                if (MailConfiguration.ConfigurationUID == "Local Folders")
                {
                    return SpecialFolderType.Tasks;
                }
                break;
            case "Notes":
                if (MailConfiguration.ConfigurationUID == "Local Folders")
                {
                    return SpecialFolderType.Notes;
                }
                break;
            default:
                return base.GetLocalSpecialFolderType(path);
        }

        return SpecialFolderType.Custom;
    }

    /// <summary>
    /// Each check compares at most the given number of characters starting after the leading '/',
    /// so it is a prefix test: "/Archive/Old" and "/Local Folders" both pass. A shorter path such
    /// as "/Arch" compares unequal and is passed on to the base class.
    /// </summary>
    protected override bool CheckAccountPath(string folderPath)
    {
        if (!String.IsNullOrEmpty(folderPath) && folderPath[0] == '/')
        {
            if (String.Compare(folderPath, 1, "Local Folders", 0, 13) == 0)
            {
                return true;
            }
            else if (String.Compare(folderPath, 1, "Archive", 0, 7) == 0)
            {
                return true;
            }
            else if (String.Compare(folderPath, 1, "Search Folders", 0, 14) == 0)
            {
                return true;
            }
        }
        return base.CheckAccountPath(folderPath);
    }

    protected override FolderType GetFolderType(SpecialFolderType type)
    {
        // Only the root of the "Local Folders" account declares that it can hold archive,
        // calendar, contacts, tasks and notes folders; all other cases use the base type.
        if (type == SpecialFolderType.Root && MailConfiguration.ConfigurationUID == "Local Folders")
        {
            return FolderType.Archive | FolderType.Calendar | FolderType.Contacts | FolderType.Tasks | FolderType.Notes;
        }

        return base.GetFolderType(type);
    }

    #endregion

    #region Scheduling

    public override bool CanSchedule(RenriVel.Schedule.IScheduleObject scheduleObject, bool newObject,
        RenriVel.Schedule.Itip.ItipAction action)
    {
        // The schedule object and action are not inspected; the account can schedule whenever it
        // is not disposed and is able to send.
        return !IsDisposed && CanSend;
    }

    /// <summary>
    /// When showUI is true the user must confirm the iMIP action in a dialog before anything is
    /// sent; with showUI false the response is sent at once. Operation and iTIP errors become
    /// warnings, and any other exception propagates to the caller.
    /// </summary>
    public override void PerformScheduling(RenriVel.Schedule.IScheduleObject scheduleObject,
        bool newObject, RenriVel.Schedule.Itip.ItipAction action,
        RenriVel.Schedule.Itip.ItipContext context, bool showUI)
    {
        // Perform scheduling if there is no user interface needed or the iMIP action is accepted interactively.
        if (!showUI || CommonOperations.ShowImipActionChoiceDialog(scheduleObject, action))
        {
            try
            {
                RenriVel.Schedule.Imip.ImipProcessor.Respond(scheduleObject, action, context, this);
            }
            catch (RenriVel.Storage.Application.OperationException e)
            {
                Controller.DisplayWarning(Accounts_base.Error, e.Message);
            }
            catch (RenriVel.Schedule.Itip.ItipException e)
            {
                Controller.DisplayWarning(Accounts_base.Error, e.Message);
            }
        }
    }

    #endregion

    #region AskForDefaultFolder

    /// <summary>
    /// The dialog is shown again after each rejected choice and returns false only when it is
    /// closed without OK. A selection whose type has no bit in common with the requested type is
    /// refused with the error text, while a null selection is accepted, so true can come back with
    /// a null folder.
    /// </summary>
    public static bool ShowDefaultFolderDialog(IWin32Window owner, IAccount account, Folder currentFolder, FolderType type, string error, out Folder folder)
    {
        // Create the folder selection dialog box.
        using (var dialog = new formSelectFolder(currentFolder, type, false, false))
        {
            while (dialog.ShowDialog(owner) == DialogResult.OK)
            {
                // If the selected folder doesn't meet the type condition, display an error.
                if (dialog.SelectedFolder != null && (dialog.SelectedFolder.Type & type) == 0)
                {
                    MessageBox.Show(error, Mail_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    continue;
                }

                folder = dialog.SelectedFolder;
                return true;
            }

            folder = null;
            return false;
        }
    }

    /// <summary>
    /// The caller's owner is used only for the message box; the folder dialog is opened with a null
    /// owner. Cancelling, or accepting no selection, writes null into the configured scheduling
    /// folder path and returns false.
    /// </summary>
    public static bool AskForDefaultSchedulingFolder(IWin32Window owner, MailAccount account)
    {
        MessageBox.Show(owner, String.Format(Mail_base.NoDefaultSchedulingFolder,
            account.MailConfiguration.AccountName), Accounts_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);

        // Show the select folder dialog for a calendar folder.
        ShowDefaultFolderDialog(null, account, null, FolderType.Calendar, Accounts_base.TheFolderYouSelectedDoesnt, out Folder folder);

        account.MailConfiguration.DefaultSchedulingFolderPath = folder == null ? null : folder.Path;
        return folder != null;
    }

    /// <summary>
    /// Works like AskForDefaultSchedulingFolder, but for a tasks folder, and stores the result in
    /// DefaultTaskFolderPath.
    /// </summary>
    public static bool AskForDefaultTaskFolder(IWin32Window owner, MailAccount account)
    {
        MessageBox.Show(owner, String.Format(Mail_base.NoDefaultTaskFolder,
            account.MailConfiguration.AccountName), Accounts_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);

        // Show the select folder dialog for a tasks folder.
        ShowDefaultFolderDialog(null, account, null, FolderType.Tasks, Accounts_base.TheFolderYouSelectedDoesntTask, out Folder folder);

        account.MailConfiguration.DefaultTaskFolderPath = folder == null ? null : folder.Path;
        return folder != null;
    }

    /// <summary>
    /// Works like AskForDefaultSchedulingFolder, but for a contacts folder, and stores the result
    /// in DefaultContactFolderPath.
    /// </summary>
    public static bool AskForDefaultContactFolder(IWin32Window owner, MailAccount account)
    {
        MessageBox.Show(owner, String.Format(Mail_base.NoDefaultContactFolder,
            account.MailConfiguration.AccountName), Mail_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Information);

        // Show the select folder dialog for a contacts folder.
        ShowDefaultFolderDialog(null, account, null, FolderType.Contacts, Accounts_base.TheFolderYouSelectedDoesntContact, out Folder folder);

        account.MailConfiguration.DefaultContactFolderPath = folder == null ? null : folder.Path;
        return folder != null;
    }

    #endregion

    #region SigningEncryptionPresets

    /// <summary>
    /// Looks up the address as an exact key; an unknown address gets a preset built from the global
    /// sign, encrypt and include-certificates defaults, which is not stored.
    /// </summary>
    public SigningEncryptionPreset GetSigningEncryptionPreset(string address, Settings.Settings settings)
    {
        if (MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
        {
            return MailConfiguration.SigningEncryptionPresets[address];
        }
        else
        {
            return new SigningEncryptionPreset(settings.SignByDefault, settings.EncryptByDefault,
                settings.IncludeCertificatesByDefault, null, null, null);
        }
    }

    /// <summary>
    /// An existing preset is overwritten only when Equals reports a difference, so storing an
    /// identical preset does not write to the configuration's dictionary.
    /// </summary>
    public void SetSigningEncryptionPreset(string address, SigningEncryptionPreset preset)
    {
        if (MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
        {
            if (!MailConfiguration.SigningEncryptionPresets[address].Equals(preset))
            {
                MailConfiguration.SigningEncryptionPresets[address] = preset;
            }
        }
        else
        {
            MailConfiguration.SigningEncryptionPresets[address] = preset;
        }
    }

    private void CleanupSigningEncryptionPresets()
    {
    }

    #endregion

    #region ISearchViewProvider

    /// <summary>
    /// Each call returns a new aggregated provider that holds only the given search folder.
    /// </summary>
    IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
    {
        var viewProvider = new AggregatedViewProvider();
        viewProvider.Add(searchFolder);
        return viewProvider;
    }

    /// <summary>
    /// The cast assumes the provider came from CreateViewProvider above; any other IViewProvider
    /// throws InvalidCastException.
    /// </summary>
    void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder)
    {
        ((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);
    }

    Folder ISearchViewProvider.ResolvePath(string folderPath)
    {
        // Paths are resolved through the binding account, so a search view can reach folders
        // outside this mail account.
        return bindingAccount.GetFolder(folderPath);
    }

    #endregion

    #region CatchAll

    public bool CatchAllEnabled
    {
        get { return MailConfiguration.CatchAllEnabled; }
    }

    #endregion
}
