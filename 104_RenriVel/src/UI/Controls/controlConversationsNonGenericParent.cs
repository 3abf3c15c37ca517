/*
 * Fixes the generic categorizable list control to conversation items and their collection as one
 * non-generic base type.
 */
using RenriVel.Resources;
using RenriVel.Storage.Application.Conversation;
using RenriVel.UI.Categories;

namespace RenriVel.UI.Controls {
	public class controlConversationsNonGenericParent : controlCategorizableItemList<ConversationItem, ConversationItemCollection> {
		public controlConversationsNonGenericParent() { }
	}
}
