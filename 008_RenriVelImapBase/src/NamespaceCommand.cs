/*
 * Builds a NAMESPACE command, which takes no arguments.
 */
namespace RenriVel.Imap.Base
{
    public class NamespaceCommand : Command
    {
        public NamespaceCommand()
            : base("NAMESPACE", new object[0])
        { }
    }
}
