/*
 * Lets the desktop UI open, save, download and preview the attachments of mail, contact, schedule
 * and note items. The public entry points look up the credentials host and credentials for an item
 * through one shared BaseCommonOperations instance. They pass these to private overloads, which
 * show a prompt or file dialog and then run the transfer inside a modal progress form. Every file
 * transfer ends in SaveAttachmentStreamCopyAsync. It copies a local content stream, or downloads
 * the reference URI with WebClient, and deletes the partial file if anything fails. Multi-file
 * saves pass a running (total, position, percent) triple through it so that one progress bar
 * covers all attachments. Open or save choices made per extension are kept in the settings by
 * AttachmentDefaultActions.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Preview;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Note;
using RenriVel.Resources.UI;
using RenriVel.Schedule;
using RenriVel.Streams;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using RenriVel.Utils.Buffers;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.UI.FileFolderBrowserDialogEx;

namespace RenriVel.UI.Attachments
{
	/// <summary>
	/// Static attachment commands; the nested types adapt attachments for the preview panel and
	/// bind the shared base operations to the desktop services.
	/// </summary>
	public class CommonOperations
	{
		/// <summary>
		/// Get credentials from specified attachments item.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		public static void GetCredentials(
			IAttachmentsItem attachmentsItem,
			out string credentialsHost,
			out Accounts.Credentials credentials)
		{
			// The host that comes back is later compared with the download URI's host, so the
			// credentials are only sent to that server.
			baseInstance.GetCredentials(attachmentsItem, out credentialsHost, out credentials);
		}

		/// <summary>
		/// Open or save attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="fromAddress">Mail address.</param>
		public static void OpenOrSaveAttachment(
			IWin32Window owner,
			IAttachmentsItem attachmentsItem,
			IAttachment attachment,
			string fromAddress)
		{
			// Each public overload resolves the credentials from the item first, so the private
			// overloads only need the attachment itself.
			GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			OpenOrSaveAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
		}

		/// <summary>
		/// Open attachment.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="fromAddress">Mail address.</param>
		public static void OpenAttachment(
			IWin32Window owner,
			IAttachmentsItem attachmentsItem,
			IAttachment attachment,
			string fromAddress)
		{
			GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		public static void SaveAttachment(IWin32Window owner, IAttachmentsItem attachmentsItem, IAttachment attachment)
		{
			GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			SaveAttachment(owner, attachment, credentialsHost, credentials);
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		public static Task SaveAttachmentAsync(
			IWin32Window owner,
			IAttachmentsItem attachmentsItem,
			IAttachment attachment)
		{
			GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			return SaveAttachmentAsync(owner, attachment, credentialsHost, credentials);
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="fileName">New file name.</param>
		public static void SaveAttachment(
			IWin32Window owner,
			IAttachmentsItem attachmentsItem,
			IAttachment attachment,
			string fileName)
		{
			GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			SaveAttachment(owner, attachment, credentialsHost, credentials, fileName);
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="attachmentsItem">Attachments item.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="fileName">New file name.</param>
		public static async Task SaveAttachmentWithoutProgress(IAttachmentsItem attachmentsItem, IAttachment attachment, string fileName, CancellationToken cancellationToken)
		{
			// Runs without any dialog or progress form; passing a null reporter makes every ?.
			// progress call in the copy a no-op.
			baseInstance.GetCredentials(attachmentsItem, out string credentialsHost, out Accounts.Credentials credentials);

			await SaveAttachmentStreamCopyAsync(null, attachment, credentialsHost, credentials, fileName, cancellationToken);
		}

		/// <summary>
		/// Open or save attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		/// <param name="fromAddress">Mail address.</param>
		private static void OpenOrSaveAttachment(
			IWin32Window owner,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials,
			string fromAddress)
		{
			// A missing name falls back to "attachment.bin", whose "bin" extension goes through
			// the normal prompt path below.
			string filename = attachment.Filename ?? "attachment.bin";

			UIUtils.FileItemType itemType = UIUtils.GetItemType(filename);

			// Attachments classified as email are opened directly, with no prompt and no
			// remembered action.
			if (itemType == UIUtils.FileItemType.Email)
			{
				// open email
				OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
			}
			else if (attachment.AttachmentType == AttachmentType.Reference && attachment.ReferenceUri != null)
			{
				// A reference attachment with a URI is handed to the URL opener instead of being
				// downloaded.
				UIUtils.OpenUrl(attachment.ReferenceUri);
			}
			else
			{
				// Example: "Report.PDF" gives ".PDF", and the slice below turns it into "PDF"; a
				// name without an extension gives an empty span.
				ReadOnlySpan<char> ext = Path.GetExtension(filename.AsSpan());

				if (ext.StartsWith(".".AsSpan()))
				{
					ext = ext.Slice(1);
				}

				string extension = ext.ToString();
				// Defaults: prompt the user, and with no extension treat it as dontAsk so that no
				// choice can be remembered.
				bool showMessage = true;
				bool dontAsk = true;
				AttachmentDefaultActions.AttachmentActionType action = AttachmentDefaultActions.AttachmentActionType.None;

				if (extension.Length > 0)
				{
					// Executable extensions exe, com and dll skip the lookup of a remembered
					// action, so they are always prompted for.
					dontAsk = (extension.Equals("exe", StringComparison.OrdinalIgnoreCase) ||
						extension.Equals("com", StringComparison.OrdinalIgnoreCase) ||
						extension.Equals("dll", StringComparison.OrdinalIgnoreCase));

					if (!dontAsk)
					{
						foreach (AttachmentDefaultActions.AttachmentAction current in
							AttachmentDefaultActions.GetAttachmentActions())
						{
							// Uses the same current-culture, case-insensitive comparison as
							// AddAttachmentAction, so "PDF" matches a stored "pdf".
							if (current.Extension.Equals(extension, StringComparison.CurrentCultureIgnoreCase))
							{
								action = current.Action;
								showMessage = false;
								break;
							}
						}
					}
				}

				// A stored entry whose action is None still leads to the prompt, because only Open
				// or Save can be carried out.
				if (showMessage || action == AttachmentDefaultActions.AttachmentActionType.None)
				{
					var tDialog = new RenriVel.Common.UI.TaskDialog.TaskDialog();

					string itemDescription = UIUtils.GetItemDescription(itemType, filename);

					tDialog.WindowTitle = Resources.UI.Controls_base.OpeningMailAttachment;
					tDialog.MainInstruction = Resources.UI.Controls_base.WouldYouLikeToOpenThe;
					tDialog.Content = String.Format(Resources.UI.Controls_base.Name0NType1, filename, itemDescription);
					tDialog.Buttons = new RenriVel.Common.UI.TaskDialog.TaskDialogButton[]
						{
							new RenriVel.Common.UI.TaskDialog.TaskDialogButton((int)MessageResult.Open, Resources.UI.Controls_base.Open),
							new RenriVel.Common.UI.TaskDialog.TaskDialogButton((int)MessageResult.Save, Resources.UI.Controls_base.Save),
							new RenriVel.Common.UI.TaskDialog.TaskDialogButton((int)MessageResult.Cancel, Resources.UI.Controls_base.Cancel)
						};
					tDialog.VerificationFlagChecked = false;
					// Without verification text for dontAsk cases, and with the !dontAsk checks
					// below, no choice is ever stored for executables or for names without an
					// extension.
					tDialog.VerificationText = dontAsk ? null : Resources.UI.Controls_base.DontAskMeAgainForThisExtension;
					// The button ids are the MessageResult values, so the int returned by Show can
					// be compared with them.
					tDialog.DefaultButton = (int)MessageResult.Save;
					tDialog.CustomMainIconList = new RenriVel.Common.UI.ImageList.ImageList();
					tDialog.CustomMainIconList.AddImage(UIUtils.GetItemIcon(itemType, filename, IconReader.IconSize.Large), RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);

					// Cancel, or any other result, matches neither branch below and leaves the
					// attachment untouched.
					int result = tDialog.Show(owner);

					if (result == (int)MessageResult.Open)
					{
						OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
						if (tDialog.VerificationFlagChecked && !dontAsk)
						{
							// The choice is stored only after the action has run, and it replaces
							// any earlier entry for this extension.
							AttachmentDefaultActions.AddAttachmentAction(extension,
								AttachmentDefaultActions.AttachmentActionType.Open);
						}
					}
					else if (result == (int)MessageResult.Save)
					{
						SaveAttachment(owner, attachment, credentialsHost, credentials);
						if (tDialog.VerificationFlagChecked && !dontAsk)
						{
							AttachmentDefaultActions.AddAttachmentAction(extension,
								AttachmentDefaultActions.AttachmentActionType.Save);
						}
					}
				}
				else
				{
					// A remembered action runs without showing any dialog.
					if (action == AttachmentDefaultActions.AttachmentActionType.Open)
					{
						OpenAttachment(owner, attachment, credentialsHost, credentials, fromAddress);
					}
					else if (action == AttachmentDefaultActions.AttachmentActionType.Save)
					{
						SaveAttachment(owner, attachment, credentialsHost, credentials);
					}
				}
			}
		}

		/// <summary>
		/// Open attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		/// <param name="fromAddress">Mail address.</param>
		private static void OpenAttachment(
			IWin32Window owner,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials,
			string fromAddress)
		{
			if (attachment.AttachmentType == AttachmentType.Reference && attachment.ReferenceUri != null)
			{
				UIUtils.OpenUrl(attachment.ReferenceUri);
			}
			else
			{
				Stream stream = Stream.Null;

				// The copy is written under a valid file name inside a temporary subfolder and
				// opened from there.
				string tempFolderName = TemporaryFilesManager.CreateTemporarySubfolder();

				string temporaryFileName = Path.Combine(tempFolderName,
					PathUtils.CreateValidFilename(attachment.Filename));

				// The lambda's owner parameter shadows the method's owner; the progress form runs
				// this delegate while its dialog is shown.
				using (var formProgress = new formProgress(Resources.UI.Mail.OpeningAttachment, async (owner, progressReporter, cancellationToken) =>
				{
					try
					{
						// Calls the running-total overload with the attachment's own size as the
						// total, and then reports 100% and completion itself.
						await SaveAttachmentStreamCopyAsync(progressReporter, attachment, credentialsHost, credentials,
							temporaryFileName, attachment.Size, 0, 0, cancellationToken)
								.ConfigureAwait(false);

						progressReporter.ReportProgress(100);
						progressReporter.ReportCompleted();
					}
					catch (RenriVel.Storage.Application.OperationException ex)
					{
						// Storage operation errors are shown even after cancellation, unlike the
						// filtered SystemException handler below.
						RenriVel.Common.UI.MessageBox.Show(owner, String.Format(
							Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
							Controls_base.AttachmentOpeningFailed, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
					catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
					{
						RenriVel.Common.UI.MessageBox.Show(owner, String.Format(
							Controls_base.ErrorOccurredWhenOpeningAttachment, ex.Message),
							Controls_base.AttachmentOpeningFailed, MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}
				}, true))
				{
					formProgress.ShowDialog(owner);

					// The file is only marked and opened when the progress form was not cancelled.
					if (!formProgress.Cancelled)
					{
						stream.Close();

						try
						{
							// Marking the temporary copy read-only is best effort; if it fails,
							// the file is still opened.
							File.SetAttributes(temporaryFileName, FileAttributes.ReadOnly);
						}
						catch (SystemException) { }

						try
						{
							UIUtils.OpenTempFile(owner, temporaryFileName, fromAddress);
						}
						catch (SystemException ex)
						{
							RenriVel.Common.UI.MessageBox.Show(owner, String.Format(
								Controls_base.ErrorOccurredWhenOpeningAttachment,
								ex.Message), Controls_base.AttachmentOpeningFailed,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
			}
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		private static void SaveAttachment(
			IWin32Window owner,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials)
		{
			// Reference attachments open their URL here too, instead of offering a save dialog.
			if (attachment.AttachmentType == AttachmentType.Reference && attachment.ReferenceUri != null)
			{
				UIUtils.OpenUrl(attachment.ReferenceUri);
			}
			else
			{
				using (SaveFileDialog saveDialog = CreateSaveAttachmentDialog(attachment))
				{
					if (saveDialog.ShowDialog(owner) == DialogResult.OK)
					{
						// The chosen path is remembered and becomes the InitialDirectory of the
						// next save or folder dialog.
						CommonSettings.LastSaveDirectory = saveDialog.FileName;

						SaveAttachment(owner, attachment, credentialsHost, credentials, saveDialog.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		private static async Task SaveAttachmentAsync(
			IWin32Window owner,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials)
		{
			if (attachment.AttachmentType == AttachmentType.Reference && attachment.ReferenceUri != null)
			{
				UIUtils.OpenUrl(attachment.ReferenceUri);
			}
			else
			{
				using (SaveFileDialog saveDialog = CreateSaveAttachmentDialog(attachment))
				{
					// Only the dialog is awaited; the save that follows runs through the modal
					// progress form like the synchronous version.
					if (await CommonUIUtils.ShowDialogAsync(saveDialog, owner) == DialogResult.OK)
					{
						CommonSettings.LastSaveDirectory = saveDialog.FileName;

						SaveAttachment(owner, attachment, credentialsHost, credentials, saveDialog.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Example: "a.pdf" gives the filter "*.pdf|*.pdf|*.*|*.*" with DefaultExt ".pdf"; with no
		/// extension the first pair becomes "*|*".
		/// </summary>
		private static SaveFileDialog CreateSaveAttachmentDialog(IAttachment attachment)
		{
			string filename = PathUtils.CreateValidFilename(attachment.Filename);
			string extension = Path.GetExtension(attachment.Filename);

			var saveDialog = new SaveFileDialog()
			{
			InitialDirectory = CommonSettings.LastSaveDirectory,
			FileName = filename,
			Filter = $"*{extension}|*{extension}|*.*|*.*",
			DefaultExt = extension
			};

			return saveDialog;
		}

		/// <summary>
		/// Save attachment.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		/// <param name="attachment">Attachment.</param>
		/// <param name="credentialsHost">Credentials host.</param>
		/// <param name="credentials">Credentials.</param>
		/// <param name="fileName">New file name.</param>
		private static void SaveAttachment(
			IWin32Window owner,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials,
			string fileName)
		{
			// The timestamps are read before the copy and applied only when the copy completed
			// without throwing.
			bool hasTimestamps = TryGetAttachmentTimestampsUtc(attachment, attachment.ParentItem, out DateTime createTimeUtc, out DateTime changeTimeUtc);

			using (RenriVel.UI.Forms.formProgress formProgress = new RenriVel.UI.Forms.formProgress(Resources.UI.Mail.SavingAttachment, async (owner, progressReporter, cancellationToken) =>
			{
				try
				{
					await SaveAttachmentStreamCopyAsync(progressReporter, attachment,
						credentialsHost, credentials, fileName, cancellationToken);

					if (hasTimestamps)
					{
						TryApplyFileTimestamps(fileName, createTimeUtc, changeTimeUtc);
					}
				}
				catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
				{
					RenriVel.Common.UI.MessageBox.Show(owner, String.Format(
						Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message),
						Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}, true))
			{
				formProgress.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Single-file wrapper: it reports the file name at 0%, copies with the attachment's size
		/// as the total, then reports 100% and completion.
		/// </summary>
		internal static async Task SaveAttachmentStreamCopyAsync(
			IProgressReporter progressReporter,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials,
			string filename,
			CancellationToken cancellationToken)
		{
			progressReporter?.ReportProgress(0, attachment.Filename);

			await SaveAttachmentStreamCopyAsync(progressReporter, attachment,
				credentialsHost, credentials, filename, attachment.Size, 0, 0, cancellationToken)
					.ConfigureAwait(false);

			progressReporter?.ReportProgress(100);
			progressReporter?.ReportCompleted();
		}

		/// <summary>
		/// Returns the updated running totals for multi-file progress. position grows by the bytes
		/// written, totalSize grows by the bytes actually copied when the attachment's size is
		/// unknown (&lt;= 0), and percent never falls and is capped at 100. Example: totalSize
		/// 10000, position 4000 and a 3000-byte file give 70% at its end and return position 7000.
		/// </summary>
		internal static async Task<(long TotalSize, long Position, int Percent)> SaveAttachmentStreamCopyAsync(
			IProgressReporter progressReporter,
			IAttachment attachment,
			string credentialsHost,
			Accounts.Credentials credentials,
			string filename,
			long totalSize,
			long position,
			int percent,
			CancellationToken cancellationToken)
		{
			try
			{
				var attachmentSize = attachment.Size;

				var localPosition = position;
				// Snapshots of the totals at entry; progress inside this call is measured against
				// them, while the returned values are updated separately.
				var localTotalSize = totalSize;

				// Local attachments are copied from their content stream; every other type is
				// downloaded from ReferenceUri.
				if (attachment.AttachmentType == AttachmentType.Local)
				{
					using (var outputStream = File.Open(filename, FileMode.Create, FileAccess.ReadWrite))
					using (Stream inputStream = attachment.ContentStream)
					{
						bool unknownSize = attachmentSize <= 0;

						using (ArrayPool<byte>.Shared.Rent(4096, out byte[] buffer))
						{
							int cnt;

							// Reads at most 4096 bytes per call whatever the length of the rented
							// array, and stops when ReadAsync returns 0.
							while ((cnt = await inputStream.ReadAsync(buffer, 0, 4096, cancellationToken)
								.ConfigureAwait(false)) > 0)
							{
								outputStream.Write(buffer, 0, cnt);

								long totalSizeLocal = localTotalSize;

								if (unknownSize)
								{
									totalSizeLocal += cnt;
									// For an unknown size, attachmentSize starts at zero or below
									// and accumulates the bytes read, so the total can be extended
									// after the loop.
									attachmentSize += cnt;
								}

								if (totalSizeLocal > 0)
								{
									// Math.Max keeps the reported percentage from moving
									// backwards; example: position 1000, a 500-byte chunk and
									// total 3000 give 50.
									percent = Math.Min(100, Math.Max(percent, (int)((localPosition + cnt) * 100 / totalSizeLocal)));

									progressReporter?.ReportProgress(percent);
								}

								localPosition += cnt;
							}

							await outputStream.FlushAsync(cancellationToken);

							// The amount added is taken from the input stream's Position, not from
							// localPosition.
							position += inputStream.Position;

							// Extending the total by the real byte count keeps later percentages
							// in a multi-file run relative to what was actually written.
							if (unknownSize && attachmentSize > 0)
							{
								totalSize += attachmentSize;
							}
						}
					}
				}
				else
				{
					long bytesReceived = 0;

					// A null or malformed ReferenceUri throws here; the outer catch deletes the
					// target file and rethrows.
					Uri uri = new Uri(attachment.ReferenceUri);

					using (var client = new WebClient())
					{
						// Credentials are attached only when the URI host equals the credentials
						// host, compared case-insensitively.
						if (credentials != null && uri.Host.Equals(credentialsHost, StringComparison.InvariantCultureIgnoreCase))
						{
							client.Credentials = credentials.GetCredentials(uri, true);
						}

						client.Headers.Add("user-agent", BrandingUtils.UserAgent);

						// e.BytesReceived is cumulative for this download; events raised after
						// cancellation are ignored so that progress stops moving.
						client.DownloadProgressChanged += (s, e) =>
						{
							if (cancellationToken.IsCancellationRequested)
								return;

							bytesReceived = e.BytesReceived;

							// When the size is unknown, the bytes received so far are added to the
							// total; example: total 10000, position 4000 and 3000 received give
							// 70%.
							long totalSizeLocal = localTotalSize +
								(attachmentSize <= 0 ? e.BytesReceived : 0);

							if (totalSizeLocal > 0)
							{
								percent = Math.Min(100, Math.Max(percent, (int)((localPosition + bytesReceived) * 100 / totalSizeLocal)));

								progressReporter?.ReportProgress(percent);
							}
						};

						// Cancelling the token aborts the WebClient transfer; disposing the
						// registration detaches the callback once the download ends.
						using (CancellationTokenRegistration _ = cancellationToken.Register(() =>
						{
							client.CancelAsync();
						}))
						{
							await client.DownloadFileTaskAsync(uri, filename)
								.ConfigureAwait(false);

							// Makes cancellation surface as an exception even if the download task
							// itself finished without one.
							cancellationToken.ThrowIfCancellationRequested();

							localPosition = bytesReceived;

							position += bytesReceived;

							// An unknown size is replaced by the byte count actually received, as
							// in the local branch.
							if (attachmentSize <= 0 && bytesReceived > 0)
							{
								totalSize += bytesReceived;
							}
						}
					}
				}

				return (totalSize, position, percent);
			}
			catch
			{
				// Any failure, cancellation included, removes the partial file; an error during
				// the delete is ignored and the original exception is rethrown.
				try
				{
					File.Delete(filename);
				}
				catch (SystemException) { }

				throw;
			}
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		public static void SaveAttachments(IWin32Window owner, IEnumerable<IAttachmentsItem> items)
		{
			// Asks for a target folder, remembers it, and then saves every attachment of the items
			// into it.
			using (var dialog = CreateSaveAttachmentsFolderDialog())
			{
				if (dialog.ShowDialog(owner) == DialogResult.OK)
				{
					CommonSettings.LastSaveDirectory = dialog.SelectedPath;

					SaveAttachments(owner, items, dialog.SelectedPath);
				}
			}
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		public static void SaveAttachments(IWin32Window owner, IAttachmentsItem item)
		{
			SaveAttachments(owner, new[] { item });
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		public static async Task SaveAttachmentsAsync(IWin32Window owner, IEnumerable<IAttachmentsItem> items)
		{
			using (var dialog = CreateSaveAttachmentsFolderDialog())
			{
				if (await dialog.ShowDialogAsync(owner) == DialogResult.OK)
				{
					CommonSettings.LastSaveDirectory = dialog.SelectedPath;

					SaveAttachments(owner, items, dialog.SelectedPath);
				}
			}
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		public static Task SaveAttachmentsAsync(IWin32Window owner, IAttachmentsItem item)
		{
			return SaveAttachmentsAsync(owner, new[] { item });
		}

		/// <summary>
		/// Save attachments.
		/// </summary>
		public static void SaveAttachments(
			IWin32Window owner,
			IEnumerable<IAttachmentsItem> items,
			string directory)
		{
			// No saved-file list is collected, and dontAsk is false, so the user is asked about
			// files that already exist.
			using (var formProgress = new formProgress(Resources.UI.Mail.SavingAttachment, async (owner, progressReporter, cancellationToken) =>
			{
				try
				{
					await PerformSaveAttachmentsAsync(owner, progressReporter, items, null, directory, false,
						cancellationToken).ConfigureAwait(false);
				}
				catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
				{
					RenriVel.Common.UI.MessageBox.Show(owner, String.Format(
						Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message),
						Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}, true))
			{
				formProgress.ShowDialog(owner);
			}
		}

		private static FolderBrowserDialogEx CreateSaveAttachmentsFolderDialog()
		{
			return new FolderBrowserDialogEx
			{
				SelectedPath = CommonSettings.LastSaveDirectory,
				Prompt = Resources.UI.Forms.Save
			};
		}

		/// <summary>
		/// Save attachments to directory.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		private static async Task PerformSaveAttachmentsAsync(
			IWin32Window owner,
			IProgressReporter progressReporter,
			IEnumerable<IAttachmentsItem> items,
			List<(IAttachmentsItem Item, IAttachment Attachment, string FileName)> saved,
			string directory,
			bool dontAsk,
			CancellationToken cancellationToken)
		{
			// The first pass sizes the whole job. An unknown size counts as 1 byte so that the
			// total stays non-zero; example: sizes 2000, -1 and 3000 give total 5001 and count 3.
			// The items are enumerated twice, so the sequence must be re-enumerable.
			long total = 0;
			int count = 0;

			foreach (IAttachmentsItem item in items)
			{
				foreach (IAttachment attachment in item.Attachments)
				{
					total += attachment.Size >= 0 ? attachment.Size : 1;
					count++;
				}
			}

			long written = 0;
			int percent = 0;
			// The first unnamed attachment keeps the name "attachment"; each later one gets a
			// substitute name before the existence check.
			int unnamed = 0;

			// Shared across the loop and passed by ref, so a "don't ask again" answer from one
			// prompt applies to the remaining files.
			PathUtils.ExistingFileAction? defaultAction = null;

			foreach (IAttachmentsItem item in items)
			{
				// Credentials are resolved once per item and reused for all of its attachments.
				CommonOperations.GetCredentials(item, out string credentialsHost, out Credentials credentials);

				foreach (IAttachment attachment in item.Attachments)
				{
					cancellationToken.ThrowIfCancellationRequested();

					string fileName = Path.Combine(directory,
						PathUtils.CreateValidFilename(attachment.Filename ?? "attachment"));

					if (dontAsk)
					{
						// In dontAsk mode an existing file is never overwritten; a substitute name
						// is used instead of a prompt.
						fileName = PathUtils.GetSubstituteFileNameIfExists(fileName);
					}
					else
					{
						if (String.IsNullOrEmpty(attachment.Filename))
						{
							if (unnamed++ > 0)
							{
								fileName = PathUtils.GetSubstituteFileNameIfExists(fileName);
							}
						}

						if (PathUtils.ExistingFileAction.Skip == PathUtils.AskIfFileExists(owner, ref fileName,
							count > 1, dontAskAgain: ref defaultAction))
						{
							// A skipped attachment writes nothing and leaves written unchanged, so
							// the bar ends short of 100% until the final report below.
							continue;
						}
					}

					// The guard avoids dividing by a zero total. After this report, the copy
					// returns the running totals that carry into the next attachment.
					if (written < total)
					{
						progressReporter.ReportProgress((int)(written * 100 / total), attachment.Filename);
					}

					(total, written, percent) = await SaveAttachmentStreamCopyAsync(progressReporter, attachment,
							credentialsHost, credentials, fileName, total, written, percent, cancellationToken)
						.ConfigureAwait(false);

					if (TryGetAttachmentTimestampsUtc(attachment, item, out DateTime createTimeUtc, out DateTime changeTimeUtc))
					{
						TryApplyFileTimestamps(fileName, createTimeUtc, changeTimeUtc);
					}

					// saved is null when called from SaveAttachments, so nothing is recorded
					// there.
					saved?.Add((item, attachment, fileName));
				}
			}

			progressReporter.ReportProgress(100);
			progressReporter.ReportCompleted();
		}

		/// <summary>
		/// Picks the file times from the owning item. Mail gives only a change time (its
		/// origination date), while contacts, schedule objects and notes give created and modified
		/// times. A missing one takes the other's value; example: a contact with no Created and
		/// Updated X gets X for both. Returns false when neither is known.
		/// </summary>
		private static bool TryGetAttachmentTimestampsUtc(
			IAttachment attachment,
			IAttachmentsItem parentItem,
			out DateTime createTimeUtc,
			out DateTime changeTimeUtc)
		{
			DateTime? created = null;
			DateTime? updated = null;

			// An explicitly passed parent item takes precedence over the attachment's own
			// ParentItem.
			IAttachmentsItem mailItem = parentItem ?? attachment.ParentItem;

			if (mailItem is IMail mail)
			{
				// The origination date is not checked against default, so mail always yields a
				// change time.
				DateTime originationDate = mail.Envelope.OriginationDate;
				updated = originationDate.ToUniversalTime();
			}
			else if (mailItem is IContact contact)
			{
				created = ToNullableUtc(contact.Created);
				updated = ToNullableUtc(contact.Updated);
			}
			else if (mailItem is IScheduleObject scheduleObject)
			{
				created = ToNullableUtc(scheduleObject.Created);
				updated = ToNullableUtc(scheduleObject.LastModified);
			}
			else if (mailItem is INote note)
			{
				created = ToNullableUtc(note.Created);
				updated = ToNullableUtc(note.LastModified);
			}

			if (!created.HasValue && !updated.HasValue)
			{
				createTimeUtc = default;
				changeTimeUtc = default;
				return false;
			}

			DateTime? fallback = created ?? updated;

			createTimeUtc = created ?? fallback!.Value;
			changeTimeUtc = updated ?? fallback!.Value;

			return true;
		}

		private static DateTime? ToNullableUtc(DateTime value)
		{
			// default(DateTime) is treated as "not set" and becomes null; other values are
			// converted to UTC.
			return value == default ? null : value.ToUniversalTime();
		}

		private static void TryApplyFileTimestamps(string fileName, DateTime? createTimeUtc, DateTime? changeTimeUtc)
		{
			// Missing files and the absence of any time are skipped; errors from setting the times
			// are ignored, so the saved file is kept.
			if (!File.Exists(fileName))
				return;

			if (!createTimeUtc.HasValue && !changeTimeUtc.HasValue)
				return;

			DateTime? fallback = createTimeUtc ?? changeTimeUtc;

			DateTime creationUtc = createTimeUtc ?? fallback!.Value;
			DateTime modificationUtc = changeTimeUtc ?? fallback!.Value;

			try
			{
				File.SetCreationTimeUtc(fileName, creationUtc);
				File.SetLastWriteTimeUtc(fileName, modificationUtc);
			}
			catch (SystemException) { }
		}

		/// <summary>
		/// Download attachments.
		/// </summary>
		/// <param name="owner">Owner modal dialog.</param>
		public static void DownloadAttachments(IWin32Window owner, IEnumerable<MimePartAttachment> items)
		{
			using (RenriVel.UI.Forms.formProgress formProgress = new RenriVel.UI.Forms.formProgress(Resources.UI.Mail.Downloading, async (owner, progressReporter, cancellationToken) =>
			{
				try
				{
					await DownloadAttachmentsAsync(owner, progressReporter, items, cancellationToken).ConfigureAwait(false);
				}
				catch (Storage.Application.Mail.NotDownloadedException)
				{
					RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Mail.TheAttachmentCannotBeDownloaded, Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				catch (SystemException ex) when (!cancellationToken.IsCancellationRequested)
				{
					RenriVel.Common.UI.MessageBox.Show(owner, String.Format(Controls_base.ErrorOccurredWhenSavingAttachment, ex.Message), Controls_base.AttachmentSavingFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}, true))
			{
				formProgress.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Forces each attachment's content to be fetched by reading its stream to the end and
		/// discarding the bytes, while reporting progress.
		/// </summary>
		private static async Task DownloadAttachmentsAsync(IWin32Window owner, IProgressReporter progressReporter, IEnumerable<MimePartAttachment> items, CancellationToken cancellationToken)
		{
			long total = 0;
			int count = 0;

			foreach (MimePartAttachment attachment in items)
			{
				// Only content not known to be downloaded (false or null) counts toward the total;
				// unknown sizes count as 1.
				if (attachment.IsContentDownloaded != true)
				{
					total += attachment.Size >= 0 ? attachment.Size : 1;
					count++;
				}
			}

			long written = 0;
			int percent = 0;

			foreach (MimePartAttachment attachment in items)
			{
				cancellationToken.ThrowIfCancellationRequested();

				if (written < total)
				{
					progressReporter.ReportProgress((int)(written * 100 / total), attachment.FileName);
				}

				using (Stream inputStream = attachment.ContentStream)
				{
					using (var progressStream = new ProgressReportReadStream(inputStream,
						cnt =>
						{
							// Every stream read adds to written, including those of attachments
							// excluded from the total, which is why the percentage is clamped.
							written += cnt;

							int newPercent = (int)Math.Clamp(written * 100 / total, 0, 100);

							// Only increases are reported, so the bar never moves backwards.
							if (newPercent > percent)
							{
								percent = newPercent;
								progressReporter.ReportProgress(percent, attachment.FileName);
							}
						}))
					{
						// The copy target is Stream.Null: the bytes only drive the read and the
						// counting callback, and nothing is stored.
						await progressStream.CopyToAsync(Stream.Null, 65536, cancellationToken).ConfigureAwait(false);
					}
				}
			}

			progressReporter.ReportProgress(100);
			progressReporter.ReportCompleted();
		}

		/// <summary>
		/// Preview attachments.
		/// </summary>
		public static bool PreviewAttachments(IWin32Window owner, IEnumerable<IAttachment> attachments)
		{
			// Wraps each attachment without a parent, so saving from the preview falls back to the
			// attachment's ParentItem for credentials.
			return PreviewPanel.Preview(attachments.Select(attachment => new PreviewWrapper(attachment)), null);
		}

		/// <summary>
		/// Convert attachment items to mail attachments.
		/// </summary>
		/// <param name="attachmentItem">Attachment item.</param>
		/// <returns>Mail attachments.</returns>
		public static List<Attachment> ConvertToMailAttachments(IAttachmentsItem attachmentItem)
		{
			// Runs the conversion as a long operation; a null result is replaced by an empty list.
			return Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Mail.SavingAttachment,
				ct => baseInstance.ConvertToMailAttachments(attachmentItem, ct)) ?? new List<Attachment>();
		}

		/// <summary>
		/// Supplies the program-wide long-operation service, interaction controller and account
		/// manager to the shared base operations.
		/// </summary>
		private class DesktopBaseCommonOperations : BaseCommonOperations
		{
			public DesktopBaseCommonOperations()
				: base(Program.LongOperationService, Program.InteractionController,
					Program.AccountManager)
			{
			}
		}

		/// <summary>
		/// One instance serves every static call in this class.
		/// </summary>
		private static readonly DesktopBaseCommonOperations baseInstance =
			new DesktopBaseCommonOperations();

		/// <summary>
		/// Adapts an attachment to the preview panel's content interface; the title and file name
		/// fall back to "Untitled".
		/// </summary>
		public class PreviewWrapper : IContent
		{
			private IAttachment attachment;
			private IAttachmentsItem parent;

			public string Title => attachment.Filename ?? "Untitled";
			public string Filename => attachment.Filename ?? "Untitled";

			public PreviewWrapper(IAttachment attachment, IAttachmentsItem parent = null)
			{
				this.attachment = attachment;
				this.parent = parent;
			}

			public void Save(string path, SaveCompletionHandler completionHandler,
				CancellationToken cancellationToken)
			{
				try
				{
					// Does not block: the continuation hands the saved path to the mail preview's
					// PDF conversion, which invokes completionHandler with the output path or an
					// error.
					CommonOperations.SaveAttachmentWithoutProgress(parent ?? attachment.ParentItem, attachment,
						path, cancellationToken)
						.ContinueWith(_ =>
						{
							Mail.CommonOperations.PreviewWrapper.ConvertToPdfIfNecessary(path, (outPath, error) =>
							{
								completionHandler.Invoke(outPath, error);
							});
						});
				}
				catch (Exception ex)
				{
					// Reports only exceptions that escape the call itself; the outcome of the task
					// goes through the continuation.
					completionHandler.Invoke(null, ex);
				}
			}
		}

		/// <summary>
		/// Preview content that carries a fixed error: Save writes nothing, it just reports the
		/// given path and the stored exception.
		/// </summary>
		public class DummyPreview : IContent
		{
			private string title;
			private string filename;
			private string path;
			private Exception exception;

			public DummyPreview(string title, string filename, string path, Exception exception)
			{
				this.title = title;
				this.filename = filename;
				this.path = path;
				this.exception = exception;
			}

			public string Title => title;

			public string Filename => filename;

			public void Save(string path, SaveCompletionHandler completionHandler, CancellationToken cancellationToken)
			{
				// The handler is invoked on a thread-pool task, so it runs after Save has
				// returned.
				Task.Run(() => completionHandler.Invoke(path, this.exception));
			}
		}
	}

	/// <summary>The buttons of the open-or-save prompt for an attachment.</summary>
	internal enum MessageResult
	{
		/// <summary>
		/// These values double as the task dialog button ids and are compared with the result of
		/// Show.
		/// </summary>
		Open = 1,
		Save = 2,
		Cancel = 3
	}

	/// <summary>
	/// The remembered action per attachment file extension ("don't ask me again for this extension"), kept in the
	/// settings as "extension=Action" entries separated by ';'.
	/// </summary>
	internal static class AttachmentDefaultActions
	{
		public enum AttachmentActionType
		{
			None,
			Open,
			Save
		}

		public sealed class AttachmentAction
		{
			public AttachmentAction(string extension, AttachmentActionType action)
			{
				Extension = extension;
				Action = action;
			}

			public string Extension { get; }

			public AttachmentActionType Action { get; }
		}

		public static List<AttachmentAction> GetAttachmentActions()
		{
			var actions = new List<AttachmentAction>();
			// A null setting yields an empty list; empty segments such as those from a trailing
			// ';' are dropped.
			foreach (string entry in (Program.Settings.DefaultAttachmentActions ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// The last '=' splits the entry, and separator > 0 requires a non-empty extension;
				// example: "pdf=Open;zip=Save" gives two entries, and an entry with an unknown
				// action name is skipped.
				int separator = entry.LastIndexOf('=');
				if (separator > 0 && Enum.TryParse(entry.Substring(separator + 1), out AttachmentActionType action))
					actions.Add(new AttachmentAction(entry.Substring(0, separator), action));
			}
			return actions;
		}

		/// <summary>Remembers the action for the extension, in place of one remembered before.</summary>
		public static void AddAttachmentAction(string extension, AttachmentActionType action)
		{
			var actions = GetAttachmentActions();
			// Removes any entry for the same extension, compared with current culture and ignoring
			// case, so each extension keeps at most one action.
			actions.RemoveAll(a => a.Extension.Equals(extension, StringComparison.CurrentCultureIgnoreCase));
			actions.Add(new AttachmentAction(extension, action));
			// Rewrites the whole setting with the new entry last; entries that did not parse are
			// not written back.
			Program.Settings.DefaultAttachmentActions = string.Join(";", actions.Select(a => a.Extension + "=" + a.Action));
		}
	}
}
