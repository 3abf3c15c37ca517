/*
 * Builds an APPEND command whose arguments go in order: folder name, flags wrapped in parentheses,
 * quoted date-time, then the stream as a literal.
 */
#region Using Directives

using System.IO;

#endregion

namespace RenriVel.Imap.Base
{
    public class AppendCommand : Command
    {
        public AppendCommand(string folderName, string flags, string dateTime, Stream rawStream)
            : base("APPEND", new object[] { new FolderNameParameter(folderName), "(" + flags + ")", new QuotedParameter(dateTime), new LiteralParameter(rawStream) })
        { }
    }
}
