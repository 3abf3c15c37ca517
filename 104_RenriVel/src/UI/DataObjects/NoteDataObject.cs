/*
 * Packages notes for the clipboard and drag-and-drop, and takes pasted or dropped data back into a
 * note folder. The constructor stores the same notes three ways: as file descriptors whose content
 * is built only when requested, as an in-process list under a private key, and as plain text. On
 * paste, that in-process list is tried first, and its notes are moved or copied. Otherwise dropped
 * file paths or promised files are routed through Import, which sorts them into note files and
 * calendar files and runs one modal progress import for each group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Note;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Note.Data;
using RenriVel.Streams;
using RenriVel.UI.Commands;
using RenriVel.UI.Forms;
using RenriVel.UI.Importers;
using RenriVel.Utils;
using RenriVel.VObject;
using RenriVel.Import.Ics;

namespace RenriVel.UI.DataObjects
{
    internal class NoteDataObject : BaseDataObject
    {
        private const string DataObjectKey = "NoteItems";

        /// <summary>
        /// Each item is cast to NoteItem, so any other INote implementation throws here. The items
        /// sequence is enumerated three times, once for descriptors, once for the stored list and
        /// once for the text.
        /// </summary>
        private NoteDataObject(IEnumerable<INote> items)
        {
            List<FileDescriptor> descriptors = new List<FileDescriptor>();

            foreach (INote item in items)
            {
                NoteItem itemCopy = (NoteItem) item;
                string extension = ".note";

                // A note whose original parsed object is a Journal is offered as an .ics file; all
                // others get .note.
                if (itemCopy.OriginalvNote != null && itemCopy.OriginalvNote is Journal)
                    extension = ".ics";

                // A default Created or LastModified becomes a null time rather than being
                // converted to UTC.
                FileDescriptor fd = new FileDescriptor
                {
                    Name = item.Title + extension,
                    CreateTimeUtc = item.Created == default
                        ? default(DateTime?)
                        : item.Created.ToUniversalTime(),
                    ChangeTimeUtc = item.LastModified == default
                        ? default(DateTime?)
                        : item.LastModified.ToUniversalTime()
                };

                // The note body is composed only when a drop target asks for the stream, so it
                // reflects the note's state at that moment.
                fd.GetStream = () =>
                {
                    string note = itemCopy.vNote.Compose();

                    ScatteredMemoryStream stream =
                        new ScatteredMemoryStream(Encoding.UTF8.GetBytes(note));

                    return stream;
                };

                descriptors.Add(fd);
            }

            // Set as file group descriptors
            SetData(descriptors.ToArray());
            // The private key carries the live note objects, which is what PasteFromDataObject and
            // GetNotes read back.
            SetData(DataObjectKey, new List<INote>(items));

            StringBuilder sb = new StringBuilder();

            // Each note contributes its title, created and modified times, and a blank separator
            // line.
            foreach (INote item in items)
            {
                sb.AppendLine(item.Title);
                sb.AppendLine(DateTimeUtils.DateTimeToString2(item.Created, true));
                sb.AppendLine(DateTimeUtils.DateTimeToString2(item.LastModified, true));
                sb.AppendLine();
            }

            SetText(sb.ToString());
            SetDragAndDropImage(Resources_MultiResImages.Note_32);
        }

        public static NoteDataObject Create<TItem>(IEnumerable<TItem> items)
            where TItem : INote
        {
            // OfType drops null elements; since TItem already implements INote, nothing else is
            // filtered out.
            return new NoteDataObject(items.OfType<INote>());
        }

        /// <summary>
        /// With includeFile left true, any file drop or file promise counts, whatever the file
        /// types; unsupported files are only filtered out later in Import.
        /// </summary>
        public static bool IsNoteDataObject(IDataObject dataObject, bool includeFile = true)
        {
            dataObject = UnwrapDataObject(dataObject);

            if (dataObject.GetDataPresent(DataObjectKey)) return true;

            if (includeFile)
            {
                if (dataObject.GetDataPresent(DataFormats.FileDrop)
                    || FileDataObject.IsFilePromise(dataObject)) return true;
            }

            return false;
        }

        public static ItemType GetCompatibleItemTypes(IDataObject dataObject)
        {
            if (!IsNoteDataObject(dataObject)) return ItemType.None;

            return ItemType.Note;
        }

        public static DragDropEffects PasteFromDataObject(IDataObject dataObject,
            Folder folder, DragDropEffects effect)
        {
            // The target must accept notes and be a physical or category folder, otherwise nothing
            // is accepted.
            if ((folder.Type & FolderType.Note) == FolderType.None
                || !folder.IsPhysicalOrCategory) return DragDropEffects.None;

            dataObject = UnwrapDataObject(dataObject);

            List<INote> notes = dataObject.GetData(DataObjectKey) as List<INote>;

            if (notes != null)
            {
                // Only Copy and Move are honoured for in-process notes; Link or combined effects
                // are refused.
                if (effect != DragDropEffects.Copy && effect != DragDropEffects.Move)
                    return DragDropEffects.None;

                try
                {
                    string operationTitle = effect == DragDropEffects.Move
                        ? Resources.UI.Note.MovingNotes
                        : Resources.UI.Note.CopyingNotes;

                    List<NoteItem> aliveItems = new List<NoteItem>(notes.Count);

                    foreach (INote note in notes)
                    {
                        // Notes already flagged Deleted are skipped, so a stale clipboard does not
                        // revive them.
                        if (note is NoteItem item && !((item.Flags & ItemFlags.Deleted) != 0))
                            aliveItems.Add(item);
                    }

                    // A move goes through the move command so it can be undone; a copy runs as a
                    // long operation that copies each folder's subset with the shared cancellation
                    // token.
                    if (aliveItems.Count > 0 && effect == DragDropEffects.Move)
                        BaseMoveToFolderCommandFactory.Create(aliveItems, folder, null,
                            (AccountManager) Program.AccountManager, Program.Settings,
                            Program.LongOperationService).SetUndoIfPossibleAndExecute();

                    if (aliveItems.Count > 0 && effect != DragDropEffects.Move)
                    {
                        Program.LongOperationService.InitOperation(operationTitle, cancellationToken =>
                        {
                            aliveItems.ForEachFolder((f, i) =>
                            {
                                f.NoteItems.CopyRange(i, folder, cancellationToken, null);
                            });
                        });
                    }
                }
                catch (System.Reflection.TargetInvocationException ex) when (ex.InnerException is OperationException op)
                {
                    Common.UI.MessageBox.Show(op.Message, Resources.UI.Forms.ErrorTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The requested effect is returned even when no live notes remained or the
                // operation failed.
                return effect;
            }

            if (dataObject.GetDataPresent(DataFormats.FileDrop))
            {
                string[] fileNames = dataObject.GetData(DataFormats.FileDrop) as string[];

                // A FileDrop entry that is not a string array falls through to None, because the
                // promise branch is an else.
                if (fileNames != null)
                {
                    Import(folder, fileNames);

                    return DragDropEffects.Copy;
                }
            }
            else if (FileDataObject.IsFilePromise(dataObject))
            {
                // Each promised file is imported as soon as it arrives, so several promised files
                // each get their own import run.
                FileDataObject.ReceivePromisedFiles(dataObject, file =>
                {
                    Import(folder, new[] {file});
                });

                return DragDropEffects.Copy;
            }

            return DragDropEffects.None;
        }

        public static void Import(Folder folder, string[] fileNames)
        {
            List<string> notes = new List<string>();
            List<string> calendars = new List<string>();

            foreach (string fileName in fileNames)
            {
                // Files of any other type are silently ignored.
                if (UIUtils.GetItemType(fileName) == UIUtils.FileItemType.Note)
                    notes.Add(fileName);
                else if(UIUtils.GetItemType(fileName) == UIUtils.FileItemType.Ics)
                    calendars.Add(fileName);
            }

            if (notes.Any())
            {
                VNoteImport vNote = new VNoteImport(notes);

                ImporterJob job = new ImporterJob(UI_base.Import, vNote, new DesktopUIImportTarget(new RenriVel.Import.ImportTargetFolder(folder)));

                // Each group gets its own modal progress dialog; calendars are imported only after
                // the note import's dialog closes.
                using (formProgress form = new formProgress(job.Name, job.ImportDataWorker, true))
                    form.ShowDialog();
            }

            if (calendars.Any())
            {
                IcsImport ics = new IcsImport(calendars);

                ImporterJob job = new ImporterJob(UI_base.Import, ics, new DesktopUIImportTarget(new RenriVel.Import.ImportTargetFolder(folder)));

                using (formProgress form = new formProgress(job.Name, job.ImportDataWorker, true))
                    form.ShowDialog();
            }
        }

        /// <summary>
        /// The iterator runs lazily, so unwrapping and reading happen on first enumeration. Deleted
        /// NoteItems are skipped, other INote types pass through, and a missing key yields an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<INote> GetNotes(IDataObject dataObject)
        {
            dataObject = UnwrapDataObject(dataObject);

            List<INote> notes = dataObject.GetData(DataObjectKey) as List<INote>;

            if (notes != null)
            {
                foreach (INote note in notes)
                {
                    if (note is NoteItem item)
                    {
                        if ((item.Flags & ItemFlags.Deleted) == 0)
                            yield return note;
                    }
                    else yield return note;
                }
            }
        }
    }
}
