/*
 * Binds the generic item-card control with folder support to contact items, giving a non-generic
 * subclass with a parameterless constructor.
 */
using RenriVel.Contact;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Contact
{
    public class ControlContactBusinessCardsNonGenericParent() : ControlItemCardsWithFolder<RenriVel.Storage.Application.Contact.ContactItem>();
}
