/*
 * Flag condition matching items that carry ItemFlags.Snoozed.
 */
using RenriVel.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class SnoozedQuery : ItemFlagsQuery
    {
        public SnoozedQuery() : base(ItemFlags.Snoozed)
        {
        }
    }
}
