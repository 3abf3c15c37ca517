/*
 * Exposes one contact card of the business-card list to UI Automation as a list item. Each
 * instance holds only its contact, the root provider that created it and an id. Bounds, focus,
 * visibility and position are computed on demand from the root's owner control. Sibling navigation
 * finds neighbouring contacts in the owner's item list and asks the root for their providers, so
 * clients get back the root's cached instances. Focus, select, add and remove requests all work by
 * setting the owner's FocusedItem.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Automation;
using RenriVel.Collections;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using RenriVel.Storage.Application.Contact;
using RenriVel.VObject;


namespace RenriVel.UI.Controls.Automation
{
	class BusinessCardAutomationProvider : IRawElementProviderFragment, IRawElementProviderSimple, IScrollItemProvider, ISelectionItemProvider
	{
		/// <summary>
		/// The contact this element represents; it is matched against the owner's FocusedItem with
		/// Equals and located in AllItems with IndexOf.
		/// </summary>
		ContactItem contact;
		ControlContactBusinessCardsAutomationProvider root;
		/// <summary>
		/// Assigned by the root from its counter and used as the second part of the runtime id, so
		/// each provider the root creates gets a different value.
		/// </summary>
		int id;
        public UiaRect BoundingRectangle
        {
            get
            {
				// getItemBounds gives a client-relative rectangle, and UIA expects screen
				// coordinates, so only the location is translated: an item at (10,20) in a control
				// whose client origin is at (300,400) on screen reports (310,420) with the same
				// size.
				Rectangle r = root.Owner.getItemBounds(contact);
				return new Rectangle( (root.Owner as Control).PointToScreen(r.Location), r.Size).ToUiaRect();
			}
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get { return root; }
        }

        public ProviderOptions ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider|ProviderOptions.UseComThreading; }
        }

        public IRawElementProviderSimple HostRawElementProvider
        {
            get { return null; }
        }

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        [return: MarshalAs(UnmanagedType.IUnknown)]
        public object GetPatternProvider(int patternId)
        {
			if (patternId == UIAutomationPatternIDs.ScrollItemPattern ||
				patternId == UIAutomationPatternIDs.SelectionItemPattern ||
				patternId == UIAutomationPatternIDs.InvokePattern)
                return this;
            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == UiaElementPropertyIds.UIA_ControlTypePropertyId)
                return UiaControlTypeIds.UIA_ListItemControlTypeId;
            if (propertyId ==  UiaElementPropertyIds.UIA_NamePropertyId)
                return contact.Name.DisplayName;
            if (propertyId == UiaElementPropertyIds.UIA_IsKeyboardFocusablePropertyId)
                return true;
            if (propertyId == UiaElementPropertyIds.UIA_HasKeyboardFocusPropertyId)
				return (root.Owner as Control).Focused && contact.Equals(root.Owner.FocusedItem);
            if (propertyId ==  UiaElementPropertyIds.UIA_IsEnabledPropertyId)
                return true;
            if (propertyId == UiaElementPropertyIds.UIA_IsOffscreenPropertyId)
				return !(root.Owner as Control).Visible || !root.Owner.isItemVisible(contact);
            if (propertyId == UiaElementPropertyIds.UIA_PositionInSetPropertyId)
				return root.Owner.AllItems.IndexOf(contact)+1;
            if (propertyId == UiaElementPropertyIds.UIA_SizeOfSetPropertyId)
				return root.Owner.ItemsCount;
            return null;
        }

        public int[] GetRuntimeId()
        {
			return new int[] { 3, id };
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
			int index;
			switch(direction)
			{
				case NavigateDirection.PreviousSibling:
					index = root.Owner.AllItems.IndexOf(contact);
					// The index >= 1 test rules out both the first item and a contact that is no
					// longer in the list (-1).
					if (index >= 1)
						return root.getProviderForContact(root.Owner.AllItems[index - 1]);
					break;
				case NavigateDirection.NextSibling:
					index = root.Owner.AllItems.IndexOf(contact);
					// With ItemsCount 5, index 4 is the last card and falls through to null; -1 is
					// excluded as well.
					if (index >= 0 && index < root.Owner.ItemsCount - 1)
						return root.getProviderForContact(root.Owner.AllItems[index + 1]);
					break;
				case NavigateDirection.Parent:
					// Child directions are not handled, so a card reports no children.
					return root;
			}
            return null;
        }

        public void SetFocus()
        {
			root.Owner.FocusedItem = contact;
        }

        public void ScrollIntoView()
        {
			root.Owner.ScrollToItem(contact);
        }

        public bool IsSelected
        {
			get { return root.Owner.SelectedItems.Contains(contact); }
        }

        public IRawElementProviderSimple SelectionContainer
        {
            get { return root; }
        }

        public void AddToSelection()
        {
            // Adding and selecting both move the focus to this card, matching the root's
            // single-selection answer.
            root.Owner.FocusedItem = contact;
        }

        public void RemoveFromSelection()
        {
           // Clears the focused item whichever card currently holds it.
           root.Owner.FocusedItem = null;
        }

        public void Select()
        {
            root.Owner.FocusedItem = contact;
        }

		/// <summary>
		/// Instances are created by the root's getProviderForContact, which supplies the id and
		/// caches the result.
		/// </summary>
		public BusinessCardAutomationProvider(ControlContactBusinessCardsAutomationProvider root, ContactItem contact, int id)
		{
			this.contact = contact;
			this.root = root;
			this.id = id;
		}
	}
}
