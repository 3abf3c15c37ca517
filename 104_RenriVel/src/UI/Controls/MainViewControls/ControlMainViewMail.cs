/*
 * Hosts the mail main view: a message list (controlMessages), a preview pane
 * (controlMessageDetail), the splitter between them and a strip of classification tab buttons in
 * the list header. SetFolder and SetSearch both run ResetClassificationTabsConfiguration to decide
 * which tabs show and which is checked, then SetFolderAndFilterByType wraps the provider in the
 * checked tab's query and then in the user filter before handing it to the list. The shared state
 * is cachedProvider (the folder picked in the tree), activeFilterFolder (the search result
 * provider, set only while a search runs), filter and searchActive; every re-query picks
 * activeFilterFolder first and falls back to cachedProvider. Main-form commands and quick actions
 * are forwarded to the list or preview, and splitter position and preview zoom are written back to
 * settings.
 */
namespace RenriVel.UI.Controls.MainViewControls
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using RenriVel.Accounts;
    using RenriVel.Accounts.Mail;
    using RenriVel.Categories;
    using RenriVel.Common.UI;
    using RenriVel.Common.UI.Controls.ControlDataGrid;
    using RenriVel.Common.UI.Controls.ControlToolStrip;
    using RenriVel.Common.UI.Controls.SplitterEx;
    using RenriVel.Common.UI.Themes;
    using RenriVel.IM;
    using RenriVel.Licensing.Restrictions;
    using RenriVel.Mail;
    using RenriVel.Mail.Classification;
    using static RenriVel.Mail.MailComposer;
    using RenriVel.Protocols.AI;
    using RenriVel.QuickActions;
    using RenriVel.QuickActions.Classification;
    using static RenriVel.Reminders.Common;
    using RenriVel.Resources.UI;
    using RenriVel.Settings;
    using RenriVel.Storage;
    using RenriVel.Storage.Application;
    using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
    using RenriVel.Storage.Application.Conversation;
    using RenriVel.Storage.Application.Mail;
    using RenriVel.Storage.Application.Snippet;
    using RenriVel.Storage.Application.Template;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Filter;
    using RenriVel.Storage.Mail;
    using RenriVel.Storage.Mail.Data;
    using RenriVel.Storage.Mail.Query;
using MailSort = RenriVel.Storage.Mail.Query.MailSort;
    using RenriVel.Storage.Query;
    using RenriVel.Storage.Query.TextConversion;
    using RenriVel.Storage.Views;
    using RenriVel.UI.BalloonDetail;
    using RenriVel.UI.Categories;
    using RenriVel.UI.Commands;
    using RenriVel.UI.CommandPalette;
    using RenriVel.UI.Controls.Folders;
    using RenriVel.UI.DataObjects;
    using RenriVel.UI.Forms;
    using RenriVel.UI.Mail;
    using RenriVel.UI.Mail.Classification;
    using RenriVel.Utils;
    using RenriVel.Utils.Text;
    using RenriVel.Utils.Threading;

    using Snippet = RenriVel.Storage.Application.Snippet.Snippet;
    using CommonOperations = RenriVel.UI.Mail.CommonOperations;
    using ClassificationOperations = RenriVel.UI.Mail.Classification.CommonOperations;
    using UIUtils = RenriVel.UI.UIUtils;

    public partial class ControlMainViewMail : RenriVel.Common.UI.Controls.AutomationViewUserControl, IMainViewControlMail, IMainViewControl, IItemsCountObserver, IDataGridContainer, ICategoryGroupEditable, IItemsViewControl, IItemsViewControlWithSnooze
    {
        /// <summary>
        /// Event name raised through EventOccurred whenever the contact tied to the current
        /// selection changes, either from the selected mail's sender or recipient or from an
        /// address clicked in the preview pane.
        /// </summary>
        public const string Event_ContactChange = "ContactChange";

        /// <summary>
        /// Provider handed in by SetSearch; non-null only while a search is active. Re-queries
        /// prefer it over cachedProvider, so tab and filter changes during a search act on the
        /// search results.
        /// </summary>
        private IViewProvider? activeFilterFolder;
        /// <summary>
        /// Provider last passed to SetFolder. MainProviderVersionChanged is attached to it, and
        /// ResetSearch returns to it.
        /// </summary>
        private IViewProvider? cachedProvider;
        /// <summary>
        /// Folder last given to SetFolderNew, kept so ResetSearch can restore it after SetSearch
        /// pushed a search-specific folder into the list and the tab buttons.
        /// </summary>
        private Folder? cachedFolderNew;
        /// <summary>
        /// Folder last given to SetFolderColumns; ResetSearch restores it and first copies the last
        /// active mail and conversation onto it.
        /// </summary>
        private Folder? cachedFolderColumns;
        /// <summary>
        /// User filter from the list's FilterChanged event. SetFolderAndFilterByType applies it
        /// after the classification query; SetFolder clears it unless keepFilter is true.
        /// </summary>
        private RenriVel.Storage.Filter.Filter? filter;
        /// <summary>
        /// The seven tab buttons in strip order, built in the constructor so loops can reach them
        /// without scanning the tool strip.
        /// </summary>
        private readonly ControlToolStripUnderlinedClassificationButton[] classificationButtons;
        /// <summary>
        /// Tab key of the last button the user clicked in the strip.
        /// </summary>
        private string? userSelectedClassificationTab;
        /// <summary>
        /// Nesting counter, not a flag: refreshMailSplitterPosition raises it while moving the
        /// splitter, and splitterMail_SplitterMoved ignores moves while it is above zero so
        /// programmatic moves are never saved as the user's position.
        /// </summary>
        private int settingSplitterPosition;
        /// <summary>
        /// True once search highlighting and expansion have been applied to the current preview, so
        /// the next selection change does not expand it again; cleared when the preview's mail
        /// changes or no search is active.
        /// </summary>
        private bool searchAppliedToMessageDetail;
        /// <summary>
        /// Parsed form of the search term, used to decide which conversations to expand and which
        /// body text to highlight. Null when there is no search or the term could not be parsed.
        /// </summary>
        private QueryCondition? searchCondition;
        /// <summary>
        /// Set when a splitter refresh had to be skipped because there was no parent form or it was
        /// minimized; OnLayout retries the refresh while this is set.
        /// </summary>
        private bool postponeSplitterRefresh;

        /// <summary>
        /// Shared by every tab button; disposed in Dispose.
        /// </summary>
        private readonly BalloonManager balloonManager;

        /// <summary>
        /// True between SetSearch and ResetSearch. While set, no classification tabs are shown and
        /// no tab query is applied.
        /// </summary>
        private bool searchActive;
        /// <summary>
        /// Minimum splitter size in 96-DPI units for side-by-side layout;
        /// refreshMailSplitterPosition scales it by the device factor.
        /// </summary>
        private int splitterMinSizeWidth = 280;
        /// <summary>
        /// Minimum splitter size in 96-DPI units for the stacked (preview below) layout.
        /// </summary>
        private int splitterMinSizeHeight = 120;
        private string searchTerm = string.Empty;

        /// <summary>
        /// Wires the list and preview events, then, outside the designer, gives each tab button its
        /// key and tooltip, adds the buttons to the header strip and subscribes to culture,
        /// classification-feature and settings changes. Every handler attached here is detached
        /// again in Dispose.
        /// </summary>
        public ControlMainViewMail()
        {
            this.InitializeComponent();
            this.splitterMail.SplitterMoved += this.splitterMail_SplitterMoved;
            this.splitterMail.Paint += this.splitterMail_Paint;
            this.controlMessageDetail.CurrentMailChanged += this.ControlMessageDetail1_CurrentMailChanged;
            this.controlMessageDetail.ContactAddressClicked += this.controlMessageDetail1_ContactAddressClicked;
            this.controlMessageDetail.SharingInvitationAccepted += this.ControlMessageDetail1_SharingInvitationAccepted;
            // Turned off so the preview does not refresh itself on settings changes; RefreshView
            // updates it from here instead.
            this.controlMessageDetail.RefreshOnSettingsChange = false;

            this.controlMessages.SelectedMessageChanged += this.controlMessages_SelectedMessageChanged;
            this.controlMessages.SelectedItemsRefreshed += this.controlMessages_SelectedItemsRefreshed;
            this.controlMessages.SelectedMessageChanging += this.controlMessages_SelectedMessageChanging;
            this.controlMessages.FolderChanged += this.ControlMessages_FolderChanged;
            this.controlMessages.FilterChanged += this.ControlMessages_FilterChanged;
            this.controlMessages.ClassificationTabsChanged += this.ControlMessages_ClassificationTabsEnabledChanged;
            // Set again after the designer assignment so the list is bound to the preview before
            // any folder is loaded.
            this.controlMessages.BoundMessageDetail = this.controlMessageDetail;

            this.balloonManager = new BalloonManager(this);

            // Order here matches the order the buttons are added to the tool strip below, and is
            // the order used when falling back to the first visible tab.
            this.classificationButtons = new[] { stripButton_Classification_All, stripButton_Classification_Primary, stripButton_Classification_Promotions, stripButton_Classification_Social, stripButton_Classification_Updates, stripButton_Classification_Forums, stripButton_Classification_Others};

            // Skipped in the designer, where Program settings and services are not used.
            if (!UIUtils.DesignMode)
            {
                controlMessageDetail.UpdateMarkInterval();

                // The All and Others keys are fixed strings; the other keys are lowercase enum
                // names, so the Primary button's key is the lowercase name of
                // MailClassification.Personal. Comparisons elsewhere rely on these exact lowercase
                // strings.
                this.stripButton_Classification_All.ClassificationTab = "all";
                this.stripButton_Classification_All.ToolTipText = this.stripButton_Classification_All.Text;

                this.stripButton_Classification_Primary.ClassificationTab = MailClassification.Personal.ToString().ToLower();

                this.stripButton_Classification_Promotions.ClassificationTab = MailClassification.Promotions.ToString().ToLower();
                this.stripButton_Classification_Promotions.ToolTipText = MailClassification.Promotions.GetDescription();

                this.stripButton_Classification_Social.ClassificationTab = MailClassification.Social.ToString().ToLower();
                this.stripButton_Classification_Social.ToolTipText = MailClassification.Social.GetDescription();

                this.stripButton_Classification_Updates.ClassificationTab = MailClassification.Updates.ToString().ToLower();
                this.stripButton_Classification_Updates.ToolTipText = MailClassification.Updates.GetDescription();

                this.stripButton_Classification_Forums.ClassificationTab = MailClassification.Forums.ToString().ToLower();
                this.stripButton_Classification_Forums.ToolTipText = MailClassification.Forums.GetDescription();

                this.stripButton_Classification_Others.ClassificationTab = "others";

                // These three subscriptions exist only outside the designer; Dispose removes them
                // all the same way.
                CultureChanger.Instance.CultureChanged += this.Application_CultureChanged;
                Program.MailClassificationFeature.EnabledChanged += this.ControlMessages_ClassificationTabsEnabledChanged;
                Program.Settings.ValueStored += Settings_ValueStored;

                // Every button starts unchecked and minimized;
                // ResetClassificationTabsConfiguration later decides which ones show and which one
                // is checked.
                foreach (var button in classificationButtons)
                {
                    button.BalloonManager = balloonManager;
                    button.Checked = false;
                    button.Visibility = ToolStripItemVisibility.Minimized;
                    this.filterAndFolderHeader.ToolStrip.Items.Add(button);
                }
                // One strip-wide click handler instead of one per button; it tells the clicked
                // button apart by reference.
                filterAndFolderHeader.ToolStrip.ItemClicked += this.filterAndFolderHeaderToolStrip_ItemClicked;

                // Lets the header work with the list's data grid.
                filterAndFolderHeader.DataGrid = this.DataGrid;
            }
        }

        /// <summary>
        /// Always true; the mail view always offers the search box.
        /// </summary>
        public bool ShowSearchBox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returning false keeps focus rectangles from being drawn on this control.
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reacts only to settings that change which classification tabs are shown; every other key
        /// is ignored.
        /// </summary>
        private void Settings_ValueStored(object sender, KeyValueStore.ValueStoredEventArgs e)
        {
            switch (e.Key)
            {
                case nameof(Program.Settings.ShowMailClassificationTabs):
                case nameof(Program.Settings.DefaultMailClassificationTabsGmail):
                case nameof(Program.Settings.DefaultMailClassificationTabsNonGmail):
                case nameof(Program.Settings.DefaultMailClassificationTabsGlobalFolders):
                case nameof(Program.Settings.DefaultCustomMailClassificationTabsGmail):
                case nameof(Program.Settings.DefaultCustomMailClassificationTabsNonGmail):
                case nameof(Program.Settings.DefaultCustomMailClassificationTabsGlobalFolders):
                        // Rebuilds the tabs through SafeBeginInvoke rather than inline in the
                        // settings store's event, then reruns the same path as a feature toggle.
                        this.SafeBeginInvoke(() => ControlMessages_ClassificationTabsEnabledChanged(sender, EventArgs.Empty));
                        break;

            }
        }

        /// <summary>
        /// Re-reads localized tooltips after a culture change. Primary and Others need
        /// ResetClassificationTabsToolTips because their text is built from the current tab sets.
        /// </summary>
        private void Application_CultureChanged(object sender, EventArgs e)
        {
            this.stripButton_Classification_All.ToolTipText = this.stripButton_Classification_All.Text;
            this.stripButton_Classification_Promotions.ToolTipText = MailClassification.Promotions.GetDescription();
            this.stripButton_Classification_Social.ToolTipText = MailClassification.Social.GetDescription();
            this.stripButton_Classification_Updates.ToolTipText = MailClassification.Updates.GetDescription();
            this.stripButton_Classification_Forums.ToolTipText = MailClassification.Forums.GetDescription();
            this.ResetClassificationTabsToolTips(this.cachedProvider);
        }

        /// <summary>
        /// Rebuilds the tab strip when the classification feature or its settings change, trying to
        /// keep the tab the user had checked. The work is posted with SafeBeginInvoke, so it runs
        /// on the UI thread after the current event returns.
        /// </summary>
        private void ControlMessages_ClassificationTabsEnabledChanged(object sender, EventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                // Captured before the reset, because ResetClassificationTabsConfiguration unchecks
                // every button and checks a default one.
                var userSelectedButton = this.filterAndFolderHeader.ToolStrip.Items.OfType<ControlToolStripUnderlinedClassificationButton>().FirstOrDefault(i => i.Checked);

                this.ResetClassificationTabsConfiguration(this.cachedProvider);

                var shouldUpdate = true;

                // If the previously checked tab is still shown, it is checked again in place of
                // whatever default the reset chose.
                if (userSelectedButton != null && userSelectedButton.Visibility == ToolStripItemVisibility.Show)
                {
                    // For a previously checked tab other than primary or others, the view is not
                    // re-queried; for primary and others it is, since the set of classifications
                    // they stand for can change with the settings.
                    if (userSelectedButton.ClassificationTab is not "primary" and not "others")
                    {
                        shouldUpdate = false;
                    }

                    // Clears every strip item first so only one tab ends up checked. The cast
                    // assumes every strip item is a ControlToolStripButton.
                    if (userSelectedButton.Checked == false)
                    {
                        foreach (var item in this.filterAndFolderHeader.ToolStrip.Items)
                        {
                            ((ControlToolStripButton)item).Checked = false;
                        }

                        userSelectedButton.Checked = true;
                    }
                }

                // With recent marking on, the view is always re-queried, whatever tab stayed
                // checked.
                if (Program.Settings.MarkMessagesRecent)
                {
                    shouldUpdate = true;
                }

                if (shouldUpdate)
                {
                    // During a search this re-queries the search results; otherwise the folder
                    // from the tree.
                    var provider = this.activeFilterFolder ?? this.cachedProvider;
                    this.SetFolderAndFilterByType(provider);
                }
            });
        }

        /// <summary>
        /// Mirrors the constructor: every event subscription is removed, including the one on
        /// cachedProvider, so the static settings, culture and feature objects no longer reach this
        /// control after disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.cachedProvider != null)
                {
                    this.cachedProvider.ViewVersionIdChanged -= this.MainProviderVersionChanged;
                }
                this.splitterMail.SplitterMoved -= this.splitterMail_SplitterMoved;
                this.splitterMail.Paint -= this.splitterMail_Paint;
                this.controlMessageDetail.CurrentMailChanged -= this.ControlMessageDetail1_CurrentMailChanged;
                this.controlMessageDetail.ContactAddressClicked -= this.controlMessageDetail1_ContactAddressClicked;
                this.controlMessageDetail.SharingInvitationAccepted -= this.ControlMessageDetail1_SharingInvitationAccepted;
                this.controlMessages.SelectedMessageChanged -= this.controlMessages_SelectedMessageChanged;
                this.controlMessages.SelectedItemsRefreshed -= this.controlMessages_SelectedItemsRefreshed;
                this.controlMessages.SelectedMessageChanging -= this.controlMessages_SelectedMessageChanging;
                this.controlMessages.FolderChanged -= this.ControlMessages_FolderChanged;
                this.controlMessages.FilterChanged -= this.ControlMessages_FilterChanged;
                this.controlMessages.ClassificationTabsChanged -= this.ControlMessages_ClassificationTabsEnabledChanged;
                Program.Settings.ValueStored -= Settings_ValueStored;
                Program.MailClassificationFeature.EnabledChanged -= this.ControlMessages_ClassificationTabsEnabledChanged;
                CultureChanger.Instance.CultureChanged -= this.Application_CultureChanged;
                filterAndFolderHeader.ToolStrip.ItemClicked -= this.filterAndFolderHeaderToolStrip_ItemClicked;

                this.balloonManager.Dispose();

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles a click on any strip item. Clicking the tab that is already checked does not
        /// re-query; it clears recent flags in the current view instead. Clicking another tab
        /// checks it, unchecks the rest and re-queries.
        /// </summary>
        private void filterAndFolderHeaderToolStrip_ItemClicked(object? sender, EventArgs? e)
        {
            var shouldUpdate = true;
            foreach (var item in this.filterAndFolderHeader.ToolStrip.Items.OfType<ControlToolStripUnderlinedClassificationButton>())
            {
                if (ReferenceEquals(item, sender))
                {
                    // Checked still holds its value from before the click here, since it is set to
                    // true only on the next lines.
                    if (item.Checked)
                    {
                        shouldUpdate = false;
                        // Started without awaiting; the click handler returns straight away.
                        this.controlMessages.RemoveRecentFlagsAsync();
                    }

                    item.Checked = true;
                    userSelectedClassificationTab = item.ClassificationTab;
                }
                else
                {
                    item.Checked = false;
                }
            }

            if (shouldUpdate)
            {
                var provider = this.activeFilterFolder ?? this.cachedProvider;
                this.SetFolderAndFilterByType(provider);
            }
        }

        /// <summary>
        /// Empty handler; the designer attaches it to panelMessages.Paint.
        /// </summary>
        private void tableLayoutMessages_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Stores the new user filter and re-queries at once, on the search results if a search is
        /// active.
        /// </summary>
        private void ControlMessages_FilterChanged(object sender, RenriVel.Storage.Filter.Filter f)
        {
            this.filter = f;
            var provider = this.activeFilterFolder ?? this.cachedProvider;
            this.SetFolderAndFilterByType(provider);
        }

        /// <summary>
        /// Builds the provider the list shows and returns it. Step one wraps it in the checked
        /// tab's query, step two wraps the result in the user filter. For example, with Promotions
        /// checked and a filter, the list gets the folder filtered to Promotions and then filtered
        /// again by the filter query. Both steps need the provider to be an
        /// IFilterableViewProvider; otherwise it passes through unchanged.
        /// </summary>
        private IViewProvider? SetFolderAndFilterByType(IViewProvider? provider)
        {
            // Null when no tab is checked, which is the case during a search because no tab is
            // then shown.
            var classificationTab = this.filterAndFolderHeader.ToolStrip.Items.OfType<ControlToolStripUnderlinedClassificationButton>().FirstOrDefault(i => i.Checked)?.ClassificationTab;

            // The tab query is skipped during a search, when no tab is checked, when the provider
            // cannot be filtered, or when tabs are turned off.
            if (this.searchActive == false && classificationTab != null && provider is IFilterableViewProvider filterableMail && ClassificationOperations.TabsEnabled)
            {
                // add query to provider
                var query = ClassificationOperations.GetQueryForFilteredFolderType(classificationTab, provider);
                if (query != null)
                {
                    // A null query, as returned for some tabs, leaves the provider unfiltered
                    // while the buttons are still bound below.
                    provider = filterableMail.CreateFilteredViewProvider(query);
                }

                // Each button gets the unfiltered base provider, not the tab-filtered one, and the
                // list's conversation mode.
                foreach (var control in this.classificationButtons)
                {
                    control.UseConversations = this.controlMessages.UseConversations;
                    control.ViewProvider = filterableMail;
                }
            }
            else
            {
                // Unbinds the buttons whenever no tab query applies, so they stop working on a
                // provider that is no longer shown.
                foreach (var control in this.classificationButtons)
                {
                    control.ViewProvider = null;
                }
            }

            // Stays null when there is no filter or the provider is not filterable, so the list
            // gets no filter name.
            FilterName? filterName = null;
            if (this.filter != null)
            {
                if (provider is IFilterableViewProvider filterableViewProvider)
                {
                    // The tab query is applied first and the filter query on top of it, so a
                    // filtered view never shows messages outside the checked tab.
                    var filteredContainer = filterableViewProvider.CreateFilteredViewProvider(this.filter.Query!);
                    filterName = this.filter.Name;
                    provider = filteredContainer;
                }
            }

            // Async because setting the folder can take time if there are threading issues (the browser may be disposed while a script runs); the caller waits for it to finish when closing
            this.controlMessages.SetFolderAsync(provider, filterName);

            // SetSearch uses the returned provider to work out trash and flag behaviour for the
            // results.
            return provider;
        }

        /// <summary>
        /// Runs when the cached provider reports a new view version; re-queries on the UI thread
        /// and reapplies the tab and filter wrappers to the new version.
        /// </summary>
        private void MainProviderVersionChanged(object? sender, EventArgs e)
        {
            this.SafeBeginInvoke(() =>
            {
                // Checked again inside the posted callback because SetFolder can set
                // cachedProvider to null before it runs.
                if (this.cachedProvider != null)
                {
                    var provider = this.activeFilterFolder ?? this.cachedProvider;
                    this.SetFolderAndFilterByType(provider);
                }
            });
        }

        /// <summary>
        /// Chooses which tab buttons are shown for a provider and checks one of them: the settings'
        /// default tab if shown, otherwise the first shown button in strip order. With no shown
        /// button the whole strip is hidden. Layout is suspended so the per-button changes cause
        /// one relayout.
        /// </summary>
        private void ResetClassificationTabsConfiguration(IViewProvider? provider)
        {
            this.filterAndFolderHeader.ToolStrip.SuspendLayout();
            this.panelMessages.SuspendLayout();

            ImmutableHashSet<string>? availableClassifications;
            ImmutableHashSet<string>? others;
            // During a search both sets are empty, so every button is minimized, none is checked
            // and the strip is hidden.
            if (this.searchActive == true)
            {
                (availableClassifications, others) = new MailClassificationConfiguration { VisibleTabs = ImmutableHashSet<string>.Empty, OtherTabs = ImmutableHashSet<string>.Empty };
            }
            else
            {
                (availableClassifications, others) = ClassificationOperations.GetVisibleTabs(provider);
            }

            // Every button is unchecked here, so after this loop only the default chosen below is
            // checked.
            foreach (var item in this.classificationButtons)
            {
                // A button without a tab key stops the loop and the method, leaving the remaining
                // buttons as they were.
                if (item.ClassificationTab is not { } classificationTab)
                {
                    return;
                }

                item.Checked = false;
                if (availableClassifications?.Contains(classificationTab) == true)
                {
                    item.Visibility = ToolStripItemVisibility.Show;
                }
                else
                {
                    item.Visibility = ToolStripItemVisibility.Minimized;
                }

                // Primary gets its tooltip only when at least one tab is visible; Others gets its
                // tooltip from the set of classifications it stands for.
                if (classificationTab == nameof(MailClassification.Personal).ToLower() && availableClassifications is { Count: > 0 })
                {
                    item.ToolTipText = GetPrimaryTooltip(availableClassifications, others);
                }
                else if (classificationTab == "others")
                {
                    item.ToolTipText = GetOthersTooltip(others);
                }
            }

            // The setting may differ in case from the button keys, hence the case-insensitive
            // match.
            var activeTab = Program.Settings.DefaultMailClassificationTab;
            var classificationButton = this.classificationButtons.FirstOrDefault( b => b.Visibility == ToolStripItemVisibility.Show && string.Equals(b.ClassificationTab, activeTab, StringComparison.OrdinalIgnoreCase));

            // Falls back when the default tab is not shown for this provider, for example a tab
            // hidden in this folder's configuration.
            if (classificationButton == null)
            {
                classificationButton = this.classificationButtons.FirstOrDefault(b => b.Visibility == ToolStripItemVisibility.Show);

            }

            if (classificationButton != null)
            {
                classificationButton.Checked = true;
                this.filterAndFolderHeader.ShowToolStrip = true;
            }
            else
            {
                // No visible tab means no strip, which also happens during every search.
                this.filterAndFolderHeader.ShowToolStrip = false;
            }

            this.filterAndFolderHeader.ToolStrip.ResumeLayout();
            this.panelMessages.ResumeLayout();

            return;
        }

        /// <summary>
        /// Same tooltip rules as ResetClassificationTabsConfiguration, but leaves visibility and
        /// checked state alone; used after a culture change.
        /// </summary>
        private void ResetClassificationTabsToolTips(IViewProvider? provider)
        {
            (var availableClassifications, var others) = ClassificationOperations.GetVisibleTabs(provider);
            foreach (var item in this.classificationButtons)
            {
                if (item.ClassificationTab is not { } classificationTab)
                {
                    return;
                }

                if (classificationTab == nameof(MailClassification.Personal).ToLower() && availableClassifications is { Count: > 0 })
                {
                    item.ToolTipText = GetPrimaryTooltip(availableClassifications, others);
                }
                else if (classificationTab == "others")
                {
                    item.ToolTipText = GetOthersTooltip(others);
                }
            }

            return;
        }

        /// <summary>
        /// Builds the Primary tooltip from the four secondary tabs that are neither visible nor
        /// grouped into Others. For example, with Personal and Promotions visible and Social in
        /// Others, Updates and Forums are left, so two names are mentioned and the PersonalOthers
        /// text is used with both names joined by a comma.
        /// </summary>
        private static string GetPrimaryTooltip(ImmutableHashSet<string> visibleTabs, in ImmutableHashSet<string>? others)
        {
            // Lowercase keys matching the keys given to the buttons in the constructor.
            const string promotions = "promotions";
            const string social = "social";
            const string updates = "updates";
            const string forums = "forums";

            // All tabs that appear in the other tabs, even if that tab is not visible
            string[] otherTabs = [promotions, social, updates, forums];

            // All of the other tabs that are not visible
            var invisibleTabs = otherTabs.Except(visibleTabs);

            // Personal tabs are other tabs that we don't want to mention if they are not visible
            var invisibleOthers = invisibleTabs.Except(others ?? []);

            // Mentionable tabs are the names of all the other tabs that are invisible and should be mentioned
            var mentionableTabs = invisibleOthers
                .Select(ClassificationOperations.GetTabName)
                .ToArray();

            // All of the mentionable tab names joined with a comma - will be empty if no invisible tabs should be mentioned
            var tabList = string.Join(", ", mentionableTabs);

            // The resource text is picked by how many names are mentioned: none, exactly one, or
            // more.
            if (mentionableTabs.Length == 0)
            {
                return RenriVel.Mail.Resources.Mail_base.MailClassificationDescription_Primary_Personal;
            }
            else if (mentionableTabs.Length == 1)
            {
                return string.Format(RenriVel.Mail.Resources.Mail_base.MailClassificationDescription_Primary_PersonalAndOne, tabList);
            }
            else
            {
                return string.Format(RenriVel.Mail.Resources.Mail_base.MailClassificationDescription_Primary_PersonalOthers, tabList);
            }
        }

        /// <summary>
        /// Builds the Others tooltip from the classifications grouped under it, ordered by
        /// GetTabOrder. An empty or null set gives an empty tooltip.
        /// </summary>
        private static string GetOthersTooltip(in ImmutableHashSet<string>? others)
        {
            if (others is null or { Count: 0 })
            {
                return string.Empty;
            }

            var sortedOthers = others
                .OrderBy(t => ClassificationOperations.GetTabOrder(t))
                .ToList();

            // One name uses the One text; for three names A, B, C the Many text gets "A, B" as its
            // first argument and "C" as its second.
            if (others.Count == 1)
            {
                return string.Format(RenriVel.Mail.Resources.Mail_base.MailClassificationDescription_Other_One, ClassificationOperations.GetTabName(sortedOthers[0]));
            }
            else
            {
                return string.Format(RenriVel.Mail.Resources.Mail_base.MailClassificationDescription_Other_Many,
                                                string.Join(", ", sortedOthers.Select(ClassificationOperations.GetTabName).Take(sortedOthers.Count - 1)),
                                                ClassificationOperations.GetTabName(sortedOthers.Last()));
            }
        }

        /// <summary>
        /// Exposes the panel holding the header and the message list.
        /// </summary>
        public Control PanelMessages
        {
            get
            {
                return this.panelMessages;
            }
        }

        /// <summary>
        /// Re-raised from the list with the list as sender, after which the header count is
        /// refreshed.
        /// </summary>
        public event EventHandler<ItemsCountChangedEventArgs>? ItemsCountChanged;

        public Control ControlMiniPreview
        {
            get
            {
                return this.controlMessageDetail;
            }
        }

        /// <summary>
        /// Right edge of the message panel when the preview sits to its right; 0 when the preview
        /// is hidden or stacked below.
        /// </summary>
        public int MinimumContentWidth
        {
            get
            {
                if (!this.controlMessageDetail.Visible || this.panelMessages.Dock != DockStyle.Left)
                {
                    return 0;
                }

                return this.panelMessages.Right;
            }
        }

        public ControlMessageDetail.ControlMailDetail MessageDetail
        {
            get
            {
                return this.controlMessageDetail;
            }
        }

        /// <inheritdoc />
        public RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid DataGrid
        {
            get
            {
                return this.controlMessages.DataGrid;
            }
        }

        /// <inheritdoc />
        public IEnumerable<MailItem> SelectedMessages
        {
            get
            {
                return this.controlMessages.SelectedItems;
            }
        }

        /// <summary>
        /// Same as SelectedMessages but taken from the list's limited selection.
        /// </summary>
        public IEnumerable<MailItem> SelectedMessagesLimited
        {
            get
            {
                return this.controlMessages.SelectedItemsLimited;
            }
        }

        public event EventHandler<MainViewControlEventArgs>? EventOccurred;

        /// <summary>
        /// Called when this view becomes active; makes sure grouped rows are drawn and republishes
        /// the contact for the current selection.
        /// </summary>
        public void Activated()
        {
            // Can happen that the grid did not draw some items that are not on screen but have been grouped
            this.controlMessages.DataGrid.EnsureVisible();

            RefreshCurrentContact();
        }

        public void Deactivated()
        {
        }

        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        /// <summary>
        /// Applies the preview pane position setting. Hidden turns the preview and splitter off and
        /// fills the control with the list; Bottom stacks them; any other value places the preview
        /// to the right. Splitter position, list settings and column config are refreshed at the
        /// end.
        /// </summary>
        public void RefreshView()
        {
            controlMessageDetail.UpdateMarkInterval();
            this.controlMessages.UpdateDateSettings();
            // Splitter thickness is 3 by 3 units scaled for touch mode.
            splitterMail.Size = CommonTouchManager.TouchScale(new Size(3, 3));
            bool show = Program.Settings.MailPanelPositionOptions != MailPanelPosition.Hidden;
            var vertical = Program.Settings.MailPanelPositionOptions == MailPanelPosition.Bottom;
            this.controlMessageDetail.HeaderLocation = vertical ? RenriVel.UI.Controls.ControlMessageDetail.ControlMessageDetail.MessageHeaderLocation.BottomLayout : RenriVel.UI.Controls.ControlMessageDetail.ControlMessageDetail.MessageHeaderLocation.RightLayout;
            if (show)
            {
                if (vertical)
                {
                    this.splitterMail.MinSize = this.splitterMinSizeHeight;
                    if (this.panelMessages.Dock != DockStyle.Top)
                    {
                        // When switching from side by side to stacked, the list's width share
                        // becomes its height share; a hidden preview starts at half. For example,
                        // a 600 wide list in a 1000 by 800 control gets 0.6 × 800 = 480 height.
                        var prop = this.controlMessageDetail.Visible ? (float)this.panelMessages.Width / this.Width : 0.5f;
                        var height = (int)(this.Height * prop);
                        this.panelMessages.Height = height;

                    }
                    // Splitter and list are both docked to the same edge so the splitter resizes
                    // the list.
                    this.splitterMail.Dock = this.panelMessages.Dock = DockStyle.Top;
                    this.splitterMail.Visible = this.controlMessageDetail.Visible = true;
                }
                else
                {
                    this.splitterMail.MinSize = this.splitterMinSizeWidth;
                    if (this.panelMessages.Dock != DockStyle.Left)
                    {
                        // The reverse of the stacked case: the list's height share becomes its
                        // width share, or half when the preview was hidden.
                        var prop = this.controlMessageDetail.Visible ? (float)this.panelMessages.Height / this.Height : 0.5f;
                        var width = (int)(this.Width * prop);
                        this.panelMessages.Width = width;
                    }

                    this.splitterMail.Dock = this.panelMessages.Dock = DockStyle.Left;
                    this.splitterMail.Visible = this.controlMessageDetail.Visible = true;
                }
            }
            else
            {
                // With the preview hidden, the list takes the whole area.
                this.controlMessageDetail.Visible = this.splitterMail.Visible = false;
                this.panelMessages.Dock = DockStyle.Fill;
            }

            // Run after docking so the stored position is applied to the new orientation.
            refreshMailSplitterPosition();
            this.controlMessages.ReloadSettings();
            this.controlMessages.RefreshColumnConfig();
        }

        public void RefreshGroups()
        {
            this.controlMessages.RefreshGroups();
        }

        /// <summary>
        /// Only SaveAttachments has a computed state, enabled when the list reports attachments;
        /// every other command gets CommandArgs.Default.
        /// </summary>
        public CommandArgs QueryCommandState(FormMainCommand command)
        {
            var args = CommandArgs.Default;
            switch (command)
            {
                case FormMainCommand.SaveAttachments:
                    args = new CommandArgs() { Enabled = this.controlMessages.HasAttachments(false) };
                    break;
            }

            return args;
        }

        /// <summary>
        /// Routes a main-form command to the list or the preview. value carries command-specific
        /// data such as a target folder, date or search text, and is type-checked where a case
        /// needs it. Unknown commands do nothing.
        /// </summary>
        public void PerformCommand(FormMainCommand command, object? value = null)
        {
            switch (command)
            {
                case FormMainCommand.FollowUp:
                    this.controlMessages.FollowUp(snoozedOnly: false);
                    break;
                case FormMainCommand.Pin:
                    this.controlMessages.PinOrUnpin(pinnedOnly: false);
                    break;
                case FormMainCommand.MoveToFolder:
                    this.controlMessages.MoveToFolder(value as Folder, false);
                    break;
                case FormMainCommand.CopyToFolder:
                    this.controlMessages.CopyToFolder(value as Folder, false);
                    break;
                case FormMainCommand.Delete:
                    // The first flag is true only when the modifier-key state equals exactly that
                    // value, so holding any other modifier as well makes it false.
                    this.controlMessages.Delete((int)(ModifierKeys) == 0x010000, toTrashOnly: false, fusePressed: UIUtils.IsFusePressed);
                    break;
                case FormMainCommand.Cut:
                    this.controlMessages.CutToClipboard();
                    break;
                case FormMainCommand.Copy:
                    this.controlMessages.CopyToClipboard();
                    break;
                case FormMainCommand.Paste:
                    this.controlMessages.PasteFromClipboard();
                    break;
                case FormMainCommand.Print:
                    this.controlMessages.PrintSelected(true, false);
                    break;
                case FormMainCommand.SelectAll:
                    this.controlMessages.SelectAll();
                    break;
                case FormMainCommand.Reply:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.Reply, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ReplyAll:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ReplyAll, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ReplyWithAI:
                case FormMainCommand.ReplyAllWithAI:
                    // Both AI reply commands share one call; the bool tells ReplyAll apart.
                    CommonOperations.ReplyWithAiToSelectedMail(this.controlMessages, false, command == FormMainCommand.ReplyAllWithAI, value as ReplyWithAI?, this);
                    break;
                case FormMainCommand.ReplyWithPrompt:
                case FormMainCommand.ReplyAllWithPrompt:
                    // The AI-prompt and quick-text reply cases reuse this local and only switch to
                    // the reply-all action type for the reply-all command.
                    var mailActionType = CommonOperations.MailActionType.ReplyWithPrompt;
                    if (command == FormMainCommand.ReplyAllWithPrompt)
                    {
                        mailActionType = CommonOperations.MailActionType.ReplyAllWithPrompt;
                    }
                    this.controlMessages.PerformMailAction(false, mailActionType, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ReplyWithQuickText:
                case FormMainCommand.ReplyAllWithQuickText:
                    mailActionType = CommonOperations.MailActionType.ReplyWithQuickText;
                    if (command == FormMainCommand.ReplyAllWithQuickText)
                    {
                        mailActionType = CommonOperations.MailActionType.ReplyAllWithQuickText;
                    }
                    // The quick-text reply also passes value on to the list.
                    this.controlMessages.PerformMailAction(false, mailActionType, template: null, signature: null, fromAction: true, value);
                    break;
                case FormMainCommand.Forward:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.Forward, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ForwardAppended:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ForwardWithCustomSetting, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ForwardAsAttachment:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ForwardAsAttachment, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.ForwardOriginal:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ForwardAsOriginal, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.Resend:
                    this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.Resend, template: null, signature: null, fromAction: true);
                    break;
                case FormMainCommand.MarkAsRead:
                    this.controlMessages.MarkAsRead(false);
                    break;
                case FormMainCommand.MarkAllAsRead:
                    this.controlMessages.MarkAllAsRead();
                    break;
                case FormMainCommand.MarkAsUnread:
                    this.controlMessages.MarkAsUnread(false);
                    break;
                case FormMainCommand.MoveToJunk:
                    CommonOperations.MoveSelectedMailToJunk(value, this.controlMessages, this);
                    break;
                case FormMainCommand.MoveToInbox:
                    CommonOperations.MoveSelectedMailToInbox(value, this.controlMessages, this);
                    break;
                case FormMainCommand.MoveToArchive:
                    this.controlMessages.MoveToArchive(false);
                    break;
                case FormMainCommand.CreateTaskFromMessage:
                    this.controlMessages.CreateTaskFromCurrentMessage();
                    break;
                case FormMainCommand.CreateEventFromMessage:
                    this.controlMessages.CreateMeetingFromCurrentMessage();
                    break;
                case FormMainCommand.DownloadSelected:
                    this.controlMessages.DownloadSelected();
                    break;
                case FormMainCommand.SaveAs:
                    this.controlMessages.SaveAs(false);
                    break;
                case FormMainCommand.SaveAttachments:
                    this.controlMessages.SaveAttachments(false);
                    break;
                case FormMainCommand.Search:
                    // Highlights a single term in the preview; a null value highlights an empty
                    // string.
                    controlMessageDetail.HighlightText([value as string ?? string.Empty], false);
                    break;
                case FormMainCommand.SearchDialog:
                    controlMessageDetail.Find();
                    break;
                // Ignored unless value is a ConversationsModeOptions.
                case FormMainCommand.SetConversations when value is ConversationsModeOptions cm:
                    CommonOperations.SetConversationsModeUi(this.controlMessages, this.controlMessageDetail, this.filterAndFolderHeader, cm);
                    break;
                case FormMainCommand.ShowColumnsConfigForm:
                    this.controlMessages.ShowColumnsConfigForm();
                    break;
                case FormMainCommand.Snooze:
                    this.controlMessages.Snooze(value);
                    break;
                case FormMainCommand.WatchForReply:
                    controlMessages.WatchForReply();
                    break;
                // WatchForNotReplied runs without a date when value is null, with the date when
                // value is a DateTime, and not at all for any other value.
                case FormMainCommand.WatchForNotReplied when value == null:
                    controlMessages.WatchForNotReplied(null);
                    break;
                case FormMainCommand.WatchForNotReplied when value is DateTime date:
                    controlMessages.WatchForNotReplied(date);
                    break;
                case FormMainCommand.StopWatching:
                    controlMessages.StopWatchingForReply();
                    break;
                case FormMainCommand.SetFormat when value is ControlMessageDetail.ControlMessageDetail.MessageFormatType msgFormat:
                    controlMessageDetail.ForceRefreshWithPreferredMessageFormat(msgFormat);
                    break;
                case FormMainCommand.NotifyMessagesSent:
                    if (value is UIUtils.MessagesSentEventArgs args)
                    {
                        this.controlMessages.NotifyMessagesSent(args);
                    }
                    break;
                case FormMainCommand.Edit:
                    this.controlMessages.EditNotes();
                    break;
                case FormMainCommand.QuickAction:
                    // Runs only when the quick-actions feature is not restricted and value is a
                    // quick action.
                    if (!Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.QuickActions, true) && value is IQuickAction quickAction)
                    {
                        this.ExecuteQuickAction(quickAction);
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs a quick action's blocks in order. In each block, create actions open new mail
        /// forms, later actions in the same block change those forms or the selected messages, and
        /// send or save-as-draft is deferred until every form's browser has loaded. async void: the
        /// caller is not told when it finishes, and only QuickActionDependencyException is caught
        /// and shown.
        /// </summary>
        public async void ExecuteQuickAction(IQuickAction qa)
        {
            var newMailForms = new List<formSendMail>();
            var newMailFormsWaitEvents = new Dictionary<formSendMail, List<ManualResetEvent>>();

            // Registers forms returned by a create action: each gets a wait event that is set on
            // its first BrowserLoadEnd, an optional forced subject, and an entry in the block's
            // form list. A null list adds nothing.
            void HandleNewForms(in List<formSendMail>? forms, in List<formSendMail> newMailForms, in Dictionary<formSendMail, List<ManualResetEvent>> waitEvents, string? forcedSubject = null)
            {
                if (forms == null)
                {
                    return;
                }

                foreach (var newForm in forms)
                {
                    // One wait event per registration; the deferred send waits on all events
                    // registered for a form.
                    var waitEvent = new ManualResetEvent(false);
                    // Creates the form's wait list on first sight of the form, so events from
                    // later actions are added to the same list.
                    if (!newMailForms.Contains(newForm))
                    {
                        waitEvents[newForm] = new List<ManualResetEvent>();
                    }
                    waitEvents[newForm].Add(waitEvent);

                    if (forcedSubject != null)
                    {
                        // A block subject replaces the subject a reply or forward would have
                        // produced.
                        newForm.textSubject.Text = forcedSubject;
                    }

                    newForm.BrowserLoadEnd += (s, e) =>
                    {
                        waitEvent.Set();
                    };

                    newMailForms.Add(newForm);
                }
            }

            try
            {
                // Blocks do not share forms: each block starts with empty form and wait-event
                // collections, so address, attachment or send actions in one block never reach
                // forms from an earlier block.
                foreach (var block in qa.ActionBlocks)
                {
                    newMailForms = new List<formSendMail>();
                    newMailFormsWaitEvents = new Dictionary<formSendMail, List<ManualResetEvent>>();

                    // The template is built once per block and shared by every create action in
                    // it.
                    var template = GetTemplateForQuickActionBlock(block);
                    // A SignatureId that matches no stored signature gives null, which later turns
                    // UseSignature into a no-op.
                    Snippet? signatureToUse = block.SignatureId == null ? null : Program.Snippets.Signatures.FirstOrDefault(qt => qt.UniqueId == block.SignatureId);

                    var hasSendAction = false;
                    var saveAsDraft = false;
                    foreach (var action in block.Actions)
                    {
                        switch (action.ActionType)
                        {
                            // Actions run in the order stored in the block, so an action that
                            // edits new forms only reaches forms created by actions before it.
                            case ActionType.CreateBlankEmail:
                                MailAccount? account = null;
                                MailAddress? fromAddress = null;
                                // Walks up the parent chain to the main form to choose the
                                // composing account and sender; with no main form above, account
                                // and fromAddress stay null.
                                Control? control = this.Parent;
                                while (control is not null)
                                {
                                    if (control is formMain mainForm)
                                    {
                                        account = UIUtils.PickMailComposeAccount(messageComposer: true, mainForm, out fromAddress);
                                        break;
                                    }
                                    control = control.Parent;
                                }
                                var form = formSendMail.CreateNew(template, account, fromAddress);
                                HandleNewForms(new List<formSendMail>() { form }, newMailForms, newMailFormsWaitEvents);
                                break;
                            case ActionType.CreateReply:
                                // Awaited so the reply forms exist before the next action runs;
                                // the block subject is forced onto them.
                                var forms = await this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.Reply, template: template, signature: signatureToUse, fromAction: false);
                                HandleNewForms(forms, newMailForms, newMailFormsWaitEvents, block.Subject);
                                break;
                            case ActionType.CreateReplyAll:
                                forms = await this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ReplyAll, template: template, signature: signatureToUse, fromAction: false);
                                HandleNewForms(forms, newMailForms, newMailFormsWaitEvents, block.Subject);
                                break;
                            case ActionType.CreateForward:
                                forms = await this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.Forward, template: template, signature: signatureToUse, fromAction: false);
                                HandleNewForms(forms, newMailForms, newMailFormsWaitEvents, block.Subject);
                                break;
                            case ActionType.CreateForwardAsAttachment:
                                forms = await this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ForwardAsAttachment, template: template, signature: signatureToUse, fromAction: false);
                                HandleNewForms(forms, newMailForms, newMailFormsWaitEvents, block.Subject);
                                break;
                            case ActionType.CreateForwardAsOriginal:
                                forms = await this.controlMessages.PerformMailAction(false, CommonOperations.MailActionType.ForwardAsOriginal, template: template, signature: signatureToUse, fromAction: false);
                                HandleNewForms(forms, newMailForms, newMailFormsWaitEvents, block.Subject);
                                break;
                            // The three address actions share one body; each adds the same
                            // addresses to every new form, and Cc and Bcc also make those fields
                            // visible.
                            case ActionType.AddToAddress:
                            case ActionType.AddCCAddress:
                            case ActionType.AddBccAddress:
                                if (action.ActionData is string[] contacts)
                                {
                                    // Deferred LINQ: MailAddress.Create runs again for each form
                                    // that enumerates it.
                                    var mailAddresses = contacts.Select(MailAddress.Create);
                                    foreach (var newForm in newMailForms)
                                    {
                                        if (action.ActionType == ActionType.AddToAddress)
                                        {
                                            newForm.textTo.AddMailAddresses(mailAddresses, true, false);
                                        }
                                        else if (action.ActionType == ActionType.AddCCAddress)
                                        {
                                            newForm.textCC.AddMailAddresses(mailAddresses, true, false);
                                            newForm.ShowCcBcc();
                                        }
                                        else if (action.ActionType == ActionType.AddBccAddress)
                                        {
                                            newForm.textBCC.AddMailAddresses(mailAddresses, true, false);
                                            newForm.ShowCcBcc();
                                        }
                                    }
                                }
                                break;
                            case ActionType.SetReplyToAddress:
                                // An address that does not parse is skipped and no form is
                                // changed.
                                if (action.ActionData?.ToString() is { } replyToAddress && MailAddress.TryCreate(replyToAddress, out var mailAddress))
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        newForm.SelectedReplyToAddress = mailAddress;
                                    }
                                }
                                break;
                            case ActionType.AddQuickText:
                                // No data gives Guid.Empty. The Parse call throws for data that is
                                // not a GUID.
                                var snippetGuid = action.ActionData != null ? Guid.Parse(action.ActionData.ToString()!) : Guid.Empty;
                                var snippetToUse = Program.Snippets.QuickTexts.FirstOrDefault(qt => qt.UniqueId == snippetGuid);
                                if (snippetToUse != null)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        // Quick text is inserted only after the form's browser has
                                        // loaded, so a wait event is added and set after the
                                        // insert; a later send waits for it.
                                        var waitEvent = new ManualResetEvent(false);
                                        if (!newMailForms.Contains(newForm))
                                        {
                                            newMailFormsWaitEvents[newForm] = new List<ManualResetEvent>();
                                        }
                                        newMailFormsWaitEvents[newForm].Add(waitEvent);
                                        newForm.BrowserLoadEnd += (s, e) =>
                                        {
                                            newForm.AddQuickText(snippetToUse);
                                            waitEvent.Set();
                                        };
                                    }
                                }
                                break;
                            case ActionType.UseSignature:
                                if (signatureToUse != null)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        var waitEvent = new ManualResetEvent(false);
                                        if (!newMailForms.Contains(newForm))
                                        {
                                            newMailFormsWaitEvents[newForm] = new List<ManualResetEvent>();
                                        }
                                        newMailFormsWaitEvents[newForm].Add(waitEvent);
                                        // The signature menu is checked after the browser load;
                                        // every other signature item is unchecked so only the
                                        // chosen one stays selected.
                                        newForm.BrowserLoadEnd += (s, e) =>
                                        {
                                            foreach (var item in newForm.stripButton_Signatures.DropDownItems.OfType<ToolStripMenuItem>())
                                            {
                                                item.Checked = Equals(item.Tag, signatureToUse) ? true : false;
                                            }
                                            waitEvent.Set();
                                        };
                                    }
                                }
                                break;
                            case ActionType.AddAttachment:
                                // Needs at least one new form and attachment data; otherwise the
                                // action is skipped.
                                if (newMailForms.Count > 0 && action.ActionData is ActionAttachment aa)
                                {
                                    var attachmentAsPart = new MimePart(aa.Data)
                                    {
                                        MediaType = aa.Name.MimeTypeFromFilename(),
                                        Name = aa.Name,
                                        ContentTransferEncoding = ContentTransferEncoding.Binary
                                    };
                                    attachmentAsPart.ContentDisposition = new ContentDisposition("attachment") { FileName = attachmentAsPart.Name };
                                    // For text attachments the charset is detected from the
                                    // content and stored in the part's header.
                                    if (attachmentAsPart.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                                    {
                                        using (var tempStream = attachmentAsPart.ContentStream)
                                        {
                                            attachmentAsPart.CharSet = CharsetEncoding.GetEncoding(tempStream).HeaderName;
                                        }
                                    }
                                    // message and multipart parts are relabelled as
                                    // application/octet-stream and attached as opaque binary data.
                                    if (attachmentAsPart.ContentType.Type == "message" || attachmentAsPart.ContentType.Type == "multipart")
                                    {
                                        attachmentAsPart.MediaType = "application/octet-stream";
                                    }
                                    foreach (var newForm in newMailForms)
                                    {
                                        // Every new form gets its own Attachment wrapper built
                                        // from the same part.
                                        newForm.AddAttachment(Attachment.Create(attachmentAsPart, null, null));
                                    }
                                }
                                break;
                            case ActionType.SetImportance:
                                if (action.ActionData is int importanceInt)
                                {
                                    // The stored int is cast directly to MailImportance.
                                    var importance = (MailImportance)importanceInt;
                                    foreach (var newForm in newMailForms)
                                    {
                                        newForm.SetImportance(importance);
                                    }
                                }
                                break;
                            case ActionType.MoveToFolder:
                            case ActionType.CopyToFolder:
                                if (action.ActionData?.ToString() is { } folderPath)
                                {
                                    // Resolves the stored path; an unknown path skips the action.
                                    var folder = Program.AccountManager.GetFolder(folderPath);
                                    if (folder != null)
                                    {
                                        if (action.ActionType == ActionType.MoveToFolder)
                                        {
                                            this.controlMessages.MoveToFolder(folder);
                                        }
                                        else
                                        {
                                            this.controlMessages.CopyToFolder(folder);
                                        }
                                    }
                                }
                                break;
                            case ActionType.MoveToJunk:
                                // The stored int selects the junk type.
                                if (action.ActionData is int junkType)
                                {
                                    var type = (RenriVel.UI.Commands.MoveToSpamCommand.MoveToSpamType)junkType;
                                    this.controlMessages.MoveToJunk(toJunkBulk: false, type);
                                }
                                break;
                            case ActionType.Archive:
                                this.controlMessages.MoveToArchive(toArchiveOnly: false);
                                break;
                            case ActionType.Delete:
                                // Both delete actions pass fusePressed true; the first argument
                                // separates permanent deletion from moving to trash.
                                this.controlMessages.Delete(false, toTrashOnly: false, fusePressed: true);
                                break;
                            case ActionType.DeletePermanently:
                                this.controlMessages.Delete(true, toTrashOnly: false, fusePressed: true);
                                break;
                            case ActionType.Translate:
                                this.controlMessages.Translate();
                                break;
                            case ActionType.Tag:
                                // Tags land on the new forms for new-mail blocks and on the
                                // selected messages otherwise.
                                if (action.ActionData is string[] categories)
                                {
                                    if (block.IsNewMailBlock)
                                    {
                                        foreach (var newForm in newMailForms)
                                        {
                                            // Merged into the form's existing categories, then
                                            // mirrored into its tag menu.
                                            newForm.categoriesContainer.CategoryNames.UnionWith(categories);
                                            newForm.menuItem_Main_Message_Tag.SelectedCategoryNames = newForm.categoriesContainer.CategoryNames;
                                        }
                                    }
                                    else
                                    {
                                        this.controlMessages.AddTags(categories);
                                    }
                                }
                                break;
                            case ActionType.Untag:
                                if (action.ActionData is string[] categoriesToRemove)
                                {
                                    this.controlMessages.RemoveTags(categoriesToRemove);
                                }
                                break;
                            // The guard requires classification data with a non-negative value and
                            // reclassification turned on; otherwise no case matches and the action
                            // is skipped.
                            case ActionType.Classification when action.ActionData is ClassificationQuickActionData data && (int)data.Classification >= 0 && Program.MailClassificationFeature.ReclassificationEnabled:
                                if (block.IsNewMailBlock)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        newForm.Classification = (MailClassification)data.Classification;
                                    }
                                }
                                else
                                {
                                    // Reclassifying existing mail runs as a cancellable long
                                    // operation. Selected items split into single mails and whole
                                    // conversations; the reclassify call is marshalled back to the
                                    // UI thread.
                                    Program.LongOperationService.InitOperation(Resources.UI.Controls_base.Preparing, cancellationToken =>
                                    {
                                        List<MailItem> mailItems = [];
                                        List<ConversationItem> conversations = [];

                                        foreach (var (conversation, mailItem) in this.controlMessages.SelectedComplexItems)
                                        {
                                            if (mailItem is not null)
                                            {
                                                mailItems.Add(mailItem);
                                            }
                                            else if (conversation is not null)
                                            {
                                                conversations.Add(conversation);
                                            }

                                            // Check if cancelled
                                            cancellationToken.ThrowIfCancellationRequested();
                                        }

                                        // An empty selection ends the operation without
                                        // reclassifying.
                                        if (mailItems.Count == 0 && conversations.Count == 0)
                                        {
                                            return;
                                        }

                                        this.SafeInvoke(() => ClassificationOperations.ReclassifyMessages(this.ParentForm!, conversations, mailItems, recipients: null, targetFolder: null, (MailClassification)data.Classification, data.LookupAllSimilar, data.DoNotAddRules));
                                    });
                                }
                                break;
                            // A note action runs only when it has text or asks to open the editor.
                            // Containers are the selected mails for existing-mail blocks and the
                            // new forms for new-mail blocks.
                            case ActionType.AddNote when action.ActionData is AddNoteQuickActionData data:
                                if (!string.IsNullOrWhiteSpace(data.Text) || data.OpenForm)
                                {
                                    IEnumerable<NoteContainer> containers;
                                    if (!block.IsNewMailBlock)
                                    {
                                        var mails = this.controlMessages.GetMailsForNote(false, out _);
                                        containers = mails.Select(m => new MailNoteContainer(m, this.ParentForm!));
                                    }
                                    else
                                    {
                                        containers = newMailForms.Select(f => new NewMailFormNoteContainer(f));
                                    }

                                    // existingAction is the current policy for containers that
                                    // already have a note; it can be replaced by a remembered
                                    // answer. applyToAll, once set, skips every later container
                                    // that already has a note. lastText holds the first text typed
                                    // in the editor for an empty container.
                                    var existingAction = data.Existing;
                                    var applyToAll = false;
                                    string? lastText = null;
                                    foreach (var (container, i) in containers.WithIndex())
                                    {
                                        var localAction = existingAction;
                                        // Once the user chose to apply a decision to all, any
                                        // container that already has a note is skipped without
                                        // asking.
                                        if (applyToAll && !string.IsNullOrWhiteSpace(container.Note))
                                        {
                                            continue;
                                        }

                                        var originalNote = container.Note;
                                        // Asks only when the policy is Ask and both the existing
                                        // note and the action text are non-blank.
                                        if (localAction == AddNoteActionExistingNote.Ask && !string.IsNullOrWhiteSpace(container.Note) && !string.IsNullOrWhiteSpace(data.Text))
                                        {
                                            container.BringToFront();
                                            // The bool argument is computed from the new form
                                            // count and the current index, whatever kind of
                                            // container is being processed.
                                            var stopProcessing = CommonOperations.PromptForExistingNoteAction(container.Owner, 1, container.Title, data.OpenForm, newMailForms.Count - i > 1, out var applyToCurrent, out var rememberAction);
                                            // No answer means the prompt was dismissed; the return
                                            // ends the whole quick action, so later actions and
                                            // blocks, including sending, do not run.
                                            if (!stopProcessing.HasValue)
                                            {
                                                return;
                                            }
                                            localAction = stopProcessing.Value;
                                            // A remembered answer becomes the policy for the rest
                                            // of the containers.
                                            if (rememberAction)
                                            {
                                                existingAction = localAction;
                                                applyToAll = applyToCurrent;
                                            }

                                            // When applyToCurrent is true the current container is
                                            // skipped.
                                            if (applyToCurrent)
                                            {
                                                continue;
                                            }
                                        }

                                        // An empty note or Overwrite takes the action text. With
                                        // the editor requested the text only seeds the editor;
                                        // without it the note is written here.
                                        if (string.IsNullOrWhiteSpace(container.Note) || localAction == AddNoteActionExistingNote.Overwrite)
                                        {
                                            if (!string.IsNullOrWhiteSpace(data.Text))
                                            {
                                                originalNote = data.Text;
                                                if (!data.OpenForm)
                                                {
                                                    container.Note = data.Text;
                                                }
                                            }
                                        }
                                        else if (localAction == AddNoteActionExistingNote.Ignore || (string.IsNullOrWhiteSpace(data.Text) && !data.OpenForm))
                                        {
                                            // Skips the container under Ignore, or when it has a
                                            // note but there is no text and no editor to open.
                                            continue;
                                        }
                                        else if (localAction == AddNoteActionExistingNote.Append && !string.IsNullOrWhiteSpace(data.Text))
                                        {
                                            // Append joins the action text on a new line, either
                                            // into the editor's starting text or directly into the
                                            // note.
                                            if (data.OpenForm)
                                            {
                                                originalNote += Environment.NewLine + data.Text;
                                            }
                                            else
                                            {
                                                container.Note += Environment.NewLine + data.Text;
                                            }
                                        }

                                        // If we open a popup we perform the actions before we open it so we save any previous edits (this will not notify other UIs any more about the note changing)
                                        // also - if we are opening the popup, we update the note in all containers based on the same popup text that we got from the user
                                        // The updating is needed for new mails - since the note is local - in case there are multiple new mails - we want to apply the action to all of them
                                        // The updating in case there are existing mails is needed in case there are multiple mails - we don't update them again in their setter but we update local copy - the updated local copy
                                        // can be updated in another container and updated in the local note copy - in the case where we are applying the action to all but none of the have a note
                                        if (data.OpenForm)
                                        {
                                            // A later empty container reuses the first text typed
                                            // in the editor instead of opening it again.
                                            if (!string.IsNullOrWhiteSpace(lastText) && string.IsNullOrWhiteSpace(container.Note))
                                            {
                                                container.Note = lastText;
                                            }
                                            else
                                            {
                                                container.BringToFront();
                                                // The editor starts from the prepared text, or the
                                                // action text when that is null; a null result means
                                                // the editor was cancelled and the note is left as
                                                // it is.
                                                var result = FormEditNote.GetText(container.Owner, originalNote ?? data.Text!, container.Note == null ? Resources.UI.Controls_base.AddNote : Resources.UI.Controls_base.EditNote);
                                                if (result != null)
                                                {
                                                    // Only a non-blank result for a container that had
                                                    // no note is kept for reuse.
                                                    if (string.IsNullOrWhiteSpace(lastText) && string.IsNullOrWhiteSpace(container.Note) && !string.IsNullOrWhiteSpace(result))
                                                    {
                                                        lastText = result;
                                                    }
                                                    container.Note = result;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case ActionType.Flag:
                                // New forms get the flag button checked; existing mails are
                                // flagged in the list.
                                if (block.IsNewMailBlock)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        newForm.stripButton_Flag.Checked = true;
                                    }
                                }
                                else
                                {
                                    this.controlMessages.Flag();
                                }
                                break;
                            case ActionType.Unflag:
                                this.controlMessages.Unflag();
                                break;
                            case ActionType.Pin:
                                this.controlMessages.Pin();
                                break;
                            case ActionType.Unpin:
                                this.controlMessages.Unpin();
                                break;
                            case ActionType.MarkAsRead:
                                this.controlMessages.MarkAsRead(false);
                                break;
                            case ActionType.MarkAsUnread:
                                this.controlMessages.MarkAsUnread(false);
                                break;
                            case ActionType.SetWatchForReply:
                                if (block.IsNewMailBlock)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        // For new forms the notify-when-replied menu item is
                                        // clicked, just as a user would.
                                        newForm.menuItem_WatchForReply_NotifyWhenReplied.PerformClick();
                                    }
                                }
                                else
                                {
                                    this.controlMessages.WatchForReply();
                                }
                                break;
                            case ActionType.SetWatchForNotReplied when action.ActionData is int numb:
                                // The stored int is cast to the not-replied option. New forms
                                // receive the option's name; existing mails get a time computed
                                // from the option.
                                var notifyWhenNotRepliedOption = (MailNotificationNotifyWhenNotRepliedOptions)numb;
                                if (block.IsNewMailBlock)
                                {
                                    foreach (var newForm in newMailForms)
                                    {
                                        newForm.SetWatchForNotReplied(notifyWhenNotRepliedOption.ToString());
                                    }
                                }
                                else
                                {
                                    var notifyTimeWhenNotReplied = RenriVel.Reminders.Common.GetNotifyTimeWhenNotRepliedFromOption(notifyWhenNotRepliedOption);
                                    this.controlMessages.WatchForNotReplied(notifyTimeWhenNotReplied);
                                }
                                break;
                            case ActionType.Snooze when action.ActionData is int snoozeNumb:
                                var snoozeOption = (SnoozeOptions)snoozeNumb;
                                // The None option snoozes with a null time; any other option gives
                                // a concrete time.
                                DateTime? snoozeDateTime = snoozeOption == SnoozeOptions.None ? null : snoozeOption.GetSnoozeTimeFromOption();
                                this.controlMessages.Snooze(snoozeDateTime);
                                break;
                            case ActionType.Send:
                                // Send only sets a flag; sending happens after all actions in the
                                // block have run.
                                hasSendAction = true;
                                break;
                            case ActionType.SendDelayed when action.ActionData is int sendLaterTime:
                                foreach (var newForm in newMailForms)
                                {
                                    // Sets the send-later option on each new form and then sends
                                    // through the same deferred path as Send.
                                    newForm.SetSendLaterOption((SendLaterOption)sendLaterTime);
                                }
                                hasSendAction = true;
                                break;
                            case ActionType.SaveAsDraft:
                                // Save-as-draft is also deferred; Send takes precedence when both
                                // are present.
                                saveAsDraft = true;
                                break;
                            case ActionType.CreateTaskWithText:
                                this.controlMessages.CreateTaskFromCurrentMessage();
                                break;
                            case ActionType.CreateEventWithText:
                                this.controlMessages.CreateMeetingFromCurrentMessage();
                                break;
                        }
                    }



                    // Each new form of the block is restored.
                    foreach (var mailForm in newMailForms)
                    {
                        CommonUIUtils.Restore(mailForm);
                    }

                    // Without Send or SaveAsDraft the new forms stay open for the user.
                    if (hasSendAction || saveAsDraft)
                    {
                        // Runs as a long operation so waiting for browser loads does not block the
                        // UI thread; each form is handled once all of its wait events are set.
                        Program.LongOperationService.InitOperation(Resources.UI.Forms.WaitingForTheMessageToBeLoaded, () =>
                        {
                            foreach (var newMailForm in newMailForms)
                            {
                                if (newMailFormsWaitEvents.TryGetValue(newMailForm, out var waitEvents))
                                {
                                    var waits = waitEvents.ToArray();
                                    // WaitAll blocks until every event registered for this form is
                                    // set, meaning its browser load and every deferred insert have
                                    // finished.
                                    WaitHandle.WaitAll(waits);
                                }

                                if (hasSendAction)
                                {
                                    // Send and save are posted back to the form's UI thread; a
                                    // saved draft closes its form when done.
                                    newMailForm.SafeBeginInvoke(() => newMailForm.Send());
                                }
                                else if (saveAsDraft)
                                {
                                    newMailForm.SafeBeginInvoke(() => newMailForm.SaveAsDraft(() => newMailForm.Close()));
                                }
                            }
                        });
                    }
                }
            }
            catch (QuickActionDependencyException ex)
            {
                // A quick action that depends on something missing shows the exception message as
                // an error; actions already run before the exception are not undone.
                RenriVel.Common.UI.MessageBox.Show(this, $@"{Resources.UI.Forms.QuickActionExecutionErrorDescription} {ex.Message}", Resources.UI.Forms.QuickActionExecutionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns the block's template: a clone of the stored template with the block's subject
        /// and body overriding it, a new local template with the default compose font when the
        /// block only sets a subject or body, or null when it sets neither.
        /// </summary>
        private static Template? GetTemplateForQuickActionBlock(ActionBlock ab)
        {
            if (ab.TemplateId.HasValue)
            {
                var template = Program.Templates.FirstOrDefault(qt => qt.UniqueId == ab.TemplateId);
                if (template != null)
                {
                    // Cloned so overriding subject and body never changes the stored template.
                    var cloneTemplate = template.Clone();
                    if (ab.Body != null)
                    {
                        cloneTemplate.Body = ab.Body;
                    }
                    if (ab.Subject != null)
                    {
                        cloneTemplate.Subject = ab.Subject;
                    }
                    return cloneTemplate;
                }
            }

            // An unknown TemplateId also falls through to here.
            if (ab.Subject != null || ab.Body != null)
            {
                var defaultFont = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.MessageSend);

                // Missing subject or body become empty strings; font name, size, bold and italic
                // come from the compose font settings.
                return new Template(string.Empty, 0, false, ab.Body ?? string.Empty, string.Empty, null, null, null, ab.Subject ?? string.Empty, defaultFont.Name, (int)defaultFont.SizeInPoints, defaultFont.Bold, defaultFont.Italic, null, null, null, 0, Array.Empty<RenriVel.Attachments.IAttachment>(), DataSource.Local);

            }
            return null;
        }

        public void PerformRepairMailsCommand()
        {
            this.controlMessages.Repair();
        }

        public void RefreshData()
        {
            this.controlMessageDetail.ForceRefresh();
        }

        public void SetHeaderHeight(int value)
        {
        }

        public void GetItemsCount(out int unread, out int total)
        {
            this.controlMessages.GetItemsCount(out unread, out total);
        }

        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get
            {
                return ((ICategoryGroupEditable)this.controlMessages).ActiveCategoriesItems;
            }
        }

        /// <inheritdoc />
        public IEnumerable<ICategorizableItem> SelectedCategoriesItems
        {
            get
            {
                return ((ICategoryGroupEditable)this.controlMessages).SelectedCategoriesItems;
            }
        }

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            ((ICategoryGroupEditable)this.controlMessages).GroupCategorize(items, categories);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            ((ICategoryGroupEditable)this.controlMessages).GroupUncategorize(items, categories);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            ((ICategoryGroupEditable)this.controlMessages).GroupToggleCategory(items, category);
        }

        public event EventHandler? SelectedItemsChanged;
        public event EventHandler? SelectedItemsRefreshed;
        public event EventHandler<ViewProviderEventArgs>? FolderChanged;

        /// <summary>
        /// Same as SetFolder with keepFilter false, so the user filter is cleared.
        /// </summary>
        public void SetFolder(IViewProvider? provider, object? tag = null)
        {
            this.SetFolder(provider, tag, false);
        }

        /// <summary>
        /// Sets the view provider. Does not add the provider folders to the control's cache!
        /// </summary>
        public void SetFolder(IViewProvider? provider, object? tag = null, bool keepFilter = false)
        {
            // The list is forced into mail view for the folder tied to the Outbox category name,
            // and released from it for every other provider.
            if (provider is Folder pf && pf.AssociatedCategoryName == @"\Outbox")
            {
                this.controlMessages.ForceMailView = true;
            }
            else
            {
                this.controlMessages.ForceMailView = false;
            }

            // Detaches from the old provider before replacing it, so its version changes no longer
            // re-query this view.
            if (cachedProvider != null)
            {
                this.cachedProvider.ViewVersionIdChanged -= this.MainProviderVersionChanged;
            }
            cachedProvider = provider;

            // A new folder drops the user filter unless keepFilter asks to keep it, as ResetSearch
            // does.
            if (!keepFilter)
            {
                this.filter = null;
            }

            // Order matters: tabs are chosen first, so the next call finds the right tab checked
            // when it builds the query.
            this.ResetClassificationTabsConfiguration(provider);

            this.SetFolderAndFilterByType(provider);

            // Trash and flag settings are taken from the unfiltered provider.
            this.applyFolderView(provider);

            this.setFolderNameAndCount();
            // The version handler is attached only after the new view has been set up.
            if (cachedProvider != null)
            {
                this.cachedProvider.ViewVersionIdChanged += this.MainProviderVersionChanged;
            }
        }


        /// <summary>
        /// Writes the folder name and the unread/total count into the header; providers that are
        /// not folders, such as search results, clear both.
        /// </summary>
        private void setFolderNameAndCount()
        {
            if (this.cachedProvider is Folder cachedFolder)
            {
                // Get the item count and observe it in case we are currently loading into this view, updating incrementally
                GetItemsCount(out var unreadItems, out var items);

                // Physical and category folders show their own name; other folders show the text
                // of the node selected in the main form's folder tree, or nothing when there is
                // none.
                if (cachedFolder.IsPhysicalOrCategory)
                {
                    filterAndFolderHeader.FolderName = cachedFolder.DisplayName;
                }
                else
                {
                    // If we are dealing with a special folder the displayed name should use the selected folder name instead of folder name in the service
                    var controlFolders = (this.FindForm() as formMain)?.GetActiveControlFolders();

                    filterAndFolderHeader.FolderName = controlFolders != null && controlFolders.TreeView.SelectedNode != null ? controlFolders.TreeView.SelectedNode.Text : string.Empty;
                }

                // For example 1234 unread of 5678 gives "(1,234 / 5,678)" under a culture with
                // comma grouping. Without usable counts, only the total is shown once the list
                // reports an updated count, otherwise nothing.
                if (unreadItems >= 0 && items > 0)
                {
                    filterAndFolderHeader.FolderCount = $"({unreadItems:N0} / {items:N0})";
                }
                else if (controlMessages.FolderCountUpdated)
                {
                    filterAndFolderHeader.FolderCount = $"({items:N0})";
                }
                else
                {
                    filterAndFolderHeader.FolderCount = string.Empty;
                }
            }
            else
            {
                filterAndFolderHeader.FolderName = filterAndFolderHeader.FolderCount = string.Empty;
            }
        }

        /// <summary>
        /// Applies per-folder behaviour to the list and preview.
        /// </summary>
        private void applyFolderView(IViewProvider? provider)
        {
            // Reading a mail in a trash folder, or in the global trash folder, does not mark it as
            // read.
            this.controlMessageDetail.AutoMarkAsRead = !( (provider as Folder)?.SpecialType == SpecialFolderType.Trash ||
                               provider == Program.AccountManager.GlobalFolders[SpecialFolderType.Trash]);

            // Flag undo is allowed only when the folder's query is exactly a flagged-items query.
            var query = ((provider as Folder)?.Query?.Condition as ItemFlagsQuery);
            this.controlMessages.AllowFlagUndo = query != null && query.Value == (ulong)ItemFlags.Flagged;
        }

        /// <summary>
        /// Stores the folder and passes it to the list and to every tab button.
        /// </summary>
        public void SetFolderNew(Folder? folderNew)
        {
            this.cachedFolderNew = folderNew;

            this.controlMessages.FolderNew = folderNew;
            foreach (var button in this.classificationButtons)
            {
                button.FolderNew = folderNew;
            }
        }

        public void SetFolderColumns(Folder? folderColumns)
        {
            this.cachedFolderColumns = folderColumns;

            this.controlMessages.FolderColumns = folderColumns;
        }

        /// <summary>
        /// Clears the recent flag on every recent, not snoozed item of the clicked folder, on a
        /// background thread with a view that discards UI dispatching and skips server search.
        /// </summary>
        public void SelectedFolderClicked(Folder folder)
        {
            Task.Run(() =>
            {
                var f = folder.CreateFilteredFolder(RecentAndNotSnoozedQuery.Query);
                // In conversation mode the conversations are grouped by folder and each folder
                // clears the flag on all mails of those conversations, not just on the items in
                // the view.
                if (Program.Settings.UseConversations)
                {
                    using var view = f.CreateConversationView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
                    foreach (var group in view.GroupBy(ci => ci.Folder))
                    {
                        group.Key.MailItems.RemoveRecentFlag(group.Key.CreateFilteredFolder(new ConversationIdQuery(group.Select(ci => ci.ConversationId).ToArray())).MailItems.ToArray());
                    }
                }
                else
                {
                    using var view = f.CreateMailView(DiscardingUIDispatcher.Instance, CancellationToken.None, ViewModifiers.NoServerSearch);
                    // Shadows the outer f: each folder clears the flag on its own items in the
                    // view.
                    view.ForEachFolder((f, i) => f.MailItems.RemoveRecentFlag(i));
                }
            });
        }

        /// <summary>
        /// Blocks until the list's pending SetFolderAsync work has finished.
        /// </summary>
        public void WaitForSetFolderAsync()
        {
            this.controlMessages.WaitForSetFolderAsync();
        }

        /// <inheritdoc />
        public bool CanPrintAll()
        {
            return this.controlMessages.CanPrintAll;
        }

        /// <inheritdoc />
        public bool CanPaste(IDataObject clipboardObject)
        {
            return MailDataObject.IsMailDataObject(clipboardObject);
        }

        /// <inheritdoc />
        public bool IsAnyItemSelected()
        {
            return this.controlMessages.IsAnyItemSelected;
        }

        public bool HasAnySelectedItemTag(string tag)
        {
            return this.controlMessages.HasAnySelectedItemTag(tag);
        }

        /// <summary>
        /// Returns the current conversation in conversation mode, otherwise the current message.
        /// </summary>
        public IMailMessageItem? CurrentMessage
        {
            get
            {
                if (controlMessages.UseConversations)
                {
                    return this.controlMessages.CurrentConversation;
                }
                return this.controlMessages.CurrentMessage;
            }
        }

        public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
        {
            // Checks only a limited part of the selection, bounded by the 1000 passed here.
            this.GetFlaggedStateLimited(this.controlMessages.SelectedItems, 1000, out hasFlagged, out hasUnflagged);
        }

        /// <summary>
        /// Uses only the current conversation or message, not the whole selection; false when there
        /// is none.
        /// </summary>
        public bool SelectedItemsEverSnoozed()
        {
            if (this.controlMessages.UseConversations)
            {
                return this.controlMessages.CurrentConversation?.EverSnoozed ?? false;
            }
            return this.controlMessages.CurrentMessage?.EverSnoozed ?? false;
        }

        /// <inheritdoc />
        public bool SearchActive
        {
            get
            {
                return searchActive;
            }
        }

        /// <inheritdoc />
        public void SetSearch(string searchTerm, IViewProvider? provider, Folder? folderNew, Folder? folderColumns)
        {
            // Search mode starts here: the header shows the filtered state and the count is
            // cleared because the results are not a folder.
            this.filterAndFolderHeader.IsMainFormFiltered = this.searchActive = true;
            this.filterAndFolderHeader.FolderCount = string.Empty;

            // Remembered so every later tab or filter re-query acts on the search results rather
            // than cachedProvider.
            this.activeFilterFolder = provider;
            this.searchTerm = searchTerm;

            // The search folders go to the list and buttons but not into cachedFolderNew or
            // cachedFolderColumns, which ResetSearch restores.
            this.controlMessages.FolderNew = folderNew;
            foreach (var button in this.classificationButtons)
            {
                button.FolderNew = folderNew;
            }
            this.controlMessages.FolderColumns = folderColumns;

            // With searchActive already true this hides every tab and the strip.
            this.ResetClassificationTabsConfiguration(provider);

            // No tab query is added during a search, but the user filter still applies.
            var filteredProvider = this.SetFolderAndFilterByType(provider);

            this.applyFolderView(filteredProvider);

            // Try to get query for highlighting - use default searchcondition so that we can replace the range/months with the month the user is viewing
            this.searchCondition = null;
            // The term is parsed again with the main form's default condition so highlighting
            // follows the range the user is viewing; without a main form searchCondition stays
            // null.
            if (this.FindForm() is formMain mainForm)
            {
                try
                {
                    // A term that cannot be parsed throws QueryConversionException, which clears
                    // the highlight and leaves searchCondition null.
                    this.searchCondition = QueryTextConverter.StringToQuery(searchTerm, ItemType.Mail, mainForm.GetDefaultCondition())?.Condition;
                    controlMessages.SetHighlightQuery(searchCondition);
                }
                catch (QueryTextConverter.QueryConversionException)
                {
                    // We cant parse the search term - don't update the preview highlighting
                    controlMessages.SetHighlightQuery(null);
                }
            }
        }

        /// <inheritdoc />
        public void ResetSearch()
        {
            // Leaves search mode and clears every piece of search state before restoring the
            // folder view.
            this.searchActive = this.filterAndFolderHeader.IsMainFormFiltered = false;
            this.searchTerm = string.Empty;
            this.searchCondition = null;

            this.activeFilterFolder = null;
            // Carries the last active mail and conversation from the search view back to the
            // stored columns folder, so returning to it keeps the position.
            if (this.cachedFolderColumns is Folder f)
            {
                f.LastActiveMail = this.controlMessages.FolderColumns?.LastActiveMail;
                f.LastActiveConversation = this.controlMessages.FolderColumns?.LastActiveConversation;
            }

            this.controlMessages.SetHighlightQuery(null);
            this.SetFolderNew(cachedFolderNew);
            this.SetFolderColumns(cachedFolderColumns);
            // keepFilter true keeps the user filter set during the search.
            this.SetFolder(this.cachedProvider, null, true);
        }

        /// <inheritdoc />
        public IViewProvider? ViewProvider
        {
            get
            {
                return this.controlMessages.Folder;
            }
        }

        private void OnEventOccurred(object? sender, in MainViewControlEventArgs e)
        {
            EventOccurred?.Invoke(sender, e);
        }

        private void OnSelectedItemsChanged(object? sender, EventArgs e)
        {
            SelectedItemsChanged?.Invoke(sender, e);
        }

        private void OnFolderChanged(object? sender, ViewProviderEventArgs e)
        {
            FolderChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Retries a splitter refresh that was postponed while the form was missing or minimized,
        /// then keeps the header and preview header heights equal to the main form's common header
        /// height.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs? e)
        {
            if (postponeSplitterRefresh)
            {
                refreshMailSplitterPosition();
            }
            base.OnLayout(e);

            if (this.FindForm() is formMain mainForm)
            {
                filterAndFolderHeader.Height = this.controlMessageDetail.HeaderHeight = mainForm.GetCommonHeaderHeight();
            }
        }

        /// <summary>
        /// The header gets its filter and column menus from the list once the control has loaded.
        /// </summary>
        protected override void OnLoad(EventArgs? e)
        {
            base.OnLoad(e);

            this.filterAndFolderHeader.FilterContextMenu = this.controlMessages.GetFilterContextMenu();
            this.filterAndFolderHeader.ContextMenuStrip = this.controlMessages.GetColumnHeaderContextMenu();
        }

        /// <summary>
        /// After a DPI change the stored 96-DPI splitter position is applied again at the new
        /// scale.
        /// </summary>
        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);

            this.refreshMailSplitterPosition();
        }

        /// <summary>
        /// Zoom keys are consumed only when the preview actually changes its zoom; otherwise the
        /// key goes to normal handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (CommonUIUtils.IsZoomIn(keyData) && controlMessageDetail.ZoomIn())
            {
                return true;
            }
            else if (CommonUIUtils.IsZoomOut(keyData) && controlMessageDetail.ZoomOut())
            {
                return true;
            }
            else if (CommonUIUtils.IsZoomReset(keyData) && controlMessageDetail.ZoomReset())
            {
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Applies the stored splitter position, scaled from 96 DPI to the device. For example, a
        /// stored 300 at a scale factor of 1.5 gives a split position of 450.
        /// </summary>
        private void refreshMailSplitterPosition()
        {
            if (UIUtils.DesignMode)
            {
                return;
            }

            // Without a parent form, or while it is minimized, the sizes are not usable, so the
            // refresh is postponed to OnLayout.
            if (this.ParentForm == null || this.ParentForm.WindowState == FormWindowState.Minimized)
            {
                postponeSplitterRefresh = true;
                return;
            }
            postponeSplitterRefresh = false;

            if (Program.Settings.MailPanelPositionOptions != MailPanelPosition.Hidden)
            {
                try
                {
                    // Raised for the whole update so the SplitterMoved events this causes are not
                    // saved as user moves; the finally block keeps the counter balanced if setting
                    // a size throws.
                    settingSplitterPosition++;
                    var device = ScaleUtils.GetScaleFactor(this);
                    if (this.panelMessages.Dock == DockStyle.Top)
                    {
                        this.splitterMail.MinSize = (int)(this.splitterMinSizeHeight * device.Width);
                        // Half the control's height is passed to the settings call; the width case
                        // below passes half the width.
                        this.splitterMail.SplitPosition = (int)(Program.Settings.GetMailSplitterPosition(this.Height / 2) * device.Width);
                    }
                    else
                    {
                        this.splitterMail.MinSize = (int)(this.splitterMinSizeWidth * device.Width);
                        this.splitterMail.SplitPosition = (int)(Program.Settings.GetMailSplitterPosition(this.Width / 2) * device.Width);
                    }
                }
                finally
                {
                    settingSplitterPosition--;
                }
            }
        }

        /// <summary>
        /// Draws a single line in the theme's light line colour along the splitter edge facing the
        /// preview.
        /// </summary>
        private void splitterMail_Paint(object? sender, PaintEventArgs e)
        {
            var line = ThemeManager.Instance.GetActiveTheme(this).LightLine;
            if (this.splitterMail.Dock == DockStyle.Top)
            {
                using var pen = new Pen(line);
                e.Graphics.DrawLine(pen, 0, 0, this.splitterMail.Width, 0);
            }
            else if (this.splitterMail.Dock == DockStyle.Left)
            {
                using var pen = new Pen(line);
                e.Graphics.DrawLine(pen, 0, 0, 0, this.splitterMail.Height);
            }
        }

        /// <summary>
        /// Decides before the selection changes whether the preview should expand matching mails
        /// itself. Outside a search it always does; during a search only when the conversation
        /// matches an address or subject part of the search.
        /// </summary>
        private void controlMessages_SelectedMessageChanging(object? sender, EventArgs e)
        {
            // Search mode here means both a search provider and a parsed condition.
            if (this.activeFilterFolder != null && this.searchCondition != null)
            {
                
                // We can't include all search flags in the ExpandAutomatically cause it only highlights the text if the mail item 
                // is enlarged as well - for example if the user searches for a flag, we don't want to expand all matching conversations
                // Same for message date and such
                if(this.controlMessages.CurrentConversation is { } c)
                {
                    // Any exact address query counts as a match; fuzzy address queries must match
                    // the conversation's senders or recipients.
                    var addr = ExtractQuery<RenriVel.Storage.Query.MailAddressQuery>(this.searchCondition).Any() ||
                               ExtractQuery<FuzzyMailAddressQuery>(this.searchCondition).Any(q => MatchAddress(q, c));
                    // Subject queries count only for contains-style matching with the text found
                    // in the conversation subject; this check is case-sensitive.
                    var subject = ExtractQuery<SubjectQuery>(this.searchCondition).Any(q => (q.Match == QueryMatchType.Contains || q.Match == QueryMatchType.MatchContains) && c.Subject.Contains(q.Value));
                    controlMessageDetail.ExpandAutomatically = addr || subject;
                }
                else
                {
                    controlMessageDetail.ExpandAutomatically = false;
                }
            }
            else
            {
                // Outside a search, normal expansion applies.
                controlMessageDetail.ExpandAutomatically = true;
            }
        }

        /// <summary>
        /// Published both as a named EventOccurred event and through SelectedItemsRefreshed.
        /// </summary>
        private void controlMessages_SelectedItemsRefreshed(object? sender, EventArgs e)
        {
            OnEventOccurred(this, new MainViewControlEventArgs("SelectedItemsRefreshed"));
            SelectedItemsRefreshed?.Invoke(this, e);
        }

        /// <summary>
        /// Reapplies the saved zoom to the preview, publishes the selection change, applies search
        /// expansion and highlighting when the list shows the search results, and updates the
        /// current contact.
        /// </summary>
        private void controlMessages_SelectedMessageChanged(object? sender, EventArgs e)
        {
            // Each selection resets the preview to the stored zoom, which
            // controlMessageDetail_ZoomChanged keeps current.
            this.controlMessageDetail.Zoom = Program.Settings.EmailViewZoomFactor;

            this.OnEventOccurred(this, new MainViewControlEventArgs("SelectedItemsChanged"));
            this.OnSelectedItemsChanged(this, EventArgs.Empty);

            // Search handling applies only while the list shows the search provider and the term
            // has been parsed.
            if (controlMessages.Folder == activeFilterFolder && activeFilterFolder != null && searchCondition != null)
            {
                // Selected message changed after a search - highlight the text in the mail/conversation
                // Expand only if the detail panel has not already been expanded
                if(!searchAppliedToMessageDetail || (!Equals(this.controlMessages.CurrentConversation, this.controlMessageDetail.CurrentConversation) && !Equals(this.controlMessages.CurrentMessage, this.controlMessageDetail.CurrentMail)))
                {
                    // A conversation whose account has a folder cache is expanded from the cache;
                    // a single mail is expanded directly.
                    if (controlMessages.CurrentConversation is { Folder.Account.FolderCache: not null } conversation && conversation.Folder!.Account.IsSet())
                    {
                        // Done only when automatic expansion was turned off in
                        // SelectedMessageChanging, so manual expansion never duplicates it.
                        if (!controlMessageDetail.ExpandAutomatically)
                        {
                            // Expand all mails
                            var query = BooleanQuery.MatchAll(new ConversationIdQuery(this.controlMessages.CurrentConversation.ConversationId), searchCondition);
                            // Finds the conversation's mails that match the search and expands
                            // them, scrolling to the most recently received one.
                            var mails = conversation.Folder!.Account.FolderCache.AllItemFolder.CreateFilteredFolder(query).MailItems.ToList();
                            controlMessageDetail.ExpandMails(mails);
                            controlMessageDetail.ScrollToMail(mails.OrderBy(m => m.ReceivedDate).LastOrDefault());
                        }
                    }
                    else if (this.controlMessages.CurrentMessage != null)
                    {
                        // A single mail is always expanded and scrolled to.
                        controlMessageDetail.ExpandMails(new List<IMail>() { this.controlMessages.CurrentMessage! });
                        controlMessageDetail.ScrollToMail(this.controlMessages.CurrentMessage);
                    }
                }
                // Set even when expansion was skipped, so later selection events do not apply it
                // again to the same preview.
                searchAppliedToMessageDetail = true;

                // Body search terms are highlighted in the preview; the first query's match type
                // decides whether the highlight uses contains matching.
                var bodyQuery = ExtractQuery<BodyQuery>(searchCondition).ToArray();
                if(bodyQuery is not [])
                {
                    // Detail should expand to show the body message hit
                    controlMessageDetail.HighlightText(bodyQuery.Select(bq => bq.Value), bodyQuery[0].Match == QueryMatchType.Contains);
                }
            }
            else
            {
                // Any selection outside the search results clears the flag.
                searchAppliedToMessageDetail = false;
            }
            // Runs on every selection change, in search or not.
            this.RefreshCurrentContact();
        }

        /// <summary>
        /// Yields every condition of type T in the query tree: the node itself if it matches, then,
        /// depth-first, the matches in each child of a boolean query. A boolean query that is
        /// itself T is yielded and also searched.
        /// </summary>
        private static IEnumerable<T> ExtractQuery<T>(QueryCondition query) where T : QueryCondition
        {
            if(query is T typeQuery)
            {
                yield return typeQuery;
            }
            if(query is BooleanQuery bq)
            {
                foreach(var subQuery in bq.Conditions.OfType<QueryCondition>())
                {
                    foreach(var nextSubQuery in ExtractQuery<T>(subQuery))
                    {
                        yield return nextSubQuery;
                    }
                }
            }
        }

        /// <summary>
        /// True when the fuzzy text appears, ignoring case, in the address or display name of a
        /// sender for From or Sender queries, or of a recipient for To, Cc or Bcc queries. The
        /// query type is a bit set, so one query can test both sides.
        /// </summary>
        private static bool MatchAddress(FuzzyMailAddressQuery query, ConversationItem conversation)
        {
            if (((query.Type & (RenriVel.Storage.Mail.MailAddressType.From | RenriVel.Storage.Mail.MailAddressType.Sender)) != 0) && conversation.Senders.Any(s => s.Address.Address.Contains(query.DisplayNameOrAddress, StringComparison.CurrentCultureIgnoreCase) || s.Address.Name.Contains(query.DisplayNameOrAddress, StringComparison.CurrentCultureIgnoreCase)))
            {
                return true;
            }
            if (((query.Type & (RenriVel.Storage.Mail.MailAddressType.To | RenriVel.Storage.Mail.MailAddressType.Cc | RenriVel.Storage.Mail.MailAddressType.Bcc)) != 0) && conversation.Recipients.Any(s => s.Address.Address.Contains(query.DisplayNameOrAddress, StringComparison.CurrentCultureIgnoreCase) || s.Address.Name.Contains(query.DisplayNameOrAddress, StringComparison.CurrentCultureIgnoreCase)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Publishes the contact for the current selection. In message mode that is the current
        /// mail; in conversation mode it is the conversation's most recently received mail in its
        /// folder.
        /// </summary>
        private void RefreshCurrentContact()
        {
            // switch the contacts view to the selected contact - if this is supported by the main form
            MailItem? mail = null;
            MailAddress? contact = null;

            if(!controlMessages.UseConversations)
            {
                mail = this.controlMessages.CurrentMessage;
            }
            else if (this.controlMessages.CurrentConversation != null && this.controlMessages.CurrentConversation.Folder != null)
            {
                // Sorted by received date in reverse and limited to one, which gives the newest
                // mail of the conversation.
                mail = this.controlMessages.CurrentConversation.Folder.CreateFilteredFolder(new ConversationIdQuery(this.controlMessages.CurrentConversation.ConversationId)).MailItems
                    .OrderByAndLimit(new OrderModifier(MailSort.ReceivedDate.ReverseDirection()), 1).FirstOrDefault();
            }

            if (mail != null)
            {
                // Sent, outbox and draft mails, or any mail with the Sent flag, use the first To
                // recipient; no recipients gives no contact.
                if (mail.Folder?.SpecialType is SpecialFolderType.Sent or SpecialFolderType.Outbox or SpecialFolderType.Draft || (mail.Flags & MailFlags.Sent) != 0)
                {
                    if (mail.Envelope.To.Count > 0)
                    {
                        contact = mail.Envelope.To[0];
                    }
                }
                else if (mail.Envelope.From.Address != null)
                {
                    // Other mails use the sender, but only when it has an address.
                    contact = mail.Envelope.From;
                }

                // Nothing is published when no contact was found.
                if (contact != null)
                {
                    OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, contact));
                }
            }
        }

        /// <summary>
        /// Saves user splitter moves as a 96-DPI value. For example, a split position of 450 at 144
        /// DPI is stored as 450 × 96 / 144 = 300. Moves made by refreshMailSplitterPosition are
        /// ignored through the counter.
        /// </summary>
        private void splitterMail_SplitterMoved(object? sender, SplitterEventArgs e)
        {
            if (settingSplitterPosition > 0)
            {
                return;
            }

            if (this.splitterMail.Visible)
            {
                // Integer division truncates the stored value.
                Program.Settings.SetMailSplitterPosition(this.splitterMail.SplitPosition*96 / this.splitterMail.GetDeviceDpi());
                this.Invalidate(true);
            }
        }

        /// <inheritdoc />
        public QueryCondition? SubViewQuery
        {
            // The mail view never supplies a sub-view query.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The preview now shows a different mail, so search expansion may be applied again.
        /// </summary>
        private void ControlMessageDetail1_CurrentMailChanged(object? sender, EventArgs? e)
        {
            this.searchAppliedToMessageDetail = false;
        }

        private void ControlMessageDetail1_SharingInvitationAccepted(object? sender, FolderEventArgs e)
        {
        }


        /// <summary>
        /// A clicked address in the preview becomes the current contact through the same event as a
        /// selection change.
        /// </summary>
        private void controlMessageDetail1_ContactAddressClicked(object? sender, ControlMessageDetail.ControlMessageDetail.ContactAddressClickedEventArgs e)
        {
            OnEventOccurred(this, new MainViewControlEventArgs(Event_ContactChange, e.MailAddress));
        }

        /// <summary>
        /// Stores every zoom change so the next selection restores it.
        /// </summary>
        private void controlMessageDetail_ZoomChanged(object? sender, EventArgs e)
        {
            Program.Settings.EmailViewZoomFactor = this.controlMessageDetail.Zoom;
        }

        /// <summary>
        /// Forwards the count change and updates the header count, so the count grows while a
        /// folder is still loading.
        /// </summary>
        private void controlMessages_ItemsCountChanged(object? sender, ItemsCountChangedEventArgs e)
        {
            this.ItemsCountChanged?.Invoke(sender, e);
            this.setFolderNameAndCount();
        }

        private void ControlMessages_FolderChanged(object? sender, ViewProviderEventArgs e)
        {
            OnFolderChanged(sender, e);
        }

        /// <inheritdoc />
        public void SetViewModifiers(ViewModifiers viewModifiers)
        {
            this.controlMessages.SetViewModifiers(viewModifiers);
        }

        /// <summary>
        /// Bundles this view, the list, the preview and the header for mail commands.
        /// </summary>
        internal MailViewCommandContext CreateMailViewCommandContext() => new(this, this.controlMessages, this.controlMessageDetail, this.filterAndFolderHeader);

        /// <summary>
        /// Lets the note quick action treat existing mails and new compose forms the same: read and
        /// write the note, get a dialog owner and title, and optionally bring the owner to the
        /// front.
        /// </summary>
        private abstract class NoteContainer
        {
            public abstract string Note { get; set; }
            public abstract IWin32Window Owner { get; }
            public abstract string Title { get; }

            public virtual void BringToFront()
            { }
        }

        /// <summary>
        /// Note access backed by a compose form; the note is the form's own and the form is the
        /// owner and title source.
        /// </summary>
        private sealed class NewMailFormNoteContainer : NoteContainer
        {
            private readonly formSendMail newMailForm;

            public NewMailFormNoteContainer(formSendMail form)
            {
                this.newMailForm = form;
            }

            public override string Note
            {
                get => this.newMailForm.Note;
                set => this.newMailForm.Note = value;
            }

            public override IWin32Window Owner => this.newMailForm;

            public override string Title => this.newMailForm.Text;

            public override void BringToFront() => this.newMailForm.BringToFront();
        }

        /// <summary>
        /// Note access backed by a stored mail; the owner is the window passed in, the title is the
        /// mail subject, and BringToFront does nothing.
        /// </summary>
        private sealed class MailNoteContainer : NoteContainer
        {
            private readonly MailItem mail;
            private readonly IWin32Window owner;

            public MailNoteContainer(MailItem mail, IWin32Window owner)
            {
                this.mail = mail;
                this.owner = owner;
            }

            /// <summary>
            /// Reads and writes the mail's stored notes directly.
            /// </summary>
            public override string? Note
            {
                get => this.mail.Notes;
                set => this.mail.Notes = value;
            }

            public override IWin32Window Owner => this.owner;

            public override string? Title => this.mail.Subject;
        }
    }
}
