using Android.App;
using Android.Appwidget;
using Android.Content;

namespace RenriVel.Mobile.Droid
{
	/// <summary>
	/// Detects whether device time has changed, so behaviors that depend on time of day can be refreshed.
	/// </summary>
	public class DateChangedBroadcastReceiver : BroadcastReceiver
	{
		/// <summary>
		/// Does nothing if DateTimeHelper has not been set up yet.
		/// </summary>
		public override void OnReceive(Context context, Intent intent) => App.DateTimeHelper?.Update();
	}
}
