/*
 * Lists the three kinds of change a mail can undergo.
 */
namespace RenriVel
{
    public enum MailChangeTrigger
    {
        Added, Modified, Removed
    }
}
