/*
 * Builds a CREATE command with the folder name as its only argument.
 */
#region Using Directives


#endregion

namespace RenriVel.Imap.Base
{
    public class CreateCommand : Command
    {
        public CreateCommand(string folderName)
            : base("CREATE", new object[] { new FolderNameParameter(folderName) })
        { }
    }
}
