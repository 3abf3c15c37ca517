using System;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// Carries the update offered by an update notification to the handlers of its buttons.
	/// </summary>
	public class UpdateInfoEventArgs : EventArgs
	{
		public UpdateInfoEventArgs(RenriVel.Updates.UpdateInfo updateInfo)
		{
			UpdateInfo = updateInfo;
		}

		public RenriVel.Updates.UpdateInfo UpdateInfo { get; }
	}
}
