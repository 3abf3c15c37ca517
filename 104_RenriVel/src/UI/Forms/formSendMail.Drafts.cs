using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Saving the message as a draft: by the Save commands, by the auto-save timer while the message
	/// has unsaved changes, and on closing when the user asks for it. A new draft takes the place of
	/// the one saved before.
	/// </summary>
	public partial class formSendMail
	{
		/// <summary>
		/// Builds the draft from the editor and files it in the sending account's drafts folder;
		/// <paramref name="onSaved"/> runs on the UI thread once it is stored.
		/// </summary>
		private void SaveDraft(DraftType type, Action onSaved = null)
		{
			if (savingDraft != DraftType.None || sentOrDeleted)
				return;

			savingDraft = type;
			var saveTime = DateTime.Now;
			var sign = stripButton_Sign.Checked;
			var encrypt = stripButton_Encrypt.Checked;
			var preset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);

			// A silent (auto) save shows no dialogs for parts it cannot build.
			CreateMailPhase1GUI(type == DraftType.Silent, true, null, false, mailData => Marshalling.SafeBeginInvokeNoCheck(this, () =>
			{
				try
				{
					if (mailData is not { Count: > 0 } || sentOrDeleted)
						return;

					List<MailItem> drafts = [];
					Program.LongOperationService.InitOperation(Resources.UI.Forms.SavingDraft, cancellationToken =>
					{
						foreach (CreateMailPhase1Data data in mailData)
							drafts.AddRange(CreateMailPhase2Background(type == DraftType.Silent, true, data, sign, encrypt));

						if (drafts.Count == 0)
							return;

						// The lock keeps a send from filing its copy while the draft is replaced.
						using (autoSaveLocker.EnterScope())
						{
							var folder = SelectedAccount.GetSpecialFolder(SpecialFolderType.Draft, true);
							foreach (MailItem draft in drafts)
								folder.MailItems.Add(draft, cancellationToken);

							if (draftMail != null)
								draftMail.Folder.MailItems.Remove(draftMail, cancellationToken);

							draftMail = drafts[0];
						}
					});

					if (drafts.Count == 0)
						return;

					lastSaveTime = saveTime;
					onSaved?.Invoke();
				}
				finally
				{
					savingDraft = DraftType.None;
				}
			}), sign, encrypt, preset);
		}

		/// <summary>True while the message holds changes made after the last saved draft.</summary>
		private bool HasUnsavedChanges => !sentOrDeleted && lastChangeTime > lastSaveTime;

		private void timerAutoSave_Tick(object sender, EventArgs e)
		{
			if (Program.Settings.AutoSaveToDrafts && HasUnsavedChanges)
				SaveDraft(DraftType.Silent);
		}

		private void menuItem_Main_File_Save_Click(object sender, EventArgs e) => SaveDraft(DraftType.Regular);

		private void stripButton_Save_Click(object sender, EventArgs e) => SaveDraft(DraftType.Regular);

		/// <summary>
		/// Closing a message with unsaved changes asks whether to keep it as a draft: Yes saves and
		/// then closes, No closes without saving, Cancel keeps the window open.
		/// </summary>
		private void formSendMail_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!HasUnsavedChanges || e.CloseReason == CloseReason.WindowsShutDown)
				return;

			switch (MessageBox.Show(this, Resources.UI.Forms.DoYouWantToSaveChanges, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
			{
				case DialogResult.Yes:
					e.Cancel = true;
					SaveDraft(DraftType.Regular, Close);
					break;

				case DialogResult.No:
					// The answer stands for this close; the window is not asked again.
					lastSaveTime = DateTime.MaxValue;
					break;

				default:
					e.Cancel = true;
					break;
			}
		}
	}
}
