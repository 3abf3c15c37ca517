/*
 * Account that changes the Gmail classification of messages, given as id strings, through an
 * awaitable and cancellable Task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;

namespace RenriVel.Mail.Classification
{
    public interface IChangeGmailClassificationAccount : IAccount
    {
        Task ChangeClassification(IEnumerable<string> msgIds, MailClassification classification, CancellationToken cancellationToken);
    }
}
