/*
 * Loads, saves and clears the stored legacy MSI uninstall notification state.
 */
namespace RenriVel.UI.Notifications;

internal interface ILegacyMsiUninstallNotificationStateStore
{
	LegacyMsiUninstallNotificationState Load();

	void Save(LegacyMsiUninstallNotificationState state);

	void Clear();
}
