namespace RenriVel.Note
{
    using System;

    using RenriVel.Attachments;
    using RenriVel.Collections;
    using RenriVel.VObject;

    /// <summary>
    /// Note Interface.
    /// </summary>
    public interface INote : IAttachmentsItem
    {
        /// <summary>
        /// Gets the ID that is unique for each note item.
        /// </summary>
        string Uid { get; }

        /// <summary>
        /// Gets or sets the title of this note or journal.
        /// </summary>
        string? Title { get; set; }

        /// <summary>
        /// Gets or sets the privacy class.
        /// </summary>
        string? PrivacyClass { get; set; }

        /// <summary>
        /// Gets the created date time.
        /// </summary>
        DateTime Created { get; }

        /// <summary>
        /// Gets the last-modified date time.
        /// </summary>
        DateTime LastModified { get; }

        /// <summary>
        /// Gets or sets the body text of this note or journal.
        /// </summary>
        string? Body { get; set; }

        /// <summary>
        /// Gets a value indicating whether there is any attachments.
        /// </summary>
        bool HasAttachments { get; }

        /// <summary>
        /// Gets the given categories.
        /// </summary>
        ISynchronizedSet<string> CategoryNames { get; }

        /// <summary>
        /// Gets orignal vNote or create new vNote class.
        /// </summary>
        /// <returns>The origital or new note item.</returns>
        NoteBase OriginalvNote { get; }

        /// <summary>
        /// Gets the origin vNote item this app wrote.
        /// </summary>
        NoteBase? vNote { get; }
    }
}
