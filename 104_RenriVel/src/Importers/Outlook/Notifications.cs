/// <summary>
/// Unknown is the default value of a NotificationSettingValue, so unset means unchosen.
/// </summary>
public enum NotificationSettingValue
{
    Unknown,

    Force,

    Never
}


namespace RenriVel.Importers.Outlook
{
    public enum OutlookConnectingResult
    {
        Connected,

        DenySelected,

        OutlookNotInstalled,

        /// <summary>
        /// Kept apart from ExceptionOccurred so mail program failures can be told apart.
        /// </summary>
        MSExceptionOccurred,

        ExceptionOccurred
    }
}
