using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Folders;
using RenriVel.Utils;
using static RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo;

namespace RenriVel.UI.Controls.LeftSpine
{
	public class ControlSidebarBoxMailFolders : LeftSpineSidebarBox
	{
		private class MailAccountInfoWithImage : AccountInfoWithImage, IDisposable
		{
			private readonly IAccount account;
			private readonly ControlSidebarBoxMailFolders controlSidebarBoxMailFolders;
			private readonly controlMailUserFolders controlFolders;
			private Folder folder;

			public MailAccountInfoWithImage(IAccount account, ControlSidebarBoxMailFolders controlSidebarBoxMailFolders) : base(account)
			{
				controlFolders = controlSidebarBoxMailFolders.ControlFolders as controlMailUserFolders;
				if (controlFolders != null)
				{
					controlFolders.RefreshedNodeCaption += FoldersControl_RefreshedNodeCaption;
				}
				this.account = account;
				this.controlSidebarBoxMailFolders = controlSidebarBoxMailFolders;
			}

			/// <summary>
			/// Only caption refreshes for this account's own folder change the decoration. The
			/// HasRecent decoration is set only for an UnreadRecent count, and any other count
			/// clears it.
			/// </summary>
			private void FoldersControl_RefreshedNodeCaption(object sender, controlMailFolders.RefreshedNodeCaptionEventArgs e)
			{
				if (e.Node.Account != account)
				{
					return;
				}
				// The account's folder is looked up on the first caption refresh for this account
				// and then kept, so later refreshes compare against the same folder object. While
				// the lookup returns null, every refresh tries again.
				folder ??= controlSidebarBoxMailFolders.GetAccountFolder(account);
				if (folder is null)
				{
					return;
				}
				if (e.Node.Folder != folder)
				{
					return;
				}
				if (e.Count.HasValue && e.Count.Kind == FolderCountKind.UnreadRecent)
				{
					Decoration = ImageDecoration.HasRecent;
				}
				else
				{
					Decoration = ImageDecoration.None;
				}
			}

            /// <summary>
            /// This unsubscribes from the folder control so that the control's event does not keep
            /// this entry alive.
            /// </summary>
            public void Dispose()
            {
                if (controlFolders is not null)
                {
                    controlFolders.RefreshedNodeCaption -= FoldersControl_RefreshedNodeCaption;
                }
            }
        }

		/// <summary>
		/// This is the entry for the combined Inbox special folder. It is decorated whenever the
		/// Inbox node reports unread recent mail, whatever the account.
		/// </summary>
		private class AllInboxesAdditionalInfoWithImage : SidebarAdditionalInfoWithImage, IDisposable
		{
			private readonly controlMailUserFolders controlFolders;
			private Folder folder;

			public AllInboxesAdditionalInfoWithImage(ControlSidebarBoxMailFolders controlSidebarBoxMailFolders)
			{
				controlFolders = controlSidebarBoxMailFolders.ControlFolders as controlMailUserFolders;
				if (controlFolders != null)
				{
					controlFolders.RefreshedNodeCaption += FoldersControl_RefreshedNodeCaption;
				}
			}

			private void FoldersControl_RefreshedNodeCaption(object sender, controlMailFolders.RefreshedNodeCaptionEventArgs e)
			{
				// The Inbox special folder is looked up once it first resolves and is then kept.
				// While it is null, each caption refresh tries again and leaves the decoration
				// unchanged.
				folder ??= controlFolders.GetSpecialFolder(SpecialFolderType.Inbox);
				if (folder is null)
				{
					return;
				}
				if (e.Node.Folder != folder)
				{
					return;
				}
				if (e.Count.HasValue && e.Count.Kind == FolderCountKind.UnreadRecent)
				{
					Decoration = ImageDecoration.HasRecent;
				}
				else
				{
					Decoration = ImageDecoration.None;
				}
			}

            public void Dispose()
            {
                if (controlFolders != null)
                {
                    controlFolders.RefreshedNodeCaption -= FoldersControl_RefreshedNodeCaption;
                }
            }
        }

        private readonly Dictionary<FolderTreeNode, SidebarAdditionalInfoWithImage> foldersAdditionalInfos = new Dictionary<FolderTreeNode, SidebarAdditionalInfoWithImage>();
		private readonly Dictionary<FolderTreeNode, SidebarAdditionalInfo> favoriteFoldersAdditionalInfos = new Dictionary<FolderTreeNode, SidebarAdditionalInfo>();
		private SidebarAdditionalInfoWithImage favoritesAdditionalInfo;

		public ControlSidebarBoxMailFolders() : base(new controlMailUserFolders())
		{
			AllowDrop = true;
			// In the designer no settings exist, so the control is left unconfigured and no events
			// are subscribed.
			if (!UIUtils.DesignMode)
			{
				var controlMailFolders = (controlMailUserFolders)ContainedControl;
				controlMailFolders.Padding = new Padding(0, 6, 0, 0);
				controlMailFolders.TreeView.Padding = new Padding(10, 0, 4, 0);
				controlMailFolders.ShowContextMenu = true;
				controlMailFolders.ShowReadonlyFolders = true;
				// A missing stored value becomes an empty string, so ExpandedPathsSerialization is
				// never assigned null.
				controlMailFolders.ExpandedPathsSerialization = Program.Settings.GetLeftSpineMailFolders(controlMailFolders.DefaultExpandedPathsSerialization) ?? string.Empty;
				controlMailFolders.ShowInAutomationControlView = false;
				controlMailFolders.SmartFolderAdded += MailUserFolders_SmartFolderAdded;
				controlMailFolders.SmartFolderRemoved += MailUserFolders_SmartFolderRemoved;
				controlMailFolders.FolderSelect += MailUserFolders_FolderSelect;
				controlMailFolders.ShowSmartFoldersChanged += MailUserFolders_ShowSmartFoldersChanged;
				controlMailFolders.SmartFoldersReordered += MailUserFolders_SmartFoldersReordered;
				controlMailFolders.SmartFolderRenamed += MailUserFolders_SmartFolderRenamed;
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The base is disposed before the expanded paths are read here, so the contained
			// control must still answer ExpandedPathsSerialization after that call.
			base.Dispose(disposing);

			if (disposing)
			{
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			}
			// Expanded paths are not saved while the application is shutting down or when settings
			// are unavailable.
			if (disposing && Controls is not null && !Common.UI.Marshalling.ShuttingDown && Program.Settings is not null)
			{
				var controlMailFolders = (controlMailUserFolders)ContainedControl;
				Program.Settings.SetLeftSpineMailFolders(controlMailFolders.ExpandedPathsSerialization);
			}
		}

		/// <summary>
		/// This resolves the folder whose unread-recent count drives the account's decoration,
		/// which is the Inbox when there is one.
		/// </summary>
		protected override Folder GetAccountFolder(IAccount account)
		{
			Folder folder = null;
			if (account is IAccountWithFolder iAccountWithFolder)
			{
				folder = iAccountWithFolder.GetSpecialFolder(SpecialFolderType.Inbox, false);
			}
			if (folder is null)
			{
				if (account is DataFileAccount dataFileAccount)
				{
					// Data file accounts that have no Inbox fall back to the first subfolder of
					// their account folder. The result is null when there is none.
					folder = dataFileAccount.FolderCache.AccountFolder?.Subfolders.FirstOrDefault();
				}
			}
			return folder;
		}

		protected override IEnumerable<IAccount> GetAccountFromTreeNode(Common.UI.Controls.ControlTreeView.TreeNode node)
		{
			foreach (IAccount account in base.GetAccountFromTreeNode(node))
			{
				if (account == Program.AccountManager.ArchiveAccount)
				{
					// This stops the whole enumeration at the archive account rather than skipping
					// it. Any accounts that come after it are not returned either.
					yield break;
				}
				yield return account;
			}
		}

		/// <summary>
		/// Folder entries take their text from the tree node, which is assumed to be already
		/// re-localised when this runs.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			if (favoritesAdditionalInfo != null)
			{
				favoritesAdditionalInfo.DisplayText = Resources.UI.Controls_base.Favorites;
			}
			foreach (var folderInfo in foldersAdditionalInfos)
			{
				folderInfo.Value.DisplayText = folderInfo.Key.Text;
			}
		}

		private void MailUserFolders_SmartFoldersReordered(object sender, EventArgs e)
		{
			foreach (var kvp in foldersAdditionalInfos)
			{
				kvp.Value.Priority = kvp.Key.Priority;
			}
			// Favourite priorities are updated only while the Favorites group exists, and the
			// group is then refreshed so its children re-sort.
			if (favoritesAdditionalInfo != null)
			{
				foreach (var kvp in favoriteFoldersAdditionalInfos)
				{
					kvp.Value.Priority = kvp.Key.Priority;
				}
				RefreshAdditionalInfo(favoritesAdditionalInfo);
			}
		}

		/// <summary>
		/// Only favourite entries follow a rename. Special-folder entries keep their text until the
		/// culture changes.
		/// </summary>
		private void MailUserFolders_SmartFolderRenamed(object sender, SmartFolderNodeEventArgs e)
		{
			if (favoritesAdditionalInfo != null)
			{
				foreach (var kvp in favoriteFoldersAdditionalInfos)
				{
					if (kvp.Key == e.TreeNode)
					{
						kvp.Value.DisplayText = e.TreeNode.Text;
						break;
					}
				}
			}
		}

		protected override AccountInfoWithImage CreateAccountInfo(IAccount account)
		{
			return new MailAccountInfoWithImage(account, this);
		}

		protected override IEnumerable<SidebarAdditionalInfoWithImage> GetFolderInfos()
		{
			foreach (SidebarAdditionalInfoWithImage additionalInfo in foldersAdditionalInfos.Values)
			{
				yield return additionalInfo;
			}
			if (favoritesAdditionalInfo is not null)
			{
				yield return favoritesAdditionalInfo;
			}
		}

		protected override void SetActiveFolderInfo()
		{
			// If no special-folder entry matches the selected folder, the base class picks the
			// active entry.
			var item = foldersAdditionalInfos.FirstOrDefault(f => f.Key?.Folder == ControlFolders?.SelectedFolder).Value;
			if (item is not null)
			{
				((Sidebar as ControlSidebarWithAdditionalInfo))?.SetActiveAdditionalInfo1(item);
			}
			else
			{
				base.SetActiveFolderInfo();
			}
		}

		private void MailUserFolders_SmartFolderAdded(object sender, SmartFolderNodeEventArgs e)
		{
			if (e.Kind == SmartFolderNodeKind.GlobalFolder)
			{
				SidebarAdditionalInfoWithImage item;
				if (e.TreeNode is SpecialFolderTreeNode specialTreeNode && specialTreeNode.SpecialType == SpecialFolderType.Inbox)
				{
					item = new AllInboxesAdditionalInfoWithImage(this);
				}
				else
				{
					item = new SidebarAdditionalInfoWithImage();
				}
				item.DisplayText = e.TreeNode.Text;
				item.ImageList = ((controlFolders)sender).GetFolderImage(e.TreeNode);
				item.Priority = e.TreeNode.Priority;
				// Clicking the entry of a folder that is already selected raises the
				// folder-clicked notification instead of reselecting it.
				item.Callback = delegate
				{
					if (ControlFolders.SelectedFolder != e.TreeNode.Folder)
					{
						ControlFolders.SelectedFolder = e.TreeNode.Folder;
					}
					else
					{
						ControlFolders.InvokeSelectedFolderClicked(e.TreeNode.Folder);
					}
				};
				// The entry is shown immediately only while the box is fully expanded. Otherwise
				// it is only recorded below and reaches the sidebar through GetFolderInfos.
				if (this.Expanded && !this.Expanding)
				{
					AddFolderInfo(item);
				}
				// The dictionary is keyed by tree node, so adding the same node again replaces the
				// previous entry. The replaced entry is not removed from the sidebar here.
				foldersAdditionalInfos[e.TreeNode] = item;
			}
			else
			{
				bool isNewItem = false;
				// The Favorites group is created lazily on the first favourite and given a fixed
				// priority of 1024. isNewItem decides whether it must be added to the sidebar or
				// only refreshed.
				if (favoritesAdditionalInfo is null)
				{
					favoritesAdditionalInfo = new SidebarAdditionalInfoWithImage
					{
						DisplayText = Resources.UI.Controls_base.Favorites,
						ImageList = MultiResImageResources.Star,
						Priority = 1024
					};
					isNewItem = true;
				}
				// The child's priority is the node's index among its siblings. For example, the
				// third favourite under its parent gets priority 2.
				var childItem = new SidebarAdditionalInfo()
				{
					DisplayText = e.TreeNode.Text,
					Priority = e.TreeNode.Parent.EnsureNotNull().Nodes.IndexOf(e.TreeNode),
					Callback = delegate
					{
						// A favourite entry selects its tree node directly instead of going
						// through SelectedFolder.
						ControlFolders.TreeView.SelectedNode = (Common.UI.Controls.ControlTreeView.TreeNode)e.TreeNode;
					}
				};
				favoriteFoldersAdditionalInfos[e.TreeNode] = childItem;
				favoritesAdditionalInfo.SubItems.Add(childItem);
				if (this.Expanded && !this.Expanding)
				{
					if (isNewItem)
					{
						AddFolderInfo(favoritesAdditionalInfo);
					}
					else
					{
						RefreshAdditionalInfo(favoritesAdditionalInfo);
					}
				}
			}
		}

		private void MailUserFolders_SmartFolderRemoved(object sender, SmartFolderNodeEventArgs e)
		{
			if (e.Kind == SmartFolderNodeKind.GlobalFolder)
			{
				// Nodes that were never registered are ignored. An entry that was recorded while
				// the box was collapsed is still passed to RemoveFolderInfo.
				if (foldersAdditionalInfos.Remove(e.TreeNode, out SidebarAdditionalInfoWithImage item))
				{
					RemoveFolderInfo(item);
				}
			}
			else
			{
				if (favoritesAdditionalInfo != null)
				{
					if (favoriteFoldersAdditionalInfos.TryGetValue(e.TreeNode, out SidebarAdditionalInfo childItem))
					{
						favoriteFoldersAdditionalInfos.Remove(e.TreeNode);
						favoritesAdditionalInfo.SubItems.Remove(childItem);
						// When the last favourite is removed, the group is taken off the sidebar
						// and cleared, so the next favourite creates it again.
						if (favoriteFoldersAdditionalInfos.Count == 0)
						{
							RemoveFolderInfo(favoritesAdditionalInfo);
							favoritesAdditionalInfo = null;
						}
						else
						{
							RefreshAdditionalInfo(favoritesAdditionalInfo);
						}
					}
				}
			}
		}

		private void MailUserFolders_ShowSmartFoldersChanged(object sender, EventArgs e)
		{
			// Entries are dropped only when smart folders are hidden. Showing them again relies on
			// SmartFolderAdded to rebuild them.
			if (!((controlMailUserFolders)ContainedControl).ShowSmartFolders)
			{
				// This loops over a copy, from last to first, so removing entries from the sidebar
				// does not disturb the enumeration. The dictionary is cleared only afterwards.
				var additionalInfos = foldersAdditionalInfos.Values.ToList();
				for (int i = additionalInfos.Count - 1; i >= 0; i--)
				{
					var folderInfo = additionalInfos[i];
					RemoveFolderInfo(folderInfo);
				}
				foldersAdditionalInfos.Clear();
				if (favoritesAdditionalInfo is not null)
				{
					RemoveFolderInfo(favoritesAdditionalInfo);
					favoritesAdditionalInfo = null;
					favoriteFoldersAdditionalInfos.Clear();
				}
			}
		}

		private void MailUserFolders_FolderSelect(object sender, FolderChangeEventArgs e)
		{
			var controlMailFolders = (controlMailUserFolders)ContainedControl;
			// When no entry matches the folder, item is null, and the sidebar is asked to activate
			// nothing.
			var item = foldersAdditionalInfos.FirstOrDefault(k => k.Key.Folder == e.Folder).Value;
			((Sidebar as ControlSidebarWithAdditionalInfo))?.SetActiveAdditionalInfo1(item);
		}

		public override ControlFoldersBase ControlFolders
		{
			get
			{
				return ContainedControl as controlMailUserFolders;
			}
		}

		public override void OpenSettings()
		{
			UISettingsManager.ShowSettings("Read");
		}
	}

	public class ControlSidebarBoxNoteFolders : LeftSpineSidebarBox
	{
		public ControlSidebarBoxNoteFolders() : base(new controlNoteFolders())
		{
			AllowDrop = true;
			if (!UIUtils.DesignMode)
			{
				var noteFolders = ContainedControl as controlNoteFolders;
				noteFolders.Padding = new Padding(0, 6, 0, 0);
				noteFolders.ShowCheckboxes = true;
				noteFolders.ShowContextMenu = true;
				noteFolders.HideCheckboxIfOneNodePresent = true;
				noteFolders.ExpandedPathsSerialization = Program.Settings.GetLeftSpineNoteFolders(noteFolders.DefaultExpandedPathsSerialization) ?? string.Empty;
				noteFolders.CheckedPathsSerialization = Program.Settings.LeftSpineNoteFoldersChecked;
				noteFolders.TreeView.Padding = new Padding(10, 0, 4, 0);
				noteFolders.ShowReadonlyFolders = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Unlike the mail box, this box saves expanded and checked paths before the base
			// dispose, and it does not skip saving during shutdown.
			if (disposing && Controls is not null && Program.Settings is not null)
			{
				var controlMailFolders = (controlNoteFolders)ContainedControl;
				Program.Settings.SetLeftSpineNoteFolders(controlMailFolders.ExpandedPathsSerialization);
				Program.Settings.LeftSpineNoteFoldersChecked = controlMailFolders.CheckedPathsSerialization;
			}
			base.Dispose(disposing);
		}

		public override ControlFoldersBase ControlFolders
		{
			get
			{
				return ContainedControl as controlNoteFolders;
			}
		}

		public override void OpenSettings()
		{
			UISettingsManager.ShowSettings("Notes");
		}

		protected override Folder GetAccountFolder(IAccount account)
		{
			if (account is IAccountWithFolder iAccountWithFolder)
			{
				return iAccountWithFolder.GetSpecialFolder(SpecialFolderType.DefaultNotes, false);
			}
			return null;
		}
	}

	public class ControlSidebarBoxTaskFolders : LeftSpineSidebarBox
	{
		public ControlSidebarBoxTaskFolders() : base(new controlTaskFolders())
		{
			AllowDrop = true;
			if (!UIUtils.DesignMode)
			{
				var taskFolders = (controlTaskFolders)ContainedControl;
				taskFolders.Padding = new Padding(0, 6, 0, 0);
				taskFolders.ShowCheckboxes = true;
				taskFolders.ShowContextMenu = true;
				taskFolders.ExpandedPathsSerialization = Program.Settings.GetLeftSpineTaskFolders(taskFolders.DefaultExpandedPathsSerialization) ?? string.Empty;
				taskFolders.CheckedPathsSerialization = Program.Settings.LeftSpineTaskFoldersChecked;
				taskFolders.HideCheckboxIfOneNodePresent = true;
				taskFolders.TreeView.Padding = new Padding(10, 0, 4, 0);
				taskFolders.ShowReadonlyFolders = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Settings are written before the base dispose, while the contained control is still
			// intact.
			if (disposing && Controls is not null && Program.Settings is not null)
			{
				var controlMailFolders = (controlTaskFolders)ContainedControl;
				Program.Settings.SetLeftSpineTaskFolders(controlMailFolders.ExpandedPathsSerialization);
				Program.Settings.LeftSpineTaskFoldersChecked = controlMailFolders.CheckedPathsSerialization;
			}
			base.Dispose(disposing);
		}

		public override ControlFoldersBase ControlFolders
		{
			get
			{
				return ContainedControl as controlTaskFolders;
			}
		}

		public override void OpenSettings()
		{
			UISettingsManager.ShowSettings("Tasks");
		}

		protected override Folder GetAccountFolder(IAccount account)
		{
			if (account is IAccountWithFolder iAccountWithFolder)
			{
				return iAccountWithFolder.GetSpecialFolder(SpecialFolderType.DefaultTasks, false);
			}
			return null;
		}
	}

	public class ControlSidebarBoxWidgets : LeftSpineSidebarBox
	{
		/// <summary>
		/// The widgets box has no folder tree, so it has no contained control and ControlFolders is
		/// always null.
		/// </summary>
		public ControlSidebarBoxWidgets() : base(null)
		{
		}

		public override ControlFoldersBase ControlFolders
		{
			get
			{
				return null;
			}
		}

		public override void OpenSettings()
		{
			UISettingsManager.ShowSettings("Widgets");
		}
	}
}
