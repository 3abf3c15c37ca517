/*
 * Shows the contacts of an active folder in an owner-drawn data grid and tracks pending IM
 * notifications for them. SetupDataSource builds the grid's source from the folder. It uses a
 * contact view sorted by IM group and caption or by caption alone, optionally wrapped in
 * OnlineOnlyList to hide offline contacts. When sorting by online status it wraps the view in
 * OnlineSortList instead. Both wrappers copy the base view into a sorted list, patch it on
 * base-view changes and IM status events, and serve reads from a ListCollectionView over that
 * list. Received messages and incoming file requests sit in two lists that keep a flash timer
 * running until they are cleared. Mouse, keyboard and drag-and-drop handlers open chats, build
 * context menus, delete or regroup contacts and send files to the contact under the pointer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Protocols.Jabber;
using RenriVel.Resources.UI;
using RenriVel.Storage;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using SortKey = RenriVel.Storage.Views.SortKey;
using RenriVel.UI.DataObjects;
using RenriVel.Utils;

using IMManager = RenriVel.IM.IMManager;
using IMMessageEventArgs = RenriVel.IM.IMMessageEventArgs;
using IIMMessage = RenriVel.IM.IIMMessage;
using IMContactAndStatusEventArgs = RenriVel.IM.IMContactAndStatusEventArgs;
using RenriVel.UI.Notifications;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.Attachments;
using RenriVel.IM;
using Notifier = RenriVel.UI.Notifications.Notifier;

namespace RenriVel.UI.Controls.Contact
{
	/// <summary>
	/// The control also serves as the dispatcher for its own collection views, so view updates run
	/// on the UI thread inside a grid update batch.
	/// </summary>
	public class ControlContactRoster : UserControl, IUIDispatcher
	{
		#region ControlContactRoster.OnlineSortList

		/// <summary>
		/// Read-only view that reorders a base view by each contact's highest IM online status,
		/// with higher status first and caption breaking ties. Every mutating member throws
		/// NotSupportedException, and all reads are served by the inner view.
		/// </summary>
		private class OnlineSortList : ICollectionView<ContactItem>, IDisposable
		{
			/// <summary>
			/// The wrapped view; this object owns it and disposes it along with itself.
			/// </summary>
			private readonly ICollectionView<ContactItem> baseView;
			/// <summary>
			/// Mirror of the base view's items, kept ordered by BinarySearch so insertions and
			/// removals can locate items without a linear scan.
			/// </summary>
			private readonly BindableList<ContactItem> filteredList;
			/// <summary>
			/// Sorted view over filteredList; its change events are re-raised as this object's own
			/// CollectionChanged.
			/// </summary>
			private readonly ICollectionView<ContactItem> view;
			
			
			
			public OnlineSortList(ICollectionView<ContactItem> baseView, IUIDispatcher dispatcher)
			{
				this.baseView = baseView;
				
				filteredList = new BindableList<ContactItem>();
				// The list is filled before the view is created over it, so the view starts with
				// the base view's current items.
				RefilterList();
				
				// Each item's sort key is the pair (highest status, caption); the comparer sorts
				// the first field descending and the second by the caption sort. For example, an
				// online "Zed" sorts ahead of an offline "Ann".
				view = new ListCollectionView<ContactItem>(
					filteredList,
					dispatcher,
					i => new SortKey(
						i, new IComparable[] { RenriVel.IM.Common.GetHighestIMOnlineStatus(i), i.Caption }),
					new SortKeyComparer(new SortField[] {
						new SortField("", SortField.SortOrder.Descending),
						Storage.Application.Contact.ContactSort.Caption })
						.Compare);
				
				// Subscriptions are made only after filteredList and view exist, so no handler can
				// run against a half-built object.
				this.baseView.CollectionChanged += baseView_CollectionChanged;
				view.CollectionChanged += view_CollectionChanged;
				IMManager.Instance.IMStatusChanged += Instance_IMStatusChanged;
			}
			
			/// <summary>
			/// Disposing this wrapper also disposes the base view, so disposing the outermost
			/// wrapper tears down the whole chain built by SetupDataSource.
			/// </summary>
			void IDisposable.Dispose()
			{
				((IDisposable) baseView).Dispose();
				((IDisposable) view).Dispose();
				IMManager.Instance.IMStatusChanged -= Instance_IMStatusChanged;
			}
			
			
			/// <summary>
			/// A status change does not alter membership here; the contact's slot is rewritten with
			/// the same item so filteredList raises a change and the view over it can recompute the
			/// status part of the key. Contacts outside the base view, or not found in
			/// filteredList, are ignored.
			/// </summary>
			private void Instance_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
			{
				var item = e.Contact as ContactItem;
				if (item != null && baseView.Contains(item))
				{
					int index = filteredList.BinarySearch(item);
					
					if (index >= 0)
					{
						filteredList[index] = item;
					}
				}
			}
			
			
			
			private void view_CollectionChanged(
				object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem> e)
			{
				if (CollectionChanged != null)
				{
					CollectionChanged(this, e);
				}
			}
			
			/// <summary>
			/// Every incremental action is handled the same way: old items are removed first, then
			/// new items are inserted where missing. This makes Replace and Move work as a remove
			/// followed by an add, and a duplicate add leaves a single copy.
			/// </summary>
			private void baseView_CollectionChanged(
				object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem> e)
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Replace:
					case NotifyCollectionChangedAction.Remove:
					case NotifyCollectionChangedAction.Add:
					case NotifyCollectionChangedAction.Move:
						if (e.OldItems != null)
						{
							foreach (var item in e.OldItems)
							{
								int index = filteredList.BinarySearch(item);
								
								if (index >= 0)
								{
									filteredList.RemoveAt(index);
								}
							}
						}
						
						if (e.NewItems != null)
						{
							foreach (var item in e.NewItems)
							{
								int index = filteredList.BinarySearch(item);
								
								// A negative search result is taken as the bitwise complement of
								// the insertion point, so ~index places the item where the list's
								// search order expects it.
								if (index < 0)
								{
									filteredList.Insert(~index, item);
								}
							}
						}
						break;
					
					// Reset carries no item lists, so the mirror is rebuilt from the whole base
					// view.
					case NotifyCollectionChangedAction.Reset:
						RefilterList();
						break;
				}
			}
			
			
			/// <summary>
			/// Rebuilds the mirror from scratch by inserting each base item at its search position.
			/// An empty base view leaves the list empty.
			/// </summary>
			private void RefilterList()
			{
				filteredList.Clear();
				
				foreach (ContactItem item in baseView)
				{
					// Each item is taken as absent from the freshly cleared list, so the
					// complement of the search result is always its insertion point.
					int index = ~filteredList.BinarySearch(item);
					filteredList.Insert(index, item);
				}
			}
			
			
			
			
			#region ICollectionView
			
			/// <summary>
			/// Indexes come from the sorted view, not from filteredList. Callers such as
			/// IMStatusChanged therefore get positions in display order.
			/// </summary>
			public int IndexOf(ContactItem item)
			{
				return view.IndexOf(item);
			}
			
			public void Insert(int index, ContactItem item)
			{
				throw new NotSupportedException();
			}
			
			public void RemoveAt(int index)
			{
				throw new NotSupportedException();
			}
			
			
			
			public ContactItem this[int index]
			{
				get { return view[index]; }
				set { throw new NotSupportedException(); }
			}
			
			public void Add(ContactItem item)
			{
				throw new NotSupportedException();
			}
			
			public void Clear()
			{
				throw new NotSupportedException();
			}
			
			public bool Contains(ContactItem item)
			{
				return view.Contains(item);
			}
			
			public void CopyTo(ContactItem[] array, int arrayIndex)
			{
				view.CopyTo(array, arrayIndex);
			}
			
			public int Count
			{
				get { return view.Count; }
			}
			
			public bool IsReadOnly
			{
				get { return true; }
			}
			
			public bool Remove(ContactItem item)
			{
				throw new NotSupportedException();
			}
			
			public IEnumerator<ContactItem> GetEnumerator()
			{
				return view.GetEnumerator();
			}
			
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<ContactItem>) view).GetEnumerator();
			}
			
			public event EventHandler<RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem>> CollectionChanged;
			
			public IComparer<SortKey> SortKeyComparer
			{
				get { return view.SortKeyComparer; }
			}
			
			public IList<SortKey> SortKeys
			{
				get { return view.SortKeys; }
			}
			
			public SortKey CreateSortKey(ContactItem item)
			{
				return view.CreateSortKey(item);
			}
			
			public void Resort()
			{
				view.Resort();
			}

			/// <summary>
			/// Wraps this view for consumers that need a non-generic IList; the wrapper reads
			/// through this object.
			/// </summary>
			public System.Collections.IList AsNonGeneric() => new RenriVel.Common.UI.Controls.ControlDataGrid.NonGenericList<ContactItem>(this);
			
			#endregion
		}
		
		#endregion
		
		
		
		#region ControlContactRoster.OnlineOnlyList
		
		/// <summary>
		/// Read-only view that keeps only contacts whose highest IM status is above Offline. It
		/// uses the same mirror-list approach as OnlineSortList and sorts by the sort fields it is
		/// given.
		/// </summary>
		private class OnlineOnlyList : ICollectionView<ContactItem>, IDisposable
		{
			private readonly ICollectionView<ContactItem> baseView;
			private readonly BindableList<ContactItem> filteredList;
			private readonly ICollectionView<ContactItem> view;
			/// <summary>
			/// Fields used both for each item's sort key and for the comparer. SetupDataSource
			/// passes an empty array when the list is nested inside OnlineSortList, because that
			/// outer list does the ordering.
			/// </summary>
			private readonly SortField[] sortFields;
			
			
			public OnlineOnlyList(ICollectionView<ContactItem> baseView, IUIDispatcher dispatcher, SortField[] sortFields)
			{
				this.baseView = baseView;
				this.sortFields = sortFields;
				
				filteredList = new BindableList<ContactItem>();
				RefilterList();
				
				view = new ListCollectionView<ContactItem>(
					filteredList,
					dispatcher,
					i => CreateItemSortKey(i),
					new SortKeyComparer(sortFields).Compare);

				this.baseView.CollectionChanged += baseView_CollectionChanged;
				view.CollectionChanged += view_CollectionChanged;
				IMManager.Instance.IMStatusChanged += Instance_IMStatusChanged;
			}
			
			void IDisposable.Dispose()
			{
				((IDisposable) baseView).Dispose();
				((IDisposable) view).Dispose();
				IMManager.Instance.IMStatusChanged -= Instance_IMStatusChanged;
			}

			/// <summary>
			/// Builds one key value per sort field from the contact. For fields {IMGroup, Caption}
			/// a contact gives a two-value key, and an empty field array gives an empty key.
			/// </summary>
			private SortKey CreateItemSortKey(ContactItem item)
			{
				var keys = new IComparable[sortFields.Length];
				for (int i = 0; i < sortFields.Length; i++)
				{
					keys[i] = item.GetKeyFromObject(sortFields[i]);
				}

				return new SortKey(item, keys);
			}
			
			/// <summary>
			/// Unlike OnlineSortList, a status change here can change membership. Going above
			/// Offline inserts the contact, or rewrites its slot if it is already present. Dropping
			/// to Offline or below removes it.
			/// </summary>
			private void Instance_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
			{
				var item = e.Contact as ContactItem;
				if (item != null && baseView.Contains(item))
				{
					int index = filteredList.BinarySearch(item);
					
					// Only the status in the event is checked here, while additions from the base
					// view use the contact's highest status across all its IMs.
					if (e.Status.Status > RenriVel.IM.OnlineStatus.Offline)
					{
						if (index < 0)
						{
							filteredList.Insert(~index, item);
						}
						else
						{
							filteredList[index] = item;
						}
					}
					else
					{
						if (index >= 0)
						{
							filteredList.RemoveAt(index);
						}
					}
				}
			}
			
			
			
			private void view_CollectionChanged(
				object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem> e)
			{
				if (CollectionChanged != null)
				{
					CollectionChanged(this, e);
				}
			}
			
			private void baseView_CollectionChanged(
				object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem> e)
			{
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Replace:
					case NotifyCollectionChangedAction.Remove:
					case NotifyCollectionChangedAction.Add:
					case NotifyCollectionChangedAction.Move:
						// Old items are removed whatever their status. New items are admitted only
						// if currently above Offline, so an online-to-offline Replace from the
						// base view drops the contact.
						if (e.OldItems != null)
						{
							foreach (var item in e.OldItems)
							{
								int index = filteredList.BinarySearch(item);
								
								if (index >= 0)
								{
									filteredList.RemoveAt(index);
								}
							}
						}
						
						if (e.NewItems != null)
						{
							foreach (var item in e.NewItems)
							{
								if (RenriVel.IM.Common.GetHighestIMOnlineStatus(item)
									> RenriVel.IM.OnlineStatus.Offline)
								{
									int index = filteredList.BinarySearch(item);
									
									if (index < 0)
									{
										filteredList.Insert(~index, item);
									}
								}
							}
						}
						break;
					
					case NotifyCollectionChangedAction.Reset:
						RefilterList();
						break;
				}
			}
			
			
			/// <summary>
			/// Rebuild used at construction and on Reset; only contacts currently above Offline are
			/// copied in.
			/// </summary>
			private void RefilterList()
			{
				filteredList.Clear();
				
				foreach (ContactItem item in baseView)
				{
					if (RenriVel.IM.Common.GetHighestIMOnlineStatus(item)
						> RenriVel.IM.OnlineStatus.Offline)
					{
						int index = ~filteredList.BinarySearch(item);
						filteredList.Insert(index, item);
					}
				}
			}
			
			
			
			#region ICollectionView
			
			public int IndexOf(ContactItem item)
			{
				return view.IndexOf(item);
			}
			
			public void Insert(int index, ContactItem item)
			{
				throw new NotSupportedException();
			}
			
			public void RemoveAt(int index)
			{
				throw new NotSupportedException();
			}
			
			
			
			public ContactItem this[int index]
			{
				get { return view[index]; }
				set { throw new NotSupportedException(); }
			}
			
			public void Add(ContactItem item)
			{
				throw new NotSupportedException();
			}

			public void Clear()
			{
				throw new NotSupportedException();
			}
			
			public bool Contains(ContactItem item)
			{
				return view.Contains(item);
			}
			
			public void CopyTo(ContactItem[] array, int arrayIndex)
			{
				view.CopyTo(array, arrayIndex);
			}
			
			public int Count
			{
				get { return view.Count; }
			}
			
			public bool IsReadOnly
			{
				get { return true; }
			}
			
			public bool Remove(ContactItem item)
			{
				throw new NotSupportedException();
			}
			
			public IEnumerator<ContactItem> GetEnumerator()
			{
				return view.GetEnumerator();
			}
			
			IEnumerator IEnumerable.GetEnumerator()
			{
				return ((IEnumerable<ContactItem>) view).GetEnumerator();
			}
			
			public event EventHandler<RenriVel.Collections.NotifyCollectionChangedEventArgs<ContactItem>> CollectionChanged;
			
			public IComparer<SortKey> SortKeyComparer
			{
				get { return view.SortKeyComparer; }
			}
			
			public IList<SortKey> SortKeys
			{
				get { return view.SortKeys; }
			}
			
			public SortKey CreateSortKey(ContactItem item)
			{
				return view.CreateSortKey(item);
			}
			
			public void Resort()
			{
				view.Resort();
			}

			public System.Collections.IList AsNonGeneric() => new RenriVel.Common.UI.Controls.ControlDataGrid.NonGenericList<ContactItem>(this);
			
			#endregion
		}
		
		#endregion
		
		
		
		/// <summary>
		/// Settings-backed view options, loaded in the constructor and changed through the public
		/// properties. Each change rebuilds the data source.
		/// </summary>
		private bool sortByOnlineStatus;
		private bool showOnlyOnline;
		/// <summary>
		/// Requested grouping. The grid groups only when this is set and CanUseGroups also holds,
		/// as decided in SetupDataSource.
		/// </summary>
		private bool useGroups;

		/// <summary>
		/// Unscaled avatar edge in pixels for multi-line rows; DrawRow scales it and caps it at the
		/// row height.
		/// </summary>
		private readonly int AVATAR_SIZE = 32;
		private int ICONS_SIZE
		{
			get { return ScaleUtils.Scale(this, 16); }
		}
		private int MARGIN
		{
			get { return ScaleUtils.Scale(this, 6); }
		}
		private int SPACING
		{
			// Negative spacing, so the caption rectangle starts slightly to the left of the
			// computed indent.
			get { return ScaleUtils.Scale(this, -3); }
		}
	
		/// <summary>
		/// Unscaled horizontal padding around the avatar in multi-line mode. It is applied on both
		/// sides of the avatar when computing the text indent.
		/// </summary>
		[DefaultValue(8)]
		public int MultilineAvatarHorizontalPosition { get; set; } = 8;

		private readonly ContactContextMenuBuilder menuBuilder;
		private IViewProvider activeFolder;
		/// <summary>
		/// Messages received while no chat window was open. Each one keeps the flash timer running
		/// until it is handled, answered, opened or cancelled.
		/// </summary>
		private readonly List<IIMMessage> receivedMessages = new List<IIMMessage>();
		/// <summary>
		/// Incoming file transfer requests that arrived while the main form was not active; they
		/// work like receivedMessages for flashing and cancelling.
		/// </summary>
		private readonly List<FileTransferInfo> incomingFiles = new List<FileTransferInfo>();
		/// <summary>
		/// Toggled by the flash timer on each tick. The grid is repainted after each toggle.
		/// </summary>
		private bool flashingIconVisible = true;
		/// <summary>
		/// Current data source of the grid; null when no folder is active. Replaced and disposed by
		/// SetupDataSource.
		/// </summary>
		private ICollectionView<ContactItem> itemsView;
		/// <summary>
		/// Sort fields behind the current view; empty in online-status mode.
		/// controlDataGrid_NeedGroupKeys reads the first one to order group headers.
		/// </summary>
		private SortField[] sortFields = { };
		/// <summary>
		/// Guards the event unsubscriptions in Dispose so they run only once.
		/// </summary>
		private bool alreadyDisposed;

		/// <summary>
		/// Raised with the menu as sender just before any context menu is shown, letting owners
		/// adjust its items.
		/// </summary>
		public EventHandler ContextMenuOpening;

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IViewProvider ActiveFolder
		{
			get { return activeFolder; }
			// A null folder turns grouping off. Otherwise grouping follows the saved roster
			// setting. Assigning the same folder again does nothing.
			set
			{
				if (activeFolder != value)
				{
					if (value == null)
					{
						useGroups = false;
					}
					else
					{
						useGroups = Program.Settings.ShowGroupsInRoster;
					}
					
					activeFolder = value;
					SetupDataSource();
				}
			}
		}
		
		[Browsable(false)]
		public ContactItem FocusedContact
		{
			get { return controlDataGrid.FocusedItem as ContactItem; }
		}
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowOnlyOnline
		{
			get { return showOnlyOnline; }
			// Always saves the value and rebuilds, even when it is unchanged, then updates the
			// empty-list message to match.
			set
			{
				showOnlyOnline = value;
				Program.Settings.SetContactListShowOnlyOnline(value);
				
				SetupDataSource();
				OnSortingChanged(EventArgs.Empty);
				
				setNoItemsText();
			}
		}
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SortByOnlineStatus
		{
			get { return sortByOnlineStatus; }
			// Saves the style as one of two strings that the constructor compares on load. The
			// data source is rebuilt only on an actual change.
			set
			{
				if (sortByOnlineStatus != value)
				{
					sortByOnlineStatus = value;
					Program.Settings.ContactListSortStyle =
						value ? "ByOnlineStatus" : "Alphabetically";
					SetupDataSource();
					
					OnSortingChanged(EventArgs.Empty);
				}
			}
		}
		
		
		public ControlDataGrid DataGrid
		{
			get { return controlDataGrid; }
		}

		
		/// <summary>
		/// Grouping is unavailable while sorting by online status, because that view orders
		/// contacts across groups.
		/// </summary>
		public bool CanUseGroups
		{
			get { return !SortByOnlineStatus; }
		}

		
		public bool UseGroups
		{
			get => controlDataGrid.UseGroups;
			// Ignored entirely while CanUseGroups is false. The comparison is against the grid's
			// current grouping, which can differ from the requested field after SetupDataSource
			// falls back to no groups.
			set
			{
				if (!CanUseGroups) return;

				if (value != controlDataGrid.UseGroups)
				{
					useGroups = value;
					SetupDataSource();
					Program.Settings.ShowGroupsInRoster = useGroups;

					OnSortingChanged(EventArgs.Empty);
				}
			}
		}
		
		
		public event EventHandler FocusedContactChanged;
		protected virtual void OnFocusedContactChanged(EventArgs e)
		{
			if (FocusedContactChanged != null)
			{
				FocusedContactChanged(this, e);
			}
		}
		
		public event EventHandler SortingChanged;
		protected virtual void OnSortingChanged(EventArgs e)
		{
			if (SortingChanged != null)
			{
				SortingChanged(this, e);
			}
		}
		
		
		
		/// <summary>
		/// Settings and IM, notifier and culture subscriptions are skipped in design mode, and
		/// Dispose skips the unsubscriptions under the same condition.
		/// </summary>
		public ControlContactRoster()
		{
			InitializeComponent();
			
			if (!UIUtils.DesignMode)
			{
				sortByOnlineStatus = Program.Settings.ContactListSortStyle == "ByOnlineStatus";
				showOnlyOnline = Program.Settings.GetContactListShowOnlyOnline(true);

				IMManager.Instance.IMMessageReceived += IMManager_IMMessageReceived;
				IMManager.Instance.IMMessageSent += IMManager_IMMessageSent;
				IMManager.Instance.ChatWindowActivated += IMManager_ChatWindowActivated;
				IMManager.Instance.IMStatusChanged += IMManager_IMStatusChanged;
				IMManager.Instance.FileTransferManager.IncomingTransferRequested +=
					FileTransferManager_IncomingTransferRequested;
				Notifier.Instance.NotificationHandled += Notifier_NotificationHandled;
				CultureChanger.Instance.CultureChanged += Instance_CultureChanged;

				setNoItemsText();
			}

			menuBuilder = new ContactContextMenuBuilder(this);
			
			// The Name column gets a very large width while the second column has width 0, so only
			// names take visible space.
			var column = new DataGridColumn("Name", 32767);
			column.Binding = "Name.DisplayName";
			
			controlDataGrid.UseGroups = true;
			controlDataGrid.BeginUpdate();
			controlDataGrid.Columns.Add(column);
			
			// Hidden column bound to the contact's primary IM group. It is the grid's sort column,
			// which supplies grouping by group name without showing a column or item counts.
			column = new DataGridColumn("DummyIMFolder", 0);
			column.Binding = "PrimaryIMGroup";
			column.ShowGroupItemsCount = false;
			column.ShowColumnNameInGroup = false;
			column.SortFieldCallback = Storage.Application.Contact.ContactSort.BoxNameString;
			controlDataGrid.Columns.Add(column);
			controlDataGrid.SortColumn = column;
			
			controlDataGrid.EndUpdate();
		}

		/// <summary>
		/// Group names and the empty-list message are rebuilt so they follow the new culture.
		/// </summary>
		private void Instance_CultureChanged(object sender, EventArgs e)
		{
			DataGrid.RefreshGroupMemberships();
			setNoItemsText();
		}

		/// <summary>
		/// Clearing the folder and grouping before calling SetupDataSource disposes the current
		/// view chain and leaves the grid on an empty list. After that the singleton subscriptions
		/// are removed so the managers no longer hold this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!alreadyDisposed && !UIUtils.DesignMode)
				{
					useGroups = false;
					activeFolder = null;
					SetupDataSource();

					IMManager.Instance.IMMessageReceived -= IMManager_IMMessageReceived;
					IMManager.Instance.IMMessageSent -= IMManager_IMMessageSent;
					IMManager.Instance.ChatWindowActivated -= IMManager_ChatWindowActivated;
					IMManager.Instance.IMStatusChanged -= IMManager_IMStatusChanged;
					IMManager.Instance.FileTransferManager.IncomingTransferRequested -=
						FileTransferManager_IncomingTransferRequested;
					Notifier.Instance.NotificationHandled -= Notifier_NotificationHandled;
					CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;

					alreadyDisposed = true;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		
#region Component Designer generated code
		/// <summary>
		/// Designer-managed fields for the menus, timers, tooltip and grid created in
		/// InitializeComponent.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ToolTip toolTip;
		private ControlDataGrid controlDataGrid;
		private Common.UI.Controls.ContextMenuStripEx menuContact;
        private ToolStripMenuItem menuItem_Contact_CommunicationHistory;
		private ToolStripMenuItem menuItem_Contact_Delete;
		private System.Windows.Forms.Timer timerFlashIcon;
		private System.Windows.Forms.Timer timerContactDetailsShow;
		private System.Windows.Forms.Timer timerContactChange;
		private Common.UI.Controls.ContextMenuStripEx menuNoItem;
        private ToolStripMenuItem menuItem_NoItem_NewContact;
		private Common.UI.Controls.ContextMenuStripEx menuGroupHeader;
        private ToolStripMenuItem menuItem_GroupHeader_RenameGroup;
        private ToolStripMenuItem menuItem_GroupHeader_RemoveGroup;
        private ToolStripMenuItem menuItem_GroupHeader_RemoveGroupAndContacts;
		private ToolStripMenuItem menuItem_GroupHeader_ExpandAll;
		private ToolStripMenuItem menuItem_GroupHeader_CollapseAll;
		private ToolStripSeparator menuItem_GroupHeader_Separator1;
		private ToolStripSeparator toolStripIMSeparator;

		/// <summary>
		/// Creates the three context menus, the three timers and the grid, and wires their
		/// handlers. The flash timer ticks every 500 ms and the focus-change debounce timer every
		/// 300 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlContactRoster));
			this.menuContact = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_Contact_CommunicationHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Contact_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripIMSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.timerFlashIcon = new System.Windows.Forms.Timer(this.components);
			this.timerContactDetailsShow = new System.Windows.Forms.Timer(this.components);
			this.timerContactChange = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.menuNoItem = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_NoItem_NewContact = new System.Windows.Forms.ToolStripMenuItem();
			this.menuGroupHeader = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_GroupHeader_ExpandAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupHeader_CollapseAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupHeader_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_GroupHeader_RenameGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupHeader_RemoveGroup = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_GroupHeader_RemoveGroupAndContacts = new System.Windows.Forms.ToolStripMenuItem();
			this.controlDataGrid = new ControlDataGrid();
			this.menuContact.SuspendLayout();
			this.menuNoItem.SuspendLayout();
			this.menuGroupHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuContact
			// 
			this.menuContact.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Contact_CommunicationHistory,
			this.menuItem_Contact_Delete,
			this.toolStripIMSeparator});
			this.menuContact.Name = "menuContact";
			resources.ApplyResources(this.menuContact, "menuContact");
			// 
			// menuItem_Contact_CommunicationHistory
			// 
			this.menuItem_Contact_CommunicationHistory.Name = "menuItem_Contact_CommunicationHistory";
			resources.ApplyResources(this.menuItem_Contact_CommunicationHistory, "menuItem_Contact_CommunicationHistory");
			this.menuItem_Contact_CommunicationHistory.Click += new System.EventHandler(this.menuItem_Contact_CommunicationHistory_Click);
			// 
			// menuItem_Contact_Delete
			// 
			this.menuItem_Contact_Delete.Name = "menuItem_Contact_Delete";
			resources.ApplyResources(this.menuItem_Contact_Delete, "menuItem_Contact_Delete");
			this.menuItem_Contact_Delete.Click += new System.EventHandler(this.menuItem_Contact_Delete_Click);
			// 
			// toolStripIMSeparator
			// 
			this.toolStripIMSeparator.Name = "toolStripIMSeparator";
			resources.ApplyResources(this.toolStripIMSeparator, "toolStripIMSeparator");
			// 
			// timerFlashIcon
			// 
			this.timerFlashIcon.Interval = 500;
			this.timerFlashIcon.Tick += new System.EventHandler(this.timerFlashIcon_Tick);
			// 
			// timerContactDetailsShow
			// 
			this.timerContactDetailsShow.Interval = 500;
			// 
			// timerContactChange
			// 
			this.timerContactChange.Interval = 300;
			this.timerContactChange.Tick += new System.EventHandler(this.timerContactChange_Tick);
			// 
			// menuNoItem
			// 
			this.menuNoItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_NoItem_NewContact});
			this.menuNoItem.Name = "menuNoItem";
			resources.ApplyResources(this.menuNoItem, "menuNoItem");
			this.menuNoItem.Opening += new System.ComponentModel.CancelEventHandler(this.menuNoItem_Opening);
			// 
			// menuItem_NoItem_NewContact
			// 
			this.menuItem_NoItem_NewContact.Name = "menuItem_NoItem_NewContact";
			resources.ApplyResources(this.menuItem_NoItem_NewContact, "menuItem_NoItem_NewContact");
			this.menuItem_NoItem_NewContact.Click += new System.EventHandler(this.menuItem_NoItem_NewContact_Click);
			// 
			// menuGroupHeader
			// 
			this.menuGroupHeader.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_GroupHeader_ExpandAll,
			this.menuItem_GroupHeader_CollapseAll,
			this.menuItem_GroupHeader_Separator1,
			this.menuItem_GroupHeader_RenameGroup,
			this.menuItem_GroupHeader_RemoveGroup,
			this.menuItem_GroupHeader_RemoveGroupAndContacts});
			this.menuGroupHeader.Name = "menuGroupHeader";
			resources.ApplyResources(this.menuGroupHeader, "menuGroupHeader");
			// 
			// menuItem_GroupHeader_ExpandAll
			// 
			this.menuItem_GroupHeader_ExpandAll.Name = "menuItem_GroupHeader_ExpandAll";
			resources.ApplyResources(this.menuItem_GroupHeader_ExpandAll, "menuItem_GroupHeader_ExpandAll");
			this.menuItem_GroupHeader_ExpandAll.Click += new System.EventHandler(this.menuItem_GroupHeader_ExpandAll_Click);
			// 
			// menuItem_GroupHeader_CollapseAll
			// 
			this.menuItem_GroupHeader_CollapseAll.Name = "menuItem_GroupHeader_CollapseAll";
			resources.ApplyResources(this.menuItem_GroupHeader_CollapseAll, "menuItem_GroupHeader_CollapseAll");
			this.menuItem_GroupHeader_CollapseAll.Click += new System.EventHandler(this.menuItem_GroupHeader_CollapseAll_Click);
			// 
			// menuItem_GroupHeader_Separator1
			// 
			this.menuItem_GroupHeader_Separator1.Name = "menuItem_GroupHeader_Separator1";
			resources.ApplyResources(this.menuItem_GroupHeader_Separator1, "menuItem_GroupHeader_Separator1");
			// 
			// menuItem_GroupHeader_RenameGroup
			// 
			this.menuItem_GroupHeader_RenameGroup.Name = "menuItem_GroupHeader_RenameGroup";
			resources.ApplyResources(this.menuItem_GroupHeader_RenameGroup, "menuItem_GroupHeader_RenameGroup");
			this.menuItem_GroupHeader_RenameGroup.Click += new System.EventHandler(this.menuItem_GroupHeader_RenameGroup_Click);
			// 
			// menuItem_GroupHeader_RemoveGroup
			// 
			this.menuItem_GroupHeader_RemoveGroup.Name = "menuItem_GroupHeader_RemoveGroup";
			resources.ApplyResources(this.menuItem_GroupHeader_RemoveGroup, "menuItem_GroupHeader_RemoveGroup");
			this.menuItem_GroupHeader_RemoveGroup.Click += new System.EventHandler(this.menuItem_GroupHeader_RemoveGroup_Click);
			// 
			// menuItem_GroupHeader_RemoveGroupAndContacts
			// 
			this.menuItem_GroupHeader_RemoveGroupAndContacts.Name = "menuItem_GroupHeader_RemoveGroupAndContacts";
			resources.ApplyResources(this.menuItem_GroupHeader_RemoveGroupAndContacts, "menuItem_GroupHeader_RemoveGroupAndContacts");
			// 
			// controlDataGrid
			// 
			this.controlDataGrid.AllowDrop = true;
			this.controlDataGrid.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGrid.CacheVisibleItems = true;
			this.controlDataGrid.ContentTooltipMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.Always;
			resources.ApplyResources(this.controlDataGrid, "controlDataGrid");
			this.controlDataGrid.FullRowSelect = true;
			this.controlDataGrid.GroupHeaderContextMenuStrip = this.menuGroupHeader;
			this.controlDataGrid.HideSelection = true;
			this.controlDataGrid.MultilineLineHeight = 46;
			this.controlDataGrid.MultilineMaxNumberOfLines = 1;
			this.controlDataGrid.MultiSelect = true;
			this.controlDataGrid.Name = "controlDataGrid";
			this.controlDataGrid.OwnerDraw = true;
			this.controlDataGrid.ShowColumnHeader = false;
			this.controlDataGrid.UseGroups = true;
			this.controlDataGrid.UseSorting = true;
			this.controlDataGrid.UseVirtualModeForAccessibility = true;
			this.controlDataGrid.ProcessCommandKeys += new System.EventHandler<System.Windows.Forms.KeyEventArgs>(this.controlDataGrid_ProcessCommandKeys);
			this.controlDataGrid.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.controlDataGrid_FocusedIndexChanged);
			this.controlDataGrid.CellClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellClicked);
			this.controlDataGrid.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGrid_CellDoubleClicked);
			this.controlDataGrid.DrawRow += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridOwnerDrawRowEventArgs>(this.controlDataGrid_DrawRow);
			this.controlDataGrid.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.controlDataGrid_ItemDrag);
			this.controlDataGrid.NeedGroupKeys += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridNeedGroupKeysEventArgs>(this.controlDataGrid_NeedGroupKeys);
			this.controlDataGrid.DragDrop += new System.Windows.Forms.DragEventHandler(this.controlDataGrid_DragDrop);
			this.controlDataGrid.DragEnter += new System.Windows.Forms.DragEventHandler(this.controlDataGrid_DragEnter);
			this.controlDataGrid.DragOver += new System.Windows.Forms.DragEventHandler(this.controlDataGrid_DragOver);
			this.controlDataGrid.Enter += new System.EventHandler(this.controlDataGrid_Enter);
			this.controlDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.controlDataGrid_KeyPress);
			this.controlDataGrid.MouseClick += new System.Windows.Forms.MouseEventHandler(this.controlDataGrid_MouseClick);
			// 
			// ControlContactRoster
			// 
			this.AllowDrop = true;
			this.Controls.Add(this.controlDataGrid);
			this.Name = "ControlContactRoster";
			this.menuContact.ResumeLayout(false);
			this.menuNoItem.ResumeLayout(false);
			this.menuGroupHeader.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion
		
		
		
		/// <summary>
		/// Notifications may be handled on another thread, so the work is posted to the UI thread.
		/// A matching pending message or file is dropped, and the flash timer stops once nothing
		/// remains pending.
		/// </summary>
		private void Notifier_NotificationHandled(object sender, NotificationEventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				var im = e.Notification?.Item as IIMMessage;
				var fti = e.Notification?.Item as FileTransferInfo;

				if (im != null && receivedMessages.Contains(im))
				{
					this.receivedMessages.Remove(im);
					tryFlashTimerStop();
					this.controlDataGrid.Invalidate();
				}
				else if (fti != null && incomingFiles.Contains(fti))
				{
					this.incomingFiles.Remove(fti);
					tryFlashTimerStop();
					this.controlDataGrid.Invalidate();
				}
			});
		}
		
		
		/// <summary>
		/// Rebuilds the grid's data source from the active folder and the three view options. The
		/// previous view chain is disposed first, which also detaches its event handlers.
		/// </summary>
		private void SetupDataSource()
		{
			if (itemsView != null)
			{
				((IDisposable) itemsView).Dispose();
				itemsView = null;
			}
			
			if (activeFolder != null)
			{
				// Local flag that shadows the field; it becomes true only when a grouping sort is
				// actually used and is pushed to the grid afterwards.
				var useGroups = false;
				controlDataGrid.BeginUpdate();
				// The grid is detached from the old source inside the update batch before the new
				// view is attached.
				controlDataGrid.SetDataSource<ContactItem>(null);
				
				if (sortByOnlineStatus)
				{
					// Online-status mode requests the base view with no sort fields, because
					// OnlineSortList supplies all ordering.
					itemsView = activeFolder.CreateContactView(this, CancellationToken.None, Array.Empty<SortField>());
					
					if (showOnlyOnline)
					{
						// With online-only also on, filtering happens first and OnlineSortList
						// sorts the survivors. Disposing the outer list disposes the inner one and
						// then the base view.
						itemsView = new OnlineSortList(
							new OnlineOnlyList(itemsView, this, new SortField[0]), this);
					}
					else
					{
						itemsView = new OnlineSortList(itemsView, this);
					}

					// No sort fields in this mode, so controlDataGrid_NeedGroupKeys sets no group
					// comparison.
					sortFields = new SortField[0];
				}
				else
				{
                    // Grouped mode sorts by IM group then caption. For example, contacts in groups
                    // Work and Family with captions Bob and Amy are listed as Family/Amy and
                    // Work/Bob.
                    if (CanUseGroups && this.useGroups)
					{
						sortFields = new[] { RenriVel.Storage.Application.Contact.ContactSort.IMGroup, RenriVel.Storage.Application.Contact.ContactSort.Caption };
						itemsView = activeFolder.CreateContactView(this, CancellationToken.None,
							sortFields);

						useGroups = true;
					}
					else
					{
						sortFields = new[] { RenriVel.Storage.Application.Contact.ContactSort.Caption };
						itemsView = activeFolder.CreateContactView(this, CancellationToken.None,
							sortFields);
					}
					
					if (showOnlyOnline)
					{
						// The same fields are passed to the filter so its own view keeps the base
						// view's ordering.
						itemsView = new OnlineOnlyList(itemsView, this, sortFields);
					}
				}
				
				DataGrid.UseGroups = useGroups;
				controlDataGrid.SetDataSource(itemsView);
				controlDataGrid.EndUpdate();
				
				controlDataGrid.Invalidate();
			}
			else
			{
				// With no folder, itemsView stays null and the grid shows an empty list and its
				// no-items text.
				controlDataGrid.SetDataSource<ContactItem>(new BindableList<ContactItem>());
			}
		}
		
		
		
		private void setNoItemsText()
		{
			if (showOnlyOnline)
			{
				controlDataGrid.NoItemsText = Controls_base.ThereAreNoOnlineContactsToShow;
			}
			else
			{
				controlDataGrid.NoItemsText = Controls_base.ThereAreNoContactsToShow;
			}
		}
		
		/// <summary>
		/// Posts the delegate to the UI thread and runs it inside a grid update batch, so a burst
		/// of view changes repaints once.
		/// </summary>
		void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			this.SafeBeginInvoke(() =>
			{
			    this.DataGrid.BeginUpdate();
                    methodDelegate.DynamicInvoke(parameters);
			    this.DataGrid.EndUpdate();
			});
		}

		bool IUIDispatcher.CheckAccess() => !this.SafeInvokeRequired();

		/// <summary>
		/// The timer stops only when both pending lists are empty. A pending file alone keeps it
		/// running.
		/// </summary>
		private void tryFlashTimerStop()
		{
			if (receivedMessages.Count == 0 && incomingFiles.Count == 0)
			{
				timerFlashIcon.Stop();
				controlDataGrid.Invalidate();
			}
		}

		private void timerFlashIcon_Tick(object sender, EventArgs e)
		{
			flashingIconVisible = !flashingIconVisible;
			controlDataGrid.Invalidate();
		}
		
		/// <summary>
		/// Nothing is recorded while a chat window exists. Otherwise the message is queued and
		/// flashing starts if not already running.
		/// </summary>
		private void IMManager_IMMessageReceived(object sender, IMMessageEventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				if (IMManager.Instance.ChatWindow != null)
					return;

				receivedMessages.Add(e.Message);

				if (!timerFlashIcon.Enabled)
				{
					timerFlashIcon.Start();
				}
			});
		}

		/// <summary>
		/// Replying to a contact clears every pending message from that user ID, compared
		/// case-insensitively. The loop runs backwards so removals do not shift the items still to
		/// visit.
		/// </summary>
		private void IMManager_IMMessageSent(object sender, IMMessageEventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				for (int i = receivedMessages.Count - 1; i >= 0; i--)
				{
					var im = receivedMessages[i];

					if (im.UserUIN.Equals(e.Message.UserUIN, StringComparison.InvariantCultureIgnoreCase))
					{
						receivedMessages.Remove(im);
					}
				}

				tryFlashTimerStop();
			});
		}

		/// <summary>
		/// Clears pending messages for every contact with an open chat tab, then stops flashing if
		/// nothing else is pending.
		/// </summary>
		private void IMManager_ChatWindowActivated(object sender, EventArgs e)
		{
			var window = IMManager.Instance.ChatWindow;
			if (window != null)
			{
				foreach (var page in window.TabPages)
				{
					var chatTabProperties = page.Tag as ChatTabProperties;
					if (chatTabProperties != null)
					{
						for (int i = receivedMessages.Count - 1; i >= 0; i--)
						{
							if (receivedMessages[i].UserUIN.Equals(
								chatTabProperties.ContactIM.SpecificUin, StringComparison.InvariantCultureIgnoreCase))
							{
								receivedMessages.RemoveAt(i);
							}
						}
					}
				}
			}
			tryFlashTimerStop();
		}

		/// <summary>
		/// Repaints only the row of the contact whose status changed. Contacts not in the current
		/// view, or without a visible row, cause no repaint.
		/// </summary>
		private void IMManager_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
		{
			if (itemsView == null) return;
			
			var item = e.Contact as ContactItem;
            if (item != null)
			{
				int index = itemsView.IndexOf(item);
				if (index > -1)
				{
					int row = controlDataGrid.GetRowFromDataSourceIndex(index, true);
					if (row > -1)
					{
						controlDataGrid.InvalidateWithCheck(controlDataGrid.GetRowBoundaries(row));
					}
				}
			}
		}
		
		/// <summary>
		/// Requests are recorded only while the main form is not the active form; otherwise no
		/// flashing is started.
		/// </summary>
		private void FileTransferManager_IncomingTransferRequested(object sender, FileTransferRequestEventArgs e)
		{
			this.SafeBeginInvoke(() =>
			{
				if (!(Form.ActiveForm is UI.Forms.formMain))
				{
					incomingFiles.Add(e.Info);

					if (!timerFlashIcon.Enabled)
					{
						timerFlashIcon.Start();
					}
				}
			});
		}
		
		
		/// <summary>
		/// Deletes the selected contacts when the focused contact is among them. If it is not, only
		/// the focused contact is deleted. Nothing happens without a focused contact.
		/// </summary>
		private void deleteContacts(bool noConfirmation)
		{
			var item = controlDataGrid.FocusedItem as ContactItem;
			if (item == null) return;
			
			var selectedContacts = new List<ContactItem>();

            foreach (ContactItem c in controlDataGrid.SelectedItems)
            {
                selectedContacts.Add(c);
            }
			
			if (!selectedContacts.Contains(item))
			{
				selectedContacts.Clear();
				selectedContacts.Add(item);
			}

			// A name is passed to the confirmation only for a single contact; for several, the
			// prompt gets null.
			string name = null;
			if (selectedContacts.Count == 1)
			{
				name = selectedContacts[0].Caption;
			}
			
			if (noConfirmation || UIUtils.AllowDelete(ItemType.Contact, name))
			{
				// Removes from a copy of the selection so the loop does not depend on the grid's
				// selection while contacts leave their folders.
				foreach (var contact in new List<ContactItem>(selectedContacts))
				{
					contact.Folder.ContactItems.Remove(contact);
				}
			}
		}

		/// <summary>
		/// Does nothing without an active folder or when no account is available for adding. The
		/// dialog is shown modally and disposed afterwards.
		/// </summary>
		public void AddNewContact()
		{
			if (activeFolder != null)
			{
				IIMAccount account = GetIMAccountForAddition();
				if (account != null)
				{
					using (var form = new FormAddContactToRoster(account, null))
					{
						form.ShowDialog();
					}
				}
			}
		}
		
		/// <summary>
		/// Resolves the account for a new contact. If the active folder belongs to an IM account,
		/// that account is used only while it is online; otherwise null. With no matching account,
		/// the first local IM account is used, or null if there is none.
		/// </summary>
		public IIMAccount GetIMAccountForAddition()
		{
			IIMAccount imAccount = GetActiveIMAccount();
			
			if (imAccount != null)
			{
				if (!imAccount.IsOnline) return null;
			}
			else
			{
				return Program.AccountManager.LocalIMAccounts.FirstOrDefault();
			}
			
			return imAccount;
		}
		
		/// <summary>
		/// Finds the Jabber account whose first contact home set is the active folder. It returns
		/// null when the folder belongs to no such account.
		/// </summary>
		public IIMAccount GetActiveIMAccount()
		{
			IIMAccount imAccount = null;
			foreach (var account in Program.AccountManager.LocalIMAccounts)
			{
				if (account is JabberAccount &&
				    activeFolder == ((JabberAccount) account).GetHomeSet(FolderType.Contact).First())
				{
					imAccount = account;
					break;
				}
			}
			
			return imAccount;
		}

		
		/// <summary>
		/// Assigning the menu to the grid before raising ContextMenuOpening lets handlers see which
		/// menu is about to open.
		/// </summary>
		private void showContextMenu(ContextMenuStrip menu, System.Drawing.Point position)
		{
			controlDataGrid.ContextMenuStrip = menu;
			ContextMenuOpening?.Invoke(menu, EventArgs.Empty);
			menu.Show(this.controlDataGrid, position);
		}

		/// <summary>
		/// Rebuilds the IM-specific part of the contact menu. Items tagged by the menu builder on
		/// an earlier opening are removed first, so repeated openings do not pile up entries.
		/// </summary>
		private void prepareContactContextMenu()
		{
			var item = controlDataGrid.FocusedItem as ContactItem;

			var itemsToRemove = new List<ToolStripItem>();
			foreach (var i in this.menuContact.Items)
			{
				if ((i as ToolStripItem)?.Tag != null &&
					(i as ToolStripItem) is ToolStripMenuItem &&
					((i as ToolStripItem).Tag) is ContactContextMenuBuilder.ContactIMTag)
				{
					itemsToRemove.Add((i as ToolStripItem));
				}
			}

			foreach (var removeItem in itemsToRemove)
			{
				this.menuContact.Items.Remove(removeItem);
			}
			
			if (item != null)
			{
				toolStripIMSeparator.Visible = true;
				// IM items are inserted from position 3, after the history item, the delete item
				// and the separator.
				int index = 3;
				var contextItem = item;
				menuBuilder.CreateIMContextMenu(contextItem, menuContact.Items, activeFolder, ref index);
				var jabberAccount = item.Folder.Account as JabberAccount;
				// Delete is enabled only for contacts of a Jabber account. When no contact is
				// focused, its enabled state is left as it was.
				menuItem_Contact_Delete.Enabled = jabberAccount != null;
			}
			else
			{
				toolStripIMSeparator.Visible = false;
			}
		}

		/// <summary>
		/// Cancels the empty-area menu when a new contact could not be added anyway.
		/// </summary>
		private void menuNoItem_Opening(object sender, CancelEventArgs e)
		{
			if (activeFolder == null ||
				GetIMAccountForAddition() == null)
			{
				e.Cancel = true;
			}
		}
		
		private void menuItem_NoItem_NewContact_Click(object sender, EventArgs e)
		{
			AddNewContact();
		}
		
		private void menuItem_Contact_CommunicationHistory_Click(object sender, EventArgs e)
		{
			var item = controlDataGrid.FocusedItem as ContactItem;
			if (item != null)
			{
				var form = new formCommunicationHistory(item);
				form.Show();
			}
		}

		private void menuItem_Contact_Delete_Click(object sender, EventArgs e)
		{
			deleteContacts(UIUtils.IsFusePressed);
		}

		/// <summary>
		/// The clicked item's Tag holds the contact. Pending messages and file requests are cleared
		/// for each of the contact's IM IDs, matched case-insensitively.
		/// </summary>
		private void cancelAll_Click(object sender, EventArgs e)
		{
			var menu = (ToolStripMenuItem)sender;
			var contact = menu?.Tag as ContactItem;

			if (contact != null)
			{
				foreach (var contactIM in contact.InstantMessengers)
				{
					for (int i = receivedMessages.Count - 1; i >= 0; i--)
					{
						if (receivedMessages[i].UserUIN.Equals(contactIM.SpecificUin, StringComparison.InvariantCultureIgnoreCase))
						{
							receivedMessages.RemoveAt(i);
						}
					}

					for (int i = incomingFiles.Count - 1; i >= 0; i--)
					{
						if (incomingFiles[i].From.SpecificUin.Equals(contactIM.SpecificUin, StringComparison.InvariantCultureIgnoreCase))
						{
							incomingFiles.RemoveAt(i);
						}
					}

					tryFlashTimerStop();
				}
			}
		}
		
		private void menuItem_GroupHeader_ExpandAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.ExpandAll();
		}
		
		private void menuItem_GroupHeader_CollapseAll_Click(object sender, EventArgs e)
		{
			controlDataGrid.CollapseAll();
		}

		/// <summary>
		/// Renames the group of the first selected contact's primary IM. Every contact in that
		/// account's first contact home set sharing the group gets the new name. It needs a
		/// connected IM account, and blank or whitespace-only input changes nothing.
		/// </summary>
		private void menuItem_GroupHeader_RenameGroup_Click(object sender, EventArgs e)
		{
			if (DataGrid.SelectedItemsCount > 0)
			{
				RenriVel.Contact.ContactIM im = null;
				IIMAccount account = null;
				foreach (var item in DataGrid.SelectedItems)
				{
					var i = item as ContactItem;
					im = i.PrimaryIM;
					account = (i.Folder.Account as IIMAccount);
					break;
				}

				if (im != null && account != null && account.IsConnected())
				{
					using (var f = new FormInputBox(Controls_base.RenameGroup, string.Format(Controls_base.RenameGroupText, im.Group), string.Empty))
					{
						if (f.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
						{
							var result = f.Result;
							if (result.Trim() != string.Empty)
							{
								var contacts = account.GetHomeSet(FolderType.Contact).First().ContactItems.Where(c => c.PrimaryIMGroup == im.Group);
								foreach (var item in contacts)
								{
									item.PrimaryIMGroup = result;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Takes the first selected contact's group and clears that group name on every contact in
		/// the account's first contact home set.
		/// </summary>
		private void menuItem_GroupHeader_RemoveGroup_Click(object sender, EventArgs e)
		{
			if (DataGrid.SelectedItemsCount > 0)
			{
				RenriVel.Contact.ContactIM im = null;
				IIMAccount account = null;
				foreach (var item in DataGrid.SelectedItems)
				{
					var i = item as ContactItem;
					im = i.PrimaryIM;
					account = (i.Folder.Account as IIMAccount);
					break;
				}

				if (im != null && account != null && account.IsConnected())
				{
					var contacts = account.GetHomeSet(FolderType.Contact).First().ContactItems.Where(c => c.PrimaryIMGroup == im.Group);
					foreach (var item in contacts)
					{
						item.PrimaryIMGroup = string.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Supplies group keys from the current view's sort keys. When the first sort field is
		/// descending it is reversed before comparing, so group headers are compared with an
		/// ascending version of that field.
		/// </summary>
		private void controlDataGrid_NeedGroupKeys(object sender, DataGridNeedGroupKeysEventArgs e)
		{
			if (itemsView == null)
			{
				e.GroupKeys = new object[0];
				return;
			}
			
			e.GroupKeys = new SortKeyToGroupKeyListAdaptor(itemsView.SortKeys);
			
			var mainSortField = sortFields.FirstOrDefault();
			if (mainSortField != null)
			{
				if (mainSortField.Sort == SortField.SortOrder.Descending)
				{
					mainSortField = mainSortField.ReverseDirection();
				}
				
				e.Comparison = (x, y) => mainSortField.CompareValues((IComparable) x, (IComparable) y);
			}
		}

		/// <summary>
		/// Restarting the 300 ms timer debounces focus changes. Moving through five rows within 300
		/// ms of each other raises FocusedContactChanged once, for the last row.
		/// </summary>
		private void controlDataGrid_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			timerContactChange.Stop();
			timerContactChange.Start();
		}
		
		private void controlDataGrid_KeyPress(object sender, KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}
		
		/// <summary>
		/// Delete removes contacts, skipping confirmation when the modifier checked by
		/// IsFuseModifierPressed is held. The Apps key or Shift+F10 opens the contact menu a
		/// quarter of the row width in and at the row's bottom edge. Enter opens a chat but leaves
		/// the key unhandled.
		/// </summary>
		private void controlDataGrid_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.Compat() == Keys.Delete)
			{
				deleteContacts(UIUtils.IsFuseModifierPressed(e));
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Apps ||
			         (e.Modifiers == Keys.Shift && e.KeyCode == Keys.F10))
			{
				if (controlDataGrid.FocusedItem != null &&
				    menuContact != null)
				{
					var bounds = controlDataGrid.GetRowBoundaries(controlDataGrid.FocusedRow);
					prepareContactContextMenu();
					showContextMenu(menuContact, new Point(bounds.Width / 4, bounds.Bottom));
				}

				e.Handled = true;
			}
			else if (e.KeyData.IsSelectAll())
			{
				controlDataGrid.SelectAll();
				e.Handled = true;
			}
			else if (e.KeyCode == Keys.Enter && DataGrid.FocusedItem != null)
			{
				var item = (ContactItem)DataGrid.FocusedItem;
				OpenChat(item);
			}
		}

		/// <summary>
		/// Draws the status (with avatar in multi-line mode), then the caption to its right. An
		/// ArgumentException while drawing leaves the row as drawn so far.
		/// </summary>
		private void controlDataGrid_DrawRow(object sender, DataGridOwnerDrawRowEventArgs e)
		{
			var item = e.BoundObject as ContactItem;
			if (item == null) return;

			int textIndent = 0;
			try
			{
				e.DrawBackground();

                var factor = ScaleUtils.GetScaleFactor(this);

                var horizontalPaddingScaled = ScaleUtils.Scale(factor, MultilineAvatarHorizontalPosition);

				if (DataGrid.MultiLine)
				{
					using (var avatar = AvatarHelper.GetAvatarWithFallback(item, null, Program.AvatarManager))
					{
                        // Avatar size at scale 1 with a 46-pixel row is min(46, 32) = 32, centred
                        // vertically at offset (46 - 32) / 2 = 7.
                        var size = Math.Min(e.ClientBounds.Height, ScaleUtils.Scale(factor, AVATAR_SIZE));

						using (var list = avatar.GetImage(new Size(size, size)))
						{
							// Focused color takes precedence over selected, so the status overlay
							// matches the row background behind the avatar.
							var col = controlDataGrid.BackColor;
							if (e.IsSelected) col = controlDataGrid.SelectedItemBackColor;
							if (e.IsFocused) col = controlDataGrid.FocusedItemBackColor;
							AvatarPaintUtils.DrawOnlineStatusWithAvatar(
								e.Graphics,
								list,
								RenriVel.IM.Common.GetHighestIMOnlineStatus(item),
								new Rectangle(
									e.ClientBounds.X + horizontalPaddingScaled, e.ClientBounds.Y + (e.ClientBounds.Height - size) / 2,
									size,
									size),
                                col, factor);
						}

						// Padding on both sides of the avatar: at scale 1 with X = 0 this is 8 * 2
						// + 32 = 48 pixels.
						textIndent = e.ClientBounds.X + horizontalPaddingScaled * 2 + size;
					}
				}
				else
				{
					var onlineStatusBitmap = RenriVel.UI.IM.OnlineStatusManager.GetOnlineStatusBitmap(RenriVel.IM.Common.GetHighestIMOnlineStatus(item),
						new Size(ICONS_SIZE, ICONS_SIZE));

					e.Graphics.DrawImage(onlineStatusBitmap, new Rectangle(
						e.ClientBounds.X + MARGIN, e.ClientBounds.Y + (e.ClientBounds.Height - ICONS_SIZE) / 2,
						ICONS_SIZE,
						ICONS_SIZE));

					// At scale 1 with X = 0: 2 * 6 + 16 = 28 pixels, and the caption then starts
					// at 28 - 3 = 25.
					textIndent = e.ClientBounds.X + 2 * MARGIN + ICONS_SIZE;
				}

				var nameRectangle = new Rectangle(e.ClientBounds.X + textIndent + SPACING,
					e.ClientBounds.Y,
					e.ClientBounds.Width - textIndent,
					e.ClientBounds.Height);

				var caption = item.Caption;
				
				// Uses the theme's selected font color only when the grid has focus and the row is
				// selected; otherwise the grid's fore color.
				TextRendererEx.DrawText(e.Graphics, caption, e.Font,
					nameRectangle,
					(controlDataGrid.Focused && e.IsSelected) ?
					ThemeManager.Instance.GetActiveTheme(this).DataGridColors.SelectedItemFontColor :
					DataGrid.ForeColor,
					TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
					TextFormatFlags.VerticalCenter);
			}
			catch (ArgumentException)
			{
			}
		}

		private void controlDataGrid_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			if (e.MouseButtons != MouseButtons.Left) return;
			
			var item = e.BoundObject as ContactItem;
			if (item == null) return;

			OpenChat(item);
		}

		/// <summary>
		/// Any click updates the menu builder's focused contact; only a right click goes on to
		/// build and show the contact menu.
		/// </summary>
		private void controlDataGrid_CellClicked(object sender, DataGridCellClickedEventArgs e)
		{
			menuBuilder.FocusedContact = controlDataGrid.FocusedItem as ContactItem;

			if (e.MouseButtons != MouseButtons.Right) return;
			
			var item = (ContactItem)e.BoundObject;
			if (item == null) return;
			
			ContextMenuStrip menu;

			bool hasNotifications = false;

			prepareContactContextMenu();
			menu = menuContact;

			// Removes the cancel-notifications item and its separator left at the top from an
			// earlier opening before deciding whether to add them again.
			if (menuContact.Items.Count > 1 && menuContact.Items[0].Text == Controls_base.CancelAllNotifications)
			{
				menuContact.Items.RemoveAt(1);
				menuContact.Items.RemoveAt(0);
			}
			
			// Checks every IM of the contact against both pending lists; one match in either is
			// enough to offer cancelling.
			foreach (var ix in item.InstantMessengers)
			{
				foreach (var im in receivedMessages)
				{
					if (im.UserUIN.Equals(ix.SpecificUin, StringComparison.InvariantCultureIgnoreCase))
					{
						hasNotifications = true;
						break;
					}
				}
				foreach (var im in incomingFiles)
				{
					if (im.From.SpecificUin.
						Equals(ix.SpecificUin, StringComparison.InvariantCultureIgnoreCase))
					{
						hasNotifications = true;
						break;
					}
				}
			}
			if (hasNotifications)
			{
				var tsi = new ToolStripMenuItem(Controls_base.CancelAllNotifications);
				tsi.Click += cancelAll_Click;
				tsi.Tag = item;
				menu.Items.Insert(0, tsi);
				menu.Items.Insert(1, new ToolStripSeparator());
			}

			if (menu != null)
			{
				showContextMenu(menu,
					new Point(e.Bounds.Location.X + e.Location.X, e.Bounds.Location.Y + e.Location.Y));
			}
		}

		/// <summary>
		/// A right click on empty grid space opens the new-contact menu. Clicks on rows are handled
		/// by controlDataGrid_CellClicked.
		/// </summary>
		private void controlDataGrid_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right) return;
			
			if (controlDataGrid.GetItem(e.Location) == null)
			{
				showContextMenu(menuNoItem, e.Location);
			}
		}

		/// <summary>
		/// Drags the selected contacts as a contact data object tied to the active folder, passed
		/// as null when that folder is not a Folder.
		/// </summary>
		private void controlDataGrid_ItemDrag(object sender, DataGridItemDragEventArgs e)
		{
			var items = new List<ContactItem>();
			foreach (ContactItem item in controlDataGrid.SelectedItems)
			{
                items.Add(item);
			}
			
			if (items.Count > 0)
			{
				var obj = ContactDataObject.Create(items, this.activeFolder as Folder);
				DoDragDrop(obj, DragDropEffects.Copy | DragDropEffects.Move
					| DragDropEffects.Link | DragDropEffects.Scroll);
			}
		}

		
		/// <summary>
		/// Effects chosen once per drag in DragEnter. The effect for empty space is always None, so
		/// drops are accepted only over a contact.
		/// </summary>
		private DragDropEffects dragDropEffectItem;
		private DragDropEffects dragDropEffectNoItem;
		
		/// <summary>
		/// Files need a string array payload; other payloads map to Link for contacts and Move for
		/// attachments. Unknown data keeps None.
		/// </summary>
		private void controlDataGrid_DragEnter(object sender, DragEventArgs e)
		{
			dragDropEffectItem = DragDropEffects.None;
			dragDropEffectNoItem = DragDropEffects.None;

			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				if (!(e.Data.GetData(DataFormats.FileDrop) is string[]))
					return;

				dragDropEffectItem = DragDropEffects.Copy;
            }
			else if (ContactDataObject.IsContactDataObject(e.Data))
			{
				dragDropEffectItem = DragDropEffects.Link;
			}
			else if (MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
			{
				dragDropEffectItem = DragDropEffects.Move;
			}
			else if (AttachmentDataObject.IsAttachmentDataObject(e.Data))
			{
				dragDropEffectItem = DragDropEffects.Move;
			}
			
			var location =
				this.controlDataGrid.PointToClient(new Point(e.X, e.Y));
			e.Effect = getEffect(location);
		}
		
		/// <summary>
		/// Re-evaluates per pointer position, so the effect switches between the item and
		/// empty-space values as the pointer crosses rows.
		/// </summary>
		private void controlDataGrid_DragOver(object sender, DragEventArgs e)
		{
			var location =
				this.controlDataGrid.PointToClient(new Point(e.X, e.Y));
			e.Effect = getEffect(location);
		}
		
		/// <summary>
		/// The target is the contact under the current mouse position, using its first IM. Drops
		/// outside a contact with IMs do nothing.
		/// </summary>
		private void controlDataGrid_DragDrop(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			ContactIM im = getIMContact(this.controlDataGrid.PointToClient(Control.MousePosition), out var item);
			if (im == null) return;

			var account = item?.Folder.Account as IIMAccount;
			// Files are sent only when the target's account is connected and supports file
			// transfer; one outgoing transfer form opens per file.
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				if (account != null && account.IsConnected() &&
					(account.Capabilities & IMAccountCapabilities.FileTransfer) != 0)
				{
					if (e.Data.GetData(DataFormats.FileDrop) is string[] fileNames)
					{
						foreach (string fileName in fileNames)
						{
							var f = new FormIMOutgoingFileTransfer(account, im, fileName);
							f.Show();
						}

						return;
					}
				}
			}
			else if (ContactDataObject.IsContactDataObject(e.Data))
			{
				var result = new List<RenriVel.Contact.IContact>(ContactDataObject.GetContacts(e.Data));

				var contacts = new List<ContactItem>();

				foreach (var contact in result)
				{
					var c = contact as ContactItem;
					if (c != null) contacts.Add(c);
				}

				// A single Jabber contact dropped on another contact is moved into the target IM's
				// group.
				if (contacts.Count == 1 &&
					(contacts[0].Folder.Account is JabberAccount))
				{
					if (contacts[0].PrimaryIM != null && contacts[0].Folder?.Account is IIMAccount)
					{
						contacts[0].PrimaryIMGroup = im.Group;
					}
				}
				else if (contacts.Count == 1 && Common.UI.MessageBox.Show(
					string.Format(Controls_base.DoYouWantToPairMessagingContact, im.DisplayName, contacts[0].Caption),
					Controls_base.PairContacts, System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) == DialogResult.Yes)
				{
					bool alreadyLinked = false;
					foreach (var imc in contacts[0].InstantMessengers)
					{
						if (imc.SpecificUin == im.SpecificUin)
						{
							alreadyLinked = true;
							break;
						}
					}

					if (!alreadyLinked)
					{
						contacts[0].InstantMessengers.Add(im);
					}
				}
			}
			else if (MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
			{
				var result = new List<Attachment>(MailAttachmentDataObject.GetAttachments(e.Data));

				foreach (var attachment in result)
				{
					string fileName = TemporaryFilesManager.GetTemporaryFileName(attachment.FileName ?? string.Empty);

					RenriVel.UI.Mail.CommonOperations.SaveAttachment(this, attachment, fileName);

					var f = new FormIMOutgoingFileTransfer(account, im, fileName);
					f.Show();
				}
			}
			else if (AttachmentDataObject.IsAttachmentDataObject(e.Data))
			{
				var attachments = new List<IAttachment>(AttachmentDataObject.GetAttachments(e.Data));

				foreach (var attachment in attachments)
				{
					string fileName = TemporaryFilesManager.GetTemporaryFileName(attachment.Filename);

					RenriVel.UI.Attachments.CommonOperations.SaveAttachment(this, attachment.ParentItem, attachment, fileName);

					var f = new FormIMOutgoingFileTransfer(account, im, fileName);
					f.Show();
				}
			}
		}

		/// <summary>
		/// Entering the grid with a focused contact goes through the same debounce as a focus
		/// change.
		/// </summary>
		private void controlDataGrid_Enter(object sender, EventArgs e)
		{
			if (DataGrid.FocusedItem != null)
			{
				timerContactChange.Stop();
				timerContactChange.Start();
			}
		}

		/// <summary>
		/// Opens a chat only for contacts with exactly one IM, then clears pending messages from
		/// that IM's ID.
		/// </summary>
		private void OpenChat(ContactItem contact)
		{
			if (contact.InstantMessengers.Count == 1)
			{
				var im = contact.PrimaryIM;
				if (im != null)
				{
					IMManager.Instance.StartChat((IIMAccount) contact.Folder.Account, contact);

					for (int i = receivedMessages.Count - 1; i >= 0; i--)
					{
						var im1 = receivedMessages[i];

						if (im1.UserUIN.Equals(im.Uin, StringComparison.InvariantCultureIgnoreCase))
						{
							receivedMessages.Remove(im1);
						}
					}
				}
			}
		}

		/// <summary>
		/// Stopping first makes the debounce fire once per burst of focus changes.
		/// </summary>
		void timerContactChange_Tick(object sender, EventArgs e)
		{
			timerContactChange.Stop();
			OnFocusedContactChanged(e);
		}
		
		/// <summary>
		/// Returns the first IM of the contact at the point and sets item to that contact. It
		/// returns null and sets item to null when there is no contact or the contact has no IMs.
		/// </summary>
		private ContactIM getIMContact(Point location, out ContactItem item)
		{
			var i = controlDataGrid.GetItem(location) as ContactItem;

			if (i != null)
			{
				foreach (ContactIM contactIM in i.InstantMessengers)
				{
					item = i;
					return contactIM;
				}
			}

			item = null;
			return null;
		}

		private DragDropEffects getEffect(Point location)
		{
			if(getIMContact(location, out _) == null)
				return dragDropEffectNoItem;
			
			return dragDropEffectItem;
		}
	}
}
