using RenriVel.UI.Categories;

namespace RenriVel.UI.Controls {
	public partial class controlConversations : controlConversationsNonGenericParent, ICategoryGroupEditable {
	}
}
