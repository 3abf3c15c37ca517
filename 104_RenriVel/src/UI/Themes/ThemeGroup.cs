/*
 * Names UI theme groups as a plain enum whose implicit values count up from zero in declaration
 * order, so inserting a member renumbers every later one.
 */
#region Using Directives


#endregion

namespace RenriVel.UI.Themes
{
    public enum ThemeGroup
    {
        /// <summary>
        /// None is zero, the default of an unassigned ThemeGroup.
        /// </summary>
        None,
        Grid,
        MainFormGrid,
        Groups,
        MainFormGroups,
        Sidebar,
        PopupForm,
        SearchHeader,
        MessageList,
        MailHeader,
        TreeView,
        MainFormTreeView,
        Attachments,
        NotificationWindows,
        UnreadCount,
        Widgets,
        Calendar,
        DateSelector,
        BusinessCards,
        Form
    }
}
