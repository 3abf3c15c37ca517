/*
 * Builds an IMAP DELETE command whose sole argument is the folder name.
 */
namespace RenriVel.Imap.Base
{
    public class DeleteCommand : Command
    {
        public DeleteCommand(string folderName)
            : base("DELETE", new FolderNameParameter(folderName))
        {
        }
    }
}
