namespace RenriVel.Imap.Base
{
	/// <summary>
	/// Encapsulates an imap CREATE command
	/// </summary>
	public class CreateCommand : Command
	{
        /// <summary>
        /// Callers pass the plain folder name, which FolderNameParameter wraps for the command.
        /// </summary>
        public CreateCommand(string folderName)
            : base("CREATE", new FolderNameParameter(folderName))
		{ }
	}
}
