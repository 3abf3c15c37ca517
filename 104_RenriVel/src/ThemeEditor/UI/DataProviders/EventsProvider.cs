using System.Linq;
using RenriVel.Storage.Application;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    /// <summary>
    /// The calendar folder the previews show: a folder of the local folders holding the demo
    /// events of <see cref="EventItemProvider"/> (two events and an invitation, today).
    /// </summary>
    public static class EventsProvider
    {
        private const string FolderName = "Theme editor calendar";

        private static Folder eventFolder;

        /// <summary>
        /// Made on the first call and shared after; the demo events are added only to an empty
        /// folder, so a folder kept from an earlier run is not filled twice.
        /// </summary>
        public static Folder GetEventFolder()
        {
            if (eventFolder == null)
            {
                eventFolder = Folder.LocalFolders.CreateFolder(FolderType.Event, FolderName);

                if (!eventFolder.EventItems.Any())
                {
                    eventFolder.EventItems.Add(EventItemProvider.GetEventItem());
                    eventFolder.EventItems.Add(EventItemProvider.GetEventItem2());
                    eventFolder.EventItems.Add(EventItemProvider.GetInvitation());
                }
            }

            return eventFolder;
        }
    }
}
