using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Utils;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// The attachments of a message being composed: a list of names and sizes; Delete removes the
	/// selected ones. Attachments can be moved to cloud storage, each upload replacing the
	/// attachment with a link to the uploaded file when it finishes.
	/// </summary>
	public class ControlAttachmentsMail : UserControl
	{
		private readonly ListView listView;
		private readonly List<Attachment> attachments = new();
		private readonly object sync = new();

		public event EventHandler ItemsChanged;

		public ControlAttachmentsMail()
		{
			listView = new ListView
			{
				Dock = DockStyle.Fill,
				View = View.List,
				BorderStyle = BorderStyle.None,
				HideSelection = false,
			};
			listView.KeyDown += listView_KeyDown;
			Controls.Add(listView);
		}

		/// <summary>The attachments in the order they were added.</summary>
		public IReadOnlyList<Attachment> Attachments
		{
			get
			{
				lock (sync)
					return attachments.ToList();
			}
		}

		public int ItemsCount
		{
			get
			{
				lock (sync)
					return attachments.Count;
			}
		}

		/// <summary>True (a preview) makes the Delete key leave the attachments as they are.</summary>
		public bool NoInteraction { get; set; }

		/// <summary>Cancels the running cloud uploads; null while none was started.</summary>
		public CancellationTokenSource CloudAttachmentUpdateCancellationTokenSource { get; private set; }

		/// <summary>Forgets the cancellation of earlier uploads, so later uploads get a new one.</summary>
		public void ResetUpdateCancellationToken()
		{
			CloudAttachmentUpdateCancellationTokenSource?.Dispose();
			CloudAttachmentUpdateCancellationTokenSource = null;
		}

		public void AddAttachment(Attachment attachment)
		{
			lock (sync)
				attachments.Add(attachment);

			refreshList();
		}

		public void RemoveAttachment(Attachment attachment)
		{
			lock (sync)
				attachments.Remove(attachment);

			refreshList();
		}

		/// <summary>
		/// Starts uploading every attachment that can go to cloud storage; each attachment's
		/// <see cref="Attachment.UpdateTask"/> ends when its link has taken its place.
		/// </summary>
		public void UploadAttachmentsToCloud(ICloudStorageProvider provider)
		{
			CloudAttachmentUpdateCancellationTokenSource ??= new CancellationTokenSource();
			var cancellationToken = CloudAttachmentUpdateCancellationTokenSource.Token;

			foreach (var attachment in Attachments.Where(a => a.CanBeUploadedToCloud && a.UpdateTask == null))
			{
				attachment.UpdateTask = Task.Run(async () =>
				{
					RenriVel.Attachments.CloudAttachment.SharedLink link;
					using (Stream stream = attachment.ContentStream)
						link = await provider.UploadAsync(attachment.FileName, stream, new RenriVel.Protocols.CloudStorage.Progress.CloudStorageActionProgress(), cancellationToken).ConfigureAwait(false);

					lock (sync)
					{
						int index = attachments.IndexOf(attachment);
						if (index >= 0)
							attachments[index] = new CloudAttachment(link);
					}

					Marshalling.SafeBeginInvoke(this, refreshList);
				}, cancellationToken);
			}
		}

		private void refreshList()
		{
			listView.BeginUpdate();
			listView.Items.Clear();
			foreach (var attachment in Attachments)
			{
				var text = attachment.Size > 0 ? $"{attachment.DisplayName} ({BaseTextHelpers.SizeToString(attachment.Size)})" : attachment.DisplayName;
				listView.Items.Add(new ListViewItem(text) { Tag = attachment });
			}
			listView.EndUpdate();

			ItemsChanged?.Invoke(this, EventArgs.Empty);
		}

		private void listView_KeyDown(object sender, KeyEventArgs e)
		{
			if (NoInteraction || e.KeyCode != Keys.Delete || listView.SelectedItems.Count == 0)
				return;

			var selected = listView.SelectedItems.Cast<ListViewItem>().Select(i => (Attachment)i.Tag).ToList();
			lock (sync)
				attachments.RemoveAll(selected.Contains);

			refreshList();
			e.Handled = true;
		}
	}
}
