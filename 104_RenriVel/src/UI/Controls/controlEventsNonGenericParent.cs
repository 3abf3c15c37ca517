/*
 * Binds the categorizable item list to event items as a non-generic class.
 */
using System.Runtime.Versioning;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    public class controlEventsNonGenericParent : controlCategorizableItemList<Storage.Application.Event.EventItem>
    {
    }
}
