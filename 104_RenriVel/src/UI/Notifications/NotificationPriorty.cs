/// <summary>
/// Order in which the notifier shows notifications of several handlers; higher first.
/// </summary>
public enum NotificationPriorty
{
	Lowest,
	Low,
	Normal,
	High,
	Highest
}
