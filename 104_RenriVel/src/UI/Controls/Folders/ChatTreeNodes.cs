using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Contact;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;
using TreeNodeCollection = RenriVel.Common.UI.Controls.ControlTreeView.TreeNodeCollection;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// A special chat folder of an account (chats, channels, favourites, invitations...). It
	/// shows the number of unread chats beside its name; -1 marks a collapsed folder that still
	/// holds unread chats.
	/// </summary>
	public class ChatTreeNode : TreeNodeEx, IIMAccountNode
	{
		private readonly string displayName;
		private int unreadCount;

		public ChatTreeNode(ControlFoldersBase control, IIMAccount account, ChatSpecialFolderType type, string displayName)
			: base(control, displayName)
		{
			IMAccount = account;
			Type = type;
			this.displayName = displayName;
		}

		public IIMAccount IMAccount { get; }

		public ChatSpecialFolderType Type { get; }

		public int UnreadCount => unreadCount;

		public void SetUnreadCount(int count)
		{
			if (unreadCount == count)
				return;
			unreadCount = count;
			RefreshText();
		}

		/// <summary>Sets the node's text again: its name with the unread count.</summary>
		public void RefreshText()
		{
			Text = unreadCount > 0 ? $"{displayName} ({unreadCount})" : unreadCount < 0 ? $"{displayName} (*)" : displayName;
		}

		/// <summary>
		/// Whether any chat below these nodes, also below "more" nodes and groups, is unread.
		/// </summary>
		public static bool HasUnreadNode(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node is ChatUserTreeNode user && user.HasUnread)
					return true;
				if (node.Nodes.Count > 0 && HasUnreadNode(node.Nodes))
					return true;
			}
			return false;
		}
	}

	/// <summary>
	/// A chat contact (person, group chat or channel) of an account.
	/// </summary>
	/// <summary>
	/// A contact's node that stands in the tree only for the time being; when the contacts are
	/// placed again it is taken out and the contact gets its real node.
	/// </summary>
	public class TempTreeNode : ChatUserTreeNode
	{
		public TempTreeNode(ControlFoldersBase control, IIMAccount account, ContactItem contact)
			: base(control, account, contact)
		{
		}
	}

	public class ChatUserTreeNode : TreeNodeEx, IIMAccountNode, IChatContactNode
	{
		public ChatUserTreeNode(ControlFoldersBase control, IIMAccount account, ContactItem contact)
			: base(control, contact.Caption ?? string.Empty)
		{
			IMAccount = account;
			Contact = contact;
		}

		public IIMAccount IMAccount { get; }

		public ContactItem Contact { get; }

		/// <summary>
		/// The unread text drawn beside the contact; empty when nothing is unread.
		/// </summary>
		public string UnreadCount
		{
			get
			{
				int count = Contact.PrimaryIM?.UnreadCount ?? 0;
				return count > 0 ? count.ToString() : string.Empty;
			}
		}

		public bool HasUnread => (Contact.PrimaryIM?.UnreadCount ?? 0) != 0;

		/// <summary>
		/// A new node for the same contact, to put it under another parent.
		/// </summary>
		public virtual ChatUserTreeNode Clone()
		{
			var clone = new ChatUserTreeNode(parentControl, IMAccount, Contact);
			clone.Text = Text;
			clone.Tag = Tag;
			return clone;
		}
	}

	/// <summary>
	/// A team of an account; its channels are listed below it.
	/// </summary>
	public class ChatTeamTreeNode : TreeNodeEx, IIMAccountNode, IChatContactNode
	{
		public ChatTeamTreeNode(ControlFoldersBase control, IIMAccount account, ContactItem contact)
			: base(control, contact.Caption ?? string.Empty)
		{
			IMAccount = account;
			Contact = contact;
		}

		public IIMAccount IMAccount { get; }

		public ContactItem Contact { get; }
	}

	/// <summary>
	/// A contact group of an account; the NoGroup node gathers the contacts without a group and
	/// sorts after the named groups.
	/// </summary>
	public class ChatGroupTreeNode : TreeNodeEx, IIMAccountNode
	{
		public ChatGroupTreeNode(ControlFoldersBase control, IAccount account, string name, bool noGroup)
			: base(control, name)
		{
			Account = account;
			NoGroup = noGroup;
		}

		public IAccount Account { get; }

		public IIMAccount IMAccount => Account as IIMAccount;

		public bool NoGroup { get; }
	}
}
