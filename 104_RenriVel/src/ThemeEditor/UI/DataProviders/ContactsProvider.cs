using System.Linq;
using RenriVel.Storage.Application;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    /// <summary>
    /// The contact folder the previews show: a folder of the local folders holding the two demo
    /// contacts of <see cref="ContactItemProvider"/>.
    /// </summary>
    public static class ContactsProvider
    {
        private const string FolderName = "Theme editor contacts";

        private static Folder contactFolder;

        /// <summary>
        /// Made on the first call and shared after; the demo contacts are added only to an empty
        /// folder, so a folder kept from an earlier run is not filled twice.
        /// </summary>
        public static Folder GetContactFolder()
        {
            if (contactFolder == null)
            {
                contactFolder = Folder.LocalFolders.CreateFolder(FolderType.Contact, FolderName);

                if (!contactFolder.ContactItems.Any())
                {
                    contactFolder.ContactItems.Add(ContactItemProvider.GetContactItem());
                    contactFolder.ContactItems.Add(ContactItemProvider.GetContactItem2());
                }
            }

            return contactFolder;
        }
    }
}
