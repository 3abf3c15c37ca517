/*
 * Exposes one business card of the contacts control to UI Automation as an invokable element; its
 * Invoke opens the contact in the owning ControlContactBusinessCards.
 */
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.Automation;
using System.Runtime.InteropServices;
using System.Windows.Automation.Provider;

namespace RenriVel.UI.Controls.Contact.Automation;

internal class BusinessCardAutomationProvider : CardAutomationProvider<ContactItem>, IInvokeProvider
{
	private readonly ContactItem contact;
	private readonly ControlContactBusinessCardsAutomationProvider root;

	[return: MarshalAs(UnmanagedType.IUnknown)]
	public override object GetPatternProvider(int patternId)
	{
		// For pattern 10000 this object itself is the provider, so its Invoke is used; other
		// patterns go to the base.
		if (patternId == 10000)
		{
			return this;
		}
		return base.GetPatternProvider(patternId);
	}

	public override object GetPropertyValue(int propertyId)
	{
		// Property 30005 is answered with the contact's display name.
		if (propertyId == 30005)
		{
			return this.contact.Name.DisplayName;
		}
		return base.GetPropertyValue(propertyId);
	}

	public void Invoke()
	{
		if (this.contact != null)
		{
			((ControlContactBusinessCards)this.root.Owner).OpenContactItem(this.contact);
		}
	}

	public BusinessCardAutomationProvider(ControlContactBusinessCardsAutomationProvider root, ContactItem contact, int id)
		: base(root, contact, id)
	{
		this.contact = contact;
		this.root = root;
	}
}
