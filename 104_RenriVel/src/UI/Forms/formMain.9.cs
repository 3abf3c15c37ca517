/*
 * Nested folder-selection handlers of the main form, one per item kind (mail, events, tasks,
 * contacts, notes), react to events from a folder tree control: selecting, select, check and
 * reset. Each handler keeps one or more AggregatedFolderHelper instances in step with the tree's
 * selected and checked folders and saves the last selected folder path in settings, keyed by
 * display item type. It then hands those helpers to the items view control returned by
 * getMainViewControlByControlFolders. On each selection, StartSelect in FolderSelecting runs
 * before Select in FolderSelectInternal. The event and task handlers also build queries from
 * toolbar and menu toggles and copy them, combined with the form's filterQuery, into an optional
 * filter helper supplied through SetFilter. The mail handler decides when to check for missing
 * mail classifications.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Interop;
using RenriVel.Logging;

using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Query;
using RenriVel.UI.Attachments;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Mail;

using RenriVel.Utils.Text;
using RenriVel.Utils.Threading;
using Folder = RenriVel.Storage.Application.Folder;
using IAccount = RenriVel.Accounts.IAccount;
using Marshalling = RenriVel.Common.UI.Marshalling;
using RenriVel.Resources;
using RenriVel.Utils;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Filters;
using RenriVel.Widget;
using System.Text.Json;
using System.IO;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.Schedule.Recurrence;
using RenriVel.Security;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Mail;
using RenriVel.IM;
using MimeKit;
using RenriVel.Storage;
using RenriVel.QuickActions;
using RenriVel.Accounts.OnlineMeeting;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Main application form.
	/// </summary>
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
	    private partial class MailFolderSelectHandler : FolderSelectHandler
	    {
		    /// <summary>
		    /// Raised when a folder's mail classifications change; the work is posted to the form's
		    /// UI thread through SafeBeginInvoke. The check runs only while no filter folder is
		    /// active, and a sender that is not a Folder is passed on as null.
		    /// </summary>
		    private void Folder_MailClassificationChanged(object sender, EventArgs e)
		    {
				Marshalling.SafeBeginInvoke(formMain, () =>
				{
					if (formMain.activeFilterFolder == null)
					{
						CheckMissingMailClassifications(sender as Folder);
					}
				});
		    }

		    /// <summary>
		    /// After the base reset, the folder is kept only if its Type flags share a bit with
		    /// this handler's FolderType. In that case it becomes both the view provider and the
		    /// folder, and its path is saved. Before the GUI is initialized an unsupported folder
		    /// is left alone; after that, the view is cleared.
		    /// </summary>
		    protected override void FoldersResetInternal(ControlFoldersBase sender, EventArgs e)
		    {
				base.FoldersResetInternal(sender, e);
			    
				var selectedFolder = sender.SelectedFolder;

			    if (selectedFolder != null && (selectedFolder.Type & FolderType) != 0)
				{
					SetFolders(sender, selectedFolder, selectedFolder);

					Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Mail], selectedFolder.Path);
				}
			    else if (formMain.guiInitialized)
			    {
				    // do not set a folder which the view does not support, instead, clear it
				    SetFolders(sender, null, null);
			    }
		    }

		    /// <summary>
		    /// Subscriptions are cleared first, so folders watched for the previous view stop
		    /// triggering checks. The classification check runs only for the mail view with no
		    /// filter folder and with classifications enabled for currentFolder. Any other view, or
		    /// an active filter, clears the question bar. The mail view with classifications
		    /// disabled leaves the bar as it is.
		    /// </summary>
		    public override void AfterPanelActivated(DisplayItemView type)
		    {
			    ClearMailClassificationChangedSubscribedFolders();

			    if (type == DisplayItemView.Mail && formMain.activeFilterFolder == null)
			    {
				    // Resetting the displayed-at marker lets the information bar be shown again
				    // for this activation.
				    controlInformationBar3DisplayedAt = null;

					// check missing mail classifications
				    if (RenriVel.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(currentFolder))
				    {
					    mailClassificationEnabled = true;
						CheckMissingMailClassifications(null);
						return;
				    }
			    }
			    else
			    {
				    formMain.controlInformationBar3.SetQuestionBar(null);
			    }
		    }

		    /// <summary>
		    /// Same steps as AfterPanelActivated, but keyed on the filter: null means the filter
		    /// was removed, so classifications are checked again. A non-null helper hides the
		    /// question bar.
		    /// </summary>
		    public void SetFilter(AggregatedFolderHelper? filterFolderHelper)
		    {
			    ClearMailClassificationChangedSubscribedFolders();

				if (filterFolderHelper == null)
				{
					controlInformationBar3DisplayedAt = null;

					// check missing mail classifications
					if (RenriVel.UI.Mail.Classification.CommonOperations.AreMailClassificationsEnabled(currentFolder))
					{
						mailClassificationEnabled = true;
						CheckMissingMailClassifications(null);
						return;
					}
				}
				else
				{
					formMain.controlInformationBar3.SetQuestionBar(null);
				}
			}

		    /// <summary>
		    /// Marks the user online before the send-and-receive of all accounts, so that pass does
		    /// not run in offline state.
		    /// </summary>
		    public override void Synchronize()
		    {
			    Program.AccountManager.UserOnline = true;
			    Program.AccountManager.SendAndReceiveAll();
		    }

			/// <summary>
			/// Selecting an account root that has an account shows that account's All special
			/// folder instead. Every other folder goes to the base rule.
			/// </summary>
			public override Folder? OverrideFolder(Folder? folder)
			{
				if (folder is { SpecialType: SpecialFolderType.AccountRoot, Account: not null })
				{
					// return all mails special folder
					return folder.Account.GetSpecialFolder(SpecialFolderType.All, false);
				}

				return base.OverrideFolder(folder);
			}

		    /// <summary>
		    /// Recursively collects the mail folders whose conversations match query into
		    /// unclassifiedFolders and returns true if at least one matched. The folder list is
		    /// taken from textAndFolders, then from the global mail folders' own
		    /// QueryTextAndFolders, and otherwise is empty. A folder that carries its own
		    /// QueryTextAndFolders is searched recursively. Any other mail-type folder is tested
		    /// with HasAny. Folders of neither kind are skipped.
		    /// </summary>
		    internal static bool QueryInTextAndFolders(QueryTextAndFolders textAndFolders, QueryCondition query, HashSet<Folder> unclassifiedFolders)
		    {
				var any = false;

				foreach (var folder in textAndFolders.Folders
				                         ?? Program.AccountManager.GlobalFolders[ItemType.Mail].QueryTextAndFolders?.Folders
				                         ?? [])
				{
					if (folder.QueryTextAndFolders is not null)
					{
						// The result is OR-ed in rather than returned early, so every folder is
						// visited and the set ends up complete.
						any |= QueryInTextAndFolders(folder.QueryTextAndFolders, query, unclassifiedFolders);
					}
					else if (folder.Type.HasFlag(FolderType.Mail))
					{
						var hasAny = folder.ConversationItems.HasAny(query);
						any |= hasAny;
						if (hasAny)
						{
							unclassifiedFolders.Add(folder);
						}
					}
				}

				return any;
			}
	    }
        
	    /// <summary>
	    /// Event handler with two helpers over the same tree state. The selected helper feeds the
	    /// main calendar view, its sync and the date selector. The agenda helper is attached to the
	    /// view under the "agenda" key and carries its own agenda filter query.
	    /// </summary>
	    internal class EventFolderSelectHandler : FolderSelectHandler
        {
            /// <summary>
            /// Helper passed in through SetFilter, or null when no filter is active.
            /// RefreshFiltering writes the combined agenda and form filter query into it. The
            /// handler only holds a reference to it and does not dispose it.
            /// </summary>
            private AggregatedFolderHelper? filteredEventFolderHelper;
            private readonly AggregatedFolderHelper selectedEventFolderHelper = new AggregatedFolderHelper(Program.AccountManager);
            private readonly AggregatedFolderHelper agendaEventFolderHelper = new AggregatedFolderHelper(Program.AccountManager);

            public EventFolderSelectHandler(formMain formMain)
	            : base(formMain, FolderType.Event, DisplayItemType.Event)
            {
            }
	        
	        public AggregatedFolderHelper SelectedEventFolderHelper => selectedEventFolderHelper;
	        
	        public AggregatedFolderHelper AgendaEventFolderHelper => agendaEventFolderHelper;

	        /// <summary>
	        /// Disposes the two helpers this handler creates, before the base cleanup.
	        /// </summary>
	        public override void Dispose()
	        {
		        selectedEventFolderHelper.Dispose();
		        agendaEventFolderHelper.Dispose();
		        
		        base.Dispose();
	        }

	        /// <summary>
	        /// Starts a selection on both helpers; the matching Select calls happen in
	        /// FolderSelectInternal or SetFolders.
	        /// </summary>
	        public override void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelecting(sender, e);
		        selectedEventFolderHelper.StartSelect();
		        agendaEventFolderHelper.StartSelect();
	        }

	        /// <summary>
	        /// Also points both helpers at the single folder with an empty checked list, so the
	        /// helpers match whatever the base makes the view show.
	        /// </summary>
	        protected override void SetFolders(ControlFoldersBase sender, IViewProvider? provider, Folder? folder)
	        {
		        base.SetFolders(sender, provider, folder);
		        selectedEventFolderHelper.Select(folder, false, Enumerable.Empty<Folder>());
		        agendaEventFolderHelper.Select(folder, false, Enumerable.Empty<Folder>());
	        }
	        
            /// <summary>
            /// Detaches the agenda helper from the view before the helpers change, then selects the
            /// folder together with the tree's checked folders. It saves the path, sets the view,
            /// reattaches the agenda helper and refreshes.
            /// </summary>
            protected override void FolderSelectInternal(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
	            base.FolderSelectInternal(sender, e);
	            var itemsControl = formMain.getMainViewControlByControlFolders(sender);
                ((itemsControl as IItemsViewControl))?.SetFolder(null, "agenda");
                
                selectedEventFolderHelper.Select(e.Folder, e.Checked, sender.CheckedFolders);
                agendaEventFolderHelper.Select(e.Folder, e.Checked, sender.CheckedFolders);
                
                Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Event], e.Folder.Path);
                // Calls base.SetFolders directly. This override would reselect both helpers with
                // an empty checked list and drop the checked folders just applied.
                base.SetFolders(sender, selectedEventFolderHelper, sender.SelectedFolder);
                ((itemsControl as IItemsViewControl))?.SetFolder(agendaEventFolderHelper, "agenda");
                (itemsControl as IMainViewControl)?.RefreshData();

	            // When the tree sits in a calendar composite panel, its date selector reads from
	            // the selected helper.
	            if (sender.Parent is CalendarCompositePanel panel)
	            {
		            panel.DateSelector.Folder = selectedEventFolderHelper;
	            }
            }

            /// <summary>
            /// Only folders of event type change the helpers. Both updates are wrapped in
            /// BeginUpdate/EndUpdate on the view. The form filter is re-run whenever the event view
            /// is active and filtered, whatever Check returns.
            /// </summary>
            public override void FolderCheck(ControlFoldersBase sender, FolderChangeEventArgs e)
            {
	            base.FolderCheck(sender, e);
	            var itemsControl = formMain.getMainViewControlByControlFolders(sender);

	            if (e.Folder != null)
	            {
		            if ((e.Folder.Type & FolderType) != 0)
		            {
			            itemsControl?.BeginUpdate();
                        selectedEventFolderHelper.Check(e.Folder, e.Checked);
                        agendaEventFolderHelper.Check(e.Folder, e.Checked);

			            if (formMain.activatedItemType == DisplayItemType && formMain.IsFiltered)
			            {
				            formMain.RefreshFilter();
			            }
                        
			            itemsControl?.EndUpdate();
		            }
	            }

	            // Once the GUI is initialized and this view is active, the view is refreshed, then
	            // its columns are set. After that the agenda helper is reattached under "agenda"
	            // and the selected helper is set under the null key.
	            if (formMain.activatedItemType == DisplayItemType && formMain.guiInitialized)
	            {
					// note: refresh active view first, then change filters

		            formMain.RefreshActiveViewByFolder(sender.SelectedFolder);

		            (itemsControl as IItemsViewControl)?.SetFolderColumns(sender.SelectedFolder);
		            (itemsControl as IItemsViewControl)?.SetFolder(agendaEventFolderHelper, "agenda");
		            (itemsControl as IItemsViewControl)?.SetFolder(selectedEventFolderHelper, null);
	            }
            }

            /// <summary>
            /// Reselects both helpers from the tree state with the extra true flag. It saves the
            /// path, or an empty string when there is no selection or the folder has no path, and
            /// then refreshes the view.
            /// </summary>
            protected override void FoldersResetInternal(ControlFoldersBase sender, EventArgs e)
            {
				base.FoldersResetInternal(sender, e);

				selectedEventFolderHelper.Select(sender.SelectedFolder, false, sender.CheckedFolders, true);
                agendaEventFolderHelper.Select(sender.SelectedFolder, false, sender.CheckedFolders, true);
			    if (sender.SelectedFolder == null || (sender.SelectedFolder.Path == null))
			    {
					Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Event], string.Empty);
			    }
			    else
			    {
					Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Event], sender.SelectedFolder.Path);
				}
				formMain.getMainViewControlByControlFolders(sender)?.RefreshData();
			}

	        public override void Synchronize()
	        {
		        // Only the selected helper is synchronized, at ForegroundForced priority.
		        selectedEventFolderHelper.Synchronize(SynchronizationPriority.ForegroundForced);
	        }

	        /// <summary>
	        /// Stores the filter helper, or null to stop forwarding queries.
	        /// </summary>
	        public void SetFilter(AggregatedFolderHelper? filterFolderHelper)
	        {
		        filteredEventFolderHelper = filterFolderHelper;
	        }

	        /// <summary>
	        /// Builds the agenda query from the view toggles and applies it only when it differs
	        /// from the current one. The non-declined condition also becomes the selected helper's
	        /// own query, and that assignment happens even when the method later returns early.
	        /// </summary>
	        public void RefreshFiltering()
	        {
		        var conditions = new List<QueryCondition>();

		        if (!formMain.menuItem_View_ShowDeclined.Checked)
		        {
			        var query = new NonDeclinedQuery();
			        conditions.Add(query);
			        selectedEventFolderHelper.Query = query;
		        }
				else
		        {
			        selectedEventFolderHelper.Query = null;
				}

		        // Always added, so the agenda filter has at least one condition.
		        conditions.Add(new RecurringItemTypeQuery(default(RecurringItemType), RecurringItemType.Occurrence));
		        
		        if (formMain.stripButton_HidePast.Checked)
		        {
			        var now = DateTime.Now;
			        // Drops seconds and fractions, so for example 14:37:52.4 becomes 14:37:00.
			        // Calls within the same minute therefore build the same start time, and the
			        // range runs from there to DateTime.MaxValue.
			        var futureDate = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Local);
			        var query = new TimeRangeQuery(futureDate, DateTime.MaxValue);
			        conditions.Add(query);
		        }
		        
		        var agendaFilter = BooleanQuery.MatchAll(conditions.ToArray());

		        // An unchanged filter returns early, so neither helper is requeried.
		        if (agendaFilter.Equals(agendaEventFolderHelper.Query))
		        {
			        return;
		        }
		        
		        agendaEventFolderHelper.Query = agendaFilter;

		        if (filteredEventFolderHelper != null)
		        {
			        // The filter helper gets the agenda conditions AND the form's filterQuery.
			        filteredEventFolderHelper.Query = BooleanQuery.MatchAll(agendaEventFolderHelper.Query, formMain.filterQuery);
		        }
	        }
        }
        
        /// <summary>
        /// Task handler with a single helper that feeds the view, sync and filtering.
        /// </summary>
        private class TaskFolderSelectHandler : FolderSelectHandler
        {
	        /// <summary>
	        /// Filter helper from SetFilter, or null; RefreshFiltering writes the combined query
	        /// into it.
	        /// </summary>
	        private AggregatedFolderHelper? filteredTaskFoldersHelper;
	        
	        private readonly AggregatedFolderHelper selectedTaskFoldersHelper = new AggregatedFolderHelper(Program.AccountManager);

			public TaskFolderSelectHandler(formMain formMain) : base(formMain, FolderType.Task, DisplayItemType.Task)
	        {
	        }
	        
	        public AggregatedFolderHelper SelectedTaskFolderHelper => selectedTaskFoldersHelper;
	        
	        public override void Dispose()
	        {
		        selectedTaskFoldersHelper.Dispose();
		        base.Dispose();
	        }

	        public override void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelecting(sender, e);
		        selectedTaskFoldersHelper.StartSelect();
	        }
	        
	        /// <summary>
	        /// Detaches the view's helper, selects the folder with the checked folders and saves
	        /// the path. Here SetFolders is the base implementation, since this class does not
	        /// override it.
	        /// </summary>
	        protected override void FolderSelectInternal(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelectInternal(sender, e);
		        (formMain.getMainViewControlByControlFolders(sender) as IItemsViewControl)?.SetFolder(null, null);
		        selectedTaskFoldersHelper.Select(e.Folder, e.Checked, sender.CheckedFolders);
		        Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Task], e.Folder.Path);
		        SetFolders(sender, selectedTaskFoldersHelper, sender.SelectedFolder);
	        }

	        public override void FolderCheck(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderCheck(sender, e);
		        
		        var itemsControl = formMain.getMainViewControlByControlFolders(sender);

		        if (e.Folder != null)
		        {
			        if ((e.Folder.Type & FolderType) != 0)
			        {
				        itemsControl?.BeginUpdate();

				        // Check always runs, and the form filter is re-run only when it returns
				        // true, the task view is active and a filter is applied.
				        if (selectedTaskFoldersHelper.Check(e.Folder, e.Checked) && formMain.activatedItemType == DisplayItemType && formMain.IsFiltered)
				        {
					        formMain.RefreshFilter();
				        }

				        itemsControl?.EndUpdate();
			        }
		        }

		        if (formMain.activatedItemType == DisplayItemType && formMain.guiInitialized)
		        {
					// note: refresh active view first, then change filters

			        var selectableControl = itemsControl as IItemsViewControl;
			        
			        formMain.RefreshActiveViewByFolder(sender.SelectedFolder);

			        // The new-item target is the selected folder only if it can create items;
			        // otherwise it is null.
			        selectableControl?.SetFolderNew(sender.SelectedFolder is { CanCreateItems: true } ? sender.SelectedFolder : null);
			        
			        (itemsControl as IItemsViewControl)?.SetFolderColumns(sender.SelectedFolder);
			        (itemsControl as IItemsViewControl)?.SetFolder(selectedTaskFoldersHelper, null);
		        }
	        }

	        protected override void FoldersResetInternal(ControlFoldersBase sender, EventArgs e)
	        {
		        base.FoldersResetInternal(sender, e);

                selectedTaskFoldersHelper.Select(sender.SelectedFolder, false, sender.CheckedFolders, true);
	        }
	        
	        public override void Synchronize()
	        {
		        selectedTaskFoldersHelper.Synchronize(SynchronizationPriority.Foreground);
	        }

	        public void SetFilter(AggregatedFolderHelper? filterFolderHelper)
	        {
		        filteredTaskFoldersHelper = filterFolderHelper;
	        }

	        /// <summary>
	        /// When the mark-as-completed button is checked, the query is NOT (percent complete =
	        /// 100); otherwise it is null. object.Equals treats two nulls as equal, so toggling
	        /// with no change returns early.
	        /// </summary>
	        public void RefreshFiltering()
	        {
		        QueryCondition? filter = null;
		        if (formMain.stripButton_MarkAsCompleted.Checked)
		        {
			        filter = new NotQuery(new RenriVel.Storage.Task.Query.PercentCompleteQuery(100));
		        }
		        
		        if (object.Equals(filter, selectedTaskFoldersHelper.Query))
		        {
			        return;
		        }
		        
		        selectedTaskFoldersHelper.Query = filter;

		        if (filteredTaskFoldersHelper != null)
		        {
			        // The filter helper receives the task filter combined with the form's
			        // filterQuery.
			        filteredTaskFoldersHelper.Query = BooleanQuery.MatchAll(filter, formMain.filterQuery);
		        }
	        }
        }
        
        /// <summary>
        /// Contact handler with the same select, check and reset flow as the task handler, without
        /// filter forwarding. It synchronizes at ForegroundForced priority.
        /// </summary>
        private class ContactFolderSelectHandler : FolderSelectHandler
        {
	        private readonly AggregatedFolderHelper selectedContactFolderHelper = new AggregatedFolderHelper(Program.AccountManager);

			public ContactFolderSelectHandler(formMain formMain) : base(formMain, FolderType.Contact, DisplayItemType.Contact)
	        {
	        }
	        
	        public override void Dispose()
	        {
		        selectedContactFolderHelper.Dispose();
		        base.Dispose();
	        }

	        public override void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelecting(sender, e);
		        selectedContactFolderHelper.StartSelect();
	        }
	        
	        protected override void FolderSelectInternal(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelectInternal(sender, e);
		        (formMain.getMainViewControlByControlFolders(sender) as IItemsViewControl)?.SetFolder(null, null);
		        selectedContactFolderHelper.Select(e.Folder, e.Checked, sender.CheckedFolders);
		        Program.Settings.SetDynamicKeyStringValue(lastSelectedFolderSettingsKeys[DisplayItemType.Contact], e.Folder.Path);
		        SetFolders(sender, selectedContactFolderHelper, sender.SelectedFolder);
	        }

	        public override void FolderCheck(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderCheck(sender, e);

		        var itemsControl = formMain.getMainViewControlByControlFolders(sender);

		        if (e.Folder != null)
		        {
			        if ((e.Folder.Type & FolderType) != 0)
			        {
				        itemsControl?.BeginUpdate();

				        // As with tasks, the form filter is re-run only when Check returns true
				        // for an active, filtered contact view.
				        if (selectedContactFolderHelper.Check(e.Folder, e.Checked) && formMain.activatedItemType == DisplayItemType && formMain.IsFiltered)
				        {
					        formMain.RefreshFilter();
				        }

				        itemsControl?.EndUpdate();
			        }
		        }

		        if (formMain.activatedItemType == DisplayItemType && formMain.guiInitialized)
		        {
					// note: refresh active view first, then change filters
					
			        var selectableControl = itemsControl as IItemsViewControl;
			        
			        formMain.RefreshActiveViewByFolder(sender.SelectedFolder);

			        // Only a folder that can create items becomes the target for new contacts.
			        selectableControl?.SetFolderNew(sender.SelectedFolder is { CanCreateItems: true } ? sender.SelectedFolder : null);
			        
			        (itemsControl as IItemsViewControl)?.SetFolderColumns(sender.SelectedFolder);
			        (itemsControl as IItemsViewControl)?.SetFolder(selectedContactFolderHelper, null);
		        }
	        }

	        protected override void FoldersResetInternal(ControlFoldersBase sender, EventArgs e)
	        {
		        base.FoldersResetInternal(sender, e);

                selectedContactFolderHelper.Select(sender.SelectedFolder, false, sender.CheckedFolders, true);
	        }
	        
	        public override void Synchronize()
	        {
		        selectedContactFolderHelper.Synchronize(SynchronizationPriority.ForegroundForced);
	        }
        }

        private partial class NoteFolderSelectHandler : FolderSelectHandler
        {
	        /// <summary>
	        /// Single helper for note folders; it starts a selection in FolderSelecting and is
	        /// disposed with the handler.
	        /// </summary>
	        private readonly AggregatedFolderHelper selectedNoteFolderHelper = new AggregatedFolderHelper(Program.AccountManager);

	        public NoteFolderSelectHandler(formMain formMain) : base(formMain, FolderType.Note, DisplayItemType.Note)
	        {
	        }
	        
	        public override void Dispose()
	        {
		        selectedNoteFolderHelper.Dispose();
		        base.Dispose();
	        }

	        public override void FolderSelecting(ControlFoldersBase sender, FolderChangeEventArgs e)
	        {
		        base.FolderSelecting(sender, e);
		        selectedNoteFolderHelper.StartSelect();
	        }
        }
    }
}
