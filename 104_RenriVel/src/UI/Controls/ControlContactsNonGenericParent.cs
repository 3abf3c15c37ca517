/*
 * Fixes the generic categorizable list control to contact items and their collection as a
 * non-generic class.
 */
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Controls
{
    public class ControlContactsNonGenericParent : controlCategorizableItemList<ContactItem, ContactItemCollection>
    {
        public ControlContactsNonGenericParent()
        {
        }
    }
}
