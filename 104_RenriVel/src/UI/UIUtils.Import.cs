using RenriVel.Storage.Application;
using RenriVel.UI.DataObjects;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Imports a file handed over by another program into the folder with the given path
        /// ("/&lt;account&gt;/&lt;folder path&gt;"), by the kind of the file; other kinds are skipped.
        /// </summary>
        public static void Import(string file, string folderPath)
        {
            Folder folder = Folder.GetFolder(folderPath);
            if (folder == null)
                return;

            string[] files = [file];
            switch (GetItemType(file))
            {
                case FileItemType.Email:
                case FileItemType.OutlookMessage:
                    MailDataObject.Import(folder, files);
                    break;
                case FileItemType.Ics:
                    ScheduleDataObject.Import(folder, files);
                    break;
                case FileItemType.VCard:
                    ContactDataObject.Import(FindTopLevelForm(), folder, files);
                    break;
                case FileItemType.Note:
                    NoteDataObject.Import(folder, files);
                    break;
            }
        }
    }
}
