/*
 * Runs the mail window's actions on either one loaded mail or a whole conversation: deleting,
 * replying or forwarding, creating meetings and tasks, flagging, pinning, marking read, notes,
 * categories and moving to the next or previous item. Most actions pick their target the same way:
 * the window's single mail if one is set, otherwise the conversation's mails from
 * getConversationMails, usually the newest one. Navigation keeps the openedMailForms and
 * openedConversationForms lists in step, so each loaded item is paired with this form. The form
 * also runs delegates on its UI thread for IUIDispatcher and opens the toolbar editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using ICategorizableItem = RenriVel.Storage.Application.ICategorizableItem;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Commands;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// A dialog box for displaying and working with mail.
	/// </summary>
	public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
	{
		/// <summary>
		/// Pins or unpins a conversation as a unit, judged by its newest mail: if that mail is
		/// pinned, every listed mail is unpinned; otherwise only the newest mail is pinned. For
		/// example, with mails received at 9:00 and 10:00 and the 10:00 one unpinned, only the
		/// 10:00 mail gets pinned.
		/// </summary>
		private void toggleCategoryPin()
		{
			var allItems = getConversationMails().ToList();
			// Groups by conversation id, takes the newest mail of the first group, and gives null
			// when the list is empty.
			var lastItem = allItems.GroupBy(m => m.DataObject.ConversationId).Select(g => g.OrderByDescending(m => m.ReceivedDate).First()).FirstOrDefault();

			if (lastItem != null)
			{
				if (lastItem.IsPinned)
				{
					// The unpin goes through each folder's MailItems collection, as ForEachFolder
					// hands out folders and items.
					allItems.ForEachFolder((f, i) => f.MailItems.Unpin(i));
				}
				else
				{
					lastItem.IsPinned = true;
				}
			}
		}

        /// <summary>
        /// Gets all the mails that belong to a same conversation.
        /// Considers the selected mail as a starting to find other in the same conversation.
        /// </summary>
        private IEnumerable<MailItem> getConversationMails()
        {
			// Queries the conversation's own folder for mails with the same conversation id,
			// sorted by received date; with no conversation, an empty array lets callers count or
			// loop without a null check.
			if (conversation != null)
				return conversation.Folder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId)).MailItems.OrderBy(new RenriVel.Storage.Query.OrderModifier(ConversationSort.ReceivedDate));

            return Array.Empty<MailItem>();
        }

        private void delete(bool permanently, bool? ask = null)
        {
            // The current cursor is saved so the wait cursor can be replaced with it at the end.
            var c = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            var mails = new List<MailItem>();
            // A single loaded mail takes precedence, so only it is deleted even if a conversation
            // is also set.
            if (mail is MailItem item)
            {
                // Case for message preview window
                mails.Add(item);
            }
            else if (conversation != null)
            {
                mails.AddRange(getConversationMails());
            }

            if (mails.Count > 0)
            {
                try
                {
                    // Asks for confirmation unless the caller passes ask as false.
                    if (UIUtils.AllowDeleteMails(this, mails, permanently, ask ?? true))
                    {
                        // The next item is loaded before the current mails are removed; when the
                        // setting closes the window after a delete, the && skips loadNextItem
                        // entirely.
                        var showNext = !Program.Settings.CloseMessageWindowAfterDelete && loadNextItem();

                        // Moves to trash when not permanent and deletes when permanent; the
                        // callback shows a dialog if the trash folder is missing, and the command
                        // registers undo where it can.
                        BaseMoveToTrashCommandFactory
                            .Create(mails,
                                    !permanently,
                                    permanently,
                                    Program.Settings.MarkMessagesReadMovedToTrash,
                                    Program.LongOperationService,
                                    (sourceFolder, destFolder) => UI.Mail.CommonOperations.TrashFolderNotFoundDialog(this, sourceFolder, destFolder))
                            .SetUndoIfPossibleAndExecute();

                        // The window closes only when no next item could be shown.
                        if (!showNext)
                        {
                            Close();
                        }
                    }
                }
                catch (Exception ex) when (((ex as TargetInvocationException)?.InnerException ?? ex) is OperationException operationException)
                {
                    // With no owner passed once the form is disposed, the box is not tied to a
                    // dead window.
                    RenriVel.Common.UI.MessageBox.Show(IsDisposed ? null : this, operationException.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                                                         MessageBoxIcon.Warning);
                }
            }

            Cursor.Current = c;
        }


        public async void PerformMailAction(UI.Mail.CommonOperations.MailActionType forwardReplyType, params object[] additionalParameters)
        {
            IMail toHandle = null;

            // respect window state and item availability
            if ((!(mail is MailItem mailItem && mailItem.IsGhost)) && (!(conversation?.IsGhost ?? false)))
            {
                if (mail != null)
                    toHandle = mail;
                else if (conversation != null)
                {
                    // Takes the newest mail of the conversation; the break keeps only the first in
                    // descending date order.
                    foreach (var m in getConversationMails().OrderByDescending(m => m.ReceivedDate))
                    {
                        toHandle = m;
                        break;
                    }
                }

                if (toHandle != null)
                {
                    // The window closes only when the action returns a result and the setting to
                    // close the original on reply is on.
                    var toClose = (await UI.Mail.CommonOperations.PerformMailActionAsync(
                                       new IMail[] { toHandle },
                                       forwardReplyType,
                                       ParentForm,
                                       null,
                                       null,
                                       userInput: true,
                                       additionalParameters: additionalParameters)) != null
                                  && Program.Settings.CloseOriginalMessageOnReply;

                    if (toClose)
                        Close();
                }
            }
            else
            {
                RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Mail.ThisItemHasBeenDeleted, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning);
                Close();
            }
        }

        private void createMeetingFromMessage()
        {
            MailItem item = null;

            // Same target choice as createTaskFromMessage: the stored mail, otherwise the newest
            // conversation mail.
            if (storedMail != null)
                item = storedMail;
            else if (conversation != null)
            {
                foreach (var m in getConversationMails().OrderByDescending(m => m.ReceivedDate))
                {
                    item = m;
                    break;
                }
            }

            if (item != null)
            {
                // Uses the mail's account, falling back to the default local account; nothing
                // happens if that account has no calendar folder.
                var defaultFolder = UIUtils.GetDefaultFolderCalendar(RenriVel.Accounts.AccountUtils.GetMailAccount(item) ?? Program.AccountManager.DefaultLocalAccount);
                if (defaultFolder != null)
                {
                    formEvent.ShowEventForm(this, defaultFolder, item);
                }
            }
        }

        private void createTaskFromMessage()
        {
            MailItem item = null;

            if (storedMail != null)
                item = storedMail;
            else if (conversation != null)
            {
                foreach (var m in getConversationMails().OrderByDescending(m => m.ReceivedDate))
                {
                    item = m;
                    break;
                }
            }

            if (item != null)
            {
                // Nothing happens if the chosen account has no default task folder.
                var taskFolder = UIUtils.GetDefaultFolderTask(RenriVel.Accounts.AccountUtils.GetMailAccount(item) ?? Program.AccountManager.DefaultLocalAccount);
                if (taskFolder != null)
                {
                    formTask.ShowTaskForm(this, taskFolder, item);
                }
            }
        }

        /// <summary>
        /// A lazy iterator, so each enumeration runs the query again and sees current items.
        /// </summary>
        public IEnumerable<ICategorizableItem> ActiveCategoriesItems
        {
            get
            {
                if (storedMail != null)
                    yield return storedMail;
				else if (conversation != null)
				{
                    // Unlike getConversationMails, this searches the account's all-items folder,
                    // so a conversation's mails in other folders are included.
                    foreach (var m in conversation.Folder.Account.FolderCache.AllItemFolder.CreateFilteredFolder(new ConversationIdQuery(conversation.ConversationId)).MailItems)
						yield return m;

				}
			}
		}


		public IEnumerable<ICategorizableItem> SelectedCategoriesItems
        {
            get
            {
                return ActiveCategoriesItems;
            }
        }

        #region IToolStripEditable Members

        public ControlToolStrip ToolStrip
        {
            get
            {
                return toolStrip_Main;
            }
        }


        public void EditToolbar(System.Windows.Forms.IWin32Window owner)
        {
            // Groups are turned off for this editor, and it is disposed when the dialog closes.
            using (FormEditToolStripItemsWithIconsOnly editGroup = new FormEditToolStripItemsWithIconsOnly(toolStripItemsLoader_Mail) { UseGroups = false})
            {
                editGroup.ShowDialog(owner);
            }
        }
        #endregion

        public void GroupCategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            UI.Categories.CommonOperations.AddCategories(items, categories);
        }


        public void GroupUncategorize(IEnumerable<ICategorizableItem> items, params CategoryItem[] categories)
        {
            UI.Categories.CommonOperations.RemoveCategories(items, categories);
        }

        public void GroupToggleCategory(IEnumerable<ICategorizableItem> items, CategoryItem category)
        {
            UI.Categories.CommonOperations.ToggleCategory(items, category);
        }

		private void followUp()
        {

            if (storedMail != null)
            {
                // A single mail's flag is flipped directly; a conversation goes through
                // toggleCategoryFlag instead.
                storedMail.Flagged = !storedMail.Flagged;
            }
            else if (conversation != null)
            {
                toggleCategoryFlag();
            }
        }


        private void Pin()
        {

            if (storedMail != null)
            {
                // A single mail's pin is flipped directly; a conversation uses the newest-mail
                // rule in toggleCategoryPin.
                storedMail.IsPinned = !storedMail.IsPinned;
            }
            else if (conversation != null)
            {
                toggleCategoryPin();
            }
        }

        private void markAsRead()
        {
            // The active items are copied to a list before being handed on.
            var mails = ActiveItems.ToList();
            UI.Mail.CommonOperations.MarkAsRead(mails, false);
        }


        private void markAsUnread()
        {
            var mails = ActiveItems.ToList();
            UI.Mail.CommonOperations.MarkAsUnread(mails, false);
        }

        /// <summary>
        /// Tries the next message first and falls back to the next conversation; if neither exists
        /// the window stays as it is.
        /// </summary>
        private void showNext(bool unread = false)
        {
            var nextMail = getNextMessage(unread);
            if (nextMail != null)
            {
                // The old pairing is dropped before loading and a new one added after, so lookups
                // of open forms find this window under the new item.
                RemoveOpenedFormForMail(storedMail);
                loadMail(nextMail);
                openedMailForms.Add(new Tuple<IMail, formMail>(nextMail, this));
            }
            else
            {
                var nextConversation = getNextConversation(unread);
                if (nextConversation != null)
                {

                    RemoveOpenedFormForConversation(conversation);
                    loadConversation(nextConversation);
                    openedConversationForms.Add(new Tuple<ConversationItem, formMail>(nextConversation, this));


                }
            }
        }

        private void showPrevious(bool unread = false)
        {
            var prevMail = getPreviousMessage(unread);
            if (prevMail != null)
            {
                RemoveOpenedFormForMail(storedMail);
                loadMail(prevMail);
                openedMailForms.Add(new Tuple<IMail, formMail>(prevMail, this));
            }
            else
            {
                var prevConversation = getPreviousConversation(unread);
                if (prevConversation != null)
                {
                    RemoveOpenedFormForConversation(conversation);
                    loadConversation(prevConversation);
                    openedConversationForms.Add(new Tuple<ConversationItem, formMail>(prevConversation, this));
                }
            }
        }

        private void RemoveOpenedFormForMail(MailItem mail)
        {
            // Only the first entry whose item is the same reference is removed.
            if (openedMailForms != null && mail != null)
            {
                foreach (var item in openedMailForms)
                {
                    if (item.Item1 == mail)
                    {
                        openedMailForms.Remove(item);
                        // The loop stops right after Remove, so the collection is not enumerated
                        // after it has changed.
                        break;
                    }
                }
            }
        }

        private void RemoveOpenedFormForConversation(ConversationItem conversation)
        {
            if (openedConversationForms != null && conversation != null)
            {
                foreach (var item in openedConversationForms)
                {
                    if (item.Item1 == conversation)
                    {
                        openedConversationForms.Remove(item);
                        break;
                    }
                }
            }
        }

        private void EditNote()
        {
            var items = ActiveItems.ToList();
            var activeItems = new List<MailItem>();
            // If any active mail has notes, all of those are edited; otherwise the last active
            // mail gets a new note. For example, of three mails where only the second has a note,
            // only the second is shown.
            var withNote = ActiveItems.Where(i => i.HasNotes);
            if (withNote.Any())
                activeItems.AddRange(withNote);
            else
                activeItems.Add(items.Last());

            FormEditNote.Show(this, activeItems);

        }

        void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
        {
			// Queues the call on the UI thread without waiting for it and invokes the delegate
			// late-bound with the given parameters.
			this.SafeBeginInvoke(() => methodDelegate.DynamicInvoke(parameters));
		}


        bool IUIDispatcher.CheckAccess()
        {
			// True when the caller is already on the form's thread.
			return !this.SafeInvokeRequired();
		}

        private void toolStrip_Main_Paint(object sender, PaintEventArgs e)
        {
            using (var p = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine))
            {
                // Draws a themed line along the toolbar's bottom pixel row across the full form
                // width.
                e.Graphics.DrawLine(p, 0, toolStrip_Main.Height - 1, Width, toolStrip_Main.Height - 1);
            }
        }

        private void StripButton_Category_CategoriesChanged(object sender, CategoryChangedEventArgs e)
        {
            // Any change other than Added is treated as a removal.
            if (e.Change == CategoryChangeType.Added)
            {
                GroupCategorize(SelectedCategoriesItems, e.Categories);
            }
            else
            {
                GroupUncategorize(SelectedCategoriesItems, e.Categories);

            }
        }




        private void toolStripMenuItem_Customize_Click(object sender, EventArgs e)
        {
            EditToolbar(this);
        }

        private void toolStripItemsLoader_Mail_Loaded(object sender, EventArgs e)
        {
            // Refreshing needs a window handle, so loads that finish before the handle exists are
            // skipped.
            if (IsHandleCreated)
            {
                refreshToolStripButtons();
            }
        }
    }
}
