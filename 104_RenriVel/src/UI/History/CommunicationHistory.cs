using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Views;
using RenriVel.UI.History.Provider;
using RenriVel.UI.History.Provider.Modules;

namespace RenriVel.UI.History
{
	/// <summary>
	/// The communication history of a contact or address: the mails exchanged with the owner, loaded
	/// in batches by the history providers, filtered by direction, type and text, and sorted by date.
	/// A component of the control that shows it.
	/// </summary>
	public class CommunicationHistory : Component, IUIDispatcher
	{
		private readonly HistoryProvider<ICommunicationItem> provider = new HistoryProvider<ICommunicationItem>();
		private readonly List<ICollectionView<ICommunicationItem>> loadedViews = new List<ICollectionView<ICommunicationItem>>();
		private readonly List<ICommunicationItem> loadedItems = new List<ICommunicationItem>();
		private HistoryOwner owner;
		private HistorySortOrder sortOrder = HistorySortOrder.Descending;
		private string textFilter = "";
		private CommunicationHistoryFilterOut typeFilter = CommunicationHistoryFilterOut.Nothing;
		private bool useCanonicalSearch;
		private ListCollectionView<ICommunicationItem> items;

		public CommunicationHistory()
		{
			provider.NewItems += provider_NewItems;
			provider.WorkCompleted += provider_WorkCompleted;
			items = createItemsView();
		}

		public CommunicationHistory(IContainer container) : this()
		{
			container?.Add(this);
		}

		/// <summary>Raised when a new load starts and the list is emptied.</summary>
		public event EventHandler ListEmpty;

		/// <summary>Raised after a batch of items was added to the list.</summary>
		public event EventHandler ListUpdated;

		/// <summary>Raised when every provider has finished loading.</summary>
		public event EventHandler ListComplete;

		/// <summary>Raised before Items is replaced by a new list.</summary>
		public event EventHandler BeforeCollectionUpdate;

		/// <summary>Raised after Items was replaced by a new list.</summary>
		public event EventHandler AfterCollectionUpdate;

		[Browsable(false)]
		public ICollectionView<ICommunicationItem> Items => items;

		[Browsable(false)]
		public HistoryOwner Owner
		{
			get => owner;
			set
			{
				owner = value;
				reload();
			}
		}

		public HistorySortOrder SortOrder
		{
			get => sortOrder;
			set
			{
				if (sortOrder == value)
					return;
				sortOrder = value;
				replaceItems();
			}
		}

		public string TextFilter
		{
			get => textFilter;
			set
			{
				if (textFilter == (value ?? ""))
					return;
				textFilter = value ?? "";
				reload();
			}
		}

		public CommunicationHistoryFilterOut TypeFilter
		{
			get => typeFilter;
			set
			{
				if (typeFilter == value)
					return;
				typeFilter = value;
				reload();
			}
		}

		[DefaultValue(false)]
		public bool UseCanonicalSearch
		{
			get => useCanonicalSearch;
			set
			{
				if (useCanonicalSearch == value)
					return;
				useCanonicalSearch = value;
				reload();
			}
		}

		// Starts a new load for the owner with the current filters; the previous batches are dropped.
		private void reload()
		{
			// The new load starts from an empty list, which the control shows on ListEmpty (it may
			// come before the control's OnLoad); the collection update events are for batches.
			clearLoaded();
			var old = items;
			items = createItemsView();
			ListEmpty?.Invoke(this, EventArgs.Empty);
			old?.Dispose();

			if (owner == null || DesignMode)
			{
				provider.Request = null;
				return;
			}

			var providers = new List<BaseHistoryProvider<ICommunicationItem>>();
			if ((typeFilter & CommunicationHistoryFilterOut.Email) == 0)
				providers.Add(new EmailHistoryProvider(Program.AccountManager));
			if ((typeFilter & CommunicationHistoryFilterOut.Call) == 0)
				providers.Add(new SkypeCallsProvider());
			if ((typeFilter & CommunicationHistoryFilterOut.IM) == 0)
				providers.Add(new SkypeChatProvider());

			provider.Request = new HistoryRequest<ICommunicationItem>(this, providers, owner, textFilter,
				(typeFilter & CommunicationHistoryFilterOut.Outgoing) == 0, (typeFilter & CommunicationHistoryFilterOut.Incoming) == 0,
				(typeFilter & CommunicationHistoryFilterOut.IncludeOtherPeopleConversations) != 0, (typeFilter & CommunicationHistoryFilterOut.IncludeWholeDomain) != 0, useCanonicalSearch);
		}

		private void provider_NewItems(object sender, HistoryItemsEventArgs<ICommunicationItem> e)
		{
			loadedViews.Add(e.Items);
			foreach (ICommunicationItem item in e.Items)
				loadedItems.Add(item);

			replaceItems();
			ListUpdated?.Invoke(this, EventArgs.Empty);
		}

		private void provider_WorkCompleted(object sender, HistoryCompletedEventArgs<ICommunicationItem> e)
		{
			ListComplete?.Invoke(this, EventArgs.Empty);
		}

		// Items is rebuilt from the loaded items in the current sort order.
		private void replaceItems()
		{
			BeforeCollectionUpdate?.Invoke(this, EventArgs.Empty);
			var old = items;
			items = createItemsView();
			old?.Dispose();
			AfterCollectionUpdate?.Invoke(this, EventArgs.Empty);
		}

		private ListCollectionView<ICommunicationItem> createItemsView()
		{
			int direction = sortOrder == HistorySortOrder.Ascending ? 1 : -1;
			return new ListCollectionView<ICommunicationItem>(new List<ICommunicationItem>(loadedItems), this,
				item => new SortKey(item.Date, new IComparable[] { item.Date }),
				(a, b) => direction * Comparer<IComparable>.Default.Compare(a.Keys[0], b.Keys[0]));
		}

		private void clearLoaded()
		{
			foreach (var view in loadedViews)
				view.Dispose();
			loadedViews.Clear();
			loadedItems.Clear();
		}

		#region IUIDispatcher Members

		public bool CheckAccess()
		{
			return Marshalling.InvokeForm == null || !Marshalling.InvokeForm.InvokeRequired;
		}

		public void Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			if (CheckAccess())
				methodDelegate.DynamicInvoke(parameters);
			else
				Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () => methodDelegate.DynamicInvoke(parameters));
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				provider.Dispose();
				clearLoaded();
				items?.Dispose();
				items = null;
			}
			base.Dispose(disposing);
		}
	}
}
