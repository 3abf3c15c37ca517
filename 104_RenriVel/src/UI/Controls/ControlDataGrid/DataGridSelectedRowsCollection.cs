using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using RenriVel.Collections;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Kolekce vybraných řádků DataGrid<br />
    /// EN: DataGrid selected rows collection
    /// </summary>
    public class DataGridSelectedRowsCollection : ICollection<int>
    {
        /// <summary>
        /// Selection is stored as ranges of row indexes, so large contiguous selections stay
        /// compact.
        /// </summary>
        private ControlDataGrid owner;
        private RangeList selectedRows;

        /// <summary>
        /// JA: Náklepna na změnu kolekce<br />
        /// EN: Fires when collection is changed
        /// </summary>
        public event EventHandler<EventArgs> CollectionChanged;

        /// <summary>
        /// JA: Konstruktor<br />
        /// EN: Constructor
        /// </summary>
        /// <param name="controlDataGrid">JA: Majitel kolekce<br />EN: Collection owner</param>
        public DataGridSelectedRowsCollection(ControlDataGrid controlDataGrid)
        {
            owner = controlDataGrid;
            selectedRows = new RangeList();
        }

        /// <summary>
        /// JA: Označí daný řádek a odznačí ostatní<br />
        /// EN: Selects the given row and deselects all other
        /// </summary>
        /// <param name="item">JA: Řádek<br />EN: Row</param>
        public void Set(int item)
        {
            // SetValues replaces the whole selection with this one row.
            selectedRows.SetValues(new int[] { item });

            owner.Invalidate();
            changeCollection();
        }

        /// <summary>
        /// JA: Označí daný řádek<br />
        /// EN: Selectst the given row
        /// Neoznačí ostatní<br />
        /// Doesn't deselect all others
        /// </summary>
        /// <param name="item">JA: Řádek<br />EN: Row</param>
        public void Add(int item)
        {
            selectedRows.AddValue(item);
            owner.Invalidate();
            changeCollection();
        }

        /// <summary>
        /// JA: Přidá rozsah vybraných položek<br />
        /// EN: Selects a range of rows
        /// </summary>
        public void AddRange(int item, int count, bool withCheck)
        {
            // AddRange(int, int, bool) and RemoveRange neither invalidate the grid nor raise
            // CollectionChanged; callers have to redraw and notify themselves. withCheck is not
            // read.
            selectedRows.Add(new RangeList.Range(item, count));
        }

        /// <summary>
        /// JA: Odstraní rozsah položek<br />
        /// EN: Removes a range of rows
        /// </summary>
        public void RemoveRange(int item, int count)
        {
            selectedRows.Remove(new RangeList.Range(item, count));
        }

        /// <summary>
        /// JA: Je OK označit daný rozsah položek?<br />
        /// EN: Is it OK to select a range of rows
        /// </summary>
        internal bool isAddRangeOk(int item, int count)
        {
            // This returns false if any row in the range is already selected.
            return (!selectedRows.HasIntersection(new RangeList.Range(item, count)));
        }

        /// <summary>
        /// JA: Je OK označit dané položky?<br />
        /// EN: Is it OK to select given rows
        /// </summary>
        internal bool isAddRangeOk(IList<int> items)
        {
            // The dictionary catches duplicates within the list itself as well as rows already
            // selected. Any repeat makes the result false; an empty list gives true.
            Dictionary<int, object> test = new Dictionary<int, object>();
            foreach (int i in items)
            {
                if (test.ContainsKey(i))
                {
                    return false;
                }
                if (selectedRows.ContainsValue(i))
                {
                    return false;
                }
                test.Add(i, null);
            }
            return true;
        }

        /// <summary>
        /// JA: Označí danou množinu položek<br />
        /// EN: Selects given rows
        /// </summary>
        public void AddRange(IList<int> items)
        {
            selectedRows.AddValues(items);

            owner.Invalidate();
            changeCollection();
        }

        /// <summary>
        /// JA: Odznačí všechny položky<br />
        /// EN: Deselects all rows
        /// </summary>
        public void Clear()
        {
            selectedRows.Clear();

            owner.Invalidate();
            changeCollection();
        }

        /// <summary>
        /// JA: Obsahuje kolekce daný index?<br />
        /// EN: Does collection contain the given row index?
        /// </summary>
        /// <param name="searchIndex">JA: Index hledané buňky<br />EN: Index to search for</param>
        public bool Contains(int searchIndex)
        {
            return selectedRows.ContainsValue(searchIndex);
        }

        /// <summary>
        /// JA: Zkopíruje celou kolekci do daného pole<br />
        /// EN: Copy the whole collection to the given array
        /// </summary>
        /// <param name="array">JA: Cílové pole<br />EN: Array where to copy</param>
        /// <param name="arrayIndex">JA: Index v cílovém poli<br />EN: Array index where to start copying</param>
        public void CopyTo(int[] array, int arrayIndex)
        {
            // This writes Count values starting at arrayIndex in enumeration order. The array
            // needs room for them, or an IndexOutOfRangeException is thrown partway through.
            foreach (int i in this)
            {
                array[arrayIndex++] = i;
            }
        }

        /// <summary>
        /// JA: Vrací počet položek v kolekci<br />
        /// EN: Get number of values in collection
        /// </summary>
        public int Count
        {
            get { return selectedRows.ValueCount; }
        }

        /// <summary>
        /// JA: Je kolekce pouze pro čtení?<br />
        /// EN: Is collection read-only?
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// JA: Odeznačí daný řádek<br />
        /// EN: Deselects the given row
        /// </summary>
        /// <param name="item">Řádek</param>
        public bool Remove(int item)
        {
            // The redraw and notification happen only when the row was actually selected.
            if (selectedRows.RemoveValue(item))
            {
                owner.Invalidate();
                changeCollection();
                return true;
            }
            return false;
        }

        /// <summary>
        /// JA: Označí položky podle pole indexů<br />
        /// EN: Selects rows by array of indexes
        /// </summary>
        public void CopyFrom(int[] array)
        {
            // Unlike Set, this does not invalidate the grid.
            selectedRows.SetValues(array);

            changeCollection();
        }

        /// <summary>
        /// JA: Vrací enumerátor položek<br />
        /// EN: Returns an item enumerator
        /// </summary>
        public IEnumerator<int> GetEnumerator()
        {
            return selectedRows.GetValueEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// JA: Je prázdná?<br />
        /// EN: Is it empty?
        /// </summary>
        public bool IsEmpty
        {
            get { return selectedRows.IsEmpty; }
        }

        /// <summary>
        /// JA: První hodnota<br />
        /// EN: First value
        /// </summary>
        public int FirstValue
        {
            get { return selectedRows.FirstValue; }
        }

        /// <summary>
        /// JA: Poslední hodnota<br />
        /// EN: Last value
        /// </summary>
        public int LastValue
        {
            get { return selectedRows.LastValue; }
        }

        /// <summary>
        /// JA: Posune hodnoty od zadaného indexu o daný posun<br />
        /// EN: Shifts the values starting from the given start index
        /// </summary>
        public void ShiftValues(int start, int shift)
        {
            // This changes the stored row numbers without raising CollectionChanged or redrawing.
            selectedRows.ShiftValues(start, shift);
        }

        #region Lock

        /// <summary>
        /// The flag records that a change is pending; updating counts nested BeginUpdate calls.
        /// </summary>
        private bool collectionChanged;
        private int updating;

        /// <summary>
        /// JA: Upozorní na změnu kolekce<br />
        /// EN: Notifies the change of collection
        /// </summary>
        protected void changeCollection()
        {
            collectionChanged = true;
            processChanges();
        }

        /// <summary>
        /// JA: Zpracuje změny v kolekci<br />
        /// EN: Process the changes made to the collection
        /// </summary>
        protected void processChanges()
        {
            // The event fires only once the update depth returns to zero, so several changes
            // inside BeginUpdate/EndUpdate produce a single CollectionChanged.
            if (collectionChanged && updating == 0)
            {
                collectionChanged = false;
                OnCollectionChange(EventArgs.Empty);
            }

        }

        /// <summary>
        /// JA: Začne aktualizaci<br />
        /// EN: Begins the update
        /// </summary>
        public void BeginUpdate()
        {
            // Each BeginUpdate needs a matching EndUpdate. An extra EndUpdate drives the counter
            // negative and blocks notifications until it comes back to zero.
            updating++;

        }

        /// <summary>
        /// JA: Ukončí aktualizaci<br />
        /// EN: Ends the update
        /// </summary>
        public void EndUpdate()
        {
            updating--;
            processChanges();
        }

        #endregion

        #region Events

        /// <summary>
        /// JA: Událost změny kolekce<br />
        /// EN: Collection change event
        /// </summary>
        public virtual void OnCollectionChange(EventArgs e)
        {
            // The delegate is read twice, so an unsubscribe between the check and the call can
            // leave it null.
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }

        #endregion
    }
}
