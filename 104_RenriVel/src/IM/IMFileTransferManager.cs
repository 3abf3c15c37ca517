/*
 * Tracks IM file transfers in a locked list and passes each transfer's progress, completion,
 * cancel, decline and error events on as its own events, with the manager as sender. Incoming
 * requests are raised to subscribers and, if the main form is active, shown in a dialog on the UI
 * thread. Accepting or declining a request is handed to the Jabber account. AddTransfer skips
 * duplicate ids, opens a chat or the transfers window on the UI thread and waits for that before
 * it stores and announces the transfer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.IM
{
	public class IMFileTransferManager
	{
		public event EventHandler<FileTransferProgressEventArgs> TransferProgressChanged;
		public event EventHandler<FileTransferEventArgs> TransferCompleted;
		public event EventHandler<FileTransferEventArgs> TransferCanceled;
		public event EventHandler<FileTransferEventArgs> TransferDeclined;
		public event EventHandler<FileTransferEventArgs> TransferError;
		public event EventHandler<FileTransferEventArgs> TransferAdded;
		public event EventHandler<FileTransferRequestEventArgs> IncomingTransferRequested;
		public event EventHandler IncomingFileFormShown;

		/// <summary>
		/// Guards listTransfers; every read and write of the list takes this lock.
		/// </summary>
		readonly object listLocker;
		readonly List<IMFileTransfer> listTransfers;


		public IMFileTransferManager()
		{
			listLocker = new object();
			listTransfers = new List<IMFileTransfer>();
		}

		/// <summary>
		/// Raises IncomingTransferRequested on the caller's thread, then queues the dialog on the
		/// main thread; the dialog opens only if formMain is the active form when the queued call
		/// runs.
		/// </summary>
		public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
		{
			if (IncomingTransferRequested != null)
				IncomingTransferRequested(this, e);

			UI.UIUtils.BeginInvokeOnMainThread(() =>
			{
				if (Form.ActiveForm is UI.Forms.formMain)
					ShowIncomingFileForm(e.Info);
			});
		}

		/// <summary>
		/// Shows the incoming file form.
		/// </summary>
		/// <param name="info">The file info</param>
		public void ShowIncomingFileForm(FileTransferInfo info)
		{
			FormIMIncomingFileTransfer IncomingForm = new FormIMIncomingFileTransfer(info);
			IncomingForm.Shown += IncomingForm_Shown;
			IncomingForm.Show();
		}

		/// <summary>
		/// If creating the target folder throws, the file keeps its name but moves to the downloads
		/// folder, e.g. D:\Inbox\a.zip becomes &lt;downloads&gt;\a.zip. The account must be a
		/// JabberAccount or the cast throws InvalidCastException.
		/// </summary>
		public void IncomingFileAccepted(Accounts.IIMAccount account, string fileName, object data)
		{
			string fileDir = Path.GetDirectoryName(fileName);

			if(!Directory.Exists(fileDir))
			{
				try
				{
					Directory.CreateDirectory(fileDir);
				}
				catch (Exception)
				{
					fileDir = RenriVel.Utils.Utils.GetDownloadsPath();
					string file = Path.GetFileName(fileName);

					fileName = Path.Combine(fileDir, file);
				}
			}

			((Protocols.Jabber.JabberAccount)account).AcceptIncomingFile(fileName, data);
		}

		/// <summary>
		/// Needs a JabberAccount, as IncomingFileAccepted does.
		/// </summary>
		public void IncomingFileDeclined(Accounts.IIMAccount account, object data)
		{
			((Protocols.Jabber.JabberAccount)account).DeclineIncomingFile(data);
		}

		/// <summary>
		/// Returns the listed transfer when the id is already present, so repeated calls with one
		/// id give one object with one set of handlers.
		/// </summary>
		public IMFileTransfer AddTransfer(Accounts.IIMAccount account,
			string name, string fileName, long size,
			FileTransferDirection direction, string id,
			string description, string to, string thread)
		{
			lock(listLocker)
			{
				// The UI-thread callback below sets this, so the transfer is added to the list
				// only after the chat or transfers window has been opened.
				AutoResetEvent ev = new AutoResetEvent(false);

				if (FileTransferAlreadyExists(id))
				{
					IMFileTransfer existingTransfer = GetFileTransfers().First(transfer => transfer.Id == id);

					return existingTransfer;
				}

				IMFileTransfer newTransfer = new IMFileTransfer(account, name,
					fileName, size, direction, id, description, to, thread);

				newTransfer.ProgressChanged += NewTransfer_ProgressChanged;
				newTransfer.Completed += NewTransfer_Completed;
				newTransfer.Canceled += NewTransfer_Canceled;
				newTransfer.Declined += NewTransfer_Declined;
				newTransfer.ErrorOccurred += NewTransfer_ErrorOccurred;

				Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
				{
					// Finds the contact whose uin equals the recipient in the account's first
					// contact folder; First throws if the account has no contact folder.
					var contact = ((Accounts.IAccountWithFolder)account).GetHomeSet(Storage.Application.FolderType.Contact)
						.First().ContactItems.FindItemsByUin(to).FirstOrDefault();

					if(contact != null)
						IMManager.Instance.StartChat(Form.ActiveForm, newTransfer.Account, contact, null, false);
					else
						FormIMFileTransfers.ShowFileTransfersForm(null, direction);

					ev.Set();
				});

				// Blocks this thread, still holding listLocker, until the callback sets ev.
				ev.WaitOne();

				listTransfers.Add(newTransfer);

				// Raised after the transfer is in the list, so handlers can already find it with
				// GetFileTransfer.
				Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
				{
					if (TransferAdded != null)
						TransferAdded(this, new FileTransferEventArgs(newTransfer));
				});

				return newTransfer;
			}
		}

		private void IncomingForm_Shown(object sender, EventArgs e)
		{
			if (IncomingFileFormShown != null)
				IncomingFileFormShown(sender, e);
		}

		/// <summary>
		/// These relays swap the transfer for the manager as sender and wrap the transfer in
		/// FileTransferEventArgs; progress args pass through unchanged.
		/// </summary>
		private void NewTransfer_ErrorOccurred(object sender, EventArgs e)
		{
			if (TransferError != null)
				TransferError(this, new FileTransferEventArgs((IMFileTransfer)sender));
		}

		private void NewTransfer_Canceled(object sender, EventArgs e)
		{
			if (TransferCanceled != null)
				TransferCanceled(this, new FileTransferEventArgs((IMFileTransfer)sender));
		}

		private void NewTransfer_Declined(object sender, EventArgs e)
		{
			if (TransferDeclined != null)
				TransferDeclined(this, new FileTransferEventArgs((IMFileTransfer)sender));
		}

		private void NewTransfer_Completed(object sender, EventArgs e)
		{
			if (TransferCompleted != null)
				TransferCompleted(this, new FileTransferEventArgs((IMFileTransfer)sender));
		}

		private void NewTransfer_ProgressChanged(object sender, FileTransferProgressEventArgs e)
		{
			if (TransferProgressChanged != null)
				TransferProgressChanged(this, e);
		}

		/// <summary>
		/// Returns a copy, so callers can enumerate it while other threads change the list.
		/// </summary>
		public IEnumerable<IMFileTransfer> GetFileTransfers()
		{
			lock (listLocker)
				return listTransfers.ToArray();
		}

		/// <summary>
		/// Linear search that ignores case; returns null when no id matches.
		/// </summary>
		public IMFileTransfer GetFileTransfer(string id)
		{
			lock(listLocker)
			{
				foreach (IMFileTransfer transfer in listTransfers)
				{
					if (string.Equals(transfer.Id, id, StringComparison.InvariantCultureIgnoreCase))
						return transfer;
				}
			}

			return null;
		}

		/// <summary>
		/// Uses case-sensitive ==, unlike GetFileTransfer, so ids that differ only in case count as
		/// different here and in AddTransfer.
		/// </summary>
		public bool FileTransferAlreadyExists(string id)
		{
			return GetFileTransfers().Any(transfer => transfer.Id == id);
		}

	}
}
