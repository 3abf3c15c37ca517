/*
 * Shows and edits the delegation settings of an Exchange account in one of two modes, chosen by
 * mine. When mine is true, it loads the account's delegate users asynchronously through the
 * synchronizer of the first home-set folder. The user can then add, remove or change delegates,
 * and OK sends the removed, changed and added delegates in one update call. When mine is false, it
 * lists the account's sub-accounts that have no listed folder ids, and OK edits the account's
 * configuration list and adds or removes delegation shares inside a long operation. Edits are held
 * in uiList and the two removed lists until OK, and closing the form cancels the pending delegate
 * load.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Forms;
using RenriVel.Commands;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Protocols.CalDav.Resources;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;
using RenriVel.Protocols.Common;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.UI;
using RenriVel.UI.Forms;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.Protocols.Exchange
{
    internal class FormDelegation : BorderlessBaseForm
    {
        private ExchangeAccount account;
        /// <summary>
        /// Rows shown in the grid. In mine mode each row holds a DelegateUser; otherwise it holds
        /// an account configuration. The Added and Changed flags decide what OK sends.
        /// </summary>
        private BindableList<PrincipalModelViewEntry> uiList = new BindableList<PrincipalModelViewEntry>();
        /// <summary>
        /// Existing sub-accounts removed by the user when mine is false; they are only applied on
        /// OK.
        /// </summary>
        private List<ExchangeAccount> removedAccounts = new List<ExchangeAccount>();
        /// <summary>
        /// UserIds of delegates that came from the server and were removed. Rows added in this
        /// session are not recorded here, since the server never had them.
        /// </summary>
        private List<UserId> removedDelegates = new List<UserId>();
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Fixed for the form's lifetime; it picks the load path, the OK path and whether the
        /// Change button is shown.
        /// </summary>
        private bool mine;
        /// <summary>
        /// Set only after a successful load, so OK cannot save a list that was never filled.
        /// </summary>
        private bool loadCompleted;

        private System.ComponentModel.IContainer components;
        private ControlDataGrid dataGridPrincipals;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private ControlButton buttonAdd;
        private ControlButton buttonRemove;
        private ControlButton buttonChange;
        private TableLayoutPanelEx tableLayoutPanel1;

        /// <summary>
        /// Chains to the main constructor with a null account and mine set to true.
        /// </summary>
        private FormDelegation() : this(null, true) { }

        public FormDelegation(ExchangeAccount account, bool mine)
        {
            InitializeComponent();
            // One token source per form; FormClosed cancels it to stop the delegate load.
            cancellationTokenSource = new CancellationTokenSource();
            this.account = account;
            this.mine = mine;
            // Only DelegateUser rows have permissions to edit, so Change exists only in mine mode.
            buttonChange.Visible = mine;
        }

        /// <summary>
        /// Builds a single name column bound to DisplayName and shows loading text while data
        /// arrive.
        /// </summary>
        private void FormDelegation_Load(object sender, EventArgs e)
        {
            dataGridPrincipals.BeginUpdate();
            DataGridColumn column = new DataGridColumn("principal", CalDav_base.DelegationUser, 100);
            column.SetBinding((PrincipalModelViewEntry item) => item.DisplayName);
            dataGridPrincipals.Columns.Add(column);
            dataGridPrincipals.NoItemsText = CalDav_base.DelegationLoading;
            dataGridPrincipals.EndUpdate();
            // OK stays disabled until one of the two load paths completes.
            buttonOk.Enabled = false;
            if (mine)
            {
                // First throws if the account's home set is empty.
                var folder = account.GetHomeSet(FolderType.None).First();
                ExchangeFolderSynchronizer synchronizer = (ExchangeFolderSynchronizer)account.GetFolderSynchronizer(folder);
                // The callback runs later. Add, Remove and Change stay disabled until it succeeds,
                // so no edit can run while the list is being filled.
                synchronizer.GetDelegatesAsync(cancellationTokenSource.Token, GetDelegatesAsyncCompleted);
                buttonAdd.Enabled = false;
                buttonRemove.Enabled = false;
                buttonChange.Enabled = false;
            }
            else
            {
                foreach (var item in account.Accounts)
                {
                    ExchangeAccount exchangeAccount = (ExchangeAccount)item;
                    // Only accounts with no listed folder ids are listed; all others are left out
                    // of the grid.
                    if (exchangeAccount.ExchangeConfiguration.ListedFolderIds.Length == 0)
                    {
                        uiList.Add(new PrincipalModelViewEntry() { AccountConfiguration = exchangeAccount.ExchangeConfiguration, Account = exchangeAccount });
                    }
                }
                // Sorts by DisplayName through PrincipalModelViewEntry.CompareTo.
                uiList.Sort();
                dataGridPrincipals.SetDataSource(uiList);
                dataGridPrincipals.NoItemsText = Accounts_base.Exchange_NoDelegatedAccounts;
                loadCompleted = true;
                buttonOk.Enabled = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!UIUtils.DesignMode)
            {
                // Skipped in the designer; at run time all five buttons get the same width.
                BorderlessForm.EqualizeButtonWidths(
                    buttonOk,
                    buttonCancel,
                    buttonAdd,
                    buttonRemove,
                    buttonChange);
            }
        }

        /// <summary>
        /// Marshals to the UI thread through SafeInvoke. On success with data, it adds one row per
        /// delegate response, sorts, binds and enables every button. On a fault, the error is shown
        /// in the empty-grid text and every button stays disabled. Cancellation or null data leaves
        /// the loading text in place.
        /// </summary>
        private void GetDelegatesAsyncCompleted(CompletionEventArgs e, DelegateInformation delegateInformation)
        {
            this.SafeInvoke(delegate
            {
                if (e.CompletionStatus == CompletionStatus.RanToCompletion && delegateInformation != null)
                {
                    foreach (DelegateUserResponse userResponse in delegateInformation.DelegateUserResponses)
                    {
                        uiList.Add(new PrincipalModelViewEntry() { DelegateUser = userResponse.DelegateUser });
                    }
                    uiList.Sort();
                    dataGridPrincipals.SetDataSource(uiList);
                    dataGridPrincipals.NoItemsText = CalDav_base.DelegationNoUsers;
                    loadCompleted = true;
                    buttonOk.Enabled = true;
                    buttonAdd.Enabled = true;
                    buttonRemove.Enabled = true;
                    buttonChange.Enabled = true;
                }
                else if (e.CompletionStatus == CompletionStatus.Faulted)
                {
                    // Falls back to the generic unknown-error text when the fault carries no
                    // exception.
                    dataGridPrincipals.NoItemsText = string.Format(CalDav_base.DelegationListError, e.Exception?.Message ?? RenriVel.Resources.UI.Forms.UnknownError);
                }
            });
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (!loadCompleted)
            {
                return;
            }
            if (mine)
            {
                // Rows that are changed but not added go out as updates. Added rows go only in the
                // added list, even if edited later, so a delegate never appears in both lists.
                List<DelegateUser> updatedDelegateUsers = uiList.Where((ae) => ae.Changed && !ae.Added && ae.DelegateUser != null).Select((ae) => ae.DelegateUser).ToList();
                List<DelegateUser> addedDelegateUsers = uiList.Where((ae) => ae.Added && ae.DelegateUser != null).Select((ae) => ae.DelegateUser).ToList();
                // buttonAdd put the unique id into DisplayName only so the row had a name to show;
                // it is cleared before the user is sent.
                addedDelegateUsers.ForEach((u) => u.UserId.DisplayName = null);
                var folder = account.GetHomeSet(FolderType.None).First();
                ExchangeFolderSynchronizer synchronizer = (ExchangeFolderSynchronizer)account.GetFolderSynchronizer(folder);
                // Uses CancellationToken.None rather than the form's token, which FormClosed
                // cancels when the dialog closes after OK.
                synchronizer.UpdateDelegatesAsync(CancellationToken.None, removedDelegates,
                                                  updatedDelegateUsers, addedDelegateUsers);
            }
            else
            {
                // success is combined with &=, so one failed share call makes the result false
                // while the remaining calls still run. For example, a removal returning true and
                // an addition returning false gives false.
                Program.LongOperationService.AwaitTaskAsLongOperation(CalDav_base.DelegationLoading, async (ct) =>
                {
                    bool success = true;
                    foreach (ExchangeAccount item in removedAccounts)
                    {
                        // The configuration is removed even when MailboxId is null; the share call
                        // runs only when a mailbox id exists.
                        account.ExchangeConfiguration.AccountConfigurations.Remove(item.ExchangeConfiguration);
                        if (item.ExchangeConfiguration.MailboxId != null)
                        {
                            success &= await account.RemoveDelegationShareAsync(item.ExchangeConfiguration.MailboxId, ct);
                        }
                    }
                    foreach (PrincipalModelViewEntry entry in uiList.Where((ae) => ae.Added))
                    {
                        if (entry.AccountConfiguration != null)
                        {
                            // Binds the new configuration to this account's ConfigurationUID
                            // before it joins the account's list.
                            entry.AccountConfiguration.BindingConfigurationUID = account.Configuration.ConfigurationUID;
                            account.ExchangeConfiguration.AccountConfigurations.Add(entry.AccountConfiguration);
                            if (entry.AccountConfiguration.MailboxId != null)
                            {
                                success &= await account.AddDelegationShareAsync(entry.AccountConfiguration.MailboxId, ct);
                            }
                        }
                    }
                    return success;
                });
            }
        }

        private void FormDelegation_FormClosed(object sender, FormClosedEventArgs e)
        {
            cancellationTokenSource.Cancel();
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // The principal picker is opened on the account's first home-set folder.
            using (FormSelectPrincipal principalForm = new FormSelectPrincipal(account.GetHomeSet(FolderType.None).First()))
            {
                if (principalForm.ShowDialog() == DialogResult.OK)
                {
                    foreach (PrincipalReference p in principalForm.SelectedPrincipals)
                    {
                        if (p.ReferencedPrincipal == null)
                        {
                            // return ends the whole loop, so later selections are skipped while
                            // rows already added stay.
                            return;
                        }

                        string mailboxId = p.ReferencedPrincipal.UniqueId;
                        if (!mine)
                        {
                            // The new sub-account uses the binding account's credentials and the
                            // same server as this account.
                            var delegationconfiguration = new ExchangeAccountConfiguration(p.DisplayName, CredentialsConfiguration.None, true, account.ExchangeConfiguration.Server, 0, true)
                            {
                                AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount,
                                MailboxId = mailboxId
                            };
                            // Skips a principal when a row with the same server and mailbox id
                            // already exists; rows without a configuration are not compared.
                            if (!uiList.Any(p => p.AccountConfiguration != null && p.AccountConfiguration.Server == delegationconfiguration.Server && p.AccountConfiguration.MailboxId == delegationconfiguration.MailboxId))
                            {
                                uiList.Add(new PrincipalModelViewEntry() { AccountConfiguration = delegationconfiguration, Added = true });
                            }
                        }
                        else
                        {
                            var delegateUser = new DelegateUser(p.ReferencedPrincipal.UniqueId);
                            // Shows the unique id as the row's name until OK clears it.
                            delegateUser.UserId.DisplayName = mailboxId;
                            using (FormDelegatePermissions delegationForm = new FormDelegatePermissions(delegateUser))
                            {
                                // The delegate is added only if its permission dialog is accepted.
                                if (delegationForm.ShowDialog() == DialogResult.OK)
                                {
                                    uiList.Add(new PrincipalModelViewEntry() { DelegateUser = delegateUser, Added = true });
                                }
                            }
                        }
                    }
                }
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (dataGridPrincipals.SelectedItemsCount > 0)
            {
                // The selection is copied first, so removing rows from uiList does not change the
                // sequence being looped over.
                var selectedItems = dataGridPrincipals.SelectedItems.ToList();
                foreach (PrincipalModelViewEntry item in selectedItems)
                {
                    // Rows from an existing sub-account are recorded for removal on OK. Added rows
                    // have no Account and simply disappear from the list.
                    if (item.Account != null)
                    {
                        removedAccounts.Add(item.Account);
                    }
                    else if (!item.Added && item.DelegateUser != null)
                    {
                        removedDelegates.Add(item.DelegateUser.UserId);
                    }
                    uiList.Remove(item);
                }
            }
        }

        private void buttonChange_Click(object sender, EventArgs e)
        {
            if (dataGridPrincipals.SelectedItemsCount > 0)
            {
                // Only the first selected row is edited.
                var selectedItem = (PrincipalModelViewEntry)dataGridPrincipals.SelectedItems.ToList().ElementAt(0);
                if (selectedItem.DelegateUser != null)
                {
                    // The dialog works on the row's DelegateUser itself; Changed then marks the
                    // row so OK sends it as an update.
                    using (FormDelegatePermissions delegationForm = new FormDelegatePermissions(selectedItem.DelegateUser))
                    {
                        if (delegationForm.ShowDialog() == DialogResult.OK)
                        {
                            selectedItem.Changed = true;
                        }
                    }
                }
            }
        }

        private void dataGridPrincipals_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            if (mine)
            {
                // A double-click acts as Change, but only in mine mode.
                buttonChange_Click(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container before the base form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid spans all five columns of row 0, and the buttons fill row 1. OK and Cancel
        /// carry a DialogResult, so clicking either closes the modal form. The Load and FormClosed
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDelegation));
            buttonOk = new ControlButton();
            buttonCancel = new ControlButton();
            dataGridPrincipals = new ControlDataGrid();
            buttonAdd = new ControlButton();
            buttonRemove = new ControlButton();
            buttonChange = new ControlButton();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += buttonOk_Click;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            // 
            // dataGridPrincipals
            // 
            resources.ApplyResources(dataGridPrincipals, "dataGridPrincipals");
            dataGridPrincipals.AutomaticallyResizeColumnsToFit = true;
            dataGridPrincipals.BorderStyle = BorderStyle.FixedSingle;
            tableLayoutPanel1.SetColumnSpan(dataGridPrincipals, 5);
            dataGridPrincipals.Name = "dataGridPrincipals";
            dataGridPrincipals.CellDoubleClicked += dataGridPrincipals_CellDoubleClicked;
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Click += buttonAdd_Click;
            // 
            // buttonRemove
            // 
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Click += buttonRemove_Click;
            // 
            // buttonChange
            // 
            resources.ApplyResources(buttonChange, "buttonChange");
            buttonChange.Name = "buttonChange";
            buttonChange.Click += buttonChange_Click;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(dataGridPrincipals, 0, 0);
            tableLayoutPanel1.Controls.Add(buttonAdd, 0, 1);
            tableLayoutPanel1.Controls.Add(buttonRemove, 1, 1);
            tableLayoutPanel1.Controls.Add(buttonChange, 2, 1);
            tableLayoutPanel1.Controls.Add(buttonOk, 3, 1);
            tableLayoutPanel1.Controls.Add(buttonCancel, 4, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // FormDelegation
            // 
            AcceptButton = buttonOk;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(tableLayoutPanel1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormDelegation";
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosed += FormDelegation_FormClosed;
            Load += FormDelegation_Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// One grid row. It is sorted with a culture-sensitive comparison of DisplayName, and
        /// comparing it against anything that is not an entry throws ArgumentException.
        /// </summary>
        private class PrincipalModelViewEntry : IComparable
        {
            public ExchangeAccountConfiguration AccountConfiguration { get; set; }

            public ExchangeAccount Account { get; set; }

            public DelegateUser DelegateUser { get; set; }

            /// <summary>
            /// True for rows created in this session; these are never sent as removals or updates.
            /// </summary>
            public bool Added { get; set; }

            /// <summary>
            /// Set when the row's permissions were edited through Change.
            /// </summary>
            public bool Changed { get; set; }

            public string DisplayName
            {
                get
                {
                    // Uses AccountName when a configuration is present, otherwise the delegate's
                    // display name, and an empty string when neither exists.
                    return (AccountConfiguration != null ? AccountConfiguration.AccountName : DelegateUser?.UserId.DisplayName) ?? String.Empty;
                }
            }

            public int CompareTo(object obj)
            {
                PrincipalModelViewEntry other = obj as PrincipalModelViewEntry ?? throw new ArgumentException();

                return DisplayName.CompareTo(other.DisplayName);
            }
        }
    }
}
