/*
 * Shows, in a data grid, the attachments exchanged with the bound contact or mail address, along
 * with options to filter, sort, group, search, open, save, copy and drag them. A load starts when
 * BoundObjectChanged or ShowAttachmentHistory calls filter(), which turns the option menu checks
 * and the search text into filters on attachmentHistory, and then calls GetHistoryFor.
 * attachmentHistory answers through ListEmpty, ListUpdated and ListComplete; each handler moves to
 * the UI thread with SafeBeginInvoke, rebinds or empties the grid, swaps the grid and the waiting
 * indicator, and raises ItemsCountChanged. Grid cells get their text, icons, fonts and colours on
 * demand through the CellNeed handlers. OnLoad must run before the rest: it loads settings, builds
 * the columns, creates the details manager and subscribes to the global events that Dispose later
 * removes.
 */
#region Using Directives

using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.History;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ContextMenuStripEx = RenriVel.Common.UI.Controls.ContextMenuStripEx;
using ControlSearchTextBox = RenriVel.UI.Controls.TextBox.ControlSearchTextBox;
using ControlTextBox = RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox;
using ToolStripMenuItemEx = RenriVel.Common.UI.Controls.ToolStripMenuItemEx;

#endregion

namespace RenriVel.UI.Controls.RightSpine
{
    public partial class ControlAttachmentHistory : ControlSidebarTab, ISidebarDatagridContainer
    {
        #region DatagridMultilineLineHeight

        /// <summary>
        /// Default height of one multiline row line. setMultiline copies it into the grid on every
        /// resize, so a new value set through DatagridMultilineLineHeight only shows after the next
        /// resize.
        /// </summary>
        private int datagridMultilineLineHeight = 19;

        #endregion

        #region Properties

        /// <summary>
        /// Gives the sidebar the options menu (search, sort order, groups, direction and scope
        /// filters, folder choice) that is built in the designer.
        /// </summary>
        public override ContextMenuStrip ContextMenuOptions => contextMenuOptions;

        /// <summary>
        /// Decides whether a non-null Contact or MailAddress loads history in BoundObjectChanged
        /// and in the parameterless ShowAttachmentHistory. When both are null, BoundObjectChanged
        /// clears the list whatever this is set to.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool LoadHistoryOnContactChange
        {
            get => loadHistoryOnContactChange;
            set => loadHistoryOnContactChange = value;
        }

        /// <summary>
        /// Returns -1 while the last list event was ListEmpty, 0 when attachmentHistory has no
        /// Items collection yet, and otherwise the item count. For example, after ListEmpty it
        /// reads -1, and after a ListUpdated with 12 items it reads 12.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                if (listEmpty)
                {
                    return -1;
                }
                if (attachmentHistory.Items == null)
                {
                    return 0;
                }
                return attachmentHistory.Items.Count;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised on the UI thread at the end of each ListEmpty, ListUpdated and ListComplete
        /// handler, after listEmpty has been updated, so ItemsCount already holds the new value.
        /// </summary>
        public event EventHandler ItemsCountChanged;

        #endregion

        #region SidebarDetailsFormManager

        /// <summary>
        /// Created in OnLoad only outside design mode. It handles the details balloon for the grid,
        /// with ControlSidebarAttachmentDetails registered for Attachment values. OnMouseWheel and
        /// contextMenuStrip_Opening call it directly, so both depend on OnLoad having run.
        /// </summary>
        private SidebarDetailsFormManager attachmentDetailsManager;

        #endregion

        #region IconListManager

        /// <summary>
        /// Supplies small file icons for CellNeedImage. It is disposed in every ListEmpty handler.
        /// </summary>
        private readonly UI.IconListManager iconListManager;

        #endregion

        #region State Fields

        /// <summary>
        /// Set to true by ListEmpty and to false by ListUpdated and ListComplete. It lets
        /// ItemsCount report -1 instead of a stale count.
        /// </summary>
        private bool listEmpty;

        private bool loadHistoryOnContactChange;

        /// <summary>
        /// Set to true while chooseFoldersToolStripMenuItem_Click changes ExcludeFromHistory on
        /// many folders, so Folder_AnyFolderPropertyChanged does not queue one reload per folder. A
        /// single reload runs at the end instead.
        /// </summary>
        private bool choosingFolders;

        #endregion

        #region Cached Objects

        /// <summary>
        /// Made lazily in CellNeedFont from the grid font. The DatagridFont setter resets both to
        /// null so they are rebuilt at the new size.
        /// </summary>
        private Font firstLineFont;
        private Font timeFont;

        #endregion

        #region Columns

        /// <summary>
        /// Rebuilt by defineGridViewColumns. The colour, font and position handlers compare against
        /// these fields by reference, so they must be the same instances that are in
        /// controlDataGrid.Columns.
        /// </summary>
        private DataGridColumn directionColumn;
        private DataGridColumn iconColumn;
        private DataGridColumn labelColumn;
        private DataGridColumn timeColumn;
        private DataGridColumn fromColumn;

        #endregion

        #region Constructor

        /// <summary>
        /// The icon manager is created after InitializeComponent, and only the small icon size is
        /// requested.
        /// </summary>
        public ControlAttachmentHistory()
        {
            InitializeComponent();

            iconListManager = new UI.IconListManager(new IconSize[] { IconSize.Small });
        }

        #endregion

        #region ISidebarDatagridContainer Implementation

        [Browsable(false)]
        public virtual ControlDataGrid DataGrid => controlDataGrid;

        /// <summary>
        /// This box has no grid style of its own: false lets the sidebar apply the user's grid style.
        /// </summary>
        public bool SetDataGridStyle() => false;

        /// <summary>
        /// Only stores the value; the grid receives it in setMultiline.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DatagridMultilineLineHeight
        {
            get => datagridMultilineLineHeight;
            set => datagridMultilineLineHeight = value;
        }

        /// <summary>
        /// Passes straight through to the grid's row height.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DatagridRowHeight
        {
            get => controlDataGrid.RowHeight;
            set => controlDataGrid.RowHeight = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Font GroupHeaderFont
        {
            get => controlDataGrid.GroupHeaderFont;
            set => controlDataGrid.GroupHeaderFont = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Font DatagridFont
        {
            get => controlDataGrid.Font;
            // Clearing the cached fonts makes CellNeedFont derive the From and Date fonts again
            // from the new grid font.
            set
            {
                controlDataGrid.Font = value;
                if (firstLineFont != null)
                {
                    firstLineFont = null;
                }
                if (timeFont != null)
                {
                    timeFont = null;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int GroupHeaderHeight
        {
            get => controlDataGrid.GroupHeaderHeight;
            set => controlDataGrid.GroupHeaderHeight = value;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool UseOddItemBackColor
        {
            get => controlDataGrid.UseOddItemBackColor;
            set => controlDataGrid.UseOddItemBackColor = value;
        }

        #endregion

        #region Events/handlers

        /// <summary>
        /// The settings are loaded before defineGridViewColumns because that method copies
        /// attachmentHistory.SortOrder onto the grid. None of this runs in design mode, so in the
        /// designer there are no columns, no details manager and no global subscriptions.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!UIUtils.DesignMode)
            {
                #region Load settings

                // Overrides the designer's Ascending order. A missing setting falls back to
                // "Descending", and any stored text other than "Ascending" also gives Descending.
                attachmentHistory.SortOrder = Program.Settings.GetValue<string>("AttachmentHistorySortOrder", "Descending") == "Ascending" ? SortOrder.Ascending : SortOrder.Descending;
                menuItem_Options_IncomingAttachments.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowIncoming", true);
                menuItem_Options_OutgoingAttachments.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowOutgoing", true);
                menuItem_Options_ShowOnlyMyConversations.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowOnlyMyConversations", true);
                menuItem_Options_ShowWholeDomain.Checked = Program.Settings.GetValue("SidebarAttachmentHistoryShowWholeDomain", false);
                // Server policy decides whether the user may change these options. The stored
                // value is still applied through Checked even when the item is disabled.
                menuItem_Options_ShowOnlyMyConversations.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowOnlyMyConversations");
                menuItem_Options_ShowWholeDomain.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SidebarAttachmentHistoryShowWholeDomain");
                menuItem_Options_SortOrder_Ascending.Enabled = menuItem_Options_SortOrder_Descending.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("AttachmentHistorySortOrder");
                // Overrides the designer's UseGroups = true with the stored choice, which defaults
                // to true.
                controlDataGrid.UseGroups = Program.Settings.GetValue("AttachmentHistoryUseGroups", true);

                #endregion Load settings

                // Builds the five columns and sets their sort order and direction images.
                defineGridViewColumns();

                #region Construct SidebarDetailsFormManager

                // Attachment rows are turned into their Attachment in
                // attachmentDetailsManager_SettingValue before a form type is chosen in
                // attachmentDetailsManager_SettingFormType.
                attachmentDetailsManager = new SidebarDetailsFormManager(controlDataGrid, this);
                attachmentDetailsManager.AddFormHandler(typeof(ControlSidebarAttachmentDetails), typeof(Attachment));
                attachmentDetailsManager.SettingValue += attachmentDetailsManager_SettingValue;
                attachmentDetailsManager.SettingFormType += attachmentDetailsManager_SettingFormType;

                #endregion

                // These are global events that keep a reference to this control until Dispose
                // removes the same three handlers.
                Utils.CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
                Storage.Application.Folder.AnyFolderPropertyChanged += Folder_AnyFolderPropertyChanged;
                ServerSettings.Instance.ServerSettingsImported += ServerSettings_Imported;
            }
        }

        /// <summary>
        /// Paired with the next handler: grid redraws are suspended while attachmentHistory changes
        /// its collection and resumed afterwards.
        /// </summary>
        private void attachmentHistory_BeforeCollectionUpdate_1(object sender, EventArgs e)
        {
            DataGrid.BeginUpdate();
        }

        private void attachmentHistory_AfterCollectionUpdate_1(object sender, EventArgs e)
        {
            DataGrid.EndUpdate();
        }

        /// <summary>
        /// The import can arrive off the UI thread, so the method calls itself again through
        /// SafeInvoke and returns. On the UI thread it reapplies the filters from the current menu
        /// checks. It then brings the sort order of attachmentHistory and of the grid in line with
        /// the stored setting: a stored "Ascending" with a current Descending switches both to
        /// Ascending, and a stored "Descending" with a current Ascending switches both to
        /// Descending.
        /// </summary>
        private void ServerSettings_Imported()
        {
            if (InvokeRequired)
            {
                Common.UI.Marshalling.SafeInvoke(this, new MethodInvoker(ServerSettings_Imported));
                return;
            }

            filter();

            if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Ascending").Equals("Ascending") && attachmentHistory.SortOrder != SortOrder.Ascending)
            {
                attachmentHistory.SortOrder = SortOrder.Ascending;
                controlDataGrid.SortOrder = attachmentHistory.SortOrder;
            }
            else if (Program.Settings.GetValue("AttachmentHistorySortOrder", "Descending").Equals("Descending") && attachmentHistory.SortOrder != SortOrder.Descending)
            {
                attachmentHistory.SortOrder = SortOrder.Descending;
                controlDataGrid.SortOrder = attachmentHistory.SortOrder;
            }
        }

        /// <summary>
        /// Removes the three global subscriptions made in OnLoad. The components container disposes
        /// the designer parts created with it: the timer, attachmentHistory and the three context
        /// menus.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Utils.CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
                Storage.Application.Folder.AnyFolderPropertyChanged -= Folder_AnyFolderPropertyChanged;
                ServerSettings.Instance.ServerSettingsImported -= ServerSettings_Imported;

                if (attachmentDetailsManager != null)
                {
                    attachmentDetailsManager.Dispose();
                }
            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilding the columns re-reads the localized Date header. The new column objects have
        /// no multiline positions, so the grid is forced to refresh them, which goes through
        /// controlDataGrid_RefreshMultilineContentPosition.
        /// </summary>
        private void CultureChanger_CultureChanged(object sender, EventArgs e)
        {
            defineGridViewColumns();

            controlDataGrid.ForceMultilineContentPositionRefresh();
        }

        /// <summary>
        /// Every resize re-applies the line height and the two-line maximum, replacing the
        /// designer's maximum of 1.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            setMultiline();
        }

        private void setMultiline()
        {
            controlDataGrid.MultilineLineHeight = datagridMultilineLineHeight;
            controlDataGrid.MultilineMaxNumberOfLines = 2;
        }

        /// <summary>
        /// Contact takes priority over MailAddress. With LoadHistoryOnContactChange false, a
        /// non-null binding loads nothing and the previous list stays. When both are null, a null
        /// ContactItem is passed so attachmentHistory is asked for no owner. The last condition is
        /// always true when it is reached.
        /// </summary>
        protected override void BoundObjectChanged()
        {
            if (Contact != null)
            {
                if (LoadHistoryOnContactChange)
                {
                    ShowAttachmentHistory(Contact);
                }
            }
            else if (MailAddress != null)
            {
                if (LoadHistoryOnContactChange)
                {
                    ShowAttachmentHistory(MailAddress);
                }
            }
            else if (Contact == null && MailAddress == null)
            {
                ShowAttachmentHistory((ContactItem)null);
            }
        }

        #region ShowAttachmentHistory

        /// <summary>
        /// Reloads for the current binding. Unlike BoundObjectChanged, it does nothing when the
        /// flag is off or when nothing is bound, so it never clears the list.
        /// </summary>
        public void ShowAttachmentHistory()
        {
            if (loadHistoryOnContactChange)
            {
                if (Contact != null)
                {
                    ShowAttachmentHistory(Contact);
                }
                else if (MailAddress != null)
                {
                    ShowAttachmentHistory(MailAddress);
                }
            }
        }

        /// <summary>
        /// filter() runs first so that the request uses the current direction and scope flags and
        /// the current search text.
        /// </summary>
        public void ShowAttachmentHistory(ContactItem contact)
        {
            filter();

            attachmentHistory.GetHistoryFor(contact);
        }

        public void ShowAttachmentHistory(MailAddress mailaddress)
        {
            filter();

            attachmentHistory.GetHistoryFor(mailaddress);
        }

        /// <summary>
        /// Reruns the history without re-reading the menu checks or the search box into the
        /// filters.
        /// </summary>
        public void RefreshAttachmentHistory()
        {
            attachmentHistory.Refresh();
        }

        #endregion

        /// <summary>
        /// Clears and rebuilds all five columns inside BeginUpdate/EndUpdate. The names "Direction"
        /// and "From" are matched as strings in setDatagridImages and controlDataGrid_CellNeedText,
        /// so renaming them here breaks both. The sort column and order are set after EndUpdate,
        /// and setDatagridImages runs last because the new Direction column has no images yet.
        /// </summary>
        private void defineGridViewColumns()
        {
            controlDataGrid.BeginUpdate();
            controlDataGrid.Columns.Clear();

            #region Images

            // Its images come from the IsIncoming binding set in setDatagridImages, not from a
            // Binding here.
            directionColumn = new DataGridColumn(@"Direction", string.Empty, 25) { UseFixedWidth = true };
            controlDataGrid.Columns.Add(directionColumn);
            iconColumn = new DataGridColumn("Icon", string.Empty, 25) { UseFixedWidth = true, UseBindingImages = true };
            controlDataGrid.Columns.Add(iconColumn);

            #endregion

            // Only the Date column gets a localized header. The Direction, Icon, Filename and From
            // columns have empty header text.
            labelColumn = new DataGridColumn(@"Filename", string.Empty, 150) { Binding = @"Filename" };
            controlDataGrid.Columns.Add(labelColumn);
            // Grouped by local date intervals and shown in the "[smart2]" format. This is also the
            // sort column, so row 0 or LastRow is the newest end depending on the sort order.
            timeColumn = new DataGridColumn(@"Date", Resources.UI.Controls.ControlSidebar_base.Date, 70)
            {
                Binding = nameof(AttachmentHistoryItem.Date),
                GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate(),
                GroupTextType = DataGridGroupTextType.Intervals,
                UseGroups = true,
                DateTimeFormat = @"[smart2]",
                ShowColumnNameInGroup = false,
            };
            controlDataGrid.Columns.Add(timeColumn);
            // UseCustomBinding means this column's text comes from controlDataGrid_CellNeedText.
            fromColumn = new DataGridColumn(@"From", string.Empty, 150) { UseCustomBinding = true };
            controlDataGrid.Columns.Add(fromColumn);

            controlDataGrid.EndUpdate();

            controlDataGrid.SortColumn = timeColumn;
            controlDataGrid.SortOrder = attachmentHistory.SortOrder;
            controlDataGrid.MultilineMaxNumberOfLines = 2;

            setDatagridImages();
        }

        /// <summary>
        /// Recomputes the date group intervals, which defineGridViewColumns otherwise computes only
        /// when the columns are built.
        /// </summary>
        public void RefreshGroups()
        {
            timeColumn.GroupIntervals = DataGridGroup.GetGroupIntervalsForLocalDate();
        }

        #region WinForms Design

        #region ScaleControl - scale datagrid images

        /// <summary>
        /// After a DPI or scale change, the arrow images are regenerated at the new scaled 16x16
        /// size.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            setDatagridImages();
        }

        /// <summary>
        /// Only the column named "Direction" gets images. The down or up arrow is picked from each
        /// item's IsIncoming value, and each arrow is taken at a 16x16 size scaled for this
        /// control.
        /// </summary>
        private void setDatagridImages()
        {
            foreach (DataGridColumn column in controlDataGrid.Columns)
            {
                if (column.Name == @"Direction")
                {
                    column.SetBindingImage(
                        @"IsIncoming",
                        (Bitmap)MultiResImageResources.Down.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))),
                        (Bitmap)MultiResImageResources.Up.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16))));
                }


            }
        }

        #endregion

        #endregion

        #region AttachmentHistory

        /// <summary>
        /// Runs asynchronously on the UI thread. The grid stays visible when there is no owner or
        /// when both directions are filtered out; otherwise the waiting indicator replaces the
        /// grid. The grid source is replaced only if it currently holds items: an empty list when
        /// both directions are filtered out, and null otherwise. The icon cache is then disposed,
        /// and ItemsCount reads -1.
        /// </summary>
        private void attachmentHistory_ListEmpty(object sender, EventArgs e)
        {
            Common.UI.Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() =>
                {
                    listEmpty = true;
                    // True only when both exclusion bits are set. For example,
                    // ExcludeIncoming|ExcludeOutgoing gives true, while ExcludeIncoming alone
                    // gives false and the waiting indicator is shown if an owner is set.
                    bool noItemsDueFilter = (attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeIncoming) != 0 && (attachmentHistory.TypeFilter & AttachmentHistoryFilterFlags.ExcludeOutgoing) != 0;
                    if (attachmentHistory.Owner == null || noItemsDueFilter)
                    {
                        controlWaiting.Visible = false;
                        controlDataGrid.Visible = true;
                    }
                    else
                    {
                        controlWaiting.Visible = true;
                        controlDataGrid.Visible = false;
                    }

                    if (controlDataGrid.DataSource != null && controlDataGrid.DataSource.Count > 0)
                    {
                        controlDataGrid.BeginUpdate();
                        controlDataGrid.SetDataSource<AttachmentHistoryItem>(noItemsDueFilter ? new BindableList<AttachmentHistoryItem>() : null);
                        controlDataGrid.EndUpdate();
                    }

                    iconListManager.Dispose();
                    ItemsCountChanged?.Invoke(this, EventArgs.Empty);
                }));
        }

        /// <summary>
        /// Rebinds the grid to a new BindableList built from attachmentHistory.Items and puts the
        /// previously focused item back. If nothing is focused, or the focused item cannot be
        /// scrolled into view, the view jumps to the newest end: LastRow when ascending, row 0 when
        /// descending. For example, with 40 items in ascending order and no focus, row LastRow is
        /// shown. The grid is then made visible, the waiting indicator is hidden and listEmpty is
        /// cleared.
        /// </summary>
        private void attachmentHistory_ListUpdated(object sender, EventArgs e)
        {
            Common.UI.Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() =>
                {
                    // The grid object is the lock for the whole rebind and scroll, so anything
                    // else that locks it waits until this finishes.
                    lock (controlDataGrid)
                    {
                        BindableList<AttachmentHistoryItem> items = new BindableList<AttachmentHistoryItem>(attachmentHistory.Items);
                        controlDataGrid.BeginUpdate();
                        object oldFocusedItem = controlDataGrid.FocusedItem;

                        controlDataGrid.SetDataSource(items);

                        controlDataGrid.FocusedItem = oldFocusedItem;
                        controlDataGrid.EndUpdate();

                        if (items.Count > 0)
                        {
                            if (controlDataGrid.FocusedItem != null)
                            {
                                if (!controlDataGrid.EnsureVisible())
                                {
                                    controlDataGrid.EnsureVisibleRow(attachmentHistory.SortOrder == SortOrder.Ascending ? controlDataGrid.LastRow : 0);
                                }
                            }
                            else
                            {
                                controlDataGrid.EnsureVisibleRow(attachmentHistory.SortOrder == SortOrder.Ascending ? controlDataGrid.LastRow : 0);
                            }
                        }
                    }

                    controlDataGrid.Visible = true;
                    controlWaiting.Visible = false;

                    listEmpty = false;

                    ItemsCountChanged?.Invoke(this, EventArgs.Empty);
                }));
        }

        /// <summary>
        /// Scrolls by the stored setting rather than by attachmentHistory.SortOrder: "Ascending"
        /// shows the last row, and anything else, including a missing setting, shows row 0.
        /// Scrolling is skipped on an empty grid. listEmpty is cleared even when no rows came back,
        /// so ItemsCount then reports the real count or 0.
        /// </summary>
        private void attachmentHistory_ListComplete(object sender, EventArgs e)
        {
            Common.UI.Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() =>
                {
                    controlDataGrid.Visible = true;
                    controlWaiting.Visible = false;

                    if (Program.Settings.GetValue<string>("AttachmentHistorySortOrder", "Descending") == "Ascending")
                    {
                        if (controlDataGrid.ItemsCount > 0)
                        {
                            controlDataGrid.EnsureVisibleRow(controlDataGrid.LastRow);
                        }
                    }
                    else
                    {
                        if (controlDataGrid.ItemsCount > 0)
                        {
                            controlDataGrid.EnsureVisibleRow(0);
                        }
                    }

                    listEmpty = false;

                    ItemsCountChanged?.Invoke(this, EventArgs.Empty);
                }));
        }

        #endregion

        /// <summary>
        /// Builds the flags from the menu checks. The direction items exclude when unchecked, "only
        /// my conversations" adds IncludeOtherPeopleConversations when unchecked, and "whole
        /// domain" adds IncludeWholeDomain when checked. With the defaults (incoming, outgoing and
        /// only-mine checked, whole domain unchecked) the result is Nothing. Search text is applied
        /// only while the search box is filtered; otherwise the text filter is an empty string.
        /// </summary>
        protected void filter()
        {
            AttachmentHistoryFilterFlags flags = AttachmentHistoryFilterFlags.Nothing;
            if (!menuItem_Options_IncomingAttachments.Checked)
            {
                flags |= AttachmentHistoryFilterFlags.ExcludeIncoming;
            }
            if (!menuItem_Options_OutgoingAttachments.Checked)
            {
                flags |= AttachmentHistoryFilterFlags.ExcludeOutgoing;
            }
            if (!menuItem_Options_ShowOnlyMyConversations.Checked)
            {
                flags |= AttachmentHistoryFilterFlags.IncludeOtherPeopleConversations;
            }
            if (menuItem_Options_ShowWholeDomain.Checked)
            {
                flags |= AttachmentHistoryFilterFlags.IncludeWholeDomain;
            }
            attachmentHistory.TypeFilter = flags;
            attachmentHistory.TextFilter = controlSidebarSearch.IsFiltered ? controlSidebarSearch.Text : "";
        }

        /// <summary>
        /// Reacts only to the case-sensitive property name "excludeFromHistory", and not while the
        /// folder dialog's own changes are being applied. The reload is queued on the UI thread and
        /// goes through ShowAttachmentHistory, so it does nothing when loading on contact change is
        /// off.
        /// </summary>
        private void Folder_AnyFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!choosingFolders && e.PropertyName == "excludeFromHistory")
            {
                Common.UI.Marshalling.SafeBeginInvoke(this, (MethodInvoker)(() => ShowAttachmentHistory()));
            }
        }

        #region Datagrid Events

        /// <summary>
        /// The history owner's address is passed along when attachmentHistory.Owner has an email
        /// list that yields a single entry. Each ?. step gives null when the owner or its address
        /// list is null.
        /// </summary>
        private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            Attachment attachment = ((AttachmentHistoryItem)e.BoundObject).Attachment;
            if (attachment != null)
            {
                string historyOwnerAddress = attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address;
                CommonOperations.OpenOrSaveAttachment(FindForm(), attachment, historyOwnerAddress);
            }
        }

        #region Datagrid MultilineContentPosition

        /// <summary>
        /// Returns early when the columns have not been built yet, because the column fields are
        /// still null then. e.HorizontalMargin is added to the top padding of the icon, From and
        /// Filename positions but not to the Date position. Filename is placed with a first
        /// argument of 1, and icon, Date and From with 0. Direction gets no position.
        /// </summary>
        private void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            if (controlDataGrid.Columns.Count == 0)
            {
                return;
            }
            iconColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 0, 20, new Padding(6, 8 + e.HorizontalMargin, 3, 0));

            timeColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(0, 1, 0, new Padding(5, 9, 3, 0), true, SystemColors.ControlDark, TextFormatFlags.Right);

            fromColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                       0, 2, 0, new Padding(5, 6 + e.HorizontalMargin, 3, 0), false, Color.FromArgb(60, 60, 60),
                       TextFormatFlags.NoPadding);

            labelColumn.MultiLineContentPosition = new DataGridMultiLineContentPosition(
                       1, 0, 0, new Padding(28, 4 + e.HorizontalMargin, 3, 0), true, Color.FromArgb(60, 60, 60),
                       TextFormatFlags.NoPadding);

            directionColumn.MultiLineContentPosition = null;
        }

        #endregion

        #region Key Events - Search

        /// <summary>
        /// Enter opens or saves the focused attachment. Handled is set only when that item has an
        /// attachment, so otherwise the key goes on to the grid.
        /// </summary>
        private void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Enter) && (controlDataGrid.FocusedItem != null))
            {

                Attachment attchment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;
                if (attchment != null)
                {
                    string historyOwnerAddress = attachmentHistory.Owner?.EmailAddresses?.SingleOrDefaultNoThrow()?.Address;
                    CommonOperations.OpenOrSaveAttachment(FindForm(), attchment, historyOwnerAddress);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Keys already handled elsewhere are skipped. Delete is consumed with no action. The
        /// modifiers must be exactly Ctrl+Shift for search, so Ctrl+F alone or Ctrl+Alt+Shift+F
        /// does not match.
        /// </summary>
        private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
        {
            if (!e.Handled)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    e.Handled = true;
                }
                else if (e.KeyData.IsSelectAll())
                {
                    controlDataGrid.SelectAll();
                    e.Handled = true;
                }
                else if (e.KeyData.IsCopy())
                {
                    CopySelectedToClipboard();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.F && e.Modifiers == (Keys.Control | Keys.Shift))
                {
                    showSearch();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Collects the attachments of all selected rows and puts them on the clipboard as one data
        /// object. Clipboard.SetDataObject throws ExternalException when the clipboard cannot be
        /// opened; that failure is ignored and the cursor is reset in both cases.
        /// </summary>
        private void CopySelectedToClipboard()
        {
            List<Attachment> attachments = new List<Attachment>();

            foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
            {
                attachments.Add(item.Attachment);
            }
            if (attachments.Count > 0)
            {
                Cursor.Current = Cursors.WaitCursor;
                MailAttachmentDataObject dataObject = MailAttachmentDataObject.Create(attachments);
                try
                {
                    Clipboard.SetDataObject(dataObject);
                }
                catch (ExternalException)
                {
                }
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #endregion //Datagrid Events

        #region ShowAttachmentHistory Events

        #region SidebarDetailsFormManager Events

        /// <summary>
        /// The details form gets the row's Attachment, not the history item. Any other value, or an
        /// item without an attachment, cancels the details for that row.
        /// </summary>
        private void attachmentDetailsManager_SettingValue(object sender, BalloonFormValueEventArgs e)
        {
            if (e.Value is AttachmentHistoryItem && ((AttachmentHistoryItem)e.Value).Attachment != null)
            {
                e.NewValue = ((AttachmentHistoryItem)e.Value).Attachment;
            }
            else
            {
                e.Cancel = true;
            }
        }

        #endregion

        #endregion //ShowAttachmentHistory Events
        #region AttachmentDetails Events

        /// <summary>
        /// Moves or refreshes the details balloon after a scroll.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            attachmentDetailsManager.Update();
        }

        /// <summary>
        /// Attachments that are emails or Outlook messages get the mail detail balloon. For other
        /// attachment types NewType is left as the event supplied it.
        /// </summary>
        private void attachmentDetailsManager_SettingFormType(object sender, BalloonFormTypeEventArgs e)
        {
            if (e.Value is Attachment)
            {
                Attachment messageAttachment = e.Value as Attachment;
                UIUtils.FileItemType type = CommonOperations.GetAttachmentType(messageAttachment);
                if (type == UIUtils.FileItemType.Email)
                {
                    e.NewType = typeof(ControlBalloonMailDetail);
                }
                else if (type == UIUtils.FileItemType.OutlookMessage)
                {
                    e.NewType = typeof(ControlBalloonMailDetail);
                }
            }

        }

        #endregion

        /// <summary>
        /// Drags the attachments of all selected rows as one data object that allows copy and move.
        /// Nothing starts when the selection is empty.
        /// </summary>
        private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
        {
            List<Attachment> attachments = new List<Attachment>();

            foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
            {
                attachments.Add(item.Attachment);
            }
            if (attachments.Count > 0)
            {
                MailAttachmentDataObject data = MailAttachmentDataObject.Create(attachments);
                DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
            }
        }

        /// <summary>
        /// The icon is chosen from the item's file name at a 16x16 size scaled for this control.
        /// </summary>
        private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
        {
            e.Value = iconListManager.GetFileIcon(((AttachmentHistoryItem)e.BoundObject).Filename, ScaleUtils.Scale(this, new Size(16, 16)));
        }

        /// <summary>
        /// Only the From column is filled here. Outgoing items show the localized "You". For
        /// incoming items with a bound contact, the contact's caption is shown when the sender
        /// address exactly matches (case-sensitive) one of the contact's emails; otherwise the
        /// sender name is shown, or the address when the name is empty. If a mail address is bound
        /// instead, the sender name or address is used. If neither is bound, the "name not set"
        /// text is shown.
        /// </summary>
        private void controlDataGrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column.Name == "From")
            {
                AttachmentHistoryItem attachment = (AttachmentHistoryItem)e.BoundObject;
                if (attachment.Direction == AttachmentHistoryDirection.Incomming)
                {
                    if (contact != null)
                    {
                        bool matched = false;
                        foreach (ContactEmail email in contact.Emails)
                        {
                            if (attachment.Mail.Envelope.From.Address == email.Email.Address)
                            {
                                matched = true;
                                break;
                            }
                        }
                        if (matched)
                        {
                            e.Value = contact.Caption;
                        }
                        else
                        {
                            e.Value = String.IsNullOrEmpty(attachment.Mail.Envelope.From.Name) ? attachment.Mail.Envelope.From.Address : attachment.Mail.Envelope.From.Name;
                        }
                    }
                    else
                    {
                        if (mailAddress != null)
                        {
                            e.Value = String.IsNullOrEmpty(attachment.Mail.Envelope.From.Name) ? attachment.Mail.Envelope.From.Address : attachment.Mail.Envelope.From.Name;

                        }
                        else
                        {
                            e.Value = Resources.UI.Controls.ControlSidebar_base.NameNotSet;
                        }
                    }
                }
                else
                {
                    e.Value = Resources.UI.Forms.You;
                }
            }
        }

        /// <summary>
        /// The colours are read from the active theme on every paint request, so a theme switch
        /// takes effect without rebuilding the columns. The icon and direction columns keep the
        /// grid's colour.
        /// </summary>
        private void controlDataGrid_CellNeedForegroundColor(object sender, DataGridCellNeedColorEventArgs e)
        {
            if (e.Column == labelColumn)
            {
                e.Color = Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineSecondLineColor;
            }
            else if (e.Column == fromColumn)
            {
                e.Color = Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineFirstLineColor;
            }
            else if (e.Column == timeColumn)
            {
                e.Color = Common.UI.Themes.ThemeManager.Instance.ActiveTheme.MessagesMultilineTimeColor;
            }
        }

        /// <summary>
        /// Fonts are derived from the grid font size in points and cached: From is 1.05 times
        /// larger and Date 0.9 times. For example, a 9pt grid font gives 9.45pt and 8.1pt. Other
        /// columns keep the grid font.
        /// </summary>
        private void controlDataGrid_CellNeedFont(object sender, DataGridCellNeedFontEventArgs e)
        {
            if (e.BoundObject is AttachmentHistoryItem)
            {
                if (e.Column == fromColumn)
                {
                    if (firstLineFont == null)
                    {
                        Font font = controlDataGrid.Font;
                        firstLineFont = FontCache.CreateFont(font.Name, font.SizeInPoints * 1.05f);
                    }

                    e.Font = firstLineFont;
                }
                else if (e.Column == timeColumn)
                {
                    if (timeFont == null)
                    {
                        Font font = controlDataGrid.Font;
                        timeFont = FontCache.CreateFont(font.Name, font.SizeInPoints * 0.9f);
                    }

                    e.Font = timeFont;
                }
            }
        }

        /// <summary>
        /// The check is synced with the grid on each opening, because grouping can also be set from
        /// settings in OnLoad.
        /// </summary>
        private void contextMenuOptions_Opening(object sender, CancelEventArgs e)
        {
            menuItem_Options_ShowGroups.Checked = controlDataGrid.UseGroups;
        }

        /// <summary>
        /// The dialog's selection means folders that are included in history. It is preset with
        /// every currently included folder, skipping Email-type folders and the Undefined and
        /// Importance special types. After OK, every selected folder is included and every preset
        /// folder left unselected is excluded. For example, with A and B preset and B and C chosen,
        /// B and C get ExcludeFromHistory = false and A gets true. Already excluded folders that
        /// are not chosen stay excluded.
        /// </summary>
        private void chooseFoldersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (formSelectFolder form = new formSelectFolder(null, FolderType.Mail, true, true))
            {
                List<Folder> foldersToExclude = new List<Folder>();
                foreach (Folder folder in form.Folders)
                {
                    if (!folder.ExcludeFromHistory && folder.Type != FolderType.Email && folder.SpecialType != SpecialFolderType.Undefined &&
                        folder.SpecialType != SpecialFolderType.Importance)
                    {
                        foldersToExclude.Add(folder);
                    }
                }
                form.SelectedFolders = foldersToExclude;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Held for the whole update so that the folder-changed event does not reload
                    // once per folder; a single reload follows.
                    choosingFolders = true;
                    List<Folder> newExclusions = new List<Folder>(form.SelectedFolders);
                    foreach (Folder newExclusion in newExclusions)
                    {
                        newExclusion.ExcludeFromHistory = false;
                    }
                    foreach (Folder oldExclusion in foldersToExclude)
                    {
                        if (!newExclusions.Contains(oldExclusion))
                        {
                            oldExclusion.ExcludeFromHistory = true;
                        }
                    }
                    ShowAttachmentHistory();
                    choosingFolders = false;
                }
            }
        }

        /// <summary>
        /// The checks come from the stored setting, with "Descending" when it is missing, and not
        /// from the grid.
        /// </summary>
        private void menuItem_Options_SortOrder_DropDownOpening(object sender, EventArgs e)
        {
            menuItem_Options_SortOrder_Ascending.Checked = Program.Settings.GetValue<string>("AttachmentHistorySortOrder", "Descending") == "Ascending";
            menuItem_Options_SortOrder_Descending.Checked = !menuItem_Options_SortOrder_Ascending.Checked;
        }

        /// <summary>
        /// Runs only when the grid is not already ascending. The choice is stored first, so
        /// ListComplete and this menu, which read the setting, agree with the new order. The grid
        /// is emptied before the new order is set on the grid and on attachmentHistory.
        /// </summary>
        private void menuItem_Options_SortOrder_Ascending_Click(object sender, EventArgs e)
        {
            if (controlDataGrid.SortOrder != SortOrder.Ascending)
            {
                Program.Settings.SetValue("AttachmentHistorySortOrder", "Ascending");
                controlDataGrid.SetDataSource<AttachmentHistoryItem>(null);
                controlDataGrid.SortOrder = SortOrder.Ascending;
                attachmentHistory.SortOrder = SortOrder.Ascending;
            }
        }

        /// <summary>
        /// The same steps as the ascending handler, with the opposite order.
        /// </summary>
        private void menuItem_Options_SortOrder_Descending_Click(object sender, EventArgs e)
        {
            if (controlDataGrid.SortOrder != SortOrder.Descending)
            {
                Program.Settings.SetValue("AttachmentHistorySortOrder", "Descending");
                controlDataGrid.SetDataSource<AttachmentHistoryItem>(null);
                controlDataGrid.SortOrder = SortOrder.Descending;
                attachmentHistory.SortOrder = SortOrder.Descending;
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked by the time Click fires, so it holds the new
        /// state that is applied and stored.
        /// </summary>
        private void menuItem_Options_ShowGroups_Click(object sender, EventArgs e)
        {
            controlDataGrid.UseGroups = ((ToolStripMenuItem)sender).Checked;
            Program.Settings.SetValue("AttachmentHistoryUseGroups", controlDataGrid.UseGroups);
        }

        /// <summary>
        /// Each of these four handlers stores the already toggled check and then pushes the new
        /// flags to attachmentHistory through filter().
        /// </summary>
        private void incomingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowIncoming", menuItem_Options_IncomingAttachments.Checked);
            filter();
        }

        private void outgoingAttachmentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowOutgoing", menuItem_Options_OutgoingAttachments.Checked);
            filter();
        }

        private void showOnlyMyConversationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowOnlyMyConversations", menuItem_Options_ShowOnlyMyConversations.Checked);
            filter();
        }

        private void showWholeDomainToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Program.Settings.SetValue("SidebarAttachmentHistoryShowWholeDomain", menuItem_Options_ShowWholeDomain.Checked);
            filter();
        }

        /// <summary>
        /// Expand and Collapse are shown only for a focused row without a bound item; Open Message
        /// is shown only for a focused row with one. Open, Save and Select All are always shown.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            attachmentDetailsManager.HideBalloon();

            menuItem_Context_ExpandAll.Visible = menuItem_Context_CollapseAll.Visible = menuItem_Context_Separator1.Visible = controlDataGrid.FocusedRow >= 0 && controlDataGrid.FocusedItem == null;

            menuItem_Context_Separator3.Visible = menuItem_Context_OpenMessage.Visible = controlDataGrid.FocusedRow >= 0 && controlDataGrid.FocusedItem != null;
        }

        /// <summary>
        /// Opens the mail that contains the focused attachment; it requires the item to have an
        /// attachment.
        /// </summary>
        private void menuItem_Context_OpenMessage_Click(object sender, EventArgs e)
        {
            if (controlDataGrid.FocusedItem != null && ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment != null)
            {
                formMail.ShowMailForm(((AttachmentHistoryItem)controlDataGrid.FocusedItem).Mail);
            }
        }

        private void menuItem_Context_ExpandAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.ExpandAll();
        }

        private void menuItem_Context_CollapseAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.CollapseAll();
        }

        /// <summary>
        /// Opens only the focused item when exactly one row is selected or when the focused row is
        /// not part of the selection. Otherwise, with more than one row selected, it opens each
        /// one. For example, with three rows selected and focus on one of them, all three open;
        /// with focus on an unselected row, only that row opens.
        /// </summary>
        private void menuItem_Context_Open_Click(object sender, EventArgs e)
        {
            if ((controlDataGrid.SelectedItemsCount == 1 || !controlDataGrid.IsFocusedItemSelected) && controlDataGrid.FocusedItem != null)
            {
                Attachment attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;

                if (attachment != null)
                {
                    CommonOperations.OpenAttachment(ParentForm, attachment,
                        ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Mail?.Envelope.From.Address);
                }
            }
            else if (controlDataGrid.SelectedItemsCount > 1)
            {
                foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
                {
                    CommonOperations.OpenAttachment(ParentForm, item.Attachment, item.Mail?.Envelope.From.Address);
                }
            }
        }

        /// <summary>
        /// Chooses between one item and the selection by the same rule as Open. A multiple
        /// selection is saved in one SaveAttachments call.
        /// </summary>
        private void menuItem_Context_Save_Click(object sender, EventArgs e)
        {
            if ((controlDataGrid.SelectedItemsCount == 1 || !controlDataGrid.IsFocusedItemSelected) && controlDataGrid.FocusedItem != null)
            {
                Attachment attachment = ((AttachmentHistoryItem)controlDataGrid.FocusedItem).Attachment;

                if (attachment != null)
                {
                    CommonOperations.SaveAttachment(FindForm(), attachment);
                }
            }
            else if (controlDataGrid.SelectedItemsCount > 1)
            {
                List<Attachment> attachments = new List<Attachment>();

                foreach (AttachmentHistoryItem item in controlDataGrid.SelectedItems)
                {
                    attachments.Add(item.Attachment);
                }
                if (attachments.Count > 0)
                {
                    CommonOperations.SaveAttachments(FindForm(), attachments);
                }
            }
        }


        private void menuItem_Context_SelectAll_Click(object sender, EventArgs e)
        {
            controlDataGrid.SelectAll();
        }


        /// <summary>
        /// Shows the search toolbar and moves focus into the search box. It is shared by the
        /// options menu, Ctrl+Shift+F and type-to-search.
        /// </summary>
        private void showSearch()
        {
            controlToolbar.Visible = true;
            controlSidebarSearch.Focus();

        }

        /// <summary>
        /// Also walks up the parent chain to the nearest ControlSidebarBox and expands it if it is
        /// collapsed, so the search box can be seen.
        /// </summary>
        private void menuItem_Options_Search_Click(object sender, EventArgs e)
        {
            showSearch();

            Control parent = Parent;
            while (parent != null && !(parent is Controls.ControlSidebar.ControlSidebarBox))
            {
                parent = parent.Parent;
            }

            if (parent is Controls.ControlSidebar.ControlSidebarBox)
            {
                Controls.ControlSidebar.ControlSidebarBox sidebarBox = (Controls.ControlSidebar.ControlSidebarBox)parent;
                if (!sidebarBox.Expanded)
                {
                    sidebarBox.Expand();
                }
            }
        }

        /// <summary>
        /// Leaving the search box hides the toolbar only when nothing has been typed. Any text
        /// keeps it visible.
        /// </summary>
        private void controlSidebarSearch_Leave(object sender, EventArgs e)
        {
            if (controlSidebarSearch.Text == "")
            {
                controlToolbar.Visible = false;
            }
        }

        /// <summary>
        /// Escape empties the box, clears its filtered state and hides the toolbar.
        /// </summary>
        private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                controlSidebarSearch.Text = "";
                controlSidebarSearch.IsFiltered = false;
                controlToolbar.Visible = false;
            }
        }


        private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
        {
            filter();
        }

        /// <summary>
        /// The toolbar is hidden only when the filter was cleared by mouse, but the filters are
        /// reapplied for every clear.
        /// </summary>
        private void controlSidebarSearch_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
        {
            if (e.FilterClearReason == ControlSearchTextBox.FilterReason.ByMouse)
            {
                controlToolbar.Visible = false;
            }
            filter();
        }

        /// <summary>
        /// Typing a letter or digit in the grid opens the search. That character becomes the whole
        /// search text, the box is marked filtered and the caret is moved to the end.
        /// </summary>
        private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsLetterOrDigit(e.KeyChar))
            {
                showSearch();
                controlSidebarSearch.Text = e.KeyChar.ToString();
                controlSidebarSearch.IsFiltered = true;
                controlSidebarSearch.ScrollToEnd(true);
            }
        }
    }

    #endregion
}
