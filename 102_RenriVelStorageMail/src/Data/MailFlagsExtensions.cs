/*
 * Extends MailFlags with a check that treats read and snoozed messages alike.
 */
using RenriVel.Mail;
using RenriVel.Storage.Data;
using RenriVel.Streams;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Mail.Data
{
    internal static class MailFlagsExtensions
    {
        public static bool IsReadOrSnoozed(this MailFlags mailFlags)
        {
            // Either flag alone is enough, and both together also return true.
            return mailFlags.HasFlag(MailFlags.HasBeenRead) || mailFlags.HasFlag(MailFlags.Snoozed);
        }
    }
}
