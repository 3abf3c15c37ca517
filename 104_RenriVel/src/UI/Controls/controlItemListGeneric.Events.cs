/*
 * Grid input and rendering callbacks for the list: keyboard shortcuts, double-click open, drag
 * start, multiline layout, master-detail data, property errors, tooltips and group keys. Most are
 * forwarded to the behaviour handler, which sees key presses before the built-in shortcuts.
 */
using System;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.DataObjects;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Objects;
using System.Linq;
using System.Windows.Forms;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Controls
{
    partial class controlItemListGeneric<TBaseItem, TBaseItemCollection>
    {
        protected override void controlDataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The handler gets the key first and can mark it handled. Modifiers must match
            // exactly, so Ctrl+Shift+Insert triggers none of the shortcuts.
            this.behaviourHandler.OnKeyDown(this, e);
            if (!e.Handled)
            {
                if (e.KeyCode == Keys.Insert && e.Modifiers == Keys.Control)
                {
                    CopyToClipboard();
                }
                else if (e.KeyCode == Keys.Insert && e.Modifiers == Keys.Shift)
                {
                    PasteFromClipboard();
                }
                else if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.Shift)
                {
                    CutToClipboard();
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    this.behaviourHandler.OnOpen(sender, e);
                }
            }
        }

        protected override void controlDataGrid_CellDoubleClicked(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
        {
            this.behaviourHandler.OnOpen(this, EventArgs.Empty);
        }

        protected override void controlDataGrid_ItemDrag(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs e)
        {
            // A drag starts only when something is selected, because GetDataObject returns null
            // otherwise.
            BaseDataObject dataObject = GetDataObject();
            if (dataObject != null)
            {
                BaseDataObject.DoDragDrop(this, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
            }
        }

        protected override void controlDataGrid_RefreshMultilineContentPosition(object sender, DataGridRefreshMultilineContentPositionsEventArgs e)
        {
            // The handler places the fields of each multiline row.
            behaviourHandler.LayoutFields(controlDataGrid, e);
        }

        protected override void controlDataGrid_NeedMasterDetailDataSource(object sender, DataGridNeedMasterDetailDataSourceEventArgs e)
        {
            this.behaviourHandler.OnNeedMasterDetailDataSource(this, e);
        }

        protected override void controlDataGrid_SetPropertyError(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridSetPropertyErrorHandlerEventArgs e)
        {
            this.behaviourHandler.OnSetPropertyError(this, e);
        }

        protected override void controlDataGrid_CellNeedToolTip(object sender, RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedToolTipEventArgs e)
        {
            // Image columns get a pop-up. The "Folder" column shows the folder's display path as a
            // tooltip for mail, event, task and contact items; other bound types leave the text
            // unset.
            if (e.Column.UseBindingImages)
            {
                e.Action = ControlDataGrid.CustomToolTipAction.PopUp;
            }
            else
            {
                if (e.Column.Name == "Folder")
                {
                    e.Action = ControlDataGrid.CustomToolTipAction.ToolTip;

                    if (e.BoundObject is Storage.Application.Mail.MailItem)
                    {
                        e.Text = ((Storage.Application.Mail.MailItem)e.BoundObject).Folder.DisplayPath;
                    }
                    else if (e.BoundObject is Storage.Application.Event.EventItem)
                    {
                        e.Text = ((Storage.Application.Event.EventItem)e.BoundObject).Folder.DisplayPath;
                    }
                    else if (e.BoundObject is Storage.Application.Task.TaskItem)
                    {
                        e.Text = ((Storage.Application.Task.TaskItem)e.BoundObject).Folder.DisplayPath;
                    }
                    else if (e.BoundObject is Storage.Application.Contact.ContactItem)
                    {
                        e.Text = ((Storage.Application.Contact.ContactItem)e.BoundObject).Folder.DisplayPath;
                    }
                }
            }
        }

        protected override void controlDataGrid_NeedGroupKeys(object sender, DataGridNeedGroupKeysEventArgs e)
        {
            // Group keys come from the view's sort keys. The primary sort field is turned to
            // ascending if it is descending, so groups are compared in ascending order of that
            // field. With no sort field, no comparison is set.
            e.GroupKeys = new SortKeyToGroupKeyListAdaptor(itemsView.SortKeys);
            var sortField = this.GetCurrentSortFields().FirstOrDefault();
            if (sortField != null)
            {
                if (sortField.Sort == SortField.SortOrder.DESC)
                {
                    sortField = sortField.ReverseDirection();
                }
                e.Comparison = (x, y) => sortField.CompareValues((IComparable)x, (IComparable)y);
            }
        }
    }
}
