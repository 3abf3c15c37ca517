/*
 * Matches items whose messageId field is one of the given MessageId values, passed to ListQuery
 * either as a collection or as a single value.
 */
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query
{
    public class MessageIdQuery : ListQuery<MessageId>
    {
        public MessageIdQuery(IReadOnlyCollection<MessageId> messageIds) : base("messageId", messageIds)
        {
        }
        
        public MessageIdQuery(MessageId messageId) : base("messageId", messageId)
        {
        }
    }
}
