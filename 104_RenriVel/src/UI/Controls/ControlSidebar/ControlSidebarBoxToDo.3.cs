/*
 * Handles the to-do sidebar's group actions, UI-thread dispatch, category commands, search toolbar
 * and per-cell grid images. Move and copy sort the active items into mail, task, event and contact
 * lists and build a folder-type mask from them. They then use or ask for a target folder, check it
 * against the mask, and run the transfer per source folder inside a long-operation form. The
 * search handlers show or hide the toolbar and reload the data source whenever the filter changes.
 * The image handlers pick icons per bound item type and cache the generated calendar bitmaps by
 * color, size and date.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using Event = RenriVel.Storage.Application.Event.EventItem;
using Mail = RenriVel.Storage.Application.Mail.MailItem;
using MailRes = RenriVel.Resources.UI.Forms;
using ToDoRes = RenriVel.Resources.UI.Controls.ControlSidebar_base;
using RenriVel.Categories;
using RenriVel.Collections;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using MessageBox = RenriVel.Common.UI.MessageBox;
using Control = System.Windows.Forms.Control;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public partial class ControlSidebarBoxToDo : ControlSidebarBox, IUIDispatcher, Categories.ICategoryGroupEditable, ISidebarDatagridContainer
    {
        #region Group operations

        /// <summary>
        /// A null targetFolder makes the method ask the user with a folder picker limited to the
        /// collected types; cancelling the picker leaves it null and nothing happens. The move flag
        /// picks MoveRange or CopyRange and the matching progress title.
        /// </summary>
        private void MoveOrCopyToFolder(Folder targetFolder, bool move)
        {
            var mailList = new List<MailItem>();
            var taskList = new List<TaskItem>();
            var eventList = new List<Event>();
            var contactList = new List<ContactItem>();
            // Items of none of the four kinds are ignored. Each item goes into the first list
            // whose type matches and then skips the remaining tests.
            foreach (var item in ActiveItems)
            {
                var mail = item as MailItem;
                if (mail != null)
                {
                    mailList.Add(mail);
                    continue;
                }

                var taskItem = item as TaskItem;
                if (taskItem != null)
                {
                    taskList.Add(taskItem);
                    continue;
                }

                var contactItem = item as ContactItem;
                if (contactItem != null)
                {
                    contactList.Add(contactItem);
                    continue;
                }

                var eventItem = item as Event;
                if (eventItem != null)
                {
                    eventList.Add(eventItem);
                    continue;
                }
            }

            // Determine folder type.
            var type = FolderType.None;
            // Each non-empty list adds its flag, so a selection of two mails and one task gives
            // Mail | Task.
            if (mailList.Count > 0)
            {
                type |= FolderType.Mail;
            }

            if (taskList.Count > 0)
            {
                type |= FolderType.Task;
            }

            if (contactList.Count > 0)
            {
                type |= FolderType.Contact;
            }

            if (eventList.Count > 0)
            {
                type |= FolderType.Event;
            }

            // An empty selection, or one with only unsupported item kinds, returns before any
            // dialog is shown.
            if (type == FolderType.None)
            {
                return;
            }

            if (targetFolder == null)
            {
                // Select the folder.
                using (var dialog = new Forms.formSelectFolder(null, type, false, false))
                {
                    if ((dialog.ShowDialog(TopLevelControl) == DialogResult.OK) && (dialog.SelectedFolder != null))
                    {
                        targetFolder = dialog.SelectedFolder;
                    }
                }
            }

            if (targetFolder != null)
            {
                // Check type.
                if ((type & targetFolder.Type) != type)
                {
                    MessageBox.Show(ParentForm, ToDoRes.TargetFolderIsNotCompatible, move ? MailRes.MovingItems : MailRes.CopyingItems, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                try
                {
                    // Each kind is grouped by its current folder because MoveRange/CopyRange is
                    // called on the source folder's item collection. Every source folder therefore
                    // gets one call with its own items and the shared cancellation token.
                    if (move)
                    {
                        Forms.FormLongOperation.InitOperation(
                            MailRes.MovingItems,
                            cancellationToken =>
                            {
                                if (mailList.Count > 0)
                                {
                                    mailList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.MoveRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (taskList.Count > 0)
                                {
                                    taskList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.TaskItems.MoveRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (eventList.Count > 0)
                                {
                                    eventList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.EventItems.MoveRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (contactList.Count > 0)
                                {
                                    contactList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.ContactItems.MoveRange(g.ToList(), targetFolder, cancellationToken));
                                }
                            });
                    }
                    else
                    {
                        Forms.FormLongOperation.InitOperation(
                            MailRes.CopyingItems,
                            cancellationToken =>
                            {
                                if (mailList.Count > 0)
                                {
                                    mailList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.MailItems.CopyRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (taskList.Count > 0)
                                {
                                    taskList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.TaskItems.CopyRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (eventList.Count > 0)
                                {
                                    eventList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.EventItems.CopyRange(g.ToList(), targetFolder, cancellationToken));
                                }

                                if (contactList.Count > 0)
                                {
                                    contactList.GroupBy(i => i.Folder).ToList().ForEach(g => g.Key.ContactItems.CopyRange(g.ToList(), targetFolder, cancellationToken));
                                }
                            });
                    }
                }
                catch (TargetInvocationException ex)
                {
                    // Only an OperationException wrapped in the TargetInvocationException is
                    // reported to the user as a message. Any other inner exception is rethrown
                    // unchanged.
                    var operationException = ex.InnerException as OperationException;
                    if (operationException != null)
                    {
                        MessageBox.Show(operationException.Message, MailRes.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// With context set, the action runs on ActiveItems, otherwise on SelectedItems. Non-mail
        /// items are filtered out and the mails are copied into a list first. The returned task is
        /// discarded, so the call returns without waiting for the mail action to finish.
        /// </summary>
        public void PerformMailAction(bool context, UI.Mail.CommonOperations.MailActionType forwardReplyType)
        {
            _ = UI.Mail.CommonOperations.PerformMailActionAsync(
                new List<MailItem>(
                    enumerateOnlyType<MailItem>(context ? ActiveItems : SelectedItems)).AsEnumerable(),
                forwardReplyType,
                ParentForm);
        }

        /// <summary>
        /// Lazily yields, in input order, each item that casts to TItem and skips the rest. Nothing
        /// is evaluated until the caller enumerates.
        /// </summary>
        private static IEnumerable<TItem> enumerateOnlyType<TItem>(IEnumerable<ITodoItem> items) where TItem : class, ITodoItem
        {
            foreach (var item in items)
            {
                var castItem = item as TItem;
                if (castItem != null)
                {
                    yield return castItem;
                }
            }
        }

        #endregion

        #region Dataoperation

        /// <summary>
        /// Posts the delegate to the control's UI thread without waiting for it. It brackets the
        /// call with BeginUpdate/EndUpdate so the grid repaints once after all changes the delegate
        /// makes.
        /// </summary>
        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
            Marshalling.SafeBeginInvoke(
                this,
                new MethodInvoker(
                    () =>
                    {
                        DataGrid.BeginUpdate();
                        methodDelegate.DynamicInvoke(parameters);
                        DataGrid.EndUpdate();
                    }));
        }

        /// <summary>
        /// Returns true when the caller is already on the thread that owns this control, so no
        /// marshalling is needed.
        /// </summary>
        bool IUIDispatcher.CheckAccess()
        {
            return !Marshalling.SafeInvokeRequired(this);
        }

        #endregion

        #region Category performing actions

        /// <summary>
        /// Lazily filters ActiveItems to the ones that can carry categories. Each enumeration
        /// re-reads ActiveItems, so the result follows the current selection.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get
            {
                foreach (var item in ActiveItems)
                {
                    var categorizable = item as ICategorizableItem;
                    if (categorizable != null)
                    {
                        yield return categorizable;
                    }
                }
            }
        }

        /// <summary>
        /// Same filtering as ActiveCategoriesItems, but over SelectedItems.
        /// </summary>
        public IEnumerable<ICategorizableItem> SelectedCategoriesItems
        {
            get
            {
                foreach (var item in SelectedItems)
                {
                    var categorizable = item as ICategorizableItem;
                    if (categorizable != null)
                    {
                        yield return categorizable;
                    }
                }
            }
        }

        /// <summary>
        /// The category operations below pass straight to the shared category helpers with the
        /// items this control supplies.
        /// </summary>
        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categoryNames)
        {
            UI.Categories.CommonOperations.AddCategories(items, categoryNames);
        }

        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categoryNames)
        {
            UI.Categories.CommonOperations.RemoveCategories(items, categoryNames);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem categoryName)
        {
            UI.Categories.CommonOperations.ToggleCategory(items, categoryName);
        }

        #endregion

        #region Grid manipulation

        /// <summary>
        /// Shows the toolbar before focusing, since a hidden control cannot take focus.
        /// </summary>
        private void showSearch()
        {
            controlToolbar.Visible = true;
            controlSidebarSearch.Focus();
        }

        private void menuItem_Options_Search_Click(object sender, EventArgs e)
        {
            showSearch();

            // When the box is collapsed, it is expanded so the search field is visible.
            if (!Expanded)
            {
                Expand();
            }
        }

        private void controlSidebarSearch_Leave(object sender, EventArgs e)
        {
            // Leaving the search box hides the toolbar only when no filter text remains. A
            // non-empty filter keeps the toolbar shown.
            if (controlSidebarSearch.Text == "")
            {
                controlToolbar.Visible = false;
            }
        }

        private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing a letter or digit in the grid starts a search seeded with that character. The
            // box is marked as filtered and the caret is put after the character so further typing
            // appends.
            if (Char.IsLetterOrDigit(e.KeyChar))
            {
                showSearch();

                controlSidebarSearch.Text = e.KeyChar.ToString();
                controlSidebarSearch.IsFiltered = true;
                controlSidebarSearch.ScrollToEnd(true);
            }
        }

        private void controlSidebarSearch_FilterChanged(object sender, EventArgs e)
        {
            // Any filter change reloads the grid's data source with the current filter text.
            setDataSourceAsync(false);
        }

        private void controlSidebarSearch_FilterClear(object sender, ControlSearchTextBox.FilterClearEventArgs e)
        {
            // Only a clear with an Unknown reason hides the toolbar; other reasons keep it shown.
            // The data source is reloaded in every case.
            if (e.FilterClearReason == ControlSearchTextBox.FilterReason.Unknown)
            {
                controlToolbar.Visible = false;
            }

            setDataSourceAsync(false);
        }

        private void controlSidebarSearch_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the search completely. It hides the toolbar, empties the text, drops
            // the filtered state and moves focus on to the next tab-stop control.
            if (e.KeyCode == Keys.Escape)
            {
                controlToolbar.Visible = false;
                controlSidebarSearch.Text = "";
                controlSidebarSearch.IsFiltered = false;

                SelectNextControl(controlSidebarSearch, true, true, true, true);
            }
        }

        private void controlDataGrid_CellNeedEditMode(object sender, DataGridCellNeedEditModeEventArgs e)
        {
            // Summary cells are made editable for every bound object and every edit source. Other
            // columns keep the edit mode the event arrived with.
            if (e.Column.Binding == "Summary")
            {
                if ((e.BoundObject is TaskItem) && (e.EditSource == EditModeEnterSource.MouseClick))
                {
                    e.EditMode = EditModeType.Editable;
                }
                else
                {
                    e.EditMode = EditModeType.Editable;
                }
            }
        }

        private void controlDataGrid_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
        {
            // The 16x16 base icon size is scaled for this control, so larger display scaling
            // requests larger images.
            var controlSize = ScaleUtils.Scale(this, new Size(16, 16));
            if (e.Column == imageColumn)
            {
                // Get toplevel to subitem
                if (e.BoundObject is MailItem)
                {
                    e.Value = getMailIcon((MailItem)e.BoundObject, controlSize);
                }
                else if (e.BoundObject is TaskItem)
                {
                    e.Value = getTaskIcon((TaskItem)e.BoundObject, controlSize);
                }
                else if (e.BoundObject is ContactItem)
                {
                    e.Value = MultiResImageResources.Birthday.GetSuitableImageForSize(controlSize);
                }
                else if (e.BoundObject is Event)
                {
                    e.Value = getCalendarIcon((Event)e.BoundObject, controlSize);
                }
            }
            else if (e.Column == completedColumn)
            {
                // In the completed column, mails show a flag while not completed, and tasks show a
                // check once completed. The off-state image (gray flag or empty check) appears
                // only on the row under the mouse; other rows get no image.
                var task = (ITodoItem)e.BoundObject;
                if (e.BoundObject is MailItem)
                {
                    // Completed toggle
                    if (task.IsCompleted == false)
                    {
                        // The flag bitmaps are created on first use at the size requested then,
                        // and that same bitmap is reused afterwards.
                        if (flagImg == null)
                        {
                            flagImg = (Bitmap)MultiResImageResources.Flag.GetSuitableImageForSize(controlSize);
                        }
                        e.Value = flagImg;
                    }
                    else if (e.RowIndex == DataGrid.HoveredRow)
                    {
                        if (flagImgGray == null)
                        {
                            flagImgGray = (Bitmap)MultiResImageResources.FlagGray.GetSuitableImageForSize(controlSize);
                        }
                        e.Value = flagImgGray;
                    }
                }
                else if (e.BoundObject is TaskItem)
                {
                    // Completed toggle
                    if (task.IsCompleted)
                    {
                        e.Value = bitmapCheck;
                    }
                    else if (e.RowIndex == DataGrid.HoveredRow)
                    {
                        e.Value = bitmapCheckOff;
                    }
                }
            }
        }

        /// <summary>
        /// Picks a color for the event's day icon. Events in the default calendar use their folder
        /// color. Otherwise, when category colors are on and the event has categories, the first
        /// display category whose name does not start with a backslash gives the color. In every
        /// other case the folder color is used. A missing color gives Color.Empty.
        /// </summary>
        private Bitmap getCalendarIcon(Event evnt, Size size)
        {
            var c = Color.Empty;
            if (evnt.Folder?.SpecialType == SpecialFolderType.DefaultCalendar)
            {
                // In primary calendar, color is based on folder color.
                c = evnt.Folder.Color.HasValue ? Color.FromArgb(evnt.Folder.Color.Value | unchecked((int)0xff000000)) : Color.Empty;
            }
            else if (shoudUseCategoryColors() && (evnt.HasCategory))
            {
                var cat = UI.Categories.CommonOperations.GetDisplayCategories(evnt, null).FirstOrDefault(cate => cate.Name.StartsWith("\\") == false);
                c = cat != null ? cat.GetDrawingColor() : Color.Empty;
            }
            else
            {
                c = evnt.Folder.Color.HasValue ? Color.FromArgb(evnt.Folder.Color.Value | unchecked((int)0xff000000)) : Color.Empty;
            }

            // Keys combine color, pixel size and date. Example: no color at 16x16 gives
            // "colorpreset__16x16_" followed by the short date, so every uncolored event on the
            // same date shares one image.
            var cKey = c != Color.Empty ? c.ToString() : string.Empty;

            var clrKey = string.Format("colorpreset_{0}_{1}x{2}", cKey, size.Width, size.Height);

            var dayKey = clrKey + "_" + RenriVel.Utils.DateTimeUtils.ToShortDateString(evnt.StartLocal);

            Bitmap result;
            if (c != Color.Empty)
            {
                // Two cache levels: calendarImages holds the recolored empty-day base per color
                // and size. calendarDayImages holds the finished image with the day number per
                // color, size and date, so each combination is drawn once.
                if (calendarDayImages.TryGetValue(dayKey, out result) == false)
                {
                    if (calendarImages.TryGetValue(clrKey, out result) == false)
                    {
                        result = (Bitmap)MultiResImageResources.EmptyDayGray.GetSuitableImageForSize(size);
                        // The gray 180,180,180 in the base image is replaced by the event color
                        // before the day number is drawn.
                        result = CommonPaintUtils.RecolorImage(result, Color.FromArgb(180, 180, 180), c);

                        calendarImages.Add(clrKey, result);
                    }

                    result = drawTextIntoCalendarBitmap(result, evnt.StartLocal.Day.ToString(), c);

                    calendarDayImages.Add(dayKey, result);
                }
            }
            else if (calendarDayImages.TryGetValue(dayKey, out result) == false)
            {
                var bmp = (Bitmap)MultiResImageResources.EmptyDayGray.GetSuitableImageForSize(size);
                result = drawTextIntoCalendarBitmap(bmp, evnt.StartLocal.Day.ToString(),
                    Color.FromArgb(180, 180, 180));

                calendarDayImages.Add(dayKey, result);
            }

            return result;
        }

        /// <summary>
        /// Draws the text centered over a new bitmap of the same size holding a copy of bmp, so the
        /// cached base image is never changed.
        /// </summary>
        private Bitmap drawTextIntoCalendarBitmap(Bitmap bmp, string text, Color clr)
        {
            var size = bmp.Size;

            var result = new Bitmap(size.Width, size.Height);
            var rect = new Rectangle(0, 0, size.Width, size.Height);
            // The text box starts 10% in and 37% down, spans 80% of the width, and is half the
            // width tall. At 16x16 that is x 1.6, y 5.92, width 12.8, height 8, and the font is 8
            // pixels high.
            var retTextRect = new RectangleF(0.1f * size.Width, 0.37f * size.Height, 0.8f * size.Width, size.Width / 2.0f);
            var font = FontCache.CreateFont(Font.FontFamily, retTextRect.Height, FontStyle.Bold, GraphicsUnit.Pixel);

            using (var gfx = Graphics.FromImage(result))
            {
                gfx.DrawImage(bmp, rect);

                gfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                using (var br = new SolidBrush(clr))
                {
                    gfx.DrawString(text, font, br, retTextRect, new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
                }
            }

            return result;
        }

        #endregion
    }
}
