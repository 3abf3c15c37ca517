using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Shortcuts;

namespace RenriVel.UI.Forms
{
	// The handlers of the shared events that formMain hooks in OnLoad (see formMain.3.cs).
	public partial class formMain
	{
		/// <summary>
		/// The centre tool strip of the caption row.
		/// </summary>
		private ControlToolStrip CenterToolBar => toolStrip_Center;

		/// <summary>
		/// The main form keeps its own toolbar alignment setting (the other forms follow
		/// ToolbarAlignment_Other in the base form).
		/// </summary>
		private void SettingsManager_SettingsChanged(object sender, EventArgs e)
		{
			toolStrip_Center.ItemsAlignment = CommonSettings.ToolbarAlignment_Main == CommonSettings.MainToolbarAlignment.Left
				? ToolStripAlignment.LeftOrTop
				: ToolStripAlignment.Center;
		}

		private void AccountManager_OnlineChanged(object sender, OnlineStatusEventArgs e)
		{
			this.SafeBeginInvoke(UpdateOnlineState);
		}

		private void NetworkAvailability_NetworkAvailabilityChanged(object sender, OnlineStatusEventArgs e)
		{
			this.SafeBeginInvoke(UpdateOnlineState);
		}

		/// <summary>
		/// The offline button (which goes online) shows only while the program is offline; the File
		/// menu's "Work offline" is ticked while the user keeps it offline.
		/// </summary>
		private void UpdateOnlineState()
		{
			stripButton_Offline.Visibility = Program.AccountManager.IsOnline ? ToolStripItemVisibility.Hide : ToolStripItemVisibility.Show;
			menuItem_File_WorkOffline.Checked = !Program.AccountManager.UserOnline;
		}

		/// <summary>
		/// Puts the keyboard focus in the active view, so that the keys act on its items.
		/// </summary>
		internal void SetFocusedControl()
		{
			if (activeViewControl is System.Windows.Forms.Control control && control.CanSelect)
				control.Select();
		}

		/// <summary>
		/// A manual send and receive of every account puts the client online first.
		/// </summary>
		private void sendReceiveAll()
		{
			Program.AccountManager.UserOnline = true;
			Program.AccountManager.SendAndReceiveAll();
		}

		/// <summary>
		/// Rebuilds the mail folder trees, favourites included, after the folder settings changed.
		/// </summary>
		internal void RefreshFavoriteFolders()
		{
			foreach (var folders in GetAllControlFolders().OfType<Controls.Folders.controlMailUserFolders>())
				folders.ReloadNodes();
		}

		/// <summary>
		/// Shows the special folder (e.g. the reply notifications) in the mail folder trees.
		/// </summary>
		internal void ShowSpecialFolder(Storage.Application.SpecialFolderType specialFolderType)
		{
			foreach (var folders in GetAllControlFolders().OfType<Controls.Folders.controlMailUserFolders>())
				folders.ShowSpecialFolder(specialFolderType);
		}

		/// <summary>
		/// Hides the special folder from the mail folder trees once it holds nothing.
		/// </summary>
		internal void HideSpecialFolderIfEmpty(Storage.Application.SpecialFolderType specialFolderType)
		{
			foreach (var folders in GetAllControlFolders().OfType<Controls.Folders.controlMailUserFolders>())
				folders.HideSpecialFolderIfEmpty(specialFolderType);
		}

		private void ShortcutManager_ShortcutsChanged(object sender, ShortcutsChangedEventArgs e)
		{
			ShortcutManager.ApplyShortcuts(this, e.ShortcutsChanged);
			applyFollowUpShortcut();
		}

		/// <summary>
		/// The Follow up item takes the window's FollowUp shortcut (-1: none), as the message
		/// window's Flag item does.
		/// </summary>
		private void applyFollowUpShortcut()
		{
			var keys = ShortcutManager.GetCustomShortcut(GetType(), "FollowUp");
			menuItem_Actions_FollowUp.ShortcutKeys = (int)keys == -1 ? System.Windows.Forms.Keys.None : keys;
		}

		/// <summary>The module shortcuts of <see cref="CustomShortcutList"/> and the module each opens.</summary>
		private static readonly (string Name, DisplayItemType Type)[] layoutShortcuts =
		{
			("LayoutMail", DisplayItemType.Mail), ("LayoutEvent", DisplayItemType.Event), ("LayoutContact", DisplayItemType.Contact),
			("LayoutTask", DisplayItemType.Task), ("LayoutNotes", DisplayItemType.Note), ("LayoutAttachments", DisplayItemType.IndexedAttachment),
			("LayoutWidgets", DisplayItemType.Widget), ("LayoutChat", DisplayItemType.Chat)
		};

		/// <summary>
		/// A module shortcut, as the user bound it, opens its module as its button in the left
		/// spine's selector does.
		/// </summary>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			foreach (var (name, type) in layoutShortcuts)
			{
				if (keyData == ShortcutManager.GetCustomShortcut(GetType(), name) &&
					displayTypeToSidebarInfo.TryGetValue(type, out var info) && info.IsVisible)
				{
					leftSpine1_BoxActivated(info, EventArgs.Empty);
					return true;
				}
			}

			// Send and receive all (F5) and the search box (Ctrl+E), as bound by the user.
			if (keyData == ShortcutManager.GetCustomShortcut(GetType(), "SendReceiveAll"))
			{
				sendReceiveAll();
				return true;
			}
			if (keyData == ShortcutManager.GetCustomShortcut(GetType(), "SearchHeader") && CanFocusSearchHeader)
			{
				FocusSearchHeader();
				return true;
			}

			// The new-item shortcuts of the window (new mail, event, task, contact, note).
			var keyEventArgs = new System.Windows.Forms.KeyEventArgs(keyData);
			UIUtils.HandleGlobalShortcuts(keyEventArgs);
			if (keyEventArgs.Handled)
				return true;

			// The lists leave their keys to the window (HandleShortcuts is off): a key of an item of
			// the window's menu clicks that item, as the message window does; a plain key typed into
			// an editable child stays with it. Shift with the Delete item's key deletes permanently.
			var ctrl = System.Windows.Forms.Control.FromChildHandle(msg.HWnd);
			if (!(keyData.IsPlain() && ctrl != null && ctrl.IsEditableEx()))
			{
				foreach (var item in toolStripButton_Menu.DropDownItems.OfType<System.Windows.Forms.ToolStripMenuItem>())
				{
					if (ShortcutManager.FindAndClickOnMenuItemWithShortcut(item, keyData))
						return true;
				}
				if (menuItem_Actions_Delete.Enabled && ShortcutManager.IsValidMenuShortcut(typeof(formMain), menuItem_Actions_Delete, keyData & ~System.Windows.Forms.Keys.Shift))
				{
					menuItem_Actions_Delete.PerformClick();
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
	}
}
