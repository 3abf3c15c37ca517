/*
 * Lets the user view and edit the attachments of an IAttachmentsItem in a WinForms list without
 * touching the item until SaveAttachments runs. LoadAttachments fills the list from the item and
 * remembers it. Files from the open dialog or a shell drop, and attachment or mail-attachment data
 * objects dropped on the list, are then added as pending rows, while removals only take rows off
 * the list. Each row's Tag is an AttachmentInfo whose flag separates pending from loaded rows, and
 * SaveAttachments uses that flag to update the item's collection. AttachmentsChanged is raised
 * around adds and removals.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

using RenriVel.Mail;
using RenriVel.Attachments;
using RenriVel.UI.Attachments;
using RenriVel.UI.DataObjects;
using RenriVel.Schedule;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls
{
	public class ControlAttachments : UserControl
	{
		#region private class AttachmentInfo

		/// <summary>
		/// Row payload kept in ListViewItem.Tag; every row this control adds carries one, and the
		/// handlers cast Tag to it without checking.
		/// </summary>
		private class AttachmentInfo
		{
			public readonly IAttachment Attachment;
			/// <summary>
			/// True for rows added after loading (dialog, file drop or data-object drop), false for
			/// rows read in by LoadAttachments; SaveAttachments adds only the true ones to the
			/// item.
			/// </summary>
			public readonly bool AddedAttachment;

			public AttachmentInfo(IAttachment attachment, bool addedAttachment)
			{
				Attachment = attachment;
				AddedAttachment = addedAttachment;
			}
		}

		#endregion

		/// <summary>
		/// Built over both image lists; its Add*Icon calls return the image index given to each new
		/// row.
		/// </summary>
		private IconListManager iconListManager;
		/// <summary>
		/// Stays null until LoadAttachments runs; afterwards it is the parent given to new
		/// AttachmentComposer objects and the item passed to the open and save operations.
		/// </summary>
		private IAttachmentsItem attachmentsItem;
		private bool readOnly;
		/// <summary>
		/// True only while ItemDrag's DoDragDrop call is running, which lets DragDrop ignore rows
		/// dragged out of this same list.
		/// </summary>
		private bool dragging;
		#region AttachmentsChanged Event

		public event EventHandler<EventArgs> AttachmentsChanged;

		#endregion

		public ControlAttachments()
		{
			InitializeComponent();

			iconListManager = new IconListManager(imageListSmallIcons, imageListLargeIcons);
		}

		[System.ComponentModel.DefaultValue(false)]
		public bool ReadOnly
		{
			get { return readOnly; }
			// Only the Add and Remove buttons are toggled; drops, the Delete key and the context
			// menu do not read this flag.
			set
			{
				readOnly = value;

				buttonAdd.Enabled = !value;
				buttonRemove.Enabled = !value;
			}
		}

		#region Public Methods

		/// <summary>
		/// Adds a loaded (not pending) row for each of the item's attachments and appends them to
		/// any rows already in the list.
		/// </summary>
		public void LoadAttachments(IAttachmentsItem attachmentsItem)
		{
			this.attachmentsItem = attachmentsItem;

			foreach (IAttachment attachment in attachmentsItem.Attachments)
			{
				AddExistingAttachment(attachment);
			}

			RefreshAttachments();
		}

		#endregion

		#region Private Methods

		private void AddExistingAttachment(IAttachment attachment)
		{
			// Loaded rows show the bare filename with no size, unlike rows built by
			// AddAttachments.
			ListViewItem item = new ListViewItem(attachment.Filename, iconListManager.AddNonexistingFileIcon(attachment.Filename));
			item.Tag = new AttachmentInfo(attachment, false);

			listAttachments.Items.Add(item);
		}

		/// <summary>
		/// Builds a pending row for each path, expanding folders after asking the user, and skips
		/// paths that are already pending. It raises no event and does not resize the column;
		/// callers do that.
		/// </summary>
		private void AddAttachments(string[] filenames)
		{
			foreach (string filename in filenames)
			{
				FileAttributes attributes = File.GetAttributes(filename);

				if ((attributes & FileAttributes.Directory) == FileAttributes.Directory)
				{
					// The dialog defaults to No, so pressing Enter skips the folder.
					if (MessageBox.Show(this, String.Format(Resources.UI.Forms.YouAreTryingToAttachDirectory, filename), Resources.UI.Forms.AttachingADirectory, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
					{
						// Directory.GetFiles lists only files directly inside the folder, so
						// subfolders are not followed; each file still goes through the duplicate
						// check.
						AddAttachments(Directory.GetFiles(filename));
					}
				}
				else
				{
					// Set when a pending row's content stream is a FileStream opened on exactly
					// this path (ordinal string compare); loaded rows are not compared.
					bool insert = false;

					foreach (ListViewItem item in listAttachments.Items)
					{
						if (((AttachmentInfo)item.Tag).AddedAttachment && ((AttachmentInfo)item.Tag).Attachment.ContentStream is FileStream && ((FileStream)((AttachmentInfo)item.Tag).Attachment.ContentStream).Name == filename)
						{
							insert = true;
						}
					}

					if (!insert)
					{
						FileInfo fileInfo = new FileInfo(filename);
						// Size is truncated to whole kilobytes: a 5000-byte "a.txt" shows as
						// "a.txt (4KB)", and any file under 1024 bytes shows 0KB.
						string content = String.Format("{0} ({1}KB)", Path.GetFileName(filename), (long)(fileInfo.Length / 1024));

						ListViewItem item = new ListViewItem(content, iconListManager.AddFileIcon(filename));
						item.Tag = new AttachmentInfo(new AttachmentComposer(AttachmentType.Local, Path.GetFileName(filename), String.Empty, filename, attachmentsItem, RenriVel.Utils.Utils.MimeTypeFromFilename(filename)), true);

						listAttachments.Items.Add(item);
					}
				}
			}
		}

		private void RefreshAttachments()
		{
			// Widens the name column to fit its longest entry.
			columnHeaderName.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
		}

		#endregion

		// Saves changes to an attachment item.
		public void SaveAttachments(IAttachmentsItem attachmentsItem)
		{
			// Snapshot of the item's current attachments; each loaded row still listed is struck
			// from it, so what remains are attachments the user removed.
			List<IAttachment> oldAttachments = new List<IAttachment>(attachmentsItem.Attachments);

			foreach (ListViewItem item in listAttachments.Items)
			{
				AttachmentInfo attachmentInfo = item.Tag as AttachmentInfo;

				// Pending rows are appended to the item's collection. The rows are not marked as
				// saved here.
				if (attachmentInfo.AddedAttachment)
				{
					attachmentsItem.Attachments.Add(attachmentInfo.Attachment);
				}
				else
				{
					oldAttachments.Remove(attachmentInfo.Attachment);
				}
			}

			// Removes attachments whose rows were deleted from the list; this works on the
			// snapshot, so the collection is not changed while being enumerated.
			foreach (IAttachment oldAttachment in oldAttachments)
			{
				attachmentsItem.Attachments.Remove(oldAttachment);
			}
		}

		private void OnAttachmentsChanged()
		{
			// Raised with no arguments; handlers learn only that something changed, not what.
			if (AttachmentsChanged != null)
				AttachmentsChanged.Invoke(this, EventArgs.Empty);
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			string[] filenames = null;

			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.RestoreDirectory = true;
				dialog.CheckFileExists = true;
				dialog.CheckPathExists = true;
				dialog.Multiselect = true;

				// An InvalidOperationException from ShowDialog is reported in a message box and
				// leaves filenames null, so nothing is added.
				try
				{
					if (dialog.ShowDialog() == DialogResult.OK)
					{
						filenames = dialog.FileNames;
					}
				}
				catch (InvalidOperationException ex)
				{
					MessageBox.Show(this, String.Format(Resources.UI.Forms.OpeningFilesFailed, ex.Message), Resources.UI.Forms.OpeningFilesFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			if (filenames != null)
			{
				// Raised as soon as the dialog returns files, before AddAttachments runs, so it
				// fires even if every file is then skipped as a folder or duplicate.
				OnAttachmentsChanged();

				AddAttachments(filenames);
			}
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			remove();
		}

		private void listAttachments_DoubleClick(object sender, EventArgs e)
		{
			if (listAttachments.SelectedItems.Count > 0)
			{
				AttachmentInfo itemInfo = listAttachments.SelectedItems[0].Tag as AttachmentInfo;

				// Double-click acts on the first selected row only, through OpenOrSaveAttachment;
				// the Return key and the Open menu item use OpenAttachment instead.
				CommonOperations.OpenOrSaveAttachment(this, attachmentsItem, itemInfo.Attachment, null);
			}
		}

		#region Drag & Drop

		private void listAttachments_DragEnter(object sender, DragEventArgs e)
		{
			// Shell files are copied in, and attachment data objects are moved; any other data is
			// refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if (MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data) || AttachmentDataObject.IsAttachmentDataObject(e.Data))
			{
				e.Effect = DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		// Drop the attachments into the ListView.

		private void listAttachments_DragDrop(object sender, DragEventArgs e)
		{
			// Skip drops that originate from this ListView.

			if (dragging)
			{
				return;
			}

			// Load the data

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				string[] filenames = e.Data.GetData(DataFormats.FileDrop) as string[];

				if (filenames != null)
				{
					OnAttachmentsChanged();

					AddAttachments(filenames);	
				}
			}
			else if (AttachmentDataObject.IsAttachmentDataObject(e.Data))
			{
				// Dropped attachment objects are listed as they are and marked pending, so saving
				// adds these same objects to the item.
				foreach (IAttachment attachment in AttachmentDataObject.GetAttachments(e.Data))
				{
					ListViewItem listViewItem = new ListViewItem(attachment.Filename, iconListManager.AddNonexistingFileIcon(attachment.Filename));
					listViewItem.Tag = new AttachmentInfo(attachment, true);

					listAttachments.Items.Add(listViewItem);
				}

				RefreshAttachments();

				OnAttachmentsChanged();
			}
			else if (MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
			{
				foreach (Attachment attachment in MailAttachmentDataObject.GetAttachments(e.Data))
				{
					ListViewItem listViewItem = new ListViewItem(attachment.FileName, iconListManager.AddNonexistingFileIcon(attachment.FileName));
					// Each mail attachment is wrapped in a local AttachmentComposer built from its
					// stream and content type, parented to the loaded item.
					listViewItem.Tag = new AttachmentInfo(new AttachmentComposer(AttachmentType.Local, attachment.FileName, String.Empty, attachment.ContentStream, attachmentsItem, attachment.ContentType), true);

					listAttachments.Items.Add(listViewItem);
				}

				RefreshAttachments();

				OnAttachmentsChanged();
			}
		}

		// Copy the selected attachments
		private void listAttachments_ItemDrag(object sender, ItemDragEventArgs e)
		{
			List<IAttachment> attachments = new List<IAttachment>();

			foreach (ListViewItem item in listAttachments.SelectedItems)
			{
				IAttachment attachment = ((AttachmentInfo)item.Tag).Attachment;

				attachments.Add(attachment);
			}

			AttachmentDataObject attachmentsToBeDropped = new AttachmentDataObject(attachments);

			// DoDragDrop blocks until the drop ends, so the flag covers exactly this drag,
			// including a drop back onto this list.
			dragging = true;
			DoDragDrop(attachmentsToBeDropped, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
			dragging = false;
		}

		#endregion

		private void contextMenuAttachments_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling with no selection keeps Open, Save As and Remove from appearing for
			// nothing.
			if (listAttachments.SelectedItems.Count == 0)
			{
				e.Cancel = true;
			}
		}

		private void menuItem_Attachments_Open_Click(object sender, EventArgs e)
		{
			open();
		}

		private void menuItem_Attachments_Remove_Click(object sender, EventArgs e)
		{
			remove();
		}

		private void menuItem_Attachments_SaveAs_Click(object sender, EventArgs e)
		{
			if (listAttachments.SelectedItems.Count > 0)
			{
				AttachmentInfo itemInfo = listAttachments.SelectedItems[0].Tag as AttachmentInfo;

				CommonOperations.SaveAttachment(this, attachmentsItem, itemInfo.Attachment);
			}
		}

		private void open()
		{
			if (listAttachments.SelectedItems.Count > 0)
			{
				AttachmentInfo itemInfo = listAttachments.SelectedItems[0].Tag as AttachmentInfo;

				CommonOperations.OpenAttachment(this, attachmentsItem, itemInfo.Attachment, null);
			}
		}

		private void remove()
		{
			// Raised once before the loop and again for each row taken off, so a removal of n rows
			// raises it n + 1 times, and once even when nothing is removed.
			OnAttachmentsChanged();

			// Remove the selected attachments.

			foreach (ListViewItem item in listAttachments.SelectedItems)
			{
				AttachmentInfo itemInfo = item.Tag as AttachmentInfo;

				// An attachment whose parent is a schedule object other than the loaded item asks
				// first; answering No keeps that row.
				if (itemInfo.Attachment.ParentItem is IScheduleObject && itemInfo.Attachment.ParentItem != attachmentsItem && MessageBox.Show(RenriVel.Resources.UI.Controls_base.ThisAttachmentIsPresent, RenriVel.Resources.UI.Controls_base.DeleteAttachment, MessageBoxButtons.YesNo) == DialogResult.No)
				{
					continue;
				}

				listAttachments.Items.Remove(item);

				OnAttachmentsChanged();
			}
		}

		private void listAttachments_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				remove();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Return)
			{
				open();
			}
			else if (e.Modifiers == Keys.Control && e.KeyCode == Keys.A)
			{
				// Modifiers must be exactly Control, so Ctrl+Shift+A does not select all.
				foreach (ListViewItem item in listAttachments.Items)
				{
					item.Selected = true;
				}
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonRemove;
		/// <summary>
		/// List view of attachment rows; every row's Tag holds an AttachmentInfo, and AllowDrop
		/// enables the drag handlers.
		/// </summary>
		private System.Windows.Forms.ListView listAttachments;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderSize;
		private System.Windows.Forms.ImageList imageListLargeIcons;
		private System.Windows.Forms.ImageList imageListSmallIcons;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 contextMenuAttachments;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Attachments_Open;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Attachments_SaveAs;
		private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Attachments_Remove;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Only components held in the designer container are disposed here, which covers the
			// two image lists and the context menu.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAttachments));
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.listAttachments = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
			this.contextMenuAttachments = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Attachments_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Attachments_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Attachments_Remove = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.imageListLargeIcons = new System.Windows.Forms.ImageList(this.components);
			this.imageListSmallIcons = new System.Windows.Forms.ImageList(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
			this.contextMenuAttachments.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.flowLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// listAttachments
			// 
			this.listAttachments.AllowDrop = true;
			resources.ApplyResources(this.listAttachments, "listAttachments");
			this.listAttachments.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderSize});
			this.listAttachments.ContextMenuStrip = this.contextMenuAttachments;
			this.listAttachments.LargeImageList = this.imageListLargeIcons;
			this.listAttachments.Name = "listAttachments";
			this.listAttachments.SmallImageList = this.imageListSmallIcons;
			this.listAttachments.UseCompatibleStateImageBehavior = false;
			this.listAttachments.View = System.Windows.Forms.View.List;
			this.listAttachments.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listAttachments_ItemDrag);
			this.listAttachments.DragDrop += new System.Windows.Forms.DragEventHandler(this.listAttachments_DragDrop);
			this.listAttachments.DragEnter += new System.Windows.Forms.DragEventHandler(this.listAttachments_DragEnter);
			this.listAttachments.DoubleClick += new System.EventHandler(this.listAttachments_DoubleClick);
			this.listAttachments.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listAttachments_KeyDown);
			// 
			// columnHeaderName
			// 
			resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
			// 
			// columnHeaderSize
			// 
			resources.ApplyResources(this.columnHeaderSize, "columnHeaderSize");
			// 
			// contextMenuAttachments
			// 
			this.contextMenuAttachments.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Attachments_Open,
            this.menuItem_Attachments_SaveAs,
            this.menuItem_Attachments_Remove});
			this.contextMenuAttachments.Name = "contextMenuAttachments";
			resources.ApplyResources(this.contextMenuAttachments, "contextMenuAttachments");
			this.contextMenuAttachments.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuAttachments_Opening);
			// 
			// menuItem_Attachments_Open
			// 
			this.menuItem_Attachments_Open.Name = "menuItem_Attachments_Open";
			resources.ApplyResources(this.menuItem_Attachments_Open, "menuItem_Attachments_Open");
			this.menuItem_Attachments_Open.Click += new System.EventHandler(this.menuItem_Attachments_Open_Click);
			// 
			// menuItem_Attachments_SaveAs
			// 
			this.menuItem_Attachments_SaveAs.Name = "menuItem_Attachments_SaveAs";
			resources.ApplyResources(this.menuItem_Attachments_SaveAs, "menuItem_Attachments_SaveAs");
			this.menuItem_Attachments_SaveAs.Click += new System.EventHandler(this.menuItem_Attachments_SaveAs_Click);
			// 
			// menuItem_Attachments_Remove
			// 
			this.menuItem_Attachments_Remove.Name = "menuItem_Attachments_Remove";
			resources.ApplyResources(this.menuItem_Attachments_Remove, "menuItem_Attachments_Remove");
			this.menuItem_Attachments_Remove.Click += new System.EventHandler(this.menuItem_Attachments_Remove_Click);
			// 
			// imageListLargeIcons
			// 
			this.imageListLargeIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageListLargeIcons, "imageListLargeIcons");
			this.imageListLargeIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// imageListSmallIcons
			// 
			this.imageListSmallIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			resources.ApplyResources(this.imageListSmallIcons, "imageListSmallIcons");
			this.imageListSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.listAttachments, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel2);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			// 
			// flowLayoutPanel2
			// 
			resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
			this.flowLayoutPanel2.Controls.Add(this.buttonAdd);
			this.flowLayoutPanel2.Controls.Add(this.buttonRemove);
			this.flowLayoutPanel2.Name = "flowLayoutPanel2";
			// 
			// ControlAttachments
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "ControlAttachments";
			this.contextMenuAttachments.ResumeLayout(false);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.flowLayoutPanel2.ResumeLayout(false);
			this.flowLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
