namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// The Windows toast templates, by the numbers WinRTApi.dll's ToastNotificationHelper takes.
	/// </summary>
	public enum ToastTemplateType
	{
		ToastImageAndText01 = 0,
		ToastImageAndText02 = 1,
		ToastImageAndText03 = 2,
		ToastImageAndText04 = 3,
		ToastText01 = 4,
		ToastText02 = 5,
		ToastText03 = 6,
		ToastText04 = 7
	}
}
