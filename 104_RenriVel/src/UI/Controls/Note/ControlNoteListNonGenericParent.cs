/*
 * Fixes the generic categorizable item list to NoteItem in a non-generic class with no added
 * behavior.
 */
using RenriVel.Storage.Application.Note;

namespace RenriVel.UI.Controls.Note
{
    public class ControlNoteListNonGenericParent : controlCategorizableItemList<NoteItem>
    {
        #region Construct

        public ControlNoteListNonGenericParent()
        {
        }
        #endregion
    }
}
