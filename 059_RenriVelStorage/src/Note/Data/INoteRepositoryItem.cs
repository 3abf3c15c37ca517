/*
 * Declares a note's repository contract: folder, synchronization, category and base item members,
 * plus note text fields and a parsed vNote object.
 */
using RenriVel.Storage.Data;
using RenriVel.VObject;
using System;

namespace RenriVel.Storage.Note.Data
{
    public interface INoteRepositoryItem : IRepositoryItemWithFolder, ISynchronizableRepositoryItem, IRepositoryItem, ICategorizableRepositoryItem
    {
        string Uid { get; set; }
        string Title { get; set; }
        string PrivacyClass { get; set; }
        DateTime Created { get; set; }
        DateTime LastModified { get; set; }
        string Body { get; set; }

        NoteBase vNote { get; set; }
    }
}
