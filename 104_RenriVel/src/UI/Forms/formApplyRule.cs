/*
 * Lets the user tick rules in a grid and run them over a chosen set of mail folders. The
 * constructors build the two-column grid and store the starting rules, account and folders. OnLoad
 * then picks the account in the toolbar picker and, if the grid still has no data, calls
 * RefreshRules, which also reruns on every account change. Rules come either from
 * MailFilterManager.UserRules, filtered to ISieveRule, or asynchronously from the selected
 * account, with the result posted back to the UI thread. The action button passes the ticked
 * rules, the folders, the account and the subfolder flag to CommonOperations.ApplyRules.
 */
using System.Linq;
using System.Text;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.RestoreState;
using RenriVel.Collections;
using RenriVel.Common.UI.Themes;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class formApplyRule : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Account given by the caller; OnLoad reads it once to choose the picker's starting
        /// account.
        /// </summary>
        private RenriVel.Accounts.IAccount defaultAccount;
        /// <summary>
        /// Folders the rules will run on. The constructor replaces it with a copy,
        /// btSelectFolder_Click rewrites it in place, and UpdateFolderText shows it in textFolder.
        /// </summary>
        private readonly System.Collections.Generic.List<RenriVel.Storage.Application.Folder> processedFolders = new System.Collections.Generic.List<RenriVel.Storage.Application.Folder>();
        /// <summary>
        /// Passed as the last argument of ApplyRules. It stays true unless the three-argument
        /// constructor sets it to false.
        /// </summary>
        private readonly bool askForApply = true;

        /// <summary>
        /// Every public constructor chains here, so the grid columns exist before ReloadRules sets
        /// a data source.
        /// </summary>
        private formApplyRule()
        {
            this.InitializeComponent();

            this.stripButton_ActionButton.ImageList = MultiResImageResources.PlayOutlined;
            this.stripButton_SelectAll.ImageList = MultiResImageResources.SelectAll;
            this.stripButton_UnselectAll.ImageList = MultiResImageResources.UnselectAll;

            // The width is never below 24; for example, a preferred checkbox width of 18 gives a
            // 24-wide column.
            var checkColumn = new DataGridColumn(
                "check",
                string.Empty,
                global::System.Math.Max(24, dataGridRules.GetPreferredCheckboxColumnWidth()))
            {
                EditMode = EditModeType.Editable,
                DisplayMode = DataGridColumn.DisplayModeType.CheckBox,
                HorizontalAlign = System.Windows.Forms.HorizontalAlignment.Center,
                ContentHorizontalAlign = System.Windows.Forms.HorizontalAlignment.Center,
                ContentVerticalAlign = VerticalAlignment.Center,
                UseFixedWidth = true
            };
            // The setter stores true only when the value equals a boxed true, so null or any other
            // value unticks the row. Ticking changes only the UIRule wrapper, not the IRule.
            checkColumn.SetBindingCheckBox<UIRule>(
                (UIRule item) => item.Active,
                null,
                (UIRule item, object value) => item.Active = object.Equals(value, true));

            var nameColumn = new DataGridColumn(string.Empty, 200)
            {
                PreferredWidth = 170,
                Text = RenriVel.Resources.UI.Forms.RuleName,
                EditMode = EditModeType.ReadOnly,
            };
            nameColumn.SetBinding<UIRule>(
                (UIRule item) => item.Name,
                null);

            this.dataGridRules.BeginUpdate();
            this.dataGridRules.Columns.Clear();
            this.dataGridRules.Columns.Add(checkColumn);
            this.dataGridRules.Columns.Add(nameColumn);
            this.dataGridRules.EndUpdate();
        }

        /// <summary>
        /// Passes null folders, so the folder list starts empty and the user must choose folders
        /// before running.
        /// </summary>
        public formApplyRule(
            RenriVel.Accounts.Rules.IRule ruleToApply,
            RenriVel.Accounts.IAccount account,
            System.Collections.Generic.List<RenriVel.Accounts.Rules.IRule> rules)
            : this(null, ruleToApply, account, rules)
        {
            this.askForApply = false;
        }

        public formApplyRule(
            System.Collections.Generic.IEnumerable<RenriVel.Storage.Application.Folder> folders,
            RenriVel.Accounts.Rules.IRule ruleToApply,
            RenriVel.Accounts.IAccount account,
            System.Collections.Generic.List<RenriVel.Accounts.Rules.IRule> rules)
            : this()
        {
            // When rules is null or the form is in design mode, nothing is loaded here, so OnLoad
            // finds DataSource null and fetches rules through RefreshRules.
            if (!global::RenriVel.UI.UIUtils.DesignMode && rules != null)
            {
                this.ReloadRules(rules, ruleToApply);
            }

            this.defaultAccount = account;

            // Copies the sequence so later edits never touch the caller's collection; null gives
            // an empty list.
            this.processedFolders =
                folders != null
                ? new System.Collections.Generic.List<RenriVel.Storage.Application.Folder>(folders)
                : new System.Collections.Generic.List<RenriVel.Storage.Application.Folder>();

            this.UpdateFolderText();
        }

        /// <summary>
        /// Picks the rule source from the picker state: no account uses the user rules, an online
        /// account fetches its rules asynchronously, and an offline account gets an empty grid.
        /// </summary>
        private void RefreshRules()
        {
            if (this.stripButtonAccounts.SelectedAccount == null)
            {
                // Casts back to IRule after filtering to ISieveRule, because ReloadRules takes an
                // IList of IRule.
                this.ReloadRules(RenriVel.Program.MailFilterManager.UserRules.GetRules().OfType<Accounts.Rules.ISieveRule>().Cast<Accounts.Rules.IRule>().ToList<Accounts.Rules.IRule>(), null);
                return;
            }

            if (RenriVel.Program.AccountManager.IsOnline)
            {
                // Shows the waiting overlay and disables the three toolbar buttons until the
                // callback succeeds, so nothing can act on a stale grid.
                this.controlWaiting.Visible = true;
                this.stripButton_ActionButton.Enabled =
                    this.stripButton_SelectAll.Enabled =
                    this.stripButton_UnselectAll.Enabled = false;

                // Captured on the UI thread so that the callback, which may run on another thread,
                // posts its grid updates back to it.
                var uiContext = System.Threading.SynchronizationContext.Current;
                this.stripButtonAccounts.SelectedAccount.GetRulesAsync((RenriVel.Commands.CompletionEventArgs args, System.Collections.Generic.IEnumerable<Accounts.Rules.IRule> rules) =>
                {
                    uiContext.Post(
                        (object a) =>
                        {
                            // The form may have been closed before the rules arrive; touching
                            // disposed controls must be avoided.
                            if (this.IsDisposed)
                            {
                                return;
                            }
                            if (args.CompletionStatus == RenriVel.Commands.CompletionStatus.RanToCompletion)
                            {
                                this.ReloadRules(rules.ToList<Accounts.Rules.IRule>(), null);
                                this.controlWaiting.Visible = false;
                                this.stripButton_ActionButton.Enabled =
                                    this.stripButton_SelectAll.Enabled =
                                    this.stripButton_UnselectAll.Enabled = true;
                            }
                            else
                            {
                                // On any status other than RanToCompletion, the picker falls back
                                // to no account.
                                this.stripButtonAccounts.SelectAccount(null);
                            }
                        },
                        null);
                },
                    System.Threading.CancellationToken.None);
            }
            else
            {
                this.ReloadRules(new System.Collections.Generic.List<Accounts.Rules.IRule>(), null);
            }
        }

        /// <summary>
        /// Each rule is wrapped in a UIRule whose tick starts as the rule's own Active value. The
        /// whole data source is replaced inside one BeginUpdate/EndUpdate pair.
        /// </summary>
        private void ReloadRules(System.Collections.Generic.IList<RenriVel.Accounts.Rules.IRule> rules, RenriVel.Accounts.Rules.IRule selectedRule)
        {
            var uirules = rules.Select(r => new UIRule(r)).ToList();

            this.dataGridRules.BeginUpdate();
            this.dataGridRules.SetDataSource(new BindableList<UIRule>(uirules), null);

            if (selectedRule != null)
            {
                // Rules are matched by reference, so only the same instance that was passed in
                // gets focus.
                this.dataGridRules.FocusedItem = uirules.FirstOrDefault(r => r.Rule == selectedRule);
                if (this.dataGridRules.FocusedIndex >= 0)
                {
                    this.dataGridRules.SelectedIndices = new int[] { this.dataGridRules.FocusedIndex };
                }
            }

            // If nothing is focused but rows exist, the first row is selected instead.
            if (this.dataGridRules.FocusedIndex < 0
                && this.dataGridRules.ItemsCount > 0)
            {
                this.dataGridRules.SelectFirst();
            }

            this.dataGridRules.EnsureVisible();
            this.dataGridRules.EndUpdate();
        }

        /// <summary>
        /// Joins display names with ';' and drops the trailing one. For example, Inbox and Sent
        /// give "Inbox;Sent", and no folders give an empty box.
        /// </summary>
        private void UpdateFolderText()
        {
            var builder = new StringBuilder();
            foreach (var folder in this.processedFolders)
            {
                builder.AppendFormat("{0};", folder.DisplayName);
            }
            if (builder.Length > 0)
            {
                builder.Remove(builder.Length - 1, 1);
            }
            this.textFolder.Text = builder.ToString();
        }

        private void btSelectFolder_Click(object sender, System.EventArgs e)
        {
			var options = new Forms.formSelectFolder.FormSelectFolderOptions();
			options.FolderType = global::RenriVel.Storage.Application.FolderType.Mail;
			options.Checkboxes = true;
			options.DefaultTypeOnly = true;
			options.AllowRootAccountSelection = true;

			using (var formSelect = new formSelectFolder(options))
            {
                // The picker gets its own copy, so changes made there do not reach
                // processedFolders until OK.
                var selectedFolders = new System.Collections.Generic.List<RenriVel.Storage.Application.Folder>();
                foreach (var folder in this.processedFolders)
                {
                    selectedFolders.Add(folder);
                }

                formSelect.SelectedFolders = selectedFolders;

                if (formSelect.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                { // Add all selected folders
                    // On OK the picker's choice replaces the old list rather than adding to it.
                    this.processedFolders.Clear();

                    foreach (var folder in formSelect.SelectedFolders)
                    {
                        // Only folders that pass this type check are kept; the picker's other
                        // selections are dropped.
                        if (folder.Type.HasFlag(RenriVel.Storage.Application.FolderType.None)
                            || folder.Type.HasFlag(RenriVel.Storage.Application.FolderType.Mail))
                        {
                            this.processedFolders.Add(folder);
                        }
                    }

                    this.UpdateFolderText();
                }
            }
        }

        private void stripButton_Action_Click(object sender, System.EventArgs e)
        {
            // Collects the underlying IRule of every ticked row, whatever row is focused.
            var selectedRules = this.dataGridRules.DataSource.OfType<UIRule>().Where(r => r.Active).Select(u => u.Rule).ToList();

            // The folder check runs first, so with neither folders nor rules only the folder
            // message appears.
            if (this.processedFolders.Count == 0)
            {
                MessageBox.Show(this, RenriVel.Resources.UI.Forms.NoFoldersWereSelected, RenriVel.Resources.UI.Forms.CannotRunRule);
                return;
            }

            if (selectedRules.Count == 0)
            {
                MessageBox.Show(this, RenriVel.Resources.UI.Forms.NoRuleWasSelected, RenriVel.Resources.UI.Forms.CannotRunRule);
                return;
            }

            // Owner, not this dialog, is passed as the parent. The dialog stays open after the
            // call.
            RenriVel.UI.Mail.CommonOperations.ApplyRules(Owner, this.processedFolders,
                this.stripButtonAccounts.SelectedAccount, selectedRules, this.checkIncludeSubfolders.Checked, this.askForApply);
        }

        /// <summary>
        /// Sets every wrapper's tick; Invalidate repaints the grid so the checkboxes show the new
        /// state.
        /// </summary>
        private void stripButton_SelectAll_Click(object sender, System.EventArgs e)
        {
            if (this.dataGridRules.DataSource == null)
            {
                return;
            }

            foreach (UIRule item in this.dataGridRules.DataSource)
            {
                item.Active = true;
            }

            this.dataGridRules.Invalidate();
        }

        /// <summary>
        /// Clears every wrapper's tick, then repaints as Select All does.
        /// </summary>
        private void stripButton_UnselectAll_Click(object sender, System.EventArgs e)
        {
            if (this.dataGridRules.DataSource == null)
            {
                return;
            }

            foreach (UIRule item in this.dataGridRules.DataSource)
            {
                item.Active = false;
            }

            this.dataGridRules.Invalidate();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Set default account
            if (this.defaultAccount == null || this.defaultAccount == RenriVel.Program.AccountManager.FallbackMailAccount)
            {
                // With no account or the fallback mail account, the picker is cleared, so
                // RefreshRules uses the user rules.
                this.stripButtonAccounts.SelectAccount(null);
            }
            else if (this.defaultAccount != null)
            {
                // Finds the mail account bound to the default account, then its first sub-account
                // that implements IServerRulesAccount. If either is missing, the picker is left as
                // it is.
                var mailAccount = RenriVel.Accounts.AccountUtils.GetBindingAccount<RenriVel.Accounts.Mail.MailAccount>(this.defaultAccount);
                var imapAccount = mailAccount?.Accounts.OfType<RenriVel.Accounts.Rules.IServerRulesAccount>().FirstOrDefault();

                if (imapAccount != null)
                {
                    this.stripButtonAccounts.SelectAccount(imapAccount);
                }
            }

            // Subscribing only after the initial selection keeps that selection from running
            // RefreshRules through the handler; the check below loads rules once instead.
            this.stripButtonAccounts.AccountChanged += this.stripButtonAccounts_AccountChanged;

            // Hide account selection if there is only one account available
            if (this.stripButtonAccounts.DropDown.EnsureNotNull().Items.Count == 1)
            {
                // With exactly one entry in the drop-down there is nothing to choose, so the
                // picker is hidden.
                this.stripButtonAccounts.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;
            }

            // Rules given to the constructor have already filled the grid, so no refresh is
            // needed.
            if (this.dataGridRules.DataSource == null)
            {
                this.RefreshRules();
            }
        }

        private void stripButtonAccounts_AccountChanged(object sender, System.EventArgs e)
        {
            this.RefreshRules();
        }

        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);
            // Keeps the waiting overlay the same color as the grid it covers after a theme change.
            this.controlWaiting.BackColor = this.dataGridRules.BackColor;
        }

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            var e = new System.Windows.Forms.KeyEventArgs(keyData);
            // Only a bare Escape closes the dialog; returning true consumes the key so the base
            // handling never sees it.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape
                && e.Modifiers == System.Windows.Forms.Keys.None)
            {
                this.Close();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Wraps a rule so that ticking a row changes only this Active value. Name is read live
        /// from the rule.
        /// </summary>
        private class UIRule
        {
            public Accounts.Rules.IRule Rule { get; private set; }
            public string Name => this.Rule.Name;
            public bool Active { get; set; }

            public UIRule(Accounts.Rules.IRule rule)
            {
                this.Rule = rule;
                this.Active = rule.Active;
            }
        }
    }
}
