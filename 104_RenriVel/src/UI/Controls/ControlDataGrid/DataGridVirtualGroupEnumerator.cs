/*
 * Walks a DataGridVirtualGroupList by index from first to last, fetching the item through the
 * list's indexer each time Current is read. The index starts at -1 from Reset, so Current is
 * meaningful only after MoveNext has returned true.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace RenriVel.Common.UI.Controls.ControlDataGrid {
    internal class DataGridVirtualGroupEnumerator : IEnumerator<object> {
        private DataGridVirtualGroupList virtualGroupList;
        private int currentIndex;

        public object Current
        {
            get
            {
                return virtualGroupList[currentIndex];
            }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public void Dispose() {
        }

        public DataGridVirtualGroupEnumerator(DataGridVirtualGroupList virtualGroupList) {
            this.virtualGroupList = virtualGroupList;
            this.Reset();
        }

        ~DataGridVirtualGroupEnumerator() {
            Dispose();
        }

        #region IEnumerator Members

        public void Reset() {
            this.currentIndex = -1;
        }

        public bool MoveNext() {
            // Count is read on every call; with Count 3 the calls reach indexes 0, 1 and 2, and
            // the fourth returns false, while an empty list returns false at once.
            if (currentIndex < virtualGroupList.Count - 1) {
                currentIndex++;
                return true;
            }
            else {
                return false;
            }
        }
        #endregion
    }
}
