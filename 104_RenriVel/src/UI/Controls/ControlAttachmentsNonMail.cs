using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// The attachments of an event, task or contact being edited: the item's attachments are
	/// loaded, files can be added (dialog, paste, drop) and removed with Delete, and saving writes
	/// the added ones to the item and removes the ones taken out.
	/// </summary>
	public class ControlAttachmentsNonMail : UserControl
	{
		private readonly ListView listView;
		private readonly List<(IAttachment Attachment, bool Added)> entries = new();
		private bool readOnly;

		public event EventHandler ItemsChanged;

		/// <summary>
		/// Raised after files were added (by dialog, paste, drop or <see cref="AddFiles"/>).
		/// </summary>
		public event EventHandler<AttachmentEventArgs<IAttachment>> AttachmentsAdded;

		/// <summary>
		/// Raised after the user removed attachments from the list.
		/// </summary>
		public event EventHandler<AttachmentEventArgs<IAttachment>> AttachmentsRemoved;

		public ControlAttachmentsNonMail()
		{
			listView = new ListView { Dock = DockStyle.Fill, View = View.List, BorderStyle = BorderStyle.None, HideSelection = false };
			listView.KeyDown += listView_KeyDown;
			Controls.Add(listView);
			AllowDrop = true;
		}

		public bool HasItems => entries.Count > 0;

		public int ItemsCount => entries.Count;

		/// <summary>The attachments shown, in their order.</summary>
		public IEnumerable<IAttachment> Attachments => entries.Select(entry => entry.Attachment);

		/// <summary>True while files are dragged over the control.</summary>
		public bool Dragging { get; private set; }

		/// <summary>Height of one row of the list.</summary>
		public int RowHeight => listView.Font.Height + 4;

		[System.ComponentModel.DefaultValue(false)]
		public bool ReadOnly
		{
			get => readOnly;
			set
			{
				readOnly = value;
				AllowDrop = !value;
			}
		}

		/// <summary>Shows the attachments the item has; they count as not added here.</summary>
		public void LoadAttachments(IAttachmentsItem attachmentsItem)
		{
			foreach (IAttachment attachment in attachmentsItem.Attachments)
				entries.Add((attachment, false));

			refreshList();
		}

		/// <summary>
		/// Adds the attachments added here to the item and removes from it those taken out here.
		/// </summary>
		public void SaveAttachments(IAttachmentsItem attachmentsItem)
		{
			var removed = new List<IAttachment>(attachmentsItem.Attachments);
			foreach (var (attachment, added) in entries)
			{
				if (added)
					attachmentsItem.Attachments.Add(attachment);
				else
					removed.Remove(attachment);
			}

			foreach (IAttachment attachment in removed)
				attachmentsItem.Attachments.Remove(attachment);
		}

		/// <summary>Lets the user pick files to attach.</summary>
		public Task ShowAddDialogAsync(IWin32Window owner)
		{
			if (readOnly)
				return Task.CompletedTask;

			using var dialog = new OpenFileDialog { Multiselect = true, CheckFileExists = true, RestoreDirectory = true };
			if (dialog.ShowDialog(owner) == DialogResult.OK)
				AddFiles(dialog.FileNames);

			return Task.CompletedTask;
		}

		/// <summary>Attaches the files of a paste or drop; false when it holds none.</summary>
		public bool PasteFromDataObject(IDataObject dataObject)
		{
			if (readOnly || dataObject?.GetData(DataFormats.FileDrop) is not string[] files || files.Length == 0)
				return false;

			AddFiles(files);
			return true;
		}

		/// <summary>Files dragged over the owner window may be dropped as attachments.</summary>
		public void OnDragEnterFromControl(DragEventArgs e)
		{
			Dragging = !readOnly && e.Data?.GetDataPresent(DataFormats.FileDrop) == true;
			if (Dragging)
				e.Effect = DragDropEffects.Copy;
		}

		public void AddFiles(IEnumerable<string> paths)
		{
			var added = new List<IAttachment>();
			foreach (var path in paths.Where(File.Exists))
			{
				var attachment = new AttachmentComposer(AttachmentType.Local, Path.GetFileName(path), null, path, null, null);
				entries.Add((attachment, true));
				added.Add(attachment);
			}

			refreshList();
			if (added.Count > 0)
				AttachmentsAdded?.Invoke(this, new AttachmentEventArgs<IAttachment>(added));
		}

		public void ClearAttachments()
		{
			entries.Clear();
			refreshList();
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);
			OnDragEnterFromControl(drgevent);
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			Dragging = false;
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			Dragging = false;
			PasteFromDataObject(drgevent.Data);
		}

		private void refreshList()
		{
			listView.BeginUpdate();
			listView.Items.Clear();
			foreach (var (attachment, _) in entries)
				listView.Items.Add(new ListViewItem(attachment.Filename) { Tag = attachment });
			listView.EndUpdate();

			ItemsChanged?.Invoke(this, EventArgs.Empty);
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			if (readOnly || e.KeyCode != Keys.Delete || listView.SelectedItems.Count == 0)
				return;

			var selected = listView.SelectedItems.Cast<ListViewItem>().Select(i => i.Tag).ToList();
			entries.RemoveAll(entry => selected.Contains(entry.Attachment));
			refreshList();
			AttachmentsRemoved?.Invoke(this, new AttachmentEventArgs<IAttachment>(selected.Cast<IAttachment>().ToList()));
			e.Handled = true;
		}
	}

	/// <summary>
	/// The attachments an add or remove in an attachments list concerned.
	/// </summary>
	public class AttachmentEventArgs<T> : EventArgs
	{
		public AttachmentEventArgs(IReadOnlyList<T> attachments)
		{
			Attachments = attachments;
		}

		public IReadOnlyList<T> Attachments { get; }
	}
}
