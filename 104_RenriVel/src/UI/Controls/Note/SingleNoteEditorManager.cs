/*
 * Keeps a lock-guarded map from each note to the one ControlNoteDetail allowed to edit it.
 * CanEditNote claims a free note for the caller, or reports whether the caller already owns it.
 * StopEditingNote releases a claim only for its owner. ForceFormEdit hands the claim to a form's
 * detail control unconditionally. Release and forced handover raise NoteEditorChanged.
 */
using RenriVel.Note;
using RenriVel.UI.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using WFControl = System.Windows.Forms.Control;

namespace RenriVel.UI.Controls.Note
{
    /// <summary>
    /// Make sure that only one form (.NET Parent of Control/Form) can edit a note.
    /// </summary>
    static class SingleNoteEditorManager
    {
        /// <summary>
        /// A note gets a new editor
        /// </summary>
        public static event EventHandler NoteEditorChanged;

        /// <summary>
        /// One entry per note, holding its current owner.
        /// </summary>
        private static readonly Dictionary<INote, ControlNoteDetail> openedNotes = new Dictionary<INote, ControlNoteDetail>();

        public static bool CanEditNote(ControlNoteDetail control, INote note)
        {
            lock (openedNotes)
            {
                if (openedNotes.ContainsKey(note))
                {
                    // The owning control asking again gets true; any other control gets false.
                    return openedNotes[note] == control;
                }
                else
                {
                    // The first request claims the note, so other controls fail until it is
                    // released.
                    openedNotes[note] = control;
                    return true;
                }
            }
        }

        public static void StopEditingNote(WFControl control, INote note)
        {
            lock (openedNotes)
            {
                // A non-owner's call changes nothing and raises no event.
                if (openedNotes.ContainsKey(note) && openedNotes[note] == control)
                {
                    openedNotes.Remove(note);
                    NoteEditorChanged?.Invoke(control, new EventArgs());
                }
            }
        }

        public static void ForceFormEdit(formNote form, INote note)
        {
            lock (openedNotes)
            {
                if (openedNotes.ContainsKey(note))
                {
                    openedNotes.Remove(note);
                }

                // Any previous owner is replaced without being told directly; the event is its
                // only signal.
                openedNotes[note] = form.noteDetail;
                NoteEditorChanged?.Invoke(form, new EventArgs());
            }
        }

        public static void UpdateToolbar()
        {
            lock (openedNotes)
            {
                foreach (ControlNoteDetail noteDetail in openedNotes.Values)
                {
                    noteDetail.UpdateToolbar();
                }
            }
        }
    }
}
