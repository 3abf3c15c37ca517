/*
 * Converts notes in both directions between vNote/vJournal objects (NoteBase) and the NoteComposer
 * payload. CreatePayloadFromVObject copies a NoteBase into a NoteComposer and reads its ATTACH
 * properties through GetAttachments. CreatevNoteFromNoteItem and CreatevJournalFromNoteItem share
 * one builder that writes the item's fields and then rewrites ATTACH properties with
 * SetAttachments. The item keeps its body as HTML, and on the way out that HTML yields both the
 * plain and the HTML body.
 */
namespace RenriVel.Note
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using RenriVel.Attachments;
    using RenriVel.HtmlConversion;
    using RenriVel.Storage;
    using RenriVel.Storage.Data;
    using RenriVel.Streams;
    using RenriVel.VObject;
    using RenriVel.VObject.Properties;
    using RenriVel.VObject.SharedParameters;
    using RenriVel.VObject.Values;
    using DateTime = System.DateTime;

    /// <summary>
    /// Provides the method for conversion with note item.
    /// </summary>
    public static class NoteConvert
    {
        /// <summary>
        /// Create payload of note from the vNote object.
        /// </summary>
        /// <param name="note">vNote object.</param>
        /// <param name="uniqueId">Partition Key.</param>
        /// <param name="versionId">Incremental ID of per partition.</param>
        /// <returns>The note payload.</returns>
        public static NoteComposer CreatePayloadFromVObject(NoteBase note, UniqueId? uniqueId, VersionId? versionId)
        {
            // A new URN UUID is only a fallback; a UID already on the note replaces it.
            var uid = $"urn:uuid:{Guid.NewGuid()}";

            if (note.Uid != null)
            {
                uid = note.Uid;
            }

            // Missing dates fall back to the current UTC time. The body prefers HtmlBody, then the
            // HTML-escaped plain Body, then string.Empty. The source note is kept in vNote so a
            // later conversion can start from it.
            var noteItem = new NoteComposer
            {
                Created = note.Created ?? DateTime.UtcNow,
                vNote = note,
                Uid = uid,
                LastModified = note.LastModified ?? DateTime.UtcNow,
                Title = note.Summary ?? string.Empty,
                Body = note.HtmlBody ?? HtmlConversion.HtmlEscape(note.Body) ?? string.Empty,
                UniqueId = (UniqueId?)uniqueId?.ToString(),
                VersionId = versionId,

                PrivacyClass = note.PrivacyClass,
            };

            // Categories are copied only when present; otherwise the case-insensitive set stays
            // empty.
            if (note.Categories != null)
            {
                noteItem.CategoryNames.ReplaceWith(note.Categories);
            }

            foreach (var attachment in GetAttachments(note.Properties))
            {
                noteItem.Attachments.Add(attachment);
            }

            return noteItem;
        }

        /// <summary>
        /// Create a vNote object from the note item.
        /// </summary>
        /// <param name="noteItem">The source item to convert.</param>
        /// <returns>The VObject note object.</returns>
        public static NoteBase CreatevNoteFromNoteItem(INote noteItem)
        {
            return CreatevNoteBaseFromNoteItem(noteItem, () => new Note());
        }

        /// <summary>
        /// Create a vJournal object from the note item.
        /// </summary>
        /// <param name="noteItem">The source item to convert.</param>
        /// <returns>The VObject note object.</returns>
        public static NoteBase CreatevJournalFromNoteItem(INote noteItem)
        {
            return CreatevNoteBaseFromNoteItem(noteItem, () => new Journal());
        }

        /// <summary>
        /// When the item holds a vNote, the result starts from its Clone, so properties not written
        /// below keep their values. In that case the stored object's type is kept and createNote is
        /// not called. createNote supplies a new Note or Journal only when vNote is null.
        /// </summary>
        private static NoteBase CreatevNoteBaseFromNoteItem(INote noteItem, Func<NoteBase> createNote)
        {
            var note = noteItem.vNote == null
                ? createNote()
                : (NoteBase)noteItem.vNote.Clone();

            note.ProductId = VObject.NoteProperties.ProdId.RenriVelVObject.Text;
            note.Summary = noteItem.Title;
            // A null Body leaves both Body and HtmlBody null; otherwise the HTML is kept as is and
            // the plain text is derived from it.
            note.Body = noteItem.Body != null ? HtmlConversion.MakePlainTextFromHtml(noteItem.Body) : null;
            note.HtmlBody = noteItem.Body != null ? noteItem.Body : null;
            note.LastModified = noteItem.LastModified;

            note.PrivacyClass = noteItem.PrivacyClass;
            // An empty category set is written as null rather than as an empty array.
            note.Categories = noteItem.CategoryNames.Any() ? noteItem.CategoryNames.ToArray() : null;
            note.Uid = noteItem.Uid ?? $"urn:uuid:{Guid.NewGuid()}";

            // This runs after cloning, so the item's current attachments replace any ATTACH
            // properties carried over from the stored vNote.
            SetAttachments(note.Properties, noteItem.Attachments);

            return note;
        }

        /// <summary>
        /// Results are yielded lazily. Only Binary and Uri values become attachments; ATTACH
        /// properties with other value types are skipped. unnamedCount advances only after a binary
        /// attachment, so two unnamed binary attachments become "Attachment 1" and "Attachment 2".
        /// </summary>
        private static IEnumerable<IAttachment> GetAttachments(PropertyCollection noteProperties)
        {
            var unnamedCount = 1;

            foreach (var property in noteProperties.FindAll<Property>("ATTACH"))
            {
                string? name = property.Parameters.Find<Parameter>("X-FILENAME")?.Value;
                string? contentType = property.Parameters.Find<FmtType>()?.Value;
                // A generic octet-stream type is treated as if no content type were given.
                if (contentType == "application/octet-stream")
                    contentType = null;

                if (property.Value is Binary binaryBase64)
                {
                    if (name == null)
                    {
                        name = $"Attachment {unnamedCount}";
                    }

                    yield return new AttachmentComposer(
                        AttachmentType.Local,
                        name,
                        string.Empty,
                        binaryBase64.GetStream(),
                        null,
                        contentType);
                    unnamedCount++;
                }
                else if (property.Value is RenriVel.VObject.Values.Uri uri)
                {
                    // An unnamed reference takes the last path segment of its absolute URI as its
                    // name, so a URI ending in /files/report.pdf gives "report.pdf".
                    if (name == null && uri.IsValid && uri.Address.IsAbsoluteUri && uri.Address.Segments.Length != 0)
                        name = uri.Address.Segments[uri.Address.Segments.Length - 1];
                    if (name == null)
                        name = $"Attachment {unnamedCount}";

                    var sizeParam = property.Parameters.Find<XParameter>("X-SIZE");
                    var fileSize = 0L;
                    // A missing or unparsable X-SIZE leaves fileSize at 0, because TryParse writes
                    // 0 when it fails.
                    if (sizeParam != null)
                        long.TryParse(sizeParam.Value, out fileSize);

                    yield return new AttachmentComposer(
                        AttachmentType.Reference,
                        name,
                        string.Empty,
                        uri.Value,
                        null,
                        contentType,
                        fileSize);
                }
            }
        }

        public static void SetAttachments(
            PropertyCollection noteProperties,
            IEnumerable<IAttachment> attachments)
        {
            // Every existing ATTACH property is removed first, so calling this again replaces the
            // attachments instead of adding duplicates.
            noteProperties.RemoveAll("ATTACH");

            foreach (var attachment in attachments)
            {
                Property ap;

                if (attachment.AttachmentType == AttachmentType.Local)
                {
                    Stream stream = attachment.ContentStream;
                    byte[] data;
                    // An attachment with Stream.Null content is stored as an empty binary value.
                    if (stream == Stream.Null)
                    {
                        data = new byte[0];
                    }
                    else
                    {
                        // A ScatteredMemoryStream is read directly. Any other stream is copied
                        // into a new one, presized to the stream's length when it can seek.
                        var msStream = stream as ScatteredMemoryStream;
                        if (msStream == null)
                        {
                            msStream = new ScatteredMemoryStream(stream.CanSeek ? (int)stream.Length : 0);
                            StreamHelper.CopyStream(stream, msStream, default, null);
                        }

                        data = msStream.ToArray();
                    }

                    ap = new XProperty("ATTACH", new Binary[] { new Binary(data) });
                }
                else
                {
                    ap = new XProperty("ATTACH", new RenriVel.VObject.Values.Uri[] { new RenriVel.VObject.Values.Uri(attachment.ReferenceUri) });
                }

                // X-FILENAME and FmtType are added only for non-null values; these are the same
                // parameters GetAttachments reads back.
                if(attachment.Filename != null)
                    ap.Parameters.Add(new XParameter("X-FILENAME", attachment.Filename));
                if (attachment.ContentType != null)
                    ap.Parameters.Add(new FmtType(attachment.ContentType));
                noteProperties.Add(ap);
            }
        }
    }
}
