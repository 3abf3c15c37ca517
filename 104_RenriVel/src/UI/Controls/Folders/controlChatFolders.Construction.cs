using System;
using System.Net.Http;
using System.Threading;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using RenriVel.IM;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.Folders;

public partial class controlChatFolders
{
	private IMManager imManager;

	private System.Windows.Forms.Timer timer;

	private HttpClient customEmojiHttpClient;

	private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

	public controlChatFolders()
	{
		InitializeComponent();
		DefaultFolderType = Storage.Application.FolderType.Chat;

		treeView.MouseLeave += TreeView_MouseLeave;
		CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
		ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;
		GUIStatus.Instance.StatusUpdated += GuiStatus_StatusUpdated;
		CommonSettings.AlwaysShowAllFoldersChanged += CommonSettings_AlwaysShowAllFoldersChanged;
		if (!UIUtils.DesignMode)
		{
			imManager = IMManager.Instance;
			imManager.IMStatusChanged += ImAccount_IMStatusChanged;
			imManager.ChatShowOnlineUsersOnlyChanged += ImAccount_ChatShowOnlineUsersOnlyChanged;
		}
	}

	private void ThemeManager_ThemeChanged(object sender, EventArgs e)
	{
		// The warning icons are taken again for the new theme when next drawn.
		warningImg = warningImgHover = null;
		treeView.Invalidate();
	}

	private void GuiStatus_StatusUpdated(object sender, StatusUpdate e)
	{
		// Account nodes show the connection state; redraw them.
		Marshalling.SafeBeginInvoke(this, treeView.Invalidate);
	}

	private void CommonSettings_AlwaysShowAllFoldersChanged(object sender, EventArgs e)
	{
		Marshalling.SafeBeginInvoke(this, ReloadNodes);
	}
}
