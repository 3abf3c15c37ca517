using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using NSkype;
using RenriVel.SkypeInterop;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.UI.Forms
{
    public partial class formSelectSkypeName : ThemeForm
    {
        // Implements the manual sorting of items by columns.
        public class ListViewColumnSorter : System.Collections.IComparer
        {
            /// <summary>
            /// Specifies the column to be sorted
            /// </summary>
            private int ColumnToSort;
            /// <summary>
            /// Specifies the order in which to sort (i.e. 'Ascending').
            /// </summary>
            private SortOrder OrderOfSort;
            /// <summary>
            /// Case insensitive comparer object
            /// </summary>
            private System.Collections.CaseInsensitiveComparer ObjectCompare;

            /// <summary>
            /// Class constructor.  Initializes various elements
            /// </summary>
            public ListViewColumnSorter()
            {
                // Initialize the column to '0'
                ColumnToSort = 0;

                // Initialize the sort order to 'none'
                OrderOfSort = SortOrder.None;

                // Initialize the CaseInsensitiveComparer object
                ObjectCompare = new System.Collections.CaseInsensitiveComparer();
            }

            /// <summary>
            /// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
            /// </summary>
            /// <param name="x">First object to be compared</param>
            /// <param name="y">Second object to be compared</param>
            /// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater than 'y'</returns>
            public int Compare(object x, object y)
            {
                // Both arguments must be ListViewItems with a sub item at SortColumn; the casts
                // and the indexer throw otherwise. Every item added here has two sub items: name
                // and account id.
                int compareResult;
                ListViewItem listviewX, listviewY;

                // Cast the objects to be compared to ListViewItem objects
                listviewX = (ListViewItem)x;
                listviewY = (ListViewItem)y;

                // Compare the two items
                compareResult = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

                // Calculate correct return value based on object comparison
                if (OrderOfSort == SortOrder.Ascending)
                {
                    // Ascending sort is selected, return normal result of compare operation
                    return compareResult;
                }
                else if (OrderOfSort == SortOrder.Descending)
                {
                    // Descending sort is selected, return negative result of compare operation
                    return (-compareResult);
                }
                else
                {
                    // Return '0' to indicate they are equal
                    return 0;
                }
            }

            /// <summary>
            /// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
            /// </summary>
            public int SortColumn
            {
                set
                {
                    ColumnToSort = value;
                }
                get
                {
                    return ColumnToSort;
                }
            }

            /// <summary>
            /// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
            /// </summary>
            public SortOrder Order
            {
                set
                {
                    OrderOfSort = value;
                }
                get
                {
                    return OrderOfSort;
                }
            }
        }

        // Create an instance of a ListView column sorter and assign it  to the ListView control.
        private ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// The account id stored in the Tag of the selected row, or an empty string when no row is
        /// selected.
        /// </summary>
        public string SelectedSkypeName
        {
            get
            {
                if (listViewList.SelectedItems.Count > 0)
                {
                    return (string)listViewList.SelectedItems[0].Tag;
                }

                return string.Empty;
            }
        }

        public formSelectSkypeName()
        {
            InitializeComponent();

            lvwColumnSorter = new ListViewColumnSorter();
            // While Order is still None, this comparer returns 0 for every pair. The ascending
            // order set below is what makes rows sort by name.
            this.listViewList.ListViewItemSorter = lvwColumnSorter;

            //Sort by name column
            lvwColumnSorter.SortColumn = 0;
            lvwColumnSorter.Order = SortOrder.Ascending;
        }

        private void loadData()
        {
            // BeginUpdate suspends repainting while the list is refilled; EndUpdate after the
            // catch resumes it even when a SkypeException ends the loop early.
            this.listViewList.BeginUpdate();
            this.listViewList.Items.Clear();

            try
            {
                if (SkypeListener.Instance.Attached)
                {
                    String name;
                    ListViewItem newItem;

                    // When the listener is not attached, the list stays empty.
                    foreach (User user in SkypeListener.Instance.GetFriends())
                    {
                        // The shown name falls back from display name to full name to the account
                        // id, so no row ever shows an empty name unless all three are empty.
                        if (user.DisplayName != String.Empty)
                        {
                            name = user.DisplayName;
                        }
                        else if (user.FullName != String.Empty)
                        {
                            name = user.FullName;
                        }
                        else
                        {
                            name = user.Id;
                        }

                        newItem = new ListViewItem(name);
                        // The second column and the Tag both hold the account id; the Tag is what
                        // SelectedSkypeName returns.
                        newItem.SubItems.Add(user.Id);

                        newItem.Tag = user.Id;
                        listViewList.Items.Add(newItem);
                    }
                }
            }
            catch (SkypeException) { }

            this.listViewList.EndUpdate();
        }

        private void formCommunicationHistory_Load(object sender, EventArgs e)
        {
            this.loadData();
        }

        private void listViewHistory_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            listViewList.Sort();
        }

        private void listViewHistory_DoubleClick(object sender, EventArgs e)
        {
            if (listViewList.SelectedItems.Count == 1 && listViewList.SelectedItems[0].Tag is MailItem)
            {
                formMail.ShowMailForm((MailItem)listViewList.SelectedItems[0].Tag);
            }
        }

        private void listViewList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // This runs on every selection change, deselection included, so the button stays
            // enabled once any row has been touched.
            buttonSelect.Enabled = true;
        }
    }
}
