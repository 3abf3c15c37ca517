/*
 * A dialog that lists the mails in a folder that can be recovered and lets the user move the
 * selected ones into a chosen mail folder or delete them permanently. Loading the list, recovering
 * and deleting each run on a background task. Before starting, each one disables the toolbar and
 * replaces the shared cancellation source. Each then hands its fresh list to ReloadMails, which
 * switches back to the UI thread to rebind the grid and turn the controls back on. The selection
 * handler decides whether move and delete are available, and closing the form cancels any pending
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using Task = System.Threading.Tasks.Task;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public class formRecoverEmails : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Builds three read-only columns bound to the From, Subject and Received properties of
        /// RecoveredMail and swaps them into the grid inside one BeginUpdate/EndUpdate pair.
        /// </summary>
        public formRecoverEmails(Folder folder)
        {
            InitializeComponent();
            this.folder = folder;
            stripButton_ActionButton.ImageList = MultiResImageResources.Dismiss;
            stripButton_MoveToFolder.ImageList = MultiResImageResources.Folder;
            stripButton_Delete.ImageList = MultiResImageResources.DeletePermanently;
            stripButton_SelectAll.ImageList = MultiResImageResources.MultiSelect;
            senderColumn = new DataGridColumn(string.Empty, 200) { PreferredWidth = 170, Binding = nameof(RecoveredMail.From), Text = Resources.UI_base.From, AllowSelection = false };
            subjectColumn = new DataGridColumn(string.Empty, 100) { PreferredWidth = 100, Binding = nameof(RecoveredMail.Subject), Text = Resources.UI_base.Subject, AllowSelection = false };
            dateColumn = new DataGridColumn(string.Empty, 100) { PreferredWidth = 100, Binding = nameof(RecoveredMail.Received), Text = Resources.UI_base.Received, AllowSelection = false }; 
            // When the complete-date setting is on, the standard "g" pattern (short date plus
            // short time) is used. Otherwise the grid's own "[smart2]" format applies.
            if (Program.Settings.ShowCompleteDate)
            {
                dateColumn.DateTimeFormat = "g";
            }
            else
            {
                dateColumn.DateTimeFormat = "[smart2]";
            }
            dataGridMails.BeginUpdate();
            dataGridMails.Columns.Clear();
            dataGridMails.Columns.Add(senderColumn);
            dataGridMails.Columns.Add(subjectColumn);
            dataGridMails.Columns.Add(dateColumn);
            dataGridMails.EndUpdate();

            if (!UIUtils.DesignMode)
            {
                Icon = BrandingUtils.ApplicationIcon;
            }

            dataGridMails.EnterSelectMode();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Fetching starts only after base.OnLoad, so the grid and waiting overlay are already
            // set up.
            RefreshMails();
        }

        protected override void setTheme(IColorTheme theme)
        {
            base.setTheme(theme);
            // Makes the waiting overlay blend with the grid it covers.
            controlWaiting.BackColor = dataGridMails.BackColor;
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.IsSelectAll())
            {
                dataGridMails.SelectAll();
                return true;
            }
            // Delete is reported as handled and does nothing, so the key never reaches the grid or
            // the rest of the form.
            if (keyData.Compat() == Keys.Delete)
            {
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Move and delete stay disabled here. Only the selection handler turns them back on.
        /// Select-all is enabled only when the grid has rows.
        /// </summary>
        private void EnableControlsAfterServerCall()
        {
            stripButton_ActionButton.Enabled = true;
            stripButton_SelectAll.Enabled = dataGridMails.ItemsCount > 0;
            controlWaiting.Visible = false;
        }

        /// <summary>
        /// With offline set, the buttons are disabled without showing the waiting overlay. Every
        /// call in this form uses the default.
        /// </summary>
        private void DisableControlsBeforeServerCall(bool offline = false)
        {
            stripButton_ActionButton.Enabled = stripButton_MoveToFolder.Enabled = stripButton_Delete.Enabled = stripButton_SelectAll.Enabled = false;
            if (!offline)
            {
                controlWaiting.Visible = true;
            }
        }

        private void RefreshMails()
        {
            DisableControlsBeforeServerCall();

            // Cancels any call still running before a new source replaces it, so an earlier fetch
            // stops competing with this one.
            cancellationTokenSource?.CancelSafelyAndDispose();
            cancellationTokenSource = new CancellationTokenSource();

            Task.Run(async () =>
            {
                // ConfigureAwait(false) means ReloadMails may run on a pool thread, which is why
                // it marshals its work through SafeBeginInvoke.
                var mails = await folder.GetItemsForRecovery(cancellationTokenSource.Token).ConfigureAwait(false);
                ReloadMails(mails);
            });
        }

        private void ReloadMails(List<RecoveredMail> mails)
        {
            this.SafeBeginInvoke(() =>
            {
                // A null result closes the dialog. This check comes before the disposed check.
                if (mails == null)
                {
                    Close();
                    return;
                }

                if (IsDisposed) return;

                dataGridMails.BeginUpdate();
                // The list is wrapped in a BindableList for the grid. The first row is then
                // selected and scrolled into view.
                dataGridMails.SetDataSource(new BindableList<RecoveredMail>(mails));
                dataGridMails.SelectFirst();
                dataGridMails.EnsureVisible();
                dataGridMails.EndUpdate();

                EnableControlsAfterServerCall();
            });
        }

        #region Events
        private void stripButtonActionButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void stripButtonMoveToFolder_Click(object sender, EventArgs e)
        {

            // The picker offers only default-type mail folders, hides archives and keeps only
            // accounts whose binding mail account matches the one for this folder's account.
            using var frm = new formSelectFolder(new formSelectFolder.FormSelectFolderOptions() { FolderType = FolderType.Mail, DefaultTypeOnly = true, ShowArchive = false, AccountPredicate = (a) => AccountUtils.GetBindingAccount<MailAccount>(a) == AccountUtils.GetBindingAccount<MailAccount>(folder.Account) });
            // Shows the picker again until the user cancels, which ends the action, or picks a
            // folder that is non-null, not virtual and belongs to exactly this folder's account.
            // Each rejected pick shows an error first.
            while (true)
            {
                var dr = frm.ShowDialog(this);
                if (dr != DialogResult.OK) return;
                
                if (frm.SelectedFolder != null && !frm.SelectedFolder.Flags.HasFlag(FolderFlags.Virtual) && frm.SelectedFolder.Account == folder.Account)
                {
                    break;
                }
                
                MessageBox.Show(this, Resources.UI.Forms.formRecoverEmailsSelectFolder, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DisableControlsBeforeServerCall();

            cancellationTokenSource?.CancelSafelyAndDispose();
            cancellationTokenSource = new CancellationTokenSource();

            // The steps run in order: recover the selected rows into the chosen folder, fetch the
            // remaining list, report the destination by its display name, then rebind the grid.
            Task.Run(async () =>
             {
                 await folder.RecoverItems(dataGridMails.SelectedItems.OfType<RecoveredMail>().ToList(), frm.SelectedFolder, cancellationTokenSource.Token);
                 var mails = await folder.GetItemsForRecovery(cancellationTokenSource.Token).ConfigureAwait(false);
                 MessageBox.Show(this, string.Format(Protocols.RalroVan.Resources.Base.RecoverEmailsMoveToFolderDescription, frm.SelectedFolder.DisplayName), Protocols.RalroVan.Resources.Base.RecoverEmails, MessageBoxButtons.OK, MessageBoxIcon.Information);
                 ReloadMails(mails);
             });
        }

        private void stripButtonDelete_Click(object sender, EventArgs e)
        {
            // Any answer but Yes returns before the controls are touched.
            if (MessageBox.Show(this, Protocols.RalroVan.Resources.Base.RecoverEmailsDeleteDescription, Protocols.RalroVan.Resources.Base.RecoverEmails, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            DisableControlsBeforeServerCall();

            cancellationTokenSource?.CancelSafelyAndDispose();
            cancellationTokenSource = new CancellationTokenSource();

            // Deletes the selected rows, then fetches and rebinds the remaining list with the same
            // token.
            Task.Run(async () =>
            {
                await folder.DeleteRecoveryItems(dataGridMails.SelectedItems.OfType<RecoveredMail>().ToList(), cancellationTokenSource.Token);
                var mails = await folder.GetItemsForRecovery(cancellationTokenSource.Token).ConfigureAwait(false);
                ReloadMails(mails);
            });
        }

        private void stripButtonSelectAll_Click(object sender, EventArgs e)
        {
            // Acts as a toggle: any selection is cleared, otherwise every row is selected. The
            // button caption is kept in step by the selection handler.
            if (dataGridMails.SelectedIndices.Any())
            {
                dataGridMails.SelectedIndices = Array.Empty<int>();
            }
            else
            {
                dataGridMails.SelectAll();
            }
        }

        /// <summary>
        /// Move and delete are allowed only for a RalroVan account that is not read-only and only
        /// while at least one row is selected. The toggle button's caption follows the same check.
        /// </summary>
        private void dataGridMails_SelectedIndicesChanged(object sender, EventArgs e)
        {
            bool isMailAccount;
            if (folder.Account is RalroVanAccount ralroVanAccount)
            {
                isMailAccount = !ralroVanAccount.IsReadOnly;
            }
            else
            {
                isMailAccount = false;
            }
            bool hasSelectedItems = dataGridMails.SelectedIndices.Any();
            stripButton_MoveToFolder.Enabled = stripButton_Delete.Enabled = isMailAccount && hasSelectedItems;
            stripButton_SelectAll.Text = hasSelectedItems ? RenriVel.Common.UI.Resources.Controls_base.DeselectAll : RenriVel.Common.UI.Resources.Controls_base.SelectAll;
        }

        private void dataGridMails_BeforeColumnReordering(object? sender, DataGridCellColumnCancelEventArgs e)
        {
            // Cancelling every reorder keeps the sender, subject and date columns in their fixed
            // order.
            e.Cancel = true;
        }
        #endregion

        protected override void OnClosing(CancelEventArgs e)
        {
            // Cancels pending server work as soon as closing starts. OnClosed repeats the same
            // call.
            cancellationTokenSource?.CancelSafelyAndDispose();
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            cancellationTokenSource?.CancelSafelyAndDispose();
            base.OnClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formRecoverEmails));
            stripButton_MoveToFolder = new ControlMainToolStripButton();
            stripButton_Delete = new ControlMainToolStripButton();
            stripButton_SelectAll = new ControlMainToolStripButton();
            realPosition = new RenriVel.RestoreState.RealPosition(components);
            dataGridMails = new ControlDataGrid();
            controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            toolStrip_Center.SuspendLayout();
            panel_Content.SuspendLayout();
            toolStrip_Left.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)realPosition).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
            stripButton_ActionButton.Click += stripButtonActionButton_Click;
            // 
            // toolStrip_Center
            // 
            toolStrip_Center.Controls.Add(stripButton_MoveToFolder);
            toolStrip_Center.Controls.Add(stripButton_Delete);
            toolStrip_Center.Controls.Add(stripButton_SelectAll);
            toolStrip_Center.Items.Add(stripButton_MoveToFolder);
            toolStrip_Center.Items.Add(stripButton_Delete);
            toolStrip_Center.Items.Add(stripButton_SelectAll);
            toolStrip_Center.ItemsWithoutTextPadding = new Padding(5);
            resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            panel_Content.Controls.Add(controlWaiting);
            panel_Content.Controls.Add(dataGridMails);
            resources.ApplyResources(panel_Content, "panel_Content");
            // 
            // toolStrip_Left
            // 
            resources.ApplyResources(toolStrip_Left, "toolStrip_Left");
            toolStrip_Left.Controls.SetChildIndex(stripButton_ActionButton, 0);
            // 
            // stripButton_MoveToFolder
            // 
            resources.ApplyResources(stripButton_MoveToFolder, "stripButton_MoveToFolder");
            stripButton_MoveToFolder.Name = "stripButton_MoveToFolder";
            stripButton_MoveToFolder.Click += stripButtonMoveToFolder_Click;
            // 
            // stripButton_Delete
            // 
            resources.ApplyResources(stripButton_Delete, "stripButton_Delete");
            stripButton_Delete.Name = "stripButton_Delete";
            stripButton_Delete.Click += stripButtonDelete_Click;
            // 
            // stripButton_SelectAll
            // 
            resources.ApplyResources(stripButton_SelectAll, "stripButton_SelectAll");
            stripButton_SelectAll.Name = "stripButton_SelectAll";
            stripButton_SelectAll.Click += stripButtonSelectAll_Click;
            // 
            // realPosition
            // 
            realPosition.Parent = this;
            realPosition.SettingsPath = "formRecoverEmails";
            // 
            // dataGridMails
            // 
            dataGridMails.AllowDrop = true;
            dataGridMails.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(dataGridMails, "dataGridMails");
            dataGridMails.BorderStyle = BorderStyle.FixedSingle;
            dataGridMails.EditableMode = ControlDataGrid.EditableModeType.All;
            dataGridMails.FullRowSelect = true;
            dataGridMails.Name = "dataGridMails";
            dataGridMails.SelectedIndicesChanged += dataGridMails_SelectedIndicesChanged;
            dataGridMails.BeforeColumnReordering += dataGridMails_BeforeColumnReordering;
            // 
            // controlWaiting
            // 
            resources.ApplyResources(controlWaiting, "controlWaiting");
            controlWaiting.Name = "controlWaiting";
            controlWaiting.ShowInAutomationContentView = false;
            controlWaiting.TabStop = false;
            // 
            // formRecoverEmails
            // 
            resources.ApplyResources(this, "$this");
            DrawHorizontalLine = false;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "formRecoverEmails";
            realPosition.SetRestoreLocation(this, true);
            ShowIcon = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Controls.SetChildIndex(panel_Content, 0);
            toolStrip_Center.ResumeLayout(false);
            toolStrip_Center.PerformLayout();
            panel_Content.ResumeLayout(false);
            panel_Content.PerformLayout();
            toolStrip_Left.ResumeLayout(false);
            toolStrip_Left.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)realPosition).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// One source is shared by every background call. It is replaced before each new call and
        /// cancelled when the form closes.
        /// </summary>
        private System.Threading.CancellationTokenSource cancellationTokenSource;
        private readonly DataGridColumn senderColumn;
        private readonly DataGridColumn dateColumn;
        private readonly DataGridColumn subjectColumn;
        /// <summary>
        /// This folder supplies the recoverable items and the recover and delete calls. Its Account
        /// decides which destinations the picker offers and whether move and delete can be enabled.
        /// </summary>
        private Folder folder;
        private System.ComponentModel.IContainer components;
        #region UI
        private ControlMainToolStripButton stripButton_MoveToFolder;
        private ControlMainToolStripButton stripButton_Delete;
        private ControlMainToolStripButton stripButton_SelectAll;
        private RenriVel.RestoreState.RealPosition realPosition;
        private ControlDataGrid dataGridMails;
        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
        #endregion
    }

}
