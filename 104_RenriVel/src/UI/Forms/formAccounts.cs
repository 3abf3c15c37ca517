/*
 * Runs the account manager window, which lists account configurations in a data grid and shows
 * each account's options control beside it. OnLoad fills a bindable list from the account manager,
 * sorted by priority, binds it to the grid and then subscribes to collection changes, so accounts
 * added or removed elsewhere are mirrored through a queued handler. Selecting a row builds that
 * account's options control the first time and keeps it in accountToControl, so edits survive
 * switching rows until Apply, closing or an export applies them. Toolbar handlers add, remove,
 * reorder, set the default, and export accounts to XML or to a QR code dialog. Grid cells are
 * drawn through callbacks that read names, avatars and fonts from the cached controls and the
 * account manager.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Exporters.Settings;
using RenriVel.Scheduler;
using RenriVel.Scheduler.Tasks;
using RenriVel.Security;
using RenriVel.Sync;
using RenriVel.Settings;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage;
using MessageBox = RenriVel.Common.UI.MessageBox;
using OptionsControl = RenriVel.Common.UI.OptionsControl;

namespace RenriVel.UI.Forms;

public partial class formAccounts : BorderlessBaseFormWithToolbar
{
    /// <summary>
    /// QR export dialog for one or more mail accounts; its check boxes choose which parts of the
    /// accounts go into the exporter returned by GetExporter.
    /// </summary>
    private class FormAccountQRExport : FormQRExport
    {
        /// <summary>
        /// Flags gathered across all exported accounts and their nested configurations; passed by
        /// ref so each recursive call adds to the same pair of values.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        internal struct AccountQRExportProperties
        {
            public bool hasAvatars;
            public bool hasPasswords;
        }

        /// <summary>
        /// Accounts handed in by the caller; also used to build the exporter's explicit account
        /// list.
        /// </summary>
        private readonly List<MailAccountConfiguration> mailAccountConfigurations;
        private readonly ControlCheckBox checkIncludePasswords;
        private readonly ControlCheckBox checkIncludeCertificates;
        private readonly ControlCheckBox checkIncludePrivateKeys;
        private readonly ControlCheckBox checkIncludeAccountAvatars;
        private readonly ControlCheckBox checkIncludeSignatures;
        private readonly ControlCheckBox checkIncludeTemplates;

        /// <summary>
        /// Builds the option check boxes and adds them to the base form's options panel in display
        /// order; the public constructor chains here and then overrides the checked and enabled
        /// states.
        /// </summary>
        private FormAccountQRExport()
        {
            this.checkIncludePasswords = new ControlCheckBox() { Checked = true, Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludePasswordsOption };
            this.checkIncludeCertificates = new ControlCheckBox() { Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludeCertificatesOption };
            // Starts disabled and indented because private keys only make sense when certificates
            // are included; the CheckedChanged handler below turns it on.
            this.checkIncludePrivateKeys = new ControlCheckBox() { Enabled = false, Margin = new Padding(25, 5, 3, 5), Text = RenriVel.Resources.UI.QRCodeExport.Settings_IncludePrivateKeysOption };
            this.checkIncludeAccountAvatars = new ControlCheckBox() { Checked = true, Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludeAvatarOption };
            this.checkIncludeSignatures = new ControlCheckBox() { Checked = true, Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludeSignaturesOption };
            this.checkIncludeTemplates = new ControlCheckBox() { Checked = true, Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludeTemplatesOption };

            labelCaption.Text = RenriVel.Resources.UI.QRCodeExport.Account_Title;
            labelDescription.Text = RenriVel.Resources.UI.QRCodeExport.Account_Description;

            panelOptions.Controls.Add(checkIncludePasswords);
            panelOptions.Controls.Add(checkIncludeAccountAvatars);
            panelOptions.Controls.Add(checkIncludeSignatures);
            panelOptions.Controls.Add(checkIncludeTemplates);
            panelOptions.Controls.Add(checkIncludeCertificates);
            panelOptions.Controls.Add(checkIncludePrivateKeys);

            // Keeps the private-key box tied to the certificate box: unchecking certificates
            // disables and clears it, and checking certificates enables it but leaves it
            // unchecked.
            checkIncludeCertificates.CheckedChanged += (s, e) =>
            {
                checkIncludePrivateKeys.Enabled = checkIncludeCertificates.Checked;

                if (!checkIncludeCertificates.Checked)
                {
                    checkIncludePrivateKeys.Checked = false;
                }
            };
        }

        /// <summary>
        /// Prepares QR code for exporting a single account, or when <paramref name="mailAccountConfigurations"/> is greater than 1 it is in multi-account mode.
        /// </summary>
        /// <param name="mailAccountConfigurations">The accounts to export.</param>
        public FormAccountQRExport(List<MailAccountConfiguration> mailAccountConfigurations) : this()
        {
            this.mailAccountConfigurations = mailAccountConfigurations;

            // Count decides the titles: more than one gives the plural caption and avatar text
            // with the count, exactly one uses that account's name, and zero leaves the default
            // texts.
            if (this.mailAccountConfigurations.Count > 1)
            {
                labelCaption.Text = string.Format(RenriVel.Resources.UI.QRCodeExport.Accounts_Title, this.mailAccountConfigurations.Count);
                checkIncludeAccountAvatars.Text = RenriVel.Resources.UI.QRCodeExport.Account_IncludeAvatarsOption;
                Text = string.Format(RenriVel.Resources.UI.Forms.AccountQRExportTitleCount, this.mailAccountConfigurations.Count);
            }
            else if (this.mailAccountConfigurations.Count == 1)
            {
                Text = string.Format(RenriVel.Resources.UI.Forms.AccountQRExportTitle, this.mailAccountConfigurations.First().AccountName);
            }

            // Both flags begin false and can only be switched on by
            // QRCheckAccountForExportProperties, so a single account that has an avatar enables
            // the avatar option for the whole set.
            AccountQRExportProperties initialProps = default;
            initialProps.hasAvatars = false;
            initialProps.hasPasswords = false;

            bool hasSignatures = false;
            bool hasTemplates = false;

            foreach (var accountConfig in mailAccountConfigurations)
            {
                QRCheckAccountForExportProperties(accountConfig, ref initialProps);

                // The |= keeps the flag true once any account has at least one signature or
                // template preset.
                hasSignatures |= accountConfig.SignaturePresets.Count > 0;
                hasTemplates |= accountConfig.TemplatePresets.Count > 0;
            }

            var settingsExport = new SettingsExport();
            // One certificate check per account; the results decide the certificate and
            // private-key options below.
            var certProps = this.mailAccountConfigurations.Select(x => settingsExport.HasCertificateCandidatesForAccount(x)).ToList();

            // Each option is enabled and checked together only when some account has that kind of
            // data, so an option with nothing to export is shown unchecked and greyed out.
            checkIncludeAccountAvatars.Enabled = checkIncludeAccountAvatars.Checked = initialProps.hasAvatars;
            checkIncludePasswords.Enabled = checkIncludePasswords.Checked = initialProps.hasPasswords;
            checkIncludeSignatures.Enabled = checkIncludeSignatures.Checked = hasSignatures;
            checkIncludeTemplates.Enabled = checkIncludeTemplates.Checked = hasTemplates;
            checkIncludeCertificates.Enabled = checkIncludeCertificates.Checked = certProps.Any(c => c.hasAnyCandidate);
            // Runs after the certificate box is set, so private keys are offered only when
            // certificates are included and at least one account needs a private key; this
            // overrides whatever the CheckedChanged handler set a moment earlier.
            checkIncludePrivateKeys.Enabled = checkIncludePrivateKeys.Checked = checkIncludeCertificates.Checked && certProps.Any(c => c.needsPrivateKey);
        }

        /// <summary>
        /// Sets the avatar flag for a non-empty avatar and the password flag when credentials save
        /// a secret, then walks into each sub-configuration of a binding configuration, so nested
        /// accounts count as well.
        /// </summary>
        internal static void QRCheckAccountForExportProperties(IAccountConfiguration config, ref AccountQRExportProperties p)
        {
            if (config is IAccountConfigurationWithAvatar withAvatar)
            {
                var avatar = withAvatar.Avatar;
                // A null avatar or a zero-length one both count as no avatar.
                if (avatar is not null && avatar.Length > 0)
                {
                    p.hasAvatars = true;
                }
            }

            if (config.Credentials.SaveSecret)
            {
                p.hasPasswords = true;
            }

            if (config is IBindingAccountConfiguration binding)
            {
                foreach (var subConfig in binding.AccountConfigurations)
                {
                    QRCheckAccountForExportProperties(subConfig, ref p);
                }
            }
        }

        /// <summary>
        /// Builds the exporter from the current check boxes at export time; signatures and
        /// templates are exported only as far as the exported accounts reference them, and none at
        /// all when both boxes are unchecked.
        /// </summary>
        protected override SettingsExport GetExporter()
        {
            return new SettingsExport
            {
                // always encrypt when exporting from manager
                IncludePassword = checkIncludePasswords.Checked ? PasswordExport.EncryptedByCustomPassword : PasswordExport.No,
                IncludeOAuthRefreshToken = checkIncludePasswords.Checked,
                IncludeAvatars = checkIncludeAccountAvatars.Checked,
                ExplicitAccounts = mailAccountConfigurations.OfType<IAccountConfiguration>().ToList(),
                ExportAccounts = true,
                ExportSignaturesAndTemplates = checkIncludeSignatures.Checked || checkIncludeTemplates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None,
                IncludeSignatures = checkIncludeSignatures.Checked,
                IncludeTemplates = checkIncludeTemplates.Checked,
                ExportCertificates = checkIncludeCertificates.Checked ? ExportSet.ReferencedByAccountsOnly : ExportSet.None,
                ExportPrivateKeys = checkIncludePrivateKeys.Checked
            };
        }
    }

    /// <summary>
    /// Marks a batch of accounts being added; while the returned object is undisposed, only the
    /// first account added in the batch gets selected in the grid. The flag is static, so it
    /// affects the form whichever instance is open.
    /// </summary>
    public static IDisposable BeginBulkAdd()
    {
        bulkAddSelected = false;
        bulkAdding = true;
        // Disposing clears only bulkAdding; bulkAddSelected stays as it is until the next batch
        // resets it here.
        return RenriVel.Utils.ActionDisposable.Create(() => bulkAdding = false);
    }

    /// <summary>
    /// Account whose options control is currently visible; the selection handler compares it with
    /// the newly focused item to skip repeated events.
    /// </summary>
    private RenriVel.Accounts.IAccountConfiguration currentAccount;
    /// <summary>
    /// Semibold font for the default account's name; built in setFonts together with accountFont.
    /// </summary>
    private Font boldFont;
    private Font accountFont;
    private DataGridColumn iconColumn;
    private DataGridColumn accountNameColumn;
    private DataGridColumn accountTypeColumn;

    /// <summary>
    /// Root configuration to focus when the form first loads; set only by ShowAccountProperties
    /// before Show.
    /// </summary>
    private IAccountConfiguration preselectedAccountRoot;
    /// <summary>
    /// Configuration whose options page should be opened inside the mail control; consumed and
    /// cleared the first time a mail control is shown.
    /// </summary>
    private IAccountConfiguration preselectedAccount;

    /// <summary>
    /// Guard that stops the padding handler from reacting to its own assignment.
    /// </summary>
    private bool settingPadding;

    /// <summary>
    /// Avatar size in unscaled pixels; scaled per display when images are produced and used
    /// unscaled to centre the icon in a row.
    /// </summary>
    private const int ICON_SIZE = 32;

    private JsonConfigurationCollection<RenriVel.Accounts.IAccountConfiguration> accountConfigurations;

    /// <summary>
    /// True while the move buttons rewrite priorities, so the property-changed handler does not
    /// re-sort the list during the manual swap.
    /// </summary>
    private bool changingPriority;

    /// <summary>
    /// Lazily filled cache of options controls, one per account that has been selected; entries
    /// leave only through RemoveAccountControl, and Dispose closes them.
    /// </summary>
    private readonly Dictionary<IAccountConfiguration, OptionsControl> accountToControl = new Dictionary<IAccountConfiguration, OptionsControl>();
    /// <summary>
    /// The grid's data source; its order is the display order and follows account priority.
    /// </summary>
    private readonly BindableList<RenriVel.Accounts.IAccountConfiguration> accountList = new BindableList<RenriVel.Accounts.IAccountConfiguration>();
    private readonly Color gray = Color.FromArgb(72, 72, 72);

    /// <summary>
    /// Static and read by the collection-changed handler at event time; volatile so the value set
    /// by BeginBulkAdd is read fresh.
    /// </summary>
    private static volatile bool bulkAdding;
    /// <summary>
    /// Records whether the current batch has already selected its first added account.
    /// </summary>
    private static bool bulkAddSelected;

    /// <summary>
    /// Reads the focused configuration; the setter focuses the given configuration and, when the
    /// grid accepts it, makes it the only selected row, inside BeginUpdate/EndUpdate so the grid
    /// redraws once.
    /// </summary>
    private RenriVel.Accounts.IAccountConfiguration SelectedAccount
    {
        get
        {
            return dataGridAccounts.FocusedItem as IAccountConfiguration;
        }
        set
        {
            dataGridAccounts.BeginUpdate();
            dataGridAccounts.FocusedItem = value;
            // FocusedItem stays null when the value is not in the grid, and then the current
            // selection is left untouched.
            if (dataGridAccounts.FocusedItem != null)
            {
                dataGridAccounts.SelectedRows.Clear();
                dataGridAccounts.SelectedRows.Add(dataGridAccounts.FocusedIndex);
            }
            dataGridAccounts.EndUpdate();
        }
    }

    /// <summary>
    /// Private, so windows are created only through ShowAccountProperties, which keeps a single
    /// instance in openedForm.
    /// </summary>
    private formAccounts()
    {
        InitializeComponent();

        stripButton_ActionButton.ImageList = RenriVel.MultiResImageResources.Save;
        stripButton_NewAccount.ImageList = RenriVel.MultiResImageResources.New;
        stripButton_Apply.ImageList = RenriVel.MultiResImageResources.Tick;
        stripButton_SetAsDefault.ImageList = RenriVel.MultiResImageResources.Star;
        stripButton_MoveUp.ImageList = RenriVel.MultiResImageResources.Up;
        stripButton_MoveDown.ImageList = RenriVel.MultiResImageResources.Down;
        stripButton_SaveAs.ImageList = RenriVel.MultiResImageResources.Save;
        stripButton_QRExport.ImageList = RenriVel.MultiResImageResources.QRCodeTransparent;
        stripButton_Remove.ImageList = RenriVel.MultiResImageResources.Trash;

        // At design time the icon, culture hook and availability checks are skipped, so the
        // designer can build the form without the running application.
        if (!UIUtils.DesignMode)
        {
            Icon = RenriVel.BrandingUtils.ApplicationIcon;

            RenriVel.Utils.CultureChanger.Instance.CultureChanged += Instance_CultureChanged;

            // Export buttons are hidden, not just disabled, when the matching export feature is
            // unavailable.
            if (!FormQRExport.QRExportAvailable)
            {
                stripButton_QRExport.Visibility = ToolStripItemVisibility.Hide;
            }

            if (!wizardExport.XmlExportAvailable)
            {
                stripButton_SaveAs.Visibility = ToolStripItemVisibility.Hide;
            }
        }

        // Subscribed after InitializeComponent, so padding set from resources during
        // initialisation does not reach the handler.
        panelPadding.PaddingChanged += PanelPadding_PaddingChanged;
    }

    /// <summary>
    /// Reloads every cached options control, including hidden ones, so all of them show the new
    /// language.
    /// </summary>
    private void Instance_CultureChanged(object sender, EventArgs e)
    {
        foreach (var control in accountToControl.Values)
        {
            RenriVel.Utils.CultureChanger.Instance.ReloadUserControl(control);
        }
    }

    /// <summary>
    /// Vertically centres the avatar in a row: with a 48 pixel row the top padding is (48 - 32) / 2
    /// = 8. Integer division drops an odd pixel. iconColumn is null until OnLoad creates the
    /// columns.
    /// </summary>
    private void DataGridAccounts_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
    {
        if (iconColumn != null)
        {
            var rowHeightMargin = (dataGridAccounts.CurrentRowHeightUnscaled - ICON_SIZE) / 2;
            iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 48,
                new Padding(12, rowHeightMargin, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
        }
    }

    /// <summary>
    /// Opens the single account manager window, or brings back the open one; with a non-null
    /// account its root configuration is focused, so a sub-account selects the binding row that
    /// contains it.
    /// </summary>
    public static void ShowAccountProperties(IAccount? account)
    {
        if (openedForm != null)
        {
            if (account != null)
            {
                // For an already open form the root is focused right away, but no inner options
                // page is preselected.
                openedForm.SelectedAccount = account.GetRootAccount().Configuration;
            }

            openedForm.Restore();
            return;
        }

        var form = new formAccounts();
        openedForm = form;

        if (account != null)
        {
            // Remembered until OnLoad and the first selection, because the grid and its controls
            // do not exist yet at this point.
            form.preselectedAccount = account.Configuration;
            form.preselectedAccountRoot = account.GetRootAccount().Configuration;
        }

        form.Show();
    }

    private static formAccounts openedForm;

    /// <summary>
    /// Clears the static instance so the next ShowAccountProperties call builds a new form.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        openedForm = null;
        base.OnFormClosed(e);
    }

    /// <summary>
    /// Detaches every handler this form put on shared account objects and closes the cached options
    /// controls with Cancel before disposing them.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // The collection outlives the form, so the handler is removed even when not disposing
        // managed state; accountConfigurations is null if the form never loaded.
        if (!IsDisposed && this.accountConfigurations != null)
        {
            this.accountConfigurations.CollectionChanged -= Accounts_CollectionChanged;
        }

        if (disposing)
        {
            RenriVel.Utils.CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

            foreach (INotifyPropertyChanged account in accountList)
            {
                account.PropertyChanged -= AccountConfiguration_PropertyChanged;

                if (account is BindingAccountConfiguration bindingAccountConfiguration)
                {
                    foreach (var accountConfiguration in bindingAccountConfiguration.AccountConfigurations)
                    {
                        ((INotifyPropertyChanged)accountConfiguration).PropertyChanged -= BindingAccountConfiguration_PropertyChanged;
                    }
                }
            }

            if (components != null)
            {
                foreach (var control in accountToControl.Values)
                {
                    if (control is IAccountNamePreviewSource accountNamePreview)
                    {
                        accountNamePreview.AccountNameChanged -= AccountNamePreviewSource_AccountNameChanged;
                    }

                    if (control is MailOptionsControl mailControl)
                    {
                        mailControl.AvatarChanged -= MailOptionsControl_AvatarChanged;
                    }

                    control.Close(DialogResult.Cancel);

                    // Controls still in panel_Details are children of the form and are disposed
                    // with it by base.Dispose, so only controls outside the panel are disposed
                    // here.
                    if (!panel_Details.Controls.Contains(control))
                    {
                        control.Dispose();
                    }
                }

                components.Dispose();
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Order matters: fonts exist before cells paint, the list is filled before it is bound, and
    /// the collection handler is attached only after the initial fill so those accounts are not
    /// added twice.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        setFonts();

        accountConfigurations = Program.AccountManager.AccountConfigurations;

        // Hidden configuration types are filtered out, and the rest are listed in ascending
        // priority.
        foreach (var account in accountConfigurations
            .Where(x => ShowAccountInAccountList(x))
            .OrderBy(c => c.Priority))
        {
            AddAccountIntoList(account);
        }

        dataGridAccounts.BeginUpdate();

        iconColumn = new DataGridColumn("icon", "Icon", 48);
        iconColumn.UseFixedWidth = true;
        iconColumn.UseBindingImages = true;
        iconColumn.HorizontalAlign = HorizontalAlignment.Center;
        iconColumn.ContentVerticalAlign = VerticalAlignment.Center;
        dataGridAccounts.Columns.Add(iconColumn);

        accountNameColumn = new DataGridColumn("accountName", "Account name", 100);
        accountNameColumn.UseCustomBinding = true;
        // The name and type columns are placed as parts of the multi-line row; the type text uses
        // the gray color field.
        accountNameColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, 0, new Padding(0, 6, 3, 0), false, SystemColors.ControlText, TextFormatFlags.Default);
        dataGridAccounts.Columns.Add(accountNameColumn);

        accountTypeColumn = new DataGridColumn("accountType", "Account type", 100);
        accountTypeColumn.UseCustomBinding = true;
        accountTypeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 1, 0, new Padding(52, 4, 3, 0), false, gray, TextFormatFlags.Default);
        dataGridAccounts.Columns.Add(accountTypeColumn);

        // Binding after the columns exist lets the grid lay out all three columns for the bound
        // rows at once.
        dataGridAccounts.SetDataSource(accountList);

        if (accountList.Count > 0)
        {
            // The preselected root is tried first; if it is not in the list, nothing is focused
            // and the first row is chosen instead.
            if (preselectedAccountRoot != null)
            {
                SelectedAccount = preselectedAccountRoot;
            }

            if (dataGridAccounts.FocusedIndex < 0)
            {
                // Focusing a row raises FocusedIndexChanged, which builds and shows that account's
                // options control.
                dataGridAccounts.SelectFirst();
            }
        }

        dataGridAccounts.Select();

        dataGridAccounts.EndUpdate();

        accountConfigurations.CollectionChanged += Accounts_CollectionChanged;

        updateButtonsEnabledState();
    }

    /// <summary>
    /// Keeps web calendar, data file and DravaNor configurations out of the list both at load time
    /// and when accounts are added later.
    /// </summary>
    private static bool ShowAccountInAccountList(IAccountConfiguration accountConfiguration)
    {
        return !(accountConfiguration is RenriVel.Protocols.WebCal.WebCalAccountConfiguration)
            && !(accountConfiguration is DataFileAccountConfiguration)
            && !(accountConfiguration is RenriVel.Protocols.DravaNor.DravaNorAccountConfiguration); // We explicitly do not show DravaNor accounts
    }

    /// <summary>
    /// Pins panelPadding to a one-pixel left padding, which leaves room for the line drawn in
    /// panelPadding_Paint; any other padding set on the panel is replaced.
    /// </summary>
    private void PanelPadding_PaddingChanged(object sender, EventArgs e)
    {
        if (this.settingPadding)
        {
            return;
        }

        // Setting Padding raises PaddingChanged again; the flag makes that nested call return at
        // once instead of recursing.
        this.settingPadding = true;
        panelPadding.Padding = new Padding(1, 0, 0, 0);
        this.settingPadding = false;
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        var keyEvent = new KeyEventArgs(keyData);
        // Escape closes the window through the normal FormClosing path, so unsaved changes still
        // prompt; returning true marks the key as handled.
        if (keyEvent.KeyCode == Keys.Escape)
        {
            Close();
            return true;
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override void OnFontChanged(EventArgs e)
    {
        base.OnFontChanged(e);

        setFonts();
    }

    /// <summary>
    /// Both fonts are 1.1 times the form font, for example 9 pt becomes 9.9 pt, and are rebuilt on
    /// every font change so the grid follows scaling.
    /// </summary>
    private void setFonts()
    {
        boldFont = RenriVel.Common.UI.FontCache.TryCreateSemiboldFont(Font.Name, Font.SizeInPoints * 1.1f);
        accountFont = RenriVel.Common.UI.FontCache.CreateFont(Font.FontFamily, Font.SizeInPoints * 1.1f);
    }

    /// <summary>
    /// Adds the configuration to the bound list and subscribes to it; RemoveAccountFromList undoes
    /// exactly these subscriptions.
    /// </summary>
    private void AddAccountIntoList(IAccountConfiguration accountConfiguration)
    {
        accountList.Add(accountConfiguration);
        accountConfiguration.PropertyChanged += AccountConfiguration_PropertyChanged;

        // Sub-accounts of a binding configuration are watched too, so enabling or disabling one of
        // them repaints the grid.
        if (accountConfiguration is BindingAccountConfiguration bindingAccountConfiguration)
        {
            foreach (var subAccount in bindingAccountConfiguration.AccountConfigurations)
            {
                subAccount.PropertyChanged += BindingAccountConfiguration_PropertyChanged;
            }
        }
    }

    private void RemoveAccountFromList(IAccountConfiguration accountConfiguration)
    {
        accountList.Remove(accountConfiguration);
        accountConfiguration.PropertyChanged -= AccountConfiguration_PropertyChanged;

        if (accountConfiguration is BindingAccountConfiguration bindingAccountConfiguration)
        {
            foreach (var subAccount in bindingAccountConfiguration.AccountConfigurations)
            {
                subAccount.PropertyChanged -= BindingAccountConfiguration_PropertyChanged;
            }
        }
    }

    /// <summary>
    /// Only Enabled matters; the repaint is queued through SafeBeginInvoke rather than done inside
    /// the property setter.
    /// </summary>
    private void BindingAccountConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IAccountConfiguration.Enabled))
        {
            this.SafeBeginInvoke(() => dataGridAccounts.Invalidate());
        }
    }

    /// <summary>
    /// Re-sorts by priority when a priority changes from outside this form; the move buttons set
    /// changingPriority because they reorder the list themselves.
    /// </summary>
    private void AccountConfiguration_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(IAccountConfiguration.Priority) && !changingPriority)
        {
            accountList.Sort(Comparer<IAccountConfiguration>.Create((x, y) => x.Priority.CompareTo(y.Priority)));
        }
    }

    /// <summary>
    /// bulkAdding is read now because the handler runs later, and by then the bulk scope may
    /// already have been disposed.
    /// </summary>
    private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccountConfiguration> e)
    {
        bool bulk = bulkAdding;
        this.SafeBeginInvokeNoCheck(() => OnAccountsCollectionChanged(e, bulk));
    }

    /// <summary>
    /// Mirrors added and removed configurations into the grid and decides whether to select the
    /// last row.
    /// </summary>
    private void OnAccountsCollectionChanged(NotifyCollectionChangedEventArgs<IAccountConfiguration> e, bool bulk)
    {
        bool changed = false;
        bool selectLast = false;

        if (e.Action == NotifyCollectionChangedAction.Add)
        {
            // A null NewItems is treated as an empty batch.
            foreach (var i in e.NewItems ?? Array.Empty<IAccountConfiguration>())
            {
                if (!ShowAccountInAccountList(i))
                {
                    continue;
                }

                AddAccountIntoList(i);
                changed = true;

                // Outside a batch every added account selects the last row. In a batch the first
                // shown account selects it and sets bulkAddSelected, so later ones are skipped:
                // adding three accounts in one batch selects once.
                if (!bulk || !bulkAddSelected)
                {
                    bulkAddSelected |= bulk;

                    selectLast = true;
                }
            }
        }
        else if (e.Action == NotifyCollectionChangedAction.Remove)
        {
            foreach (var account in e.OldItems ?? Array.Empty<IAccountConfiguration>())
            {
                // Accounts that deleteAccount already took out of the list, or that were never
                // shown, fail this check and are skipped.
                if (accountList.Contains(account))
                {
                    RemoveAccountFromList(account);
                    RemoveAccountControl(account);

                    changed = true;
                    // Overwritten for each removed account, so only the last one decides whether
                    // the last row is selected.
                    selectLast = SelectedAccount == account;
                }
            }
        }

        if (changed)
        {
            if (selectLast)
            {
                dataGridAccounts.SelectLast();
            }

            updateButtonsEnabledState();
        }
    }

    /// <summary>
    /// Returns early for accounts that were never selected, since options controls exist only after
    /// selection; otherwise it unhooks the control's events, closes it with Cancel, detaches it
    /// from the panel and disposes it.
    /// </summary>
    private void RemoveAccountControl(IAccountConfiguration account)
    {
        if (!accountToControl.Remove(account, out var control))
        {
            return;
        }

        if (control is IAccountNamePreviewSource accountNamePreview)
        {
            accountNamePreview.AccountNameChanged -= AccountNamePreviewSource_AccountNameChanged;
        }

        if (control is MailOptionsControl mailControl)
        {
            mailControl.AvatarChanged -= MailOptionsControl_AvatarChanged;
        }

        control.Close(DialogResult.Cancel);
        panel_Details.Controls.Remove(control);
        control.Dispose();
    }

    /// <summary>
    /// Shows the options control for the newly focused account, building and caching it on first
    /// use, and hides the previously shown one.
    /// </summary>
    private void listAccounts_SelectedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
    {
        OptionsControl control;
        var newAccount = dataGridAccounts.FocusedItem as IAccountConfiguration;
        if (newAccount == currentAccount)
        {
            return;
        }

        // Layout of the details panel is suspended while the option controls are swapped. It is
        // resumed explicitly below; the suspender lays out a new control when it ends.
        using var suspender = new LayoutSuspender(panel_Details);

        if (newAccount != null)
        {
            bool isNew = false;
            if (!accountToControl.TryGetValue(newAccount, out control))
            {
                // Looks up the live account by its configuration id; when the factory returns null
                // nothing is cached, and a later selection tries again.
                control = RenriVel.Protocols.OptionsControlFactory.GetOptionsControl(Program.AccountManager.GetAccountById(newAccount.ConfigurationUID), false);
                if (control != null)
                {
                    suspender.Add(control);
                    // Sized to the panel before it is added so that its first layout already uses
                    // the final size.
                    control.Size = panel_Details.ClientSize;
                    accountToControl.Add(newAccount, control);

                    isNew = true;
                }
            }

            if (control != null)
            {
                // Theme is applied each time the control is shown, so a theme change made while it
                // was hidden still reaches it.
                var theme = ThemeManager.Instance.GetActiveTheme(this);
                setThemeForControl(control, theme);
                setThemeForChildControl(control, theme);

                if (isNew)
                {
                    // Scaling runs once, on the first creation only; scaling it again would
                    // enlarge it a second time.
                    control.ScaleNewlyCreatedControl();
                }

                panel_Details.Controls.Add(control);
                control.Visible = true;
                control.Dock = DockStyle.Fill;

                if (isNew)
                {
                    // Subscribed only on first creation, so the name-change handler is attached
                    // once per control.
                    if (control is IAccountNamePreviewSource accountNamePreview)
                    {
                        accountNamePreview.AccountNameChanged += AccountNamePreviewSource_AccountNameChanged;
                    }
                }

                // Tab panels of a mail control are themed as they are activated, since a panel
                // shown later would otherwise miss the theme set above.
                if (control is MailOptionsControl mailControl
                    && mailControl.Controls.Count > 0
                    && mailControl.Controls[0] is ControlPanelTabSwitcher tabSwitcher)
                {
                    tabSwitcher.BeforePanelActivated += (sender2, e2) =>
                    {
                        if (e2.Panel != null)
                        {
                            setThemeForControl(e2.Panel, theme);
                            setThemeForChildControl(e2.Panel, theme);
                        }
                    };

                    // The preselected page opens on the first mail control shown and is then
                    // cleared, so later selections keep their own page.
                    if (preselectedAccount != null)
                    {
                        mailControl.ActivateOptionControl(preselectedAccount);
                        preselectedAccount = null;
                    }

                    mailControl.AvatarChanged += MailOptionsControl_AvatarChanged;
                }
            }
        }

        // The previous control is hidden, not removed, so its unsaved edits stay available when
        // the user returns to that account.
        if (currentAccount != null 
            && accountToControl.TryGetValue(currentAccount, out control))
        {
            control.Visible = false;
        }

        panel_Details.ResumeLayout();

        currentAccount = newAccount;

        updateButtonsEnabledState();
    }

    /// <summary>
    /// A right-click on a row that is not already the only selection makes it the only selected
    /// row. Left clicks and clicks with a negative row index are ignored.
    /// </summary>
    private void dataGridAccounts_CellClicked(object sender, DataGridCellClickedEventArgs e)
    {
        if (e.MouseButtons != MouseButtons.Right || e.RowIndex < 0)
        {
            return;
        }

        if (dataGridAccounts.SelectedRows.Count == 1 && dataGridAccounts.SelectedRows.Contains(e.RowIndex))
        {
            return;
        }

        dataGridAccounts.SelectedRows.Set(e.RowIndex);
        updateButtonsEnabledState();
    }

    /// <summary>
    /// Finds the account owning the sender by scanning the cache and repaints just its row, whose
    /// text is read from the control's preview name in CellNeedText.
    /// </summary>
    private void AccountNamePreviewSource_AccountNameChanged(object sender, EventArgs e)
    {
        foreach (var kv in accountToControl)
        {
            if (kv.Value == sender)
            {
                var index = accountList.IndexOf(kv.Key);
                if (index < 0)
                {
                    break;
                }

                dataGridAccounts.Invalidate(dataGridAccounts.GetRowBoundaries(index));
                break;
            }
        }
    }

    private void MailOptionsControl_AvatarChanged(object sender, EventArgs e)
    {
        UpdateAccountConfigurationInList(sender);
    }

    /// <summary>
    /// Repaints the row of the control's account so CellNeedImage can pick up the changed avatar;
    /// does nothing when the sender is not a mail control or the account is no longer listed.
    /// </summary>
    private void UpdateAccountConfigurationInList(object sender)
    {
        if ((sender as MailOptionsControl)?.Account?.Configuration is { } config)
        {
            var index = accountList.IndexOf(config);
            if (index >= 0)
            {
                dataGridAccounts.Invalidate(dataGridAccounts.GetRowBoundaries(index));
            }
        }
    }

    private void buttonNewAccount_Click(object sender, EventArgs e)
    {
        // On macOS the wizard gets no owner window. The new account reaches the grid through the
        // collection-changed handler.
        wizardInitial.NewAccount(OperatingSystem.IsMacOS() ? null : this);
        updateButtonsEnabledState();
    }

    /// <summary>
    /// Validates and applies each cached control in turn; the loop stops at the first failed
    /// validation, so controls already applied stay applied and later ones stay pending.
    /// </summary>
    private void buttonApply_Click(object sender, EventArgs e)
    {
        foreach (var control in accountToControl.Values)
        {
            if (!control.ValidateInput())
                return;

            control.Apply();
        }
    }

    /// <summary>
    /// Removes one account after confirmation: it warns about a running backup and unsent mail,
    /// picks a new default, logs out sub-accounts, deletes server data and then removes the account
    /// and its outbox mail.
    /// </summary>
    private void deleteAccount(IAccountConfiguration account)
    {
        var question = string.Format(RenriVel.Resources.UI.Forms.AreYouSureYouWantToRemoveAccount, account.AccountName);
        // Binding accounts that contain a POP3 configuration get a different confirmation text.
        if (account is IBindingAccountConfiguration bindingAccount && bindingAccount.AccountConfigurations.OfType<RenriVel.Protocols.Pop3.Pop3AccountConfiguration>().Any())
        {
            question = string.Format(RenriVel.Resources.UI.Forms.AreYouSureYouWantToRemoveAccountPOP3, account.AccountName);
        }

        if (Program.Scheduler.IsTaskTypeRunning<BackupTask>())
        {
            question += Environment.NewLine + Environment.NewLine + RenriVel.Resources.UI.Forms.WarningDatabaseBackupWillBeCancelled;
        }

        if (MessageBox.Show(this, question, RenriVel.Resources.UI.Forms.RemoveAccount, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
        {
            return;
        }

        // Get a list of unsent mails
        var outgoingMails = new List<RenriVel.Storage.Application.Mail.MailItem>();
        // Collects outbox mail whose account has the same root configuration id as the deleted
        // account; mail of its sub-accounts is included this way.
        foreach (var mailsPerAccount in Program.AccountManager.GlobalFolders[RenriVel.Storage.Application.SpecialFolderType.Outbox].CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, RenriVel.Storage.Application.ViewModifiers.NoServerSearch, Array.Empty<SortField>()).GroupBy(mi => mi.Account))
        {
            if (mailsPerAccount.Key?.GetRootAccount().Configuration.ConfigurationUID == account.ConfigurationUID)
            {
                outgoingMails.AddRange(mailsPerAccount);
            }
        }

        // Confirm unsent messages will be deleted
        if (outgoingMails.Count > 0 && MessageBox.Show(string.Format(RenriVel.Resources.UI_base.DeletingAccountWillAlsoDeleteNUnsentMessages, outgoingMails.Count), RenriVel.Resources.UI.Forms.RemoveAccount, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
        {
            return;
        }

        // A running backup is cancelled, and the long-operation dialog waits until it has stopped
        // before anything is removed.
        if (Program.Scheduler.IsTaskTypeRunning<BackupTask>())
        {
            Program.Scheduler.BeginCancellingType<BackupTask>();
            FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.CancellingDatabaseBackup, () =>
            {
                Program.Scheduler.WaitUntilCancelled<BackupTask>();
            });
        }

        //Select default account if deleting default account
        if (Program.AccountManager.DefaultLocalAccount.Configuration == account)
        {
            RenriVel.Accounts.Mail.MailAccount? defaultAccount = null;
            foreach (var acc in accountList)
            {
                if (acc != account
                    && acc is RenriVel.Accounts.Mail.MailAccountConfiguration
                    && acc.Enabled)
                {
                    defaultAccount = (RenriVel.Accounts.Mail.MailAccount)Program.AccountManager.GetAccountById(acc.ConfigurationUID);
                    if (defaultAccount.CanBeSetDefault())
                    {
                        break;
                    }
                }
            }

            Program.AccountManager.DefaultLocalAccount = defaultAccount ?? Program.AccountManager.FallbackMailAccount;
        }


        var accountByID = Program.AccountManager.GetAccountById(account.ConfigurationUID);
        if (accountByID is IBindingAccount binding)
        {
            // Each sub-account that needs a logout gets up to 10000 ms; any exception, including
            // the timeout, marks the logout as failed.
            foreach (var a in binding.Accounts.OfType<ILogoutRequiredAccount>())
            {
                bool logoutFailed = false;
                Program.LongOperationService.InitOperation(RenriVel.Resources.UI.Forms.formAccountLoggingOut, () =>
                {
                    using var shortCts = new CancellationTokenSource(10000);
                    try
                    {
                        a.Logout(shortCts.Token).ConfigureAwait(false).GetAwaiter().GetResult();
                    }
                    catch
                    {
                        logoutFailed = true;
                    }
                });

                // After a failed logout the user chooses whether to continue; any answer but Yes
                // stops the deletion and leaves the account listed.
                if (logoutFailed && MessageBox.Show(this, RenriVel.Resources.UI.Forms.formAccountLogoutFailed, RenriVel.Resources.UI.Forms.formAccountLoggingOut, MessageBoxButtons.YesNo, MessageBoxIcon.Error) != DialogResult.Yes)
                {
                    dataGridAccounts.Invalidate();
                    updateButtonsEnabledState();
                    return;
                }
            }
        }

        // Server-side deletion is asked for only for accounts with a sync server version above
        // zero, and only when the synchroniser decides the account should be deleted there.
        if (Program.AccountManager.EmSyncSynchronizer is { } dravaNor && account.SyncServerVersion > 0 && dravaNor.ShouldDeleteAccountFromServer(account))
        {
            dravaNor.DeleteOnServer(account);
        }

        Program.LongOperationService.InitOperation(RenriVel.Resources.UI.Forms.RemovingAccount, () =>
        {
            // Outgoing mail is not deleted by the manager here; the mail collected before the
            // prompts is removed below instead.
            Program.AccountManager.Remove(account, deleteOutgoing: false);

            // delete unsent messages
            foreach (var mailsPerFolder in outgoingMails.GroupBy(mi => mi.Folder).Where(v => !v.Key.IsGhost))
            {
                var mailCollection = mailsPerFolder.Key.MailItems;
                var mailsToRemove = new List<RenriVel.Storage.Application.Mail.MailItem>();
                mailsToRemove.AddRange(mailsPerFolder.Where(mi => !mi.IsGhost && mi.Folder == mailsPerFolder.Key));
                mailCollection.RemoveRange(mailsToRemove);
            }
        });

        if (accountByID != null)
        {
            GUIStatus.Instance.HideErrors(accountByID, null);
        }

        // The list and control are updated right away rather than waiting for the queued
        // collection handler, which then finds the account already gone.
        RemoveAccountFromList(account);
        RemoveAccountControl(account);

        dataGridAccounts.Invalidate();
        updateButtonsEnabledState();
    }

    /// <summary>
    /// Only mail configurations can be the default. Pending edits are applied first, so
    /// CanBeSetDefault checks the values now in the control.
    /// </summary>
    private void buttonSetAsDefault_Click(object sender, EventArgs e)
    {
        if (!(dataGridAccounts.FocusedItem is MailAccountConfiguration account))
        {
            RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.OnlyMailAccountsCanBe, RenriVel.Resources.UI.Forms.UnableToSetDefaultAccount);
            return;
        }

        // The indexer expects a cached control for the focused account; selecting a row is what
        // creates it.
        var mailOptionsControl = ((MailOptionsControl)accountToControl[account]);
        mailOptionsControl.Apply();

        if (!mailOptionsControl.CanBeSetDefault())
        {
            RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.DefaultMailAccountIsRequired, RenriVel.Resources.UI.Forms.UnableToSetDefaultAccount);
            return;
        }

        // The grid is repainted afterwards because the default account's name is bold and its
        // avatar carries a badge.
        Program.AccountManager.DefaultLocalAccount = (MailAccount)Program.AccountManager.GetAccountById(account.ConfigurationUID);

        dataGridAccounts.Invalidate();
    }

    /// <summary>
    /// Takes a snapshot of the selection because each deletion changes the list; every selected
    /// account is confirmed separately.
    /// </summary>
    private void stripButton_Remove_Click(object sender, EventArgs e)
    {
        foreach (var i in dataGridAccounts.SelectedItems.ToList())
        {
            if (i is IAccountConfiguration account)
            {
                deleteAccount(account);
            }
        }
    }

    /// <summary>
    /// Decides the close outcome: system or application shutdown closes the controls silently, a
    /// close without OK asks once about unsaved changes, and an OK close validates every control
    /// before the controls are closed with the final result.
    /// </summary>
    private void formAccounts_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (CloseReason == CloseReason.WindowsShutDown
            || CloseReason == CloseReason.TaskManagerClosing
            || CloseReason == CloseReason.ApplicationExitCall)
        {
            // should not prompt anything
            foreach (var control in accountToControl.Values)
            {
                control.Close(DialogResult.Cancel);
            }
            return;
        }

        // Only the first modified control triggers the question; Yes turns the close into OK, No
        // closes without saving, and Cancel keeps the window open.
        if (DialogResult != DialogResult.OK)
        {
            // checking if there is anything changed to prompt to save changes
            foreach (var control in accountToControl.Values)
            {
                if (control.Modified)
                {
                    var button = MessageBox.Show(this, RenriVel.Resources.UI.Forms.SomeItemsHasBeenChanged,
                        RenriVel.Resources.UI.Forms.SaveChanges,
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);

                    if (button == DialogResult.Yes)
                    {
                        DialogResult = DialogResult.OK;
                        break;
                    }
                    else if (button != DialogResult.Cancel)
                    {
                        break;
                    }
                    else
                    {
                        e.Cancel = true;
                        DialogResult = DialogResult.None; // reset dialog result for close, because we do not want to close the window
                        return;
                    }
                }
            }
        }

        // An OK close, from the action button or from Yes above, validates every cached control; a
        // single failure cancels the close.
        if (DialogResult == DialogResult.OK)
        {
            // last validation before saving. will prompt the user directly, so will close the control if user is ok with problems
            foreach (var control in accountToControl.Values)
            {
                if (!control.ValidateInput())
                {
                    e.Cancel = true;
                    DialogResult = DialogResult.None;
                    return;
                }
            }
        }

        // do not allow password to stay in the cache when form is closed
        var configs = accountToControl.SelectMany(c => GetAllConfigurationsIDs(c.Key));
        // Cached secrets are cleared for every account that had a control, including nested
        // sub-configurations.
        foreach (var i in configs)
        {
            RenriVel.Accounts.Credentials.ClearCacheForConfiguration(i);
        }

        // Every control is closed with the form's final DialogResult.
        foreach (var control in accountToControl.Values)
        {
            control.Close(DialogResult);
        }
    }

    /// <summary>
    /// Collects configuration ids depth-first, children before their parent: a binding B with
    /// sub-accounts S1 and S2 yields S1, S2, B.
    /// </summary>
    private List<string> GetAllConfigurationsIDs(RenriVel.Accounts.IAccountConfiguration configuration)
    {
        List<string> configIDs = new List<string>();
        if (configuration is RenriVel.Accounts.IBindingAccountConfiguration bindingConfiguration)
        {
            configIDs.AddRange(bindingConfiguration.AccountConfigurations.SelectMany(c => GetAllConfigurationsIDs(c)));
        }
        configIDs.Add(configuration.ConfigurationUID);
        return configIDs;
    }

    /// <summary>
    /// Swaps priorities with the row above and moves that row down. Example: focused index 2 with
    /// priority 30 and index 1 with priority 20 end as 20 and 30, and the old index 1 account is
    /// reinserted at index 2.
    /// </summary>
    private void buttonMoveUp_Click(object sender, EventArgs e)
    {
        var index = dataGridAccounts.FocusedIndex;
        if (index > 0)
        {
            // Stops the priority-changed handler from re-sorting while the two priorities are
            // briefly out of order.
            changingPriority = true;

            var accountToMove = accountList[index - 1];
            var newAccountToMovePriority = accountToMove.Priority;

            // Both accounts are inside a priority update while the values change, and the updates
            // end in the reverse order they began.
            accountList[index - 1].BeginPriorityUpdate();
            accountList[index].BeginPriorityUpdate();

            saveAccountPriority(accountList[index - 1], accountList[index].Priority);
            saveAccountPriority(accountList[index], newAccountToMovePriority);

            accountList[index].EndPriorityUpdate();
            accountList[index - 1].EndPriorityUpdate();

            accountList.RemoveAt(index - 1);
            accountList.Insert(index, accountToMove);

            changingPriority = false;
        }

        updateButtonsEnabledState();
    }

    /// <summary>
    /// Mirror of the move-up step with the row below. Example: index 1 with priority 20 and index 2
    /// with priority 30 swap, and the old index 2 account is reinserted at index 1.
    /// </summary>
    private void buttonMoveDown_Click(object sender, EventArgs e)
    {
        var index = dataGridAccounts.FocusedIndex;
        if (index >= 0 && (index + 1) < accountList.Count)
        {
            changingPriority = true;

            var accountToMove = accountList[index + 1];
            var newAccountToMovePriority = accountToMove.Priority;

            accountList[index + 1].BeginPriorityUpdate();
            accountList[index].BeginPriorityUpdate();

            saveAccountPriority(accountList[index + 1], accountList[index].Priority);
            saveAccountPriority(accountList[index], newAccountToMovePriority);

            accountList[index].EndPriorityUpdate();
            accountList[index + 1].EndPriorityUpdate();

            accountList.RemoveAt(index + 1);
            accountList.Insert(index, accountToMove);

            changingPriority = false;
        }

        updateButtonsEnabledState();
    }

    /// <summary>
    /// Sets sub-configurations first and then the binding itself, so a binding account and all its
    /// children share one priority.
    /// </summary>
    private void saveAccountPriority(RenriVel.Accounts.IAccountConfiguration account, int priority)
    {
        if (account is IBindingAccountConfiguration binding)
        {
            foreach (var subConfig in binding.AccountConfigurations)
            {
                saveAccountPriority(subConfig, priority);
            }
        }

        account.Priority = priority;
    }

    /// <summary>
    /// Exports the selected accounts to an XML file after offering to save pending edits and asking
    /// whether and how to include passwords.
    /// </summary>
    private async void stripButton_SaveAs_Click(object sender, EventArgs e)
    {
        var accountsToExport = dataGridAccounts.SelectedItems.OfType<IAccountConfiguration>().ToList();
        if (accountsToExport.Count == 0)
        {
            return;
        }

        // Only the first modified selected account prompts. Yes validates and applies every cached
        // control, not just the selected ones, No exports the saved state, and Cancel or a failed
        // validation stops the export.
        foreach (var config in accountsToExport)
        {
            if (accountToControl.TryGetValue(config, out var control) && control.Modified)
            {
                // checking if there is anything changed to prompt to save changes
                var button = MessageBox.Show(this, RenriVel.Resources.UI.Forms.SomeItemsHasBeenChanged,
                    RenriVel.Resources.UI.Forms.SaveChanges,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (button == DialogResult.Cancel)
                {
                    return;
                }

                if (button == DialogResult.Yes)
                {
                    // last validation before saving. will prompt the user directly, so will close the control if user is ok with problems
                    foreach (var c in accountToControl.Values)
                    {
                        if (!c.ValidateInput())
                        {
                            return;
                        }
                    }

                    foreach (var c in accountToControl.Values)
                    {
                        c.Apply();
                    }
                }

                break;
            }
        }

        bool includePasswords = false;
        string? password = null;
        // Yes then asks about encryption: Yes prompts for a password of at least 8 characters, No
        // exports passwords in plain text, and Cancel anywhere stops the export.
        var result = MessageBox.Show(this, RenriVel.Resources.Exporters.Settings.ExportPasswordDescription, RenriVel.Resources.Exporters.Settings.ExportPasswordTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (result == DialogResult.Yes)
        {
            includePasswords = true;
            var wantDecrypt = MessageBox.Show(this, RenriVel.Resources.Exporters.Settings.ExportingWantToEncrypt, RenriVel.Resources.Exporters.Settings.ExportingWantToEncryptTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (wantDecrypt == DialogResult.Yes)
            {
                using var p = new FormPromptNewPassword();
                p.MinLength = 8;
                if (p.ShowDialog(this) == DialogResult.OK)
                {
                    password = p.Password;
                }
                else
                {
                    return;
                }
            }
            else if (wantDecrypt != DialogResult.No)
            {
                return;
            }
            // else: want to export /w passwords in plain text
        }
        else if (result != DialogResult.No)
        {
            return;
        }

        using var sfd = new SaveFileDialog();
        sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) ?? string.Empty;
        sfd.FileName = accountsToExport.Count > 1 ? "accounts.xml" : (accountsToExport.First().AccountName + ".xml");
        sfd.Filter = string.Format("{0} (*.xml)|*.xml", RenriVel.Resources.Exporters.Settings.XmlFile);
        sfd.RestoreDirectory = true;
        sfd.DefaultExt = ".xml";

        // The user is verified before the file dialog only when passwords are included; a failed
        // verification ends the export.
        if (includePasswords)
        {
            if (await Program.BiometricProtection.VerifyUserAsync(this, RenriVel.Resources.UI.Security.SensitiveDataIsBeingExportedFromApp) == UserVerificationResult.Failure)
            {
                return;
            }
        }

        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
            var exporter = new RenriVel.Exporters.Settings.SettingsExport
            {
                FileName = sfd.FileName,
                ExportAccounts = true,
                ExplicitAccounts = accountsToExport,
                IncludePassword = !includePasswords ? PasswordExport.No : string.IsNullOrEmpty(password) ? PasswordExport.Plain : PasswordExport.EncryptedByCustomPassword,
                IncludeOAuthRefreshToken = includePasswords,
                Password = password
            };

            try
            {
                using (var xmlWriter = System.Xml.XmlWriter.Create(exporter.FileName, RenriVel.Exporters.Settings.SettingsExport.DefaultXmlWriterSettings))
                {
                    exporter.Export(xmlWriter);
                }
            }
            catch (Exception ex)
            {
                var errorMessage = string.Format(RenriVel.Resources.Exporters.Settings.ErrorWhenSavingAccount, exporter.FileName, ex.Message);
                RenriVel.Common.UI.MessageBox.Show(this, errorMessage, RenriVel.Resources.Exporters.Settings.ErrorWhenSavingAccountTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    /// <summary>
    /// Only mail configurations among the selection are exported; pending edits are handled the
    /// same way as in the XML export before the QR dialog opens.
    /// </summary>
    private void stripButton_QRExport_Click(object sender, EventArgs e)
    {
        var accountsToExport = dataGridAccounts.SelectedItems.OfType<MailAccountConfiguration>().ToList();
        if (accountsToExport.Count == 0)
        {
            return;
        }

        foreach (var config in accountsToExport)
        {
            if (accountToControl.TryGetValue(config, out var control) && control.Modified)
            {
                // checking if there is anything changed to prompt to save changes
                var button = MessageBox.Show(this, RenriVel.Resources.UI.Forms.SomeItemsHasBeenChanged,
                    RenriVel.Resources.UI.Forms.SaveChanges,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (button == DialogResult.Cancel)
                {
                    return;
                }

                if (button == DialogResult.Yes)
                {
                    // last validation before saving. will prompt the user directly, so will close the control if user is ok with problems
                    foreach (var c in accountToControl.Values)
                    {
                        if (!c.ValidateInput())
                        {
                            return;
                        }
                    }

                    foreach (var c in accountToControl.Values)
                    {
                        c.Apply();
                    }
                }

                break;
            }
        }

        using var form = new FormAccountQRExport(accountsToExport);
        form.ShowDialog(this);
    }

    /// <summary>
    /// With rows 0 to 2, focusing index 2 disables Move Down because 2 &lt; 2 is false. With
    /// nothing focused (-1) both move buttons are off. More than one selected row disables default
    /// and moving.
    /// </summary>
    private void updateButtonsEnabledState()
    {
        var multipleSelected = dataGridAccounts.SelectedRows.Count > 1;
        var mailAccountSelected = dataGridAccounts.SelectedItems.Any(i => i is MailAccountConfiguration);

        stripButton_SetAsDefault.Enabled = !multipleSelected;
        stripButton_MoveUp.Enabled = !multipleSelected && dataGridAccounts.FocusedIndex > 0;
        stripButton_MoveDown.Enabled = !multipleSelected && dataGridAccounts.FocusedIndex < accountList.Count - 1 && !(dataGridAccounts.FocusedIndex < 0);
        stripButton_Remove.Enabled = dataGridAccounts.FocusedItem != null;
        stripButton_QRExport.Enabled = mailAccountSelected;
    }

    /// <summary>
    /// Disabled accounts get gray names, and the type line uses the theme's secondary line color.
    /// </summary>
    private void dataGridAccounts_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
    {
        if (e.Column == accountNameColumn)
        {
            e.Color = ((IAccountConfiguration)e.BoundObject.EnsureNotNull()).Enabled
                ? dataGridAccounts.ForeColor
                : gray;
        }
        else if (e.Column == accountTypeColumn)
        {
            e.Color = ThemeManager.Instance.GetActiveTheme(this).MessagesMultilineSecondLineColor;
        }
    }

    /// <summary>
    /// The name comes from the cached control's preview when there is one, so unsaved name edits
    /// show in the list; otherwise the saved name is used.
    /// </summary>
    private void dataGridAccounts_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
    {
        var account = (IAccountConfiguration)e.BoundObject;
        if (e.Column == accountNameColumn)
        {
            // heavy, dynamic binding
            if (accountToControl.TryGetValue(account, out var control)
                && control is IAccountNamePreviewSource accountNamePreview)
            {
                e.Value = accountNamePreview.PreviewAccountName;
            }
            else
            {
                e.Value = account.AccountName;
            }
        }
        else if (e.Column == accountTypeColumn)
        {
            // Slack and Teams configurations both report the Chat type, so they are told apart
            // by their class.
            if (account.AccountType == AccountType.Chat)
            {
                if (account is RenriVel.Protocols.Slack.SlackAccountConfiguration)
                {
                    e.Value = Resources.Accounts_base.SlackAccountName;
                    return;
                }
                else if (account is RenriVel.Protocols.Teams.TeamsAccountConfiguration)
                {
                    e.Value = Resources.Accounts_base.TeamsAccountName;
                    return;
                }
            }
            e.Value = DesktopAccountUtils.AccountTypeToString(account.AccountType);
        }
    }

    /// <summary>
    /// Uses the control's avatar when it was changed and not yet saved, otherwise the cached
    /// account image. Non-default accounts using the cached image return it directly; the default
    /// account gets a new bitmap with the badge drawn in.
    /// </summary>
    private void dataGridAccounts_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
    {
        if (e.Column?.Name == "icon")
        {
            var account = (IAccountConfiguration)e.BoundObject;
            var iconSize = ScaleUtils.Scale(this, new Size(ICON_SIZE, ICON_SIZE));

            var isDefaultAccount = account == Program.AccountManager.DefaultLocalAccount.Configuration;

            Image? image = null;
            if (accountToControl.TryGetValue(account, out var control) && control.AvatarIsChanged)
            {
                image = control.GetAccountAvatar();
            }

            if (image == null)
            {
                image = AccountAvatarCache.GetAccountImage(account as RenriVel.IAccountConfigurationWithAvatar, iconSize);
                if (!isDefaultAccount)
                {
                    e.Value = image;
                    return;
                }
            }

            var badgeSize = ScaleUtils.Scale(this, new Size(16, 16));
            var retImage = new Bitmap(iconSize.Width, iconSize.Height);
            // With no image at all, an empty bitmap of icon size is returned, so the cell shows
            // nothing.
            if (image == null)
            {
                e.Value = retImage;
                return;
            }

            using var newImage = CommonPaintUtils.ResizeImage(image, iconSize)!;
            using var gr = Graphics.FromImage(retImage);
            AvatarPaintUtils.DrawAvatar(gr, newImage, new Rectangle(Point.Empty, iconSize));

            if (isDefaultAccount)
            {
                var badge = MultiResImageResources.Badge.GetSuitableImageForSize(badgeSize);

                // The badge sits in the bottom-right corner: with a 32 pixel icon and a 16 pixel
                // badge, at 100 percent scaling, it is drawn at (16, 16).
                gr.DrawImage(badge, new Point(iconSize - badgeSize));
            }

            e.Value = retImage;
        }
    }

    /// <summary>
    /// Shows a Remove tooltip only for a column named "delete"; every other column ignores the
    /// tooltip request.
    /// </summary>
    private void dataGridAccounts_CellNeedToolTip(object sender, DataGridNeedToolTipEventArgs e)
    {
        if (e.Column.Name == "delete")
        {
            e.Action = CustomToolTipAction.Show;
            e.Text = RenriVel.Resources.UI.Controls_base.Remove;
        }
        else
        {
            e.Action = CustomToolTipAction.Ignore;
        }
    }

    /// <summary>
    /// Draws the one-pixel separator at the panel's left edge in the theme's light line color, in
    /// the column kept free by the fixed padding.
    /// </summary>
    private void panelPadding_Paint(object sender, PaintEventArgs e)
    {
        using (var linePen = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
        {
            e.Graphics.DrawLine(linePen, 0, 0, 0, panelPadding.Height);
        }
    }

    /// <summary>
    /// Sets OK before closing, so FormClosing validates and applies every control instead of asking
    /// about unsaved changes.
    /// </summary>
    private void stripButton_ActionButton_Click(object? sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Keeps the table behind the grid the same color as the grid.
    /// </summary>
    private void dataGridAccounts_BackColorChanged(object sender, EventArgs e)
    {
        tableLayoutPanelEx1.BackColor = dataGridAccounts.BackColor;
    }

    /// <summary>
    /// Only the name column changes font: bold for the default account, the regular account font
    /// otherwise.
    /// </summary>
    private void dataGridAccounts_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
    {
        if (e.Column == accountNameColumn)
        {
            var font = e.BoundObject.EnsureNotNull() == Program.AccountManager.DefaultLocalAccount.Configuration
                ? boldFont
                : accountFont;

            e.Font = font;
        }
    }
}
