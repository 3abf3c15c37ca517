using System.Collections.Generic;
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Views;

namespace RenriVel.UI.Controls.Folders;

public partial class controlChatFolders
{
	private const int AVATAR_SIZE = 32;

	/// <summary>The tree node of each IM account shown.</summary>
	private readonly Dictionary<IIMAccount, ChatAccountTreeNode> accountToNodes = new Dictionary<IIMAccount, ChatAccountTreeNode>();

	/// <summary>The tree node of each contact shown.</summary>
	private readonly Dictionary<ContactItem, ChatUserTreeNode> userToNodes = new Dictionary<ContactItem, ChatUserTreeNode>();

	/// <summary>The contact view each account's contact nodes are built from.</summary>
	private readonly Dictionary<IIMAccount, ICollectionView<ContactItem>> accountContactViews = new Dictionary<IIMAccount, ICollectionView<ContactItem>>();

	/// <summary>A node whose re-sort waits until the selection has left it.</summary>
	private TreeNodeEx nodeToResortAfterSelection;

	/// <summary>Index of the authorization item in the context menu; -1 while it is not there.</summary>
	private int authorizationMenuItemPosition = -1;

	/// <summary>The warning icon of an account node, plain and under the mouse.</summary>
	private Image warningImg;

	private Image warningImgHover;

	/// <summary>The node whose warning icon the mouse is over.</summary>
	private FolderTreeNode lastHoveredNode;
}
