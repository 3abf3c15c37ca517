namespace RenriVel.UI.Notifications
{
    /// <summary>
    /// A holiday calendar offered to the user (the holidays notification asks whether to add it),
    /// by its name in the user's language.
    /// </summary>
    public class HolidayInfo
    {
        public HolidayInfo(string localizedName)
        {
            LocalizedName = localizedName;
        }

        public string LocalizedName { get; }
    }
}
