/*
 * Pairs a mail address with a usage count; the constructor sets both, and callers outside the
 * class can only read them.
 */
using RenriVel.Mail;

namespace RenriVel.Storage.Mail.Data
{
    public class ConversationPerson
    {
        public ConversationPerson(MailAddress address, int usageCount)
        {
            Address = address;
            UsageCount = usageCount;
        }

        public MailAddress Address { get; private set; }

        public int UsageCount { get; private set; }
    }
}
