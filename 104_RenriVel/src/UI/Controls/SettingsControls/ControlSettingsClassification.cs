/*
 * Backs a settings page for mail classification tabs and for per-account classification rules.
 * Three stacked row groups in tableLayoutPanelGeneral (Gmail, non-Gmail, global folders) each have
 * a default-option combo, a custom-tabs picker and two classification pickers; row visibility is
 * derived from grid positions, and the pickers are kept complementary so each classification has
 * one place. LoadSettings copies Program.Settings into the controls and SaveSettingsInternal
 * writes them back. The rules section takes a repository from the selected account and a
 * classification from the checked strip button, fills a sorted list on a background task in
 * batches, and follows repository add and remove events. A static ShowLocalFolders value and event
 * are shared by every live instance, and Dispose removes every subscription made in the
 * constructor.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Query;
using RenriVel.UI.Mail.Classification;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Storage.Data;
using GroupInterval = RenriVel.Common.UI.Controls.ControlDataGrid.DataGridGroupInterval;
using BaseCommonOperations = RenriVel.UI.Mail.BaseCommonOperations;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// An instance subscribes to the account collection and to the static ShowLocalFoldersChanged
    /// event only outside design mode, and drops those handlers again in Dispose.
    /// </summary>
    public class ControlSettingsClassification : ControlSettingsBase
    {
        /// <summary>
        /// Starts as Personal to match the button that ReloadRulesButtons creates checked;
        /// ReloadRules filters on it, and background batches compare against it to notice that the
        /// user switched classification.
        /// </summary>
        private MailClassification currentClassification = MailClassification.Personal;
        /// <summary>
        /// Kept sorted by UIRule.CompareTo (Source, then Address) so BinarySearch gives insertion
        /// points; it is the grid's data source and is changed only inside UI-thread callbacks or
        /// UI event handlers.
        /// </summary>
        private readonly BindableList<UIRule> rulesList = new BindableList<UIRule>();
        /// <summary>
        /// Stays null when the selected account is not an IAccountWithFolder or has no
        /// classifications repository; the rules list then stays empty. Background loads and event
        /// handlers compare it by reference to detect an account switch.
        /// </summary>
        private IMailClassificationsRepository? currentRepository;

        /// <summary>
        /// Static, so one change of ShowLocalFolders reaches every instance; a static event keeps
        /// its subscribers reachable, which is why Dispose must unsubscribe.
        /// </summary>
        private static event EventHandler? ShowLocalFoldersChanged;

        /// <summary>
        /// Null until first assigned in this process; until then the getter reads
        /// Program.Settings.ShowLocalFolders.
        /// </summary>
        private static bool? showLocalFolders;
        public static bool ShowLocalFolders
        {
            get => showLocalFolders ?? Program.Settings.ShowLocalFolders;
            set
            {
                // The comparison uses the nullable field, so the first assignment always raises
                // the event, even if it equals the settings value: with settings true and the
                // field null, assigning true compares null with true and fires.
                if (showLocalFolders != value)
                {
                    showLocalFolders = value;
                    ShowLocalFoldersChanged?.Invoke(null, EventArgs.Empty);
                }
            }
        }

        public ControlSettingsClassification()
        {
            InitializeComponent();
            stripButtonAccounts.CanUseNativeControl = false;
            // All runtime setup below needs Program, the account manager and settings, so it is
            // skipped when UIUtils reports design mode.
            if (!UIUtils.DesignMode)
            {
                // Suspended so the many Hide and Show calls made by the setup below are laid out
                // once at ResumeLayout.
                tableLayoutPanelGeneral.SuspendLayout();
                // Hides the three custom rows beneath the Gmail default combo unless its
                // designer-set index is the Custom option.
                UpdateVisibilityOfRows(comboBoxDefaultGmailTabs);
                FillCustomTabs(comboBoxCustomGmailTabs);
                // TabComparer orders tab ids by CommonOperations.GetTabOrder; it is set before the
                // default tab selection is assigned.
                comboBoxCustomGmailTabs.SelectedItemsComparer = TabComparer.Instance;
                comboBoxCustomGmailTabs.SelectedItems = CommonOperations.defaultTabs;
                // Personal is disabled in the primary picker and preselected with None and
                // Missing; the other picker disables Personal and None, so neither can be sent to
                // "others".
                comboBoxCustomGmailPrimaryClassifications.DisabledItems = [MailClassification.Personal];
                comboBoxCustomGmailPrimaryClassifications.SelectedItems = [MailClassification.Personal, MailClassification.None, MailClassification.Missing];
                comboBoxCustomGmailOtherClassifications.DisabledItems = [MailClassification.Personal, MailClassification.None];
                // Same setup for the non-Gmail group, whose default tab selection is
                // defaultOutlookTabs.
                UpdateVisibilityOfRows(comboBoxDefaultNonGmailTabs);
                FillCustomTabs(comboBoxCustomNonGmailTabs);
                comboBoxCustomNonGmailTabs.SelectedItemsComparer = TabComparer.Instance;
                comboBoxCustomNonGmailTabs.SelectedItems = CommonOperations.defaultOutlookTabs;
                comboBoxCustomNonGmailPrimaryClassifications.DisabledItems = [MailClassification.Personal];
                comboBoxCustomNonGmailPrimaryClassifications.SelectedItems = [MailClassification.Personal, MailClassification.None, MailClassification.Missing];
                comboBoxCustomNonGmailOtherClassifications.DisabledItems = [MailClassification.Personal, MailClassification.None];
                // Same setup for the global folders group, also defaulting to defaultOutlookTabs.
                UpdateVisibilityOfRows(comboBoxDefaultGlobalFoldersTabs);
                FillCustomTabs(comboBoxCustomGlobalFoldersTabs);
                comboBoxCustomGlobalFoldersTabs.SelectedItemsComparer = TabComparer.Instance;
                comboBoxCustomGlobalFoldersTabs.SelectedItems = CommonOperations.defaultOutlookTabs;
                comboBoxCustomGlobalFoldersPrimaryClassifications.DisabledItems = [MailClassification.Personal];
                comboBoxCustomGlobalFoldersPrimaryClassifications.SelectedItems = [MailClassification.Personal, MailClassification.None, MailClassification.Missing];
                comboBoxCustomGlobalFoldersOtherClassifications.DisabledItems = [MailClassification.Personal, MailClassification.None];
                // Buttons and the single column are built before rulesList is bound to the grid.
                ReloadRulesButtons();
                ReloadRulesColumns();
                controlDataGridRules.UseGroups = true;
                controlDataGridRules.SetDataSource(rulesList, null);
                tableLayoutPanelGeneral.ResumeLayout();
                // Applies the shared local-folders flag before the picker's selected account is
                // read below.
                stripButtonAccounts.ShowLocalFolders = ShowLocalFolders;
                if (stripButtonAccounts.SelectedAccount is IAccountWithFolder accountWithFolder
                    && accountWithFolder.ItemRepositories?.MailClassificationsRepository is IMailClassificationsRepository repo)
                {
                    currentRepository = repo;
                }
                // Same order as stripButtonAccounts_AccountChanged: pick the repository, clear and
                // start loading, then subscribe to its events.
                ReloadRules();

                if (currentRepository is not null)
                {
                    currentRepository.AddedItems += CurrentRepository_AddedItems;
                    currentRepository.RemovedItems += CurrentRepository_RemovedItems;
                }
                // The rules group depends on both the account list and the local-folders flag, so
                // both change sources are subscribed here.
                UpdateVisibilityOfCustomRules();
                Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
                ShowLocalFoldersChanged += ControlSettingsClassification_ShowLocalFoldersChanged;
            }
        }

        /// <summary>
        /// Rebuilds the rules column, whose group captions come from Classification_base, and then
        /// reloads the rules for the current account and classification.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            ReloadRulesColumns();
            ReloadRules();
        }

        private void ReloadRulesButtons()
        {
            // Clearing first lets this run more than once; each button's Tag carries its
            // MailClassification, which ItemClicked and buttonRulesModify_Click read back.
            this.controlToolStripRulesClassification.Items.Clear();
            // None has no tab button; Personal starts checked, matching the initial value of
            // currentClassification.
            foreach (var item in Enum.GetValues<MailClassification>().Except([MailClassification.None]).OrderBy(c => c.GetNaturalOrder()))
            {
                ControlToolStripUnderlinedButton stripButton = new()
                {
                    Checked = item == MailClassification.Personal,
                    AllowRoundedCorners = false,
                    FocusRingPadding = new Padding(0, 0, 0, 8),
                    Name = $"stripButton_Rules_{item}",
                    Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text,
                    Tag = item,
                    Text = item.GetDisplayName(),
                    Margin = new Padding(3, 3, 3, 0),
                    Padding = new Padding(5, 8, 10, 8),
                };
                this.controlToolStripRulesClassification.Items.Add(stripButton);
            }
        }

        private void ReloadRulesColumns()
        {
            this.controlDataGridRules.Columns.Clear();
            // One header-less column of initial width 50 groups rows by MailSource into "received
            // from" and "sent to"; because UIRule sorts by Source first, each group is contiguous,
            // and UIRule.CompareTo accepts a bare MailSource, the type of these interval values.
            DataGridColumn column = new("", 50)
            {
                GroupIntervals = [
                    new GroupInterval(MailSource.From, Classification_base.MailsReceivedFrom),
                    new GroupInterval(MailSource.To, Classification_base.MailsSentTo),
                ],
                GroupTextType = DataGridGroupTextType.ExactValues,
                UseGroups = true,
            };
            // The cell value is the UIRule itself; UIRule.ToString yields its Address.
            column.SetBinding((UIRule item) => item, null);
            this.controlDataGridRules.Columns.Add(column);
            // The only column is also the sort column.
            controlDataGridRules.SortColumn = this.controlDataGridRules.Columns.First();
        }
        
        private void ReloadRules()
        {
            // Cleared synchronously on the UI thread so old rows disappear at once, also when no
            // repository is available.
            rulesList.Clear();
            if (currentRepository is null)
            {
                return;
            }
            // Captured into locals so the background task keeps comparing against the account and
            // classification it started with, while the fields may change underneath it.
            MailClassification classification = currentClassification;
            IMailClassificationsRepository repository = currentRepository;
            // Enumerates every rule of the repository off the UI thread and keeps those of the
            // captured classification.
            Task.Run(() =>
            {
                // Capacity equals the flush threshold of 10 below.
                List<UIRule> list = new(10);
                foreach (var item in repository.Find(null, null, null))
                {
                    if (item.Classification == classification)
                    {
                        UIRule uiItem = new(item.Pattern, item.Classification, item.Source);
                        list.Add(uiItem);
                        //Batch operations instead of one after another to avoid flooding the UI thread.
                        //Switch to UI thread, check whether repo and classification are still the same and add the items.
                        //If this ceases to be true the UI state changed and we should abort.
                        if (list.Count >= 10 && !this.SafeInvoke(() =>
                        {
                            if (ReferenceEquals(repository, this.currentRepository) && classification == currentClassification)
                            {
                                if (list.Count > 0)
                                {
                                    foreach (var item in list)
                                    {
                                        // A negative BinarySearch result is the bitwise complement
                                        // of the insertion point. Example: list [From "a", From
                                        // "c"], inserting From "b" returns -2, and ~(-2) = 1
                                        // places it between them. A non-negative result means an
                                        // equal Source and Address already exist (for example
                                        // added by CurrentRepository_AddedItems), so it is
                                        // skipped.
                                        int index = this.rulesList.BinarySearch(item);
                                        if (index < 0)
                                        {
                                            this.rulesList.Insert(~index, item);
                                        }
                                    }
                                    // Runs on the UI thread while the background loop waits for
                                    // the SafeInvoke result, so the buffer can be reused for the
                                    // next batch.
                                    list.Clear();
                                }
                                return true;
                            }
                            return false;
                        }))
                        {
                            return;
                        }
                    }
                }
                // Flushes the remainder below 10. Example: 23 matching rules give flushes of 10,
                // 10 and then 3 here; the result is ignored because nothing follows.
                if (list.Count > 0)
                {
                    this.SafeInvoke(() =>
                    {
                        if (ReferenceEquals(repository, this.currentRepository) && classification == currentClassification)
                        {
                            if (list.Count > 0)
                            {
                                foreach (var item in list)
                                {
                                    int index = this.rulesList.BinarySearch(item);
                                    if (index < 0)
                                    {
                                        this.rulesList.Insert(~index, item);
                                    }
                                }
                                list.Clear();
                            }
                            return true;
                        }
                        return false;
                    });
                }
            });
        }

        private void UpdateVisibilityOfCustomRules()
        {
            // A copied list, so adding the fallback account does not alter the account manager's
            // collection.
            var accounts = Program.AccountManager.Accounts.ToList();
            if (ShowLocalFolders)
            {
                // The fallback account counts only when local folders are shown.
                accounts.Add(Program.AccountManager.FallbackMailAccount);
            }
            // The whole rules group is hidden unless CommonOperations.AnyAccountWithCustomRules
            // accepts at least one account in the list.
            qroup_Rules.Visible = CommonOperations.AnyAccountWithCustomRules(accounts);
        }

        private void Accounts_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs<IAccount> e)
        {
            // Posted through SafeBeginInvoke instead of run inline, so the handler returns without
            // waiting for the UI thread.
            this.SafeBeginInvoke(UpdateVisibilityOfCustomRules);
        }

        private void ControlSettingsClassification_ShowLocalFoldersChanged(object? sender, EventArgs e)
        {
            // Each instance receives this through the static event, including the one whose setter
            // raised it.
            stripButtonAccounts.ShowLocalFolders = ShowLocalFolders;
            // With local folders now shown and nothing selected, the fallback account becomes the
            // selection.
            if (ShowLocalFolders && stripButtonAccounts.SelectedAccount is null)
            {
                stripButtonAccounts.SelectAccount(Program.AccountManager.FallbackMailAccount);
            }
            UpdateVisibilityOfCustomRules();
        }

        public override void LoadSettings()
        {
            tableLayoutPanelGeneral.SuspendLayout();
            checkShowCategories.Checked = Program.Settings.ShowMailClassificationTabs;
            // Each control's Enabled comes from ServerSettings keyed by a setting name; several
            // keys are literals that lack the "Options" suffix of the properties they populate.
            checkShowCategories.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.ShowMailClassificationTabs));
            comboBoxDefaultTab.Items.Clear();
            // A null stored tab means "personal"; the combo is filled in CommonOperations.tabs
            // order and the entry equal to the stored id is selected, so SaveSettingsInternal can
            // map the index back.
            var selectedTab = Program.Settings.DefaultMailClassificationTab ?? "personal";
            foreach (var tab in CommonOperations.tabs)
            {
                comboBoxDefaultTab.Items.Add(CommonOperations.GetTabName(tab));
                if (tab == selectedTab)
                {
                    comboBoxDefaultTab.SelectedIndex = comboBoxDefaultTab.Items.Count - 1;
                }
            }
            comboBoxDefaultTab.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.DefaultMailClassificationTab));
            // The cast requires the designer items to be in the order of the
            // MailClassificationTabsDefaultOptions values.
            comboBoxDefaultGmailTabs.SelectedIndex = (int)Program.Settings.DefaultMailClassificationTabsGmailOptions;
            comboBoxDefaultGmailTabs.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("DefaultMailClassificationTabsGmail");
            // The stored custom configuration is pushed into the pickers whatever the option is;
            // the rows stay hidden unless the option is Custom.
            UpdateCustomTabSettings(BaseCommonOperations.GetDefaultCustomMailClassificationConfigurationGmail(Program.Settings), comboBoxCustomGmailTabs, comboBoxCustomGmailPrimaryClassifications, comboBoxCustomGmailOtherClassifications);
            comboBoxDefaultNonGmailTabs.SelectedIndex = (int)Program.Settings.DefaultMailClassificationTabsNonGmailOptions;
            comboBoxDefaultNonGmailTabs.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("DefaultMailClassificationTabsNonGmail");
            UpdateCustomTabSettings(BaseCommonOperations.GetDefaultCustomMailClassificationConfigurationNonGmail(Program.Settings), comboBoxCustomNonGmailTabs, comboBoxCustomNonGmailPrimaryClassifications, comboBoxCustomNonGmailOtherClassifications);
            comboBoxDefaultGlobalFoldersTabs.SelectedIndex = (int)Program.Settings.DefaultMailClassificationTabsGlobalFoldersOptions;
            comboBoxDefaultGlobalFoldersTabs.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("DefaultMailClassificationTabsGlobalFolders");
            UpdateCustomTabSettings(BaseCommonOperations.GetDefaultCustomMailClassificationConfigurationGlobalFolders(Program.Settings), comboBoxCustomGlobalFoldersTabs, comboBoxCustomGlobalFoldersPrimaryClassifications, comboBoxCustomGlobalFoldersOtherClassifications);
            // The tab picker and both classification pickers of a group share one permission.
            comboBoxCustomGmailTabs.Enabled = comboBoxCustomGmailPrimaryClassifications.Enabled = comboBoxCustomGmailOtherClassifications.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.DefaultCustomMailClassificationTabsGmail));
            comboBoxCustomNonGmailTabs.Enabled = comboBoxCustomNonGmailPrimaryClassifications.Enabled = comboBoxCustomNonGmailOtherClassifications.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.DefaultCustomMailClassificationTabsNonGmail));
            comboBoxCustomGlobalFoldersTabs.Enabled = comboBoxCustomGlobalFoldersPrimaryClassifications.Enabled = comboBoxCustomGlobalFoldersOtherClassifications.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.DefaultCustomMailClassificationTabsGlobalFolders));
            checkBoxShowRecentCount.Checked = Program.Settings.MailClassificationTabsRecentCount;
            checkBoxShowRecentCount.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.MailClassificationTabsRecentCount));
            checkBoxShowUnreadCount.Checked = Program.Settings.MailClassificationTabsUnreadCount;
            checkBoxShowUnreadCount.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.MailClassificationTabsUnreadCount));
            comboBoxCountStyle.SelectedIndex = (int)Program.Settings.MailClassificationTabsCountStyleOptions;
            // Count style is editable only when at least one count is shown and the server allows
            // it; checkBoxShowCount_CheckedChanged repeats this rule when a box is toggled.
            comboBoxCountStyle.Enabled = (checkBoxShowRecentCount.Checked || checkBoxShowUnreadCount.Checked) && ServerSettings.Instance.IsSettingAllowedToEdit("MailClassificationTabsCountStyle");
            tableLayoutPanelGeneral.ResumeLayout();
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.ShowMailClassificationTabs = checkShowCategories.Checked;
            // Maps the selected index back through CommonOperations.tabs, the same order
            // LoadSettings used to fill the combo.
            string newDefaultTab = CommonOperations.tabs[comboBoxDefaultTab.SelectedIndex];
            // Keeps the setting null while it stays at the default: with nothing stored and
            // "personal" chosen nothing is written, but with "social" stored and "personal"
            // chosen, "personal" is written.
            if (Program.Settings.DefaultMailClassificationTab is not null || newDefaultTab != "personal")
            {
                Program.Settings.DefaultMailClassificationTab = newDefaultTab;
            }
            // Only the Custom option stores a configuration; every other option stores null.
            Program.Settings.DefaultMailClassificationTabsGmailOptions = (MailClassificationTabsDefaultOptions)comboBoxDefaultGmailTabs.SelectedIndex;
            if (Program.Settings.DefaultMailClassificationTabsGmailOptions is MailClassificationTabsDefaultOptions.Custom)
            {
                // OtherTabs stays empty unless "others" is visible. The primary picker is not
                // saved: UpdateCustomTabSettings rebuilds it on load as the complement of the tabs
                // and the other picker.
                var config = new MailClassificationConfiguration()
                {
                    VisibleTabs = [.. comboBoxCustomGmailTabs.SelectedItems],
                    OtherTabs = [],
                };
                if (config.VisibleTabs.Contains("others"))
                {
                    // TabsFromClassifications drops classifications without a tab id, so only
                    // those with one are stored.
                    config.OtherTabs = ImmutableHashSet.ToImmutableHashSet(TabsFromClassifications(comboBoxCustomGmailOtherClassifications.SelectedItems));
                }
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationGmail(Program.Settings, config);
            }
            else
            {
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationGmail(Program.Settings, null);
            }
            // Same save rule for the non-Gmail group.
            Program.Settings.DefaultMailClassificationTabsNonGmailOptions = (MailClassificationTabsDefaultOptions)comboBoxDefaultNonGmailTabs.SelectedIndex;
            if (Program.Settings.DefaultMailClassificationTabsNonGmailOptions is MailClassificationTabsDefaultOptions.Custom)
            {
                var config = new MailClassificationConfiguration()
                {
                    VisibleTabs = [.. comboBoxCustomNonGmailTabs.SelectedItems],
                    OtherTabs = [],
                };
                if (config.VisibleTabs.Contains("others"))
                {
                    config.OtherTabs = ImmutableHashSet.ToImmutableHashSet(TabsFromClassifications(comboBoxCustomNonGmailOtherClassifications.SelectedItems));
                }
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationNonGmail(Program.Settings, config);
            }
            else
            {
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationNonGmail(Program.Settings, null);
            }
            // Same save rule for the global folders group.
            Program.Settings.DefaultMailClassificationTabsGlobalFoldersOptions = (MailClassificationTabsDefaultOptions)comboBoxDefaultGlobalFoldersTabs.SelectedIndex;
            if (Program.Settings.DefaultMailClassificationTabsGlobalFoldersOptions is MailClassificationTabsDefaultOptions.Custom)
            {
                var config = new MailClassificationConfiguration()
                {
                    VisibleTabs = [.. comboBoxCustomGlobalFoldersTabs.SelectedItems],
                    OtherTabs = [],
                };
                if (config.VisibleTabs.Contains("others"))
                {
                    config.OtherTabs = ImmutableHashSet.ToImmutableHashSet(TabsFromClassifications(comboBoxCustomGlobalFoldersOtherClassifications.SelectedItems));
                }
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationGlobalFolders(Program.Settings, config);
            }
            else
            {
                BaseCommonOperations.SetDefaultCustomMailClassificationConfigurationGlobalFolders(Program.Settings, null);
            }
            Program.Settings.MailClassificationTabsRecentCount = checkBoxShowRecentCount.Checked;
            Program.Settings.MailClassificationTabsUnreadCount = checkBoxShowUnreadCount.Checked;
            // Reverses the enum-to-index casts made in LoadSettings.
            Program.Settings.MailClassificationTabsCountStyleOptions = (MailClassificationTabsCountStyleOptions)comboBoxCountStyle.SelectedIndex;
        }

        /// <summary>
        /// Relies on the designer layout: a group's default combo sits at row R with custom tabs,
        /// primary and other pickers at R+1, R+2 and R+3 (Gmail uses rows 1 to 4). Any option other
        /// than Custom hides the labels and controls of all three rows.
        /// </summary>
        private void UpdateVisibilityOfRows(ComboBoxWithDataGrid comboBox)
        {
            tableLayoutPanelGeneral.SuspendLayout();
            var position = tableLayoutPanelGeneral.GetCellPosition(comboBox);
            if (comboBox.SelectedIndex != (int)MailClassificationTabsDefaultOptions.Custom)
            {
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 1)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 1)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 2)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 2)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 3)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 3)?.Hide();
            }
            else
            {
                // Custom delegates to the overload below, which shows the tabs row and decides on
                // the two classification rows; the cast requires the multiselect picker to sit at
                // column 1, row R+1.
                var customTabsComboBox = (ComboBoxCheckBoxMultiselect)tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 1)!;
                UpdateVisibilityOfRows(customTabsComboBox);
            }
            tableLayoutPanelGeneral.ResumeLayout();
        }

        /// <summary>
        /// Reads its parent default combo from one row above and does nothing unless that combo is
        /// on Custom, so tab changes in a hidden group never reveal its rows.
        /// </summary>
        private void UpdateVisibilityOfRows(ComboBoxCheckBoxMultiselect comboBox)
        {
            var position = tableLayoutPanelGeneral.GetCellPosition(comboBox);
            var parentComboBox = (ComboBoxWithDataGrid)tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row - 1)!;
            if (parentComboBox.SelectedIndex != (int)MailClassificationTabsDefaultOptions.Custom)
            {
                return;
            }
            tableLayoutPanelGeneral.SuspendLayout();
            tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row)?.Show();
            comboBox.Show();
            // When "others" is visible, "personal" is forced on too, and the two classification
            // rows become relevant.
            if (comboBox.SelectedItems.Contains("others"))
            {
                if (!comboBox.SelectedItems.Contains("personal"))
                {
                    comboBox.SelectedItems = comboBox.SelectedItems.Append("personal");
                }
                // Rows +1 and +2 hold the primary and other classification pickers with their
                // labels.
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 1)?.Show();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 1)?.Show();
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 2)?.Show();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 2)?.Show();
            }
            else
            {
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 1)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 1)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(0, position.Row + 2)?.Hide();
                tableLayoutPanelGeneral.GetControlFromPosition(1, position.Row + 2)?.Hide();
            }
            tableLayoutPanelGeneral.ResumeLayout();
        }

        private static void FillCustomTabs(ComboBoxCheckBoxMultiselect comboBox)
        {
            // Each UICustomTab keeps a reference to its picker so its Enabled can read the live
            // selection.
            List<IUICheckableItem> items = [];
            foreach (var tab in CommonOperations.tabs)
            {
                items.Add(new UICustomTab(comboBox, tab));
            }
            comboBox.SetSource(items, []);
        }

        /// <summary>
        /// Each default combo is wired only to its own handler in InitializeComponent, so the
        /// sender is that combo.
        /// </summary>
        private void comboBoxDefaultGmailTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows((ComboBoxWithDataGrid)sender);
        }

        private void comboBoxDefaultNonGmailTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows((ComboBoxWithDataGrid)sender);
        }

        private void comboBoxDefaultGlobalFoldersTabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows((ComboBoxWithDataGrid)sender);
        }

        /// <summary>
        /// Visibility is updated first, then the classification pickers are reconciled; all three
        /// groups use this order.
        /// </summary>
        private void comboBoxCustomGmailTabs_SelectionChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows(comboBoxCustomGmailTabs);
            CustomTabsChanged(comboBoxCustomGmailTabs, comboBoxCustomGmailPrimaryClassifications, comboBoxCustomGmailOtherClassifications);
        }

        private void comboBoxCustomNonGmailTabs_SelectionChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows(comboBoxCustomNonGmailTabs);
            CustomTabsChanged(comboBoxCustomNonGmailTabs, comboBoxCustomNonGmailPrimaryClassifications, comboBoxCustomNonGmailOtherClassifications);
        }

        private void comboBoxCustomGlobalFoldersTabs_SelectionChanged(object sender, EventArgs e)
        {
            UpdateVisibilityOfRows(comboBoxCustomGlobalFoldersTabs);
            CustomTabsChanged(comboBoxCustomGlobalFoldersTabs, comboBoxCustomGlobalFoldersPrimaryClassifications, comboBoxCustomGlobalFoldersOtherClassifications);
        }


        /// <summary>
        /// The changed picker is passed second and its counterpart third; the "other" handlers
        /// below swap the two.
        /// </summary>
        private void comboBoxCustomGmailPrimaryClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomGmailTabs, comboBoxCustomGmailPrimaryClassifications, comboBoxCustomGmailOtherClassifications);
        }

        private void comboBoxCustomGmailOtherClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomGmailTabs, comboBoxCustomGmailOtherClassifications, comboBoxCustomGmailPrimaryClassifications);
        }

        private void comboBoxCustomNonGmailPrimaryClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomNonGmailTabs, comboBoxCustomNonGmailPrimaryClassifications, comboBoxCustomNonGmailOtherClassifications);
        }

        private void comboBoxCustomNonGmailOtherClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomNonGmailTabs, comboBoxCustomNonGmailOtherClassifications, comboBoxCustomNonGmailPrimaryClassifications);
        }

        private void comboBoxCustomGlobalFoldersPrimaryClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomGlobalFoldersTabs, comboBoxCustomGlobalFoldersPrimaryClassifications, comboBoxCustomGlobalFoldersOtherClassifications);
        }

        private void comboBoxCustomGlobalFoldersOtherClassifications_SelectionChanged(object sender, EventArgs e)
        {
            ClassificationsChanged(comboBoxCustomGlobalFoldersTabs, comboBoxCustomGlobalFoldersOtherClassifications, comboBoxCustomGlobalFoldersPrimaryClassifications);
        }

        /// <summary>
        /// Does nothing to the classification pickers unless "others" is visible, so otherwise they
        /// keep the constructor defaults. Example: if the visible tabs map to {Personal, Social}
        /// and the stored others map to {Promotions}, the other picker gets Promotions and the
        /// primary picker every remaining enum value, such as None, Missing, Updates and Forums.
        /// </summary>
        private static void UpdateCustomTabSettings(MailClassificationConfiguration config, ComboBoxCheckBoxMultiselect customTabsComboBox, ComboBoxMailClassification primaryClassificationsComboBox, ComboBoxMailClassification otherClassificationsComboBox)
        {
            customTabsComboBox.SelectedItems = config.VisibleTabs;
            if (config.VisibleTabs.Contains("others"))
            {
                // Holds the classifications that own a visible tab, as converted by
                // CommonOperations.ConvertClassifications.
                var primaryClassifications = CommonOperations.ConvertClassifications(customTabsComboBox.SelectedItems);
                // None and Personal can never be sent to "others", matching the disabled
                // items set in the constructor.
                var otherClassifications = CommonOperations.ConvertClassifications(config.OtherTabs).Where(c => c is not MailClassification.None and not MailClassification.Personal).Except(primaryClassifications);
                otherClassificationsComboBox.SelectedItems = otherClassifications;
                var customClassifications = Enum.GetValues<MailClassification>().Except(primaryClassifications).Except(otherClassifications);
                primaryClassificationsComboBox.SelectedItems = customClassifications;
            }
        }

        /// <summary>
        /// After the visible tabs change, classifications that now have their own tab leave the
        /// primary picker, and None is always kept in primary.
        /// </summary>
        private static void CustomTabsChanged(ComboBoxCheckBoxMultiselect customTabsComboBox, ComboBoxMailClassification primaryClassificationsComboBox, ComboBoxMailClassification otherClassifactionsComboBox)
        {
            // As in UpdateCustomTabSettings, this variable holds the classifications that own a
            // selected tab, not the primary picker's content.
            var primaryClassifications = CommonOperations.ConvertClassifications(customTabsComboBox.SelectedItems);
            primaryClassificationsComboBox.SelectedItems = primaryClassificationsComboBox.SelectedItems.Except(primaryClassifications);
            if (!primaryClassificationsComboBox.SelectedItems.Contains(MailClassification.None))
            {
                primaryClassificationsComboBox.SelectedItems = primaryClassificationsComboBox.SelectedItems.Append(MailClassification.None);
            }
            // Missing goes to primary when no tab and neither picker holds it, so it never ends up
            // with no place.
            if (!primaryClassifications.Contains(MailClassification.Missing)
                && !primaryClassificationsComboBox.SelectedItems.Contains(MailClassification.Missing)
                && !otherClassifactionsComboBox.SelectedItems.Contains(MailClassification.Missing))
            {
                primaryClassificationsComboBox.SelectedItems = primaryClassificationsComboBox.SelectedItems.Append(MailClassification.Missing);
            }

            // The other picker receives whatever owns no tab, is neither None nor Personal, and is
            // not in the primary picker. Example, considering Personal, None, Missing, Social,
            // Promotions, Updates and Forums: tabs owning {Personal, Social} and primary {None,
            // Missing, Updates} leave Promotions and Forums for the other picker.
            var remainingClassifications = Enum.GetValues<MailClassification>().Except(primaryClassifications).Where(c => c is not MailClassification.None and not MailClassification.Personal).Except(primaryClassificationsComboBox.SelectedItems);
            otherClassifactionsComboBox.SelectedItems = remainingClassifications;
        }

        /// <summary>
        /// A classification picked in either picker loses its own tab, then the counterpart picker
        /// becomes everything that owns no tab and is not in the changed picker. Example: adding
        /// Social to the primary picker removes "social" from the visible tabs and drops Social
        /// from the other picker.
        /// </summary>
        private static void ClassificationsChanged(ComboBoxCheckBoxMultiselect customTabsComboBox, ComboBoxMailClassification changedClassificationsComboBox, ComboBoxMailClassification complementingClassificationsComboBox)
        {
            var changedTabs = TabsFromClassifications(changedClassificationsComboBox.SelectedItems);
            customTabsComboBox.SelectedItems = customTabsComboBox.SelectedItems.Except(changedTabs);
            var changedClassifications = CommonOperations.ConvertClassifications(customTabsComboBox.SelectedItems);
            var complementingClassifications = Enum.GetValues<MailClassification>().Except(changedClassifications).Except(changedClassificationsComboBox.SelectedItems);
            complementingClassificationsComboBox.SelectedItems = complementingClassifications;
        }

        /// <summary>
        /// A lazy iterator: only Social, Promotions, Updates and Forums have tab ids, so [Personal,
        /// Social, Forums] yields "social" and "forums".
        /// </summary>
        private static IEnumerable<string> TabsFromClassifications(IEnumerable<MailClassification> classifications)
        {
            foreach (var classification in classifications)
            {
                string? tab = classification switch
                {
                    MailClassification.Social => "social",
                    MailClassification.Promotions => "promotions",
                    MailClassification.Updates => "updates",
                    MailClassification.Forums => "forums",
                    _ => null,
                };
                if (tab is not null)
                {
                    yield return tab;
                }
            }
        }

        /// <summary>
        /// Works like a radio group: a click on the already-checked button changes nothing;
        /// otherwise the clicked button is checked, all others are unchecked and the rules are
        /// reloaded.
        /// </summary>
        private void controlToolStripRulesClassification_ItemClicked(object? sender, EventArgs e)
        {
            if (sender is not ControlToolStripButton clickedButton)
            {
                return;
            }
            if (clickedButton.Checked)
            {
                return;
            }
            if (clickedButton.Tag is not MailClassification classification)
            {
                return;
            }
            clickedButton.Checked = true;
            // Must be set before ReloadRules, which captures it; a load still running for the
            // previous classification sees the mismatch at its next flush and stops.
            currentClassification = classification;
            foreach (var item in controlToolStripRulesClassification.Items.OfType<ControlToolStripButton>())
            {
                if (!ReferenceEquals(item, clickedButton))
                {
                    item.Checked = false;
                }
            }
            ReloadRules();
        }

        /// <summary>
        /// Runs on the UI thread; an event from a repository that was replaced after it was raised
        /// is ignored, and only rules of the shown classification are removed, matching Source and
        /// the address case-insensitively, first match only.
        /// </summary>
        private void CurrentRepository_RemovedItems(object sender, ItemEventArgs<IClassificationRuleRepositoryItem> e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (sender != currentRepository)
                {
                    return;
                }
                foreach (var item in e.Items)
                {
                    if (item.Classification == currentClassification)
                    {
                        this.rulesList.RemoveFirst(r => r.Source == item.Source && r.Address.Equals(item.Pattern, StringComparison.OrdinalIgnoreCase));
                    }
                }
            });
        }
        
        /// <summary>
        /// Inserts at the sorted position and skips rules already listed, the same way the
        /// ReloadRules batches do, so both paths can deliver one rule without duplicating it.
        /// </summary>
        private void CurrentRepository_AddedItems(object sender, ItemEventArgs<IClassificationRuleRepositoryItem> e)
        {
            this.SafeBeginInvoke(() =>
            {
                if (sender != currentRepository)
                {
                    return;
                }
                foreach (var item in e.Items)
                {
                    if (item.Classification == currentClassification)
                    {
                        UIRule uiItem = new(item.Pattern, item.Classification, item.Source);
                        int index = this.rulesList.BinarySearch(uiItem);
                        if (index < 0)
                        {
                            this.rulesList.Insert(~index, uiItem);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The old repository is unsubscribed before being replaced so its events stop reaching
        /// this control; the subsequent ReloadRules clears the list, and a load still running for
        /// the old repository stops at its next flush because the reference no longer matches.
        /// </summary>
        private void stripButtonAccounts_AccountChanged(object? sender, EventArgs e)
        {
            if (currentRepository is not null)
            {
                currentRepository.AddedItems -= CurrentRepository_AddedItems;
                currentRepository.RemovedItems -= CurrentRepository_RemovedItems;
                currentRepository = null;
            }
            if (stripButtonAccounts.SelectedAccount is IAccountWithFolder accountWithFolder
                && accountWithFolder.ItemRepositories?.MailClassificationsRepository is IMailClassificationsRepository repo)
            {
                currentRepository = repo;
            }
            ReloadRules();
            if (currentRepository is not null)
            {
                currentRepository.AddedItems += CurrentRepository_AddedItems;
                currentRepository.RemovedItems += CurrentRepository_RemovedItems;
            }
        }

        /// <summary>
        /// Each missing precondition returns silently; the classification comes from the checked
        /// strip button's Tag rather than from currentClassification.
        /// </summary>
        private void buttonRulesModify_Click(object sender, EventArgs e)
        {
            if (!Program.MailClassificationFeature.ReclassificationEnabled)
            {
                return;
            }
            if (stripButtonAccounts.SelectedAccount is null)
            {
                return;
            }
            if (currentRepository is null)
            {
                return;
            }
            if (controlToolStripRulesClassification.Items.OfType<ControlToolStripButton>().FirstOrDefault(btn => btn.Checked)?.Tag is not MailClassification classification)
            {
                return;
            }
            wizardRuleFormClassificationAddressSelector.Show(ParentForm, stripButtonAccounts.SelectedAccount.Configuration.AccountName, currentRepository, classification);
        }

        /// <summary>
        /// Delete is consumed here, returning true even when DeleteItem finds nothing to remove;
        /// other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.Compat() is Keys.Delete)
            {
                DeleteItem();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        
        /// <summary>
        /// Needs a focused rule, a repository, a parseable address and a Yes answer. This method
        /// leaves rulesList unchanged; rows are removed only in CurrentRepository_RemovedItems or
        /// by a reload.
        /// </summary>
        private void DeleteItem()
        {
            if (controlDataGridRules.FocusedItem is not UIRule item)
            {
                return;
            }
            if (currentRepository is null)
            {
                return;
            }
            if (!global::RenriVel.Mail.MailAddress.TryCreateFromDisplay(item.Address, out var mailAddress))
            {
                return;
            }

            if (Common.UI.MessageBox.Show(this, Controls_base.RemoveSettingsItemsDescription, Controls_base.RemoveSettingsItemsTItle, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }
            if (item.Source == MailSource.From)
            {
                currentRepository.RemoveFrom(mailAddress);
            }
            else if (item.Source == MailSource.To)
            {
                currentRepository.RemoveTo(mailAddress);
            }
            else
            {
                // Any Source other than From or To throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shared by both count checkboxes; the same rule is applied in LoadSettings.
        /// </summary>
        private void checkBoxShowCount_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxCountStyle.Enabled = (checkBoxShowRecentCount.Checked || checkBoxShowUnreadCount.Checked) && ServerSettings.Instance.IsSettingAllowedToEdit("MailClassificationTabsCountStyle");
        }

        /// <summary>
        /// Stores the value through SharedSettings at once, separately from SaveSettingsInternal
        /// writing Program.Settings.
        /// </summary>
        private void CheckShowCategories_CheckedChanged(object? sender, EventArgs e)
        {
            SharedSettings.StoreValue(nameof(Program.Settings.ShowMailClassificationTabs), checkShowCategories.Checked);
        }

        /// <summary>
        /// One entry in a custom-tabs picker; Id is the tab id stored in configurations and
        /// DisplayName comes from CommonOperations.GetTabName.
        /// </summary>
        private class UICustomTab : IUICheckableItem
        {
            private readonly ComboBoxCheckBoxMultiselect comboBox;
            private readonly string tab;


            public UICustomTab(ComboBoxCheckBoxMultiselect comboBox, string tab)
            {
                this.comboBox = comboBox;
                this.tab = tab;
            }

            public UICheckState State { get; set; }

            public string Id => tab;

            public string DisplayName => CommonOperations.GetTabName(tab);

            /// <summary>
            /// "personal" cannot be unchecked while "others" is selected, matching the rule enforced
            /// in UpdateVisibilityOfRows.
            /// </summary>
            public bool Enabled => Id is not "personal" || !comboBox.SelectedItems.Contains("others");
        }

        /// <summary>
        /// Treats null as an empty id before asking CommonOperations.GetTabOrder, then compares the
        /// two order values.
        /// </summary>
        private class TabComparer : Comparer<string>
        {
            public static TabComparer Instance { get; } = new();

            public override int Compare(string? x, string? y)
            {
                var xValue = CommonOperations.GetTabOrder(x ?? "");
                var yValue = CommonOperations.GetTabOrder(y ?? "");
                return xValue.CompareTo(yValue);
            }
        }

        /// <summary>
        /// An immutable grid row. CompareTo orders by Source, then Address with string.CompareTo,
        /// which is culture-sensitive; rulesList's binary searches and the From/To grouping depend
        /// on this order. Comparing with a bare MailSource or MailClassification compares only that
        /// field; any other type throws.
        /// </summary>
        private class UIRule : IComparable
        {
            public UIRule(string address, MailClassification classification, MailSource source)
            {
                Address = address;
                Classification = classification;
                Source = source;
            }

            public string Address { get; }

            public MailClassification Classification { get; }

            public MailSource Source { get; }

            public int CompareTo(object? obj)
            {
                if (obj is UIRule item)
                {
                    int value = Source.CompareTo(item.Source);
                    if (value != 0)
                    {
                        return value;
                    }
                    return Address.CompareTo(item.Address);
                }
                else if (obj is MailSource source)
                {
                    return Source.CompareTo(source);
                }
                else if (obj is MailClassification classification)
                {
                    return Classification.CompareTo(classification);
                }
                throw new NotSupportedException();
            }

            /// <summary>
            /// Returns Address, the only text a row carries.
            /// </summary>
            public override string ToString()
            {
                return Address;
            }
        }

        /// <summary>
        /// Removes the repository, account collection and static event handlers whatever the
        /// disposing flag is, so these sources no longer reference this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (currentRepository is not null)
            {
                currentRepository.AddedItems -= CurrentRepository_AddedItems;
                currentRepository.RemovedItems -= CurrentRepository_RemovedItems;
                currentRepository = null;
            }
            Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
            ShowLocalFoldersChanged -= ControlSettingsClassification_ShowLocalFoldersChanged;
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer? components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsClassification));
            this.group_General = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelGeneral = new Common.UI.Controls.TableLayoutPanelEx();
            this.checkShowCategories = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.labelEx1 = new Common.UI.Controls.LabelEx();
            this.comboBoxDefaultGmailTabs = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.labelEx2 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGmailTabs = new ComboBoxCheckBoxMultiselect();
            this.labelEx3 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGmailPrimaryClassifications = new ComboBoxMailClassification();
            this.labelEx12 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGmailOtherClassifications = new ComboBoxMailClassification();
            this.labelEx4 = new Common.UI.Controls.LabelEx();
            this.comboBoxDefaultNonGmailTabs = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.labelEx5 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomNonGmailTabs = new ComboBoxCheckBoxMultiselect();
            this.labelEx6 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomNonGmailPrimaryClassifications = new ComboBoxMailClassification();
            this.labelEx13 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomNonGmailOtherClassifications = new ComboBoxMailClassification();
            this.labelEx9 = new Common.UI.Controls.LabelEx();
            this.comboBoxDefaultGlobalFoldersTabs = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.labelEx7 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGlobalFoldersTabs = new ComboBoxCheckBoxMultiselect();
            this.labelEx8 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGlobalFoldersPrimaryClassifications = new ComboBoxMailClassification();
            this.labelEx14 = new Common.UI.Controls.LabelEx();
            this.comboBoxCustomGlobalFoldersOtherClassifications = new ComboBoxMailClassification();
            this.labelEx10 = new Common.UI.Controls.LabelEx();
            this.comboBoxDefaultTab = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutPanelRoot = new Common.UI.Controls.TableLayoutPanelEx();
            this.group_Display = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx1 = new Common.UI.Controls.TableLayoutPanelEx();
            this.checkBoxShowUnreadCount = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.checkBoxShowRecentCount = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.labelCountStyle = new Common.UI.Controls.LabelEx();
            this.comboBoxCountStyle = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.qroup_Rules = new Common.UI.Controls.SeparatorBox();
            this.rulesTableLayoutPanelEx = new Common.UI.Controls.TableLayoutPanelEx();
            this.stripButtonAccounts = new UI.Controls.ToolStripButtons.ControlToolStripButtonMailClassificationAccounts();
            this.controlToolStripRulesClassification = new Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.controlDataGridRules = new Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.buttonRulesModify = new Common.UI.Controls.ControlButton();
            this.group_General.SuspendLayout();
            this.tableLayoutPanelGeneral.SuspendLayout();
            this.tableLayoutPanelRoot.SuspendLayout();
            this.group_Display.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.qroup_Rules.SuspendLayout();
            this.rulesTableLayoutPanelEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_General
            // 
            resources.ApplyResources(this.group_General, "group_General");
            this.group_General.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Large;
            this.group_General.Controls.Add(this.tableLayoutPanelGeneral);
            this.group_General.Name = "group_General";
            // 
            // tableLayoutPanelGeneral
            // 
            resources.ApplyResources(this.tableLayoutPanelGeneral, "tableLayoutPanelGeneral");
            this.tableLayoutPanelGeneral.Controls.Add(this.checkShowCategories, 0, 0);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx1, 0, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxDefaultGmailTabs, 1, 1);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx2, 0, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGmailTabs, 1, 2);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx3, 0, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGmailPrimaryClassifications, 1, 3);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx12, 0, 4);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGmailOtherClassifications, 1, 4);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx4, 0, 5);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxDefaultNonGmailTabs, 1, 5);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx5, 0, 6);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomNonGmailTabs, 1, 6);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx6, 0, 7);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomNonGmailPrimaryClassifications, 1, 7);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx13, 0, 8);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomNonGmailOtherClassifications, 1, 8);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx9, 0, 9);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxDefaultGlobalFoldersTabs, 1, 9);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx7, 0, 10);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGlobalFoldersTabs, 1, 10);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx8, 0, 11);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGlobalFoldersPrimaryClassifications, 1, 11);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx14, 0, 12);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxCustomGlobalFoldersOtherClassifications, 1, 12);
            this.tableLayoutPanelGeneral.Controls.Add(this.labelEx10, 0, 13);
            this.tableLayoutPanelGeneral.Controls.Add(this.comboBoxDefaultTab, 1, 13);
            this.tableLayoutPanelGeneral.Name = "tableLayoutPanelGeneral";
            this.tableLayoutPanelGeneral.Tag = "";
            // 
            // checkShowCategories
            // 
            resources.ApplyResources(this.checkShowCategories, "checkShowCategories");
            this.checkShowCategories.Name = "checkShowCategories";
            this.checkShowCategories.CheckedChanged += CheckShowCategories_CheckedChanged;
            // 
            // labelEx1
            // 
            resources.ApplyResources(this.labelEx1, "labelEx1");
            this.labelEx1.Name = "labelEx1";
            // 
            // comboBoxDefaultGmailTabs
            // 
            resources.ApplyResources(this.comboBoxDefaultGmailTabs, "comboBoxDefaultGmailTabs");
            this.comboBoxDefaultGmailTabs.Items.Add(resources.GetString("comboBoxDefaultGmailTabs.Items"));
            this.comboBoxDefaultGmailTabs.Items.Add(resources.GetString("comboBoxDefaultGmailTabs.Items1"));
            this.comboBoxDefaultGmailTabs.Items.Add(resources.GetString("comboBoxDefaultGmailTabs.Items2"));
            this.comboBoxDefaultGmailTabs.Name = "comboBoxDefaultGmailTabs";
            this.comboBoxDefaultGmailTabs.SelectedIndex = 0;
            this.comboBoxDefaultGmailTabs.TextEllipsis = false;
            this.comboBoxDefaultGmailTabs.SelectedIndexChanged += comboBoxDefaultGmailTabs_SelectedIndexChanged;
            // 
            // labelEx2
            // 
            resources.ApplyResources(this.labelEx2, "labelEx2");
            this.labelEx2.Name = "labelEx2";
            // 
            // comboBoxCustomGmailTabs
            // 
            resources.ApplyResources(this.comboBoxCustomGmailTabs, "comboBoxCustomGmailTabs");
            this.comboBoxCustomGmailTabs.Name = "comboBoxCustomGmailTabs";
            this.comboBoxCustomGmailTabs.SelectedItemsComparer = null;
            this.comboBoxCustomGmailTabs.TextEllipsis = false;
            this.comboBoxCustomGmailTabs.SelectionChanged += comboBoxCustomGmailTabs_SelectionChanged;
            // 
            // labelEx3
            // 
            resources.ApplyResources(this.labelEx3, "labelEx3");
            this.labelEx3.Name = "labelEx3";
            // 
            // comboBoxCustomGmailPrimaryClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomGmailPrimaryClassifications, "comboBoxCustomGmailPrimaryClassifications");
            this.comboBoxCustomGmailPrimaryClassifications.Name = "comboBoxCustomGmailPrimaryClassifications";
            this.comboBoxCustomGmailPrimaryClassifications.TextEllipsis = false;
            this.comboBoxCustomGmailPrimaryClassifications.SelectionChanged += comboBoxCustomGmailPrimaryClassifications_SelectionChanged;
            // 
            // labelEx12
            // 
            resources.ApplyResources(this.labelEx12, "labelEx12");
            this.labelEx12.Name = "labelEx12";
            // 
            // comboBoxCustomGmailOtherClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomGmailOtherClassifications, "comboBoxCustomGmailOtherClassifications");
            this.comboBoxCustomGmailOtherClassifications.Name = "comboBoxCustomGmailOtherClassifications";
            this.comboBoxCustomGmailOtherClassifications.TextEllipsis = false;
            this.comboBoxCustomGmailOtherClassifications.SelectionChanged += comboBoxCustomGmailOtherClassifications_SelectionChanged;
            // 
            // labelEx4
            // 
            resources.ApplyResources(this.labelEx4, "labelEx4");
            this.labelEx4.Name = "labelEx4";
            // 
            // comboBoxDefaultNonGmailTabs
            // 
            resources.ApplyResources(this.comboBoxDefaultNonGmailTabs, "comboBoxDefaultNonGmailTabs");
            this.comboBoxDefaultNonGmailTabs.Items.Add(resources.GetString("comboBoxDefaultNonGmailTabs.Items"));
            this.comboBoxDefaultNonGmailTabs.Items.Add(resources.GetString("comboBoxDefaultNonGmailTabs.Items1"));
            this.comboBoxDefaultNonGmailTabs.Items.Add(resources.GetString("comboBoxDefaultNonGmailTabs.Items2"));
            this.comboBoxDefaultNonGmailTabs.Name = "comboBoxDefaultNonGmailTabs";
            this.comboBoxDefaultNonGmailTabs.SelectedIndex = 1;
            this.comboBoxDefaultNonGmailTabs.TextEllipsis = false;
            this.comboBoxDefaultNonGmailTabs.SelectedIndexChanged += comboBoxDefaultNonGmailTabs_SelectedIndexChanged;
            // 
            // labelEx5
            // 
            resources.ApplyResources(this.labelEx5, "labelEx5");
            this.labelEx5.Name = "labelEx5";
            // 
            // comboBoxCustomNonGmailTabs
            // 
            resources.ApplyResources(this.comboBoxCustomNonGmailTabs, "comboBoxCustomNonGmailTabs");
            this.comboBoxCustomNonGmailTabs.Name = "comboBoxCustomNonGmailTabs";
            this.comboBoxCustomNonGmailTabs.SelectedItemsComparer = null;
            this.comboBoxCustomNonGmailTabs.TextEllipsis = false;
            this.comboBoxCustomNonGmailTabs.SelectionChanged += comboBoxCustomNonGmailTabs_SelectionChanged;
            // 
            // labelEx6
            // 
            resources.ApplyResources(this.labelEx6, "labelEx6");
            this.labelEx6.Name = "labelEx6";
            // 
            // comboBoxCustomNonGmailPrimaryClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomNonGmailPrimaryClassifications, "comboBoxCustomNonGmailPrimaryClassifications");
            this.comboBoxCustomNonGmailPrimaryClassifications.Name = "comboBoxCustomNonGmailPrimaryClassifications";
            this.comboBoxCustomNonGmailPrimaryClassifications.TextEllipsis = false;
            this.comboBoxCustomNonGmailPrimaryClassifications.SelectionChanged += comboBoxCustomNonGmailPrimaryClassifications_SelectionChanged;
            // 
            // labelEx13
            // 
            resources.ApplyResources(this.labelEx13, "labelEx13");
            this.labelEx13.Name = "labelEx13";
            // 
            // comboBoxCustomNonGmailOtherClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomNonGmailOtherClassifications, "comboBoxCustomNonGmailOtherClassifications");
            this.comboBoxCustomNonGmailOtherClassifications.Name = "comboBoxCustomNonGmailOtherClassifications";
            this.comboBoxCustomNonGmailOtherClassifications.TextEllipsis = false;
            this.comboBoxCustomNonGmailOtherClassifications.SelectionChanged += comboBoxCustomNonGmailOtherClassifications_SelectionChanged;
            // 
            // labelEx9
            // 
            resources.ApplyResources(this.labelEx9, "labelEx9");
            this.labelEx9.Name = "labelEx9";
            // 
            // comboBoxDefaultGlobalFoldersTabs
            // 
            resources.ApplyResources(this.comboBoxDefaultGlobalFoldersTabs, "comboBoxDefaultGlobalFoldersTabs");
            this.comboBoxDefaultGlobalFoldersTabs.Items.Add(resources.GetString("comboBoxDefaultGlobalFoldersTabs.Items"));
            this.comboBoxDefaultGlobalFoldersTabs.Items.Add(resources.GetString("comboBoxDefaultGlobalFoldersTabs.Items1"));
            this.comboBoxDefaultGlobalFoldersTabs.Items.Add(resources.GetString("comboBoxDefaultGlobalFoldersTabs.Items2"));
            this.comboBoxDefaultGlobalFoldersTabs.Name = "comboBoxDefaultGlobalFoldersTabs";
            this.comboBoxDefaultGlobalFoldersTabs.SelectedIndex = 1;
            this.comboBoxDefaultGlobalFoldersTabs.TextEllipsis = false;
            this.comboBoxDefaultGlobalFoldersTabs.SelectedIndexChanged += comboBoxDefaultGlobalFoldersTabs_SelectedIndexChanged;
            // 
            // labelEx7
            // 
            resources.ApplyResources(this.labelEx7, "labelEx7");
            this.labelEx7.Name = "labelEx7";
            // 
            // comboBoxCustomGlobalFoldersTabs
            // 
            resources.ApplyResources(this.comboBoxCustomGlobalFoldersTabs, "comboBoxCustomGlobalFoldersTabs");
            this.comboBoxCustomGlobalFoldersTabs.Name = "comboBoxCustomGlobalFoldersTabs";
            this.comboBoxCustomGlobalFoldersTabs.SelectedItemsComparer = null;
            this.comboBoxCustomGlobalFoldersTabs.TextEllipsis = false;
            this.comboBoxCustomGlobalFoldersTabs.SelectionChanged += comboBoxCustomGlobalFoldersTabs_SelectionChanged;
            // 
            // labelEx8
            // 
            resources.ApplyResources(this.labelEx8, "labelEx8");
            this.labelEx8.Name = "labelEx8";
            // 
            // comboBoxCustomGlobalFoldersPrimaryClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomGlobalFoldersPrimaryClassifications, "comboBoxCustomGlobalFoldersPrimaryClassifications");
            this.comboBoxCustomGlobalFoldersPrimaryClassifications.Name = "comboBoxCustomGlobalFoldersPrimaryClassifications";
            this.comboBoxCustomGlobalFoldersPrimaryClassifications.TextEllipsis = false;
            this.comboBoxCustomGlobalFoldersPrimaryClassifications.SelectionChanged += comboBoxCustomGlobalFoldersPrimaryClassifications_SelectionChanged;
            // 
            // labelEx14
            // 
            resources.ApplyResources(this.labelEx14, "labelEx14");
            this.labelEx14.Name = "labelEx14";
            // 
            // comboBoxCustomGlobalFoldersOtherClassifications
            // 
            resources.ApplyResources(this.comboBoxCustomGlobalFoldersOtherClassifications, "comboBoxCustomGlobalFoldersOtherClassifications");
            this.comboBoxCustomGlobalFoldersOtherClassifications.Name = "comboBoxCustomGlobalFoldersOtherClassifications";
            this.comboBoxCustomGlobalFoldersOtherClassifications.TextEllipsis = false;
            this.comboBoxCustomGlobalFoldersOtherClassifications.SelectionChanged += comboBoxCustomGlobalFoldersOtherClassifications_SelectionChanged;
            // 
            // labelEx10
            // 
            resources.ApplyResources(this.labelEx10, "labelEx10");
            this.labelEx10.Name = "labelEx10";
            // 
            // comboBoxDefaultTab
            // 
            resources.ApplyResources(this.comboBoxDefaultTab, "comboBoxDefaultTab");
            this.comboBoxDefaultTab.Name = "comboBoxDefaultTab";
            this.comboBoxDefaultTab.TextEllipsis = false;
            // 
            // tableLayoutPanelRoot
            // 
            resources.ApplyResources(this.tableLayoutPanelRoot, "tableLayoutPanelRoot");
            this.tableLayoutPanelRoot.Controls.Add(this.group_General, 0, 0);
            this.tableLayoutPanelRoot.Controls.Add(this.group_Display, 0, 1);
            this.tableLayoutPanelRoot.Controls.Add(this.qroup_Rules, 0, 2);
            this.tableLayoutPanelRoot.Name = "tableLayoutPanelRoot";
            // 
            // group_Display
            // 
            resources.ApplyResources(this.group_Display, "group_Display");
            this.group_Display.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Large;
            this.group_Display.Controls.Add(this.tableLayoutPanelEx1);
            this.group_Display.Name = "group_Display";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.checkBoxShowRecentCount, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.checkBoxShowUnreadCount, 0, 1);
            this.tableLayoutPanelEx1.Controls.Add(this.labelCountStyle, 0, 2);
            this.tableLayoutPanelEx1.Controls.Add(this.comboBoxCountStyle, 1, 2);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // checkBoxShowUnreadCount
            // 
            resources.ApplyResources(this.checkBoxShowUnreadCount, "checkBoxShowUnreadCount");
            this.tableLayoutPanelEx1.SetColumnSpan(this.checkBoxShowUnreadCount, 2);
            this.checkBoxShowUnreadCount.Name = "checkBoxShowUnreadCount";
            this.checkBoxShowUnreadCount.CheckedChanged += checkBoxShowCount_CheckedChanged;
            // 
            // checkBoxShowRecentCount
            // 
            resources.ApplyResources(this.checkBoxShowRecentCount, "checkBoxShowRecentCount");
            this.tableLayoutPanelEx1.SetColumnSpan(this.checkBoxShowRecentCount, 2);
            this.checkBoxShowRecentCount.Name = "checkBoxShowRecentCount";
            this.checkBoxShowRecentCount.CheckedChanged += checkBoxShowCount_CheckedChanged;
            // 
            // labelCountStyle
            // 
            resources.ApplyResources(this.labelCountStyle, "labelCountStyle");
            this.labelCountStyle.Name = "labelCountStyle";
            // 
            // comboBoxCountStyle
            // 
            resources.ApplyResources(this.comboBoxCountStyle, "comboBoxCountStyle");
            this.comboBoxCountStyle.Items.Add(resources.GetString("comboBoxCountStyle.Items"));
            this.comboBoxCountStyle.Items.Add(resources.GetString("comboBoxCountStyle.Items1"));
            this.comboBoxCountStyle.Items.Add(resources.GetString("comboBoxCountStyle.Items2"));
            this.comboBoxCountStyle.Name = "comboBoxCountStyle";
            this.comboBoxCountStyle.SelectedIndex = 0;
            this.comboBoxCountStyle.TextEllipsis = false;
            // 
            // qroup_Rules
            // 
            resources.ApplyResources(this.qroup_Rules, "qroup_Rules");
            this.qroup_Rules.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Large;
            this.qroup_Rules.Controls.Add(this.rulesTableLayoutPanelEx);
            this.qroup_Rules.Name = "qroup_Rules";
            // 
            // rulesTableLayoutPanelEx
            // 
            resources.ApplyResources(this.rulesTableLayoutPanelEx, "rulesTableLayoutPanelEx");
            this.rulesTableLayoutPanelEx.Controls.Add(this.stripButtonAccounts, 0, 0);
            this.rulesTableLayoutPanelEx.Controls.Add(this.controlToolStripRulesClassification, 0, 1);
            this.rulesTableLayoutPanelEx.Controls.Add(this.controlDataGridRules, 0, 2);
            this.rulesTableLayoutPanelEx.Controls.Add(this.buttonRulesModify, 0, 3);
            this.rulesTableLayoutPanelEx.Name = "rulesTableLayoutPanelEx";
            // 
            // stripButtonAccounts
            // 
            this.stripButtonAccounts.AllowImageInvert = false;
            resources.ApplyResources(this.stripButtonAccounts, "stripButtonAccounts");
            this.stripButtonAccounts.DropDownSplit = false;
            this.stripButtonAccounts.Name = "stripButtonAccounts";
            this.stripButtonAccounts.NoAccountImage = null;
            this.stripButtonAccounts.TextAlignment = HorizontalAlignment.Left;
            this.stripButtonAccounts.UseMnemonic = false;
            this.stripButtonAccounts.AccountChanged += stripButtonAccounts_AccountChanged;
            // 
            // controlToolStripRulesClassification
            // 
            resources.ApplyResources(this.controlToolStripRulesClassification, "controlToolStripRulesClassification");
            this.controlToolStripRulesClassification.Name = "controlToolStripRulesClassification";
            this.controlToolStripRulesClassification.ItemClicked += controlToolStripRulesClassification_ItemClicked;
            // 
            // controlDataGridRules
            // 
            this.controlDataGridRules.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGridRules.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.controlDataGridRules, "controlDataGridRules");
            this.controlDataGridRules.FullRowSelect = true;
            this.controlDataGridRules.GridStyle = Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
            this.controlDataGridRules.Name = "controlDataGridRules";
            this.controlDataGridRules.ShowColumnHeader = false;
            // 
            // buttonRulesModify
            // 
            resources.ApplyResources(this.buttonRulesModify, "buttonRulesModify");
            this.buttonRulesModify.Name = "buttonRulesModify";
            this.buttonRulesModify.Click += buttonRulesModify_Click;
            // 
            // ControlSettingsClassification
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanelRoot);
            this.Name = "ControlSettingsClassification";
            this.group_General.ResumeLayout(false);
            this.group_General.PerformLayout();
            this.tableLayoutPanelGeneral.ResumeLayout(false);
            this.tableLayoutPanelGeneral.PerformLayout();
            this.tableLayoutPanelRoot.ResumeLayout(false);
            this.tableLayoutPanelRoot.PerformLayout();
            this.group_Display.ResumeLayout(false);
            this.group_Display.PerformLayout();
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.qroup_Rules.ResumeLayout(false);
            this.qroup_Rules.PerformLayout();
            this.rulesTableLayoutPanelEx.ResumeLayout(false);
            this.rulesTableLayoutPanelEx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private Common.UI.Controls.SeparatorBox group_General;
        /// <summary>
        /// Row positions inside this panel drive both UpdateVisibilityOfRows overloads, so the
        /// designer layout must keep each group's four rows adjacent.
        /// </summary>
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelGeneral;
        private Common.UI.Controls.ControlButtons.ControlCheckBox checkShowCategories;
        private ComboBoxMailClassification comboBoxCustomGmailPrimaryClassifications;
        private ComboBoxMailClassification comboBoxCustomNonGmailPrimaryClassifications;
        private ComboBoxMailClassification comboBoxCustomGlobalFoldersPrimaryClassifications;
        private ComboBoxCheckBoxMultiselect comboBoxCustomGmailTabs;
        private ComboBoxCheckBoxMultiselect comboBoxCustomNonGmailTabs;
        private ComboBoxCheckBoxMultiselect comboBoxCustomGlobalFoldersTabs;
        /// <summary>
        /// Filled at runtime by LoadSettings in CommonOperations.tabs order.
        /// </summary>
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxDefaultTab;
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxDefaultGmailTabs;
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxDefaultNonGmailTabs;
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxDefaultGlobalFoldersTabs;
        private Common.UI.Controls.LabelEx labelEx1;
        private Common.UI.Controls.LabelEx labelEx2;
        private Common.UI.Controls.LabelEx labelEx3;
        private Common.UI.Controls.LabelEx labelEx4;
        private Common.UI.Controls.LabelEx labelEx5;
        private Common.UI.Controls.LabelEx labelEx6;
        private Common.UI.Controls.LabelEx labelEx7;
        private Common.UI.Controls.LabelEx labelEx8;
        private Common.UI.Controls.LabelEx labelEx9;
        private Common.UI.Controls.LabelEx labelEx10;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelRoot;
        private Common.UI.Controls.LabelEx labelEx12;
        private ComboBoxMailClassification comboBoxCustomGmailOtherClassifications;
        private Common.UI.Controls.LabelEx labelEx13;
        private ComboBoxMailClassification comboBoxCustomNonGmailOtherClassifications;
        private Common.UI.Controls.LabelEx labelEx14;
        private ComboBoxMailClassification comboBoxCustomGlobalFoldersOtherClassifications;
        private Common.UI.Controls.SeparatorBox group_Display;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        /// <summary>
        /// Its item order must match MailClassificationTabsCountStyleOptions, because LoadSettings
        /// and SaveSettingsInternal cast between the index and the enum.
        /// </summary>
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxCountStyle;
        private Common.UI.Controls.LabelEx labelCountStyle;
        /// <summary>
        /// Hidden or shown by UpdateVisibilityOfCustomRules.
        /// </summary>
        private Common.UI.Controls.SeparatorBox qroup_Rules;
        private Common.UI.Controls.TableLayoutPanelEx rulesTableLayoutPanelEx;
        /// <summary>
        /// Its selected account supplies currentRepository and the account name passed to the rule
        /// wizard.
        /// </summary>
        private UI.Controls.ToolStripButtons.ControlToolStripButtonMailClassificationAccounts stripButtonAccounts;
        /// <summary>
        /// Holds one button per classification except None, created by ReloadRulesButtons.
        /// </summary>
        private Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStripRulesClassification;
        /// <summary>
        /// Bound to rulesList in the constructor.
        /// </summary>
        private Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGridRules;
        private Common.UI.Controls.ControlButton buttonRulesModify;
        private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxShowRecentCount;
        private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxShowUnreadCount;
    }
}
