/*
 * Sidebar boxes that host a folder tree on the left spine, accept mail dragged onto their header,
 * and list the tree's accounts as sidebar entries while expanded. Hovering a drag over the header
 * runs a timer whose tick expands the box. Dropping mail hands it to OnDropMailOnHeader, which the
 * calendar and task boxes turn into event or task forms. Expanding rebuilds one entry per account
 * from the tree and subscribes to its FolderSelect, so later selections mark the matching entry.
 * Each subclass restores its tree's expanded paths, and for calendar and tasks its checked paths,
 * from settings when built, and saves them on disposal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using RenriVel.UI.DataObjects;
using RenriVel.Mail;
using RenriVel.Accounts;
using RenriVel.Protocols.Pop3;
using RenriVel.UI.Forms;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo;
using RenriVel.UI.Controls.Folders;
using TreeNode = RenriVel.Common.UI.Controls.ControlTreeView.TreeNode;

namespace RenriVel.UI.Controls.ControlSidebar
{
	public class LeftSpineSidebarBox: ControlSidebarBoxControlHost
	{
		#region Fields

		private System.Windows.Forms.Timer timerDragDrop = null;

		#endregion

        public LeftSpineSidebarBox(Control ctrl)
            : base(ctrl)
        {
            timerDragDrop = new System.Windows.Forms.Timer();
            timerDragDrop.Interval = 1300; //hover over the header this amount of time before the spine expands
            // Each tick calls Expand, so expansion repeats for as long as the timer keeps running;
            // drag leave, drop, or moving below the header stops it.
            timerDragDrop.Tick += new EventHandler(timerDragDrop_Tick);
        }

        private void timerDragDrop_Tick(object sender, EventArgs e)
        {
            Expand();
        }

        protected override void Dispose(bool disposing)
        {
            // Timer disposal, FolderSelect unsubscription and disposal of the account entries
            // happen only for managed disposal.
            base.Dispose(disposing);

            if (disposing)
            {
                timerDragDrop.Dispose();
                if (subscribedFolders != null)
                    subscribedFolders.FolderSelect -= ControlFolders_FolderSelect;
                ClearAccountInfos();
            }
        }

        #region Event handlers

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);

		    // Only mail data entering at or above the header's bottom edge is offered a move.
		    if (PointToClient(new Point(e.X, e.Y)).Y <= HeaderHeight && MailDataObject.IsMailDataObject(e.Data))
				e.Effect = DragDropEffects.Move;
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			// Any drag over the header starts the expand timer and shows a move. Moving below the
			// header stops the timer and refuses the drop.
			if (PointToClient(new Point(e.X, e.Y)).Y <= HeaderHeight)
            { 
                timerDragDrop.Start();
				e.Effect = DragDropEffects.Move;
            } 
			else
            { 
                timerDragDrop.Stop();
				e.Effect = DragDropEffects.None;
            } 
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);

            timerDragDrop.Stop();
			if (MailDataObject.IsMailDataObject(e.Data))
			{
				// A conversation is reduced to its latest mail by origination date: the mails are
				// sorted ascending and the last one is taken. An empty conversation passes a
				// one-element array that holds null.
				if (MailDataObject.IsConversationDataObject(e.Data))
				{
					List<IMail> mails = new List<IMail>(MailDataObject.GetMails(e.Data));
                    mails = mails.OrderBy(m => m.Envelope.OriginationDate).ToList();

                    OnDropMailOnHeader(new IMail[] { mails.LastOrDefault() });
				}
				else
					OnDropMailOnHeader(MailDataObject.GetMails(e.Data));
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);

            timerDragDrop.Stop();
		}

		/// <summary>
		/// Hook for subclasses; the base box does nothing with dropped mail.
		/// </summary>
		protected virtual void OnDropMailOnHeader(IEnumerable<IMail> mails)
		{
		}

		#endregion

		#region Account and folder entries of the minimised sidebar

		/// <summary>
		/// An account of the box's folder tree, shown as an entry of the minimised sidebar.
		/// </summary>
		public class AccountInfoWithImage : SidebarAdditionalInfoWithImage
		{
			public AccountInfoWithImage(IAccount account)
			{
				Account = account;
				DisplayText = account.Configuration.AccountName;
				// Name and priority are read once here; later configuration changes reach the
				// entry only when FillAdditionalInfos rebuilds it.
				Priority = account.Configuration.Priority;
			}

			public IAccount Account { get; }
		}

		/// <summary>
		/// One entry per account, filled by FillAdditionalInfos and looked up by
		/// SetActiveFolderInfo; its entries are disposed whenever it is cleared.
		/// </summary>
		private readonly Dictionary<IAccount, AccountInfoWithImage> accountInfos = new Dictionary<IAccount, AccountInfoWithImage>();
		/// <summary>
		/// The tree whose FolderSelect this box handles, kept so the handler can be moved to a new
		/// tree or removed on disposal.
		/// </summary>
		private ControlFoldersBase subscribedFolders;

		/// <summary>
		/// The folder tree the box holds, if it holds one.
		/// </summary>
		public virtual ControlFoldersBase ControlFolders => ContainedControl as ControlFoldersBase;

		/// <summary>
		/// The folder an account entry selects: the account's own folder.
		/// </summary>
		protected virtual Folder GetAccountFolder(IAccount account)
		{
			return (account as IAccountWithFolder)?.FolderCache?.AccountFolder;
		}

		protected virtual AccountInfoWithImage CreateAccountInfo(IAccount account)
		{
			return new AccountInfoWithImage(account);
		}

		/// <summary>
		/// The accounts whose roots are this node or lie below its group nodes.
		/// </summary>
		protected virtual IEnumerable<IAccount> GetAccountFromTreeNode(TreeNode node)
		{
			// A folder node yields its account only when it is a root; its children are not
			// searched. Any other node is treated as a group and searched recursively.
			if (node is FolderTreeNode folderNode)
			{
				if (folderNode.Account != null && (node is RootFolderTreeNode || (folderNode.Folder.Type & FolderType.Root) != 0))
					yield return folderNode.Account;
				yield break;
			}
			foreach (TreeNode child in node.Nodes)
				foreach (IAccount account in GetAccountFromTreeNode(child))
					yield return account;
		}

		/// <summary>
		/// The folder entries the box adds beside its accounts; none here.
		/// </summary>
		protected virtual IEnumerable<SidebarAdditionalInfoWithImage> GetFolderInfos()
		{
			yield break;
		}

		/// <summary>
		/// Marks the entry of the account that holds the selected folder.
		/// </summary>
		protected virtual void SetActiveFolderInfo()
		{
			var account = ControlFolders?.SelectedFolder?.Account;
			// Nothing is marked when no folder is selected or its account has no entry.
			if (account != null && accountInfos.TryGetValue(account, out var info))
				(Sidebar as ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo)?.SetActiveAdditionalInfo2(info);
		}

		protected void AddFolderInfo(SidebarAdditionalInfoWithImage info)
		{
			(Sidebar as ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo)?.AddAdditionalInfo1(info);
		}

		protected void RemoveFolderInfo(SidebarAdditionalInfoWithImage info)
		{
			(Sidebar as ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo)?.RemoveAdditionalInfo1(info);
		}

		protected void RefreshAdditionalInfo(SidebarAdditionalInfoWithImage info)
		{
			(Sidebar as ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo)?.RefreshAdditionalInfo1(info);
		}

		/// <summary>
		/// An expanded box puts its accounts and folder entries into the sidebar.
		/// </summary>
		protected override void OnExpandChanged(EventArgs e)
		{
			base.OnExpandChanged(e);
			if (Expanded)
				FillAdditionalInfos();
		}

		private void FillAdditionalInfos()
		{
			var folders = ControlFolders;
			// Without a sidebar that supports entries, or without a folder tree, nothing is filled
			// or subscribed.
			if (Sidebar is not ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo sidebar || folders == null)
				return;
			// The handler is moved when the tree instance has changed, so one tree never receives
			// it twice.
			if (subscribedFolders != folders)
			{
				if (subscribedFolders != null)
					subscribedFolders.FolderSelect -= ControlFolders_FolderSelect;
				folders.FolderSelect += ControlFolders_FolderSelect;
				subscribedFolders = folders;
			}
			// BeginUpdate and EndUpdate bracket the rebuild; the finally block ends the update
			// even if filling throws.
			sidebar.BeginUpdate();
			try
			{
				// Both entry lists are emptied and the old account entries disposed before
				// refilling, so repeated expansions do not duplicate entries.
				sidebar.ClearAdditionalInfo1();
				sidebar.ClearAdditionalInfo2();
				ClearAccountInfos();
				foreach (TreeNode node in folders.TreeView.Nodes)
				{
					foreach (IAccount account in GetAccountFromTreeNode(node))
					{
						// A box may give null for a node of no account (the attachment folders do).
						if (account == null || accountInfos.ContainsKey(account))
							continue;
						var info = CreateAccountInfo(account);
						// The account folder is resolved once here and captured by the callback;
						// ControlFolders is read again when the entry is clicked.
						var accountFolder = GetAccountFolder(account);
						info.Callback = delegate
						{
							if (accountFolder != null)
								ControlFolders.SelectedFolder = accountFolder;
						};
						accountInfos[account] = info;
						sidebar.AddAdditionalInfo2(info);
					}
				}
				// Folder entries go to the first list; account entries go to the second.
				foreach (var info in GetFolderInfos())
					sidebar.AddAdditionalInfo1(info);
			}
			finally
			{
				sidebar.EndUpdate();
			}
			// The active entry is marked after EndUpdate, once every entry exists.
			SetActiveFolderInfo();
		}

		private void ControlFolders_FolderSelect(object sender, FolderChangeEventArgs e)
		{
			// Selections made while collapsed are ignored; the next expansion marks the current
			// one.
			if (Expanded)
				SetActiveFolderInfo();
		}

		private void ClearAccountInfos()
		{
			foreach (var info in accountInfos.Values)
				(info as IDisposable)?.Dispose();
			accountInfos.Clear();
		}

		#endregion
	}

    public class ControlSidebarBoxMailFolders : LeftSpineSidebarBox
    {
        public ControlSidebarBoxMailFolders()
            : base(new controlMailUserFolders())
        {
            AllowDrop = true;

            if (!UIUtils.DesignMode)
            {
                controlMailUserFolders ctrl = ContainedControl as controlMailUserFolders;
                ctrl.Padding = new Padding(0, 6, 0, 0);
                ctrl.TreeView.Padding = new Padding(4, 0, 4, 0);
                ctrl.TabStop = false;
                ctrl.ShowContextMenu = true;
                // Expanded paths are restored from the "LeftSpineMailFolders" setting, with an
                // empty string when none is stored. In design mode, none of this setup runs.
                ctrl.ExpandedPathsSerialization = Program.Settings.GetValue("LeftSpineMailFolders", String.Empty);
                ctrl.ShowInAutomationControlView = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Paths are saved before base.Dispose while the contained control is still usable.
            if (disposing && Controls != null)
            {
                controlMailUserFolders ctrl = ContainedControl as controlMailUserFolders;
                Program.Settings.SetValue("LeftSpineMailFolders", ctrl.ExpandedPathsSerialization);
            }

            base.Dispose(disposing);
        }
    }

	public class ControlSidebarBoxEventFolders : LeftSpineSidebarBox
	{
		public ControlSidebarBoxEventFolders(): base(new CalendarCompositePanel()
			)
		{
			AllowDrop = true;

			if (!UIUtils.DesignMode)
			{
				var ctrl = (CalendarCompositePanel)ContainedControl;
                ctrl.Padding = new Padding(0, 6, 0, 0);
				ctrl.EventFolders.ShowCheckboxes = true;
				ctrl.EventFolders.ShowContextMenu = true;
				ctrl.EventFolders.ShowSearchFolders = true;
				// Expanded and checked paths of the calendar tree are restored from two separate
				// settings, each defaulting to an empty string.
				ctrl.EventFolders.ExpandedPathsSerialization = Program.Settings.GetValue("LeftSpineEventFolders", String.Empty);
				ctrl.EventFolders.CheckedPathsSerialization = Program.Settings.GetValue("LeftSpineEventFoldersChecked", String.Empty);
				ctrl.EventFolders.TabStop = false;
                ctrl.ShowInAutomationControlView = false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Controls != null)
			{
				var ctrl = (CalendarCompositePanel)ContainedControl;
				// Both path settings are saved before the base disposal.
				Program.Settings.SetValue("LeftSpineEventFolders", ctrl.EventFolders.ExpandedPathsSerialization);
				Program.Settings.SetValue("LeftSpineEventFoldersChecked", ctrl.EventFolders.CheckedPathsSerialization);
			}

			base.Dispose(disposing);
		}

		// The folder tree stands inside the composite panel, above the date selector.
		public override ControlFoldersBase ControlFolders => ((CalendarCompositePanel)ContainedControl).ControlFolders;

		protected override void OnDropMailOnHeader(IEnumerable<IMail> mails)
		{
			base.OnDropMailOnHeader(mails);

			// Each mail opens its own event form in the default calendar of the mail's account;
			// mails whose account has no default calendar are skipped.
			foreach (var mail in mails)
			{
				var folder = UIUtils.GetDefaultFolderCalendar(AccountUtils.GetMailAccount(mail));

				if (folder != null)
					formEvent.ShowEventForm(this.ParentForm, folder, mail);
			}
		}
	}

	public class ControlSidebarBoxTaskFolders: LeftSpineSidebarBox
	{
		public ControlSidebarBoxTaskFolders(): base(new controlTaskFolders())
		{
			AllowDrop = true;

			if (!UIUtils.DesignMode)
			{
				controlTaskFolders ctrl = (ContainedControl as controlTaskFolders);
			    ctrl.Padding = new Padding(0, 6, 0, 0);
				ctrl.ShowCheckboxes = true;
				ctrl.ShowContextMenu = true;
				ctrl.ShowSearchFolders = true;
				ctrl.ExpandedPathsSerialization = Program.Settings.GetValue("LeftSpineTaskFolders", String.Empty);
				ctrl.CheckedPathsSerialization = Program.Settings.GetValue("LeftSpineTaskFoldersChecked", String.Empty);
				// The checkbox is hidden when the tree holds only one node.
				ctrl.HideCheckboxIfOneNodePresent = true;
				ctrl.TabStop = false;
                ctrl.TreeView.Padding = new Padding(4, 0, 4, 0);
			}
		}

		protected override void OnDropMailOnHeader(IEnumerable<IMail> mails)
		{
			foreach (var mail in mails)
			{
				// Each mail opens its own task form with no owner, in the default task folder of
				// the mail's account. Mails whose account has no such folder are skipped.
				var folder = UIUtils.GetDefaultFolderTask(AccountUtils.GetMailAccount(mail));

				if (folder != null)
					formTask.ShowTaskForm(null, folder, mail);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Controls != null)
			{
				controlTaskFolders ctrl = (ContainedControl as controlTaskFolders);
				// Expanded and checked task paths are saved before the base disposal.
				Program.Settings.SetValue("LeftSpineTaskFolders", ctrl.ExpandedPathsSerialization);
				Program.Settings.SetValue("LeftSpineTaskFoldersChecked", ctrl.CheckedPathsSerialization);
			}

			base.Dispose(disposing);
		}
	}
}
