/*
 * Shows a mail folder's message list, with optional classification tabs, a search header and a
 * limited-sync "load more" state. SetFolderInfo is the main entry point. It decides whether the
 * data source must be rebuilt, wraps a plain folder info in a classified one when tabs apply and
 * calls itself again, then moves folder and account event subscriptions, refreshes title, swipe
 * actions and toolbar buttons, and finally calls SetDataSourceFromFolder. Tab taps and the tab
 * settings page lead back into SetFolderInfo. Per-account offline-warning flags are kept in one
 * dictionary that drives ShowWarning.
 */
using CommunityToolkit.Maui;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Mobile.UI.Mail.Classification;
using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.UI.Pages.ListDetail;
using RenriVel.Mobile.UI.Settings;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.Utils;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Filter;
using RenriVel.Utils.Threading;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ToolbarItem = Microsoft.Maui.Controls.ToolbarItem;

namespace RenriVel.Mobile.UI.Pages
{
	public partial class MailsPage : ListDetailPageWithCarousel<MailDetailView>, IFolderView
	{
		/// <summary>
		/// Length of the search suggestion fade in milliseconds, as passed to OpacityTo.
		/// </summary>
		const uint SEARCH_ANIMATION_DURATION = 250;
		/// <summary>
		/// Folder whose LimitedSyncReadyChanged event is currently subscribed. SetFolderInfo
		/// unsubscribes it and sets it to null before it may pick a new one.
		/// </summary>
		RenriVel.Storage.Application.Folder limitedSyncFolder;
		UIFolderInfo oldFilteredFolderInfo;
		UIFolderInfo oldSearchFolderInfo;
		Grid composeButton;
		Label composeLabel;
		ComposeButtonBorder composeContainer;
		View avatarButton;
		Image avatarImage;
		Image errorImage;
		SearchView searchView;
		AbsoluteLayout messageListAbsoluteLayout;
		ScrollView classificationTabsScroll;
		Rectangle classificationTabsLine;
		StackLayout classificationTabsLayout;
		ClassificationTabView[] classificationButtons;
		IAccountConfiguration accountConfiguration;
		IAccountConfiguration bindingAccountConfiguration;
		/// <summary>
		/// Keys are the accounts whose OnlineChanged event is subscribed. Each value says whether
		/// that account is currently in the offline-warning state. SetFolderInfo clears and refills
		/// it whenever it rebuilds the data source.
		/// </summary>
		ConcurrentDictionary<IAccount, bool> attachedOnlineChangedAccounts;
		ToolbarItemWithCheck filterButton;
		ToolbarItemWithCheck cancelFilterButton;
		ToolbarItemWithCheck emptyTrashButton;
		ToolbarItemWithCheck emptyJunkButton;
		ToolbarItem searchButton;
		ToolbarItem cancelSearchButton;
		DebounceToolbarItem advancedSearchButton;
		DebounceToolbarItem searchOptionsButton;
		ToolbarItem selectAllButton;
		DebounceToolbarItem editNoteToolbarItem;
		Grid titleSearchView;
		Grid titleFolderView;
		Grid searchButtonsSubtitle;
		View multiselectToolbar;
		PlatformToolbar upperToolbar;

		#region fields

		/// <summary>
		/// When true, SetFolderInfo takes its tab list from a default
		/// MailClassificationConfiguration instead of the folder's own settings.
		/// </summary>
		bool searchActive;

		public bool UseConversations { get; set; } = true;
		public object SwipedItem
		{
			get => GetValue(SwipedItemProperty);
			set => SetValue(SwipedItemProperty, value);
		}

		ICollection<string> senderHighlightWords;
		ICollection<string> subjectHighlightWords;
		ICollection<string> previewHighlightWords;

		bool limitedSyncInProgress;
		MailAddress myAddress;

		View operationProgress;
		Task currentFolderLoadingTask;
		/// <summary>
		/// One-shot flag, used up in the ShowSearchSuggestions setter, which forces a collection
		/// view relayout the next time that property is set.
		/// </summary>
		bool relayoutCollectionViewAfterSearchHidden;
		ContactCache currentContacts;

		bool showAvatars;
		int messagePreviewLines;
		bool showNameFromContact;
		ShowTagsOptionsCompact inlinedTagsInCompactOptions;
		IViewProvider viewProvider;
		CancellationTokenSource ctsSetDataSource;
		TaskCompletionSource pageVisibleTCS;

		/// <summary>
		/// Cancelled on every data source rebuild and replaced only when a new limited-sync check
		/// is started.
		/// </summary>
		CancellationTokenSource loadMoreCTS;

		float avatarSize;
		int avatarButtonSize;
		int iOsTitleViewSystemLeftMargin;

		const int AVATAR_SIZE_LANDSCAPE = 23;

		const int SEARCH_BUTTONS_HEIGHTREQUEST = 55;
		#endregion

		#region Title region

		Grid titleView;
		LabelEx titleLabel;
		LabelEx subtitleLabel;
		SearchBarEx searchBar;

		bool resetTitleAreaNeeded;
		Microsoft.Maui.Controls.ColumnDefinition firstInnerTitleColumn;
		Microsoft.Maui.Controls.ColumnDefinition firstTitleColumn;
		Microsoft.Maui.Controls.ColumnDefinition secondColumn;
		Microsoft.Maui.Controls.ColumnDefinition firstSearchColumn;
		private double width;
		private double height;
		#endregion

		#region inbox padding

		int MessageListLeftPadding;
		int MessageListIconColumnWidth;
		int MessageListAvatarRightMargin;
		Microsoft.Maui.Controls.ColumnDefinition composeButtonImageColumn;
		#endregion

		const int multiselectToolbarHeight = 45;

		public const string ACTIONBAR_MULTISELECT_SETTINGS_KEY = "mobile_multiselect_actionbar";

		AppThemeColor transparentAppThemeColor;

		bool composeButtonCollapsed;

		private bool showFullDate;

		public bool ShowSearchSuggestions
		{
			get => (bool)GetValue(ShowSearchSuggestionsProperty);
			set
			{
				// Nerodime si bindingem zbytecne view, ktere stejne v 99% pripadu nepouzijeme
				if (titleSearchView == null)
					CreateTitleSearchView();
				if (value && searchView == null)
					CreateSearchView();

				var vs = searchView;
				var vmla = messageListAbsoluteLayout;
				var vdcv = detailContentView;
				// If the search view was never created, the message list and detail visibility are
				// left as they are.
				if (vs != null)
				{
					// The view is made visible before the fade-in so it can be seen, and hidden
					// only after the fade-out finishes.
					if (value)
						vs.IsVisible = true;

					// The continuation may run off the UI thread, so hiding is sent back to the
					// main thread.
					vs.OpacityTo(value ? 1 : 0, SEARCH_ANIMATION_DURATION)
						.ContinueWith(_ =>
						{
							if (value == false)
							{
								MainThread.BeginInvokeOnMainThread(() =>
								{
									vs.IsVisible = false;
								});
							}
						});

					// The message list and detail are switched at once, while only the search view
					// fades.
					vmla.IsVisible = !value;
					vdcv.IsVisible = !value;
				}

				SetValue(ShowSearchSuggestionsProperty, value);

				if (relayoutCollectionViewAfterSearchHidden)
				{
					collectionView.ForceRelayout();
					relayoutCollectionViewAfterSearchHidden = false;
				}
			}
		}

		public bool ShowSearchHeader
		{
			get => (bool)GetValue(ShowSearchHeaderProperty);
			set
			{
				// The value is stored first because the refresh methods below read
				// ShowSearchHeader.
				SetValue(ShowSearchHeaderProperty, value);

				RefreshHorizontalHeaderLine();
				RefreshToolbarButtonsVisibility(true);
				if (value)
				{
					SetSearchToolbarItems();
				}
				else
				{
					SetNormalToolbarItems();
				}

				SetSynchronizationUI();
			}
		}

		/// <summary>
		/// Detail toolbar items are suppressed while search results are shown.
		/// </summary>
		protected override bool ShouldShowDetailToolbarItems => !ShowSearchHeader;

		public bool ShowWarning
		{
			get
			{
				// Foreground binding probiha z ruznych vlaken.
				lock (ShowWarningProperty)
					return (bool)GetValue(ShowWarningProperty);
			}
			set
			{
				// Foreground binding probiha z ruznych vlaken.
				lock (ShowWarningProperty)
					SetValue(ShowWarningProperty, value);
			}
		}

		public bool IsFiltered
		{
			get => (bool)GetValue(IsFilteredProperty);
			set => SetValue(IsFilteredProperty, value);
		}

		public bool ShowAvatars
		{
			get => showAvatars;
			set
			{
				// Change notifications are raised only when the value actually changes. The same
				// pattern is used by the next three properties.
				if (showAvatars != value)
				{
					showAvatars = value;
					OnPropertyChanged(nameof(ShowAvatars));
				}
			}
		}

		public int MessagePreviewLines
		{
			get => messagePreviewLines;
			set
			{
				if (messagePreviewLines != value)
				{
					messagePreviewLines = value;
					OnPropertyChanged(nameof(MessagePreviewLines));
				}
			}
		}

		public bool ShowNameFromContact
		{
			get => showNameFromContact;
			set
			{
				if (showNameFromContact != value)
				{
					showNameFromContact = value;
					OnPropertyChanged(nameof(ShowNameFromContact));
				}
			}
		}

		public ShowTagsOptionsCompact InlinedTagsInCompactOptions
		{
			get => inlinedTagsInCompactOptions;
			set
			{
				if (inlinedTagsInCompactOptions != value)
				{
					inlinedTagsInCompactOptions = value;
					OnPropertyChanged(nameof(InlinedTagsInCompactOptions));
				}
			}
		}

		public string Subtitle
		{
			get => (string)GetValue(SubtitleProperty);
			set => SetValue(SubtitleProperty, value);
		}

		/// <summary>
		/// Read-only here; it is changed only through SetFolderInfo.
		/// </summary>
		public UIFolderInfo FolderInfo => GetValue(FolderProperty) as UIFolderInfo;

		public Folder Folder => FolderInfo?.Folder;

		public bool IsOutgoingFolder { get; private set; }
		
		public void SetFolderInfo(UIFolderInfo value, bool synchronous = false, bool cancelFilter = false, bool showAnimation = false)
		{
			// A rebuild is needed when the folder changes or the view provider reference changes.
			// For example, if both infos use the same folder and the same provider (or neither is
			// filtered), this is false.
			bool needPerformSetDataSource = FolderInfo?.Folder != value?.Folder || !ReferenceEquals((FolderInfo as UIFilteredFolderInfo)?.ViewProvider, (value as UIFilteredFolderInfo)?.ViewProvider);
			// A plain, non-classified info for the same folder still forces a rebuild when that
			// folder has visible tabs, outside search, so it gets wrapped in a classified info.
			if (!needPerformSetDataSource && FolderInfo is not null and not UIClassifiedFilteredFolderInfo && !searchActive && CommonOperations.GetVisibleTabs(FolderInfo.Folder) is { VisibleTabs.Count: > 0 })
			{
				needPerformSetDataSource = true;
			}

			if (needPerformSetDataSource)
			{
				// Only non-classified infos are wrapped. A classified info skips this block, which
				// stops the recursive call below from looping.
				if (value is not null and not UIClassifiedFilteredFolderInfo)
				{
					string newTab = null;
					ImmutableHashSet<string> visibleTabs;
					if (searchActive)
					{
						visibleTabs = new MailClassificationConfiguration().VisibleTabs;
					}
					else
					{
						visibleTabs = CommonOperations.GetVisibleTabs(value.Folder).VisibleTabs;
					}

					if (visibleTabs is { Count: > 0 })
					{
						// When staying in the same folder with the tab strip visible, the checked
						// tab is kept if it is still visible.
						if (ReferenceEquals(FolderInfo?.Folder, value.Folder) && classificationTabsScroll.IsVisible == true)
						{
							newTab = classificationButtons.FirstOrDefault(b => visibleTabs.Contains(b.ClassificationTab) && b.IsChecked)?.ClassificationTab;
						}

						if (newTab == null)
						{
							// Fallback order: the configured default tab, then "primary", then the
							// visible tab with the lowest GetTabOrder. For example, with visible
							// tabs {"social", "all"} and no default set, "primary" is missing, so
							// the lower-ordered of the two is picked.
							newTab = App.Settings.DefaultMailClassificationTab ?? "primary";
							if (!visibleTabs.Contains(newTab))
							{
								newTab = visibleTabs.OrderBy(t => CommonOperations.GetTabOrder(t)).First();
							}
						}
					}

					if (newTab != null && CommonOperations.TabsEnabled)
					{
						var query = CommonOperations.GetQueryForFilteredFolderType(newTab, value.Folder);
						// The "all" tab has no query and uses the unfiltered provider. Any other
						// tab with a null query is not wrapped, and the plain info is used as is.
						if (query != null || newTab == "all")
						{
							// The filter is built on the filtered info's provider when that
							// provider is filterable, otherwise on the folder itself.
							var viewProvider = (value as UIFilteredFolderInfo)?.ViewProvider as IFilterableViewProvider ?? value.Folder;
							IViewProvider filteredViewProvider = viewProvider;
							if (query != null)
							{
								filteredViewProvider = viewProvider.CreateFilteredViewProvider(query);
							}
							
							var classifiedInfo = new UIClassifiedFilteredFolderInfo(value, filteredViewProvider, newTab);
							// Recurses with the classified info, which then passes the check above
							// and does the actual work.
							SetFolderInfo(classifiedInfo, synchronous, cancelFilter, showAnimation);
							return;
						}
					}
				}

				LoadMoreMode = LoadMoreType.InProgress;

				// Subscriptions and MailItems activation move only when the folder object changes,
				// so switching tabs within one folder keeps them.
				if (!ReferenceEquals(FolderInfo?.Folder, value?.Folder))
				{
					if (FolderInfo?.Folder is {} folder)
					{
						// Only folders whose QueryTextAndFolders is null have their MailItems
						// activated or deactivated.
						if (folder.QueryTextAndFolders == null)
						{
							folder.MailItems.Deactivate();
						}
						folder.PropertyChanged -= Folder_PropertyChanged;
						folder.ViewVersionIdChanged -= Folder_ViewVersionIdChanged;
					}

					if (value?.Folder is {} folder2)
					{
						if (folder2.QueryTextAndFolders == null)
						{
							folder2.MailItems.Activate();
						}
						folder2.PropertyChanged += Folder_PropertyChanged;
						folder2.ViewVersionIdChanged += Folder_ViewVersionIdChanged;
					}
				}

				// The folder property and the title and subtitle changes are grouped between
				// BatchBegin and BatchCommit.
				BatchBegin();
				SetValue(FolderProperty, value);

				// Sent, Drafts and Outbox count as outgoing folders.
				IsOutgoingFolder = FolderInfo?.FolderType is SpecialFolderType.Sent or SpecialFolderType.Drafts or SpecialFolderType.Outbox;

				MailAccount bindingAccount;
				if (Folder is not null && (bindingAccount = Folder.Account.GetBindingAccount<MailAccount>()).IsSet())
				{
					myAddress = bindingAccount?.MailAddresses.FirstOrDefault();
				}
				else
				{
					myAddress = null;
				}

				// Recent flags are removed from the filtered info's underlying Folder when there
				// is one, otherwise from Folder. This runs on the thread pool and is not awaited.
				var _folder = (value is UIFilteredFolderInfo ? (value as UIFilteredFolderInfo).ViewProvider as Folder : null) ?? Folder;
				if (_folder is not null)
				{
					_ = Task.Run(_folder.RemoveRecentFlags);
				}

				UpdateLeftSwipeAction();
				UpdateRightSwipeAction();
				UpdateAvatar();

				var folderImage = value?.FolderImage;
				IconImageSource = folderImage;

				MultiSelectMode = false;
				Title = ShowSearchHeader ? RenriVel.Mobile.Resources.UI.Pages.SearchResult : value?.FolderDisplayName;
				// Folders of a DummyAccount get the global-folder subtitle instead of an account
				// name.
				if (value?.Folder?.Account is DummyAccount)
				{
					Subtitle = RenriVel.Mobile.Resources.UI.Pages.GlobalFolder;
				}
				else
				{
					if (value?.Folder?.Account.Configuration is { } config)
					{
						Subtitle = config.GetLocalizedAccountName();
					}
					else
					{
						Subtitle = string.Empty;
					}
				}

				BatchCommit();

				if (cancelFilter)
				{
					IsFiltered = false;
				}

				currentContacts.Clear();

				// The previous limited-sync folder is detached before a new one may be set up.
				if (limitedSyncFolder is not null)
				{
					limitedSyncInProgress = false;
					limitedSyncFolder.LimitedSyncReadyChanged -= LimitedSyncFolder_SynchronizationInProgressChanged;
					limitedSyncFolder = null;
				}
				loadMoreCTS.CancelSafely();
				// Limited sync is tracked only outside search, when SetupLimitedSyncFolder
				// succeeds and the account has limited-time sync enabled. value is passed by ref,
				// so that call may replace it.
				if (!ShowSearchHeader && SetupLimitedSyncFolder(out var lss, out var ldf, ref value) && lss.Account is ILimitedSyncAccount lssAccount && lssAccount.LimitedTimeSyncEnabled)
				{
					limitedSyncFolder = lss;
					lss.LimitedSyncReadyChanged += LimitedSyncFolder_SynchronizationInProgressChanged;
					// The check starts only when the folder is ready and has a target date, since
					// DateTime.MinValue means none is set.
					if (ldf is not null && lss.LimitedSyncReady && lss.LimitedSyncTargetDateUtc != DateTime.MinValue)
					{
						loadMoreCTS = new();
						LimitedSyncTestGmailLabelFolder(lss, ldf, lssAccount, loadMoreCTS.Token);
					}
				}

				if (bindingAccountConfiguration is not null)
				{
					bindingAccountConfiguration.PropertyChanged -= BindingAccountConfiguration_PropertyChanged;
					bindingAccountConfiguration = null;
				}

				// All old online watchers are removed. Then every account under a binding root is
				// subscribed again, with fromFolderSet true so the first state update shows no
				// toast.
				foreach (var acc in attachedOnlineChangedAccounts.Keys)
				{
					acc.OnlineChanged -= Acc_OnlineChanged;
				}
				attachedOnlineChangedAccounts.Clear();

				if (value?.Folder?.Account?.IsSet() == true)
				{
					var root = value.Folder.Account.GetRootAccount();
					bindingAccountConfiguration = root.Configuration;
					if (root is IBindingAccount ba)
					{
						foreach (var acc in ba.Accounts)
						{
							acc.OnlineChanged += Acc_OnlineChanged;
							attachedOnlineChangedAccounts[acc] = false;
							UpdateAccountOnlineState(acc, true);
						}
					}
					if (value.Folder.Account.IsSet())
					{
						accountConfiguration = value.Folder.Account.Configuration;
					}
					if (bindingAccountConfiguration is not null)
					{
						bindingAccountConfiguration.PropertyChanged += BindingAccountConfiguration_PropertyChanged;
					}
				}

				emptyTrashButton.IsVisible = value?.FolderType == SpecialFolderType.Trash;
				emptyJunkButton.IsVisible = value?.FolderType == SpecialFolderType.Junk;

				// In synchronous mode the caller blocks until the data source is set. Otherwise
				// the task is left to run on its own.
				if (synchronous)
				{
					SetDataSourceFromFolder(showAnimation).GetAwaiter().GetResult();
				}
				else
				{
					SetDataSourceFromFolder(showAnimation);
				}
			}
			else
			{
				// No rebuild is needed, so only the progress indicator is hidden.
				operationProgress.IsVisible = false;
			}
		}

		/// <summary>
		/// Tapping the already checked tab only removes recent flags. Tapping another tab checks it
		/// alone, scrolls it into view without awaiting, and sets a new classified info. Because
		/// the folder is the same, SetFolderInfo keeps the existing folder subscriptions.
		/// </summary>
		Task ClassificationTabClicked(ClassificationTabView tappedButton)
		{
			if (FolderInfo is not UIClassifiedFilteredFolderInfo folderInfo)
			{
				return Task.CompletedTask;
			}

			if (tappedButton.IsChecked)
			{
				var vp = folderInfo.ViewProvider;
				if (vp is Folder folder)
				{
					return Task.Run(folder.RemoveRecentFlags);
				}
				return Task.CompletedTask;
			}

			foreach (var button in classificationButtons)
			{
				if (button != tappedButton)
				{
					button.IsChecked = false;
				}
			}

			tappedButton.IsChecked = true;
			classificationTabsScroll.ScrollToAsync(tappedButton, ScrollToPosition.MakeVisible, false);

			var query = CommonOperations.GetQueryForFilteredFolderType(tappedButton.ClassificationTab, folderInfo.Folder);
			if (query != null)
			{
				// The query is applied to the base info's provider, not the current tab's
				// provider, so one tab's filter is not stacked on another's.
				var viewProvider = (folderInfo.BaseInfo as UIFilteredFolderInfo)?.ViewProvider as IFilterableViewProvider ?? folderInfo.Folder;
				var filteredViewProvider = viewProvider.CreateFilteredViewProvider(query);
				var classifiedInfo = new UIClassifiedFilteredFolderInfo(folderInfo.BaseInfo, filteredViewProvider, tappedButton.ClassificationTab);
				SetFolderInfo(classifiedInfo);
			}
			else
			{
				// A tab with no query, such as "all", shows the base provider unfiltered.
				var originalViewProvider = (folderInfo.BaseInfo as UIFilteredFolderInfo)?.ViewProvider ?? folderInfo.Folder;
				var classifiedInfo = new UIClassifiedFilteredFolderInfo(folderInfo.BaseInfo, originalViewProvider, tappedButton.ClassificationTab);
				SetFolderInfo(classifiedInfo);
			}

			return Task.CompletedTask;
		}

		async Task ClassificationTabLongClicked()
		{
			if (FolderInfo is not UIClassifiedFilteredFolderInfo info)
			{
				return;
			}

			var view = new SettingsSubPage(true)
			{
				Title = RenriVel.Mobile.Resources.Classification_base.ClassificationTabs,
			};
			bool updateToolbbar = false;
			// Any settings view that reports a change sets the flag. Reapplying the non-classified
			// BaseInfo afterwards makes SetFolderInfo choose the tabs again.
			foreach (var tabView in CommonOperations.GetConfigUIViews(view.Navigation, info.Folder, () => { updateToolbbar = true; return Task.CompletedTask; }))
			{
				view.Children.Add(tabView);
			}

			await Navigation.PushAndAwaitReturnAsync(view, true, fastHide: true, useShellNavigation: true);
			if (updateToolbbar)
			{
				SetFolderInfo(info.BaseInfo);
			}
		}

		void Folder_ViewVersionIdChanged(object sender, EventArgs e)
		{
			// Every view version change rebuilds the data source without animation.
			SetDataSourceFromFolder(false);
		}

		void Folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change to the "name" property refreshes the title, and that runs on the main
			// thread.
			if (e.PropertyName == "name")
				MainThread.BeginInvokeOnMainThread(UpdateTitleAreaNameAsync);
		}

		void Acc_OnlineChanged(object sender, OnlineStatusEventArgs e)
		{
			if (sender is IAccount ac)
			{
				UpdateAccountOnlineState(ac, false);
			}
		}

		void UpdateAccountOnlineState(IAccount acc, bool fromFolderSet)
		{
			// Nothing is updated while the account manager as a whole is offline.
			if (App.AccountManager.IsOnline == false)
				return;

			bool online = acc.GetOnlineState(out var reason);
			// Only ServerReportedProblem or HealthCheckFailed count as warnings. Other offline
			// reasons leave the flag false.
			bool offlineWarning = !online && (reason == OfflineReason.ServerReportedProblem || reason == OfflineReason.HealthCheckFailed);
			attachedOnlineChangedAccounts[acc] = offlineWarning;
			bool offline = false;
			foreach (var kvp in attachedOnlineChangedAccounts)
			{
				// At most one toast per call: only the first flagged entry reached while offline
				// is still false can raise it. It also needs the changed account to be offline and
				// the call not to come from SetFolderInfo.
				if (fromFolderSet == false && kvp.Value && offline == false)
				{
					if (!online)
					{
						MainThread.BeginInvokeOnMainThread(() =>
						{
							try
							{
								if (App.InBackground == false)
								{
									Acr.UserDialogs.UserDialogs.Instance.Toast(
										string.Format(RenriVel.Mobile.Resources.UI.UI_base.AccountWentOffline,
											kvp.Key.Configuration.AccountName));
								}
							}
							catch
							{
							}
						});
					}
				}
				offline |= kvp.Value;
			}
			// The warning shows if any watched account is flagged.
			ShowWarning = offline;
		}

		void UpdateLimitedSyncMode()
		{
			if (!ShowSearchHeader)
			{
				// Off when there is no limited-sync folder, when it is neither ready nor in
				// progress, or when it is ready with no target date. Otherwise the mode is
				// Finished, or InProgress while a sync runs. For example, a ready folder with a
				// real target date and no sync running gives Finished.
				if (limitedSyncFolder is null || limitedSyncFolder.LimitedSyncReady != true && limitedSyncInProgress == false || limitedSyncFolder.LimitedSyncReady == true && limitedSyncFolder.LimitedSyncTargetDateUtc == DateTime.MinValue)
				{
					LoadMoreMode = LoadMoreType.Off;
				}
				else
				{
					if (limitedSyncInProgress == false)
					{
						LoadMoreMode = LoadMoreType.Finished;
					}
					else
					{
						LoadMoreMode = LoadMoreType.InProgress;
					}
				}
			}
		}

		/// <summary>
		/// Plain auto-properties; setting them raises no change notification.
		/// </summary>
		public MailSwipeAction LeftSwipeAction
		{
			get;
			set;
		}

		public MailSwipeAction RightSwipeAction
		{
			get;
			set;
		}
    }
}
