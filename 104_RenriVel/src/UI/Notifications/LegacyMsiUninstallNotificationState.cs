namespace RenriVel.UI.Notifications;

/// <summary>
/// What is kept about the notice that asks to uninstall the legacy MSI installation: whether it
/// was shown already.
/// </summary>
internal sealed class LegacyMsiUninstallNotificationState
{
	public bool NoticeShown { get; set; }
}
