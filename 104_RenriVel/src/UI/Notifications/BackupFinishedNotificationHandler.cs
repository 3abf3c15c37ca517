/*
 * A text notification for a finished backup that supplies only its own display name from
 * resources.
 */
using RenriVel.Resources.UI;

namespace RenriVel.UI.Notifications
{
	class BackupFinishedNotificationHandler : TextNotificationHandler
	{
		public override string DisplayName
		{
			get { return RenriVel.Resources.UI.Notifications.BackupFinished; }
		}
	}
}
