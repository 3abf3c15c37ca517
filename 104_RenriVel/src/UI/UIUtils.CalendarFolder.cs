using RenriVel.Storage.Application;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The default calendar of the default account, made when it is missing, for a new event.
        /// </summary>
        public static Folder GetDefaultFolderCalendarCreate()
        {
            return Program.AccountManager.DefaultLocalAccount?.GetSpecialFolder(SpecialFolderType.DefaultCalendar, true);
        }
    }
}
