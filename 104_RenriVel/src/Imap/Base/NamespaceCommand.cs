/*
 * A command that sends the IMAP NAMESPACE request with no parameters.
 */
namespace RenriVel.Imap.Base
{
	public class NamespaceCommand : Command
	{
		public NamespaceCommand() : base("NAMESPACE") 
		{
        }
    }
}
