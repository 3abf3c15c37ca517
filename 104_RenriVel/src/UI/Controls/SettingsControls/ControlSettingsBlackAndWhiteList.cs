/*
 * Provides a settings panel for viewing and editing address blacklists and whitelists, either for
 * the local mail filter or for a server account picked from the accounts button. ReloadList
 * decides which source to show from the selected account and active tab, and fills one shared grid
 * that is moved into whichever tab panel is active. Edits made through the wizard or the Delete
 * key are stored as pending ChangeLists, saved at once through SaveSettingsInternal, and then
 * reloaded. Pending lists take priority over freshly loaded data until a save succeeds and clears
 * them. The local blacklist is kept as a user rule of type Blacklist.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Filters.UI;
using RenriVel.Filters.UserRules;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using ControlToolStripButton = RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsBlackAndWhiteList : ControlSettingsBase
    {
        /// <summary>
        /// Holds the pending edits for one source. A null member means that list was not edited:
        /// loading then reads it from its source, and saving skips it.
        /// </summary>
        private record ChangeLists(
            List<UIItem> Blacklist,
            List<UIItem> Whitelist);

        /// <summary>
        /// Wraps one list entry. OriginalAddress is the raw string that is written back when
        /// saving, and Address is its parsed form, which the grid shows and sorts on.
        /// </summary>
        private class UIItem
        {
            public UIItem(string item)
            {
                OriginalAddress = item;
                Address = new AddressWithMatchType(item);
            }

            public string OriginalAddress { get; private set; }

            public AddressWithMatchType Address { get; private set; }
        }

        /// <summary>
        /// Pending server-side edits, one entry per account. Replacing an entry keeps the other
        /// list's pending edits, because the edit paths copy them into the new ChangeLists.
        /// </summary>
        private readonly Dictionary<IServerBlackListAccount, ChangeLists> changedAccounts = new();
        /// <summary>
        /// Pending edits to the local lists, or null when there are none. Only its Blacklist is
        /// used, because the local source never offers a whitelist.
        /// </summary>
        private ChangeLists? localChangedList = null;

        private System.ComponentModel.IContainer? components = null;
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonBlackWhiteListAccounts stripButtonAccounts = null!;
        private RenriVel.Common.UI.Controls.SeparatorBox group_BlackWhiteList_BlackWhiteList = null!;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelToolStripTabSwitcher tabSwitcher = null!;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel tabBlackList = null!;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel tabWhiteList = null!;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGrid_Words = null!;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip toolStrip_ItemType = null!;
        private System.Windows.Forms.TableLayoutPanel tableLayoutTabs = null!;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton stripButton_Blacklist = null!;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton stripButton_Whitelist = null!;
        private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelEx1 = null!;
        private RenriVel.Common.UI.Controls.ControlButton button_Modify = null!;

        /// <summary>
        /// Sets up a single header-less column bound to UIItem.Address. The column width is a
        /// starting size, because the grid resizes its columns to fit.
        /// </summary>
        public ControlSettingsBlackAndWhiteList()
        {
            InitializeComponent();

            stripButtonAccounts.CanUseNativeControl = false;
            button_Modify.Text = Controls_base.BlackWhiteListManageBlackList;

            var column = new DataGridColumn(string.Empty, 50);
            column.SetBinding<UIItem>(i => i.Address);
            dataGrid_Words.Columns.Add(column);
        }
        
        /// <summary>
        /// Besides disposing components, this detaches the rule-change handlers that ReloadList may
        /// have attached to the program-wide rule store.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);

            Program.MailFilterManager.UserRules.RuleRemoved -= UserRules_Modified;
            Program.MailFilterManager.UserRules.RuleChanged -= UserRules_Modified;
            Program.MailFilterManager.UserRules.RuleAdded -= UserRules_Modified;
        }

        /// <summary>
        /// Both tab panels share this handler. It draws a frame around the shared grid, wherever
        /// the grid currently sits.
        /// </summary>
        private void tab_Paint(object sender, PaintEventArgs e)
        {
            CommonPaintUtils.DrawControlRectangle(e.Graphics, dataGrid_Words);
        }

        /// <summary>
        /// Only one grid exists, so each activation re-parents it into the new panel. The IsLoaded
        /// check keeps this from running before OnLoad has selected an account. The button caption
        /// follows the tab: any panel other than tabBlackList counts as the whitelist.
        /// </summary>
        private void tabSwitcher_AfterPanelActivated(object sender, RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs e)
        {
            if (IsLoaded && tabSwitcher.CurrentPanel != null)
            {
                button_Modify.Text = tabSwitcher.CurrentPanel == tabBlackList ? Controls_base.BlackWhiteListManageBlackList : Controls_base.BlackWhiteListManageWhiteList;

                ReloadList();

                tabSwitcher.CurrentPanel.Controls.Add(dataGrid_Words);
                tabSwitcher.CurrentPanel.Padding = new Padding(2);
            }
        }

        /// <summary>
        /// Runs after every edit, not only when the settings dialog is saved. If saving reports
        /// errors, the pending lists are kept. That way the grid still shows the edited lists, and
        /// the next save tries them again.
        /// </summary>
        public override void SaveSettingsInternal()
        {
            if (localChangedList == null && changedAccounts.Count == 0)
            {
                return;
            }

            var errors = Program.LongOperationService.AwaitTaskAsLongOperation(
                Controls_base.BlackWhiteListSaving,
                SaveLists);

            if (errors != null)
            {
                RenriVel.Common.UI.MessageBox.Show(
                    this, 
                    errors, 
                    Controls_base.Error);

                return;
            }

            localChangedList = null;
            changedAccounts.Clear();
        }

        /// <summary>
        /// Saves the local blacklist first and then pushes each account's pending lists. Adding a
        /// string to a null string yields that string, so errors starts as null and ends up as all
        /// account error texts joined together, or null if none. A thrown exception from the local
        /// save or from an account call ends the loop at that point.
        /// </summary>
        private async Task<string?> SaveLists(CancellationToken cancellationToken)
        {
            string? errors = null;
            SaveLocalBlackList();

            foreach (var changedAccountRecord in changedAccounts)
            {
                var account = changedAccountRecord.Key;
                var changedList = changedAccountRecord.Value;

                if (changedList.Blacklist != null)
                {
                    var error = await account.SetBlackListAsync(changedList.Blacklist.Select(a => a.OriginalAddress).ToList(), cancellationToken).ConfigureAwait(false);

                    if (error != null)
                    {
                        errors += error;
                    }
                }

                if (changedList.Whitelist != null)
                {
                    var error = await account.SetWhiteListAsync(changedList.Whitelist.Select(a => a.OriginalAddress).ToList(), cancellationToken).ConfigureAwait(false);

                    if (error != null)
                    {
                        errors += error;
                    }
                }
            }

            return errors;
        }

        /// <summary>
        /// Writes the pending local blacklist into the first rule of type Blacklist. If no such
        /// rule exists, it builds a new one that moves matching mail to the special Spam folder,
        /// skips notification and stops further processing. An existing rule keeps its other
        /// settings from its stored XML, but is forced active and has its Sieve code regenerated. A
        /// null pending blacklist becomes an empty address array.
        /// </summary>
        private void SaveLocalBlackList()
        {
            if (localChangedList == null)
            {
                return;
            }

            var rule = Program.MailFilterManager.UserRules.GetRules().FirstOrDefault(r => r.Type == Storage.Rule.RuleType.Blacklist);
            var payload = rule == null ? new UIRule
            {
                name = RenriVel.Resources.UI_base.Blacklist,
                moveToFolder = true,
                moveToFolderData = "special://Spam",
                skipNotification = true,
                terminateProcessing = true,
                fromPeople = true,
            } : UIRule.Deserialize(rule.ComposeRuleXml ?? string.Empty);

            payload.fromPeopleData = localChangedList.Blacklist?.Select(a => a.OriginalAddress).ToArray() ?? Array.Empty<string>();

            if (rule != null)
            {
                rule.Active = true;
                rule.SetSieveCode(payload.ToSieve(), UIRule.SieveCodeVersion);
                rule.ComposeRuleXml = payload.Serialize();
            }
            else
            {
                Program.MailFilterManager.UserRules.CreateRule(
                    RenriVel.Resources.UI_base.Blacklist,
                    true,
                    Storage.Rule.RuleInvocation.OnReceive,
                    payload.ToSieve(),
                    Storage.Rule.RuleScope.AllAccounts,
                    null,
                    Storage.Rule.RuleType.Blacklist,
                    payload.Serialize(),
                    UIRule.SieveCodeVersion);
            }
        }

        /// <summary>
        /// The accounts button is hidden when its drop-down has one item or fewer. Selecting null
        /// starts on the local source, and that selection fires AccountChanged, which triggers the
        /// first reload.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            var hasAccounts = stripButtonAccounts.DropDown.EnsureNotNull().Items.Count > 1;

            stripButtonAccounts.Visible = hasAccounts;

            if (tabSwitcher.CurrentPanel != null)
            {
                tabSwitcher.CurrentPanel.Padding = new Padding(2);
            }

            stripButtonAccounts.AccountChanged += stripButtonAccounts_AccountChanged;
            stripButtonAccounts.SelectAccount(null);
        }

        /// <summary>
        /// The reload is queued onto the UI thread instead of running inside the account-change
        /// notification.
        /// </summary>
        private void stripButtonAccounts_AccountChanged(object? sender, EventArgs e)
        {
            this.SafeBeginInvokeNoCheck(ReloadList);
        }

        /// <summary>
        /// Buttons stay disabled until a list is actually shown. On any early return they stay
        /// disabled until the follow-up reload, because switching tabs or accounts triggers
        /// ReloadList again. The local source (null account) always supports the blacklist and
        /// never the whitelist. For example, choosing the whitelist tab while the local source is
        /// selected shows a warning and switches back to the blacklist tab.
        /// </summary>
        private void ReloadList()
        {
            DisableButtons();

            var selectedAccount = stripButtonAccounts.SelectedAccount;
            IEnumerable<UIItem>? items = null;
            var supportBlackList = selectedAccount == null || selectedAccount.CanSynchronizeBlackList;
            var supportWhiteList = selectedAccount != null && selectedAccount.CanSynchronizeWhiteList;

            if (!supportBlackList && tabSwitcher.CurrentPanel == tabBlackList)
            {
                this.SafeBeginInvokeNoCheck(() =>
                {
                    tabSwitcher.ActivatePanel(tabWhiteList);
                });

                return;
            }
            
            if (!supportWhiteList && tabSwitcher.CurrentPanel == tabWhiteList)
            {
                this.SafeBeginInvokeNoCheck(() =>
                {
                    RenriVel.Common.UI.MessageBox.Show(
                        this,
                        Controls_base.WhiteListNotSupportedDescription,
                        Controls_base.WhiteListNotSupportedTitle,
                        icon: MessageBoxIcon.Warning);

                    tabSwitcher.ActivatePanel(tabBlackList);
                });

                return;
            }

            // The handlers are removed every time and added back only for the local source. This
            // keeps at most one subscription and stops listening while a server account is shown.
            Program.MailFilterManager.UserRules.RuleRemoved -= UserRules_Modified;
            Program.MailFilterManager.UserRules.RuleChanged -= UserRules_Modified;
            Program.MailFilterManager.UserRules.RuleAdded -= UserRules_Modified;

            if (selectedAccount == null)
            {
                items = ReloadLocalLists();

                Program.MailFilterManager.UserRules.RuleRemoved += UserRules_Modified;
                Program.MailFilterManager.UserRules.RuleChanged += UserRules_Modified;
                Program.MailFilterManager.UserRules.RuleAdded += UserRules_Modified;
            }
            else
            {
                items = ReloadServerLists(selectedAccount);

                // A null result means the account is offline, loading failed or returned nothing,
                // so the view falls back to the local source.
                if (items == null)
                {
                    stripButtonAccounts.SelectAccount(null);
                    return;
                }
            }

            var resultItems = items != null ? items.ToList() : new List<UIItem>();
            
            // Entries with MatchType.ExactMatch come first because true sorts before false when
            // descending. Each group is then ordered by address.
            dataGrid_Words.SetDataSource(new BindableList<UIItem>(resultItems
                .OrderByDescending(i => i.Address.MatchType == MatchType.ExactMatch)
                .ThenBy(i => i.Address.Address).ToList()));

            EnableButtons();
        }

        /// <summary>
        /// Reacts only to events that involve a local Blacklist rule, and only while the local
        /// source is selected. This runs when the blacklist wizard or SaveLocalBlackList changes
        /// the rule.
        /// </summary>
        private void UserRules_Modified(object? sender, Accounts.Rules.RuleEventArgs e)
        {
            if (e.Rules.Any(r => r is LocalRule lr && lr.Type == Storage.Rule.RuleType.Blacklist))
            {
                this.SafeBeginInvoke(() =>
                {
                    if (stripButtonAccounts.SelectedAccount != null)
                    {
                        return;
                    }

                    ReloadList();
                });
            }
        }

        /// <summary>
        /// Returns pending edits if there are any, otherwise the addresses stored in the Blacklist
        /// rule's XML. It returns null on the whitelist tab, when no rule exists, or when the rule
        /// lists no addresses, and ReloadList shows null as an empty grid.
        /// </summary>
        private IEnumerable<UIItem>? ReloadLocalLists()
        {
            if (tabSwitcher.CurrentPanel == tabBlackList)
            {
                if (localChangedList != null && localChangedList.Blacklist != null)
                {
                    return localChangedList.Blacklist;
                }

                var rule = Program.MailFilterManager.UserRules.GetRules().FirstOrDefault(r => r.Type == Storage.Rule.RuleType.Blacklist);

                if (rule != null)
                {
                    var payload = UIRule.Deserialize(rule.ComposeRuleXml ?? string.Empty);

                    if (payload.fromPeopleData == null)
                    {
                        return null;
                    }

                    return payload.fromPeopleData.Select(a => new UIItem(a));
                }
            }

            return null;
        }

        /// <summary>
        /// Pending edits for this account win over the server copy. Otherwise the list is fetched
        /// as a long operation, and its result may be null. If the fetch throws, the selection goes
        /// back to the local source and null is returned.
        /// </summary>
        private IEnumerable<UIItem>? ReloadServerLists(IServerBlackListAccount selectedAccount)
        {
            if (!selectedAccount.IsOnline)
            {
                return null;
            }

            try
            {
                if (tabSwitcher.CurrentPanel == tabBlackList)
                {
                    if (changedAccounts.TryGetValue(selectedAccount, out var accountChanges) && accountChanges.Blacklist != null)
                    {
                        return accountChanges.Blacklist;
                    }

                    return Program.LongOperationService
                        .AwaitTaskAsLongOperation(
                            Controls_base.BlackWhiteListLoading,
                            selectedAccount.GetBlackListAsync)?
                        .Select(b => new UIItem(b));
                }
                else if (changedAccounts.TryGetValue(selectedAccount, out var accountChanges) && accountChanges.Whitelist != null)
                {
                    return accountChanges.Whitelist;
                }
                else
                {
                    return Program.LongOperationService
                        .AwaitTaskAsLongOperation(
                            Controls_base.BlackWhiteListLoading,
                            selectedAccount.GetWhiteListAsync)?
                        .Select(b => new UIItem(b));
                }
            }
            catch
            {
                stripButtonAccounts.SelectAccount(null);
            }

            return null;
        }

        /// <summary>
        /// Blocks account switching and editing while a list is being loaded, so no edit is applied
        /// to a source that is still loading.
        /// </summary>
        private void DisableButtons()
        {
            stripButtonAccounts.Enabled = false;
            button_Modify.Enabled = false;
        }

        private void EnableButtons()
        {
            stripButtonAccounts.Enabled = true;
            button_Modify.Enabled = true;
        }

        /// <summary>
        /// For a server account, this opens the address selector with the current grid entries and
        /// the allowed match types for that account and tab. For example, an account type not named
        /// below, on the blacklist tab, allows only Domain. An OK result replaces the whole list on
        /// the active tab and is saved at once. For the local source, the separate blacklist wizard
        /// edits the rule directly, and UserRules_Modified then refreshes the grid.
        /// </summary>
        private void button_Modify_Click(object sender, EventArgs e)
        {
            if (dataGrid_Words.DataSource == null)
            {
                return;
            }

            if (stripButtonAccounts.SelectedAccount != null)
            {
                // Server lists accept only MatchType.Domain by default. The account types below
                // also accept Email: SmarterMail and Exchange only on the whitelist, IceWarp on
                // both tabs.
                var config = new RuleFromAddressUIConfiguration()
                {
                    AllowedMatchType = new[] { MatchType.Domain },
                };

                if (stripButtonAccounts.SelectedAccount is Protocols.SmarterMail.SmarterMailSettingsAccount && tabSwitcher.CurrentPanel == tabWhiteList)
                {
                    config.AllowedMatchType = config.AllowedMatchType.Concat([MatchType.ExactMatch]);
                }
                else if (stripButtonAccounts.SelectedAccount is Protocols.Exchange.ExchangeAccount && tabSwitcher.CurrentPanel == tabWhiteList)
                {
                    config.AllowedMatchType = config.AllowedMatchType.Concat([MatchType.ExactMatch]);
                }
                else if (stripButtonAccounts.SelectedAccount is Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccount)
                {
                    config.AllowedMatchType = config.AllowedMatchType.Concat([MatchType.ExactMatch]);
                }

                using var wizard = new wizardRuleFormAddressSelector(dataGrid_Words.DataSource.OfType<UIItem>().Select(i => i.OriginalAddress).ToArray(), config);
                
                if (wizard.ShowDialog(this) == DialogResult.OK)
                {
                    var resultItems = wizard.Addresses.Select(a => new UIItem(a)).ToList();
                    // The other tab's pending list is carried over, so an unsaved edit to it is
                    // not dropped when this ChangeLists replaces the old one.
                    var currentlyLoadedChanges = stripButtonAccounts.SelectedAccount == null ? localChangedList : changedAccounts.GetValueOrDefault(stripButtonAccounts.SelectedAccount);
                    
                    var finalChangeLists = tabSwitcher.CurrentPanel == tabBlackList
                        ? new ChangeLists(resultItems, currentlyLoadedChanges?.Whitelist)
                        : new ChangeLists(currentlyLoadedChanges?.Blacklist, resultItems);

                    if (stripButtonAccounts.SelectedAccount == null)
                    {
                        localChangedList = finalChangeLists;
                    }
                    else
                    {
                        changedAccounts[stripButtonAccounts.SelectedAccount] = finalChangeLists;
                    }

                    SaveSettingsInternal();

                    ReloadList();
                }
            }
            else
            {
                var rule = Program.MailFilterManager.UserRules.GetRules().FirstOrDefault(r => r.Type == Storage.Rule.RuleType.Blacklist);

                wizardRuleFormBlacklistAddressSelector.Show(ParentForm, rule);
            }
        }

        /// <summary>
        /// Delete is always consumed here, even when nothing is focused and DeleteItem returns
        /// without doing anything.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.Compat() == Keys.Delete)
            {
                DeleteItem();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The remaining entries are copied before the confirmation prompt. Every selected entry is
        /// removed, not only the focused one. After the save and reload, the old focused index is
        /// restored and selected, so the cursor stays at the same row position in the re-sorted
        /// list.
        /// </summary>
        private void DeleteItem()
        {
            var items = dataGrid_Words.DataSource.OfType<UIItem>().ToList();
            var focusedIndex = dataGrid_Words.FocusedIndex;

            if (dataGrid_Words.FocusedItem == null)
            {
                return;
            }

            if (RenriVel.Common.UI.MessageBox.Show(this, Controls_base.RemoveSettingsItemsDescription, Controls_base.RemoveSettingsItemsTItle, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            foreach (var item in dataGrid_Words.SelectedItems.OfType<UIItem>())
            {
                items.Remove(item);
            }

            var currentlyLoadedChanges = stripButtonAccounts.SelectedAccount == null ? localChangedList : changedAccounts.GetValueOrDefault(stripButtonAccounts.SelectedAccount);
            var finalChangeLists = tabSwitcher.CurrentPanel == tabBlackList
                       ? new ChangeLists(items, currentlyLoadedChanges?.Whitelist)
                       : new ChangeLists(currentlyLoadedChanges?.Blacklist, items);

            if (stripButtonAccounts.SelectedAccount == null)
            {
                localChangedList = finalChangeLists;
            }
            else
            {
                changedAccounts[stripButtonAccounts.SelectedAccount] = finalChangeLists;
            }

            SaveSettingsInternal();

            ReloadList();

            dataGrid_Words.FocusedIndex = focusedIndex;
            dataGrid_Words.SelectedIndices = new[] { dataGrid_Words.FocusedIndex };
        }

        /// <summary>
        /// Builds the layout: account button, tab strip, switcher, then the Modify button in a
        /// table, all inside a titled separator box. The grid starts inside tabBlackList, and the
        /// blacklist strip button starts checked. Each strip button's Tag equals the name of a tab
        /// panel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsBlackAndWhiteList));
            stripButtonAccounts = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonBlackWhiteListAccounts();
            dataGrid_Words = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            tabSwitcher = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelToolStripTabSwitcher();
            toolStrip_ItemType = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            stripButton_Blacklist = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
            stripButton_Whitelist = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
            tabBlackList = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            tabWhiteList = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
            tableLayoutTabs = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanelEx1 = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            button_Modify = new RenriVel.Common.UI.Controls.ControlButton();
            group_BlackWhiteList_BlackWhiteList = new RenriVel.Common.UI.Controls.SeparatorBox();
            tabSwitcher.SuspendLayout();
            toolStrip_ItemType.SuspendLayout();
            tabBlackList.SuspendLayout();
            tableLayoutTabs.SuspendLayout();
            flowLayoutPanelEx1.SuspendLayout();
            group_BlackWhiteList_BlackWhiteList.SuspendLayout();
            SuspendLayout();
            // 
            // stripButtonAccounts
            // 
            stripButtonAccounts.AllowImageInvert = false;
            stripButtonAccounts.DropDownSplit = false;
            resources.ApplyResources(stripButtonAccounts, "stripButtonAccounts");
            stripButtonAccounts.Name = "stripButtonAccounts";
            stripButtonAccounts.NoAccountImage = null;
            stripButtonAccounts.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
            stripButtonAccounts.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            // 
            // dataGrid_Words
            // 
            dataGrid_Words.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(dataGrid_Words, "dataGrid_Words");
            dataGrid_Words.FullRowSelect = true;
            dataGrid_Words.GridStyle = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.GridStyleFormat.Rows;
            dataGrid_Words.MultiSelect = true;
            dataGrid_Words.Name = "dataGrid_Words";
            dataGrid_Words.ShowColumnHeader = false;
            // 
            // tabSwitcher
            // 
            resources.ApplyResources(tabSwitcher, "tabSwitcher");
            tabSwitcher.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.None;
            tabSwitcher.BoundToolStrip = toolStrip_ItemType;
            tabSwitcher.Controls.Add(tabBlackList);
            tabSwitcher.Controls.Add(tabWhiteList);
            tabSwitcher.Name = "tabSwitcher";
            tabSwitcher.TabDisplayStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.TabDisplayStyle.None;
            tabSwitcher.TabSize = new System.Drawing.Size(0, 0);
            tabSwitcher.AfterPanelActivated += tabSwitcher_AfterPanelActivated;
            // 
            // toolStrip_ItemType
            // 
            resources.ApplyResources(toolStrip_ItemType, "toolStrip_ItemType");
            toolStrip_ItemType.Items.Add(stripButton_Blacklist);
            toolStrip_ItemType.Items.Add(stripButton_Whitelist);
            toolStrip_ItemType.ItemsMargin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            toolStrip_ItemType.ItemsPadding = new System.Windows.Forms.Padding(5, 8, 10, 8);
            toolStrip_ItemType.ItemsWithoutTextPadding = new System.Windows.Forms.Padding(5, 8, 5, 8);
            toolStrip_ItemType.Name = "toolStrip_ItemType";
            // 
            // stripButton_Blacklist
            // 
            stripButton_Blacklist.AllowRoundedCorners = false;
            stripButton_Blacklist.Checked = true;
            resources.ApplyResources(stripButton_Blacklist, "stripButton_Blacklist");
            stripButton_Blacklist.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            stripButton_Blacklist.Name = "stripButton_Blacklist";
            stripButton_Blacklist.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            stripButton_Blacklist.Tag = "tabBlackList";
            // 
            // stripButton_Whitelist
            // 
            stripButton_Whitelist.AllowRoundedCorners = false;
            resources.ApplyResources(stripButton_Whitelist, "stripButton_Whitelist");
            stripButton_Whitelist.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            stripButton_Whitelist.Name = "stripButton_Whitelist";
            stripButton_Whitelist.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            stripButton_Whitelist.Tag = "tabWhiteList";
            // 
            // tabBlackList
            // 
            tabBlackList.Controls.Add(dataGrid_Words);
            resources.ApplyResources(tabBlackList, "tabBlackList");
            tabBlackList.Name = "tabBlackList";
            tabBlackList.TabStop = true;
            tabBlackList.Paint += tab_Paint;
            // 
            // tabWhiteList
            // 
            resources.ApplyResources(tabWhiteList, "tabWhiteList");
            tabWhiteList.Name = "tabWhiteList";
            tabWhiteList.TabStop = true;
            tabWhiteList.Paint += tab_Paint;
            // 
            // tableLayoutTabs
            // 
            resources.ApplyResources(tableLayoutTabs, "tableLayoutTabs");
            tableLayoutTabs.Controls.Add(stripButtonAccounts, 0, 0);
            tableLayoutTabs.Controls.Add(toolStrip_ItemType, 0, 1);
            tableLayoutTabs.Controls.Add(tabSwitcher, 0, 2);
            tableLayoutTabs.Controls.Add(flowLayoutPanelEx1, 0, 4);
            tableLayoutTabs.Name = "tableLayoutTabs";
            // 
            // flowLayoutPanelEx1
            // 
            resources.ApplyResources(flowLayoutPanelEx1, "flowLayoutPanelEx1");
            flowLayoutPanelEx1.Controls.Add(button_Modify);
            flowLayoutPanelEx1.Name = "flowLayoutPanelEx1";
            // 
            // button_Modify
            // 
            resources.ApplyResources(button_Modify, "button_Modify");
            button_Modify.Name = "button_Modify";
            button_Modify.Click += button_Modify_Click;
            // 
            // group_BlackWhiteList_BlackWhiteList
            // 
            group_BlackWhiteList_BlackWhiteList.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Title;
            group_BlackWhiteList_BlackWhiteList.Controls.Add(tableLayoutTabs);
            resources.ApplyResources(group_BlackWhiteList_BlackWhiteList, "group_BlackWhiteList_BlackWhiteList");
            group_BlackWhiteList_BlackWhiteList.Name = "group_BlackWhiteList_BlackWhiteList";
            // 
            // ControlSettingsBlackAndWhiteList
            // 
            Controls.Add(group_BlackWhiteList_BlackWhiteList);
            Name = "ControlSettingsBlackAndWhiteList";
            resources.ApplyResources(this, "$this");
            tabSwitcher.ResumeLayout(false);
            toolStrip_ItemType.ResumeLayout(false);
            toolStrip_ItemType.PerformLayout();
            tabBlackList.ResumeLayout(false);
            tableLayoutTabs.ResumeLayout(false);
            tableLayoutTabs.PerformLayout();
            flowLayoutPanelEx1.ResumeLayout(false);
            flowLayoutPanelEx1.PerformLayout();
            group_BlackWhiteList_BlackWhiteList.ResumeLayout(false);
            group_BlackWhiteList_BlackWhiteList.PerformLayout();
            ResumeLayout(false);
        }
    }
}
