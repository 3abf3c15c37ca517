using RenriVel.Categories;
using RenriVel.Common.UI;
using RenriVel.Filters;
using RenriVel.Filters.UI;
using RenriVel.Logging;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common;
using RenriVel.Protocols.Imap;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using ConversationSort = RenriVel.Storage.Mail.Query.ConversationSort;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Settings;
using CommonOperations = RenriVel.UI.Mail.CommonOperations;

#nullable enable

namespace RenriVel.UI.Controls.Mail
{
	public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable, IControlWithPopup
	{
        #region Functions
		private void RemoveRecentFlags(Folder folder)
		{
            var viewConditionRecent = RecentAndNotSnoozedQuery.Query;

            using (var view = folder.CreateFilteredFolder(viewConditionRecent).CreateConversationView(DiscardingUIDispatcher.Instance))
			{
				var conversationsPerFolder = view.GroupBy((ci) => ci.Folder);

				foreach (var conversationGroup in conversationsPerFolder)
				{
					var folderFromGroup = conversationGroup.Key;
                    
                    var messagesCondition = new ConversationIdQuery(conversationGroup.Select(ci => ci.ConversationId).ToArray());

                    var folderView = conversationGroup.Key.CreateFilteredFolder(messagesCondition);
				    var messages = folderView.MailItems.ToArray();
                    
                    folderFromGroup.MailItems.RemoveRecentFlag(messages);
				}
			}
		}

		public IEnumerable<MailItem> GetActionableItems(bool fromContextMenu)
		{
			return GetActionableItems(fromContextMenu, false, false);
		}
        
		internal SortField CurrentSortField
		{
            get { return GetCurrentSortFields()[0];  }
        }
		internal MailItem? GetFocusedMail()
		{
			var (conv, mail) = CurrentItem;
            
			if (mail != null)
			{
				return mail;
			}
			else if (conv != null)
			{
                return conv.Folder.CreateFilteredFolder(new ConversationIdQuery(conv.ConversationId)).MailItems.OrderBy(GetConversationMailOrder()).FirstOrDefault();
			}
			else
			{
				return null;
			}
        }

		private OrderModifier GetConversationMailOrder()
		{
            var sortFields = CurrentSortField;

            if (!new [] { "subject", "showAfterDate", "receivedDate", "date" }.Contains(sortFields.Fields?.FirstOrDefault() ?? string.Empty))
            {
                return new OrderModifier(ConversationSort.ShowAfterDate);
            }

            return new OrderModifier(sortFields);
        }

        public IEnumerable<MailItem> GetActionableItems(MailSelectionOptions options)
        {
            return GetActionableItems(options.FromContextMenu, options.CurrentFolderOnly, options.IncludeGroupSelection, options.MainItemsOnly, options.AdditionalCondition, options.Limit, options.UseConversationDetailOrder).ToList();
        }

        #nullable disable
        /// <summary>
        /// Yields mail items for an action, lazily, in one of three modes: group selection, main
        /// items only, or full conversations. A limit of -1 or any other negative value means no
        /// limit. The enumeration stops early once the limit reaches zero.
        /// </summary>
        public IEnumerable<MailItem> GetActionableItems(bool fromContextMenu, bool filterToThisFolder, bool groupSelect, bool mainItemsOnly = false, QueryCondition additionalCondition = null, int limit = -1, bool useConversationsDetailOrder = false)
        {
#if OLDER_LIST_ENGINE // the older list engine (grid row groups, in-memory QueryCondition.Match); SelectedMailWithConversations (.9) selects on the current grid and storage
            
            // From the context menu, an unselected focused row is acted on alone. Otherwise the
            // whole selection is used.
            var selectedItems = IsFocusedItemSelected || !fromContextMenu ? SelectedItems : new[] { CurrentItem };
            // In group mode, every conversation in the group of each selected row is expanded.
            // Read-only conversations and rows without a conversation take only their selected
            // mail.
            if (groupSelect)
            {
                foreach (var i in selectedItems)
                {
                    if (i.Item1 != null
                        && DataGrid.RowProvider.Groups.TryGetValues(i.Item1, out var groups)
                        && !i.Item1.IsReadonly)
                    {
                        foreach (var g in groups)
                        {
                            // A row index below zero means the group has no visible row, so its
                            // stored pair is kept as it was.
                            var row = g.Key.Row;
                            //Groups are ordered in the same way rows itself are
                            var activeCoversationIndex = row < 0 ? - 1 : DataGrid.RowProvider.GetGroup((GroupDataGridRow)row).Values.TakeWhile(t => t.Item1 != null).Count();
                            if (activeCoversationIndex >= 0)
                            {
                                // This points the group entry at the conversation row reached by
                                // skipping the leading pairs that hold no conversation.
                                g.Value = (g.Key.Values[activeCoversationIndex].Item1, g.Key.Values[activeCoversationIndex].Item2);
                            }
                        }
                        
                        // This is a left outer join of the folder's conversations with the group
                        // entries. A conversation without a matching entry is kept with a null
                        // mail.
                        var conversations = from g in i.Item1.Parent.DataObject.Children.GroupJoin(
                                groups,
                                x => x.Id,
                                x => x.Row?.ConversationId,
                                (x, y) => new { ci = x, gr = y }
                            )
                                            from y in g.gr.DefaultIfEmpty()
                                            select y != null ? (y.Value.Item1 ?? g.ci, y.Value.Item2) : (g.ci, (MailItem)null);

                        // The order is put back to the folder's own sort, so that items come out
                        // in the order they are shown.
                        conversations = conversations.OrderBy(x => x.Item1, i.Item1.Parent.GetSortComparer());
                        
                        foreach (var c in conversations)
                        {
                            var (conv, mail) = c;
                            
                            // Iteration over one conversation stops once as many mails have been
                            // yielded as its hard total count. For a count of 3, the fourth
                            // matching mail is never reached.
                            var hardTotalCount = (int)conv.HardTotalCount;
                            // With mainItemsOnly, a conversation that has a specific mail selected
                            // is skipped entirely.
                            if (!mainItemsOnly || mail == null)
                            {
                                foreach (var m in conv.Folder.CreateFilteredFolder(new ConversationIdQuery(conv.ConversationId), false).MailItems.OrderBy(GetConversationMailOrder()))
                                {
                                    if (filterToThisFolder && m.Parent.Oid != i.Item1.Parent.Oid)
                                    {
                                        continue;
                                    }
                                    
                                    if (additionalCondition == null || additionalCondition.Match(m))
                                    {
                                        yield return m;
                                    
                                        hardTotalCount--;
                                        // The limit is decremented only while it is positive. When
                                        // it reaches 0 here, the outer check also stops the
                                        // remaining conversations.
                                        if (limit > 0 && --limit <= 0)
                                        {
                                            break;
                                        }
                                    
                                        if (hardTotalCount == 0)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }

                            if (limit == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (i.Item2 != null)
                        {
                            yield return i.Item2;
                            // A limit of -1 becomes -2 here and never reaches 0, so "no limit"
                            // holds.
                            if (--limit == 0)
                            {
                                yield break;
                            }
                        }
                    }
                }
            }
            else if (mainItemsOnly)
            {
                // Take with int.MaxValue stands for "no limit" when the limit is zero or negative.
                foreach (var i in selectedItems.Select((s) => s.Item2).Where((s) => s != null && (!filterToThisFolder || s.Parent.Oid == Folder?.Oid) && (additionalCondition == null || additionalCondition.Match(s))).Take(limit > 0 ? limit : int.MaxValue))
                {
                    yield return i;
                }
            }
            else
            {
                // A limit of exactly 0 yields nothing.
                if (limit == 0)
                {
                    yield break;
                }
                
                // Explicitly selected mails come first. The mails of whole selected conversations
                // follow them and share the same limit.
                foreach (var i in selectedItems.Where((s) => s.Item2 != null))
                {
                    if (filterToThisFolder && i.Item2.Parent.Oid != Folder.Oid)
                    {
                        continue;
                    }

                    if (additionalCondition == null || additionalCondition.Match(i.Item2))
                    {
                        yield return i.Item2;
                        if (--limit == 0)
                        {
                            yield break;
                        }
                    }
                }
            

                foreach (var i in selectedItems.Where((s) => s.Item1 != null).Select((i) => (i.Item1.Parent.DataObject, i.Item1.ConversationId)))
                {
                    if (filterToThisFolder && i.DataObject.Id != Folder.Oid)
                    {
                        continue;
                    }

                    // If the backend can evaluate the condition completely, it is applied in the
                    // mail view instead of being matched one mail at a time.
                    if (additionalCondition is { TotalTruthinessOnBackend: (true, _) })
                    {
                        var allItems = i.DataObject.CreateFilteredFolder(new ConversationIdQuery(i.ConversationId)).CreateMailView(additionalCondition, DiscardingUIDispatcher.Instance);
                        if (allItems == null)
                        {
                            yield break;
                        }

                        foreach (var m in allItems.OrderBy(GetConversationMailOrder()))
                        {
                            // The post-decrement checks before each yield, so a limit of 2 yields
                            // two mails. A negative limit never hits 0.
                            if (limit-- == 0)
                            {
                                yield break;
                            }

                            yield return m;
                        }
                    }
                    else
                    {
                        var conv = Items.FirstOrDefault((ci) => ci.Folder.Oid == i.DataObject.Id && ci.ConversationId.Equals(i.ConversationId));
                        // If a loaded conversation exists and detail order is asked for, all of
                        // its mails are listed in the sort order of the conversation view.
                        if (conv != null && useConversationsDetailOrder)
                        {
                            foreach (var m in (i.DataObject is IViewProvider vp ? vp.CreateFilteredFolder(new ConversationIdQuery(conv.ConversationId), false) : (IItemCollection<MailItem>)i.DataObject.Items.Query(new ConversationIdQuery(conv.ConversationId))).OrderBy(GetConversationMailOrder()))
                            {
                                // The limit is counted here even for mails the condition then
                                // rejects.
                                if (limit-- == 0)
                                {
                                    yield break;
                                }

                                // The condition is matched locally only when it reports truthiness
                                // to apply. Otherwise every mail passes.
                                if (additionalCondition is not { TruthinessToApply: (true, _) } || additionalCondition.Match(m))
                                {
                                    yield return m;
                                }
                            }
                        }
                        else
                        {
                            var allReceivedMessages = i.DataObject.CreateFilteredFolder(new ConversationIdQuery(i.ConversationId), true);
                            // A loaded conversation's received mails are preferred. Otherwise
                            // received mails are queried and sorted lazily.
                            foreach (var m in conv?.ReceivedMails ?? allReceivedMessages.MailItems.OrderBy(GetConversationMailOrder(), OrderByAlgorithm.LazyAlgorithm))
                            {
                                if (IncludeMailItem(conv, m, allReceivedMessages)
                                    && (additionalCondition == null || additionalCondition.Match(m)))
                                {
                                    yield return m;

                                    if (--limit == 0)
                                    {
                                        yield break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
#else
            return SelectedMailWithConversations(additionalCondition, useConversationsDetailOrder, fromContextMenu, filterToThisFolder, groupSelect, mainItemsOnly, limit);
#endif
        }

        #nullable enable
        
		/// <summary>
		/// Follows the FilterParent chain up to the outermost folder. It returns null when the
		/// provider is not a Folder.
		/// </summary>
		private static Folder? UnfilteredParent(IViewProvider viewProvider)
		{
            var folder = viewProvider as Folder;
            var ret = (Folder?)folder;
            while((folder = folder?.FilterParent) != null)
            {
                ret = folder;
            }

            return ret;
        }

        public IEnumerable<MailItem> GetActionableSubItems(bool fromContextMenu)
		{
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				foreach (MailItem i in SelectedItems.Where((i) => i.Item2 != null).Select((i) => i.Item2))
				{
					yield return i;
				}
			}
			else if (CurrentItem.Item2 != null)
			{
                yield return CurrentItem.Item2;
            }
        }

		/// <summary>
		/// Keeps only the newest received mail of each conversation.
		/// </summary>
		private IEnumerable<MailItem> GetActionableItemsLastOnly(bool fromContextMenu, bool mainItemsOnly = false, QueryCondition? additionalCondition = null)
		{
			return GetActionableItems(fromContextMenu, false, false, mainItemsOnly, additionalCondition).GroupBy((m) => m.DataObject.ConversationId).Select((g) => g.OrderByDescending((m) => m.ReceivedDate).First());
		}
        #endregion

        public ColumnDefaultConfigPair ColumnDefaultConfigPairOutgoing
        {
            get { return columnDefaultConfigPairOutgoing; }
        }

        /// <summary>
        /// Walks up the hierarchical folders. The first Outbox, Draft or Sent folder selects the
        /// outgoing columns. The first folder that has an explicit outgoingColumnConfig property
        /// ends the search either way.
        /// </summary>
        protected override ColumnDefaultConfigPair GetActiveColumnDefaultConfigPair(Folder folder)
        {
            for (Folder? f = folder; f != null && f.Type.HasFlag(FolderType.Mail); f = f.ParentFolder)
            {
                var specialType = f.SpecialType;
                if (specialType == SpecialFolderType.Outbox || specialType == SpecialFolderType.Draft || specialType == SpecialFolderType.Sent)
                {
                    return ColumnDefaultConfigPairOutgoing;
                }
                else
                {

                    if (((IDictionary<string, object>?)f.dataObject.Properties).
                        TryGetValue("outgoingColumnConfig", out var outgoingColumnEnabled
                    ))
                    {
                        if (outgoingColumnEnabled is true)
                        {
                            return ColumnDefaultConfigPairOutgoing;
                        }
                        // An explicit false on a closer folder overrides outgoing ancestors.
                        break;
                    }
                }
            }
            return base.GetActiveColumnDefaultConfigPair(folder);
        }

        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The popup is offset below the column header. The same offset is applied again after
			// scaling, so it follows the DPI.
			conversationPopup.Margin = new Padding(0, ScaleUtils.Scale(this, DataGrid.ColumnHeaderHeight), 0, 0);
		}
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            conversationPopup.Margin = new Padding(0, ScaleUtils.Scale(this, DataGrid.ColumnHeaderHeight), 0, 0);
        }

        #region Commands
        public void MarkAsRead(bool fromContextMenu)
		{
			MarkAsRead(GetActionableItems(fromContextMenu, false, true));
		}

		public void MarkAsRead(IEnumerable<MailItem> selectedMessages)
		{
			CommonOperations.MarkAsRead(selectedMessages.ToList());
        }

		public void MarkAsUnread(bool fromContextMenu)
		{
			MarkAsUnread(GetActionableItems(fromContextMenu, false, true));
		}

		public void MarkAsUnread(IEnumerable<MailItem> selectedMessages)
		{
			CommonOperations.MarkAsUnread(selectedMessages.ToList());
        }

		public void MarkAllAsRead()
		{
			// Acts on all mails of every listed conversation, not only the selection.
			RenriVel.Common.CommonOperations.MarkAsRead(new MarkAsReadParams(Items.SelectMany((c) => c.Folder.CreateFilteredFolder(new ConversationIdQuery(c.ConversationId)).MailItems.OrderBy(new OrderModifier(ConversationSort.ReceivedDate))).ToList())
			{
				WrapIntoLongOperation = false,
				SideEffectBefore = () => Cursor.Current = Cursors.WaitCursor,
				SideEffectAfter = () => Cursor.Current = Cursors.Arrow
			}, Program.LongOperationService);
        }

        public void FollowUp(bool fromContextMenu)
		{
			FollowUp(GetActionableItems(fromContextMenu, false, true).ToList(), GetActionableSubItems(fromContextMenu).ToList());
        }
        public void PinOrUnpin(bool fromContextMenu)
        {
            Pin(GetActionableItems(fromContextMenu, false, true).ToList(), GetActionableSubItems(fromContextMenu).ToList());
        }

		private void FollowUp(List<MailItem> selectedMessagesFromConversations, List<MailItem> selectedMessages)
		{
			var allMessages = selectedMessagesFromConversations.Concat(selectedMessages).ToList();
			// If any mail is already flagged, the whole set is toggled. Otherwise only the newest
			// mail of each conversation is flagged, plus the individually selected mails.
			var mails = allMessages.Any((m) => m.Flagged) ? allMessages :
							selectedMessagesFromConversations.GroupBy((m) => m.DataObject.ConversationId).Select((g) => g.OrderByDescending((m) => m.ReceivedDate).First()).Concat(selectedMessages).ToList();
			CommonOperations.Flag(mails, AllowFlagUndo, RunAnimation);
        }
        private void Pin(List<MailItem> selectedMessagesFromConversations, List<MailItem> selectedMessages)
        {
            var allMessages = selectedMessagesFromConversations.Concat(selectedMessages).ToList();
            // Uses the same rule as FollowUp, applied to the pinned state.
            var mails = allMessages.Any((m) => m.IsPinned) ? allMessages :
                            selectedMessagesFromConversations.GroupBy((m) => m.DataObject.ConversationId).Select((g) => g.OrderByDescending((m) => m.ReceivedDate).First()).Concat(selectedMessages).ToList();
            CommonOperations.Pin(mails, true, RunAnimation);
        }

        public void Repair()
		{
            // In the Sent folder, repair covers only mails from the current folder.
            bool repairScoped = Folder is Folder f && f.SpecialType == SpecialFolderType.Sent;
			var selectedMessages = GetActionableItems(false, repairScoped, true, false);
			_ = Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Resources.UI.Forms.RepairingMailOperationCaption,
							   Task.Run(async () =>
							   {
								   List<Task> repairTasks = new List<Task>();
								   // Only IMAP accounts are repaired. Mails belonging to other
								   // accounts are ignored.
								   foreach (var accountMessages in selectedMessages.GroupBy((m) => m.AccountId))
								   {
									   if (Program.AccountManager.GetAccountById(accountMessages.Key) is ImapAccount a)
									   {
										   repairTasks.Add(a.RepairAsync(accountMessages).Unwrap());
									   }
								   }

								   await Task.WhenAll(repairTasks).ConfigureAwait(false);
								   return true;
							   }));
		}

		public override void Delete(bool permanently, bool fromContextMenu, bool noConfirmation)
		{
			if (IsFocusedItemSelected || !fromContextMenu)
			{
				// Selecting rows of the selected group headers may need the user's consent.
				// Deletion is aborted if it is refused.
				if (DataGrid.SelectRowsOfSelectedGroupHeaders() && !UIUtils.AllowSelectionChangesBySelectedGroupHeaders(ParentForm))
				{
					return;
				}
			}
            // A null result means the user cancelled the scope prompt.
            var validActionableMessages = GetActionableConversationMessages(fromContextMenu, noConfirmation, ConversationAction.Delete);

            if (validActionableMessages == null)
            {
                return;
            }
			Delete(validActionableMessages, permanently, noConfirmation);
        }

        public void Delete(IEnumerable<ConversationItem> conversations, bool permanently, bool noConfirmation)
        {
           // Deletion goes through the generic base with the grid selection replaced, so the
           // conversations passed in are the ones deleted.
           DataGrid.SelectedItems = conversations.ToList();
          
            ((controlItemListGeneric<ConversationItem>)this).Delete(permanently, false, noConfirmation);
        }

        /// <summary>
        /// Resolves which mails an action covers. It returns null when the user cancels the scope
        /// prompt.
        /// </summary>
        private List<MailItem>? GetActionableConversationMessages(bool fromContextMenu, bool noConfirmation, ConversationAction action)
        {
            var folderScoped = Folder is Folder { SpecialType: SpecialFolderType.Sent };
            var options = Program.Settings.ConversationActionDefaultActionOptions;
            // Sent folders and the CurrentFolder default always limit the action to the current folder.
            var scoped = folderScoped || options == ConversationActionDefault.CurrentFolder;
            var validActionableMessages = GetActionableItems(fromContextMenu, scoped, false, true).ToList();
            var subActionableMessage = GetActionableSubItems(fromContextMenu).ToList();
            // The prompt appears only when no default scope is set, confirmation is allowed, and
            // the mails span more than one folder.
            if (!noConfirmation && validActionableMessages.Count > 0 && !folderScoped && options != ConversationActionDefault.CurrentFolder && options != ConversationActionDefault.All)
            {
                // Skip(1).Any() is true only when there are at least two distinct folders.
                if (validActionableMessages.Select((m) => m.Folder.Oid).Distinct().Skip(1).Any())
                {
                    bool fetchNewSets = false;
                    var topLevelFolder = UnfilteredParent(Folder);
                    if (topLevelFolder != null && topLevelFolder.IsPhysicalOrCategory && !TryGetConversationActionScope(validActionableMessages, action, out fetchNewSets))
                    {
                        return null;
                    }
                    if (fetchNewSets)
                    {
                        // When the user picks the current-folder scope, the mails are collected
                        // again, limited to this folder.
                        validActionableMessages = GetActionableItems(fromContextMenu, fetchNewSets, false, true).ToList();
                    }
                }
            }

            // Individually selected sub-items are appended, and duplicates are removed.
            return validActionableMessages.Distinct().Concat(subActionableMessage).Distinct().ToList();
        }
        #endregion
    }
}
