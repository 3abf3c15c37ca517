/*
 * Base for undoable trash moves. At construction each item's ID is grouped under the folder it
 * came from, and Undo or Redo replays that grouping folder by folder through the subclass's
 * performUndo or performRedo. The item lists only track which direction is available: Undo hands
 * them to the redo side and Redo hands them back, so calls must alternate, starting with Undo.
 */
using RenriVel.Storage.Application;
using System.Collections.Generic;

namespace RenriVel.UI.UndoManager
{
    public abstract class UndoOperation<T> : IUndoOperation
    {
        /// <summary>
        /// For example, items a and b in one folder and c in another give two entries, so Undo
        /// makes two performUndo calls.
        /// </summary>
        private Dictionary<Folder, List<string>> originalFolders = new Dictionary<Folder, List<string>>();
        private List<T> undoItems, redoItems;

        public UndoOperation(IEnumerable<T> items)
        {
            this.undoItems = new List<T>(items);

            foreach (var item in items)
            {
                var id = this.getItemId(item);
                var folder = this.getItemFolder(item);
                if (this.originalFolders.ContainsKey(folder))
                {
                    this.originalFolders[folder].Add(id);
                }
                else
                {
                    this.originalFolders.Add(folder, new List<string> { id });
                }
            }
        }

        protected abstract void performUndo(Folder originalFolder, List<string> itemIds);
        protected abstract void performRedo(Folder originalFolder, List<string> items);

        protected abstract string getItemId(T item);

        protected abstract Folder getItemFolder(T item);

        public bool CanUndo
        {
            get
            {
                // False for an empty item set, so Undo then does nothing.
                return undoItems != null && undoItems.Count > 0;
            }
        }

        public bool CanRedo
        {
            get
            {
                return redoItems != null && redoItems.Count > 0;
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                foreach (var kvp in this.originalFolders)
                {
                    this.performUndo(kvp.Key, kvp.Value);
                }
                redoItems = undoItems;
                undoItems = null;
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                foreach (var kvp in this.originalFolders)
                {
                    this.performRedo(kvp.Key, kvp.Value);
                }
                undoItems = redoItems;
                redoItems = null;
            }
        }

        /// <summary>
        /// Does nothing here; subclasses that keep items in the trash override it, and OnReset
        /// calls it.
        /// </summary>
        public virtual void ClearTrash()
        {

        }

        /// <summary>
        /// Leaving the undo group empties what the operation kept in the trash.
        /// </summary>
        public void OnReset() => ClearTrash();
    }
}
