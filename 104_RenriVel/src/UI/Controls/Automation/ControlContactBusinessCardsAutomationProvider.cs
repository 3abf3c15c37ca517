/*
 * Acts as the UI Automation root for the business-card contact control and presents it as a list
 * whose children are per-contact item providers. getProviderForContact is the only place item
 * providers are made. It reuses a cached provider for each contact and gives each new one the next
 * id, so repeated queries return the same element. Hit testing, focus, first and last child
 * navigation and selection all turn the owner's state into contacts and then pass them through
 * that method. Handlers attached in the constructor raise UIA focus-changed and structure-changed
 * events when the owner changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.UI;
using RenriVel.Collections;
using RenriVel.Common.UI.Automation;
using RenriVel.Storage.Application.Contact;
using RenriVel.VObject;
using RenriVel.UI.Controls.Contact;


namespace RenriVel.UI.Controls.Automation
{
	public class ControlContactBusinessCardsAutomationProvider : UiaRootControlBase<ControlContactBusinessCards> , IScrollProvider, ISelectionProvider
	{
		/// <summary>
		/// One provider per contact, so the same element and runtime id come back each time a
		/// contact is looked up.
		/// </summary>
		private WeakDictionary<ContactItem, BusinessCardAutomationProvider> cachedProviders = new WeakDictionary<ContactItem, BusinessCardAutomationProvider>();

		/// <summary>
		/// Incremented before each new provider is created, so the first id is 1; the shown code
		/// never resets it.
		/// </summary>
		int idCounter;

		[return: MarshalAs(UnmanagedType.IUnknown)]
		public override object GetPatternProvider(int patternId)
		{
			if (patternId == UIAutomationPatternIDs.ScrollPattern ||
				patternId == UIAutomationPatternIDs.SelectionPattern)
				return this;
			else
				return base.GetPatternProvider(patternId);
		}

		public override IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			// UIA passes screen coordinates as doubles; they are truncated (310.7 becomes 310) and
			// converted to client coordinates before the hit test, and a miss returns null.
			ContactItem item = Owner.GetItemByPosition(Owner.PointToClient(new System.Drawing.Point((int)x, (int)y)));
			if (item != null)
			{
				return getProviderForContact(item);
			}
			return null;
		}

		public override IRawElementProviderFragment GetFocus()
		{
			// A null FocusedItem yields null through getProviderForContact.
			return getProviderForContact(Owner.FocusedItem);
		}

		public override IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			switch(direction)
			{
				case NavigateDirection.FirstChild:
                    // The count check avoids calling GetItem(0) or GetItem(-1) on an empty list.
                    if (Owner.ItemsCount > 0)
                        return getProviderForContact(Owner.GetItem(0));
					break;
				case NavigateDirection.LastChild:
					if (Owner.ItemsCount > 0)
                        return getProviderForContact(Owner.GetItem(Owner.ItemsCount - 1));
					break;
			}
            return null;
		}

        public double HorizontalScrollPercent 
        {
            get 
            {
				// -1 is the UIA value for "no scrolling" on this axis.
				if (!HorizontallyScrollable)
					return -1;
				int max = Owner.ClientSize.Width;
				if (max <= 0)
					return 0;
				// The scroll value is divided by the client width, e.g. 150 / 600 gives 0.25.
				return (double)Owner.HScrollInfo.Value / max; 
			}
        }

        public double VerticalScrollPercent 
        { 
            get 
            {
				if (!VerticallyScrollable)
					return -1;
				int max = Owner.ClientSize.Height;
				if (max <= 0)
					return 0;
				return (double)Owner.VScrollInfo.Value / max; 
			}
        }

        public double HorizontalViewSize
        {
            get 
            {
				if (!HorizontallyScrollable)
					return 100;
				// Visible share as a percentage, e.g. LargeChange 200 over MaxValue 800 gives 25.
				return (double)Owner.HScrollInfo.LargeChange / Owner.HScrollInfo.MaxValue * 100;
			}
        }

        public double VerticalViewSize
        {
            get 
            {
				if (!VerticallyScrollable)
					return 100;
				return (double)Owner.VScrollInfo.LargeChange / Owner.VScrollInfo.MaxValue * 100;
			}
        }

        public bool HorizontallyScrollable
        {
			// An axis counts as scrollable only when its bar is both visible and enabled.
			get { return Owner.HScrollInfo.Visible ? Owner.HScrollInfo.Enabled : false; }
        }

        public bool VerticallyScrollable 
        {
			get { return Owner.VScrollInfo.Visible ? Owner.VScrollInfo.Enabled : false;  }
        }

        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
        }


        public bool CanSelectMultiple
        {
			get { return false; }
        }

        public bool IsSelectionRequired
        {
            get { return false; }
        }

        public IRawElementProviderSimple[] GetSelection()
        {
			// Returns null rather than an empty array when nothing is selected.
			if (Owner.SelectedItems.Count > 0)
			{
				List<IRawElementProviderSimple> simples = new List<IRawElementProviderSimple>();
				foreach (ContactItem item in Owner.SelectedItems)
				{
					simples.Add(getProviderForContact(item));
				}
				return simples.ToArray();
			}
			return null;
        }

		public ControlContactBusinessCardsAutomationProvider(ControlContactBusinessCards owner)
			: base(owner, UiaControlTypeIds.UIA_ListControlTypeId)
		{
            // These subscriptions are what drive the automation events raised below.
            owner.FocusedItemChanged += new EventHandler(Owner_FocusedItemChanged);
            owner.ItemsCountChanged += new EventHandler<ItemsCountChangedEventArgs>(Owner_ItemsCountChanged);
			owner.GotFocus += new EventHandler(Owner_GotFocus);
		}

		private void Owner_ItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
		{
			// Raised without first checking for listeners, unlike the focus event.
			WinApi.Win32.UiaRaiseAutomationEvent(this, UIAControlEventIds.UIA_StructureChangedEventId);
		}

        private void Owner_GotFocus(object sender, EventArgs e)
        {
            raiseFocusChange();
        }

		private void Owner_FocusedItemChanged(object sender, EventArgs e)
		{
			raiseFocusChange();
		}

		private void raiseFocusChange()
		{
			// The provider is fetched before the checks, so a provider may be created and cached
			// even when no event is raised.
			BusinessCardAutomationProvider itemProvider = getProviderForContact(Owner.FocusedItem);
			if (!Owner.IsDisposed && itemProvider != null && AutomationInteropProvider.ClientsAreListening)
				WinApi.Win32.UiaRaiseAutomationEvent(itemProvider, UIAControlEventIds.UIA_AutomationFocusChangedEventId);
		}

		internal BusinessCardAutomationProvider getProviderForContact(ContactItem contact)
		{
			if (contact == null)
				return null;
			BusinessCardAutomationProvider result;
			if (cachedProviders.TryGetValue(contact, out result))
				return result;
			// The counter is incremented only on a cache miss, which keeps the id stable for a
			// contact whose provider is still cached.
			idCounter++;
			result = new BusinessCardAutomationProvider(this, contact, idCounter);
			cachedProviders[contact] = result;
			return result;
		}

	}
}
