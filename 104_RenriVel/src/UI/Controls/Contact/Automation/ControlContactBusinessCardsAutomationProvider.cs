/*
 * Supplies the contact-specific card provider to the generic item-cards automation provider:
 * CreateCardAutomationProvider wraps a contact and its id counter in a
 * BusinessCardAutomationProvider that points back to this root.
 */
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Controls.Automation;

namespace RenriVel.UI.Controls.Contact.Automation;

public class ControlContactBusinessCardsAutomationProvider : ControlItemCardsAutomationProvider<ContactItem>
{
	public ControlContactBusinessCardsAutomationProvider(ControlContactBusinessCards owner)
		: base(owner)
	{
	}

	protected override CardAutomationProvider<ContactItem> CreateCardAutomationProvider(ContactItem item, int idCounter)
	{
		return new BusinessCardAutomationProvider(this, item, idCounter);
	}
}
