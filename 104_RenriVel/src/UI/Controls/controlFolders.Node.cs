/*
 * Adds folder-tree behaviour to the folders control: a sequence of the folders the control maps to
 * tree nodes, and drop handling for category nodes. When an item is dropped on a category node
 * that has no folder of its own, the handler gathers the mail or contact items from the drag data,
 * or from a dragged folder node, and tags them with the node's category.
 */
using System;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using RenriVel.Common.UI.Controls;
using RenriVel.Mail;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Forms;
using RenriVel.UI.DataObjects;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Application.Schedule;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls
{
	#region Partial class: controlFolders
	public partial class controlFolders : AutomationViewUserControl {
		#region Properties.
		/// <summary>
		/// Yields the keys of folderToNode lazily, so each enumeration reads the current map; a
		/// null map gives an empty sequence.
		/// </summary>
		IEnumerable<Folder> ValidFolders {
			get {
				if (this.folderToNode == null)
					yield break;
				foreach (var folder in this.folderToNode.Keys)
					yield return folder;
			}
		}
		#endregion
		#region Node classes.

		protected partial class CategorySpecialFolderTreeNode : SpecialFolderTreeNode
		{
			public override void DragDrop(DragEventArgs e)
			{
				// A node that has a folder uses the base drop handling instead of tagging.
				if (Folder != null)
				{
					base.DragDrop(e);
					return;
				}
				// The tagging runs as a long operation; the body ignores its cancellation token.
				FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.ModifyingItems, cancellationToken =>
				{
					IEnumerable<MailItem> mailItems = null;
					IEnumerable<ContactItem> contactItems = null;
					if (MailDataObject.IsMailDataObject(e.Data))
						mailItems = MailDataObject.GetMails(e.Data).OfType<MailItem>();
					else if (ContactDataObject.IsContactDataObject(e.Data))
						contactItems = ContactDataObject.GetContacts(e.Data).OfType<ContactItem>();
					else
					{
						FolderTreeNode node = null;
						// FolderTreeNode is tried before SpecialFolderTreeNode.
						if (e.Data.GetDataPresent(typeof(FolderTreeNode)))
							node = (FolderTreeNode) e.Data.GetData(typeof(FolderTreeNode));
						else if (e.Data.GetDataPresent(typeof(SpecialFolderTreeNode)))
							node = (SpecialFolderTreeNode) e.Data.GetData(typeof(SpecialFolderTreeNode));
						if (node != null)
						{
							Folder folder = node.Folder;
							if (folder != null)
							{
								// Type is a flag set, so a folder holding both kinds supplies both
								// lists.
								if ((folder.Type & FolderType.Mail) > 0)
									mailItems = folder.MailItems;
								if ((folder.Type & FolderType.Contact) > 0)
									contactItems = folder.ContactItems;
							}
						}
					}
					// Each kind is tagged only when items were found and this node's folder type
					// has that kind's flag.
					if ((mailItems != null) && ((Folder.Type & FolderType.Mail) != 0))
						Folder.MailItems.AddItemsCategories(mailItems, new[] { CategoryName });
					if ((contactItems != null) && ((Folder.Type & FolderType.Contact) != 0))
						Folder.ContactItems.AddItemsCategories(contactItems, new[] { CategoryName });
				});
			}
		}

		protected interface IPriorityTreeNode
		{
			Int32 Priority {
				get;
			}
		}
		#endregion
	}
	#endregion
}
