namespace RenriVel.Note
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using RenriVel.Attachments;
    using RenriVel.Collections;
    using RenriVel.Storage.Data;
    using RenriVel.VObject;

    /// <summary>
    /// The vNote/vJournal item.
    /// </summary>
    public sealed class NoteComposer : INote
    {
        /// <summary>
        /// Gets the ID that is unique for each note item.
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// Gets or sets the title of this note or journal.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the privacy class.
        /// </summary>
        public string? PrivacyClass { get; set; }

        /// <summary>
        /// Gets the created date time.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets the last-modified date time.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Gets or sets the body text of this note or journal.
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets the category name list.
        /// </summary>
        public ISynchronizedSet<string> CategoryNames { get; } = new SimpleSynchronizedSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <inheritdoc/>
        public bool HasAttachments => Attachments.Any();

        /// <summary>
        /// Gets or sets the attachment list.
        /// </summary>
        public ICollection<IAttachment> Attachments { get; set; } = new List<IAttachment>();

        /// <summary>
        /// Gets or sets the origin vNote item this app wrote.
        /// </summary>
        public NoteBase? vNote { get; set; }

        /// <summary>
        /// Gets or sets the partition key of this stored item.
        /// </summary>
        public UniqueId? UniqueId { get; set; }

        /// <summary>
        /// Gets or sets the version or incremental ID of this stored item in the partition.
        /// </summary>
        public VersionId? VersionId { get; set; }

        /// <summary>
        /// Gets orignal vNote or create new vNote class.
        /// </summary>
        /// <returns>The origital or new note item.</returns>
        public NoteBase OriginalvNote => NoteConvert.CreatevNoteFromNoteItem(this);
    }
}
