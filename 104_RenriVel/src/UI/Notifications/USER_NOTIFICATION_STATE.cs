/*
 * User notification states; unknown is zero, so the QUNS_ members run from one to six.
 */
namespace RenriVel.UI.Notifications;

public enum USER_NOTIFICATION_STATE
{
	unknown,
	QUNS_NOT_PRESENT,
	QUNS_BUSY,
	QUNS_RUNNING_D3D_FULL_SCREEN,
	QUNS_PRESENTATION_MODE,
	QUNS_ACCEPTS_NOTIFICATIONS,
	QUNS_QUIET_TIME
}
