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
        /// <summary>
        /// Each fixed filter handler follows one pattern: a click on the checked item clears the
        /// filter, otherwise all filter items are unchecked before this one is checked, so at most
        /// one filter is marked at a time.
        /// </summary>
        void menuItem_Filter_Deferred_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_Deferred.Checked)
            {
                DismissFilter();
                return;
            }
            // Unchecking must come before setting Checked below, or this item would be cleared
            // along with the others.
            ResetFilterContextChecked();

            menuItem_Filter_Deferred.Checked = true;
            var query = new StatusQuery(ScheduleStatus.Deferred);
            // The menu item's text becomes the filter's label, so renaming the menu item changes
            // what the filter shows as its name.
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
            // Unassigned is expressed as the negation of the assigned query, so the two filters
            // always split the tasks between them.
            var query = new RenriVel.Storage.Query.NotQuery(new HasAttendeesQuery());
            ChangeFilter(new Filter(query, sender.GetToolStripMenuItemExText()));
        }

        /// <summary>
        /// Forwards to the shared handler with the tag menu item itself rather than the event
        /// sender.
        /// </summary>
        private void menuItem_Filter_Tag_CategoriesChanged(object sender, EventArgs e)
        {
            OnMenuItem_Filter_Tag_CategoriesChanged(menuItem_Filter_Tag, e);
        }

        /// <summary>
        /// Picking a category is handled by the categories-changed event; a click here only clears
        /// an already active tag filter, closing the menu first.
        /// </summary>
        private void menuItem_Filter_Tag_Click(object sender, EventArgs e)
        {
            if (menuItem_Filter_Tag.Checked)
            {
                menuStripFilterContext?.Close();
                DismissFilter();
            }
        }

        private void menuItem_Filter_ShowCompleted_Click(object sender, EventArgs e)
        {
            // Only flips the stored setting; this handler does not refresh the list itself.
            Program.Settings.ShowCompletedTasksInAll = !Program.Settings.ShowCompletedTasksInAll;
        }

        /// <summary>
        /// The tag filter's account list is only replaced when the new view provider exposes
        /// accounts, otherwise the previous accounts stay.
        /// </summary>
        protected override void OnFolderChanged(ViewProviderEventArgs args)
        {
            IViewProviderWithAccounts providerWithAccounts = args.ViewProvider as IViewProviderWithAccounts;
            if (providerWithAccounts != null)
            {
                menuItem_Filter_Tag.Accounts = providerWithAccounts.Accounts;
            }

            base.OnFolderChanged(args);
        }

        /// <summary>
        /// These columns sort descending on first click so that items having the flag come first.
        /// </summary>
        protected override SortOrder GetDefaultSortOrder(string columnName)
        {
            if (columnName == "Recurring" || columnName == "Attachment" || columnName == "Reminder")
            {
                return SortOrder.Descending;
            }

            return base.GetDefaultSortOrder(columnName);
        }
    }
}
