/*
 * Lets the user narrow the task list through a filter context menu and reorganise grouped tasks by
 * dragging them onto one another. Each filter menu handler toggles: clicking the checked item
 * dismisses the filter, and clicking any other resets the menu's checked state, checks itself and
 * applies a query-based Filter labelled with the menu item's text. Drag-and-drop copies the value
 * of the current sort column from the task under the cursor onto the dropped items. It also sets
 * per-column default sort directions and gives the tag filter the accounts of a newly selected
 * folder.
 */
using RenriVel.UI.DataObjects;
using RenriVel.Storage.Application.Task;
using System.Drawing;
using System.Collections.Generic;
using RenriVel.Common.UI.Controls;
using RenriVel.Schedule;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Controls.ToolStripMenuItems;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Tasks
{
    public partial class controlTasks : controlTasksNonGenericParent, ICategoryGroupEditable, IControlWithPopup
    {
        void menuItem_Filter_Deferred_Click(object sender, EventArgs e)
        {
            // A second click on the already active filter turns filtering off rather than
            // reapplying it; the same toggle pattern is repeated in each status, flag and attendee
            // handler below.
            if (menuItem_Filter_Deferred.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            // The item is checked only after ResetFilterContextChecked has run, and the filter's
            // display name comes from the clicked menu item's text.
            menuItem_Filter_Deferred.Checked = true;
            var query = new StatusQuery(ScheduleStatus.Deferred);
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        void menuItem_Filter_WaitingForSomeoneElse_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_WaitingForSomeoneElse.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            menuItem_Filter_WaitingForSomeoneElse.Checked = true;
            var query = new StatusQuery(ScheduleStatus.WaitingOnOthers);
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        void menuItem_Filter_WithAttachments_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_WithAttachments.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            menuItem_Filter_WithAttachments.Checked = true;
            var query = new ItemFlagsQuery(ItemFlags.HasAttachments);
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        void menuItem_Filter_Recurrent_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_Recurrent.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            menuItem_Filter_Recurrent.Checked = true;
            var query = new RecurringItemTypeQuery(RecurringItemType.Recurring);
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        void menuItem_Filter_AssignedToSomebody_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_AssignedToSomebody.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            menuItem_Filter_AssignedToSomebody.Checked = true;
            var query = new HasAttendeesQuery();
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        void menuItem_Filter_AssignedToNone_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_AssignedToNone.Checked)
            {
                DismissFilter();
                return;
            }
            ResetFilterContextChecked();

            menuItem_Filter_AssignedToNone.Checked = true;
            // Negating HasAttendeesQuery selects tasks with no attendees, the complement of the
            // "assigned to somebody" filter above.
            var query = new RenriVel.Storage.Query.NotQuery(new HasAttendeesQuery());
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        private void menuItem_Filter_Tag_CategoriesChanged(object sender, EventArgs e)
        {
            // Forwards the event with menuItem_Filter_Tag as the sender in place of the one the
            // event arrived with.
            OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
        }

        private void menuItem_Filter_Tag_Click(object sender, EventArgs e)
        {
            // Handles only the dismiss case: when the tag filter is already active, the context
            // menu is closed if it exists and filtering is cleared; an unchecked click does
            // nothing here.
            if (menuItem_Filter_Tag.Checked)
            {
                menuStripFilterContext?.Close();
                DismissFilter();
            }
        }

        private void menuItem_Filter_ShowCompleted_Click(object sender, EventArgs e)
        {
            // Toggles a global setting rather than changing the active filter, so none of the
            // filter items' checked states are touched.
            Program.Settings.ShowCompletedTasksInAll = !Program.Settings.ShowCompletedTasksInAll;
        }

        protected override void OnFolderChanged(ViewProviderEventArgs args)
        {
            IViewProviderWithAccounts providerWithAccounts = args.ViewProvider as IViewProviderWithAccounts;
            // Providers that do not expose accounts leave the tag filter's previous account list
            // unchanged.
            if (providerWithAccounts != null)
            {
                menuItem_Filter_Tag.Accounts = providerWithAccounts.Accounts;
            }

            base.OnFolderChanged(args);
        }

        protected override SortOrder GetDefaultSortOrder(string columnName)
        {
            // These three columns start in descending order on a first sort; every other column
            // uses the base class default.
            if (columnName == "Recurring" || columnName == "Attachment" || columnName == "Reminder")
            {
                return SortOrder.Descending;
            }

            return base.GetDefaultSortOrder(columnName);
        }
    

        private void controlTasks_DragDrop(object sender, DragEventArgs e)
        {
            if (ScheduleDataObject.IsScheduleDataObject(e.Data))
            {
                // In WinForms drag events, bit 8 of KeyState is the Ctrl key, so a drop made while
                // holding Ctrl is ignored entirely.
                if ((e.KeyState & 8) == 8)
                {
                    return;
                }
                else
                {
                    // Stays true unless a dropped TaskItem belongs to a folder other than
                    // FolderNew; objects that are not TaskItems do not affect it, and an empty
                    // drop leaves it true.
                    bool allTasks = true;

                    object firstSelectedObject = null;

                    foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                    {
                        if (obj is TaskItem)
                        {
                            if (firstSelectedObject == null)
                                firstSelectedObject = obj;
                            if (((TaskItem)obj).Folder != FolderNew)
                            {
                                allTasks = false;
                                break;
                            }
                        }
                    }

                    // Values are copied only when the grid is grouped; the drop point is converted
                    // from screen to grid coordinates to find the task that was dropped onto.
                    if (allTasks && this.DataGrid.UseGroups)
                    {
                        TaskItem itemOnLocation = (TaskItem)this.DataGrid.GetItem(this.DataGrid.PointToClient(new Point(e.X, e.Y)), true);

                        if (itemOnLocation != null)
                        {
                            // The sort column decides which property is copied from the target
                            // task: Location, categories, start date or due date.
                            if (DataGrid.SortColumn.Name == "Location")
                            {
                                foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                                {
                                    if (obj is TaskItem)
                                    {
                                        ((TaskItem)obj).Location = itemOnLocation.Location;
                                    }
                                }
                            }
                            else if (DataGrid.SortColumn.Name == "Category")
                            {
                                // Dropped TaskItems are collected and updated together through
                                // SetCategories, while any other object has the target's category
                                // names appended to its own list one by one.
                                List<RenriVel.Storage.Application.ICategorizableItem> items = new List<RenriVel.Storage.Application.ICategorizableItem>();
                                foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                                {
                                    if (obj is TaskItem)
                                    {
                                        items.Add(((TaskItem)obj));
                                    }
                                    else
                                    {
                                        foreach (string category in itemOnLocation.CategoryNames)
                                        {
                                            ((RenriVel.Storage.Application.ICategorizableItem)obj).CategoryNames.Add(category);
                                        }
                                    }
                                }

                                // Skips the bulk category update when no TaskItem was dropped.
                                if (items.Count > 0)
                                {
                                    Categories.CommonOperations.SetCategories(items, itemOnLocation.CategoryNames);
                                }
                            }
                            else if (DataGrid.SortColumn.Name == "Start")
                            {
                                foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                                {
                                    // Only the date is taken from the target; the dragged task
                                    // keeps its hour, minute and second, but not its sub-second
                                    // part. For example, a target starting on day D at 09:00 and a
                                    // task starting at 14:30 gives day D at 14:30. The task is
                                    // skipped unless the target's start is earlier than its end.
                                    if (obj is TaskItem && itemOnLocation.Start < ((TaskItem)obj).End)
                                    {
                                        ((TaskItem)obj).Start = new DateTime(
                                            itemOnLocation.Start.Year,
                                            itemOnLocation.Start.Month,
                                            itemOnLocation.Start.Day,
                                            ((TaskItem)obj).Start.Hour,
                                            ((TaskItem)obj).Start.Minute,
                                            ((TaskItem)obj).Start.Second);
                                    }
                                }
                            }
                            else if (DataGrid.SortColumn.Name == "Due")
                            {
                                foreach (IScheduleObject obj in ScheduleDataObject.GetScheduleObjects(e.Data))
                                {
                                    // Mirrors the Start case for the due date: the date comes from
                                    // the target's End and the time of day is kept, but only if
                                    // the target's end is later than the task's start.
                                    if (obj is TaskItem && itemOnLocation.End > ((TaskItem)obj).Start)
                                    {
                                        ((TaskItem)obj).End = new DateTime(
                                            itemOnLocation.End.Year,
                                            itemOnLocation.End.Month,
                                            itemOnLocation.End.Day,
                                            ((TaskItem)obj).End.Hour,
                                            ((TaskItem)obj).End.Minute,
                                            ((TaskItem)obj).End.Second);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
}
}
