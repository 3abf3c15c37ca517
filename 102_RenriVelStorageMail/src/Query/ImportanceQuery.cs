/*
 * Matches items whose importance field equals any of the given MailImportance values, each
 * converted to its numeric ulong form first.
 */
using System.Linq;
using RenriVel.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class ImportanceQuery : ListQuery<ulong>
    {
        public ImportanceQuery(params MailImportance[] state) : base("importance", state.Select(s => (ulong)s).ToArray())
        {
        }

        public ImportanceQuery(MailImportance state) : base("importance", (ulong)state)
        {
        }
    }
}
