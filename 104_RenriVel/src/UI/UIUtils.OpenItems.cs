using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// More items than this opened at once asks the user first.
        /// </summary>
        private const int MultipleOpeningLimit = 20;

        /// <summary>
        /// Asks whether <paramref name="count"/> items may be opened at once when they are more than
        /// twenty; fewer go through without asking.
        /// </summary>
        public static bool AskMultipleOpening(IWin32Window owner, int count)
        {
            if (count <= MultipleOpeningLimit)
                return true;
            return Common.UI.MessageBox.Show(owner, Resources.UI.Forms.OpeningTooManyItemsWarning, Resources.UI.Forms.OpeningTooManyItems,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        /// <summary>
        /// Opens each task in its own window (an open one is brought to the front), after asking
        /// when there are many.
        /// </summary>
        public static void OpenMultipleItems(IWin32Window owner, List<TaskItem> items, Folder targetFolder = null, Action saveAction = null)
        {
            if (items.Count == 0 || !AskMultipleOpening(owner, items.Count))
                return;
            foreach (var task in items)
                formTask.ShowTaskForm(task, targetFolder, saveAction);
        }

        /// <summary>
        /// Opens each note in its own window (an open one is brought to the front), after asking
        /// when there are many; updated hears of each save.
        /// </summary>
        public static void OpenMultipleItems(IWin32Window owner, List<NoteItem> items, Action<object?> updated = null)
        {
            if (items.Count == 0 || !AskMultipleOpening(owner, items.Count))
                return;
            foreach (var note in items)
            {
                var open = Application.OpenForms.OfType<formNote>().FirstOrDefault(f => note.Equals(f.Note));
                if (open != null)
                    open.Activate();
                else
                    new formNote(note, updated).Show(owner);
            }
        }
    }
}
