using System;
using System.Collections.Generic;
using System.Threading;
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
		/// Builds the message as draft mail items, unsent, in a long operation; <paramref name="store"/>
		/// runs inside that operation with the items, and <paramref name="done"/> afterwards on the UI
		/// thread. Nothing runs when no item could be built.
		/// </summary>
		private void createDraftMails(bool failSafe, string operationName, Action<List<MailItem>, CancellationToken> store, Action<List<MailItem>> done)
		{
			var sign = stripButton_Sign.Checked;
			var encrypt = stripButton_Encrypt.Checked;
			var preset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);

			CreateMailPhase1GUI(failSafe, true, null, false, mailData => Marshalling.SafeBeginInvokeNoCheck(this, () =>
			{
				List<MailItem> mails = [];
				if (mailData is { Count: > 0 })
				{
					Program.LongOperationService.InitOperation(operationName, cancellationToken =>
					{
						foreach (CreateMailPhase1Data data in mailData)
							mails.AddRange(CreateMailPhase2Background(failSafe, true, data, sign, encrypt));

						if (mails.Count > 0)
							store?.Invoke(mails, cancellationToken);
					});
				}

				done(mails);
			}), sign, encrypt, preset);
		}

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

			// A silent (auto) save shows no dialogs for parts it cannot build.
			createDraftMails(type == DraftType.Silent, Resources.UI.Forms.SavingDraft, (drafts, cancellationToken) =>
			{
				// The lock keeps a send from filing its copy while the draft is replaced.
				using (autoSaveLocker.EnterScope())
				{
					if (sentOrDeleted)
						return;

					var folder = SelectedAccount.GetSpecialFolder(SpecialFolderType.Draft, true);
					foreach (MailItem draft in drafts)
						folder.MailItems.Add(draft, cancellationToken);

					if (draftMail != null)
						draftMail.Folder.MailItems.Remove(draftMail, cancellationToken);

					draftMail = drafts[0];
				}
			}, drafts =>
			{
				savingDraft = DraftType.None;
				if (drafts.Count == 0)
					return;

				lastSaveTime = saveTime;
				onSaved?.Invoke();
			});
		}

		/// <summary>Saves the message as a file the user names.</summary>
		private void menuItem_Main_File_SaveAs_Click(object sender, EventArgs e)
		{
			createDraftMails(false, Resources.UI.Forms.ComposingMessage, null, mails =>
			{
				if (mails.Count > 0)
					RenriVel.UI.Mail.CommonOperations.SaveAs(this, mails);
			});
		}

		/// <summary>
		/// Keeps the message body as a new quick text, named after the subject.
		/// </summary>
		private void menuItem_Main_Message_SaveAsQuickText_Clicked(object sender, EventArgs e)
		{
			controlMessageEditor.WebBrowser.GetInnerHtml(innerHtml => Marshalling.SafeBeginInvokeNoCheck(this, () =>
			{
				var name = string.IsNullOrWhiteSpace(textSubject.Text) ? Resources.UI.Controls_base.NewMail : textSubject.Text.Trim();
				Program.Snippets.Add(new Storage.Application.Snippet.Snippet(RenriVel.Storage.Snippet.Data.SnippetType.QuickText, name, 0, true, innerHtml, string.Empty));
			}));
		}

		/// <summary>
		/// Discards the message: its saved draft is removed and the window closes without asking.
		/// </summary>
		private void menuItem_Main_Edit_Delete_Click(object sender, EventArgs e)
		{
			using (autoSaveLocker.EnterScope())
			{
				sentOrDeleted = true;
				if (draftMail != null)
					draftMail.Folder.MailItems.Remove(draftMail, CancellationToken.None);
				draftMail = null;
			}

			Close();
		}

		/// <summary>Marks the message as changed since the last saved draft.</summary>
		private void updateLastChangeTime() => lastChangeTime = DateTime.Now;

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
