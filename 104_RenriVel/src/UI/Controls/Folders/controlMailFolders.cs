using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Common.UI;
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

		private readonly HashSet<Folder> watchedFolders = new HashSet<Folder>();
		private readonly List<Task> pendingCounts = new List<Task>();

		private bool showRecent = true;
		private bool useConversations;

		public controlMailFolders()
		{
			DefaultFolderType = FolderType.Mail;
		}

		/// <summary>
		/// Whether highlighted nodes report unread recent mail as such (UnreadRecent).
		/// </summary>
		public bool ShowRecent
		{
			get { return showRecent; }
			set
			{
				if (showRecent != value)
				{
					showRecent = value;
					RecountAll();
				}
			}
		}

		/// <summary>
		/// Whether the mail list shows conversations; the counts are taken again when it changes.
		/// </summary>
		public bool UseConversations
		{
			get { return useConversations; }
			set
			{
				if (useConversations != value)
				{
					useConversations = value;
					RecountAll();
				}
			}
		}

		private void RecountAll()
		{
			if (nodesLoaded)
				InvalidateCount(folderToNode.Values.ToList());
		}

		/// <summary>
		/// The count shown beside the node (kept in the node's Tag); FolderCount.None while it is
		/// not known or the node shows none.
		/// </summary>
		public FolderCount GetNodeCount(FolderTreeNode node)
		{
			return node?.Tag as FolderCount ?? FolderCount.None;
		}

		/// <summary>
		/// The count of one node: all messages where the node counts all, else the unread ones; a
		/// highlighted node with unread recent mail reports UnreadRecent.
		/// </summary>
		protected virtual FolderCount ComputeCount(FolderTreeNode node)
		{
			var folder = node.Folder;
			if (folder == null || (folder.Type & FolderType.Mail) == 0)
				return FolderCount.None;
			if (node is SpecialFolderTreeNode special && !special.ShowUnreadCounts)
				return FolderCount.None;
			if (node.CountAll)
				return FolderCount.All(folder.GetMailCount(null));
			int unread = folder.GetMailCount(RenriVel.Storage.Mail.Query.UnreadAndNotSnoozedQuery.Query);
			return showRecent && node.CountHighlight && unread > 0 && folder.MailItems.CountRecent > 0
				? new FolderCount(unread, FolderCountKind.UnreadRecent)
				: FolderCount.Unread(unread);
		}

		/// <summary>
		/// Computes the counts of the nodes again in the background, then stores them, repaints
		/// the nodes, tells the listeners and runs completed, on the UI thread.
		/// </summary>
		protected void InvalidateCount(IEnumerable<FolderTreeNode> nodes, Action completed = null)
		{
			var list = nodes.Where(n => n != null).ToList();
			foreach (var node in list)
				if (node.Folder != null && (node.Folder.Type & FolderType.Mail) != 0)
					WatchFolder(node.Folder);
			Task task = null;
			task = new Task(() =>
			{
				var counts = new Dictionary<FolderTreeNode, FolderCount>();
				foreach (var node in list)
				{
					try
					{
						counts[node] = ComputeCount(node);
					}
					catch (ObjectDisposedException)
					{
						// The folder went away meanwhile; its node is being removed.
					}
				}
				this.SafeBeginInvoke(() =>
				{
					foreach (var pair in counts)
					{
						pair.Key.Tag = pair.Value;
						if (pair.Key.TreeView != null)
							treeView.InvalidateNode(pair.Key);
						RefreshedNodeCaption?.Invoke(this, new RefreshedNodeCaptionEventArgs(pair.Key, pair.Value));
					}
					completed?.Invoke();
				});
				lock (pendingCounts)
					pendingCounts.Remove(task);
			});
			lock (pendingCounts)
				pendingCounts.Add(task);
			task.Start();
		}

		/// <summary>
		/// Waits until the counts asked for so far are computed.
		/// </summary>
		protected void WaitForUnprocessedCounts()
		{
			Task[] tasks;
			lock (pendingCounts)
				tasks = pendingCounts.ToArray();
			Task.WaitAll(tasks);
		}

		/// <summary>
		/// Computes the node's count again and tells the listeners.
		/// </summary>
		public void RefreshNodeCaption(FolderTreeNode node)
		{
			InvalidateCount(new[] { node });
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
			var deleted = account?.GetSpecialFolder(SpecialFolderType.Trash, false);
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
			this.SafeBeginInvoke(() =>
			{
				var nodes = new Dictionary<FolderTreeNode, object>();
				foreach (var mail in e.Items)
					TryGetNodesFromMail(mail, nodes);
				if (nodes.Count > 0)
					InvalidateCount(nodes.Keys.Where(n => n.TreeView != null));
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
			}
			base.Dispose(disposing);
		}
	}
}
