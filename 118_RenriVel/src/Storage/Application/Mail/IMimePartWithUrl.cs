/*
 * MIME part that can give a URL for a matching account.
 */
using RenriVel.Accounts;
using RenriVel.Mail;

namespace RenriVel.Storage.Application.Mail {
    public interface IMimePartWithUrl : IMimePart {
        System.Uri GetUrl(IAccount matchingAccount);
    }
}
