/*
 * Runs the first-run and add-account wizard. A fixed map from page keys to page controls lets
 * WizardInitialFlowModel plans rebuild the page list as the user chooses, and each page's Show and
 * Close handlers fill defaults, check input and pick the next page. The account pages build an
 * IAccountConfiguration: mail with IMAP or POP3 plus SMTP, Exchange, CalDAV or CardDAV, Jabber, or
 * a chat service. They publish it through ApplyChanges, which raises AccountChanged for the test
 * page's tester control. Finish adds that configuration to the account manager once, then writes
 * the IMAP offline options and EmSync inclusion. Along the way other pages write program settings,
 * migrate former-version accounts, create a PGP key and move Exchange or AirSync accounts to
 * Graph.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Security;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Matrix;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Teams;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.WizardInitialControls;
using RenriVel.UI.Controls.WizardControls;
using RenriVel.UI.Wizard;

namespace RenriVel.UI.Forms;

/// <summary>
/// The first-run and new-account wizard: the pages come from <see cref="WizardInitialFlowModel"/>
/// plans, put in place as the user chooses; the account the pages describe is the
/// <see cref="IAccountConfigurationSource"/> the test page checks and Finish adds.
/// </summary>
public partial class wizardInitial
{
    /// <summary>
    /// Standard ports: 143 and 110 are plain IMAP and POP3, 993 and 995 their implicit-TLS ports.
    /// CreateMailAccountConfiguration uses them as the default ports and to choose the TLS mode of
    /// the incoming server.
    /// </summary>
    private const int ImapPort = 143;
    private const int ImapsPort = 993;
    private const int Pop3Port = 110;
    private const int Pop3sPort = 995;
    /// <summary>
    /// 587 is the submission port used when the outgoing server box names no port. 465 is the only
    /// port CreateSmtpConfiguration gives implicit TLS; every other port gets STARTTLS when the
    /// server offers it.
    /// </summary>
    private const int SmtpSubmissionPort = 587;
    private const int SmtpsPort = 465;
    /// <summary>Size of the account icons in pixels; cast to ContentAlignment (0x20) it centres the what's-new pictures.</summary>
    private const int ACCOUNT_ICON_SIZE = 32;

    /// <summary>
    /// Set once by the constructor and read by GetFlowOptions, so every plan applied later knows
    /// which kind of wizard it serves.
    /// </summary>
    private readonly WizardType wizardType;
    /// <summary>
    /// True only when the wizard was opened to add one more account. Then no flow plan is applied
    /// at start, and the page list begins with the account type page alone.
    /// </summary>
    private readonly bool accountPagesOnly;
    /// <summary>
    /// Maps each page key a flow plan can name to its page control. ApplyFlow throws
    /// KeyNotFoundException for a key missing here, so a new page key needs an entry in the
    /// constructor.
    /// </summary>
    private readonly Dictionary<WizardInitialPageKey, WizardPage> pagesByKey;
    /// <summary>
    /// The account the pages describe. It is null until a page builds one, and again after going
    /// back to the account type or identity page. The tester and Finish both read it.
    /// </summary>
    private IAccountConfiguration accountConfiguration;
    /// <summary>
    /// The account flow chosen from the account type panels or set by the search panel. Null means
    /// none chosen yet; on Next the typed address is then set up as plain mail.
    /// </summary>
    private WizardInitialFlowKind? accountFlowKind;
    /// <summary>
    /// Source of the running mail server search, replaced for each search. It is cancelled by Stop,
    /// manual setup, Back to the account type page, Cancel and form closing, and disposed only when
    /// the form has closed.
    /// </summary>
    private CancellationTokenSource autodiscoverCancellation;
    /// <summary>
    /// Set once the account manager has taken the account. A second Finish, after a later step
    /// failed and kept the wizard open, then returns at once instead of adding it again.
    /// </summary>
    private bool accountAdded;
    /// <summary>
    /// Copy of the finish page's EmSync check box; Finish reads it after the account is added.
    /// </summary>
    private bool includeInEmSync;
    /// <summary>
    /// Writes the finish page's limited-time sync choice into each IMAP configuration; made once in
    /// the constructor.
    /// </summary>
    private readonly LimitedSyncOptionsUIHelper limitedSyncHelper;
    /// <summary>
    /// The key pair made on the PGP create page. The save page stores it, and showing the PGP page
    /// again clears it.
    /// </summary>
    private Certificate pgpCertificate;
    /// <summary>
    /// UIDs of configurations the user ignored on the Graph migration page. They are filtered out
    /// of its list and forgotten when the user goes Back from that page.
    /// </summary>
    private readonly HashSet<string> ignoredGraphMigrations = new HashSet<string>();
    /// <summary>
    /// UIDs of configurations whose Graph migration completed; the migration list greys their rows.
    /// </summary>
    private readonly HashSet<string> migratedGraphAccounts = new HashSet<string>();

    /// <summary>
    /// Raised when the described account is replaced or changed, so controls that show or test
    /// AccountConfiguration can read it again.
    /// </summary>
    public event EventHandler AccountChanged;

    /// <summary>
    /// With accountPagesOnly false, this still runs the full welcome flow; NewAccount maps to the
    /// welcome flow in the constructor.
    /// </summary>
    public wizardInitial() : this(WizardType.NewAccount)
    {
    }

    /// <summary>
    /// Opened this way, every wizard type runs its full flow. Only the private constructor, through
    /// NewAccount and CreateInitialWizardForService, limits it to the account pages.
    /// </summary>
    public wizardInitial(WizardType wizardType) : this(wizardType, false)
    {
    }

    /// <summary>
    /// The page map must be built before any plan is applied, because ApplyFlow looks pages up in
    /// it and GetFlowOptions reads designer controls.
    /// </summary>
    private wizardInitial(WizardType wizardType, bool accountPagesOnly)
    {
        this.wizardType = wizardType;
        this.accountPagesOnly = accountPagesOnly;
        // The designer controls must exist before the account type cards are filled and before the
        // page map refers to the page fields.
        InitializeComponent();
        FillAccountOptions();
        // How far back mail is kept is offered as the folder properties offer it.
        limitedSyncHelper = new LimitedSyncOptionsUIHelper(null, comboBoxLimitedTimeSync);

        // Holds every key a plan can name. The EmSync pages are not in it; they are placed by
        // InsertAfter and removed by their own Back handlers.
        pagesByKey = new Dictionary<WizardInitialPageKey, WizardPage>
        {
            [WizardInitialPageKey.Welcome] = wizardPage_Welcome,
            [WizardInitialPageKey.Theme] = themeWizardPage,
            [WizardInitialPageKey.Migration] = migrationWizardPage,
            [WizardInitialPageKey.AccountType] = accountTypeWizardPage,
            [WizardInitialPageKey.AccountsMigration] = accountsMigrationWizardPage,
            [WizardInitialPageKey.BetterConfiguration] = betterConfigurationWizardPage,
            [WizardInitialPageKey.CalDav] = calDavWizardPage,
            [WizardInitialPageKey.Exchange] = exchangeWizardPage,
            [WizardInitialPageKey.Identity] = identityWizardPage,
            [WizardInitialPageKey.IncomingServer] = incomingServerWizardPage,
            [WizardInitialPageKey.OutgoingServer] = outgoingServerWizardPage,
            [WizardInitialPageKey.CalDavOnly] = calDavOnlyWizardPage,
            [WizardInitialPageKey.CardDavOnly] = cardDavOnlyWizardPage,
            [WizardInitialPageKey.OxAppSuite] = oxAppSuiteWizardPage,
            [WizardInitialPageKey.TestConfiguration] = testConfigurationWizardPage,
            [WizardInitialPageKey.AccountDetails] = accountDetailsWizardPage,
            [WizardInitialPageKey.Pgp] = pgpWizardPage,
            [WizardInitialPageKey.PgpCreate] = pgpCreateWizardPage,
            [WizardInitialPageKey.PgpSave] = pgpSaveWizardPage,
            [WizardInitialPageKey.PgpShare] = pgpShareWizardPage,
            [WizardInitialPageKey.Finish] = finishWizardPage,
            [WizardInitialPageKey.Jabber] = jabberWizardPage,
            [WizardInitialPageKey.JabberUseExisting] = jabberWizardPageUseExisting,
            [WizardInitialPageKey.JabberRegisterNewAccount] = jabberWizardPageRegisterNewAccount,
            [WizardInitialPageKey.JabberRegisterForm] = jabberWizardPageRegisterForm,
            [WizardInitialPageKey.Slack] = slackWizardPage,
            [WizardInitialPageKey.Teams] = teamsWizardPage,
            [WizardInitialPageKey.RocketChat] = rocketChatWizardPage,
            [WizardInitialPageKey.TeamChat] = teamChatWizardPage,
            [WizardInitialPageKey.Matrix] = matrixWizardPage,
            [WizardInitialPageKey.Layout] = wizardPage_Layout,
            [WizardInitialPageKey.Conversations] = wizardPage_Conversations,
            [WizardInitialPageKey.Categories] = wizardPage_Categories,
            [WizardInitialPageKey.AI] = wizardPage_AI,
            [WizardInitialPageKey.GraphMigration] = wizardPage_GraphMigration,
            [WizardInitialPageKey.Privacy] = wizardPage_Privacy,
            [WizardInitialPageKey.WhatsNew] = wizardPage_WhatsNew,
            [WizardInitialPageKey.WhatsNew2] = wizardPage_WhatsNew2
        };

        // The designer's pages are replaced by the account type page alone. The later pages come
        // from the flow its Next handler applies.
        if (accountPagesOnly)
        {
            // Adding an account from the running program starts on the account type page.
            wizard.Pages.Clear();
            wizard.Pages.Add(accountTypeWizardPage);
        }
        else
        {
            // The former-version accounts are listed before the first plan, because GetFlowOptions
            // reports SomeMigration from the migration grid's row count.
            if (wizardType == WizardType.MigrationWithWhatsNew)
                LoadMigrationAccounts();
            // WhatsNew and MigrationWithWhatsNew have flows of their own. Every other type,
            // NewAccount included, starts with the welcome flow.
            ApplyFlow(wizardType switch
            {
                WizardType.WhatsNew => WizardInitialFlowKind.WhatsNew,
                WizardType.MigrationWithWhatsNew => WizardInitialFlowKind.Migration,
                _ => WizardInitialFlowKind.Welcome
            });
        }
        // Shows the first page of whichever list was just built.
        wizard.Page = wizard.Pages[0];
    }

    /// <summary>
    /// Opens the wizard on its account pages to add one more account.
    /// </summary>
    public static void NewAccount(IWin32Window owner)
    {
        // A modal wizard, disposed on return; whatever Finish added is already in the account
        // manager by then.
        using (var wizard = new wizardInitial(WizardType.NewAccount, true))
        {
            wizard.ShowDialog(owner);
        }
    }

    /// <summary>
    /// A wizard for the service an account lookup found: its address is filled in and it starts
    /// on the account type page.
    /// </summary>
    public static wizardInitial CreateInitialWizardForService(AccountLookupInfo info)
    {
        // The caller owns the returned wizard, shows it and disposes it. It holds only the account
        // pages.
        var wizard = new wizardInitial(WizardType.NewAccount, true);
        // The found address fills both the identity page and the Exchange page, so either flow
        // starts with it. A null address or name leaves the box empty.
        wizard.text_Identity_Email.Text = info.MailAddress ?? string.Empty;
        wizard.text_Exchange_Email.Text = info.MailAddress ?? string.Empty;
        wizard.text_AccountDetails_AccountName.Text = info.ServiceName ?? string.Empty;
        return wizard;
    }

    #region IAccountConfigurationSource

    /// <summary>
    /// The tester control reads this, since the test page makes this wizard its Source.
    /// </summary>
    public IAccountConfiguration AccountConfiguration => accountConfiguration;

    /// <summary>
    /// The single path by which pages publish the account they built, or clear it with null.
    /// </summary>
    public void ApplyChanges(IAccountConfiguration accountConfigurations)
    {
        accountConfiguration = accountConfigurations;
        // Listeners read AccountConfiguration again; with no listeners nothing happens.
        AccountChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Flow

    /// <summary>
    /// A snapshot of the control states a plan depends on, taken each time a plan is applied. A
    /// page that sets one of these controls must close before the plan that needs it is applied.
    /// </summary>
    private WizardInitialFlowOptions GetFlowOptions()
    {
        // A grid with no data source counts as zero rows. HasAirSyncToGraphMigration is always
        // false here, so plans see only the Exchange-to-Graph count.
        return new WizardInitialFlowOptions
        {
            WizardType = wizardType,
            SomeMigration = (controlDataGrid_Migration_Accounts.DataSource?.Count ?? 0) > 0,
            ShowPgpSetup = !check_Pgp_DontShowAgain.Checked,
            IncludePgpShare = controlOptionSelector_SharePgp_Share.Checked,
            HasExchangeToGraphMigration = (controlDataGrid_GraphMigration_Accounts.DataSource?.Count ?? 0) > 0,
            HasAirSyncToGraphMigration = false
        };
    }

    /// <summary>
    /// Puts the plan of <paramref name="kind"/> in place in the wizard's pages.
    /// </summary>
    private void ApplyFlow(WizardInitialFlowKind kind)
    {
        // The plan says whether to clear every page or cut after an anchor page, and which pages
        // to append.
        var plan = WizardInitialFlowModel.GetPlan(kind, GetFlowOptions());
        var pages = wizard.Pages;
        // Reset drops every page before the plan's pages are appended.
        if (plan.Reset)
        {
            pages.Clear();
        }
        else if (plan.ClearFromPage is WizardInitialPageKey anchor)
        {
            // Pages up to the anchor stay; the ones an earlier choice added after it go. For
            // example, with [Welcome, Theme, Migration, A, B] and anchor Migration at index 2, two
            // pages are removed from index 3. An anchor not in the list removes nothing.
            int index = pages.IndexOf(pagesByKey[anchor]);
            if (index >= 0)
                pages.RemoveRange(index + 1, pages.Count - index - 1);
        }
        // Any plan key missing from pagesByKey throws here.
        pages.AddRange(plan.Pages.Select(key => pagesByKey[key]));
        // The step panel is rebuilt at once so it lists the new pages.
        UpdateSteps();
    }

    /// <summary>
    /// Puts the plan of <paramref name="kind"/> in place and moves on to the page that follows
    /// <paramref name="current"/> in it.
    /// </summary>
    private void MoveToFlow(WizardPage current, PageEventArgs e, WizardInitialFlowKind kind)
    {
        // The plan must be in place before the next page is looked up, since that page may be one
        // the plan just added.
        ApplyFlow(kind);
        // Null when current is the last page or is not in the list.
        e.Page = NextPageAfter(current);
    }

    private WizardPage NextPageAfter(WizardPage current)
    {
        // IndexOf gives -1 for a page not in the list, and the bounds check turns that into null.
        int index = wizard.Pages.IndexOf(current);
        return index >= 0 && index + 1 < wizard.Pages.Count ? wizard.Pages[index + 1] : null;
    }

    private void UpdateSteps()
    {
        // The current page's index splits the steps: those before it are Completed, it is Current,
        // and the rest are Upcoming. With no page shown, or one not in the list, step 0 is
        // current. For example, on page 2 of 5, steps 0 and 1 are Completed, 2 is Current, and 3
        // and 4 are Upcoming.
        int current = wizard.Page == null ? 0 : Math.Max(0, wizard.Pages.IndexOf(wizard.Page));
        // A page without a caption shows its Text.
        panelLeft.Steps = wizard.Pages
            .Select((page, index) => new ControlWizardSteps.WizardStep(
                (page as WizardPageWithCaption)?.Caption ?? page.Text,
                index < current ? ControlWizardSteps.StepState.Completed
                    : index == current ? ControlWizardSteps.StepState.Current
                    : ControlWizardSteps.StepState.Upcoming))
            .ToList();
    }

    private static bool IsFilled(params Control[] controls)
    {
        // A box holding only spaces counts as empty; with no controls given the result is true.
        return controls.All(control => !string.IsNullOrWhiteSpace(control.Text));
    }

    private static void Warn(Control control, string message)
    {
        // The warning is owned by the control's form so it stays above the wizard. Focus then
        // returns to the field to correct.
        MessageBox.Show(control.FindForm(), message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        control.Focus();
    }

    private static string DomainOf(string address)
    {
        int at = address.IndexOf('@');
        return at >= 0 ? address.Substring(at + 1).Trim() : string.Empty;
    }

    #endregion

    #region Wizard and form

    private void wizard_PageActivated(object sender, EventArgs e)
    {
        // Keeps the step panel matched to the shown page after every move, Back included.
        UpdateSteps();
    }

    private void wizard1_CloseFromCancel(object sender, CancelEventArgs e)
    {
        // Cancel stops a running mail server search; the search handler then sees the request and
        // returns without touching the pages.
        autodiscoverCancellation?.Cancel();
    }

    private void wizard1_CloseFromFinish(object sender, CancelEventArgs e)
    {
        // Finish adds the account the pages describe; a failure keeps the wizard open.
        if (accountConfiguration == null || accountAdded)
            return;
        // Any exception below shows its message and cancels Finish, so the user can correct and
        // try again. If the account was already added, a retry returns at the check above.
        try
        {
            // A POP3 account keeps its mail in a folder tree of its own or in the local folders.
            if (accountConfiguration is MailAccountConfiguration pop3Mail && pop3Mail.AccountConfigurations.OfType<Pop3AccountConfiguration>().Any())
                pop3Mail.UseSeparateFolderTree = radioButton_Finish_Pop3SeparateTree.Checked;
            // The limited-time sync choice is written into each IMAP configuration before the
            // account is added, so it is part of what the manager stores.
            foreach (var imap in SubConfigurations<ImapAccountConfiguration>())
                limitedSyncHelper.UpdateLimitedTimeSyncConfiguration(imap, null);
            // From here on the account exists; a failure further down still leaves it added.
            Program.AccountManager.Add(accountConfiguration);
            accountAdded = true;
            // What is kept offline is a setting of the IMAP account's folders, from its root down.
            foreach (var imap in SubConfigurations<ImapAccountConfiguration>())
            {
                // Looks up the account the manager made for this IMAP configuration. The offline
                // options are written only when it has a folder cache with a root folder.
                if (Program.AccountManager.GetAccountById(imap.ConfigurationUID) is IAccountWithFolder { FolderCache.AccountFolder: { } root })
                {
                    // The offline combo's index maps to the enum shifted by one, so index 0 is the
                    // first mode after None; for example, index 1 gives the mode whose value is 2.
                    // An unchecked box writes None.
                    root.OfflineSynchronizationMode = checkSynchronize.Checked
                        ? (RenriVel.Storage.Application.OfflineSynchronizationMode)(comboBoxOfflineSync.SelectedIndex + 1)
                        : RenriVel.Storage.Application.OfflineSynchronizationMode.None;
                    // The scope is set only when offline sync is on, and then covers the whole
                    // tree from the root.
                    if (checkSynchronize.Checked)
                        root.OfflineSynchronizationScope = RenriVel.Storage.Application.OfflineSynchronizationScope.FolderAndSubfolders;
                    // Saves the changed root folder properties through the folder repository.
                    root.ItemRepositories.FolderRepository.ModifyItem(root.dataObject, "properties");
                }
            }
            // Runs only when the finish page box was checked and the account can take part in
            // EmSync.
            if (includeInEmSync && EmSyncOptionsControl.CanIncludeInEmSync(accountConfiguration))
                EmSyncOptionsControl.ApplyChanges(accountConfiguration, Program.AccountManager.EmSyncSynchronizer, false, true, false, () => true);
        }
        catch (Exception ex)
        {
            // Shows the exception's message, owned by the wizard.
            MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            // Cancelling the close keeps the wizard open on the finish page.
            e.Cancel = true;
        }
    }

    private void wizardInitial_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Closing the form by any means cancels a running search, as Cancel does.
        autodiscoverCancellation?.Cancel();
    }

    private void WizardInitial_FormClosed(object sender, FormClosedEventArgs e)
    {
        // The token source lives until the form has closed and is disposed only here.
        autodiscoverCancellation?.Dispose();
        autodiscoverCancellation = null;
    }

    private void wizardWelcome_TableLayout_Layout(object sender, LayoutEventArgs e)
    {
        // The option buttons of the welcome-style pages wrap to the table's width.
        var table = (Control)sender;
        // Each child is capped at the table's width less its horizontal margin. A height of 0
        // leaves the height free, so long text wraps instead of widening the table.
        foreach (Control control in table.Controls)
            control.MaximumSize = new System.Drawing.Size(table.ClientSize.Width - control.Margin.Horizontal, 0);
    }

    private void tableLayout_MigrationOptions_SizeChanged(object sender, EventArgs e)
    {
        var table = (Control)sender;
        // The same width cap as on the welcome tables, recomputed whenever the migration options
        // table is resized.
        foreach (Control control in table.Controls)
            control.MaximumSize = new System.Drawing.Size(table.ClientSize.Width - control.Margin.Horizontal, 0);
    }

    private void controlOptionSelector_DoubleClick(object sender, EventArgs e)
    {
        // Double-clicking an option chooses it and goes on.
        wizard.Next();
    }

    private void emSyncSkipOptionButton_DoubleClick(object sender, EventArgs e)
    {
        // Double-clicking the skip option acts as Next.
        wizard.Next();
    }

    #endregion

    #region Welcome, theme and preferences

    private void WizardPage_Welcome_CloseFromNext(object sender, PageEventArgs e)
    {
        // Either of the two custom setup buttons leads to the custom flow.
        bool custom = optionButton_CustomSetup.Checked || optionButton_CustomSetupNew.Checked;
        // The welcome page is the anchor the chosen flow continues from.
        MoveToFlow(wizardPage_Welcome, e, custom ? WizardInitialFlowKind.WelcomeCustom : WizardInitialFlowKind.WelcomeStandard);
    }

    private void controlThemeList_FocusedItemChanged(object sender, EventArgs e)
    {
        // The focused theme is applied at once, so the wizard itself previews it.
        if (controlThemeList.FocusedItem?.Tag is string themeType)
        {
            // The theme card's Tag holds the theme style string. Writing it and initialising the
            // theme again restyles the open wizard.
            Program.Settings.ThemeStyle = themeType;
            RenriVel.Common.UI.Themes.ThemeManager.Instance.InitTheme();
        }
    }

    private void controlThemeList_ItemDoubleClicked(object sender, EventArgs e)
    {
        // A double-click on a theme goes on with that theme already applied.
        wizard.Next();
    }

    private void optionButton_Layout_CheckedChanged(object sender, EventArgs e)
    {
        // A radio change fires for the button turned off and for the one turned on; only the one
        // turned on writes the setting.
        if (!((RenriVel.Common.UI.Controls.ControlOptionButton)sender).Checked)
            return;
        // Off hides the message panel, Bottom puts it below, and any other choice puts it on the
        // right.
        Program.Settings.MailPanelPositionOptions =
            optionButton_Layout_MessagesOff.Checked ? RenriVel.Settings.MailPanelPosition.Hidden
            : optionButton_Layout_MessagesBottom.Checked ? RenriVel.Settings.MailPanelPosition.Bottom
            : RenriVel.Settings.MailPanelPosition.Right;
    }

    private void wizardPage_Layout_CloseFromNext(object sender, PageEventArgs e)
    {
        // Replays the change for the checked button, so the setting is written even when the user
        // kept the default and no change event fired. With none checked the Off button is passed,
        // it is unchecked, and nothing is written.
        optionButton_Layout_CheckedChanged(optionButton_Layout_MessagesRight.Checked ? optionButton_Layout_MessagesRight
            : optionButton_Layout_MessagesBottom.Checked ? optionButton_Layout_MessagesBottom : optionButton_Layout_MessagesOff, EventArgs.Empty);
    }

    private void optionButton_Conversations_CheckedChanged(object sender, EventArgs e)
    {
        // As on the layout page, only the button turned on writes the setting.
        if (!((RenriVel.Common.UI.Controls.ControlOptionButton)sender).Checked)
            return;
        // Disable turns conversations off, In message detail limits them to the detail view, and
        // any other choice shows them everywhere.
        Program.Settings.ConversationsModeOptions =
            optionButton_DisableConversations.Checked ? RenriVel.Settings.ConversationsModeOptions.Disable
            : optionButton_InMessageDetail.Checked ? RenriVel.Settings.ConversationsModeOptions.MessageDetail
            : RenriVel.Settings.ConversationsModeOptions.Everywhere;
    }

    private void wizardPage_Conversations_CloseFromNext(object sender, PageEventArgs e)
    {
        // Writes the conversations choice even when it was left unchanged. With none checked, the
        // all-views button is passed unchecked and nothing is written.
        optionButton_Conversations_CheckedChanged(optionButton_DisableConversations.Checked ? optionButton_DisableConversations
            : optionButton_InMessageDetail.Checked ? optionButton_InMessageDetail : optionButton_InAllViews, EventArgs.Empty);
    }

    private void wizardPage_Categories_CloseFromNext(object sender, PageEventArgs e)
    {
        // Mail classification tabs: off, or Gmail-like, Outlook-like or chosen per message.
        Program.Settings.ShowMailClassificationTabs = !optionButton_DisableCategories.Checked;
        // With the tabs off, the three default styles keep their earlier values.
        if (optionButton_DisableCategories.Checked)
            return;
        // Gmail-like, Outlook-like, or Custom for any other button.
        var style = optionButton_GmailCategories.Checked ? RenriVel.Settings.MailClassificationTabsDefaultOptions.GmailStyle
            : optionButton_PrimaryOtherCategories.Checked ? RenriVel.Settings.MailClassificationTabsDefaultOptions.OutlookStyle
            : RenriVel.Settings.MailClassificationTabsDefaultOptions.Custom;
        // The one choice becomes the default for Gmail accounts, for other accounts and for the
        // global folders alike.
        Program.Settings.DefaultMailClassificationTabsGmailOptions = style;
        Program.Settings.DefaultMailClassificationTabsNonGmailOptions = style;
        Program.Settings.DefaultMailClassificationTabsGlobalFoldersOptions = style;
    }

    private void wizardPage_AI_CloseFromNext(object sender, PageEventArgs e)
    {
        // AI stays on unless its disable button is checked; the user-initiated-only flag follows
        // its own button.
        Program.Settings.SetValue("AIEnabled", !optionButton_DisableAI.Checked);
        Program.Settings.SetValue("AIUserInitiatedOnly", optionButton_UserInitiatedAI.Checked);
    }

    private void wizardPage_Privacy_CloseFromNext(object sender, PageEventArgs e)
    {
        // High blocks external images and tracking. Low shows and allows everything. Any other
        // choice asks about tracking and shows images only when no tracking is detected.
        if (optionButton_Privacy_High.Checked)
        {
            Program.Settings.PrivacyExternalContentOption = RenriVel.Settings.PrivacyExternalContentOption.BlockExternalImages;
            Program.Settings.PrivacyTrackingOption = RenriVel.Settings.PrivacyTrackingOptions.AlwaysBlock;
        }
        else if (optionButton_Privacy_Low.Checked)
        {
            Program.Settings.PrivacyExternalContentOption = RenriVel.Settings.PrivacyExternalContentOption.AlwaysShowExternalContent;
            Program.Settings.PrivacyTrackingOption = RenriVel.Settings.PrivacyTrackingOptions.AlwaysAllow;
        }
        else
        {
            Program.Settings.PrivacyExternalContentOption = RenriVel.Settings.PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected;
            Program.Settings.PrivacyTrackingOption = RenriVel.Settings.PrivacyTrackingOptions.AlwaysAsk;
        }
    }

    #endregion

    #region Migration

    /// <summary>
    /// Lists the accounts of the former version's data, each checked for migration. Declining the former data's
    /// password leaves the list empty, and a new account is set up instead.
    /// </summary>
    private void LoadMigrationAccounts()
    {
        // First column: a fixed 25-pixel check box bound to UIAccount.Import and edited by a
        // click. Any value other than true clears the flag.
        var check = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(string.Empty, 25) { UseFixedWidth = true };
        check.SetBindingCheckBox<wizardImport.UIAccount>(account => account.Import, null, (account, value) => account.Import = object.Equals(value, true));
        check.EditStyle = RenriVel.Common.UI.Controls.ControlDataGrid.EditStyleType.OnClick;
        check.EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.Editable;
        // Second column: the account's display name, read only.
        var name = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(string.Empty, 100);
        name.SetBinding<wizardImport.UIAccount>(account => account.DisplayName, null);
        controlDataGrid_Migration_Accounts.Columns.Add(check);
        controlDataGrid_Migration_Accounts.Columns.Add(name);
        // If opening the data is cancelled, the grid keeps its columns and gets no source, so the
        // migration page counts zero accounts.
        try
        {
            // Opens the former version's data only to list its accounts, and disposes it once the
            // list is built.
            using var importer = new RenriVel.Import.Version6.Version6Importer(Program.MailClassifier);
            // Every listed account starts checked for migration.
            controlDataGrid_Migration_Accounts.SetDataSource(new RenriVel.Collections.BindableList<wizardImport.UIAccount>(
                importer.GetV6Accounts().Select(account => new wizardImport.UIAccount(account.DisplayName, account) { Import = true }).ToList()));
        }
        catch (OperationCanceledException)
        {
        }
    }

    /// <summary>
    /// Migrates the checked accounts with the chosen options; the data of the accounts not checked is matched to
    /// accounts that exist already.
    /// </summary>
    private bool MigrateAccounts()
    {
        // The check state the user left on each row decides which accounts move.
        var accounts = controlDataGrid_Migration_Accounts.DataSource.Cast<wizardImport.UIAccount>().ToList();
        // The data location, the settings and rules boxes, and fixed flags set up the import. This
        // importer is separate from the one that listed the accounts.
        using var importer = new RenriVel.Import.Version6.Version6Importer(Program.MailClassifier,
            RenriVel.Import.Version6.Version6Importer.GetV6DatabaseLocation(), check_Migration_ImportSettings.Checked,
            check_Migration_ImportRules.Checked, true, true, true, true, false);
        // Checked rows are imported; unchecked rows are passed as the second set.
        importer.SetSelectedAccountsForImport(accounts.Where(a => a.Import).Select(a => a.Data), accounts.Where(a => !a.Import).Select(a => a.Data));
        // False when the user declines the rules question, which keeps the wizard on the migration
        // page.
        if (!importer.CheckAndAskForRulesToBeSkipped())
            return false;

        // The import job runs inside a modal progress form, so this returns only after that form
        // has closed.
        var job = new RenriVel.UI.Importers.ImporterJob(Resources.UI_base.Import, importer, null);
        using (var progress = new formProgress(job.Name, job.ImportDataWorker, true))
            progress.ShowDialog(this);
        // Reaching this point reports success to the page's Next handler.
        return true;
    }

    private void migrationWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // With accounts of an earlier version to bring over, their page comes next; else a new
        // account is set up.
        MoveToFlow(migrationWizardPage, e, (controlDataGrid_Migration_Accounts.DataSource?.Count ?? 0) > 0
            ? WizardInitialFlowKind.AccountsMigration
            : WizardInitialFlowKind.AccountType);
    }

    private void migrationWizardPage_CloseFromBack_EmSync(object sender, PageEventArgs e)
    {
        // Back goes to the EmSync page only when that page is in the list; otherwise the wizard's
        // own target stays.
        e.Page = wizard.Pages.Contains(wizardPage_EmSync) ? wizardPage_EmSync : e.Page;
    }

    private void accountsMigrationWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // A declined rules question cancels Next and keeps the page.
        if (!MigrateAccounts())
        {
            e.Cancel = true;
            return;
        }

        // The migrated accounts are in place; what remains are the preferences and Finish.
        if (NextPageAfter(accountsMigrationWizardPage) == null)
        {
            // When the migration flow ends on this page, the finish page is appended and shown so
            // the wizard can still be completed.
            wizard.Pages.Add(finishWizardPage);
            e.Page = finishWizardPage;
        }
    }

    private void controlDataGrid_OutlookMigration_Accounts_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            // Enter in the account list is consumed and acts as Next.
            e.Handled = true;
            wizard.Next();
        }
    }

    #endregion

    #region Account type

    private void accountTypeWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // Arriving forward starts with no flow chosen, so the panels decide on Next.
        accountFlowKind = null;
        text_Identity_Email.Focus();
    }

    private void accountTypeWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        // Coming back to the account type forgets the account the later pages described.
        autodiscoverCancellation?.Cancel();
        // Going back drops the flow and the built account as well. ApplyChanges(null) raises
        // AccountChanged, so listeners clear too.
        accountFlowKind = null;
        ApplyChanges(null);
    }

    private void accountTypeWizardPage_CloseFromBack_EmSync(object sender, PageEventArgs e)
    {
        // As on the migration page, Back goes to the EmSync page only when that page is in the
        // list.
        e.Page = wizard.Pages.Contains(wizardPage_EmSync) ? wizardPage_EmSync : e.Page;
    }

    private void accountTypeWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The open panel and the option picked in it tell the kind of account; without a search
        // run, the address typed in autodiscover is set up by hand as mail.
        var panelKind = expandablePanelMail.Expanded ? WizardInitialAccountPanelKind.Mail
            : expandablePanelChat.Expanded ? WizardInitialAccountPanelKind.Chat
            : expandablePanelCalendar.Expanded ? WizardInitialAccountPanelKind.Calendar
            : expandablePanelContacts.Expanded ? WizardInitialAccountPanelKind.Contacts
            : WizardInitialAccountPanelKind.Unknown;
        // A flow already set by a finished search takes precedence; otherwise the expanded panel
        // decides.
        if (accountFlowKind == null && panelKind != WizardInitialAccountPanelKind.Unknown)
        {
            // The first expanded panel; its focused card's Tag is the choice, or Default when no
            // card is focused.
            var panel = (ControlExpandablePanelOptions)expandablePanelContainer_AccountType.ExpandablePanels.Cast<Control>().First(p => ((ControlExpandablePanel)p).Expanded);
            var choice = panel.Options.FocusedItem?.Tag as WizardInitialAccountChoiceKind? ?? WizardInitialAccountChoiceKind.Default;
            // The model maps panel and choice to a flow. Here false marks no missing outgoing
            // server, unlike a search result.
            accountFlowKind = WizardInitialFlowModel.GetPredictedAccountFlowKind(new WizardInitialAccountPreviewSelection(panelKind, choice, false));
        }
        // Still no flow means every panel is collapsed and no search ran. The search box's address
        // then moves to the identity page.
        if (accountFlowKind == null)
            TakeAutodiscoverAddress();
        // Mail is the fallback flow, anchored at the account type page.
        MoveToFlow(accountTypeWizardPage, e, accountFlowKind ?? WizardInitialFlowKind.Mail);
    }

    /// <summary>
    /// The option cards of the account type panels: each panel offers the kinds of account its
    /// flows set up (see <see cref="WizardInitialFlowModel.GetPredictedAccountFlowKind"/>).
    /// </summary>
    private void FillAccountOptions()
    {
        // One image per panel, taken at the account icon size, is shared by all its cards. Each
        // card's Tag carries the choice kind the account type page reads back.
        void fill(ControlExpandablePanelOptions panel, RenriVel.Common.UI.ImageList.ImageList images, params (string Text, WizardInitialAccountChoiceKind Choice)[] options)
        {
            var image = images.GetSuitableImageForSize(new System.Drawing.Size(ACCOUNT_ICON_SIZE, ACCOUNT_ICON_SIZE));
            panel.Options.SetItemList(new RenriVel.Collections.BindableList<ControlItemCardsWithImage.ImageWithTag>(
                options.Select(o => new ControlItemCardsWithImage.ImageWithTag(image, o.Text, o.Choice)).ToList()));
        }

        // Mail offers IMAP or POP3 as the default choice, plus Exchange and Open-Xchange.
        fill(expandablePanelMail, global::RenriVel.MultiResImageResources.Mail, ("IMAP or POP3", WizardInitialAccountChoiceKind.Default),
            ("Exchange", WizardInitialAccountChoiceKind.Exchange), ("Open-Xchange", WizardInitialAccountChoiceKind.Ox));
        // Each chat service has its own choice kind; none is the panel default.
        fill(expandablePanelChat, global::RenriVel.MultiResImageResources.Chat, ("Jabber (XMPP)", WizardInitialAccountChoiceKind.Jabber),
            ("Slack", WizardInitialAccountChoiceKind.Slack), ("Teams", WizardInitialAccountChoiceKind.Teams), ("Rocket.Chat", WizardInitialAccountChoiceKind.RocketChat),
            ("TeamChat", WizardInitialAccountChoiceKind.TeamChat), ("Matrix", WizardInitialAccountChoiceKind.Matrix));
        // Calendar and contacts offer their DAV protocol as the default choice, plus Open-Xchange.
        fill(expandablePanelCalendar, global::RenriVel.MultiResImageResources.Month, ("CalDAV", WizardInitialAccountChoiceKind.Default),
            ("Open-Xchange", WizardInitialAccountChoiceKind.Ox));
        fill(expandablePanelContacts, global::RenriVel.MultiResImageResources.UserOutline, ("CardDAV", WizardInitialAccountChoiceKind.Default),
            ("Open-Xchange", WizardInitialAccountChoiceKind.Ox));
    }

    /// <summary>The address and password typed in the search panel fill the identity page.</summary>
    private void TakeAutodiscoverAddress()
    {
        // A blank search address leaves the identity page as it is. The address is trimmed, the
        // password copied as typed.
        if (!string.IsNullOrWhiteSpace(expandablePanelAutodiscover.EmailAddress))
        {
            text_Identity_Email.Text = expandablePanelAutodiscover.EmailAddress.Trim();
            text_Identity_Password.Text = expandablePanelAutodiscover.Password;
        }
    }

    /// <summary>The server configurations of one protocol the account being set up holds.</summary>
    private IEnumerable<T> SubConfigurations<T>() where T : IAccountConfiguration
    {
        // Only a binding account holds server configurations; any other yields none. ToList takes
        // a copy, so configurations added while a caller iterates do not disturb the loop.
        return accountConfiguration is IBindingAccountConfiguration binding ? binding.AccountConfigurations.OfType<T>().ToList() : Enumerable.Empty<T>();
    }

    private void expandablePanel_OptionDoubleClicked(object sender, EventArgs e)
    {
        // A double-click on an option card acts as Next.
        wizard.Next();
    }

    private async void expandablePanelAutodiscover_StartAutodiscover(object sender, EventArgs e)
    {
        // The address's settings are searched for by the desktop's providers (the domain, the
        // known services, the common server names tried with the password). What is found goes
        // on to the account details, and without an outgoing server the outgoing page is asked
        // for; when nothing is found the servers are entered by hand, starting from the domain.
        autodiscoverCancellation?.Cancel();
        // Trimmed address; only its domain decides whether a search can start.
        string address = expandablePanelAutodiscover.EmailAddress.Trim();
        string domain = DomainOf(address);
        // No domain: stop the spinner, warn, and start nothing.
        if (domain.Length == 0)
        {
            expandablePanelAutodiscover.Running = false;
            Warn(expandablePanelAutodiscover, "Enter an e-mail address.");
            return;
        }
        // The address goes to the identity page before the search, so the hand-entry pages have it
        // however the search ends.
        TakeAutodiscoverAddress();
        // A new source for each search. The local copy lets this call test its own token even
        // after a newer search has replaced the field.
        var cancellation = autodiscoverCancellation = new CancellationTokenSource();
        AutoDiscoverResult result;
        // Providers report progress into the panel's status. The controller answers credential
        // prompts with the password typed beside the address.
        try
        {
            (result, _) = await new AutoDiscover().PerformAutodiscoveryAsync(new global::RenriVel.Mail.MailAddress(address), DesktopAutoDiscover.Providers,
                progress => expandablePanelAutodiscover.Status = progress.SimpleStatus, cancellation.Token, true,
                new AutodiscoverController(this, expandablePanelAutodiscover.Password), Program.InteractionController);
        }
        finally
        {
            // The spinner stops whether the search finished, threw or was cancelled; an exception
            // still propagates after this.
            expandablePanelAutodiscover.Running = false;
        }
        // Cancelled by Stop, manual setup, Back, Cancel, closing or a newer search: the status is
        // cleared and the pages are left alone.
        if (cancellation.IsCancellationRequested)
        {
            expandablePanelAutodiscover.Status = string.Empty;
            return;
        }

        // Success needs both an OK status and an identity; anything else falls to the hand-entry
        // defaults.
        if (result.Status == AutoDiscoverStatus.OK && result.Identity != null)
        {
            expandablePanelAutodiscover.Status = string.Empty;
            // A known service's settings come back without the password typed beside the address.
            if (result.Identity.Credentials is { Type: SecretType.Password } found && Sensitive.IsClear(found.Secret) && !string.IsNullOrEmpty(expandablePanelAutodiscover.Password))
                result.Identity.Credentials = found.SetPassword(expandablePanelAutodiscover.Password);
            // Publishes the found account, which the test page will check.
            ApplyChanges(result.Identity);
            // The local part becomes the sender name when none was typed; the domain check above
            // guarantees the address has an '@'.
            if (string.IsNullOrWhiteSpace(text_AccountDetails_UserName.Text))
                text_AccountDetails_UserName.Text = address.Substring(0, address.IndexOf('@'));
            // The flow depends on whether the found account already has an SMTP configuration.
            // Without one, the true flag asks for the outgoing page.
            accountFlowKind = WizardInitialFlowModel.GetPredictedAccountFlowKind(new WizardInitialAccountPreviewSelection(
                WizardInitialAccountPanelKind.Autodiscover, WizardInitialAccountChoiceKind.Default, !SubConfigurations<SmtpAccountConfiguration>().Any()));
        }
        else
        {
            expandablePanelAutodiscover.Status = "No settings were found; enter the servers by hand.";
            text_Incoming_Server.Text = "imap." + domain;
            text_Incoming_UserName.Text = address;
            text_Outgoing_OutgoingServer.Text = "smtp." + domain;
            text_Outgoing_OutgoingUserName.Text = address;
            // IMAP is preselected for the hand-entered servers.
            radio_Incoming_IMAP.Checked = true;
            accountFlowKind = WizardInitialFlowKind.Mail;
        }
        // Moves on at once; the account type page's Next handler then applies accountFlowKind.
        wizard.Next();
    }

    /// <summary>
    /// The wizard's answers to autodiscovery's questions: the password typed beside the address is
    /// given once for the user name asked about; a server that would get it is named to the user
    /// first.
    /// </summary>
    private sealed class AutodiscoverController : IAutoDiscoverController
    {
        private readonly IWin32Window owner;
        private readonly string password;
        /// <summary>
        /// Set by the first credential request, so the typed password is offered at most once per
        /// search.
        /// </summary>
        private bool passwordGiven;

        public AutodiscoverController(IWin32Window owner, string password)
        {
            this.owner = owner;
            // A null password becomes empty, which means none is ever offered.
            this.password = password ?? string.Empty;
        }

        public (bool authenticated, string newUsername, string newPassword, bool savePassword) OnRequestCredentials(string initialUsername, bool initialSavePassword, CancellationToken cancellationToken)
        {
            // Gives the password on the first request only, and only when one was typed. For
            // example, two requests with password 'x' answer (true, user, 'x') and then (false,
            // user, '').
            bool give = !passwordGiven && password.Length > 0;
            passwordGiven = true;
            return (give, initialUsername, give ? password : string.Empty, initialSavePassword);
        }

        /// <summary>
        /// Autodiscovery never retries with other credentials.
        /// </summary>
        public bool OnRetryWithDifferentCredentials(CancellationToken cancellationToken) => false;

        public (IAutoDiscoverController.SendCredentialsResult result, bool rememberChoice) OnSendCredentialsPrompt(string host, CancellationToken cancellationToken)
        {
            // Yes sends the password, No refuses, and any other answer, closing included, counts
            // as Cancel. The choice is never remembered.
            return MessageBox.Show(owner, $"The server {host} asks for your password. Send it?", Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) switch
            {
                DialogResult.Yes => (IAutoDiscoverController.SendCredentialsResult.Yes, false),
                DialogResult.No => (IAutoDiscoverController.SendCredentialsResult.No, false),
                _ => (IAutoDiscoverController.SendCredentialsResult.Cancel, false)
            };
        }

        /// <summary>
        /// The running progress names the provider in both of its texts.
        /// </summary>
        public AutoDiscoverProgress GetProgressRunning(Provider provider) => new AutoDiscoverProgress(provider, provider.Name, provider.Name);
    }

    private void expandablePanelAutodiscover_StopAutodiscover(object sender, EventArgs e)
    {
        // Stop cancels the running search; its handler then clears the status.
        autodiscoverCancellation?.Cancel();
    }

    private void expandablePanelAutodiscover_ManualConfiguration(object sender, EventArgs e)
    {
        // Manual setup stops any search, takes the typed address, forces the mail flow and moves
        // on.
        autodiscoverCancellation?.Cancel();
        TakeAutodiscoverAddress();
        accountFlowKind = WizardInitialFlowKind.Mail;
        wizard.Next();
    }

    private void betterConfigurationWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // Arriving forward, IMAP is chosen unless POP3 already is.
        radio_BetterConfiguration_Imap.Checked = !radio_BetterConfiguration_Pop3.Checked;
    }

    private void betterConfigurationWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The choice is copied to the incoming server page's radios, which
        // CreateMailAccountConfiguration and the finish page read.
        radio_Incoming_IMAP.Checked = radio_BetterConfiguration_Imap.Checked;
        radio_Incoming_POP3.Checked = radio_BetterConfiguration_Pop3.Checked;
        // Goes on in the MailNoIdentity flow, anchored at this page.
        MoveToFlow(betterConfigurationWizardPage, e, WizardInitialFlowKind.MailNoIdentity);
    }

    private void betterConfigurationWizardPage_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back removes this page, so it appears again only when a flow adds it.
        wizard.Pages.Remove(betterConfigurationWizardPage);
    }

    private void dataGrid_BetterConfiguration_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            // Enter in the services list acts as Next.
            wizard.Next();
        }
    }

    #endregion

    #region Mail: identity, servers, test

    private void identityWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // Arriving forward puts the cursor in the address box.
        text_Identity_Email.Focus();
    }

    private void identityWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        // Coming back selects the whole address so it can be retyped at once.
        text_Identity_Email.SelectAll();
    }

    private void identityWizardPage_CloseFromBack(object sender, PageEventArgs e)
    {
        // Leaving backwards forgets any account these pages built.
        ApplyChanges(null);
    }

    private void identityWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The address must contain an '@' followed by more text.
        string address = text_Identity_Email.Text.Trim();
        if (DomainOf(address).Length == 0)
        {
            Warn(text_Identity_Email, "Enter a valid e-mail address.");
            e.Cancel = true;
            return;
        }
        // The server pages start from the address: its domain and the address as user name.
        if (string.IsNullOrWhiteSpace(text_Incoming_Server.Text))
            text_Incoming_Server.Text = "imap." + DomainOf(address);
        // Each default fills only an empty box, so values the user typed survive later passes
        // through the page.
        if (string.IsNullOrWhiteSpace(text_Incoming_UserName.Text))
            text_Incoming_UserName.Text = address;
        // The identity password becomes the incoming password when none was typed there.
        if (string.IsNullOrWhiteSpace(text_Incoming_Password.Text))
            text_Incoming_Password.Text = text_Identity_Password.Text;
        if (string.IsNullOrWhiteSpace(text_AccountDetails_AccountName.Text))
            text_AccountDetails_AccountName.Text = address;
        if (string.IsNullOrWhiteSpace(text_AccountDetails_UserName.Text))
            text_AccountDetails_UserName.Text = address.Substring(0, address.IndexOf('@'));
    }

    private void incomingServerWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // Sets Next for the values already in the boxes.
        incomingServer_PropertyChanged(this, EventArgs.Empty);
    }

    private void incomingServer_PropertyChanged(object sender, EventArgs e)
    {
        // Next needs a server and a user name that are not blank.
        wizard.NextEnabled = IsFilled(text_Incoming_Server, text_Incoming_UserName);
    }

    private void incomingServerWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The same rule is checked again when Next is pressed.
        if (!IsFilled(text_Incoming_Server, text_Incoming_UserName))
        {
            Warn(text_Incoming_Server, "Enter the incoming server and user name.");
            e.Cancel = true;
            return;
        }
        // Outgoing defaults, each only when empty: 'smtp.' plus the identity domain, then the
        // incoming user name and password.
        if (string.IsNullOrWhiteSpace(text_Outgoing_OutgoingServer.Text))
            text_Outgoing_OutgoingServer.Text = "smtp." + DomainOf(text_Identity_Email.Text);
        if (string.IsNullOrWhiteSpace(text_Outgoing_OutgoingUserName.Text))
            text_Outgoing_OutgoingUserName.Text = text_Incoming_UserName.Text;
        if (string.IsNullOrWhiteSpace(text_Outgoing_Password.Text))
            text_Outgoing_Password.Text = text_Incoming_Password.Text;
    }

    private void outgoingServerWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        // Coming back sets the credential boxes and Next again from the no-authentication box.
        check_Outgoing_WithoutAuthentification_CheckedChanged(this, EventArgs.Empty);
    }

    private void check_Outgoing_WithoutAuthentification_CheckedChanged(object sender, EventArgs e)
    {
        // Without authentication the user name and password boxes are off, and Next needs only the
        // server.
        bool authenticate = !check_Outgoing_WithoutAuthentification.Checked;
        text_Outgoing_OutgoingUserName.Enabled = authenticate;
        text_Outgoing_Password.Enabled = authenticate;
        // Next then follows the outgoing rule for the new state.
        outgoingServer_PropertyChanged(sender, e);
    }

    private void outgoingServerWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        if (!IsFilled(text_Outgoing_OutgoingServer))
        {
            Warn(text_Outgoing_OutgoingServer, "Enter the outgoing (SMTP) server.");
            e.Cancel = true;
            return;
        }
        // After a search that found no outgoing server, the one entered joins the account found.
        if (accountFlowKind is WizardInitialFlowKind.AutodiscoverWithoutSmtp or WizardInitialFlowKind.MailSpecificProviderWithoutSmtp
            && accountConfiguration is MailAccountConfiguration found)
        {
            // Adds an SMTP server from this page only when the found account still has none. The
            // found configuration is otherwise kept, and the method returns without rebuilding the
            // account.
            if (!SubConfigurations<SmtpAccountConfiguration>().Any())
                AddBoundConfiguration(CreateSmtpConfiguration(found.AccountName));
            return;
        }
        // In any other flow the whole mail account is rebuilt from the identity and server pages,
        // replacing an earlier one.
        ApplyChanges(CreateMailAccountConfiguration());
    }

    /// <summary>
    /// The mail account the identity and server pages describe: a binding account holding the
    /// incoming (IMAP or POP3) and outgoing (SMTP) configurations.
    /// </summary>
    private IAccountConfiguration CreateMailAccountConfiguration()
    {
        string address = text_Identity_Email.Text.Trim();
        // A blank account name falls back to the trimmed address.
        string name = string.IsNullOrWhiteSpace(text_AccountDetails_AccountName.Text) ? address : text_AccountDetails_AccountName.Text.Trim();
        // The binding account holds the identity and the incoming credentials; the last
        // credentials flag tells whether a password was typed.
        var mail = new MailAccountConfiguration(name, text_AccountDetails_UserName.Text.Trim(), address, AuthenticationSource.Stored,
            new CredentialsConfiguration(SecretType.Password, text_Incoming_UserName.Text.Trim(), Sensitive.From(text_Incoming_Password.Text),
                text_Incoming_Password.Text.Length > 0), true, true, 0);

        // Host and port from 'host:port', defaulting to 995 for POP3 and 993 for IMAP. For
        // example, 'mail.example:143' gives port 143.
        var (incomingHost, incomingPort) = SplitHost(text_Incoming_Server.Text, radio_Incoming_POP3.Checked ? Pop3sPort : ImapsPort);
        // Only the plain ports 143 and 110 get STARTTLS when offered; any other port, custom ones
        // included, uses TLS from the start. For example, 'mail.example' with IMAP gets 993 and
        // implicit TLS.
        var incomingTls = incomingPort == ImapPort || incomingPort == Pop3Port ? TlsType.UseTlsIfAvailable : TlsType.UseTlsOnSpecialPort;
        var incomingCredentials = new CredentialsConfiguration(SecretType.Password, text_Incoming_UserName.Text.Trim(),
            Sensitive.From(text_Incoming_Password.Text), text_Incoming_Password.Text.Length > 0);
        // POP3 and IMAP use different constructors; the POP3 one takes the password as plain text
        // rather than as credentials.
        IBindableAccountConfiguration incoming = radio_Incoming_POP3.Checked
            ? new Pop3AccountConfiguration(name, text_Incoming_UserName.Text.Trim(), text_Incoming_Password.Text, text_Incoming_Password.Text.Length > 0,
                true, 0, incomingHost, incomingPort, incomingTls, CredentialsModelTypes.UseAccountDefaults, true, 0, true, new NotificationSettingCollection())
            : new ImapAccountConfiguration(name, incomingCredentials, true, 0, incomingHost, incomingPort, incomingTls,
                CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection());

        // The outgoing server carries the same account name.
        var outgoing = CreateSmtpConfiguration(name);

        // Both servers point back to the binding account by its UID before being added to it.
        incoming.BindingConfigurationUID = mail.ConfigurationUID;
        outgoing.BindingConfigurationUID = mail.ConfigurationUID;
        mail.AccountConfigurations.Add(incoming);
        mail.AccountConfigurations.Add(outgoing);
        return mail;
    }

    /// <summary>
    /// The outgoing (SMTP) server of the outgoing page; implicit TLS only on the SMTPS port, else
    /// STARTTLS when the server offers it.
    /// </summary>
    private SmtpAccountConfiguration CreateSmtpConfiguration(string name)
    {
        // Anonymous sending means no credentials and the Anonymous model; otherwise the outgoing
        // user and password are used.
        bool anonymous = check_Outgoing_WithoutAuthentification.Checked;
        // For example, 'smtp.mail.example' gives port 587 with STARTTLS, and
        // 'smtp.mail.example:465' gives implicit TLS.
        var (outgoingHost, outgoingPort) = SplitHost(text_Outgoing_OutgoingServer.Text, SmtpSubmissionPort);
        return new SmtpAccountConfiguration(name,
            anonymous ? CredentialsConfiguration.None : new CredentialsConfiguration(SecretType.Password, text_Outgoing_OutgoingUserName.Text.Trim(),
                Sensitive.From(text_Outgoing_Password.Text), text_Outgoing_Password.Text.Length > 0),
            true, 0, outgoingHost, outgoingPort,
            outgoingPort == SmtpsPort ? TlsType.UseTlsOnSpecialPort : TlsType.UseTlsIfAvailable,
            anonymous ? CredentialsModelTypes.Anonymous : CredentialsModelTypes.UseAccountDefaults);
    }

    /// <summary>"host:port" or a plain host with the default port.</summary>
    private static (string Host, int Port) SplitHost(string text, int defaultPort)
    {
        // Splits at the last colon, but only when the colon is not the first character and the
        // rest parses as an integer. For example, 'host:2525' gives ('host', 2525), while
        // 'host:abc' and ':25' keep the whole text with the default port.
        text = text.Trim();
        int colon = text.LastIndexOf(':');
        if (colon > 0 && int.TryParse(text.Substring(colon + 1), out int port))
            return (text.Substring(0, colon), port);
        return (text, defaultPort);
    }

    private void testConfigurationWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // The tester checks AccountConfiguration; Next waits for it unless the test is skipped.
        check_TestConfiguration_Skip.Checked = false;
        // Next stays off until the tester reports all OK or the skip box is checked.
        wizard.NextEnabled = false;
        // The tester reads AccountConfiguration from this wizard and starts checking once it is
        // active.
        controlAccount_TestConfiguration_Tester.Source = this;
        controlAccount_TestConfiguration_Tester.Active = true;
    }

    private void testConfigurationWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        // Coming back, Next follows the same rule: skip checked or every test passed.
        wizard.NextEnabled = check_TestConfiguration_Skip.Checked || controlAccount_TestConfiguration_Tester.AllOk;
    }

    private void controlAccount_TestConfiguration_Tester_AllOkChanged(object sender, EventArgs e)
    {
        // Each tester result change applies the same rule again.
        wizard.NextEnabled = check_TestConfiguration_Skip.Checked || controlAccount_TestConfiguration_Tester.AllOk;
    }

    private void check_TestConfiguration_Skip_CheckedChanged(object sender, EventArgs e)
    {
        wizard.NextEnabled = check_TestConfiguration_Skip.Checked || controlAccount_TestConfiguration_Tester.AllOk;
    }

    private void testConfigurationWizardPage_CloseFromBack(object sender, PageEventArgs e)
    {
        // Leaving backwards turns Next on again, since this page had turned it off.
        wizard.NextEnabled = true;
    }

    private void testConfigurationWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // Next is refused while the account neither passed nor was skipped.
        if (!check_TestConfiguration_Skip.Checked && !controlAccount_TestConfiguration_Tester.AllOk)
            e.Cancel = true;
    }

    #endregion

    #region Account details and finish

    private void accountDetailsWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // A blank name takes the account's own name, or the typed address when there is no
        // account.
        if (string.IsNullOrWhiteSpace(text_AccountDetails_AccountName.Text))
            text_AccountDetails_AccountName.Text = accountConfiguration?.AccountName ?? text_Identity_Email.Text.Trim();
    }

    private void accountDetailsWizardPage_CloseFromBack(object sender, PageEventArgs e)
    {
        wizard.NextEnabled = true;
    }

    private void accountDetailsWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The account name is required.
        if (!IsFilled(text_AccountDetails_AccountName))
        {
            Warn(text_AccountDetails_AccountName, "Enter a name for the account.");
            e.Cancel = true;
            return;
        }
        if (accountConfiguration != null)
        {
            // The account's servers carry its name too (the folder list shows it on their folders).
            foreach (var server in SubConfigurations<IAccountConfiguration>())
                server.AccountName = text_AccountDetails_AccountName.Text.Trim();
            // The account and each of its servers take the trimmed name.
            accountConfiguration.AccountName = text_AccountDetails_AccountName.Text.Trim();
            // Only the sender's display name changes; the address part of the sender is kept.
            if (accountConfiguration is MailAccountConfiguration mail)
                mail.EmailAddress = new global::RenriVel.Mail.MailAddress(text_AccountDetails_UserName.Text.Trim(), mail.EmailAddress.Address);
            // Raised once, after every change.
            AccountChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    private void finishWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // The POP3 storage choices show only for a mail account whose incoming radio is POP3.
        bool pop3 = radio_Incoming_POP3.Checked && accountConfiguration is MailAccountConfiguration;
        radioButton_Finish_Pop3LocalFolders.Visible = pop3;
        radioButton_Finish_Pop3SeparateTree.Visible = pop3;
        label_Finish_AccountFoldersLocation.Visible = pop3;
        // Limited-time sync is usable only with the offline box checked.
        comboBoxLimitedTimeSync.Enabled = checkSynchronize.Checked;
        // The download and offline choices are the IMAP servers' (Finish writes them there only).
        labelLimitedTimeSync.Visible = comboBoxLimitedTimeSync.Visible = checkSynchronize.Visible = tableLayoutPanelEx10.Visible =
            SubConfigurations<ImapAccountConfiguration>().Any();

        // "Services of this account:" lists the account's servers (or the account itself), each with what it serves.
        foreach (var old in flowLayoutPanel_Services.Controls.OfType<Control>().Where(c => c != label_Finish_Sync).ToList())
            old.Dispose();
        // Earlier service labels, all but the header label, are disposed first. A binding account
        // lists each of its servers, any other account lists itself, and no account lists nothing.
        var services = accountConfiguration is IBindingAccountConfiguration binding ? binding.AccountConfigurations.Cast<IAccountConfiguration>()
            : accountConfiguration != null ? new[] { accountConfiguration } : Enumerable.Empty<IAccountConfiguration>();
        // Each label shows the protocol name, then the account type in parentheses.
        foreach (var service in services)
            flowLayoutPanel_Services.Controls.Add(new global::RenriVel.Common.UI.Controls.LabelEx { AutoSize = true, Text = service.ProtocolName + " (" + DesktopAccountUtils.AccountTypeToString(service.AccountType) + ")" });
    }

    private void finishWizardPage_CloseFromBack(object sender, PageEventArgs e)
    {
        // Leaving backwards turns Next on again.
        wizard.NextEnabled = true;
    }

    private void checkSynchronize_CheckedChanged(object sender, EventArgs e)
    {
        // Both combos follow the offline box.
        comboBoxOfflineSync.Enabled = checkSynchronize.Checked;
        comboBoxLimitedTimeSync.Enabled = checkSynchronize.Checked;
    }

    private void check_Finish_IncludeInEmSync_CheckedChanged(object sender, EventArgs e)
    {
        // Keeps the field in step with the box for Finish.
        includeInEmSync = check_Finish_IncludeInEmSync.Checked;
    }

    #endregion

    #region Help links

    /// <summary>
    /// Each help link opens a branded address through UIUtils.
    /// </summary>
    private void linkLabel_Welcome_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    private void linkLabel_Layout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    private void linkLabel_Conversations_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    private void linkLabel_Categories_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    /// <summary>
    /// The AI link opens the AI information address rather than the general help.
    /// </summary>
    private void linkLabel_Ai_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.AIInfoUrl);

    private void linkLabel_Privacy_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    private void linkLabel_EmSync_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WebHelpUrl);

    /// <summary>
    /// The what's-new link opens its own address.
    /// </summary>
    private void linkLabel_WhatsNew_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.WhatsNewUrl);

    /// <summary>
    /// The PGP links open the encryption information address.
    /// </summary>
    private void linkLabel_Pgp_LearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.EncryptionInfoUrl);

    private void linkLabel_CreatePgp_LearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.EncryptionInfoUrl);

    private void linkLabel_CreatePgp_KeySize_WhatsThis_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.EncryptionInfoUrl);

    private void linkLabel_SavePgp_LearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.EncryptionInfoUrl);

    private void linkLabel_SharePgp_LearnMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) => UIUtils.OpenUrl(BrandingUtils.EncryptionInfoUrl);

    private void linkLabel_Migration_MoreOptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // More options shows the rules and settings import choices.
        tableLayout_MigrationOptions.Visible = !tableLayout_MigrationOptions.Visible;
    }

    private void linkLabel_Exchange_AdvancedSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Advanced settings lets the server be named instead of discovered.
        label_ExchangeServer.Visible = text_Exchange_Server.Visible = !text_Exchange_Server.Visible;
        // Focus moves to the server box only when the link has just shown it.
        if (text_Exchange_Server.Visible)
            text_Exchange_Server.Focus();
    }

    private void linkLabel_ChangeAvatar_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        using (var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp" })
        {
            // The chosen file is loaded as an image and set as the avatar; the change handler
            // stores it.
            if (dialog.ShowDialog(this) == DialogResult.OK)
                controlChooseAccountAvatar.Avatar = System.Drawing.Image.FromFile(dialog.FileName);
        }
    }

    private void controlChooseAccountAvatar_AvatarChanged(object sender, EventArgs e)
    {
        // Only an account of type AccountConfiguration can hold an avatar; choosing one before an
        // account exists stores nothing.
        if (accountConfiguration is AccountConfiguration configuration && controlChooseAccountAvatar.Avatar is System.Drawing.Image avatar)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                // Stored as PNG bytes, whatever the file's format was.
                avatar.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                configuration.Avatar = stream.ToArray();
            }
        }
    }

    #endregion

    #region Identity and outgoing text changes

    private void identity_PropertyChanged(object sender, EventArgs e)
    {
        // Next needs an '@' with more text after it.
        wizard.NextEnabled = DomainOf(text_Identity_Email.Text).Length > 0;
    }

    private void outgoingServer_PropertyChanged(object sender, EventArgs e)
    {
        // Next needs a server, and also a user name unless mail is sent without authentication.
        wizard.NextEnabled = IsFilled(text_Outgoing_OutgoingServer)
            && (check_Outgoing_WithoutAuthentification.Checked || IsFilled(text_Outgoing_OutgoingUserName));
    }

    #endregion

    #region Exchange, CalDAV, CardDAV, OX

    private void exchangeWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // The Exchange address defaults to the identity address, and the user name to the Exchange
        // address, each only when blank.
        if (string.IsNullOrWhiteSpace(text_Exchange_Email.Text))
            text_Exchange_Email.Text = text_Identity_Email.Text;
        if (string.IsNullOrWhiteSpace(text_Exchange_Username.Text))
            text_Exchange_Username.Text = text_Exchange_Email.Text;
        text_Exchange_Email.Focus();
    }

    private void exchangeWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        // The server problem hint is hidden when the page is shown again.
        label_Exchange_ServerProblem.Visible = false;
    }

    private async void controlButtonAutodiscover_Click(object sender, EventArgs e)
    {
        // The Exchange server is searched for by the desktop's providers from the address and password: the one
        // found fills the server under Advanced settings, else the user is told to name it there.
        string address = text_Exchange_Email.Text.Trim();
        // Searching needs an address with a domain.
        if (DomainOf(address).Length == 0)
        {
            Warn(text_Exchange_Email, "Enter the e-mail address.");
            return;
        }
        // The button is off while the search runs, so this page runs one search at a time; this
        // search cannot be cancelled.
        controlButtonAutodiscover.Enabled = false;
        AutoDiscoverResult result;
        try
        {
            (result, _) = await new AutoDiscover().PerformAutodiscoveryAsync(new global::RenriVel.Mail.MailAddress(address), DesktopAutoDiscover.Providers,
                _ => { }, CancellationToken.None, true, new AutodiscoverController(this, text_Exchange_Password.Text), Program.InteractionController);
        }
        finally
        {
            // The button comes back on whether the search finished or threw.
            controlButtonAutodiscover.Enabled = true;
        }
        // Accepts an Exchange configuration returned directly or bound inside a binding account.
        var exchange = result.Identity as ExchangeAccountConfiguration
            ?? (result.Identity as IBindingAccountConfiguration)?.AccountConfigurations.OfType<ExchangeAccountConfiguration>().FirstOrDefault();
        // A found server fills the box; otherwise the box keeps what it held.
        if (result.Status == AutoDiscoverStatus.OK && exchange != null)
            text_Exchange_Server.Text = exchange.Server;
        // The hint shows when no Exchange configuration came back; the server row is shown either
        // way.
        label_Exchange_ServerProblem.Visible = exchange == null;
        label_ExchangeServer.Visible = text_Exchange_Server.Visible = true;
    }

    private void exchangeWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        string address = text_Exchange_Email.Text.Trim();
        string server = text_Exchange_Server.Text.Trim();
        // The address and the user name are both required.
        if (DomainOf(address).Length == 0 || !IsFilled(text_Exchange_Username))
        {
            Warn(text_Exchange_Email, "Enter the e-mail address and user name.");
            e.Cancel = true;
            return;
        }
        // Without a server, Next shows the server row and hint and stays on the page.
        if (server.Length == 0)
        {
            // No server found or named: the user is told to name it under Advanced settings.
            label_Exchange_ServerProblem.Visible = label_ExchangeServer.Visible = text_Exchange_Server.Visible = true;
            text_Exchange_Server.Focus();
            e.Cancel = true;
            return;
        }
        // As the server search makes it: the Exchange server bound in a mail account, whose identity it sends as.
        var credentials = new CredentialsConfiguration(SecretType.Password, text_Exchange_Username.Text.Trim(), Sensitive.From(text_Exchange_Password.Text), text_Exchange_Password.Text.Length > 0);
        // The binding account is named after the address and shares its credentials with the
        // Exchange server, which is bound to it by UID.
        var mail = new MailAccountConfiguration(address, text_AccountDetails_UserName.Text.Trim(), address, AuthenticationSource.Stored, credentials, true, true, 0);
        var exchange = new ExchangeAccountConfiguration(address, credentials, true, server, 0) { BindingConfigurationUID = mail.ConfigurationUID };
        mail.AccountConfigurations.Add(exchange);
        ApplyChanges(mail);
    }

    private IAccountConfiguration CreateCalDavConfiguration(CalDavCardDavPanel panel, string name)
    {
        // Used by the CalDAV and the CardDAV pages alike, from the panel's login, password and
        // URL; the password flag is set only when a password was typed.
        return new CalDavAccountConfiguration(name,
            new CredentialsConfiguration(SecretType.Password, panel.Login, Sensitive.From(panel.Password), !string.IsNullOrEmpty(panel.Password)),
            true, panel.Url, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0);
    }

    private void calDavPanel_OnLocationTextChanged(object sender, EventArgs e)
    {
        // Next follows the panel's own validity check.
        wizard.NextEnabled = ((CalDavCardDavPanel)sender).IsValid();
    }

    private void cardDavOnlyPanel_OnLocationTextChanged(object sender, EventArgs e)
    {
        wizard.NextEnabled = ((CalDavCardDavPanel)sender).IsValid();
    }

    private void oxAppSuiteCredentialsPanel_OnLocationTextChanged(object sender, EventArgs e)
    {
        wizard.NextEnabled = ((CalDavCardDavPanel)sender).IsValid();
    }

    private void calDavWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        var panel = calDavCardDavPanel_calDavWizardPage_CalDavCardDav;
        if (!panel.IsValid())
        {
            e.Cancel = true;
            return;
        }
        ApplyChanges(CreateCalDavConfiguration(panel, new Uri(panel.Url).Host));
    }

    private void calDavOnlyWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // The calendar server of an OX-like provider shares the mail login.
        var panel = calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly;
        // The DAV login and password default to the incoming server's, each only when empty.
        if (string.IsNullOrEmpty(panel.Login))
            panel.Login = text_Incoming_UserName.Text;
        if (string.IsNullOrEmpty(panel.Password))
            panel.Password = text_Incoming_Password.Text;
        // Next then follows the panel's validity.
        wizard.NextEnabled = panel.IsValid();
    }

    private void calDavOnlyWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        wizard.NextEnabled = calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly.IsValid();
    }

    private void calDavOnlyWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        var panel = calDavCardDavPanel_calDavOnlyWizardPage_calDavOnly;
        if (!panel.IsValid())
        {
            e.Cancel = true;
            return;
        }
        // Bound into the mail account being set up and named after the identity address; with no
        // mail account, AddBoundConfiguration adds nothing.
        AddBoundConfiguration(CreateCalDavConfiguration(panel, text_Identity_Email.Text.Trim()));
    }

    private void cardDavOnlyWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        var panel = calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly;
        // As on the calendar page, the login and password default to the incoming server's.
        if (string.IsNullOrEmpty(panel.Login))
            panel.Login = text_Incoming_UserName.Text;
        if (string.IsNullOrEmpty(panel.Password))
            panel.Password = text_Incoming_Password.Text;
        wizard.NextEnabled = panel.IsValid();
    }

    private void cardDavOnlyWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        wizard.NextEnabled = calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly.IsValid();
    }

    private void carDavOnlyWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        var panel = calDavCarDavPanel_cardDavOnlyWizardPage_cardDavOnly;
        if (!panel.IsValid())
        {
            e.Cancel = true;
            return;
        }
        // The contacts server joins the mail account just as the calendar server does.
        AddBoundConfiguration(CreateCalDavConfiguration(panel, text_Identity_Email.Text.Trim()));
    }

    private void oxAppSuiteWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        var panel = calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials;
        // The OX credentials default to the incoming server's too.
        if (string.IsNullOrEmpty(panel.Login))
            panel.Login = text_Incoming_UserName.Text;
        if (string.IsNullOrEmpty(panel.Password))
            panel.Password = text_Incoming_Password.Text;
        wizard.NextEnabled = panel.IsValid();
    }

    private void oxAppSuiteWizardPage_ShowFromBack(object sender, EventArgs e)
    {
        wizard.NextEnabled = calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials.IsValid();
    }

    private void oxAppSuiteWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The OX page only checks validity; it builds no configuration here.
        if (!calDavCardDavPanel_oxAppSuiteWizardPage_oxCredentials.IsValid())
            e.Cancel = true;
    }

    /// <summary>Binds a further server configuration to the mail account being set up.</summary>
    private void AddBoundConfiguration(IAccountConfiguration configuration)
    {
        // Only a mail account takes further servers, and only bindable configurations; anything
        // else is left out without a message.
        if (accountConfiguration is MailAccountConfiguration mail && configuration is IBindableAccountConfiguration bindable)
        {
            // Bound to the mail account by UID before being added.
            bindable.BindingConfigurationUID = mail.ConfigurationUID;
            mail.AccountConfigurations.Add(bindable);
            AccountChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    #endregion

    #region Jabber

    private void updateJabberPages(object sender, EventArgs e)
    {
        // A radio firing because it was turned off is ignored, so the flow is applied once per
        // switch.
        if (sender is RadioButton { Checked: false })
            return;
        // Applies the new-registration or existing-account flow at once, without moving from the
        // page.
        ApplyFlow(rb_Jabber_RegisterNewAccount.Checked ? WizardInitialFlowKind.JabberNew : WizardInitialFlowKind.JabberExisting);
    }

    private void cb_JabberUseExisting_AutodetectUserName_CheckedChanged(object sender, EventArgs e)
    {
        // Autodetect takes the user name and server from the Jabber ID.
        bool autodetect = cb_JabberUseExisting_AutodetectUserName.Checked;
        // With autodetect on, the user name and server boxes are off and filled from the ID.
        text_JabberSelectExisting_UserName.Enabled = !autodetect;
        text_JabberSelectExisting_ServerHost.Enabled = !autodetect;
        if (autodetect)
            text_JabberUseExisting_JabberID_Leave(this, EventArgs.Empty);
    }

    private void text_JabberUseExisting_JabberID_Leave(object sender, EventArgs e)
    {
        if (!cb_JabberUseExisting_AutodetectUserName.Checked)
            return;
        string jid = text_JabberUseExisting_JabberID.Text.Trim();
        int at = jid.IndexOf('@');
        text_JabberSelectExisting_UserName.Text = at >= 0 ? jid.Substring(0, at) : jid;
        text_JabberSelectExisting_ServerHost.Text = at >= 0 ? jid.Substring(at + 1) : string.Empty;
    }

    private void jabberWizardPageUseExisting_CloseFromNext(object sender, PageEventArgs e)
    {
        // Splits the ID again first, so the parts are current even if focus never left the ID box.
        text_JabberUseExisting_JabberID_Leave(this, EventArgs.Empty);
        // Both parts are required.
        if (!IsFilled(text_JabberSelectExisting_UserName, text_JabberSelectExisting_ServerHost))
        {
            Warn(text_JabberUseExisting_JabberID, "Enter the Jabber ID as user@server.");
            e.Cancel = true;
            return;
        }
        ApplyChanges(CreateJabberConfiguration(text_JabberSelectExisting_UserName.Text.Trim(), text_JabberSelectExisting_ServerHost.Text.Trim(),
            text_JabberUseExisting_Password.Text, false));
    }

    private IAccountConfiguration CreateJabberConfiguration(string user, string server, string password, bool useSsl)
    {
        // Named 'user@server', on 5222, the standard XMPP client port, with the server passed both
        // as host and again after the port. The password flag is set only when a password was
        // given.
        return new JabberAccountConfiguration(user + "@" + server,
            new CredentialsConfiguration(SecretType.Password, user, Sensitive.From(password), password.Length > 0),
            true, server, 5222, server, useSsl, default, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0);
    }

    private void jabberWizardPageRegisterNewAccount_CloseFromNext(object sender, PageEventArgs e)
    {
        // Only checks that a server was chosen.
        if (string.IsNullOrWhiteSpace(combo_JabberRegisterNewAccount_JabberServerHost.Text))
        {
            Warn(combo_JabberRegisterNewAccount_JabberServerHost, "Choose a Jabber server.");
            e.Cancel = true;
        }
    }

    private void jabberWizardPageRegisterNewAccount_CloseFromBack(object sender, PageEventArgs e)
    {
        // Going back hides the working task panel.
        control_JabberRegisterNewAccount_WorkingTask.Visible = false;
    }

    private void control_JabberRegisterNewAccount_WorkingTask_CancelButtonClicked(object sender, EventArgs e)
    {
        control_JabberRegisterNewAccount_WorkingTask.Visible = false;
        // Cancelling the task hides it and lets the user go on.
        wizard.NextEnabled = true;
    }

    private void jabberWizardPageRegisterForm_CloseFromNext(object sender, PageEventArgs e)
    {
        // The registration form holds the new account's user name and password.
        string server = combo_JabberRegisterNewAccount_JabberServerHost.Text.Trim();
        // Built from the registration form's user name and password, with the server and SSL
        // choice of the previous page.
        ApplyChanges(CreateJabberConfiguration(controlJabberRegistrationForm.Username, server,
            controlJabberRegistrationForm.Password, cb_JabberRegisterNewAccount_UseSSL.Checked));
    }

    private void jabberWizardPageRegisterForm_CloseFromBack(object sender, PageEventArgs e)
    {
        // Going back forgets the account this page built.
        ApplyChanges(null);
    }

    #endregion

    #region Chat services

    private void SlackWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The account name is required.
        if (!IsFilled(controlTextBoxSlackAccountName))
        {
            Warn(controlTextBoxSlackAccountName, "Enter a name for the account.");
            e.Cancel = true;
            return;
        }
        // The workspace is signed in to (OAuth) when the account first goes online, as Teams is.
        ApplyChanges(new SlackAccountConfiguration(controlTextBoxSlackAccountName.Text.Trim(), CredentialsConfiguration.None));
    }

    private void TeamsWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        if (!IsFilled(controlTextBoxTeamsAccountName))
        {
            Warn(controlTextBoxTeamsAccountName, "Enter a name for the account.");
            e.Cancel = true;
            return;
        }
        // A Teams account needs only its name here.
        ApplyChanges(new TeamsAccountConfiguration(controlTextBoxTeamsAccountName.Text.Trim(), true, 0));
    }

    private void textBox_matrix_TextChanged(object sender, EventArgs e)
    {
        // Next needs all four Matrix fields; the page's Next then builds the account without
        // further checks.
        wizard.NextEnabled = IsFilled(textBox_matrix_accountName, textBox_matrix_serverUrl, textBox_matrix_userName, textBox_matrix_pass);
    }

    private void matrixWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The password flag is always true, which the Next rule above backs with a nonblank
        // password.
        ApplyChanges(new MatrixAccountConfiguration(textBox_matrix_accountName.Text.Trim(), textBox_matrix_serverUrl.Text.Trim(),
            new CredentialsConfiguration(SecretType.Password, textBox_matrix_userName.Text.Trim(), Sensitive.From(textBox_matrix_pass.Text), true),
            true, 0));
    }

    private void textBox_rocketchat_TextChanged(object sender, EventArgs e)
    {
        // The same four-field rule as Matrix.
        wizard.NextEnabled = IsFilled(textBox_rocketchat_accountName, textBox_rocketchat_serverUrl, textBox_rocketchat_userName, textBox_rocketchat_pass);
    }

    private void rocketChatWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        if (!Uri.IsWellFormedUriString(textBox_rocketchat_serverUrl.Text.Trim(), UriKind.Absolute))
        {
            Warn(textBox_rocketchat_serverUrl, "Enter the server address, such as https://chat.example.com.");
            e.Cancel = true;
            return;
        }
        ApplyChanges(new RocketChatAccountConfiguration(textBox_rocketchat_accountName.Text.Trim(),
            new CredentialsConfiguration(SecretType.Password, textBox_rocketchat_userName.Text.Trim(), Sensitive.From(textBox_rocketchat_pass.Text), true), true, 0)
        {
            // The server address goes into BaseUrl rather than into a constructor argument.
            BaseUrl = textBox_rocketchat_serverUrl.Text.Trim()
        });
    }

    private void textBox_teamchat_TextChanged(object sender, EventArgs e)
    {
        // The same four-field rule as Matrix.
        wizard.NextEnabled = IsFilled(textBox_teamchat_accountName, textBox_teamchat_serverUrl, textBox_teamchat_userName, textBox_teamchat_pass);
    }

    private void teamChatWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The same absolute-address check as Rocket.Chat.
        if (!Uri.IsWellFormedUriString(textBox_teamchat_serverUrl.Text.Trim(), UriKind.Absolute))
        {
            Warn(textBox_teamchat_serverUrl, "Enter the server address, such as https://chat.example.com.");
            e.Cancel = true;
            return;
        }
        ApplyChanges(new IceWarpChatAccountConfiguration(textBox_teamchat_accountName.Text.Trim(), textBox_teamchat_serverUrl.Text.Trim(),
            new CredentialsConfiguration(SecretType.Password, textBox_teamchat_userName.Text.Trim(), Sensitive.From(textBox_teamchat_pass.Text), true), true, 0));
    }

    #endregion

    #region PGP

    private void pgpWizardPage_ShowFromNext(object sender, EventArgs e)
    {
        // Arriving at the PGP choice forgets any key and passphrase from an earlier pass.
        pgpWizardPage_ClearCertificate(this, EventArgs.Empty);
    }

    private void pgpWizardPage_ClearCertificate(object sender, EventArgs e)
    {
        // Choosing again forgets a key created before.
        pgpCertificate = null;
        textBox_CreatePgp_Password.Text = string.Empty;
        textBox_CreatePgp_ConfirmPassword.Text = string.Empty;
    }

    private void pgpWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // Create, import or skip each applies its own flow after this page.
        MoveToFlow(pgpWizardPage, e, controlOptionSelector_Pgp_CreateNew.Checked ? WizardInitialFlowKind.PgpCreate
            : controlOptionSelector_Pgp_ImportExisting.Checked ? WizardInitialFlowKind.PgpImport
            : WizardInitialFlowKind.PgpSkip);
    }

    private void comboBoxWithDataGrid_CreatePgp_KeyAlgorithm_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 1 is the elliptic-curve entry (one fixed size); else RSA with its key sizes.
        comboBoxWithDataGrid_CreatePgp_Keysize.Items.Clear();
        // All three lists are refilled for the chosen algorithm, so entries of the other one never
        // mix in.
        comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.Items.Clear();
        comboBoxWithDataGrid_CreatePgp_HashAlgorithm.Items.Clear();
        if (comboBoxWithDataGrid_CreatePgp_KeyAlgorithm.SelectedIndex == 1)
        {
            // The curve key size is shown as 256 and cannot be changed.
            comboBoxWithDataGrid_CreatePgp_Keysize.Items.Add("256");
            comboBoxWithDataGrid_CreatePgp_Keysize.SelectedIndex = 0;
            comboBoxWithDataGrid_CreatePgp_Keysize.Enabled = false;
            foreach (PGPKeyPairECEncryptionAlgorithm algorithm in Enum.GetValues(typeof(PGPKeyPairECEncryptionAlgorithm)))
                comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.Items.Add(algorithm.ToDisplayString());
            foreach (PGPKeyPairECHashAlgorithm algorithm in Enum.GetValues(typeof(PGPKeyPairECHashAlgorithm)))
                comboBoxWithDataGrid_CreatePgp_HashAlgorithm.Items.Add(algorithm.ToDisplayString());
        }
        else
        {
            // Key sizes are the numeric values of the RSA strength enum, in Enum.GetValues order;
            // the Next handler relies on that order to map the selected index back.
            foreach (PGPKeyPairRSAStrength keySize in Enum.GetValues(typeof(PGPKeyPairRSAStrength)))
                comboBoxWithDataGrid_CreatePgp_Keysize.Items.Add(((int)keySize).ToString());
            comboBoxWithDataGrid_CreatePgp_Keysize.SelectedIndex = 0;
            comboBoxWithDataGrid_CreatePgp_Keysize.Enabled = true;
            foreach (PGPKeyPairRSAEncryptionAlgorithm algorithm in Enum.GetValues(typeof(PGPKeyPairRSAEncryptionAlgorithm)))
                comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.Items.Add(algorithm.ToDisplayString());
            foreach (PGPKeyPairRSAHashAlgorithm algorithm in Enum.GetValues(typeof(PGPKeyPairRSAHashAlgorithm)))
                comboBoxWithDataGrid_CreatePgp_HashAlgorithm.Items.Add(algorithm.ToDisplayString());
        }
        // The first encryption and hash entries are preselected.
        comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.SelectedIndex = 0;
        comboBoxWithDataGrid_CreatePgp_HashAlgorithm.SelectedIndex = 0;
    }

    private void pgpCreateWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // The passphrase must be nonempty and typed the same twice.
        if (textBox_CreatePgp_Password.Text.Length == 0 || textBox_CreatePgp_Password.Text != textBox_CreatePgp_ConfirmPassword.Text)
        {
            Warn(textBox_CreatePgp_Password, "The passphrase is empty or the two do not match.");
            e.Cancel = true;
            return;
        }
        // Combo indexes are cast straight to the algorithm enums, so each list's order must match
        // its enum's values. The RSA strength is found by position in Enum.GetValues.
        IPGPKeyPairGenerationParameters parameters = comboBoxWithDataGrid_CreatePgp_KeyAlgorithm.SelectedIndex == 1
            ? new PGPKeyPairECGenerationParameters((PGPKeyPairECEncryptionAlgorithm)comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.SelectedIndex,
                (PGPKeyPairECHashAlgorithm)comboBoxWithDataGrid_CreatePgp_HashAlgorithm.SelectedIndex)
            : new PGPKeyPairRSAGenerationParameters(
                (PGPKeyPairRSAStrength)Enum.GetValues(typeof(PGPKeyPairRSAStrength)).GetValue(comboBoxWithDataGrid_CreatePgp_Keysize.SelectedIndex),
                (PGPKeyPairRSAEncryptionAlgorithm)comboBoxWithDataGrid_CreatePgp_EncryptionAlgorithm.SelectedIndex,
                (PGPKeyPairRSAHashAlgorithm)comboBoxWithDataGrid_CreatePgp_HashAlgorithm.SelectedIndex);
        // The key's address comes from the mail account when there is one, else from the identity
        // page.
        string address = accountConfiguration is MailAccountConfiguration mail ? mail.EmailAddress.Address : text_Identity_Email.Text.Trim();
        Cursor = Cursors.WaitCursor;
        try
        {
            // Key generation is waited for synchronously under the wait cursor; an exception
            // leaves the handler with the cursor restored.
            pgpCertificate = global::RenriVel.Abstractions.UI.Security.CommonOperations.CreatePGPCertificateAsync(address, text_AccountDetails_UserName.Text.Trim(),
                textBox_CreatePgp_Password.Text, parameters).GetAwaiter().GetResult();
        }
        finally
        {
            Cursor = Cursors.Default;
        }
    }

    private void pgpSaveWizardPage_CloseFromNext(object sender, PageEventArgs e)
    {
        // Saving keeps the new key pair in the program's key store.
        if (controlOptionSelector_SavePgp_Save.Checked && pgpCertificate != null)
            Program.SecurityManager.AddCertificate(pgpCertificate);
    }

    #endregion

    #region eM Sync

    /// <summary>Puts <paramref name="page"/> right after <paramref name="current"/>, dropping what followed.</summary>
    private void InsertAfter(WizardPage current, WizardPage page, PageEventArgs e)
    {
        // Removing the page first avoids a duplicate. The index of current is read after that
        // removal, so it is right even if the page stood before current.
        wizard.Pages.Remove(page);
        wizard.Pages.Insert(wizard.Pages.IndexOf(current) + 1, page);
        // The wizard goes straight to the inserted page, and the step list is rebuilt.
        e.Page = page;
        UpdateSteps();
    }

    /// <summary>
    /// After EmSync the wizard goes to the migration accounts when the migration grid has rows,
    /// else to the account type.
    /// </summary>
    private WizardInitialFlowKind AfterEmSyncFlow => GetFlowOptions().SomeMigration ? WizardInitialFlowKind.AccountsMigration : WizardInitialFlowKind.AccountType;

    private void wizardPage_EmSync_ShowFromNext(object sender, EventArgs e)
    {
        // Skip is preselected unless another choice is already checked.
        optionButton_EmSyncSkip.Checked = !optionButton_EmSync.Checked && !optionButton_EmSyncCreateAccount.Checked;
    }

    private void wizardPage_EmSync_ShowFromBack(object sender, EventArgs e)
    {
        // Coming back turns Next on.
        wizard.NextEnabled = true;
    }

    private void wizardPage_EmSync_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back removes the login and create pages, so a new choice inserts only its own page.
        wizard.Pages.Remove(wizardPage_EmSyncLogin);
        wizard.Pages.Remove(wizardPage_EmSyncCreateAccount);
    }

    private void wizardPage_EmSync_CloseFromNext(object sender, PageEventArgs e)
    {
        // Login and create-account choices, their what's-new buttons included, insert their page.
        // Skip goes to the following page, or the account type page when none follows.
        if (optionButton_EmSync.Checked || optionButton_EmSyncWhatsNewLogin.Checked)
            InsertAfter(wizardPage_EmSync, wizardPage_EmSyncLogin, e);
        else if (optionButton_EmSyncCreateAccount.Checked || optionButton_EmSyncWhatsNewCreateAccount.Checked)
            InsertAfter(wizardPage_EmSync, wizardPage_EmSyncCreateAccount, e);
        else
            e.Page = NextPageAfter(wizardPage_EmSync) ?? accountTypeWizardPage;
    }

    private void wizardPage_EmSyncLogin_ShowFromNext(object sender, EventArgs e)
    {
        text_EmSyncLogin_Email.Focus();
    }

    private void wizardPage_EmSyncLogin_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back from login always returns to the EmSync choice.
        e.Page = wizardPage_EmSync;
    }

    private void wizardPage_EmSyncLogin_CloseFromNext(object sender, PageEventArgs e)
    {
        // Needs an address with a domain and a nonempty password.
        if (DomainOf(text_EmSyncLogin_Email.Text).Length == 0 || text_EmSyncLogin_Password.Text.Length == 0)
        {
            Warn(text_EmSyncLogin_Email, "Enter your e-mail address and password.");
            e.Cancel = true;
            return;
        }
        // The settings page follows the login.
        InsertAfter(wizardPage_EmSyncLogin, wizardPage_EmSyncSettings, e);
    }

    private void wizardPage_EmSyncCreateAccount_ShowFromNext(object sender, EventArgs e)
    {
        // The address defaults to the identity address when blank.
        if (string.IsNullOrWhiteSpace(text_EmSyncCreateAccount_Email.Text))
            text_EmSyncCreateAccount_Email.Text = text_Identity_Email.Text;
        text_EmSyncCreateAccount_Email.Focus();
    }

    private void wizardPage_EmSyncCreateAccount_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back from account creation returns to the EmSync choice.
        e.Page = wizardPage_EmSync;
    }

    private void wizardPage_EmSyncCreateAccount_CloseFromNext(object sender, PageEventArgs e)
    {
        // The new EmSync account needs an address with a domain.
        if (DomainOf(text_EmSyncCreateAccount_Email.Text).Length == 0)
        {
            Warn(text_EmSyncCreateAccount_Email, "Enter a valid e-mail address.");
            e.Cancel = true;
            return;
        }
        // The password must be nonempty and typed the same twice.
        if (text_EmSyncCreateAccount_Password.Text.Length == 0 || text_EmSyncCreateAccount_Password.Text != text_EmSyncCreateAccount_ConfirmPassword.Text)
        {
            Warn(text_EmSyncCreateAccount_Password, "The password is empty or the two do not match.");
            e.Cancel = true;
            return;
        }
        // The settings page follows account creation.
        InsertAfter(wizardPage_EmSyncCreateAccount, wizardPage_EmSyncSettings, e);
    }

    private void wizardPage_EmSyncSettings_ShowFromNext(object sender, EventArgs e)
    {
        // Shown forward or back, the dependent controls follow the accounts box.
        check_EmSyncSettings_Accounts_CheckedChanged(this, EventArgs.Empty);
    }

    private void wizardPage_EmSyncSettings_ShowFromBack(object sender, EventArgs e)
    {
        check_EmSyncSettings_Accounts_CheckedChanged(this, EventArgs.Empty);
    }

    private void check_EmSyncSettings_Accounts_CheckedChanged(object sender, EventArgs e)
    {
        // Only with accounts synchronized are the new-account choices and local accounts offered.
        bool accounts = check_EmSyncSettings_Accounts.Checked;
        combo_EmSyncSettings_AutomaticallyImportNewAccounts.Enabled = accounts;
        combo_EmSyncSettings_AutomaticallySyncNewAccounts.Enabled = accounts;
        // Local accounts can be picked only while accounts are synchronized.
        dataGrid_EmSyncSettingsLocalAccounts.Enabled = accounts;
    }

    private void wizardPage_EmSyncSettings_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back removes this page, so only a later Next inserts it again.
        wizard.Pages.Remove(wizardPage_EmSyncSettings);
    }

    private void wizardPage_EmSyncSettings_CloseFromNext(object sender, PageEventArgs e)
    {
        // With accounts synchronized, the import page follows; otherwise the flow after EmSync is
        // applied.
        if (check_EmSyncSettings_Accounts.Checked)
            InsertAfter(wizardPage_EmSyncSettings, wizardPage_EmSyncImportAccounts, e);
        else
            MoveToFlow(wizardPage_EmSyncSettings, e, AfterEmSyncFlow);
    }

    private void wizardPage_EmSyncImportAccounts_CloseFromBack(object sender, PageEventArgs e)
    {
        // Back removes the import page, so it returns only through the settings page.
        wizard.Pages.Remove(wizardPage_EmSyncImportAccounts);
    }

    private void wizardPage_EmSyncImportAccounts_CloseFromNext(object sender, PageEventArgs e)
    {
        // Goes on to the migration accounts or the account type.
        MoveToFlow(wizardPage_EmSyncImportAccounts, e, AfterEmSyncFlow);
    }

    private void dataGrid_EmSyncImportAccounts_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            // Enter in the list acts as Next.
            wizard.Next();
        }
    }

    private void dataGrid_EmSyncSettingsLocalAccounts_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
        {
            e.Handled = true;
            wizard.Next();
        }
    }

    #endregion

    #region Graph migration and better configuration

    private void wizardPage_GraphMigration_Show(object sender, EventArgs e)
    {
        // Exchange and AirSync accounts that can move to Graph, without those ignored since the
        // page was last left backwards.
        var accounts = GraphAccountMigration.GetExchangeToGraphMigrationAccounts(Program.AccountManager)
            .Concat(GraphAccountMigration.GetAirSyncToGraphMigrationAccounts(Program.AccountManager))
            .Where(configuration => !ignoredGraphMigrations.Contains(configuration.ConfigurationUID))
            .ToList();
        // The list is rebuilt each time the page is shown or rows are ignored.
        controlDataGrid_GraphMigration_Accounts.SetDataSource(new RenriVel.Collections.BindableList<IAccountConfiguration>(accounts));
        // Both buttons work only while the list has rows.
        button_GraphMigration_Migrate.Enabled = button_GraphMigration_Ignore.Enabled = accounts.Count > 0;
    }

    private void accountDataGrid_CellNeedText(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
    {
        // Each row shows the configuration's account name.
        e.Value = ((IAccountConfiguration)e.BoundObject).AccountName;
    }

    private void accountDataGrid_CellNeedImage(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
    {
        // Avatar bytes are decoded into a new image whenever the cell needs one; accounts without
        // bytes show no image.
        if (e.BoundObject is AccountConfiguration { Avatar: { Length: > 0 } avatar })
            e.Value = System.Drawing.Image.FromStream(new System.IO.MemoryStream(avatar));
    }

    /// <summary>
    /// One line a row: the account picture (an image column) first, then the account name.
    /// </summary>
    private void controlDataGrid_GraphMigration_Accounts_RefreshMultilineContentPosition(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs e)
    {
        int x = 0;
        foreach (global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn column in controlDataGrid_GraphMigration_Accounts.Columns)
        {
            bool image = column.DisplayMode == global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn.DisplayModeType.ImageOnly;
            // Image columns are as tall as the line less 4 pixels; text columns get 0 and draw
            // text. The padding is 6 plus the grid's margin on the left, 2 plus its margin on top,
            // and 3 on the right.
            column.MultiLineContentPosition = new global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridMultiLineContentPosition(0, x++, image ? e.LineHeight - 4 : 0,
                new Padding(6 + e.HorizontalMargin, 2 + e.VerticalMargin, 3, 0), !image, controlDataGrid_GraphMigration_Accounts.ForeColor, TextFormatFlags.NoPadding);
        }
    }

    private void accountDataGrid_CellNeedForegroundColor(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedColorEventArgs e)
    {
        // Accounts already moved to Graph are greyed.
        if (migratedGraphAccounts.Contains(((IAccountConfiguration)e.BoundObject).ConfigurationUID))
            e.Color = System.Drawing.SystemColors.GrayText;
    }

    private void button_GraphMigration_Migrate_Click(object sender, EventArgs e)
    {
        // Each account moves to a Graph account of the same mailbox; the old one stays until it is removed.
        foreach (var configuration in controlDataGrid_GraphMigration_Accounts.SelectedItems.OfType<MailAccountConfiguration>().ToList())
        {
            // Selected configurations with no live mail account are skipped.
            var account = Program.AccountManager.GetAccountById(configuration.ConfigurationUID) as MailAccount;
            if (account == null)
                continue;
            var migration = GraphAccountMigration.Prepare(Program.AccountManager, account,
                GraphAccountMigration.GetMigrationKind(configuration), nameof(wizardInitial));
            // Counted as migrated only when Complete returns a result; a failed preparation leaves
            // the row as it was.
            if (migration?.Complete(false) != null)
                migratedGraphAccounts.Add(configuration.ConfigurationUID);
        }
        // Redraws the grid so migrated rows grey.
        controlDataGrid_GraphMigration_Accounts.Invalidate();
    }

    private void button_GraphMigration_Ignore_Click(object sender, EventArgs e)
    {
        foreach (var configuration in controlDataGrid_GraphMigration_Accounts.SelectedItems.OfType<IAccountConfiguration>())
            ignoredGraphMigrations.Add(configuration.ConfigurationUID);
        // Ignored rows drop out when the list is rebuilt.
        wizardPage_GraphMigration_Show(this, EventArgs.Empty);
    }

    private void button_GraphMigration_IgnoreAll_Click(object sender, EventArgs e)
    {
        // Ignore all marks both migration warnings as shown and leaves the page.
        Program.Settings.ExchangeGraphMigrationWarningShown = true;
        Program.Settings.AirSyncGraphMigrationWarningShown = true;
        wizard.Next();
    }

    private void wizardPage_GraphMigration_CloseFromNext(object sender, PageEventArgs e)
    {
        // Leaving forward also marks both warnings as shown.
        Program.Settings.ExchangeGraphMigrationWarningShown = true;
        Program.Settings.AirSyncGraphMigrationWarningShown = true;
    }

    private void wizardPage_GraphMigration_CloseFromBack(object sender, PageEventArgs e)
    {
        // Going back forgets the ignored accounts.
        ignoredGraphMigrations.Clear();
    }

    private void dataGrid_BetterConfiguration_CellClicked(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
    {
        // A service row chooses how the account is reached: IMAP or POP3.
        radio_BetterConfiguration_Imap.Checked = e.RowIndex == 0;
        radio_BetterConfiguration_Pop3.Checked = e.RowIndex != 0;
    }

    private void DataGrid_BetterConfiguration_Services_CellNeedImage(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs e)
    {
        // A service row shows the picture of its account configuration, as the account lists do.
        accountDataGrid_CellNeedImage(sender, e);
    }

    private void dataGrid_BetterConfiguration_CellDoubleClicked(object sender, global::RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
    {
        // Selects the row's protocol, then moves on as Next.
        dataGrid_BetterConfiguration_CellClicked(sender, e);
        wizard.Next();
    }

    #endregion
}
