using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Resources.UI;


namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    /// <summary>
    /// JA: Kolekce sloupců DataGridu<br />
    /// EN: Collection for DataGrid columns
    /// </summary>
    public class DataGridColumnCollection : IList<DataGridColumn>
    {
        /// <summary>
        /// Every column added or inserted gets this grid assigned as its OwnerDataGrid; Remove,
        /// RemoveAt and Clear do not reset it.
        /// </summary>
        private ControlDataGrid owner;
        private List<DataGridColumn> columns;

        /// <summary>
        /// JA: Konstruktor<br />
        /// EN: Constructor
        /// </summary>
        /// <param name="controlDataGrid">JA: Majitel kolekce<br />EN: Collection owner</param>
        public DataGridColumnCollection(ControlDataGrid controlDataGrid)
        {
            // The owner is dereferenced by every mutating method, so a null grid fails on the
            // first Add, Insert, Remove or Clear.
            owner = controlDataGrid;
            columns = new List<DataGridColumn>();
        }

        /// <summary>
        /// JA: Polohluboká kopie kolekce<br />
        /// EN: Deep-copy the collection
        /// </summary>
        /// <param name="array">JA: Cílové pole<br />EN: Array where to copy</param>
        /// <param name="arrayIndex">JA: Index v cílovém poli<br />EN: Array index where to start copying</param>
        public void DeepCopyTo(DataGridColumn[] array, int arrayIndex)
        {
            // Each column is copied through the DataGridColumn copy constructor, so the target
            // array receives new objects rather than the columns held here. The array must have
            // room for Count items from arrayIndex on.
            List<DataGridColumn> temp = new List<DataGridColumn>();
            foreach (DataGridColumn col in columns)
            {
                temp.Add(new DataGridColumn(col));
            }
            temp.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// JA: Vrací sloupec podle jména<br />
        /// EN: Returns column by name
        /// </summary>
        /// <param name="key">JA: Název sloupce<br />EN: Column name</param>
        public DataGridColumn this[string key]
        {
            get
            {
                // This is a linear search by Name. With duplicate names the first match in list
                // order wins, and an unknown name returns null instead of throwing.
                foreach (DataGridColumn column in columns)
                {
                    if (column.Name == key)
                    {
                        return column;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// JA: Vrací index sloupce v kolekci<br />
        /// EN: Returns the column index in collection
        /// </summary>
        /// <param name="item">JA: Sloupec<br />EN: Column</param>
        public int IndexOf(DataGridColumn item)
        {
            return columns.IndexOf(item);
        }

        /// <summary>
        /// JA: Vloží sloupec na daný index<br />
        /// EN: Insert the column at given index
        /// </summary>
        /// <param name="index">JA: Index v kolekci<br />EN: Index where to insert the column</param>
        /// <param name="item">JA: Sloupec<br />EN: Column</param>
        public void Insert(int index, DataGridColumn item)
        {
            // After insertion the columns from index onward are renumbered, so Index and
            // DisplayIndexInternal both equal the list position. For example, inserting at 1 into
            // [A,B,C] gives B index 2 and C index 3. Any display order set earlier for those
            // columns is overwritten.
            columns.Insert(index, item);
            item.OwnerDataGrid = owner;

            //JA: Přepočítání indexů pro následující sloupce
            //EN: Recalculate the following columns indexes
            for (int i = index; i < columns.Count; i++)
            {
                columns[i].Index = i;
                columns[i].DisplayIndexInternal = i;
            }

            // Unlike Add, this path does not call OnColumnsBeforeChange before the list changes.
            owner.SetRefreshDataBindingFlag();
            owner.ResizeColumnsToFit();
            owner.OnColumnsChanged();
            // A column that deferred RefreshInvertedImages runs it only once it belongs to a grid.
            // This runs after OnColumnsChanged, so the images are refreshed under the new owner.
            if (item.pendingRefreshInvertedImagesCall)//JA: Volá se odložené RefreshInvertedImages()<br />EN: Pending RefreshInvertedImages() call
            {
                item.RefreshInvertedImages();
            }
            owner.InvalidateWithCheck();
        }

        /// <summary>
        /// JA: Odstraní sloupec na daném indexu<br />
        /// EN: Removes the column at given index
        /// </summary>
        /// <param name="index">JA: Index v kolekci<br />EN: Index to remove</param>
        public void RemoveAt(int index)
        {
            // Later columns are decremented rather than reassigned, so their indexes stay correct
            // only if they already matched their positions. This path does not call
            // OnColumnsBeforeChange.
            columns.RemoveAt(index);

            //JA: Přepočítání indexů pro následující sloupce
            //EN: Recalculate the following columns indexes
            for (int i = index; i < columns.Count; i++)
            {
                columns[i].Index--;
                columns[i].DisplayIndexInternal--;
            }

            owner.SetRefreshDataBindingFlag();
            owner.ResizeColumnsToFit();
            owner.OnColumnsChanged();
            owner.InvalidateWithCheck();
        }

        /// <summary>
        /// JA: Vrací jednotlivý sloupec<br />
        /// EN: Returns a column
        /// </summary>
        /// <param name="index">JA: Index v kolekci<br />EN: Column index</param>
        public DataGridColumn this[int index]
        {
            get
            {
                // The setter always throws, so columns can be replaced only by removing and
                // inserting.
                if (columns == null || index < 0 || index >= columns.Count)
                {
                    throw new ArgumentOutOfRangeException("index", string.Format(Controls_base.InvalidArgumentIndex0IsNotValid, index));
                }
                return columns[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// JA: Porovná sloupce<br />
        /// EN: Compares columns
        /// </summary>
        private static int compareColumns(DataGridColumn col1, DataGridColumn col2)
        {
            // Columns are ordered by DisplayIndex only. List.Sort is not stable, so columns with
            // equal DisplayIndex may swap places.
            if (col1.DisplayIndex < col2.DisplayIndex)
            {
                return -1;
            }
            else if (col1.DisplayIndex > col2.DisplayIndex)
            {
                return 1;
            }
            else
            {
                return 0;
            } 
        }

        /// <summary>
        /// JA: Seřadí sloupce<br />
        /// EN: Sorts the columns
        /// </summary>
        internal void Sort()
        {
            // Sort reorders the list by DisplayIndex but does not update Index, so afterwards
            // Index may no longer equal the list position.
            columns.Sort(compareColumns);
        }

        #region ICollection<DataGridColumn> Members

        /// <summary>
        /// JA: Přidá sloupec do kolekce<br />
        /// EN: Adds a column to collection
        /// </summary>
        /// <param name="item">JA: Sloupec<br />EN: Column</param>
        public void Add(DataGridColumn item)
        {
            // OnColumnsBeforeChange runs before the list changes. The new column takes the last
            // position as both Index and DisplayIndexInternal. For example, with 3 columns, the
            // new one gets 3.
            owner.OnColumnsBeforeChange();
            columns.Add(item);
            item.OwnerDataGrid = owner;
            item.Index = columns.Count - 1;
            item.DisplayIndexInternal = columns.Count - 1;
            owner.SetRefreshDataBindingFlag();
            owner.ResizeColumnsToFit();
            owner.OnColumnsChanged();
            if (item.pendingRefreshInvertedImagesCall)//JA: Volá se odložené RefreshInvertedImages()<br />EN: Pending RefreshInvertedImages() call
            {
                item.RefreshInvertedImages();
            }
            owner.InvalidateWithCheck();
        }

        /// <summary>
        /// JA: Vyprázdní kolekci<br />
        /// EN: Clears the collection
        /// </summary>
        public void Clear()
        {
            // The removed columns keep their OwnerDataGrid, Index and display index values.
            owner.OnColumnsBeforeChange();
            columns.Clear();
            owner.SetRefreshDataBindingFlag();
            owner.ResizeColumnsToFit();
            owner.OnColumnsChanged();
            owner.InvalidateWithCheck();
        }

        /// <summary>
        /// JA: Obsahuje daný sloupec v kolekci?<br />
        /// EN: Does collection contain the column?
        /// </summary>
        /// <param name="item">JA: Sloupec<br />EN: Column</param>
        public bool Contains(DataGridColumn item)
        {
            return columns.Contains(item);
        }

        /// <summary>
        /// JA: Zkopíruj celou kolekci do daného pole<br />
        /// EN: Copy the whole collection to the given array
        /// </summary>
        /// <param name="array">JA: Cílové pole<br />EN: Array where to copy</param>
        /// <param name="arrayIndex">JA: Index v cílovém poli<br />EN: Array index where to start copying</param>
        public void CopyTo(DataGridColumn[] array, int arrayIndex)
        {
            columns.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// JA: Vrací počet sloupců v kolekci<br />
        /// EN: Returns the number of columns in collection
        /// </summary>
        public int Count
        {
            get { return columns.Count; }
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
        /// JA: Odstraní sloupec z kolekce<br />
        /// EN: Removes the column from collection
        /// </summary>
        /// <param name="item">JA: Sloupec<br />EN: Column</param>
        public bool Remove(DataGridColumn item)
        {
            // The owner notifications and redraw happen even when the item was not found and false
            // is returned. Remaining columns are not renumbered, so their Index values can leave
            // gaps.
            owner.OnColumnsBeforeChange();
            bool ret = columns.Remove(item);
            owner.SetRefreshDataBindingFlag();
            owner.ResizeColumnsToFit();
            owner.OnColumnsChanged();
            owner.InvalidateWithCheck();
            return ret;
        }

        #endregion

        #region IEnumerable<DataGridColumn Members

        /// <summary>
        /// JA: Vrací enumerátor pro projití kolekce<br />
        /// EN: Returns an enumerator to iterate the collection
        /// </summary>
        public IEnumerator<DataGridColumn> GetEnumerator()
        {
            return ((IEnumerable<DataGridColumn>)columns).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)columns).GetEnumerator();
        }

        #endregion
    }
}
