/*
 * A combo box whose drop-down is a one-column grid of Items, each shown by its ToString text. The
 * constructor hands a new grid to the base and configures it, and Items are bound into the grid on
 * load, on a SelectedIndex set once the handle exists, or just before the drop-down opens. While
 * the list is open, the earlier focused item and row are parked in oldFocusedItem and
 * oldFocusedRow with grid focus cleared, and they come back on close if nothing new was picked.
 * Grid focus moves set focusedChanged, which CheckFocusChange turns into new Text and a
 * SelectedIndexChanged event, while typing can auto-complete to the first matching item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using Timer = System.Timers.Timer;

namespace RenriVel.Common.UI.Controls
{
    public class ComboBoxWithDataGrid : ComboBoxControl
    {
        #region Private Fields

        /// <summary>
        /// Holds the grid's focused item while the drop-down is open; SelectedItem returns it ahead
        /// of the grid's own focus, so the box keeps reporting the pre-open choice while that focus
        /// is cleared.
        /// </summary>
        protected object oldFocusedItem;

        private ControlDataGrid.ControlDataGrid controlDataGrid;
        /// <summary>
        /// Row counterpart of oldFocusedItem, -1 when nothing is parked; BasePaint draws this row
        /// in preference to the grid's focused row.
        /// </summary>
        protected int oldFocusedRow = -1;
        /// <summary>
        /// Set by the grid's FocusedIndexChanged unless settingFocusedItem is on, and cleared only
        /// in OnBeforeDropDown; CheckFocusChange and OnTextChanged act on it.
        /// </summary>
        private bool focusedChanged;
        private bool autoSuggest = true;
        private bool useDatagridForPaint;
        /// <summary>
        /// Guards OnEditedTextChanged from re-entering itself when it writes the completed text
        /// into the text box.
        /// </summary>
        private bool suggesting;
        /// <summary>
        /// Index requested while the grid has no rows; bindItems reapplies it once the items are
        /// bound.
        /// </summary>
        private int selectedIndex;
        private bool suspendSelectionChanged;
        /// <summary>
        /// True while this class moves the grid focus itself, so those moves do not count as a user
        /// choice.
        /// </summary>
        private bool settingFocusedItem;

        private List<object> items = new List<object>();
        #endregion

        #region Public Properties
        [DefaultValue(false)]
        public bool UseDatagridForPaint
        {
            get { return useDatagridForPaint; }
            set { useDatagridForPaint = value; }
        }

        public ControlDataGrid.ControlDataGrid DataGrid
        {
            get { return controlDataGrid; }
        }

        [DefaultValue(false)]
        public bool UseLetterLookup
        {
            get
            {
                
                return controlDataGrid.UseLetterLookup;
            }
            set
            {
                controlDataGrid.UseLetterLookup = value;

            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedItem
        {
            get
            {
                return oldFocusedItem ?? DataGrid.FocusedItem;
            }
            set
            {
                // Clearing the parked item makes the getter return the new value even while the
                // list is open.
                DataGrid.FocusedItem = value;
                oldFocusedItem = null;
                oldFocusedRow = -1;

                CheckFocusChange();
            }
        }

        [DefaultValue(0)]
        public int SelectedIndex
        {
            get
            {
                // With no rows bound, the stored index is returned unchanged, so a value set
                // before binding reads back as given.
                if (DataGrid.DataSource == null || DataGrid.DataSource.Count <= 0)
                    return selectedIndex;

                return DataGrid.FocusedIndex;
            }
            set
            {
                selectedIndex = value;
                // Items given after the box loaded (a settings page fills them as it loads its
                // settings) are bound when one is chosen, so that the box shows it.
                if (IsHandleCreated)
                    bindItems();
                if (DataGrid.DataSource != null && DataGrid.DataSource.Count > 0)
                {
                    // The index is clamped into the row range: with 3 rows, 5 becomes 2 and -1
                    // becomes 0.
                    DataGrid.FocusedIndex = Math.Min(Math.Max(selectedIndex, 0), DataGrid.DataSource.Count - 1);
                }

                CheckFocusChange();
            }
        }

        [DefaultValue(true)]
        public bool AutoSuggest
        {
            get { return autoSuggest; }
            set { autoSuggest = value; }
        }

        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public List<object> Items
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// A null item yields a null string here rather than an exception.
        /// </summary>
        public override IEnumerable<string> GetItems() => Items.Select(item => item?.ToString());

        public override int GetSelectedIndex() => SelectedIndex;

        public override void SetSelectedIndex(int index) => SelectedIndex = index;
        #endregion

        public event EventHandler<EventArgs> SelectedIndexChanged;
        public event EventHandler<ComboBoxOwnerDrawEventArgs> OwnerDraw;

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(this, e);
            }
        }

        public ComboBoxWithDataGrid()
            : base(new ControlDataGrid.ControlDataGrid())
        {
            // The cast assumes Control holds the grid created for the base constructor above.
            controlDataGrid = (ControlDataGrid.ControlDataGrid)Control;
            controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            controlDataGrid.AutoHeight = true;
            controlDataGrid.FullRowSelect = true;
            controlDataGrid.HoverSelection = true;
            controlDataGrid.Location = new System.Drawing.Point(0, 0);
            controlDataGrid.RowHeight = 21;
            controlDataGrid.ShowColumnHeader = false;
            // Width is at least 160 pixels; OnResize keeps it following the box's width.
            controlDataGrid.Size = new System.Drawing.Size(Math.Max(Width, 160), 160);
            controlDataGrid.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            controlDataGrid.ScrollDownWithNewItems = false;
            controlDataGrid.FocusedIndexChanged += controlDataGrid_FocusedIndexChanged;
            controlDataGrid.Click += controlDataGrid_Click;
	        controlDataGrid.ProcessCommandKeys += controlDataGrid_ProcessCommandKeys;
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            bindItems();
        }

        /// <summary>
        /// Shows the items in the list; items a form adds in its own Load (after the box loaded) are
        /// bound when the list first opens.
        /// </summary>
        private void bindItems()
        {
            // Runs only when there are items and nothing is bound yet, so the column and handler
            // are added once and later calls from OnLoad, SelectedIndex or OnBeforeDropDown do
            // nothing.
            if(items.Count > 0 && DataGrid.DataSource == null)
            {
                // Custom binding means the cell text comes from the CellNeedText handler below,
                // which uses each item's ToString.
                DataGridColumn col = new DataGridColumn("text", int.MaxValue);
                col.UseCustomBinding = true;
                DataGrid.Columns.Add(col);

                DataGrid.CellNeedText += (sender, de) =>
                {
                    de.Value = de.BoundObject.ToString();
                };

                DataGrid.SetDataSource<object>(new BindableList<object>(items));
                // Reapplies the stored index without raising SelectedIndexChanged; the setter's
                // own bindItems call is a no-op now that the grid has a data source.
                suspendSelectionChanged = true;
                SelectedIndex = selectedIndex;
                suspendSelectionChanged = false;
            }
        }

        public void ForceDropDown()
        {
            // Does nothing when the button is already pushed, so a second call does not reopen the
            // list.
            if (!buttonPushed)
            {
                buttonPushed = true;
                ShowDropDown();
                Invalidate();
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            DataGrid.Font = this.Font;
        }

        private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
        {
            // Enter or Tab commits the hovered row: it becomes the focused item, the list closes,
            // Text is updated and SelectedIndexChanged fires; a null hovered item leaves Text
            // empty.
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
            {
                Control parent = this.Parent;

                DataGrid.FocusedItem = DataGrid.HoveredItem;

                OnBeforeDropDownClosedByKeyboard(e);
                HideDropDown(ToolStripDropDownCloseReason.Keyboard);

                this.Text = DataGrid.FocusedItem != null ? DataGrid.FocusedItem.ToString() : string.Empty;
                OnSelectedIndexChanged(EventArgs.Empty);

                e.Handled = true;

                if (e.KeyCode == Keys.Tab)
                {
                    // Moves forward to the next tab-stop control, including nested ones, wrapping
                    // at the end.
                    parent.SelectNextControl(this, true, true, true, true);
                }
            }
        }

        protected override void OnBeforeDropDown()
        {
            bindItems();
            base.OnBeforeDropDown();

            // Parks the current choice and hovers its row so it is highlighted, then clears focus
            // so that picking any row, even the same one, registers as a focus change;
            // settingFocusedItem keeps these steps from setting focusedChanged.
            settingFocusedItem = true;
            oldFocusedItem = DataGrid.FocusedItem;
            oldFocusedRow = DataGrid.FocusedRow;
            DataGrid.HoveredRow = DataGrid.FocusedRow;
            DataGrid.FocusedItem = null;
            DataGrid.SelectedRows.Clear();
            focusedChanged = false;
            settingFocusedItem = false;
        }

        protected override void OnDropDownClosed()
        {
            settingFocusedItem = true;
            // Restores the parked item only if the user picked nothing; a new pick is kept.
            if (DataGrid.FocusedItem == null && oldFocusedItem != null)
            {
                DataGrid.FocusedItem = oldFocusedItem;
            }
            oldFocusedItem = null;
            oldFocusedRow = -1;
            settingFocusedItem = false;
            
            base.OnDropDownClosed();
        }

        protected override void OnValueEdit(object sender, EventArgs e)
        {
            base.OnValueEdit(sender, e);

            // Every committed edit from the base is reported as a selection change.
            OnSelectedIndexChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // An OwnerDraw handler replaces the body painting, but the drop-down button is still
            // drawn afterwards.
            if (OwnerDraw != null)
            {
                OwnerDraw(this, new ComboBoxOwnerDrawEventArgs(e.Graphics, clientAreaRectangle, buttonPushed));
            }
            else
            {
                BasePaint(e);
            }

            DrawDropDownButton(e);
        }

        protected virtual void BasePaint(PaintEventArgs e)
        {
            if (useDatagridForPaint)
            {
                // Nothing is drawn when neither a parked nor a focused row exists.
                int row = oldFocusedRow != -1 ? oldFocusedRow : DataGrid.FocusedRow;
                if (row > -1)
                {
                    e.Graphics.SetClip(clientAreaRectangle);

                    // The grid's colours are swapped for the box's only while the row is drawn,
                    // then put back so the open list keeps its own look.
                    Color oldBackColor = DataGrid.BackColor;
                    Color oldForeColor = DataGrid.ForeColor;

                    DataGrid.BackColor = this.BackColor;
                    DataGrid.ForeColor = this.ForeColor;

                    DataGrid.DrawRowToGraphics(
                        e.Graphics, clientAreaRectangle,
                        row,
                        clientAreaRectangle.Left + Padding.Left,
                        clientAreaRectangle.Top + Math.Min((clientAreaRectangle.Height - DataGrid.CurrentRowHeight) / 2, Padding.Top));

                    DataGrid.BackColor = oldBackColor;
                    DataGrid.ForeColor = oldForeColor;
                    e.Graphics.ResetClip();
                }
            }
            else
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, clientAreaRectangle, ForeColor, TextFormatFlags.VerticalCenter | (TextEllipsis ? TextFormatFlags.EndEllipsis : 0));
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Skips the width update while the grid is being or has been disposed.
            if (controlDataGrid != null && !controlDataGrid.Disposing && !controlDataGrid.IsDisposed)
                controlDataGrid.Width = Math.Max(Width, 160);
        }

        protected override void OnEditedTextChanged(object sender, TextChangedEventArgs e)
        {
            base.OnEditedTextChanged(sender, e);

	        // Only text changes that carry a typed character are handled; others leave the grid
	        // focus untouched.
	        if (e.KeyPressChar == 0)
		        return;

	        ControlTextBox.ControlTextBox textBox = (ControlTextBox.ControlTextBox)sender;
            object newFocusedItem = null;
            // Finds the first item whose text starts with the typed text, ignoring case in the
            // current culture, and selects the appended part so further typing overwrites it:
            // typing "ap" against "Apple" gives "Apple" with characters 2 to 5 selected.
            if (Editable && AutoSuggest && !suggesting)
            {
                string text = this.Text;
                if (!String.IsNullOrEmpty(text))
                {
                    foreach (object item in DataGrid.DataSource)
                    {
                        string s = item.ToString();
                        if (s.StartsWith(text, StringComparison.CurrentCultureIgnoreCase))
                        {
                            suggesting = true;

                            // to preseve casing                            
                            textBox.Text = s;
                            textBox.SetSelection(text.Length, textBox.Text.Length);

                            suggesting = false;
                            newFocusedItem = item;
                            break;
                        }
                    }
                }
            }

            // With no match, or suggestion off, the grid focus is cleared.
            DataGrid.FocusedItem = newFocusedItem;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Once a focus change is recorded, text changes no longer move the grid focus, so Text
            // written by CheckFocusChange is left alone.
            if (DataGrid.DataSource == null || focusedChanged)
                return;

            object item = FindItem(base.Text);

            DataGrid.FocusedItem = item;
            DataGrid.EnsureVisible();
        }

        /// <summary>
        /// Returns the first item whose ToString equals the text exactly, case-sensitive, or null
        /// when none does.
        /// </summary>
        protected virtual object FindItem(string text)
        {
            object item = null;
            foreach (object i in DataGrid.DataSource)
            {
                if (i.ToString().Equals(Text))
                {
                    item = i;
                    break;
                }
            }

            return item;
        }
        private void controlDataGrid_FocusedIndexChanged(
            object sender, 
            DataGridFocusedIndexChangedEventArgs e)
        {
            if (settingFocusedItem)
                return;

            focusedChanged = true;
        }


        private void CheckFocusChange()
        {
            if (focusedChanged)
            {
                // A pick made while the list is visible and not in the middle of showing closes it
                // before Text is refreshed.
                if (!showing && popupHelper.Visible)
                {
                    HideDropDown(ToolStripDropDownCloseReason.ItemClicked);
                }
                
                Text = DataGrid.FocusedItem != null ? DataGrid.FocusedItem.ToString() : string.Empty;
                // Suppressed only during bindItems, so the initial binding raises no event.
                if (!suspendSelectionChanged)
                {
                    OnSelectedIndexChanged(EventArgs.Empty);
                }
            }
        }

        void controlDataGrid_Click(object sender, EventArgs e)
        {
            CheckFocusChange();
        }

        protected override System.Drawing.Point CalculateDropDownLocation()
        {
            Point newLocation = new Point(0, Height);
            Rectangle screenRectangle = Screen.FromControl(this).WorkingArea;
            // When the list would run past the working area's bottom, it is placed above the box:
            // with Height 24 and a grid of 160, Y goes from 24 to -160.
            if (newLocation.Y + DataGrid.Height > screenRectangle.Bottom)
            {
                newLocation.Y -= (DataGrid.Height + Height);
            }

            newLocation.X--; // border
            return newLocation;
        }
    }
}
