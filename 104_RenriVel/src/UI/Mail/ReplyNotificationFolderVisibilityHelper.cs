using RenriVel.Storage.Application;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Shows or hides the reply notification (watch for reply) special folder in every main mail
	/// window: it is shown when a watch is added and hidden, once empty, when one is removed.
	/// </summary>
	internal static class ReplyNotificationFolderVisibilityHelper
	{
		public static void SetVisible(bool visible)
		{
			foreach (var mainForm in UIUtils.FindMainForms(ItemType.Mail))
			{
				if (visible)
					mainForm.ShowSpecialFolder(SpecialFolderType.ReplyNotification);
				else
					mainForm.HideSpecialFolderIfEmpty(SpecialFolderType.ReplyNotification);
			}
		}

		public static void HideIfEmpty()
		{
			SetVisible(false);
		}
	}
}
