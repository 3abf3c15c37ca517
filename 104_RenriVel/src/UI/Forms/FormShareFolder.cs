/*
 * Provides a dialog that grants a chosen principal a chosen set of privileges on a storage folder.
 * The constructor starts two asynchronous loads. The ACL fetch fills the privilege combo box, and
 * an empty-text principal search fills the grid. Each callback posts its work to the captured
 * synchronization context and stops if the form is disposed or its own token is cancelled. The OK
 * button becomes enabled only when a principal is focused and the combo box has items. OK then
 * calls Share, and closing the form cancels all three token sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Form for sharing storage folders.
    /// </summary>
    public class FormShareFolder : BorderlessBaseForm
    {
        /// <summary>
        /// Pairs a display name with the privilege set it grants; ToString returns the name, so the
        /// combo box shows that text for each item.
        /// </summary>
        class UIPrivilegeSet
        {
            readonly string name;
            readonly PrivilegeSet privilegeSet;

            public UIPrivilegeSet(string name, PrivilegeSet privilegeSet)
            {
                this.name = name;
                this.privilegeSet = privilegeSet;
            }

            public string Name
            {
                get {
                    return name;
                }
            }

            public PrivilegeSet PrivilegeSet
            {
                get {
                    return privilegeSet;
                }
            }

            public override string ToString()
            {
                return name;
            }
        }

        readonly RenriVel.Storage.Application.Folder folder;
        /// <summary>
        /// Captured when the form is constructed, so the posted callbacks update controls on the
        /// thread that created the form.
        /// </summary>
        private readonly System.Threading.SynchronizationContext context = System.Threading.SynchronizationContext.Current;
        /// <summary>
        /// Replaced on every Search, and the previous one is cancelled first, so results from an
        /// outdated query are dropped.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Created once in the constructor and cancelled in FormClosing; the posted ACL callback
        /// checks it before touching the combo box.
        /// </summary>
        private readonly System.Threading.CancellationTokenSource aclCancellationTokenSource;
        private readonly System.Threading.CancellationTokenSource shareCancellationTokenSource;

        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textSearch;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid datagridPrincipals;
        private RenriVel.Common.UI.Controls.ControlButton buttonSearch;
        private RenriVel.Common.UI.Controls.ControlButton buttonOk;
        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.LabelEx labelSearch;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid comboBoxPrivilegeSet;
        private RenriVel.Common.UI.Controls.LabelEx label1;

        /// <summary>
        /// Used through this() by the public constructor so the controls exist before columns and
        /// handlers are configured.
        /// </summary>
        FormShareFolder()
        {
            InitializeComponent();
        }

        public FormShareFolder(RenriVel.Storage.Application.Folder folder) : this()
        {
            this.Text = string.Format(RenriVel.Resources.UI.Forms.ShareTitle, folder.DisplayName);

            this.folder = folder;

            var principalColumn = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(
                "principal",
                RenriVel.Resources.UI.Forms.GroupOrUserNames,
                100);

            // The grid shows each PrincipalReference by its DisplayName.
            principalColumn.SetBinding<PrincipalReference>(item => item.DisplayName);

            datagridPrincipals.Columns.Add(principalColumn);

            shareCancellationTokenSource = new CancellationTokenSource();

            aclCancellationTokenSource = new CancellationTokenSource();
            
            // Stays disabled until aclCompleted has filled in the choices.
            comboBoxPrivilegeSet.Enabled = false;

            folder.GetAclAsync(aclCancellationTokenSource.Token, this.aclCompleted);

            // Loads an initial unfiltered list without auto-selecting, running alongside the ACL
            // request.
            Search("", false);
        }

        private void Search(string text, bool autoSelect)
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            // The local copy lets the callback check its own token even if a later Search has
            // already replaced the field.
            var newCancellationTokenSource = this.cancellationTokenSource = new CancellationTokenSource();

            folder.GetPrincipalsAsync(text, cancellationTokenSource.Token, (eventArgs, principals) =>
            {
                if (eventArgs.CompletionStatus == CompletionStatus.RanToCompletion)
                {
                    context.Post(a =>
                    {
                        if (this.IsDisposed)
                        {
                            return;
                        }

                        if (newCancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }

                        // A null principals result becomes an empty list, so the grid is cleared
                        // rather than left stale.
                        var bindablePrincipals = principals != null ? new Collections.BindableList<PrincipalReference>(principals) : new Collections.BindableList<PrincipalReference>();

                        // Replacing the data source leaves no focused principal, so OK is disabled
                        // and Enter runs Search until FocusedIndexChanged reports a focused item.
                        buttonOk.Enabled = false;
                        AcceptButton = buttonSearch;

                        datagridPrincipals.SetDataSource(bindablePrincipals);

                        // A search typed by the user that returns exactly one principal focuses it
                        // automatically; the initial load passes false and never does.
                        if (bindablePrincipals.Count == 1 && autoSelect)
                        {
                            datagridPrincipals.SelectFirst();
                        }
                    }, null);
                }
            });
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            Search(textSearch.Text, true);
        }

        /// <summary>
        /// Switches the Enter-key target between OK and Search; OK also requires combo items, which
        /// exist only after the ACL has loaded.
        /// </summary>
        private void datagridPrincipals_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            if (datagridPrincipals.FocusedItem != null)
            {
                buttonOk.Enabled = comboBoxPrivilegeSet.Items.Count > 0;
                AcceptButton = buttonOk;
            }
            else
            {
                buttonOk.Enabled = false;
                AcceptButton = buttonSearch;
            }
        }

        /// <summary>
        /// Builds the privilege choices from the server's privilege map, ignoring any result that
        /// did not run to completion.
        /// </summary>
        private void aclCompleted(CompletionEventArgs e, PrivilegeMap map, Restrictions restrictions, AccessControlList acl)
        {
            if (e.CompletionStatus != CompletionStatus.RanToCompletion)
                return;

            context.Post(a =>
            {
                if (this.IsDisposed)
                {
                    return;
                }

                if (aclCancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                comboBoxPrivilegeSet.Items.Clear();

                // For MSGraphAccount, each abstract non-DAV privilege becomes its own one-element
                // set; other accounts use only aggregated abstract non-DAV privileges with their
                // AggregatedPrivileges.
                if (folder?.Account is Protocols.MSGraph.MSGraphAccount)
                {
                    foreach (var privilege in map.AllPrivileges.Where(p => p.IsAbstract))
                    {
                        if (privilege.NamespaceUri != "DAV:")
                        {
                            comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(privilege.GetDescription(System.Globalization.CultureInfo.CurrentUICulture), new PrivilegeSet(new[] { privilege })));
                        }
                    }
                }
                else
                {
                    foreach (var privilege in map.AllPrivileges.Where(p => p.IsAggregated && p.IsAbstract))
                    {
                        if (privilege.NamespaceUri != "DAV:")
                        {
                            comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(privilege.GetDescription(System.Globalization.CultureInfo.CurrentUICulture), privilege.AggregatedPrivileges));
                        }
                    }
                }

                Privilege readPrivilege;
                // Read and write entries are added after the server-specific ones, and only if the
                // map defines DAV:read; write is offered only when read exists.
                if (map.TryGetPrivilegeByName("DAV:", "read", out readPrivilege))
                {
                    var readPrivilegeSet = new PrivilegeSet(GetUIPrivileges(readPrivilege));

                    Privilege readAclPrivilege;
                    if (map.TryGetPrivilegeByName("DAV:", "read-acl", out readAclPrivilege))
                    {
                        // Removes the concrete ACL-reading privileges, so the read choice does not
                        // let the grantee read the ACL.
                        readPrivilegeSet.ExceptWith(new PrivilegeSet(GetUIPrivileges(readAclPrivilege)));
                    }

                    comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(readPrivilege.GetDescription(System.Globalization.CultureInfo.CurrentUICulture), readPrivilegeSet));

                    Privilege writePrivilege;
                    if (map.TryGetPrivilegeByName("DAV:", "write", out writePrivilege))
                    {
                        var writePrivilegeSet = new PrivilegeSet(GetUIPrivileges(writePrivilege));

                        // Write includes the read set. For example, if read expands to {A, B} and
                        // read-acl to {B}, the read entry is {A}; if write expands to {C, D} and
                        // write-acl to {D}, the write entry is {A, C}.
                        writePrivilegeSet.UnionWith(readPrivilegeSet);

                        Privilege writeAclPrivilege;
                        if (map.TryGetPrivilegeByName("DAV:", "write-acl", out writeAclPrivilege))
                        {
                            writePrivilegeSet.ExceptWith(new PrivilegeSet(GetUIPrivileges(writeAclPrivilege)));
                        }

                        comboBoxPrivilegeSet.Items.Add(new UIPrivilegeSet(writePrivilege.GetDescription(System.Globalization.CultureInfo.CurrentUICulture), writePrivilegeSet));
                    }
                }

                // Enabled even when no items were added; OK still stays disabled in that case.
                comboBoxPrivilegeSet.Enabled = true;

                if (comboBoxPrivilegeSet.Items.Count > 0)
                {
                    comboBoxPrivilegeSet.SelectedIndex = 0;

                    // Covers the case where the user focused a principal before the ACL finished
                    // loading.
                    if (datagridPrincipals.FocusedItem != null)
                    {
                        buttonOk.Enabled = true;
                    }
                }
            }, null);
        }

        /// <summary>
        /// Flattens a privilege into concrete ones: the privilege itself if it is not abstract,
        /// plus every non-abstract member of AllAggregatedPrivileges.
        /// </summary>
        IEnumerable<Privilege> GetUIPrivileges(Privilege privilege)
        {
            if (!privilege.IsAbstract)
                yield return privilege;

            if (privilege.IsAggregated)
            {
                foreach (var p in privilege.AllAggregatedPrivileges)
                {
                    if (!p.IsAbstract)
                        yield return p;
                }
            }
        }

        /// <summary>
        /// Double-clicking acts as OK only under the same conditions that enable the button.
        /// </summary>
        private void datagridPrincipals_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            if (buttonOk.Enabled)
                buttonOk_Click(sender, e);
        }

        PrincipalReference SelectedPrincipal
        {
            get {
                // Null when no grid row is focused.
                return (PrincipalReference)datagridPrincipals.FocusedItem;
            }
        }

        /// <summary>
        /// Cancelling lets the pending search and ACL callbacks see the request and skip updating
        /// the closed form.
        /// </summary>
        private void FormShareFolder_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }

            if (aclCancellationTokenSource != null)
            {
                aclCancellationTokenSource.Cancel();
            }

            if (shareCancellationTokenSource != null)
            {
                shareCancellationTokenSource.Cancel();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // Disabled first so a second Share cannot start while one is pending.
            buttonOk.Enabled = false;

            // Grants the focused principal the selected combo item's privilege set, using an
            // invitation subject formatted with the folder's display name.
            folder.Share(
                new AccessControlEntry(SelectedPrincipal, AccessControlType.Grant, ((UIPrivilegeSet)comboBoxPrivilegeSet.SelectedItem).PrivilegeSet, false, null),
                string.Format(RenriVel.Resources.UI.Sharing.DefaultInvitationSubject, folder.DisplayName),
                shareCancellationTokenSource.Token,
                ce =>
                {
                    this.context.Post(a =>
                    {
                        if (ce.CompletionStatus == CompletionStatus.RanToCompletion)
                        {
                            // Success closes the dialog. On an exception the message is shown and
                            // OK is re-enabled for a retry; other outcomes leave OK disabled.
                            this.Close();
                        }
                        else if (ce.Exception != null)
                        {
                            RenriVel.Common.UI.MessageBox.Show(
                                this,
                                ce.Exception.Message,
                                RenriVel.Resources.UI.Controls_base.Error,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);

                            this.buttonOk.Enabled = true;
                        }
                    }, null);
                });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out six rows: the search label, the search box and button, the multi-select grid,
        /// the privilege label and combo box, and OK and Cancel. Cancel closes through
        /// CancelButton, and AcceptButton starts on OK until Search or the focus handler switches
        /// it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShareFolder));
            this.textSearch = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.buttonSearch = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonOk = new RenriVel.Common.UI.Controls.ControlButton();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.datagridPrincipals = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.labelSearch = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.label1 = new RenriVel.Common.UI.Controls.LabelEx();
            this.comboBoxPrivilegeSet = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // textSearch
            // 
            resources.ApplyResources(this.textSearch, "textSearch");
            this.textSearch.Name = "textSearch";
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.buttonSearch.Name = "buttonSearch";
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            // 
            // datagridPrincipals
            // 
            resources.ApplyResources(this.datagridPrincipals, "datagridPrincipals");
            this.datagridPrincipals.AutomaticallyResizeColumnsToFit = true;
            this.datagridPrincipals.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel1.SetColumnSpan(this.datagridPrincipals, 2);
            this.datagridPrincipals.MultiSelect = true;
            this.datagridPrincipals.Name = "datagridPrincipals";
            this.datagridPrincipals.FocusedIndexChanged += new System.EventHandler<DataGridFocusedIndexChangedEventArgs>(this.datagridPrincipals_FocusedIndexChanged);
            this.datagridPrincipals.CellDoubleClicked += new System.EventHandler<DataGridCellClickedEventArgs>(this.datagridPrincipals_CellDoubleClicked);
            // 
            // labelSearch
            // 
            resources.ApplyResources(this.labelSearch, "labelSearch");
            this.tableLayoutPanel1.SetColumnSpan(this.labelSearch, 2);
            this.labelSearch.Name = "labelSearch";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelSearch, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textSearch, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonSearch, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.datagridPrincipals, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPrivilegeSet, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.buttonOk, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxPrivilegeSet
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxPrivilegeSet, 2);
            resources.ApplyResources(this.comboBoxPrivilegeSet, "comboBoxPrivilegeSet");
            this.comboBoxPrivilegeSet.Name = "comboBoxPrivilegeSet";
            // 
            // FormShareFolder
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.Name = "FormShareFolder";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormShareFolder_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
