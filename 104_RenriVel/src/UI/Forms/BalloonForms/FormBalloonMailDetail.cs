/*
 * Shows either a stored mail item or a mail attachment in an embedded message-detail control
 * inside a balloon. A mail item passed to SetValue is displayed at once; an attachment is first
 * copied to a temporary file on a BackgroundWorker, and the completion handler parses it as an
 * email or Outlook message, displays it and deletes the file. A request that arrives while a copy
 * is running sets reloadAttachment, so the completion handler starts one more run instead of
 * finishing. Closing is cancelled until browserCreated is set, and zoom changes are saved in
 * settings and restored on load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using RenriVel.Common.UI;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.Mail;
using RenriVel.UI.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Forms.BalloonForms
{
	/// <summary>
	/// Balloon form that shows mail detail.
	/// </summary>
	public partial class FormBalloonMailDetail : FormBalloonDetail
	{
		#region Public Constructor

		/// <summary>
		/// Initialize new instance of <see cref="FormBalloonMailDetail"/> class.
		/// </summary>
		public FormBalloonMailDetail()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();

			// Rescales the designer-set client size through DisplaySettingsManager so width and
			// height follow the current display settings.
			ClientSize = new Size(DisplaySettingsManager.Instance.Scale(ClientSize.Width), DisplaySettingsManager.Instance.Scale(ClientSize.Height));

			// Set default alignment.
			FormAlignment = BalloonDetail.BalloonAlignment.Left;

            // Set message detail behavior
            controlMessageDetail.UseConversations = false;

            // Handle zoom change events
            controlMessageDetail.ZoomChanged += new EventHandler(controlMessageDetail_ZoomChanged);
		}

		#endregion

		#region Private/Protected Methods

		/// <summary>
		/// Sets the flag OnClosing checks; if an earlier close was cancelled because the browser
		/// did not exist yet, calling Close again now passes OnClosing and closes the form.
		/// </summary>
		private void WebBrowser_BrowserCreated(object sender, EventArgs e)
		{
			browserCreated = true;
			if (closePending) {
				//Completes the closing if Close() was previously called
				Close();
			}
		}
		
		protected override void OnClosing(CancelEventArgs e)
		{
			// Base class
			base.OnClosing(e);

			// Until the browser exists every close request is cancelled and remembered in
			// closePending, to be replayed by WebBrowser_BrowserCreated.
			if (browserCreated == false)
			{
				//We will cancel closing and wait until our browser was already
				//initialized
				e.Cancel = true;

				//and will set flag that form was requested to close
				closePending = true;
			}
		}

		#endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Reads the same settings key that controlMessageDetail_ZoomChanged writes, falling
            // back to 70 when nothing is stored.
            controlMessageDetail.Zoom = Program.Settings.GetValue<int>("EmailPreviewZoomFactor", 70);
            controlMessageDetail.DialogOwner = FindDialogsOwner();
        }

		public override bool SetValue(object value)
		{
			// Both casts use "as", so a value of any other type (or null) leaves both fields null
			// and the method returns false without calling the base.
			mailItem = value as RenriVel.Storage.Application.Mail.MailItem;
			attachment = value as RenriVel.Mail.Attachment;

			if (mailItem != null) {
				controlMessageDetail.Refresh(mailItem);
			} else if (attachment != null) {
                // Each call gets a fresh GUID-based temporary name that keeps the attachment's
                // file extension.
                savedAttachmentFilename = TemporaryFilesManager.GetTemporaryFileName(Guid.NewGuid().ToString() + Path.GetExtension(attachment.FileName));

				// The worker is created once and reused for later attachments; cancellation
				// support lets Dispose stop it with CancelAsync.
				if (backgroundWorker == null) {
					backgroundWorker = new BackgroundWorker();
					backgroundWorker.WorkerSupportsCancellation = true;
					backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
					backgroundWorker.DoWork += backgroundWorker_DoWork;
				}

				// Only one copy runs at a time; a call during a running copy only marks
				// reloadAttachment so the completion handler reruns the worker with the latest
				// attachment.
				if (attachmentLoading == false) {
					attachmentLoading = true;
					reloadAttachment = false;
					backgroundWorker.RunWorkerAsync();
				} else {
					reloadAttachment = true;
				}
			} else
				return false;

            return base.SetValue(value);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
		}

		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			// FileMode.Create overwrites any existing file; a false result from CopyStream is
			// reported to the completion handler as cancellation.
			using (Stream file = new FileStream(savedAttachmentFilename, FileMode.Create)) {
				using (Stream stream = attachment.ContentStream) {
					e.Cancel = !Utils.Utils.CopyStream(stream, file, backgroundWorker);
				}
			}
		}

		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (IsDisposed == false) {
				// When the copy was cancelled or cancellation is pending, the else branch below
				// starts the worker again.
				if (e.Cancelled == false && backgroundWorker.CancellationPending == false) {
					try {
						try {
							IMail mailMessage = null;

							// Only email and Outlook message attachments produce a message; other
							// types leave mailMessage null, so nothing is shown but the file is
							// still deleted.
							switch (CommonOperations.GetAttachmentType(attachment)) {
								case UIUtils.FileItemType.Email:
									using (System.IO.FileStream stream = new System.IO.FileStream(savedAttachmentFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
										mailMessage = new MailParser(stream);
									}
									break;
								case UIUtils.FileItemType.OutlookMessage:
									using (System.IO.FileStream stream = new System.IO.FileStream(savedAttachmentFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
										mailMessage = new RenriVel.Importers.Msg.MsgParser(stream);
									}
									break;
							}

							if (mailMessage != null) {
								controlMessageDetail.Refresh(mailMessage);
							}
						}
						catch (IOException) { }
					}
					finally {
						// The temporary file is removed whether parsing succeeded or threw, and a
						// failed delete is ignored.
						try {
							File.Delete(savedAttachmentFilename);
						}
						catch (Exception) { }

						// With no pending request loading ends and the form repaints; otherwise
						// attachmentLoading stays true and the worker reruns for the newest
						// attachment.
						if (!reloadAttachment) {
							Invalidate();
							attachmentLoading = false;
						} else {
							reloadAttachment = false;
							backgroundWorker.RunWorkerAsync();
						}
					}
				} else {
					backgroundWorker.RunWorkerAsync();
				}
			}
		}

		private void toolStripLookButtonOpen_ButtonClicked(object sender, EventArgs e)
		{
			if (mailItem != null) {
				UI.Mail.CommonOperations.Open(FindDialogsOwner(), null, null, mailItem);
			} else if (attachment != null) {
				// AdditionalInfo supplies the account address only when it is a MailAddress;
				// otherwise null is passed.
				string accountAddress = (AdditionalInfo as RenriVel.Mail.MailAddress)?.Address;

				UI.Mail.CommonOperations.OpenAttachment(FindDialogsOwner(), attachment, accountAddress);
			}
		}

		private void toolStripLookButtonSave_ButtonClicked(object sender, EventArgs e)
		{
			if (mailItem != null) {
				UI.Mail.CommonOperations.SaveAs(FindDialogsOwner(), mailItem);
			} else if (attachment != null) {
				// The returned task is discarded, so the click handler returns without waiting for
				// the save.
				_ = UI.Mail.CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), attachment);
			}
		}

        private void toolStripLookButtonZoomIn_ButtonClicked(object sender, EventArgs e)
        {
            // Zoom moves in steps of 20, for example 70 to 90; the ZoomChanged handler stores the
            // new value.
            controlMessageDetail.Zoom += 20;
        }

        private void toolStripLookButtonZoomOut_ButtonClicked(object sender, EventArgs e)
        {
            controlMessageDetail.Zoom -= 20;
        }

		#region private fields

		/// <summary>
		/// Shows true if inner browser object was created.
		/// </summary>
		private bool browserCreated = false;

		/// <summary>
		/// Shows true if closing was requested but can't be done until the browser
		/// will be initialized.
		/// </summary>
		private bool closePending = false;

		private RenriVel.Storage.Application.Mail.MailItem mailItem;

		private RenriVel.Mail.Attachment attachment;

		private BackgroundWorker backgroundWorker;

		private string savedAttachmentFilename;

		/// <summary>
		/// True from the first worker start until a completion finds no pending reload.
		/// </summary>
		private bool attachmentLoading;

		private bool reloadAttachment;

		#endregion

        /// <summary>
        /// Stores the zoom under the key OnLoad reads, so the next balloon opens at this zoom.
        /// </summary>
        private void controlMessageDetail_ZoomChanged(object sender, EventArgs e)
        {
            Program.Settings.SetValue("EmailPreviewZoomFactor", controlMessageDetail.Zoom);
        }
	}
}
