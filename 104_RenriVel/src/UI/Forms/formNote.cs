using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.Controls.Note;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// A note in a window of its own: the note editor of the notes pane fills it, takes the editing
    /// claim of the note from any other editor, saves as the pane saves (and when the window closes)
    /// and tells the opener after each save.
    /// </summary>
    public class formNote : BaseForm
    {
        internal readonly ControlNoteDetail noteDetail;
        private readonly Action<object?>? updated;
        private bool savingBeforeClose;

        public NoteItem? Note => noteDetail.Note;

        public formNote(NoteItem note, Action<object?>? updated = null)
        {
            this.updated = updated;
            Text = note.ItemTitle;
            ClientSize = new Size(640, 520);
            StartPosition = FormStartPosition.CenterScreen;
            noteDetail = new ControlNoteDetail { Dock = DockStyle.Fill };
            Controls.Add(noteDetail);
            noteDetail.Note = note;
            noteDetail.PostSaveAction += (s, e) =>
            {
                Text = noteDetail.Note?.ItemTitle;
                this.updated?.Invoke(this);
            };
            SingleNoteEditorManager.ForceFormEdit(this, note);
        }

        /// <summary>
        /// Unsaved edits are saved first (the body is read from the editor asynchronously) and the
        /// window closes when the save is done; a second close request closes it regardless.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (noteDetail.AnythingChanged && !savingBeforeClose)
            {
                savingBeforeClose = true;
                e.Cancel = true;
                noteDetail.SaveNoteAsync(() => BeginInvoke((MethodInvoker)Close));
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (noteDetail.Note != null)
                SingleNoteEditorManager.StopEditingNote(noteDetail, noteDetail.Note);
            base.OnFormClosed(e);
        }
    }
}
