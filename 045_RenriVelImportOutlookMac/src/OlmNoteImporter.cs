/*
 * Imports notes from the XML records of an Outlook for Mac archive into the note import queue.
 * GetItemsCount and Import both walk the same record entries from GetItemEntries. The count reads
 * only the elementCount attribute of the first notes element in each entry. Import hands the
 * reader to readNote at each note element and queues the composed result. Read errors are traced
 * and skipped, per entry in both walks and per note inside readNote.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Linq;
using System.Threading;

using RenriVel.Storage.Application;
using RenriVel.Logging;
using RenriVel.Note;

namespace RenriVel.Import.OutlookMac
{
    public class OlmNoteImporter : Importer
    {
        private OlmCachedEntry cachedEntry;

        /// <summary>
        /// Create new note item importer
        /// </summary>
        /// <param name="cachedEntry"></param>
        public OlmNoteImporter(OlmCachedEntry cachedEntry)
        {
            this.cachedEntry = cachedEntry;
        }

        /// <summary>
        /// Get note items count
        /// </summary>
        /// <returns>Items count</returns>
        public long GetItemsCount()
        {
            long count = 0;
            foreach (var entry in GetItemEntries())
            {
                try
                {
                    using (var stream = entry.Open())
                    {
                        var reader = XmlReader.Create(stream);

                        while (reader.Read())
                        {
                            // Only the first notes element in each entry is used; the loop stops
                            // right after it, so the rest of the file is not parsed.
                            if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("notes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                long i;

                                // Get note item count
                                long.TryParse(reader.GetAttribute("elementCount"), out i);

                                // A missing or non-numeric elementCount leaves i at 0 from
                                // TryParse, so such an entry adds nothing. For counts of 3 and 5
                                // in two entries, the result is 8.
                                count += i;

                                break;
                            }
                        }
                    }
                }
                // Ignore read error
                catch (Exception exc)
                {
                    // An entry that cannot be read contributes nothing to the total, and counting
                    // continues with the next entry.
                    Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading items count " + entry.FullName + Environment.NewLine + exc.ToString(), "OUTLOOK_MAC");
                }
            }

            return count;
        }

        /// <summary>
        /// Import notes
        /// </summary>
        public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
        {
            long count = 0;

            // Notes go to the queue for FolderType.Note. A null queue logs one warning and imports
            // nothing.
            using (var queue = importTarget.GetImportQueue(FolderType.Note))
            {
                if (queue == null)
                {
                    progress.LogWarning(String.Empty, Resources.Olm.ErrorFailedToGetNoteImportQueue);
                    
                    return;
                }
                foreach (var entry in GetItemEntries())
                {
                    try
                    {
                        using (var stream = entry.Open())
                        {
                            var reader = XmlReader.Create(stream);

                            while (reader.Read())
                            {
                                // readNote consumes the reader up to the matching closing note
                                // tag, so this loop resumes after that note.
                                if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals("note", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Read Note item
                                    var note = new RenriVel.Storage.Application.Note.NoteItem(readNote(reader), false);
                                    
                                    // Write note item
                                    queue.Add(note, 100);
                                    count++;
                                }
                            }
                        }
                    }
                    // Ignore read error
                    catch (Exception exc)
                    {
                        Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading notes " + entry.FullName + Environment.NewLine + exc.ToString(), "OUTLOOK_MAC");
                    }
                }
            }
        }

        /// <summary>
        /// Read note from note reader
        /// </summary>
        /// <param name="reader"></param>
        /// <returns>Note</returns>
        private NoteComposer readNote(XmlReader reader)
        {
            // Init new note item
            var task = new NoteComposer();

            // Errors are caught here, so a note whose XML fails partway is still returned with
            // whatever fields were set, and Import queues it.
            try
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (String.Equals(reader.Name, "OPFNoteCopyText", StringComparison.OrdinalIgnoreCase))
                        {
                            task.Body = OlmUtils.ReadString(reader);
                        }
                        else if (String.Equals(reader.Name, "OPFNoteCopyTitle", StringComparison.OrdinalIgnoreCase))
                        {
                            task.Title = OlmUtils.ReadString(reader);
                        }
                        else if (String.Equals(reader.Name, "OPFNoteCopyCategoryList", StringComparison.OrdinalIgnoreCase))
                        {
                            // Each category is added one at a time to the composer's category
                            // names.
                            foreach (string category in OlmUtils.ReadCategories(reader))
                            {
                                task.CategoryNames.Add(category);
                            }
                        }
                    }

                    // Break if readching end of element
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals("note", StringComparison.OrdinalIgnoreCase))
                    {
                        // This stops at the closing note tag. The start tag is matched in Import
                        // with InvariantCultureIgnoreCase, while this end tag is matched with
                        // OrdinalIgnoreCase.
                        break;
                    }
                }
            }
            // Ingore read error
            catch (Exception exc)
            {
                Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Error occurred when reading note item " + exc.ToString(), "OUTLOOK_MAC");
            }

            return task;
        }

        /// <summary>
        /// Get OPF note items
        /// </summary>
        /// <returns>List of OPF note elements</returns>
        private IEnumerable<ZipArchiveEntry> GetItemEntries()
        {
            // Unlike the mail importer, this uses only the top-level records and searches no
            // subfolder; records without an entry are dropped.
            return cachedEntry.Records.Where(r => r.Entry != null).Select(r => r.Entry);
        }
    }
}
