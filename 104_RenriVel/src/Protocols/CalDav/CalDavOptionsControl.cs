/*
 * Binds the CalDAV account settings page to a configuration object and a live account, and writes
 * edits back only when asked. The constructor fills the inputs from the configuration and
 * subscribes to configuration and folder-path events. OnCreateControl then sets the radio buttons
 * and default-folder rows. While the page is open, the four default-folder fields hold pending
 * selections that differ from the configuration until Apply. Modified compares inputs and fields
 * with the configuration. Apply writes them back, taking the account offline during the change and
 * possibly back online afterwards. Close unsubscribes both events and applies only on OK.
 */
using System;
using System.Buffers;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Protocols.CalDav.Resources;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;
using RenriVel.Protocols.Common;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls;
using RenriVel.UI.Schedule;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Protocols.CalDav;

internal partial class CalDavOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource
{
    /// <summary>
    /// Bitwise union of the four folder types this page can pick defaults for.
    /// </summary>
    private const FolderType folderTypes = FolderType.Event |
                                           FolderType.Contact |
                                           FolderType.Task |
                                           FolderType.Note;

    /// <summary>
    /// Live account used for folder lookups, online state, delegation support and default-path
    /// updates; the constructor dereferences it, so it must not be null there.
    /// </summary>
    private readonly CalDavAccount account;
    private readonly CalDavAccountConfiguration accountConfiguration;

    /// <summary>
    /// Pending default-folder paths. Each starts as the configuration value, is replaced by a
    /// folder dialog, and is compared with the configuration by Modified and Apply.
    /// </summary>
    private string defaultCalendarFolderPath;
    private string defaultTaskFolderPath;
    private string defaultContactFolderPath;
    private string defaultNoteFolderPath;

    public CalDavOptionsControl(CalDavAccountConfiguration accountConfiguration, CalDavAccount account)
    {
        // Designer controls must exist before any of the assignments below touch them.
        InitializeComponent();

        this.account = account;
        this.accountConfiguration = accountConfiguration;

        label_Url.Text = string.Format(CalDav_base.AddressTitle, accountConfiguration.ProtocolName);
        // These two subscriptions are removed in Close; until then, configuration or account
        // changes repaint the page.
        accountConfiguration.PropertyChanged += Configuration_PropertyChanged;
        account.SpecialFolderPathChanged += Account_SpecialFolderPathChanged;

        text_Location.Text = accountConfiguration.Host;
        text_LoginName.Text = accountConfiguration.Credentials.Username;
        text_Password.Text = accountConfiguration.Credentials.RevealPassword();

        check_UseClientScheduling.Checked = accountConfiguration.UseClientScheduling;
        check_SupportsDateInTaskDueDate.Checked = accountConfiguration.SupportsDateInTaskDueDate;

        // With no binding configuration there is nothing to borrow credentials from, so that
        // choice is hidden.
        if (accountConfiguration.BindingConfigurationUID == null)
            radio_UseIdentityCredentials.Visible = false;

        // Stays hidden until OnCreateControl runs the folder updates, which set it from
        // AnyFolderVisible.
        group_Folders.Visible = false;
        // An unknown server capability (null) counts as false, so the task option is shown unless
        // the server is known to support dates in due dates.
        group_Tasks.Visible = !accountConfiguration.ServerSupportsDateInTaskDueDate.GetValueOrDefault();
        group_Delegation.Visible = account.SupportsDelegation;
    }

    /// <summary>
    /// True when AllowedFolderTypes shares any bit with the mask 60. All four folder rows and the
    /// Folders group use this one test, not their own type check.
    /// </summary>
    private bool AnyFolderVisible => ((int)account.AllowedFolderTypes & 60) != 0;

    /// <summary>
    /// Reloads the pending calendar path from the configuration, discarding any unapplied dialog
    /// choice. The text is refreshed only when events are allowed; row visibility follows
    /// AnyFolderVisible either way.
    /// </summary>
    private void UpdateDefaultCalendarFolderUI()
    {
        using (new LayoutSuspender(this))
        {
            var folder = Program.AccountManager.GetFolder(defaultCalendarFolderPath = accountConfiguration.DefaultCalendarPath);
            if ((account.AllowedFolderTypes & FolderType.Event) != 0)
                text_DefaultCalendar.Text = GetFolderDisplayPath(folder);

            label_Calendar.Visible = 
                text_DefaultCalendar.Visible = 
                    button_SelectCalendar.Visible = 
                        group_Folders.Visible = AnyFolderVisible;
        }
    }

    /// <summary>
    /// Same pattern as the calendar update, for the tasks row and its pending path.
    /// </summary>
    private void UpdateDefaultTasksFolderUI()
    {
        using (new LayoutSuspender(this))
        {
            var folder = Program.AccountManager.GetFolder(defaultTaskFolderPath = accountConfiguration.DefaultTasksPath);
            if ((account.AllowedFolderTypes & FolderType.Task) != 0)
                text_DefaultTasks.Text = GetFolderDisplayPath(folder);

            label_Task.Visible = 
                text_DefaultTasks.Visible = 
                    button_SelectTasks.Visible = 
                        group_Folders.Visible = AnyFolderVisible;
        }
    }

    /// <summary>
    /// Same pattern as the calendar update, for the contacts row and its pending path.
    /// </summary>
    private void UpdateDefaultContactsFolderUI()
    {
        using (new LayoutSuspender(this))
        {
            var folder = Program.AccountManager.GetFolder(defaultContactFolderPath = accountConfiguration.DefaultContactsPath);
            if ((account.AllowedFolderTypes & FolderType.Contact) != 0)
                text_DefaultContacts.Text = GetFolderDisplayPath(folder);

            label_Contact.Visible = 
                text_DefaultContacts.Visible = 
                    button_SelectContacts.Visible = 
                        group_Folders.Visible = AnyFolderVisible;
        }
    }

    /// <summary>
    /// Same pattern as the calendar update, for the notes row and its pending path.
    /// </summary>
    private void UpdateDefaultNotesFolderUI()
    {
        using (new LayoutSuspender(this))
        {
            var folder = Program.AccountManager.GetFolder(defaultNoteFolderPath = accountConfiguration.DefaultNotesPath);
            if ((account.AllowedFolderTypes & FolderType.Note) != 0)
                text_DefaultNotes.Text = GetFolderDisplayPath(folder);

            label_Note.Visible = 
                text_DefaultNotes.Visible = 
                    button_SelectNotes.Visible = 
                        group_Folders.Visible = AnyFolderVisible;
        }
    }

    /// <summary>
    /// Clears all three radios first, so a model value outside the three cases leaves none checked.
    /// AccountCredentialsModel then reads that state as UseAccountDefaults.
    /// </summary>
    private void UpdateCredentialsModelUI()
    {
        radio_Anonymous.Checked = false;
        radio_UseIdentityCredentials.Checked = false;
        radio_UseAccountCredentials.Checked = false;

        switch (accountConfiguration.AccountCredentialsModel)
        {
            case CredentialsModelTypes.Anonymous:
                radio_Anonymous.Checked = true;
                break;

            case CredentialsModelTypes.UseBindingAccount:
                radio_UseIdentityCredentials.Checked = true;
                break;

            case CredentialsModelTypes.UseAccountDefaults:
                radio_UseAccountCredentials.Checked = true;
                break;
        }
    }

    /// <summary>
    /// Deferred to control creation so the folder lookups and panel alignment run once the control
    /// is being shown. The constructor only fills plain values.
    /// </summary>
    protected override void OnCreateControl()
    {
        base.OnCreateControl();

        using (new LayoutSuspender(this))
        {
            UpdateCredentialsModelUI();
            UpdateDefaultCalendarFolderUI();
            UpdateDefaultTasksFolderUI();
            UpdateDefaultContactsFolderUI();
            UpdateDefaultNotesFolderUI();
            // Re-aligned on font changes too, because new text sizes shift the label columns of
            // the two tables.
            AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
        }
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);
        AlignTableLayoutPanels(tableLayoutPanel1, tableLayoutPanel2);
    }

    /// <summary>
    /// Events with an empty or whitespace property name are ignored. Others are queued through
    /// SafeBeginInvoke, and only the matching input is refreshed. A changed default path overwrites
    /// the pending selection for that folder.
    /// </summary>
    private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(e.PropertyName))
            return;

        this.SafeBeginInvoke(() =>
        {
            if (e.PropertyName == nameof(CalDavAccountConfiguration.Credentials))
            {
                text_LoginName.Text = accountConfiguration.Credentials.Username;
                text_Password.Text = accountConfiguration.Credentials.RevealPassword();
            }
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.UseClientScheduling))
                check_UseClientScheduling.Checked = accountConfiguration.UseClientScheduling;
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.SupportsDateInTaskDueDate))
                check_SupportsDateInTaskDueDate.Checked = accountConfiguration.SupportsDateInTaskDueDate;
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.ServerSupportsDateInTaskDueDate))
                group_Tasks.Visible = !accountConfiguration.ServerSupportsDateInTaskDueDate.GetValueOrDefault();
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.DavOptions))
                group_Delegation.Visible = account.SupportsDelegation;
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.AccountCredentialsModel))
                UpdateCredentialsModelUI();
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.DefaultCalendarPath))
                UpdateDefaultCalendarFolderUI();
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.DefaultTasksPath))
                UpdateDefaultTasksFolderUI();
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.DefaultContactsPath))
                UpdateDefaultContactsFolderUI();
            else if (e.PropertyName == nameof(CalDavAccountConfiguration.DefaultNotesPath))
                UpdateDefaultNotesFolderUI();
        });
    }

    /// <summary>
    /// Only the folder type is used. The path is re-read from the configuration rather than taken
    /// from newPath.
    /// </summary>
    private void Account_SpecialFolderPathChanged(IAccountWithFolder account, SpecialFolderType type, string oldPath, string newPath)
    {
        this.SafeBeginInvoke(() =>
        {
            switch (type)
            {
                case SpecialFolderType.DefaultCalendar:
                    UpdateDefaultCalendarFolderUI();
                    break;

                case SpecialFolderType.DefaultTasks:
                    UpdateDefaultTasksFolderUI();
                    break;

                case SpecialFolderType.DefaultContacts:
                    UpdateDefaultContactsFolderUI();
                    break;

                case SpecialFolderType.DefaultNotes:
                    UpdateDefaultNotesFolderUI();
                    break;
            }
        });
    }

    /// <summary>
    /// Derived from the radios in priority order. Anonymous wins, then identity, and
    /// UseAccountDefaults is the fallback even when no radio is checked.
    /// </summary>
    protected override CredentialsModelTypes AccountCredentialsModel
    {
        get
        {
            if (radio_Anonymous.Checked)
                return CredentialsModelTypes.Anonymous;

            if (radio_UseIdentityCredentials.Checked)
                return CredentialsModelTypes.UseBindingAccount;

            return CredentialsModelTypes.UseAccountDefaults;
        }
    }

    /// <summary>
    /// Returns true at the first input that differs from the configuration. For example, an empty
    /// password box while the saved credentials have SaveSecret set counts as modified.
    /// </summary>
    public override bool Modified
    {
        get
        {
            if (accountConfiguration.Host != text_Location.Text)
                return true;

            if (accountConfiguration.AccountCredentialsModel != AccountCredentialsModel)
                return true;

            if (accountConfiguration.Credentials.Username != text_LoginName.Text)
                return true;

            if (accountConfiguration.Credentials.RevealPassword() != text_Password.Text)
                return true;

            if (accountConfiguration.Credentials.SaveSecret != !string.IsNullOrEmpty(text_Password.Text))
                return true;

            if (accountConfiguration.DefaultCalendarPath != defaultCalendarFolderPath)
                return true;

            if (accountConfiguration.DefaultTasksPath != defaultTaskFolderPath)
                return true;

            if (accountConfiguration.DefaultContactsPath != defaultContactFolderPath)
                return true;

            if (accountConfiguration.DefaultNotesPath != defaultNoteFolderPath)
                return true;

            if (accountConfiguration.UseClientScheduling != check_UseClientScheduling.Checked)
                return true;

            if (accountConfiguration.SupportsDateInTaskDueDate != check_SupportsDateInTaskDueDate.Checked)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Does nothing unless Modified. Otherwise it writes every input back, even those that did not
    /// change.
    /// </summary>
    public override void Apply()
    {
        if (Modified)
        {
            bool resume = false;
            OfflineReason offlineReason = default;

            // When the account is online it is taken offline for the change and resume is set.
            // When it is offline, offlineReason keeps the reason for the check at the end.
            if (account != null && account.GetOnlineState(out offlineReason))
            {
                account.GoOffline(OfflineReason.ConfigurationChanged);

                resume = true;
            }

            // Compares the untrimmed text with the stored values, so a trailing space alone also
            // resets the principal URI and bootstrap state.
            if (accountConfiguration.Host != text_Location.Text ||
                accountConfiguration.Credentials.Username != text_LoginName.Text)
            {
                accountConfiguration.PrincipalUri = null;
                accountConfiguration.FinishedBootstrap = false;
            }

            // The secret is saved only when the password box is not empty.
            var password = Sensitive.From(text_Password.Text);

            accountConfiguration.Host = text_Location.Text.Trim();
            accountConfiguration.AccountCredentialsModel = AccountCredentialsModel;
            accountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password, text_LoginName.Text.Trim(), password, !password.IsClear());
            accountConfiguration.UseClientScheduling = check_UseClientScheduling.Checked;
            accountConfiguration.SupportsDateInTaskDueDate = check_SupportsDateInTaskDueDate.Checked;

            // Runs after the configuration fields are written. A default changes only when the
            // pending path differs from the configuration and is not null. It goes through the
            // account with UserSet priority, not by setting the configuration directly.
            if (account != null)
            {
                if (accountConfiguration.DefaultCalendarPath != defaultCalendarFolderPath &&
                    defaultCalendarFolderPath != null)
                {
                    account.UpdateDefaultPath(SpecialFolderType.DefaultCalendar, DefaultFolderPriority.UserSet, defaultCalendarFolderPath);
                }

                if (accountConfiguration.DefaultTasksPath != defaultTaskFolderPath &&
                    defaultTaskFolderPath != null)
                {
                    account.UpdateDefaultPath(SpecialFolderType.DefaultTasks, DefaultFolderPriority.UserSet, defaultTaskFolderPath);
                }

                if (accountConfiguration.DefaultContactsPath != defaultContactFolderPath &&
                    defaultContactFolderPath != null)
                {
                    account.UpdateDefaultPath(SpecialFolderType.DefaultContacts, DefaultFolderPriority.UserSet, defaultContactFolderPath);
                }

                if (accountConfiguration.DefaultNotesPath != defaultNoteFolderPath &&
                    defaultNoteFolderPath != null)
                {
                    account.UpdateDefaultPath(SpecialFolderType.DefaultNotes, DefaultFolderPriority.UserSet, defaultNoteFolderPath);
                }
            }

            // Example: an account that was online goes offline for the edit, has resume set, and
            // is brought back online here.
            if (account != null)
            {
                // The account goes online if it was online before, or if it was offline because of
                // a connection (certificate) or sign-in problem. The new settings may resolve those two cases.
                // An account the user put offline for another reason stays offline.
                if (resume || offlineReason == OfflineReason.BrokenConnection || offlineReason == OfflineReason.AuthenticationError)
                    account.GoOnline();
            }
        }
    }

    /// <summary>
    /// Unsubscribing before Apply means property changes raised by Apply do not repaint this page.
    /// It also means neither event source keeps a reference to the page.
    /// </summary>
    public override void Close(DialogResult result)
    {
        accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;
        account.SpecialFolderPathChanged -= Account_SpecialFolderPathChanged;

        if (result == DialogResult.OK)
            Apply();
    }

    public event EventHandler AccountChanged
    {
        add { }
        remove { }
    }

    /// <summary>
    /// Builds a new configuration from the current inputs on every read, with trimmed host and user
    /// name. The principal URI is cleared, and priority, logging flag and configuration UID are
    /// copied from the edited configuration.
    /// </summary>
    public IAccountConfiguration AccountConfiguration => new CalDavAccountConfiguration(string.Empty,
        new CredentialsConfiguration(SecretType.Password, text_LoginName.Text.Trim(), Sensitive.From(text_Password.Text), !string.IsNullOrEmpty(text_Password.Text)),
        true,
        text_Location.Text.Trim(),
        AccountCredentialsModel, 
        new NotificationSettingCollection(), accountConfiguration.Priority)
    {
        PrincipalUri = null,
        EnableLog = accountConfiguration.EnableLog,
        ConfigurationUID = accountConfiguration.ConfigurationUID
    };

    /// <summary>
    /// The cast throws if a configuration of another type is passed. Host, credentials and model
    /// come from the argument; the two check boxes are read from the field.
    /// </summary>
    public void ApplyChanges(IAccountConfiguration accountConfigurations)
    {
        var configuration = (CalDavAccountConfiguration)accountConfigurations;

        switch (configuration.AccountCredentialsModel)
        {
            case CredentialsModelTypes.Anonymous:
                radio_Anonymous.Checked = true;
                break;

            case CredentialsModelTypes.UseAccountDefaults:
                radio_UseAccountCredentials.Checked = true;
                break;

            case CredentialsModelTypes.UseBindingAccount:
                radio_UseIdentityCredentials.Checked = true;
                break;
        }

        text_LoginName.Text = configuration.Credentials.Username;
        text_Password.Text = configuration.Credentials.RevealPassword();
        text_Location.Text = configuration.Host;
        check_UseClientScheduling.Checked = accountConfiguration.UseClientScheduling;
        check_SupportsDateInTaskDueDate.Checked = accountConfiguration.SupportsDateInTaskDueDate;
    }

    public override bool ValidateInput()
    {
        if (!Uri.TryCreate(text_Location.Text, UriKind.Absolute, out Uri result) ||
            result.Scheme != "http" && result.Scheme != "https")
        {
            MessageBox.Show(ParentForm, Forms.PleaseEnterValidCalDavUrl, Forms.InputValidation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Shared by all three radios and fires on both unchecking and checking. The final state
    /// depends only on whether account credentials are selected.
    /// </summary>
    private void radio_Authentication_CheckChanged(object sender, EventArgs e)
    {
        text_LoginName.Enabled = radio_UseAccountCredentials.Checked;
        text_Password.Enabled = radio_UseAccountCredentials.Checked;
    }

    /// <summary>
    /// Opens the picker at the pending path. A confirmed choice updates only the pending field and
    /// text box, and the configuration changes later in Apply.
    /// </summary>
    private void button_SelectCalendar_Click(object sender, EventArgs e)
    {
        var folder = Program.AccountManager.GetFolder(defaultCalendarFolderPath);

        if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, folder, FolderType.Event,
                Accounts_base.TheFolderYouSelectedDoesnt, out Folder selectFolder))
        {
            defaultCalendarFolderPath = selectFolder.Path;
            text_DefaultCalendar.Text = GetFolderDisplayPath(selectFolder);
        }
    }

    /// <summary>
    /// Same flow as the calendar picker, restricted to task folders.
    /// </summary>
    private void button_SelectTask_Click(object sender, EventArgs e)
    {
        var folder = Program.AccountManager.GetFolder(defaultTaskFolderPath);

        if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, folder, FolderType.Task,
                Accounts_base.TheFolderYouSelectedDoesntTask, out Folder selectFolder))
        {
            defaultTaskFolderPath = selectFolder.Path;
            text_DefaultTasks.Text = GetFolderDisplayPath(selectFolder);
        }
    }

    /// <summary>
    /// Same flow as the calendar picker, restricted to note folders.
    /// </summary>
    private void button_SelectNote_Click(object sender, EventArgs e)
    {
        var folder = Program.AccountManager.GetFolder(defaultNoteFolderPath);

        if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, folder, FolderType.Note,
                Accounts_base.TheFolderYouSelectedDoesntNote, out Folder selectFolder))
        {
            defaultNoteFolderPath = selectFolder.Path;
            text_DefaultNotes.Text = GetFolderDisplayPath(selectFolder);
        }
    }

    /// <summary>
    /// Same flow as the calendar picker, restricted to contact folders.
    /// </summary>
    private void button_SelectContact_Click(object sender, EventArgs e)
    {
        var folder = Program.AccountManager.GetFolder(defaultContactFolderPath);

        if (CommonOperations.ShowDefaultFolderDialog(TopLevelControl, account, folder, FolderType.Contact,
                Accounts_base.TheFolderYouSelectedDoesntContact, out Folder selectFolder))
        {
            defaultContactFolderPath = selectFolder.Path;
            text_DefaultContacts.Text = GetFolderDisplayPath(selectFolder);
        }
    }

    /// <summary>
    /// Strips the account folder's display path from the front of the folder's display path. For
    /// example, "/Work" and "/Work/Calendar" give "/Calendar". Returns empty for a null folder, no
    /// account folder, an empty account path, or a prefix that does not match when case is ignored.
    /// </summary>
    private static string GetFolderDisplayPath(Folder folder)
    {
        if (folder == null)
            return string.Empty;

        if (folder.AccountFolder != null)
        {
            int length = folder.AccountFolder.DisplayPath.Length;

            if (length <= 0 || !folder.DisplayPath.StartsWith(folder.AccountFolder.DisplayPath, StringComparison.OrdinalIgnoreCase))
                return string.Empty;

            return folder.DisplayPath.Substring(length);
        }

        return string.Empty;
    }

    /// <summary>
    /// Modal dialog owned by this page; the using block disposes it once it closes.
    /// </summary>
    private void buttonDelegationShow_Click(object sender, EventArgs e)
    {
        using (var delegation = new FormDelegation(account))
            delegation.ShowDialog(this);
    }
}
