using RenriVel.Import.Pst.Dto;
using RenriVel.Note;
using RenriVel.Storage.Application.Note;

namespace RenriVel.Import.Pst
{
    /// <summary>
    /// Turns a note (sticky note) of the data file into a note item: its subject, plain text,
    /// creation time and categories.
    /// </summary>
    internal static class NoteImporter
    {
        public static NoteItem CreateNoteItem(NoteDto note)
        {
            var composer = new NoteComposer
            {
                Title = note.Subject ?? string.Empty,
                Body = note.Body ?? string.Empty,
                Created = note.CreationTime,
                LastModified = note.CreationTime,
            };
            Helper.FetchCategories(note, composer.CategoryNames);

            return new NoteItem(composer, false);
        }
    }
}
