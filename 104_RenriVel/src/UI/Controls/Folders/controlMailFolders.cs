using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Folders;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Mail folder tree: on top of the folder tree it keeps the count each node shows (the unread
	/// messages, or all of them where the node counts all) and refreshes it when messages of the
	/// node's folders arrive, go or change.
	/// </summary>
	public class controlMailFolders : controlFolders
	{
		/// <summary>
		/// Raised after the count of a node was computed again.
		/// </summary>
		public class RefreshedNodeCaptionEventArgs : EventArgs
		{
			public RefreshedNodeCaptionEventArgs(FolderTreeNode node, FolderCount count)
			{
				Node = node;
				Count = count;
			}

			public FolderTreeNode Node { get; }

			public FolderCount Count { get; }
		}

		public event EventHandler<RefreshedNodeCaptionEventArgs> RefreshedNodeCaption;

		private readonly Dictionary<FolderTreeNode, FolderCount> nodeCounts = new Dictionary<FolderTreeNode, FolderCount>();
		private readonly HashSet<Folder> watchedFolders = new HashSet<Folder>();

		public controlMailFolders()
		{
			DefaultFolderType = FolderType.Mail;
		}

		/// <summary>
		/// The count shown beside the node; FolderCount.None when it shows none.
		/// </summary>
		public FolderCount GetNodeCount(FolderTreeNode node)
		{
			return node != null && nodeCounts.TryGetValue(node, out var count) ? count : FolderCount.None;
		}

		/// <summary>
		/// Computes the node's count again and tells the listeners. Drafts-like nodes count all
		/// messages; a highlighted node reports unread recent mail as UnreadRecent.
		/// </summary>
		public void RefreshNodeCaption(FolderTreeNode node)
		{
			var folder = node?.Folder;
			if (folder == null || (folder.Type & FolderType.Mail) == 0)
				return;
			WatchFolder(folder);
			FolderCount count;
			if (node is SpecialFolderTreeNode special && !special.ShowUnreadCounts)
				count = FolderCount.None;
			else if (node.CountAll)
				count = FolderCount.All(folder.MailItems.GetCount(null));
			else
			{
				int unread = folder.MailItems.CountUnseen;
				count = node.CountHighlight && unread > 0 && folder.MailItems.CountRecent > 0
					? new FolderCount(unread, FolderCountKind.UnreadRecent)
					: FolderCount.Unread(unread);
			}
			nodeCounts[node] = count;
			if (node.TreeView != null)
				treeView.InvalidateNode(node);
			RefreshedNodeCaption?.Invoke(this, new RefreshedNodeCaptionEventArgs(node, count));
		}

		/// <summary>
		/// A mail folder node gets its count when it is made and whenever its folder changes.
		/// </summary>
		protected override void SpecializeFolderNode(FolderTreeNode folderNode, string changedPropertyName = null)
		{
			base.SpecializeFolderNode(folderNode, changedPropertyName);
			RefreshNodeCaption(folderNode);
		}

		/// <summary>
		/// Empties the Deleted folder of the selected folder's account, after asking.
		/// </summary>
		public virtual void EmptyDeletedFolder()
		{
			var account = SelectedFolder?.Account;
			var deleted = account?.GetSpecialFolder(SpecialFolderType.DeleteFolder, false);
			if (deleted != null)
				EmptyFolder(deleted, RenriVel.Resources.UI.Controls_base.EmptyFolder, RenriVel.Resources.UI.Controls_base.AreYouSureYouWantToEmpty,
					RenriVel.Resources.UI.Controls_base.EmptyingFolder);
		}

		/// <summary>
		/// The nodes whose count a change of this message can alter.
		/// </summary>
		protected virtual void TryGetNodesFromMail(MailItem mail, Dictionary<FolderTreeNode, object> nodes)
		{
			if (mail?.Folder == null)
				return;
			foreach (var node in TryGetNodesFromFolder(mail.Folder, true))
				nodes.TryAdd(node, null);
		}

		/// <summary>
		/// The nodes that show this folder.
		/// </summary>
		protected virtual IEnumerable<FolderTreeNode> TryGetNodesFromFolder(Folder folder, bool exact = false)
		{
			if (folder != null && folderToNode.TryGetValue(folder, out var node))
				yield return node;
		}

		private void WatchFolder(Folder folder)
		{
			if (!watchedFolders.Add(folder))
				return;
			folder.MailItems.NewItems += MailItems_Changed;
			folder.MailItems.RemoveItems += MailItems_Changed;
			folder.MailItems.RefreshItems += MailItems_Refreshed;
		}

		private void MailItems_Refreshed(object sender, ItemPropertyChangedEventArgs<MailItem> e)
		{
			MailItems_Changed(sender, e);
		}

		private void MailItems_Changed(object sender, ItemEventArgs<MailItem> e)
		{
			var nodes = new Dictionary<FolderTreeNode, object>();
			foreach (var mail in e.Items)
				TryGetNodesFromMail(mail, nodes);
			if (nodes.Count == 0)
				return;
			this.SafeBeginInvoke(() =>
			{
				foreach (var node in nodes.Keys)
					if (node.TreeView != null)
						RefreshNodeCaption(node);
			});
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach (var folder in watchedFolders)
				{
					folder.MailItems.NewItems -= MailItems_Changed;
					folder.MailItems.RemoveItems -= MailItems_Changed;
					folder.MailItems.RefreshItems -= MailItems_Refreshed;
				}
				watchedFolders.Clear();
				nodeCounts.Clear();
			}
			base.Dispose(disposing);
		}
	}
}
