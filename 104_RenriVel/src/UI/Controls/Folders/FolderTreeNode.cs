using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Tree node of one physical or logical folder. This is the node the older
	/// RenriVel.UI.Controls.controlFolders nests; here it serves every ControlFoldersBase.
	/// </summary>
	public class FolderTreeNode : TreeNodeEx, IPriorityTreeNode, IDropTreeNode
	{
		private Folder folder;
		private string virtualPath;
		internal bool hasDummyChildren;
		private int priority;

		public FolderTreeNode(ControlFoldersBase control, Folder folder)
			: this(control, folder, folder.DisplayName)
		{
		}

		public FolderTreeNode(ControlFoldersBase control, Folder folder, string displayName)
			: base(control, displayName)
		{
			this.folder = folder;
			// Only this class's part of the look is applied here; subclasses apply theirs once
			// their own fields are set.
			ApplyFolderAppearance();
			OriginalDisplayName = folder.DisplayName;
		}

		public virtual int Priority
		{
			get { return priority; }
			set { priority = value; }
		}

		/// <summary>
		/// Gets the physical or logical folder.
		/// </summary>
		public Folder Folder
		{
			get { return folder; }
			protected internal set { folder = value; }
		}

		/// <summary>
		/// The path the node is known by in the settings (the selected folder, the expanded
		/// nodes): the folder's path, unless a node that stands for no stored folder (a tag, an
		/// attachment type) sets its own.
		/// </summary>
		public string VirtualPath
		{
			get { return virtualPath ?? folder?.Path; }
			set { virtualPath = value; }
		}

		/// <summary>
		/// Gets the account that owns the folder.
		/// </summary>
		public IAccountWithFolder Account => folder?.Account;

		/// <summary>
		/// Gets the view provider for this folder.
		/// </summary>
		public IViewProvider ViewProvider
		{
			get { return folder; }
		}

		/// <summary>
		/// Gets or sets the display name of the node. Allow editing.
		/// </summary>
		public string OriginalDisplayName { get; set; }

		public virtual string DisplayName
		{
			get { return Folder.DisplayName; }
			// The name comes from the folder, so setting it through the node is not supported.
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Whether the count balloon shows all items instead of the unread ones.
		/// </summary>
		public virtual bool CountAll => false;

		/// <summary>
		/// Whether the count balloon is drawn highlighted.
		/// </summary>
		public virtual bool CountHighlight => false;

		/// <summary>
		/// NoSelect folders are greyed out, but a Root folder keeps its normal look.
		/// </summary>
		public override void ResetAppearance()
		{
			base.ResetAppearance();
			ApplyFolderAppearance();
		}

		private void ApplyFolderAppearance()
		{
			if ((folder.dataObject.Flags & RenriVel.Storage.FolderFlags.NoSelect) != 0 &&
				(folder.SpecialType != SpecialFolderType.AccountRoot))
			{
				NodeFont = parentControl.FontNoSelect;
				ForeColor = SystemColors.GrayText;
			}
			ImageList = parentControl.GetFolderImage(this);
		}

		private bool showWarning;
		/// <summary>
		/// Gets or sets whether the warning triangle should be shown.
		/// </summary>
		public bool ShowWarning
		{
			get { return showWarning; }
			set
			{
				if (showWarning != value)
				{
					showWarning = value;
					ReportPropertyChanged("ShowWarning");
				}
			}
		}

		private bool warningHover;
		/// <summary>
		/// Gets or sets whether the mouse is over the warning triangle.
		/// </summary>
		public bool WarningHover
		{
			get { return warningHover; }
			set
			{
				if (warningHover != value)
				{
					warningHover = value;
					ReportPropertyChanged("WarningHover");
				}
			}
		}

		private Rectangle warningBounds;
		/// <summary>
		/// Gets or sets the bounds of the warning triangle for hit testing.
		/// </summary>
		public Rectangle WarningBounds
		{
			get { return warningBounds; }
			set
			{
				if (warningBounds != value)
				{
					warningBounds = value;
					ReportPropertyChanged("WarningBounds");
				}
			}
		}

		private static FolderTreeNode GetDraggedNode(IDataObject data)
		{
			if (data.GetDataPresent(typeof(TreeNodeDataObject)))
				return ((TreeNodeDataObject)data.GetData(typeof(TreeNodeDataObject)))?.Node as FolderTreeNode;
			return null;
		}

		/// <summary>
		/// Mails and contacts can be dropped into a folder that holds them; Ctrl copies, a plain
		/// drag moves. A dragged folder can be moved under another folder of the same kind.
		/// </summary>
		public virtual void DragOver(DragEventArgs e)
		{
			bool copy = (e.KeyState & 8) != 0;
			if (folder == null || (folder.dataObject.Flags & RenriVel.Storage.FolderFlags.NoSelect) != 0)
			{
				e.Effect = DragDropEffects.None;
			}
			else if (MailDataObject.IsMailDataObject(e.Data))
			{
				e.Effect = (folder.Type & FolderType.Mail) != 0
					? (copy ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None;
			}
			else if (ContactDataObject.IsContactDataObject(e.Data))
			{
				e.Effect = (folder.Type & FolderType.Contact) != 0
					? (copy ? DragDropEffects.Copy : DragDropEffects.Move) : DragDropEffects.None;
			}
			else if (GetDraggedNode(e.Data) is { } dragged && dragged.Folder != null)
			{
				// A folder cannot be dropped on itself or below itself.
				bool ownSubtree = false;
				for (var n = (RenriVel.Common.UI.Controls.ControlTreeView.TreeNode)this; n != null; n = n.Parent)
					if (n == dragged)
						ownSubtree = true;
				e.Effect = !ownSubtree && dragged.Parent != this && (dragged.Folder.Type & folder.Type) != 0
					? DragDropEffects.Move : DragDropEffects.None;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		public virtual void DragDrop(DragEventArgs e)
		{
			if (folder == null || e.Effect == DragDropEffects.None)
				return;
			bool move = e.Effect == DragDropEffects.Move;
			if (MailDataObject.IsMailDataObject(e.Data) && (folder.Type & FolderType.Mail) != 0)
			{
				var mails = MailDataObject.GetMails(e.Data).OfType<MailItem>().Where(m => m.Folder != folder).ToList();
				if (mails.Count == 0)
					return;
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.ModifyingItems, cancellationToken =>
				{
					mails.ForEachFolder((f, items) =>
					{
						if (move)
							f.MailItems.MoveRange(items, folder, cancellationToken);
						else
							f.MailItems.CopyRange(items, folder, cancellationToken);
					});
				});
			}
			else if (ContactDataObject.IsContactDataObject(e.Data) && (folder.Type & FolderType.Contact) != 0)
			{
				var contacts = ContactDataObject.GetContacts(e.Data).OfType<ContactItem>().ToList();
				if (contacts.Count > 0)
					RenriVel.UI.Contacts.CommonOperations.MoveOrCopyToFolder(parentControl, contacts, folder, move);
			}
			else if (GetDraggedNode(e.Data) is { } dragged && dragged.Folder != null && dragged.Folder != folder)
			{
				var source = dragged.Folder;
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.MovingItems, cancellationToken => source.Move(folder, cancellationToken));
			}
		}
	}

	/// <summary>
	/// What a folder tree puts on the clipboard when one of its nodes is dragged.
	/// </summary>
	public class TreeNodeDataObject
	{
		public TreeNodeDataObject(RenriVel.Common.UI.Controls.ControlTreeView.TreeNode node)
		{
			Node = node;
		}

		public RenriVel.Common.UI.Controls.ControlTreeView.TreeNode Node { get; }
	}
}
