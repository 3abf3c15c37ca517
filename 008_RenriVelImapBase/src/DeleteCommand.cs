/*
 * Builds a DELETE command with the folder name as its only argument.
 */
#region Using Directives


#endregion

namespace RenriVel.Imap.Base
{
    public class DeleteCommand : Command
    {
        public DeleteCommand(string folderName)
            : base("DELETE", new object[] { new FolderNameParameter(folderName) })
        { }
    }
}
