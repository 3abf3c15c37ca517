/*
 * Lists the attachments exchanged with the contact or mail address chosen in the sidebar, shown in
 * a data grid with a direction arrow, a file icon, the file name and the date. A contact change
 * asks the attachmentHistory component for items, and it reports back through three events:
 * ListEmpty, ListUpdated and ListComplete. Each handler queues its grid work through
 * SafeBeginInvoke, then binds the items and swaps the grid with the waiting control. The direction
 * buttons and the filter text are turned into filters on that component by filter(). Sort order
 * and direction choices are stored in Program.Settings. setMultiline switches the rows between a
 * two-line compact layout and a one-line layout as the width and layout settings change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Forms.SidebarForms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.RightSpine;

namespace RenriVel.UI.Controls.ControlSidebar
{
    /// <summary>
    /// Shows your attachment history.
    /// </summary>
    public class ControlSidebarBoxAttachmentHistory : ControlSidebarBox
    {
        #region Members

        /// <summary>
        /// Header icon for the filter box.
        /// </summary>
        protected SidebarBoxHeaderIconInfo filterIcon;

        /// <summary>
        /// Lock object used when filtering items.
        /// </summary>
        private object listLocker;

        /// <summary>
        /// Manages the details form shown for attachments.
        /// </summary>
        private SidebarDetailsFormManager<FormSidebarAttachmentDetails, AttachmentHistoryItem> attachmentDetailsManager;

        /// <summary>
        /// Manages the icons we need for the attachments.
        /// </summary>
        private readonly IconListManager iconListManager;

        /// <summary>
        /// Container that owns the context menus, the image list, the timer and the
        /// attachmentHistory component created in InitializeComponent; Dispose only disposes it
        /// when disposing is true.
        /// </summary>
        private IContainer components;
        private ControlWaiting controlWaiting;
        private ControlDataGrid controlDataGrid;
        /// <summary>
        /// Filled by iconListManager; CellNeedImage reads images from it by the index the manager
        /// returns, and ListEmpty clears it through the manager.
        /// </summary>
        private ImageList imageListIcons;
        private ControlFilter controlFilter;
        private System.Windows.Forms.Timer timerAttachmentDetailsShow;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuItem_Context_Open;
        private ToolStripMenuItem menuItem_Context_Save;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem menuItem_Context_SelectAll;
        private ToolStripLookButton toolStripLookButtonShowOutgoing;
        private ToolStripLookButton toolStripLookButtonShowIncoming;
        /// <summary>
        /// Source of the grid's rows; its ListEmpty, ListUpdated and ListComplete events drive what
        /// the grid and the waiting control show.
        /// </summary>
        private AttachmentHistory attachmentHistory;
        private ControlToolbar controlToolbar;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem menuItem_Context_OpenMessage;
        private ToolStripMenuItem menuItem_Context_SortOrder;
        private ToolStripMenuItem menuItem_Context_SortOrder_Ascending;
        private ToolStripMenuItem menuItem_Context_SortOrder_Descending;
        private ToolStripSeparator menuItem_Context_Separator5;
        private ContextMenuStrip menuStripContextNoSelectedItem;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder_Ascending;
        private ToolStripMenuItem menuItem_ContextNoSelectedItem_SortOrder_Descending;

        #endregion

        /// <summary>
        /// Returns the area that can be resized in the datagrid.
        /// </summary>
        public override Rectangle ResizeRectangle
        {
            // Built from the grid's Location and Size, so the rectangle is in this box's client
            // coordinates and excludes the toolbar and filter.
            get { return new Rectangle(controlDataGrid.Location, controlDataGrid.Size); }
        }

        /// <summary>
        /// This value is used to determine if the width of the control is small enough to use compact layout.
        /// </summary>
        private int compactLayoutMaxWidth
            = Program.Settings.GetValue("SidebarCompactLayoutWidth", 230);

        /// <summary>
        /// This value is used to determine if small width forces compact layout.
        /// </summary>
        private bool useCompactLayoutForSmallWidth
            = Program.Settings.GetValue("UseCompactLayoutInSidebarForSmallWidth", true);

        /// <summary>
        /// This value is used to determine if we always want to use compact layout.
        /// </summary>
        private bool alwaysUseCompactLayout
            = Program.Settings.GetValue("AlwaysUseCompactLayoutInSidebar", true);


        /// <summary>
        /// Gets a value indicating the control should use compact layout.
        /// </summary>
        private bool useCompactLayout
        {
            // The small-width setting takes priority: while it is on, only the width decides, and
            // alwaysUseCompactLayout is not read at all. With the default limit of 230, a width of
            // 200 gives true and a width of 240 gives false. Only when the small-width setting is
            // off can alwaysUseCompactLayout force true.
            get 
            {
                if (useCompactLayoutForSmallWidth)
                {
                    return this.Width < compactLayoutMaxWidth;
                }

                else if (alwaysUseCompactLayout)
                {
                    return true;
                }

                return false;
            }
        }

        #region Constructors

        /// <summary>
        /// Creates a new box.
        /// </summary>
        public ControlSidebarBoxAttachmentHistory()
        {
            // Must run first, because the code below uses the grid, the buttons, the filter and
            // attachmentHistory that it creates.
            InitializeComponent();

            // Default values
            attachmentHistory.SortOrder = (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending") == "Ascending")
                     ? SortOrder.Ascending
                     : SortOrder.Descending;

            // Restore filter-state
            toolStripLookButtonShowIncoming.IsChecked = Program.Settings.GetValue("SidebarAttachmentHistoryShowIncoming", true);
            // The saved button states are restored before the final filter() call, so the first
            // filter applied already reflects them.
            toolStripLookButtonShowOutgoing.IsChecked = Program.Settings.GetValue("SidebarAttachmentHistoryShowOutgoing", true);

            // Create the header icons
            filterIcon = new SidebarBoxHeaderIconInfo(Resources.UI.Controls.ControlSidebar_base.Filter, //-V3080
                RenriVel.Properties.Resources.zoom_icon, RenriVel.Properties.Resources.zoom_icon,
                filterIconClick);
            // icons is the inherited collection of header icons; clicking this one calls
            // filterIconClick.
            icons.Add(filterIcon);

            // Adds the four columns in a fixed order.
            // controlDataGrid_RefreshMultilineContentPosition depends on exactly that count and
            // order.
            defineGridViewColumns();

            // Setup a lock to be used when filtering and sorting items.
            listLocker = new object();

            // The manager is tied to the grid and this box; SettingValue turns a row item into its
            // Attachment for the form, and DetailsVisibleChanging reacts when the form hides.
            attachmentDetailsManager = new SidebarDetailsFormManager
                <FormSidebarAttachmentDetails, AttachmentHistoryItem>(controlDataGrid, this);
            attachmentDetailsManager.DetailsVisibleChanging
                += attachmentDetailsManager_DetailsVisibleChanging;
            attachmentDetailsManager.SettingValue
                += attachmentDetailsManager_SettingValue;

            // Setup an icon list for the attachment file icons
            iconListManager = new IconListManager(imageListIcons, IconReader.IconSize.Small);

            // Pushes the restored button states and the initial, empty filter text into
            // attachmentHistory.
            filter();
        }

        #endregion

        /// <summary>
        /// The details manager is disposed on every call, whatever the disposing flag; the designer
        /// components are disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            attachmentDetailsManager.Dispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// After the base class themes a control, the row layout is reapplied through setMultiline.
        /// setMultiline only writes grid values when the layout actually has to change.
        /// </summary>
        protected override void setThemeForControl(Control control)
        {
            base.setThemeForControl(control);

            setMultiline();
        }

        /// <summary>
        /// Gets the resize info for the control.
        /// </summary>
        /// <param name="maxPixelsToResize">Max pixels to resize.</param>
        /// <returns>Resizeinfo for the control.</returns>
        public override ResizeInfo GetResizeInfo(ResizeInfo maxPixelsToResize)
        {
            // The result comes entirely from the grid's own state; the maxPixelsToResize argument
            // is not used.
            return ResizeInfo.FromDatagrid(controlDataGrid);
        }

        /// <summary>
        /// Method used to perform the actual resize (scroll the content).
        /// </summary>
        /// <param name="info">Info about the resize to perform.</param>
        public override void PerformResize(ResizeInfo info)
        {
            // The sign is flipped before scrolling, so a TopPixelsResized of 30 becomes
            // ScrollContent(-30).
            controlDataGrid.ScrollContent(-info.TopPixelsResized);
        }
        
        /// <summary>
        /// Rereads the three layout settings with the same keys and defaults as the field
        /// initializers. It then calls setMultiline so a changed setting takes effect at once
        /// instead of waiting for the next resize.
        /// </summary>
        public override void ReloadSettings()
        {
            base.ReloadSettings();

            compactLayoutMaxWidth = Program.Settings.GetValue("SidebarCompactLayoutWidth", 230);
            useCompactLayoutForSmallWidth = Program.Settings.GetValue("UseCompactLayoutInSidebarForSmallWidth", true);
            alwaysUseCompactLayout = Program.Settings.GetValue("AlwaysUseCompactLayoutInSidebar", true);
            
            setMultiline();
        }

        #region Events

        /// <summary>
        /// When culture is changed update headers.
        /// </summary>
        /// <param name="e">Eventargs</param>
        protected override void OnCultureChanged(EventArgs e)
        {
            base.OnCultureChanged(e);

            // The tooltip is read again from the localized resources so it follows the new
            // culture.
            filterIcon.ToolTipText = Resources.UI.Controls.ControlSidebar_base.Filter;
        }

        /// <summary>
        /// Occurs when the selected contact has been changed.
        /// </summary>
        /// <param name="e"></param>
        protected override void SidebarContactChanged(ContactChangedEventArgs e)
        {
            // A resolved contact is preferred; the bare mail address is used only when the event
            // carries no contact.
            if (e.Contact != null)
            {
                ShowAttachmentHistory(e.Contact);
            }
            else
            {
                ShowAttachmentHistory(e.MailAddress);
            }
        }

        #endregion

        /// <summary>
        /// Setup the datagrid control.
        /// </summary>
        private void defineGridViewColumns()
        {
            // The resulting indexes are 0 Direction, 1 Icon, 2 Filename and 3 Date; the multiline
            // layout code addresses columns by these indexes.
            DataGridColumn column;

            // Define 'incoming/outgoing'
            column = new DataGridColumn("Direction", 20);
            // With fixed width on, the 25 set next is used instead of the 20 given to the
            // constructor.
            column.UseFixedWidth = true;
            column.FixedWidth = 25;
            // Maps each HistoryItemDirection value bound through "Direction" to the arrow bitmap
            // drawn in the cell.
            var directionImage = new Dictionary<object, Bitmap>();
            directionImage.Add(HistoryItemDirection.Incoming, Properties.Resources.arrow_incoming);
            directionImage.Add(HistoryItemDirection.Outgoing, Properties.Resources.arrow_outgoing);
            column.SetBindingImage("Direction", directionImage);
            controlDataGrid.Columns.Add(column);

            // Define 'Icon'
            column = new DataGridColumn("Icon", 32);
            // This column has no Binding; its images come from the CellNeedImage event handled by
            // controlDataGrid_CellNeedImage.
            column.UseBindingImages = true;
            column.UseFixedWidth = true;
            column.FixedWidth = 32;
            controlDataGrid.Columns.Add(column);

            // Define 'Filename'
            column = new DataGridColumn("filename", 150);
            column.Binding = "Filename";
            controlDataGrid.Columns.Add(column);

            // Define 'date'
            column = new DataGridColumn("date", 70);
            column.Binding = "Date";
            controlDataGrid.Columns.Add(column);

            // Replaces the fixed odd-row gray set in InitializeComponent with a blend of Window
            // and ControlLight using a factor of 0.75, so it follows the system colors.
            controlDataGrid.OddItemBackColor = ColorMixer.Mix(SystemColors.Window, SystemColors.ControlLight, 0.75f);
        }

        /// <summary>
        /// Called when the filtericon is clicked.
        /// </summary>
        /// <param name="info">The info.</param>
        private void filterIconClick(SidebarBoxHeaderIconInfo info)
        {
            // Visibility follows the header icon's selected state, so each click toggles the
            // filter box.
            controlFilter.Visible = info.IsSelected;

            if (controlFilter.Visible)
            {
                controlFilter.Focus();
            }
        }

        /// <summary>
        /// When user requests to close the filter.
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Eventargs</param>
        private void controlFilter_CloseNeeded(object sender, EventArgs e)
        {
            // The filter is hidden and the icon is deselected together so the two stay in step;
            // the filter text is not cleared, so any filtering stays in force. Invalidate repaints
            // the header icon.
            controlFilter.Visible = false;
            filterIcon.IsSelected = false;
            Invalidate();
        }

        private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing a letter or digit in the grid opens the filter with that single character,
            // replacing any earlier text. The icon is selected first and the click handler is
            // called directly, so the filter is shown and focused as if the icon had been clicked.
            if (Char.IsLetterOrDigit(e.KeyChar))
            {
                controlFilter.FilterText = e.KeyChar.ToString();
                filterIcon.IsSelected = true;
                filterIconClick(filterIcon);
                Invalidate();
            }
        }

        /// <summary>
        /// Clears the control.
        /// </summary>
        public void Clear()
        {
        }

        /// <summary>
        /// Update the attachment history.
        /// </summary>
        public void ShowAttachmentHistory(ContactItem contact)
        {
            // Returns nothing; the results arrive later through the ListEmpty, ListUpdated and
            // ListComplete handlers.
            attachmentHistory.GetHistoryFor(contact);
        }

        /// <summary>
        /// Update the attachment history.
        /// </summary>
        public void ShowAttachmentHistory(MailAddress mailaddress)
        {
            // Same as the contact overload, for a sender or recipient with no contact; results
            // arrive through the same events.
            attachmentHistory.GetHistoryFor(mailaddress);
        }

        /// <summary>
        /// Refresh the attachment history.
        /// </summary>
        public void RefreshAttachmentHistory()
        {
            // Asks the component to rebuild its list; the grid is updated through the same events
            // as a new lookup.
            attachmentHistory.Refresh();
        }

        /// <summary>
        /// Runs when the history has no items: the grid is hidden and the waiting control is shown
        /// in its place.
        /// </summary>
        private void attachmentHistory_ListEmpty(object sender, EventArgs e)
        {
            // Grid changes are queued through RenriVel.Common.UI.Marshalling.SafeBeginInvoke rather than run inline in
            // the history's event.
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                                                               {
                                                                   controlDataGrid.Visible = false;
                                                                   controlWaiting.Visible = true;

                                                                   // The grid is rebound to a new empty list only if it
                                                                   // still holds rows, so an already empty grid is not
                                                                   // rebound.
                                                                   if (controlDataGrid.DataSource != null && controlDataGrid.DataSource.Count > 0)
                                                                   {
                                                                       controlDataGrid.BeginUpdate();
                                                                       controlDataGrid.SetDataSource(new BindableList<AttachmentHistoryItem>());
                                                                       controlDataGrid.EndUpdate();
                                                                   }

                                                                   // Cleared after the rows are gone; CellNeedImage
                                                                   // adds icons again when the next rows are drawn, so
                                                                   // image indexes start from the beginning.
                                                                   iconListManager.ClearLists();
                                                               }));
        }

        /// <summary>
        /// Binds the component's full Items list each time it is raised, not just the changed
        /// items.
        /// </summary>
        private void attachmentHistory_ListUpdated(object sender, EventArgs e)
        {
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                                                               {
                                                                   lock (controlDataGrid)
                                                                   {
                                                                       BindableList<AttachmentHistoryItem> list = attachmentHistory.Items;

                                                                       controlDataGrid.BeginUpdate();

                                                                       // The focused item is saved before SetDataSource and
                                                                       // restored afterwards, so focus stays on the same
                                                                       // item after rebinding. Both steps happen between
                                                                       // BeginUpdate and EndUpdate.
                                                                       object currentFocusedItem = controlDataGrid.FocusedItem;

                                                                       controlDataGrid.SetDataSource(list);

                                                                       controlDataGrid.FocusedItem = currentFocusedItem;
                                                                       controlDataGrid.EndUpdate();

                                                                       if (list.Count > 0)
                                                                       {
                                                                           // Scrolls to the last row whatever the sort order,
                                                                           // for example row 11 when there are 12 items;
                                                                           // ListComplete later picks the end that matches the
                                                                           // sort order.
                                                                           controlDataGrid.EnsureVisibleRow(list.Count - 1);
                                                                       }
                                                                   }

                                                                   controlDataGrid.Visible = true;
                                                                   controlWaiting.Visible = false;
                                                               }));
        }

        /// <summary>
        /// Final step of a load: it shows the grid and scrolls to one end. The sort order is read
        /// from the setting, not from attachmentHistory.SortOrder.
        /// </summary>
        private void attachmentHistory_ListComplete(object sender, EventArgs e)
        {
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
                                                               {
                                                                   controlDataGrid.Visible = true;
                                                                   controlWaiting.Visible = false;

                                                                   // Ascending brings the last row into view and
                                                                   // descending brings the first row, in each case only
                                                                   // when the grid has rows.
                                                                   if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending") == "Ascending")
                                                                   {
                                                                       // Ascending
                                                                       if (controlDataGrid.RowCount > 0)
                                                                       {
                                                                           controlDataGrid.EnsureVisibleRow(controlDataGrid.RowCount - 1);
                                                                       }
                                                                   }
                                                                   else
                                                                   {
                                                                       // Descending
                                                                       if (controlDataGrid.RowCount > 0)
                                                                       {
                                                                           controlDataGrid.EnsureVisibleRow(0);
                                                                       }
                                                                   }
                                                               }));
        }

        /// <summary>
        /// Builds the type filter as flags: each unchecked direction button adds its flag. Both
        /// buttons checked gives Nothing, and both unchecked gives Incoming | Outgoing. The current
        /// filter text is then passed on unchanged.
        /// </summary>
        protected void filter()
        {
            AttachmentHistoryFilterOut filterOut = AttachmentHistoryFilterOut.Nothing;

            if (!toolStripLookButtonShowIncoming.IsChecked)
            {
                filterOut |= AttachmentHistoryFilterOut.Incoming;
            }

            if (!toolStripLookButtonShowOutgoing.IsChecked)
            {
                filterOut |= AttachmentHistoryFilterOut.Outgoing;
            }

            attachmentHistory.TypeFilter = filterOut;
            attachmentHistory.TextFilter = controlFilter.FilterText;
        }

        /// <summary>
        /// The bound object is cast straight to AttachmentHistoryItem; a row whose Attachment is
        /// null is ignored.
        /// </summary>
        private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            var attachment = ((AttachmentHistoryItem)e.BoundObject).Attachment;
            if (attachment != null)
            {
                CommonOperations.OpenOrSaveAttachment(this.ParentForm, attachment);
            }
        }

        /// <summary>
        /// Filter is changed.
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Eventargs</param>
        private void controlFilter_FilterTextChanged(object sender, EventArgs e)
        {
            // listLocker serializes filter calls made from text changes; the direction buttons and
            // the constructor call filter() without taking it.
            lock (listLocker)
            {
                filter();
            }
        }

        /// <summary>
        /// Open/Save directly click.
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Eventargs</param>
        private void menuItem_Context_Open_Click(object sender, EventArgs e)
        {
            // Acts on the focused row alone when exactly one row is selected, or when the focused
            // row is not part of the selection. For example, with three rows selected and focus on
            // an unselected row, only the focused row is opened. With several rows selected and
            // focus among them, each selected attachment is opened.
            if (controlDataGrid.SelectedItemsCount == 1 || !controlDataGrid.IsFocusedItemSelected)
            {
                var attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;
                if (attachment != null)
                {
                    CommonOperations.OpenAttachment(attachment);
                }
            }
            else if (controlDataGrid.SelectedItemsCount > 1)
            {
                foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
                {
                    CommonOperations.OpenAttachment(item.Attachment);
                }
            }
        }

        /// <summary>
        /// Open/Save directly click.
        /// </summary>
        /// <param name="sender">Source object</param>
        /// <param name="e">Eventargs</param>
        private void menuItem_Context_Save_Click(object sender, EventArgs e)
        {
            // Same choice between the focused row and the selection as the Open handler.
            if (controlDataGrid.SelectedItemsCount == 1 || !controlDataGrid.IsFocusedItemSelected)
            {
                var attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;
                if (attachment != null)
                {
                    CommonOperations.SaveAttachment(this.ParentForm, attachment);
                }
            }
            else if (controlDataGrid.SelectedItemsCount > 1)
            {
                // Selected attachments are collected so they can be passed to SaveAttachments in
                // one call instead of saving one by one.
                var attachmentsToSave = new List<Attachment>();

                foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
                {
                    attachmentsToSave.Add(item.Attachment);
                }

                // SaveAttachments is called only when the selection yielded at least one
                // attachment.
                if (attachmentsToSave.Count > 0)
                {
                    CommonOperations.SaveAttachments(ParentForm, attachmentsToSave);
                }
            }
        }

        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.SelectAll();
        }

        /// <summary>
        /// Return opens or saves the focused attachment, and Ctrl+A selects all; these mirror the
        /// double-click and the Select All menu item.
        /// </summary>
        private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Open attachment
            if (e.KeyCode == Keys.Return)
            {
                if (controlDataGrid.FocusedItem != null)
                {
                    var attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;
                    if (attachment != null)
                    {
                        CommonOperations.OpenOrSaveAttachment(this.ParentForm, attachment);
                    }
                }
            }

            // Select all
            else if (e.KeyCode == Keys.A && e.Control)
            {
                controlDataGrid.SelectAll();
            }
        }

        private void controlDataGrid_RefreshMultilineContentPosition(
            object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            // Nothing is positioned unless the grid holds exactly the four columns added by
            // defineGridViewColumns.
            if (controlDataGrid.Columns.Count == 4)
            {
                DataGridColumn column0 = controlDataGrid.Columns[0];
                DataGridColumn column1 = controlDataGrid.Columns[1];
                DataGridColumn column2 = controlDataGrid.Columns[2];
                DataGridColumn column3 = controlDataGrid.Columns[3];

                // Compact layout puts direction, icon and file name on the first line, and the
                // date on a second line indented 23 pixels and drawn in ControlDark. The first
                // argument is 1 only for that date, which matches the two-line limit set by
                // setMultiline.
                if (useCompactLayout)
                {
                    column0.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0, 0, 20, new Padding(6, 1, 5, 0), true, SystemColors.ControlText,
                        TextFormatFlags.Right);

                    column1.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0, 1, 20, new Padding(3, 1, 3, 0), false, SystemColors.ControlText,
                        TextFormatFlags.Default);

                    column2.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                        0, 2, 0, new Padding(0, 3, 0, 0), false, SystemColors.ControlText,
                        TextFormatFlags.Default);

                    column3.MultiLineContentPosition = new DataGridMultiLineContentPosition(1, 0, 0, new Padding(23, 0, 0, 0), true,
                                                                                            SystemColors.ControlDark, TextFormatFlags.Default);
                }
                else
                {
                    // The wide layout keeps every column on one line with slightly larger top
                    // padding.
                    column0.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 20, new Padding(6, 3, 5, 0), true,
                                                                                             SystemColors.ControlText, TextFormatFlags.Right);
                    column1.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 20, new Padding(3, 3, 3, 0), false,
                                                                                             SystemColors.ControlText, TextFormatFlags.Default);
                    // In the wide layout the date is placed in slot 2, before the file name in
                    // slot 3, right-aligned and in ControlDark.
                    column3.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 2, 0, new Padding(3, 5, 0, 0), true, 
                                                                                            SystemColors.ControlDark, TextFormatFlags.Right);
                    column2.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 3, 0, new Padding(0, 5, 0, 0), false, 
                                                                                            SystemColors.ControlText, TextFormatFlags.Default);
                }
            }
        }

        /// <summary>
        /// Hands the row's Attachment to the details form; when there is no item or no attachment,
        /// the change is cancelled.
        /// </summary>
        private void attachmentDetailsManager_SettingValue(object sender, SettingDetailsFormValueEventArgs<AttachmentHistoryItem> e)
        {
            if (e.Value != null && e.Value.Attachment != null)
            {
                e.NewValue = e.Value.Attachment;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void attachmentDetailsManager_DetailsVisibleChanging(object sender, SidebarDetailsVisibleChangeEventArgs e)
        {
            // Fix lagging if we have more than one control visible
            if (e.Change == SidebarDetailsVisibleChangeEventArgs.DetailsVisibleChange.DetailsHide)
            {
                // When the form hides while the pointer is outside this box, a mouse leave is
                // raised here, because the box may not have seen the pointer leave.
                if (!ClientRectangle.Contains(PointToClient(Control.MousePosition)))
                {
                    OnMouseLeave(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The details manager is updated after each wheel scroll so the details form can follow
        /// the rows that moved under the pointer.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            attachmentDetailsManager.Update();
        }

        /// <summary>
        /// Stores the new state under the key the constructor reads back, then reapplies the
        /// filters.
        /// </summary>
        private void toolStripLookButtonShowIncoming_ButtonClicked(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowIncoming", toolStripLookButtonShowIncoming.IsChecked);
            filter();
        }

        /// <summary>
        /// Same as the incoming button, for outgoing items and their own setting key.
        /// </summary>
        private void toolStripLookButtonShowOutgoing_ButtonClicked(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowOutgoing", toolStripLookButtonShowOutgoing.IsChecked);
            filter();
        }

        private void controlDataGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Navigation keys are marked as not input keys, so they keep their normal processing.
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up ||
                e.KeyCode == Keys.Down || e.KeyCode == Keys.Next || e.KeyCode == Keys.Prior ||
                e.KeyCode == Keys.Home || e.KeyCode == Keys.End)
            {
                e.IsInputKey = false;
            }
            else
            {
                // A key that matches the ShortcutKeys of a top-level context menu item is also not
                // treated as input, so the menu shortcut can run. Every other key is made an input
                // key and reaches the grid's KeyDown and KeyPress handlers.
                foreach (ToolStripItem item in contextMenuStrip.Items)
                {
                    if (item is ToolStripMenuItem &&
                        ((ToolStripMenuItem)item).ShortcutKeys == e.KeyData)
                    {
                        e.IsInputKey = false;
                        return;
                    }
                }

                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Drags every selected attachment as one MailAttachmentDataObject; if no row is selected,
        /// no drag starts.
        /// </summary>
        private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
        {
            var attachmentsToDrag = new List<Attachment>();

            foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
            {
                attachmentsToDrag.Add(item.Attachment);
            }

            if (attachmentsToDrag.Count > 0)
            {
                var obj = new MailAttachmentDataObject(attachmentsToDrag);
                this.DoDragDrop(obj, DragDropEffects.All);
            }
        }
        
        private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
        {
            // The icon is looked up by file name; the index the manager returns points into
            // imageListIcons.
            int imageIndex = iconListManager.AddNonexistingFileIcon(((AttachmentHistoryItem)e.BoundObject).Filename);

            e.Value = imageListIcons.Images[imageIndex];
        }

        private void ControlSidebarBoxAttachmentHistory_Resize(object sender, EventArgs e)
        {
            // Every resize re-checks the compact threshold, since useCompactLayout depends on the
            // current width.
            setMultiline();
        }

        private void setMultiline()
        {
            // The current line count acts as the layout state, so grid values are written only on
            // a switch. When compact layout is needed and the grid shows 1 line, it switches to 2
            // lines, a margin of 0 and datagridMultilineLineHeight; if it already shows 2, nothing
            // changes.
            if (useCompactLayout)
            {
                if (controlDataGrid.MultilineMaxNumberOfLines == 1)
                {
                    controlDataGrid.MultilineVerticalMargin = 0;
                    controlDataGrid.MultilineMaxNumberOfLines = 2;
                    controlDataGrid.MultilineLineHeight = datagridMultilineLineHeight;
                }
            }
            else
            {
                // When switching back, the 3-pixel margin and the single-row height
                // datagridRowHeight are restored.
                if (controlDataGrid.MultilineMaxNumberOfLines == 2)
                {
                    controlDataGrid.MultilineVerticalMargin = 3;
                    controlDataGrid.MultilineMaxNumberOfLines = 1;
                    controlDataGrid.MultilineLineHeight = datagridRowHeight;
                }
            }
        }

        /// <summary>
        /// Opens the mail that the focused attachment came from, but only when the item has an
        /// attachment.
        /// </summary>
        private void menuItem_Context_OpenMessage_Click(object sender, EventArgs e)
        {
            if (controlDataGrid.FocusedItem != null)
            {
                Attachment attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;

                if (attachment != null)
                {
                    formMail.ShowMailForm(((AttachmentHistoryItem)controlDataGrid.FocusedItem).Mail);
                }
            }
        }

        private void menuItem_Context_SortOrder_DropDownOpening(object sender, EventArgs e)
        {
            // Check marks come from the stored setting, not from attachmentHistory.SortOrder;
            // Descending is always the opposite of Ascending.
            menuItem_Context_SortOrder_Ascending.Checked
                = (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending") == "Ascending") ? true : false;
            
            menuItem_Context_SortOrder_Descending.Checked
                = !menuItem_Context_SortOrder_Ascending.Checked;
        }

        private void menuItem_Context_SortOrder_Ascending_Click(object sender, EventArgs e)
        {
            // The setting is stored first, then the component is re-sorted. Both context menus use
            // this handler.
            Program.Settings.SetValue("AttachmentHistorySortOrder", "Ascending");
            attachmentHistory.SortOrder = SortOrder.Ascending;
        }

        private void menuItem_Context_SortOrder_Descending_Click(object sender, EventArgs e)
        {
            // Same as the ascending handler, for descending order.
            Program.Settings.SetValue("AttachmentHistorySortOrder", "Descending");
            attachmentHistory.SortOrder = SortOrder.Descending;
        }

        private void menuItem_ContextNoSelectedItem_SortOrder_Ascending_DropDownOpening(object sender, EventArgs e)
        {

        }

        private void menuItem_ContextNoSelectedItem_SortOrder_Ascending_DropDownOpening_1(object sender, EventArgs e)
        {
            // Same check marks as the main sort menu, for the menu shown when no row is under the
            // pointer; the setting is read once for each item.
            menuItem_ContextNoSelectedItem_SortOrder_Ascending.Checked
                = (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending") == "Ascending") ? true : false;
            
            menuItem_ContextNoSelectedItem_SortOrder_Descending.Checked
                = (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending") == "Ascending") ? false : true;
        }

        #region Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSidebarBoxAttachmentHistory));
            controlWaiting = new ControlWaiting();
            controlDataGrid = new ControlDataGrid();
            contextMenuStrip = new ContextMenuStrip(components);
            menuItem_Context_Open = new ToolStripMenuItem();
            menuItem_Context_Save = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            menuItem_Context_OpenMessage = new ToolStripMenuItem();
            toolStripMenuItem1 = new ToolStripSeparator();
            menuItem_Context_SortOrder = new ToolStripMenuItem();
            menuItem_Context_SortOrder_Ascending = new ToolStripMenuItem();
            menuItem_Context_SortOrder_Descending = new ToolStripMenuItem();
            menuItem_Context_Separator5 = new ToolStripSeparator();
            menuItem_Context_SelectAll = new ToolStripMenuItem();
            menuStripContextNoSelectedItem = new ContextMenuStrip(components);
            menuItem_ContextNoSelectedItem_SortOrder = new ToolStripMenuItem();
            menuItem_ContextNoSelectedItem_SortOrder_Ascending = new ToolStripMenuItem();
            menuItem_ContextNoSelectedItem_SortOrder_Descending = new ToolStripMenuItem();
            imageListIcons = new ImageList(components);
            controlFilter = new ControlFilter();
            timerAttachmentDetailsShow = new System.Windows.Forms.Timer(components);
            toolStripLookButtonShowOutgoing = new ToolStripLookButton();
            toolStripLookButtonShowIncoming = new ToolStripLookButton();
            attachmentHistory = new AttachmentHistory(components);
            controlToolbar = new ControlToolbar();
            contextMenuStrip.SuspendLayout();
            menuStripContextNoSelectedItem.SuspendLayout();
            controlToolbar.SuspendLayout();
            SuspendLayout();
            // 
            // controlWaiting
            // 
            controlWaiting.BackColor = Color.Transparent;
            resources.ApplyResources(controlWaiting, "controlWaiting");
            controlWaiting.ImageAlignment = ControlWaiting.ImageAlignmentType.Center;
            controlWaiting.Name = "controlWaiting";
            // 
            // controlDataGrid
            // 
            controlDataGrid.AllowDrop = true;
            controlDataGrid.AutomaticallyResizeColumnsToFit = true;
            controlDataGrid.BackColor = SystemColors.Window;
            controlDataGrid.CellSpacing = new Padding(4, 1, 4, 1);
            controlDataGrid.ColumnHeaderSpacing = new Padding(4, 1, 4, 1);
            controlDataGrid.ContextMenuStrip = contextMenuStrip;
            resources.ApplyResources(controlDataGrid, "controlDataGrid");
            controlDataGrid.DragDropScrollEnabled = false;
            controlDataGrid.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
            controlDataGrid.GroupBackColor = SystemColors.ControlLight;
            controlDataGrid.GroupBinding = null;
            controlDataGrid.GroupHeaderFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            controlDataGrid.GroupHeaderHeight = 21;
            controlDataGrid.GroupHeaderSpacing = new Padding(7, 8, 4, 2);
            controlDataGrid.MultiLine = true;
            controlDataGrid.MultilineMaxNumberOfLines = 1;
            controlDataGrid.MultiSelect = true;            
            controlDataGrid.Name = "controlDataGrid";
            controlDataGrid.NoDataContextMenuStrip = menuStripContextNoSelectedItem;
            controlDataGrid.OddItemBackColor = Color.FromArgb(246, 246, 246);
            controlDataGrid.ScrollDownWithNewItems = true;
            controlDataGrid.ShowColumnHeader = false;
            controlDataGrid.ShowGridInMultilineMode = true;
            controlDataGrid.UseOddItemBackColor = true;
            controlDataGrid.UseSorting = true;
            controlDataGrid.CellDoubleClicked += controlDataGrid_CellDoubleClicked;
            controlDataGrid.CellNeedImage += controlDataGrid_CellNeedImage;
            controlDataGrid.ItemDrag += controlDataGrid_ItemDrag;
            controlDataGrid.RefreshMultilineContentPosition += controlDataGrid_RefreshMultilineContentPosition;
            controlDataGrid.KeyDown += controlDataGrid_KeyDown;
            controlDataGrid.KeyPress += controlDataGrid_KeyPress;
            controlDataGrid.PreviewKeyDown += controlDataGrid_PreviewKeyDown;
            // 
            // contextMenuStrip
            // 
            contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            menuItem_Context_Open,
            menuItem_Context_Save,
            toolStripSeparator1,
            menuItem_Context_OpenMessage,
            toolStripMenuItem1,
            menuItem_Context_SortOrder,
            menuItem_Context_Separator5,
            menuItem_Context_SelectAll});
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            // 
            // menuItem_Context_Open
            // 
            menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(menuItem_Context_Open, "menuItem_Context_Open");
            menuItem_Context_Open.Click += menuItem_Context_Open_Click;
            // 
            // menuItem_Context_Save
            // 
            menuItem_Context_Save.Name = "menuItem_Context_Save";
            resources.ApplyResources(menuItem_Context_Save, "menuItem_Context_Save");
            menuItem_Context_Save.Click += menuItem_Context_Save_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuItem_Context_OpenMessage
            // 
            menuItem_Context_OpenMessage.Name = "menuItem_Context_OpenMessage";
            resources.ApplyResources(menuItem_Context_OpenMessage, "menuItem_Context_OpenMessage");
            menuItem_Context_OpenMessage.Click += menuItem_Context_OpenMessage_Click;
            // 
            // toolStripMenuItem1
            // 
            toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // menuItem_Context_SortOrder
            // 
            menuItem_Context_SortOrder.DropDownItems.AddRange(new ToolStripItem[] {
            menuItem_Context_SortOrder_Ascending,
            menuItem_Context_SortOrder_Descending});
            menuItem_Context_SortOrder.Name = "menuItem_Context_SortOrder";
            resources.ApplyResources(menuItem_Context_SortOrder, "menuItem_Context_SortOrder");
            menuItem_Context_SortOrder.DropDownOpening += menuItem_Context_SortOrder_DropDownOpening;
            // 
            // menuItem_Context_SortOrder_Ascending
            // 
            menuItem_Context_SortOrder_Ascending.Name = "menuItem_Context_SortOrder_Ascending";
            resources.ApplyResources(menuItem_Context_SortOrder_Ascending, "menuItem_Context_SortOrder_Ascending");
            menuItem_Context_SortOrder_Ascending.Click += menuItem_Context_SortOrder_Ascending_Click;
            // 
            // menuItem_Context_SortOrder_Descending
            // 
            menuItem_Context_SortOrder_Descending.Name = "menuItem_Context_SortOrder_Descending";
            resources.ApplyResources(menuItem_Context_SortOrder_Descending, "menuItem_Context_SortOrder_Descending");
            menuItem_Context_SortOrder_Descending.Click += menuItem_Context_SortOrder_Descending_Click;
            // 
            // menuItem_Context_Separator5
            // 
            menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(menuItem_Context_Separator5, "menuItem_Context_Separator5");
            // 
            // menuItem_Context_SelectAll
            // 
            menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
            resources.ApplyResources(menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
            menuItem_Context_SelectAll.Click += menuItem_Context_SelectAll_Click;
            // 
            // menuStripContextNoSelectedItem
            // 
            menuStripContextNoSelectedItem.Items.AddRange(new ToolStripItem[] {
            menuItem_ContextNoSelectedItem_SortOrder});
            menuStripContextNoSelectedItem.Name = "contextMenuMessages";
            resources.ApplyResources(menuStripContextNoSelectedItem, "menuStripContextNoSelectedItem");
            // 
            // menuItem_ContextNoSelectedItem_SortOrder
            // 
            menuItem_ContextNoSelectedItem_SortOrder.DropDownItems.AddRange(new ToolStripItem[] {
            menuItem_ContextNoSelectedItem_SortOrder_Ascending,
            menuItem_ContextNoSelectedItem_SortOrder_Descending});
            menuItem_ContextNoSelectedItem_SortOrder.Name = "menuItem_ContextNoSelectedItem_SortOrder";
            resources.ApplyResources(menuItem_ContextNoSelectedItem_SortOrder, "menuItem_ContextNoSelectedItem_SortOrder");
            menuItem_ContextNoSelectedItem_SortOrder.DropDownOpening += menuItem_ContextNoSelectedItem_SortOrder_Ascending_DropDownOpening_1;
            // 
            // menuItem_ContextNoSelectedItem_SortOrder_Ascending
            // 
            menuItem_ContextNoSelectedItem_SortOrder_Ascending.Name = "menuItem_ContextNoSelectedItem_SortOrder_Ascending";
            resources.ApplyResources(menuItem_ContextNoSelectedItem_SortOrder_Ascending, "menuItem_ContextNoSelectedItem_SortOrder_Ascending");
            menuItem_ContextNoSelectedItem_SortOrder_Ascending.Click += menuItem_Context_SortOrder_Ascending_Click;
            // 
            // menuItem_ContextNoSelectedItem_SortOrder_Descending
            // 
            menuItem_ContextNoSelectedItem_SortOrder_Descending.Name = "menuItem_ContextNoSelectedItem_SortOrder_Descending";
            resources.ApplyResources(menuItem_ContextNoSelectedItem_SortOrder_Descending, "menuItem_ContextNoSelectedItem_SortOrder_Descending");
            menuItem_ContextNoSelectedItem_SortOrder_Descending.Click += menuItem_Context_SortOrder_Descending_Click;
            // 
            // imageListIcons
            // 
            imageListIcons.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(imageListIcons, "imageListIcons");
            imageListIcons.TransparentColor = Color.Transparent;
            // 
            // controlFilter
            // 
            resources.ApplyResources(controlFilter, "controlFilter");
            controlFilter.FilterText = "";
            controlFilter.Name = "controlFilter";
            controlFilter.FilterTextChanged += controlFilter_FilterTextChanged;
            controlFilter.CloseNeeded += controlFilter_CloseNeeded;
            // 
            // timerAttachmentDetailsShow
            // 
            timerAttachmentDetailsShow.Interval = 500;
            // 
            // toolStripLookButtonShowOutgoing
            // 
            toolStripLookButtonShowOutgoing.AutoSizing = false;
            toolStripLookButtonShowOutgoing.BackColor = Color.Transparent;
            toolStripLookButtonShowOutgoing.BorderColor = SystemColors.Highlight;
            toolStripLookButtonShowOutgoing.CheckedBackColor = Color.Empty;
            toolStripLookButtonShowOutgoing.CheckOnClick = true;
            toolStripLookButtonShowOutgoing.DropDownContextMenu = null;
            toolStripLookButtonShowOutgoing.Image = RenriVel.Properties.Resources.arrow_outgoing;
            toolStripLookButtonShowOutgoing.ImageAlignment = ToolStripLookButton.Alignment.ImageBeforeText;
            toolStripLookButtonShowOutgoing.ImageSize = new Size(12, 12);
            resources.ApplyResources(toolStripLookButtonShowOutgoing, "toolStripLookButtonShowOutgoing");
            toolStripLookButtonShowOutgoing.Name = "toolStripLookButtonShowOutgoing";
            toolStripLookButtonShowOutgoing.PressedBackColor = Color.FromArgb(153, 204, 255);
            toolStripLookButtonShowOutgoing.SelectedBackColor = Color.FromArgb(194, 224, 255);
            toolStripLookButtonShowOutgoing.Style = ToolStripLookButton.DisplayStyle.Image;
            toolStripLookButtonShowOutgoing.UseSystemColors = false;
            toolStripLookButtonShowOutgoing.ButtonClicked += toolStripLookButtonShowOutgoing_ButtonClicked;
            // 
            // toolStripLookButtonShowIncoming
            // 
            toolStripLookButtonShowIncoming.AutoSizing = false;
            toolStripLookButtonShowIncoming.BackColor = Color.Transparent;
            toolStripLookButtonShowIncoming.BorderColor = SystemColors.Highlight;
            toolStripLookButtonShowIncoming.CheckedBackColor = Color.Empty;
            toolStripLookButtonShowIncoming.CheckOnClick = true;
            toolStripLookButtonShowIncoming.DropDownContextMenu = null;
            toolStripLookButtonShowIncoming.Image = RenriVel.Properties.Resources.arrow_incoming;
            toolStripLookButtonShowIncoming.ImageAlignment = ToolStripLookButton.Alignment.ImageBeforeText;
            toolStripLookButtonShowIncoming.ImageSize = new Size(12, 12);
            resources.ApplyResources(toolStripLookButtonShowIncoming, "toolStripLookButtonShowIncoming");
            toolStripLookButtonShowIncoming.Name = "toolStripLookButtonShowIncoming";
            toolStripLookButtonShowIncoming.PressedBackColor = Color.FromArgb(153, 204, 255);
            toolStripLookButtonShowIncoming.SelectedBackColor = Color.FromArgb(194, 224, 255);
            toolStripLookButtonShowIncoming.Style = ToolStripLookButton.DisplayStyle.Image;
            toolStripLookButtonShowIncoming.UseSystemColors = false;
            toolStripLookButtonShowIncoming.ButtonClicked += toolStripLookButtonShowIncoming_ButtonClicked;
            // 
            // attachmentHistory
            // 
            attachmentHistory.Owner = null;
            attachmentHistory.SortOrder = SortOrder.Ascending;
            attachmentHistory.SortType = AttachmentHistorySortType.Date;
            attachmentHistory.TextFilter = "";
            attachmentHistory.TypeFilter = AttachmentHistoryFilterOut.Nothing;
            attachmentHistory.ListEmpty += attachmentHistory_ListEmpty;
            attachmentHistory.ListUpdated += attachmentHistory_ListUpdated;
            attachmentHistory.ListComplete += attachmentHistory_ListComplete;
            // 
            // controlToolbar
            // 
            controlToolbar.Controls.Add(toolStripLookButtonShowOutgoing);
            controlToolbar.Controls.Add(toolStripLookButtonShowIncoming);
            resources.ApplyResources(controlToolbar, "controlToolbar");
            controlToolbar.DrawTopLine = false;
            controlToolbar.Name = "controlToolbar";
            // 
            // ControlSidebarBoxAttachmentHistory
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(controlDataGrid);
            Controls.Add(controlFilter);
            Controls.Add(controlWaiting);
            Controls.Add(controlToolbar);
            resources.ApplyResources(this, "$this");
            Name = "ControlSidebarBoxAttachmentHistory";
            Resize += ControlSidebarBoxAttachmentHistory_Resize;
            contextMenuStrip.ResumeLayout(false);
            menuStripContextNoSelectedItem.ResumeLayout(false);
            controlToolbar.ResumeLayout(false);
            ResumeLayout(false);

        }

        #endregion
    }
}
