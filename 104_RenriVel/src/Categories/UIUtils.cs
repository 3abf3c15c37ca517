/*
 * Applies category changes (add, set, remove, toggle, clear) to mixed collections of categorizable
 * items, and renders a category's colour as a check-box image. Each bulk operation runs its work
 * in a delegate passed to FormLongOperation.InitOperation under the CategorizingItems label.
 * Inside, CategoryItemSeparator sorts the items by concrete type. Mail, event, task and contact
 * items are grouped by Folder, and each folder's matching item store gets one call per folder with
 * the category names. Items of any other type have their Categories collection edited directly
 * with the ICategory objects.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.Resources.UI.Controls;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Categories
{
    public class UIUtils
    {
        /// <summary>
        /// Wraps the single category in a one-element array so every single-category path shares
        /// the plural method's logic.
        /// </summary>
        public static void AddCategory(IEnumerable<ICategorizableItem> items, ICategory category)
        {
            AddCategories(items, new[] { category });
        }

        /// <summary>
        /// Groups typed items by their Folder, so folder-level stores receive batches. For example,
        /// three mails in folder A and two in folder B give two AddItemsCategories calls, with
        /// three and two items. Category names are projected afresh for every group, so the
        /// categories sequence is enumerated once per group.
        /// </summary>
        public static void AddCategories(IEnumerable<ICategorizableItem> items, IEnumerable<ICategory> categories)
        {
            // The items sequence is first enumerated inside the delegate, when the separator is
            // built, not when AddCategories is called.
            FormLongOperation.InitOperation(ToolStripControls_base.CategorizingItems, delegate () {
                CategoryItemSeparator separator = new CategoryItemSeparator(items);
                // GroupBy on an empty list would produce no groups anyway, so each Count guard
                // only skips building an empty grouping.
                if (0 < separator.MailList.Count)
                    separator.MailList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.MailItems.AddItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.EventList.Count)
                    separator.EventList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.EventItems.AddItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.TaskList.Count)
                    separator.TaskList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.TaskItems.AddItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.ContactList.Count)
                    separator.ContactList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.ContactItems.AddItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                // Other items receive the ICategory objects rather than names. Nothing here
                // filters out categories an item already has.
                if (0 < separator.OtherList.Count)
                    foreach (ICategorizableItem item in separator.OtherList)
                        item.Categories.AddRange(categories);
            }
            );
        }

        public static void SetCategory(IEnumerable<ICategorizableItem> items, ICategory category)
        {
            SetCategories(items, new[] { category });
        }

        /// <summary>
        /// Replaces each item's categories with exactly the given set. For items handled directly,
        /// an empty categories sequence leaves them with none.
        /// </summary>
        public static void SetCategories(IEnumerable<ICategorizableItem> items, IEnumerable<ICategory> categories)
        {
            FormLongOperation.InitOperation(ToolStripControls_base.CategorizingItems, delegate () {
                CategoryItemSeparator separator = new CategoryItemSeparator(items);
                if (0 < separator.MailList.Count)
                    separator.MailList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.MailItems.SetItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.EventList.Count)
                    separator.EventList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.EventItems.SetItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.TaskList.Count)
                    separator.TaskList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.TaskItems.SetItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.ContactList.Count)
                    separator.ContactList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.ContactItems.SetItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.OtherList.Count)
                    foreach (ICategorizableItem item in separator.OtherList)
                    {
                        // Clearing first ensures that categories outside the new set do not
                        // survive on these items.
                        item.Categories.Clear();
                        item.Categories.AddRange(categories);
                    }
            }
            );
        }

        public static void RemoveCategory(IEnumerable<ICategorizableItem> items, ICategory category)
        {
            RemoveCategories(items, new[] { category });
        }

        /// <summary>
        /// Removes the categories by name through the folder stores, and by ICategory object from
        /// other items, one Remove per category per item.
        /// </summary>
        public static void RemoveCategories(IEnumerable<ICategorizableItem> items, IEnumerable<ICategory> categories)
        {
            FormLongOperation.InitOperation(ToolStripControls_base.CategorizingItems, delegate () {
                CategoryItemSeparator separator = new CategoryItemSeparator(items);
                if (0 < separator.MailList.Count)
                    separator.MailList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.MailItems.RemoveItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.EventList.Count)
                    separator.EventList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.EventItems.RemoveItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.TaskList.Count)
                    separator.TaskList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.TaskItems.RemoveItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.ContactList.Count)
                    separator.ContactList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.ContactItems.RemoveItemsCategories(g.ToList(), categories.Select(c => c.Name).ToList()));
                if (0 < separator.OtherList.Count)
                    foreach (ICategorizableItem item in separator.OtherList)
                        foreach (ICategory category in categories)
                            item.Categories.Remove(category);
            }
            );
        }

        /// <summary>
        /// If any item lacks the category, it calls SetCategory rather than AddCategory, so every
        /// item ends with only this category. For example, A {Red} and B {Red, Blue} toggled on
        /// Blue: A lacks Blue, so both end as {Blue}. Only when all items already have it is it
        /// removed. An empty items sequence makes Any false and leads to RemoveCategory. The items
        /// sequence is enumerated here and again inside the chosen operation.
        /// </summary>
        public static void ToggleCategory(IEnumerable<ICategorizableItem> items, ICategory category)
        {
            // Contains relies on the ICategory equality used by each item's Categories collection.
            bool set = items.Any(item => !item.Categories.Contains(category));
            if (set)
                SetCategory(items, category);
            else
                RemoveCategory(items, category);
        }

        /// <summary>
        /// Empties the category list of every item, using the folder stores for typed items and
        /// Categories.Clear for the rest.
        /// </summary>
        public static void ClearCategories(IEnumerable<ICategorizableItem> items)
        {
            FormLongOperation.InitOperation(ToolStripControls_base.CategorizingItems, delegate () {
                CategoryItemSeparator separator = new CategoryItemSeparator(items);
                if (0 < separator.MailList.Count)
                    separator.MailList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.MailItems.ClearItemsCategories(g.ToList()));
                if (0 < separator.EventList.Count)
                    separator.EventList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.EventItems.ClearItemsCategories(g.ToList()));
                if (0 < separator.TaskList.Count)
                    separator.TaskList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.TaskItems.ClearItemsCategories(g.ToList()));
                if (0 < separator.ContactList.Count)
                    separator.ContactList.GroupBy(i => i.Folder).ToList().ForEach(
                        g => g.Key.ContactItems.ClearItemsCategories(g.ToList()));
                if (0 < separator.OtherList.Count)
                    foreach (ICategorizableItem item in separator.OtherList)
                        item.Categories.Clear();
            }
            );
        }

        /// <summary>
        /// This overload can produce only Checked or Unchecked.
        /// </summary>
        public static Image GetCategoryImage(ICategory category, Size size, bool isChecked)
        {
            return GetCategoryImage(category, size, isChecked ? CheckState.Checked : CheckState.Unchecked);
        }

        public static Image GetCategoryImage(ICategory category, Size size, CheckState checkState)
        {
            // The caller owns the returned Bitmap and must dispose it. Size must have a positive
            // width and height, or the Bitmap constructor throws.
            // The colour check box fills the whole bitmap; CheckState.Indeterminate is only
            // reachable through this overload.
            return RenriVel.Common.UI.CommonUIUtils.GetCheckBoxImage(category.Color, size, checkState, true);
        }

        /// <summary>
        /// Sorts items into one list per type, testing MailItem, EventItem, TaskItem and
        /// ContactItem in that order. An item that matches several types lands in the first
        /// matching list only. Anything else, including a null element (as yields null for every
        /// test), goes to the other list.
        /// </summary>
        private class CategoryItemSeparator
        {
            /// <summary>
            /// The lists are filled once by the constructor and never replaced. The properties hand
            /// out these same list instances.
            /// </summary>
            private readonly List<MailItem> mailList = new List<MailItem>();
            private readonly List<EventItem> eventList = new List<EventItem>();
            private readonly List<TaskItem> taskList = new List<TaskItem>();
            private readonly List<ContactItem> contactList = new List<ContactItem>();
            private readonly List<ICategorizableItem> otherList = new List<ICategorizableItem>();

            public CategoryItemSeparator(IEnumerable<ICategorizableItem> items)
            {
                // Each item is added to exactly one list, so no item is processed twice by the
                // calling operation.
                foreach (ICategorizableItem item in items)
                {
                    MailItem mail = item as MailItem;
                    if (mail != null)
                        this.mailList.Add(mail);
                    else
                    {
                        EventItem @event = item as EventItem;
                        if (@event != null)
                            this.eventList.Add(@event);
                        else
                        {
                            TaskItem task = item as TaskItem;
                            if (task != null)
                                this.taskList.Add(task);
                            else
                            {
                                ContactItem contact = item as ContactItem;
                                if (contact != null)
                                    this.contactList.Add(contact);
                                else
                                    this.otherList.Add(item);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the live list rather than a copy, so callers' LINQ grouping reads the
            /// separator's own data.
            /// </summary>
            public List<MailItem> MailList
            {
                get { return this.mailList; }
            }

            public List<EventItem> EventList
            {
                get { return this.eventList; }
            }

            public List<TaskItem> TaskList
            {
                get { return this.taskList; }
            }

            public List<ContactItem> ContactList
            {
                get { return this.contactList; }
            }

            /// <summary>
            /// Holds items outside the four folder-backed types. Callers edit their Categories
            /// collections directly instead of going through a folder store.
            /// </summary>
            public List<ICategorizableItem> OtherList
            {
                get { return this.otherList; }
            }
        }
    }
}
