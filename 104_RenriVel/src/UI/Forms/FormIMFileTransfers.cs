/*
 * Shows the user's IM file transfers as a list of panels, one per transfer, split into an incoming
 * tab and an outgoing tab. One static instance is created on demand and reused. When the form
 * first loads, it subscribes to the transfer manager's TransferAdded event and adds panels for the
 * transfers that already exist. A user close only hides the form, so the instance and its
 * subscription survive until the form is disposed. The context menu and the Clear Completed button
 * remove panels depending on their transfer's state. After any removal, a tab's empty-list label
 * is shown again once it is the only control left.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.IM;
using RenriVel.UI.Controls;
using RenriVel.Utils;
using ControlPanelSwitcher = RenriVel.Common.UI.Controls.ControlPanelSwitcher;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Form for displaying active file transfers.
	/// </summary>
	public class FormIMFileTransfers : BorderlessBaseForm
	{
		#region Variables Declaration

		/// <summary>
		/// Shared instance used by both ShowFileTransfersForm overloads; it is recreated when null
		/// or disposed.
		/// </summary>
		private static FormIMFileTransfers form;

		/// <summary>
		/// Assigned in the Load handler, so it stays null if the form is disposed before ever being
		/// shown.
		/// </summary>
		private IMFileTransferManager fileTransferManager;

		private System.ComponentModel.IContainer components = null;
		private ControlButton buttonHide;
		private ControlButton buttonClearCompleted;
		private OkSaveCancelFlowLayoutPanel flowLayoutPanel1;
		private LabelEx labelNoIncomingTransfers;
		private LabelEx labelNoOutgoingTransfers;
		private ContextMenuStripEx menuTransfer;
		private ToolStripMenuItem menuItem_Transfer_CancelTransfer;
		private ToolStripMenuItem menuItem_Transfer_OpenFolder;
		private ToolStripMenuItem menuItem_Transfer_Remove;
		private ControlPanelSwitcher.ControlPanelTabSwitcher tabSwitcher;
		private ControlPanelSwitcher.SwitchPanel tabIncoming;
		private ControlPanelSwitcher.SwitchPanel tabOutgoing;

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public FormIMFileTransfers()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Form" /> and its child controls and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (fileTransferManager != null)
				{
					fileTransferManager.TransferAdded -= FileTransferManager_TransferAdded;
				}

				// Clears the static reference only if it still points to this form, so a newer
				// instance stored there is not lost.
				if (ReferenceEquals(form, this))
				{
					form = null;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Shows form for file transfers form.
		/// </summary>
		/// <param name="owner">Form owner.</param>
		public static void ShowFileTransfersForm(IWin32Window owner)
		{
			if (form == null || form.IsDisposed)
			{
				form = new FormIMFileTransfers();
			}

			form.StartPosition = FormStartPosition.CenterParent;

			// An already visible form is only brought to the front.
			if (form.Visible)
			{
				form.Activate();
				return;
			}

			form.Show(owner);
		}

		/// <summary>
		/// Shows file transfers form and selects panel based on specified
		/// file transfer direction.
		/// </summary>
		/// <param name="owner">Form owner.</param>
		/// <param name="direction">File transfer direction.</param>
		public static void ShowFileTransfersForm(IWin32Window owner, FileTransferDirection direction)
		{
			// The first overload guarantees that form is non-null and shown before its tab is
			// chosen.
			ShowFileTransfersForm(owner);
			form.SetActiveTab(direction);
			// Scrolls the selected tab back to its top each time it is opened this way.
			form.tabSwitcher.CurrentPanel.AutoScrollPosition = new System.Drawing.Point(0, 0);
		}

		/// <summary>
		/// Sets active file transfer panel tab.
		/// </summary>
		/// <param name="direction">File transfer direction.</param>
		public void SetActiveTab(FileTransferDirection direction)
		{
			// Any direction other than Incoming selects the outgoing tab.
			if (direction == FileTransferDirection.Incoming)
			{
				tabSwitcher.ActivatePanel(tabIncoming);
			}
			else
			{
				tabSwitcher.ActivatePanel(tabOutgoing);
			}
		}

		private void buttonHide_Click(object sender, EventArgs e)
		{
			// Hides without disposing, so existing panels and the event subscription are kept.
			Hide();
		}

		private void loadTransfers()
		{
			foreach (IMFileTransfer fileTransfer in fileTransferManager.GetFileTransfers())
			{
				addFileTransfer(fileTransfer);
			}
		}

		private void FormIMFileTransfers_Load(object sender, EventArgs e)
		{
			// Load fires on the first Show only, and hiding does not dispose the form, so this
			// subscription is made once per instance.
			fileTransferManager = IMManager.Instance.FileTransferManager;
			fileTransferManager.TransferAdded += FileTransferManager_TransferAdded;

			loadTransfers();
		}

		private void FileTransferManager_TransferAdded(object sender, FileTransferEventArgs e)
		{
			addFileTransfer(e.FileTransfer);
		}

		private void addFileTransfer(IMFileTransfer transfer)
		{
			ControlIMFileTransferPanel panel = new ControlIMFileTransferPanel(transfer);
			panel.Dock = DockStyle.Top;
			// All panels share one context menu; its handlers find the clicked panel through
			// SourceControl.
			panel.ContextMenuStrip = menuTransfer;
			CommonUIUtils.ScaleNewlyCreatedControl(panel);

			// The panel goes to the tab matching its direction, and that tab's empty label is
			// hidden.
			if (transfer.Direction == FileTransferDirection.Incoming)
			{
				labelNoIncomingTransfers.Visible = false;
				tabIncoming.Controls.Add(panel);
			}
			else
			{
				labelNoOutgoingTransfers.Visible = false;
				tabOutgoing.Controls.Add(panel);
			}
			panel.PerformLayout();
		}

		private void FormIMFileTransfers_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only user closes are turned into a hide; other close reasons let the form close and
			// be disposed.
			if (CloseReason == CloseReason.UserClosing)
			{
				Hide();
				e.Cancel = true;
			}
		}

		private void menuItem_Transfer_CancelTransfer_Click(object sender, EventArgs e)
		{
			// SourceControl is the control the menu was opened on; if it is not a transfer panel,
			// nothing happens.
			ControlIMFileTransferPanel panel = menuTransfer.SourceControl as ControlIMFileTransferPanel;
			if (panel != null)
			{
				panel.FileTransfer.Stop();
			}
		}

		private void menuItem_Transfer_OpenFolder_Click(object sender, EventArgs e)
		{
			ControlIMFileTransferPanel panel = menuTransfer.SourceControl as ControlIMFileTransferPanel;
			if (panel != null)
			{
				// Opens the folder holding the transferred file with the file selected; this item
				// is shown only for incoming transfers.
				Utils.Utils.OpenFolderWithFileSelect(panel.FileTransfer.FileName);
			}
		}

		private void menuItem_Transfer_Remove_Click(object sender, EventArgs e)
		{
			ControlIMFileTransferPanel panel = menuTransfer.SourceControl as ControlIMFileTransferPanel;
			if (panel != null)
			{
				if (panel.FileTransfer.Direction == FileTransferDirection.Incoming)
				{
					tabIncoming.Controls.Remove(panel);
					// A count of 1 means only the empty label remains in the tab.
					labelNoIncomingTransfers.Visible = tabIncoming.Controls.Count == 1;
				}
				else
				{
					tabOutgoing.Controls.Remove(panel);
					labelNoOutgoingTransfers.Visible = tabOutgoing.Controls.Count == 1;
				}
				// Removing a control from its parent does not dispose it, so the panel is disposed
				// here.
				panel.Dispose();
			}
		}

		private void menuTransfer_Opening(object sender, CancelEventArgs e)
		{
			ControlIMFileTransferPanel panel = menuTransfer.SourceControl as ControlIMFileTransferPanel;
			if (panel != null)
			{
				// If the source is not a panel, the items keep the state set on the previous
				// opening.
				menuItem_Transfer_OpenFolder.Visible = panel.FileTransfer.Direction == FileTransferDirection.Incoming;
				menuItem_Transfer_CancelTransfer.Enabled = (panel.FileTransfer.State == IMFileTransfer.FileTransferState.Active);
				// Single removal allows only Canceled or Completed, while Clear Completed also
				// removes Failed and Declined.
				menuItem_Transfer_Remove.Enabled = (panel.FileTransfer.State == IMFileTransfer.FileTransferState.Canceled ||
				                                    panel.FileTransfer.State == IMFileTransfer.FileTransferState.Completed);
			}
		}

		private void buttonClearCompleted_Click(object sender, System.EventArgs e)
		{
			// Clearing affects only the tab currently shown.
			var list = tabSwitcher.CurrentPanel.Controls;
			CommonUIUtils.RemoveAndDisposeWhere(list, control =>
			{
				ControlIMFileTransferPanel panel = control as ControlIMFileTransferPanel;

				if (panel != null)
				{
					return (panel.FileTransfer.State == IMFileTransfer.FileTransferState.Canceled ||
					        panel.FileTransfer.State == IMFileTransfer.FileTransferState.Completed ||
					        panel.FileTransfer.State == IMFileTransfer.FileTransferState.Error ||
					        panel.FileTransfer.State == IMFileTransfer.FileTransferState.Declined);
				}
				// Non-panel controls, such as the empty label, are never removed.
				return false;
			});

			// Both labels are recomputed, although only the current tab changed.
			labelNoIncomingTransfers.Visible = tabIncoming.Controls.Count == 1;
			labelNoOutgoingTransfers.Visible = tabOutgoing.Controls.Count == 1;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The tab headers are hidden by a zero TabSize, so tabs change only through SetActiveTab.
		/// buttonHide is both AcceptButton and CancelButton, so Enter and Escape hide the form.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIMFileTransfers));
			this.buttonHide = new RenriVel.Common.UI.Controls.ControlButton();
			this.labelNoIncomingTransfers = new RenriVel.Common.UI.Controls.LabelEx();
			this.labelNoOutgoingTransfers = new RenriVel.Common.UI.Controls.LabelEx();
			this.buttonClearCompleted = new RenriVel.Common.UI.Controls.ControlButton();
			this.flowLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
			this.menuTransfer = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Transfer_CancelTransfer = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Transfer_OpenFolder = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Transfer_Remove = new System.Windows.Forms.ToolStripMenuItem();
			this.tabSwitcher = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelTabSwitcher();
			this.tabIncoming = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.tabOutgoing = new RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel();
			this.flowLayoutPanel1.SuspendLayout();
			this.menuTransfer.SuspendLayout();
			this.tabSwitcher.SuspendLayout();
			this.tabIncoming.SuspendLayout();
			this.tabOutgoing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonHide
			// 
			resources.ApplyResources(this.buttonHide, "buttonHide");
			this.buttonHide.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonHide.Name = "buttonHide";
			this.buttonHide.Click += new System.EventHandler(this.buttonHide_Click);
			// 
			// labelNoIncomingTransfers
			// 
			resources.ApplyResources(this.labelNoIncomingTransfers, "labelNoIncomingTransfers");
			this.labelNoIncomingTransfers.Name = "labelNoIncomingTransfers";
			// 
			// labelNoOutgoingTransfers
			// 
			resources.ApplyResources(this.labelNoOutgoingTransfers, "labelNoOutgoingTransfers");
			this.labelNoOutgoingTransfers.Name = "labelNoOutgoingTransfers";
			// 
			// buttonClearCompleted
			// 
			resources.ApplyResources(this.buttonClearCompleted, "buttonClearCompleted");
			this.buttonClearCompleted.Name = "buttonClearCompleted";
			this.buttonClearCompleted.Click += new System.EventHandler(this.buttonClearCompleted_Click);
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.buttonHide);
			this.flowLayoutPanel1.Controls.Add(this.buttonClearCompleted);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// menuTransfer
			// 
			this.menuTransfer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Transfer_CancelTransfer,
            this.menuItem_Transfer_OpenFolder,
            this.menuItem_Transfer_Remove});
			this.menuTransfer.Name = "menuTransfer";
			resources.ApplyResources(this.menuTransfer, "menuTransfer");
			this.menuTransfer.Opening += new System.ComponentModel.CancelEventHandler(this.menuTransfer_Opening);
			// 
			// menuItem_Transfer_CancelTransfer
			// 
			this.menuItem_Transfer_CancelTransfer.Name = "menuItem_Transfer_CancelTransfer";
			resources.ApplyResources(this.menuItem_Transfer_CancelTransfer, "menuItem_Transfer_CancelTransfer");
			this.menuItem_Transfer_CancelTransfer.Click += new System.EventHandler(this.menuItem_Transfer_CancelTransfer_Click);
			// 
			// menuItem_Transfer_OpenFolder
			// 
			this.menuItem_Transfer_OpenFolder.Name = "menuItem_Transfer_OpenFolder";
			resources.ApplyResources(this.menuItem_Transfer_OpenFolder, "menuItem_Transfer_OpenFolder");
			this.menuItem_Transfer_OpenFolder.Click += new System.EventHandler(this.menuItem_Transfer_OpenFolder_Click);
			// 
			// menuItem_Transfer_Remove
			// 
			this.menuItem_Transfer_Remove.Name = "menuItem_Transfer_Remove";
			resources.ApplyResources(this.menuItem_Transfer_Remove, "menuItem_Transfer_Remove");
			this.menuItem_Transfer_Remove.Click += new System.EventHandler(this.menuItem_Transfer_Remove_Click);
			// 
			// tabSwitcher
			// 
			this.tabSwitcher.Controls.Add(this.tabIncoming);
			this.tabSwitcher.Controls.Add(this.tabOutgoing);
			resources.ApplyResources(this.tabSwitcher, "tabSwitcher");
			this.tabSwitcher.Name = "tabSwitcher";
			this.tabSwitcher.TabDisplayStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.TabDisplayStyle.Image;
			this.tabSwitcher.TabSize = new System.Drawing.Size(0, 0); // hide tabs
			// 
			// tabIncoming
			// 
			this.tabIncoming.BackColor = System.Drawing.Color.White;
			this.tabIncoming.Controls.Add(this.labelNoIncomingTransfers);
			resources.ApplyResources(this.tabIncoming, "tabIncoming");
			this.tabIncoming.ForeColor = System.Drawing.Color.Black;
			this.tabIncoming.Name = "tabIncoming";
			// 
			// tabOutgoing
			// 
			this.tabOutgoing.Controls.Add(this.labelNoOutgoingTransfers);
			resources.ApplyResources(this.tabOutgoing, "tabOutgoing");
			this.tabOutgoing.Name = "tabOutgoing";
			// 
			// FormIMFileTransfers
			// 
			this.AcceptButton = this.buttonHide;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonHide;
			this.Controls.Add(this.tabSwitcher);
			this.Controls.Add(this.flowLayoutPanel1);
			this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormIMFileTransfers";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormIMFileTransfers_FormClosing);
			this.Load += new System.EventHandler(this.FormIMFileTransfers_Load);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.menuTransfer.ResumeLayout(false);
			this.tabSwitcher.ResumeLayout(false);
			this.tabIncoming.ResumeLayout(false);
			this.tabOutgoing.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
