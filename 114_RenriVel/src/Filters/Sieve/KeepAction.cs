/*
 * Sieve "keep" action: the mail stays where it is, and performing the action only replaces its
 * flags with the stored ones when it is a MailItem.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;

namespace RenriVel.Filters.Sieve
{
    public class KeepAction : ISieveAction
    {
        private readonly IMail mail;
        private readonly MailFlags flags;

        public KeepAction(IMail mail, MailFlags flags)
        {
            this.mail = mail;
            this.flags = flags;
        }

        /// <inheritdoc />
        public void Perform(System.Func<string, Folder> getFolderByPath)
        {
            MailItem item = mail as MailItem;
            if (item != null)
                item.Flags = flags;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // Recent is ignored when deciding whether to list flags, so flags of just Recent print
            // as plain "keep".
            return (flags & ~MailFlags.Recent) != MailFlags.None
                ? string.Format("keep with flags {0}", SieveInterpreter.MailFlagsToImapFlags(flags))
                : "keep";
        }
    }
}
