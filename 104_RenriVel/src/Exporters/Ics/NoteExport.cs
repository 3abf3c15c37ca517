/*
 * Writes notes to disk as a background-worker job. The constructor picks one of three layouts: one
 * file per note inside a directory per folder, all notes of the chosen folders in one file, or a
 * given list of notes in one file as HTML, plain text or each note's own serialized form.
 * ImportDataWorker first gets the amount of work from CalculateTotalCount, which for folders
 * synchronizes each note folder and waits for that to finish. It then walks the notes, raising the
 * shared alreadyDone counter and reporting progress as a percentage of totalCount at most about
 * every 250 ms. Cancellation is checked before each note, and file errors are shown in a message
 * box instead of being rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Note;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Exporters.Ics;

/// <summary>
/// Exports notes to a plaintext, html or ics file.
/// </summary>
public class NoteExport : IExporterJob
{
	/// <summary>
	/// Set once by CalculateTotalCount at the start of ImportDataWorker and used as the divisor of
	/// every percentage; it is never zero when used, because ImportDataWorker returns early on
	/// zero.
	/// </summary>
	private long totalCount;
	/// <summary>
	/// Number of notes handled so far, shared by ImportDataWorker and ExportFolder; it also counts
	/// a note whose file failed to save in ExportFolder.
	/// </summary>
	private long alreadyDone;

	private readonly string destination;
	private readonly ItemExportType exportType;
	private readonly ExportFormat exportFormat;
	/// <summary>
	/// Empty by default, so the constructor that fills only the other collection still leaves this
	/// one non-null.
	/// </summary>
	private readonly ICollection<Folder> sourceFolders = Array.Empty<Folder>();
	private readonly ICollection<INote> notes = Array.Empty<INote>();

	/// <summary>
	/// Initialize NotesExport.
	/// </summary>
	/// <param name="notes">Notes to be exported.</param>
	/// <param name="exportFormat">Format in which the notes are written.</param>
	/// <param name="destination">File where notes should be exported.</param>
	public NoteExport(ICollection<INote> notes, ExportFormat exportFormat, string destination)
	{
		// The note-list constructor always uses SeparatedItems, which writes every note into the
		// one destination file; exportFormat chooses how each note is written.
		this.exportType = ItemExportType.SeparatedItems;
		this.notes = notes;
		this.exportFormat = exportFormat;
		this.destination = destination;
	}

	/// <summary>
	/// Initialize NotesExport.
	/// </summary>
	/// <param name="checkedfolders">Folders to export.</param>
	/// <param name="exportType">Type of export.</param>
	/// <param name="destination">File/Directory denoting where to put export.</param>
	public NoteExport(ICollection<Folder> checkedfolders, ItemExportType exportType, string destination)
	{
		// exportFormat keeps its default value here; only the SeparatedItems branch reads it.
		this.exportType = exportType;
		this.destination = destination;
		this.sourceFolders = checkedfolders;
	}

	private long CalculateTotalCount(BackgroundWorker worker, DoWorkEventArgs workEventArgs)
	{
		// A given list of notes needs no synchronization, so its size is the total.
		if (exportType == ItemExportType.SeparatedItems)
		{
			return notes.Count;
		}

		// when exporting a folder, we want to display progress, but first we have to know how many notes we actually have in data to export - unread notes are not loaded until the folder gets synchronized (opened for the first time since application started).
		long ret = 0;
		// Counts folders whose synchronization callback has not run yet; the event is set when
		// this drops back to zero.
		int completedCounter = 0;
		ManualResetEvent completedEvent = new ManualResetEvent(false);
		foreach (Folder folder in sourceFolders)
		{
			if ((folder.Type & FolderType.Note) != 0)
			{
				Folder folderReference = folder;
				Interlocked.Increment(ref completedCounter);
				// Clears a Set left by a callback that already finished for an earlier folder, so
				// the wait below ends only after the last pending callback.
				completedEvent.Reset();
				folder.NoteItems.Synchronize(delegate (CompletionEventArgs a)
				{
					Interlocked.Add(ref ret, folderReference.NoteItems.Count); // I found out when cancelling and reaching 100% that during sync the collection size can increase - so the count will be out-of-sync, especially in the progress-bar. I use Add and temp variable to eliminate this difference
					if (Interlocked.Decrement(ref completedCounter) == 0)
					{
						completedEvent.Set();
					}
				});
			}
		}
		// Nothing is pending when there is no note folder or every callback ran before Synchronize
		// returned; the sum is then returned at once, e.g. two folders of 3 and 5 notes give 8.
		if (Volatile.Read(ref completedCounter) == 0)
		{
			return Interlocked.Read(ref ret);
		}
		// Waits in one-second slices so a cancellation request is noticed within about a second;
		// cancelling returns 0, which makes ImportDataWorker return at once.
		while (!completedEvent.WaitOne(1000, false))
		{
			if (worker.CancellationPending)
			{
				workEventArgs.Cancel = true;
				return 0;
			}
		}
		return ret;
	}

	/// <summary>
	/// Exports notes.
	/// </summary>
	public void ImportDataWorker(IWin32Window owner, BackgroundWorker worker, DoWorkEventArgs e, CancellationToken cancellationToken)
	{
		try
		{
			totalCount = CalculateTotalCount(worker, e);
			// Returns with no completion report when there is nothing to export or when counting
			// was cancelled.
			if (totalCount == 0)
			{
				return;
			}

			switch (exportType)
			{
				case ItemExportType.SeparatedFiles:
					{
						Directory.CreateDirectory(destination);
						foreach (Folder node in sourceFolders)
						{
							if ((node.Type & FolderType.Note) != 0)
							{
								// Each note folder gets its own subdirectory under the destination
								// root created above.
								string exportDestination = ExportUtils.CreateDirectoryForFolder(node, destination);
								// ExportFolder returns false only on cancellation; the loop then
								// stops after reporting the partial count.
								e.Cancel = !ExportFolder(worker, node, exportDestination);
								if (e.Cancel)
								{
									string txt = string.Format(RenriVel.Resources.Exporters.Eml.CancelledCompleted01, alreadyDone, totalCount);
									// Integer percentage, e.g. 30 of 120 done gives 25; Math.Min
									// keeps it at 100 or below when more notes turn up than were
									// counted.
									int proc = (int)Math.Min((long)(alreadyDone * 100 / totalCount), (long)100);
									worker.ReportProgress(proc, txt);
									break;
								}
							}
						}
						break;
					}
				case ItemExportType.SingleFile:
					{
						try
						{
							// FileMode.Create overwrites an existing file, and UTF8Encoding(false)
							// writes no byte-order mark.
							using (Stream stream = File.Open(this.destination, FileMode.Create, FileAccess.Write))
							using (TextWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
							{
								foreach (Folder node in sourceFolders)
								{
									// Reset for each folder, so the first note of every folder is
									// reported at once.
									DateTime progressReportedTime = DateTime.MinValue;
									if ((node.Type & FolderType.Note) != 0)
									{
										foreach (NoteItem item in node.NoteItems)
										{
											if (worker.CancellationPending)
											{
												e.Cancel = true;
												// Returning leaves the using blocks, which closes
												// the file, and skips the final completion report.
												return;
											}

											item.vNote.Write(writer);
											alreadyDone++;

											if ((DateTime.UtcNow - progressReportedTime).TotalMilliseconds > 250)
											{
												string txt = string.Format(RenriVel.Resources.Exporters.Eml.ExportingFolder0Completed12, node.DisplayPath, alreadyDone, totalCount);
												int proc = (int)System.Math.Min((long)(alreadyDone * 100 / totalCount), (long)100);
												worker.ReportProgress(proc, txt);
												progressReportedTime = DateTime.UtcNow;
											}
										}
									}
								}
							}
						}
						catch (SystemException exception)
						{
							// The error is shown and not rethrown; e.Cancel stays false, so the
							// completion report below still runs with the count reached.
							MessageBox.Show(string.Format(RenriVel.Resources.UI.Note.ErrorWhenSavingNotes, this.destination, exception.Message), RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}

						break;
					}
				case ItemExportType.SeparatedItems:
					{
						try
						{
							using (FileStream stream = File.Open(destination, FileMode.Create, FileAccess.Write))
							using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
							{
								DateTime progressReportedTime = DateTime.MinValue;

								foreach (INote note in notes)
								{
									if (worker.CancellationPending)
									{
										e.Cancel = true;
										return;
									}

									// HTML is written by an async method waited on synchronously,
									// since this worker method is synchronous. Other formats write
									// the note's vNote when present; a note without one writes
									// nothing but is still counted.
									switch (exportFormat)
									{
										case ExportFormat.HTML:
											WriteNoteToHtml(writer, note, cancellationToken).GetAwaiter().GetResult();
											break;
										case ExportFormat.Plain:
											WriteNoteToPlaintext(writer, note, cancellationToken);
											break;
										default:
											note.vNote?.Write(writer);
											break;
									}

									alreadyDone++;

									if ((DateTime.UtcNow - progressReportedTime).TotalMilliseconds > 250)
									{
										string nodeDisplayPath = string.Empty;
										// Only a NoteItem with a folder supplies a folder path;
										// other notes show an empty one.
										if (note is NoteItem noteItem && noteItem.Folder != null)
										{
											nodeDisplayPath = noteItem.Folder.DisplayPath;
										}
										string txt = string.Format(RenriVel.Resources.Exporters.Eml.ExportingFolder0Completed12, nodeDisplayPath, alreadyDone, totalCount);
										int proc = (int)System.Math.Min((long)(alreadyDone * 100 / totalCount), (long)100);
										worker.ReportProgress(proc, txt);
										progressReportedTime = DateTime.UtcNow;
									}
								}
							}
						}
						catch (SystemException exception)
						{
							MessageBox.Show(string.Format(RenriVel.Resources.UI.Note.ErrorWhenSavingNotes, this.destination, exception.Message), RenriVel.Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}

						break;
					}
			}

			// Also reached after a file error that was shown and not rethrown.
			if (!e.Cancel)
			{
				string txt = string.Format(RenriVel.Resources.Exporters.Eml.ExportCompleted01, alreadyDone, totalCount);
				int proc = (int)Math.Min((long)(alreadyDone * 100 / totalCount), (long)100);
				worker.ReportProgress(proc, txt);
			}
		}
		catch (Exception exception)
		{
			// Any other failure marks the run as cancelled before the error is shown.
			e.Cancel = true;
			MessageBox.Show(string.Format(RenriVel.Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, exception.Message), RenriVel.Resources.Exporters.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	private bool ExportFolder(BackgroundWorker worker, Folder folder, string directory)
	{
		if ((folder.Type & FolderType.Note) != 0)
		{
			DateTime progressReportedTime = DateTime.MinValue;
			foreach (NoteItem item in folder.NoteItems)
			{
				if (worker.CancellationPending)
				{
					return false;
				}

				string generatedName = RenriVel.UI.Notes.CommonOperations.GenerateFilename(item);
				string path = PathUtils.GenerateUnique(directory, generatedName);
				try
				{
					using (FileStream stream = File.Open(path, FileMode.Create, FileAccess.Write))
					using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
					{
						item.vNote.Write(writer);
					}
				}
				catch (SystemException exception)
				{
					// A note that fails to save is reported and skipped, and the loop goes on with
					// the next one.
					MessageBox.Show(string.Format(RenriVel.Resources.UI.Note.ErrorWhenSavingNote, path, exception.Message), RenriVel.Resources.UI.Schedule_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				alreadyDone++;
				if ((DateTime.UtcNow - progressReportedTime).TotalMilliseconds > 250)
				{
					string txt = string.Format(RenriVel.Resources.Exporters.Eml.ExportingFolder0Completed12, folder.DisplayPath, alreadyDone, totalCount);
					int proc = (int)System.Math.Min((long)(alreadyDone * 100 / totalCount), (long)100);
					worker.ReportProgress(proc, txt);
					progressReportedTime = DateTime.UtcNow;
				}
			}
		}
		// Also true for a folder that is not a note folder, which is skipped without writing
		// anything.
		return true;
	}

	/// <summary>
	/// Name of exporting class.
	/// </summary>
	public string Name
		=> this.exportType switch
		{
			ItemExportType.SeparatedFiles => RenriVel.Resources.Exporters.Eml.ExportingToFolder,
			_ => RenriVel.Resources.Exporters.Exporters_base.ExportingToFile,
		};

	/// <summary>
	/// Hands the shared HTML writer the application-wide category and emoticon handlers, plus the
	/// attachment downloader below.
	/// </summary>
	private static async Task WriteNoteToHtml(TextWriter writer, INote note, CancellationToken cancellationToken)
		=> await RenriVel.Exporters.Notes.NoteExport.WriteNoteToHtml(Program.CategoryManager, Program.EmoticonManager.ConvertEmoticonsToTextInHtmlFragment, DownloadAttachmentToStream, writer, note, cancellationToken);

	private static async Task<Stream> DownloadAttachmentToStream(IAttachment attachment)
	{
		// The attachment is saved to a temporary file named after its filename and then reopened,
		// and the open stream goes to the caller; the download passes CancellationToken.None.
		string tmpFileCreated = TemporaryFilesManager.GetTemporaryFileName(attachment.Filename, true);

		await RenriVel.UI.Attachments.CommonOperations.SaveAttachmentWithoutProgress(attachment.ParentItem, attachment, tmpFileCreated, CancellationToken.None);

		return new FileStream(tmpFileCreated, FileMode.Open);
	}

	/// <summary>
	/// Writes a Title line, a Categories line only when there are categories, a blank line, the
	/// HTML body turned into plain text and, if there are attachments, a "---" line followed by one
	/// filename per line. Lines end with "\n" on every platform.
	/// </summary>
	private static void WriteNoteToPlaintext(TextWriter writer, INote note, CancellationToken cancellationToken)
	{
		writer.WriteI($"Title: {note.Title}\n");
		writer.Flush();

		List<string> categoryNames = note.CategoryNames.ToList();
		if (categoryNames.Count > 0)
		{
			writer.WriteI($"Categories: {string.Join(", ", categoryNames)}\n");
		}
		writer.Flush();

		writer.WriteI($"\n{HtmlConversion.HtmlConversion.MakePlainTextFromHtml(note.Body, false)}\n");

		if (note.Attachments.Any())
		{
			writer.Write("---\n");
			foreach (IAttachment attachment in note.Attachments)
			{
				writer.WriteI($"{attachment.Filename}\n");
			}
		}

		writer.Flush();
	}
}
