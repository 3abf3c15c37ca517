using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Smtp;
using OptionsControl = RenriVel.Common.UI.OptionsControl;

namespace RenriVel.Protocols
{
    /// <summary>
    /// Builds the options page of an account for the accounts dialog. A mail account gets the page
    /// that holds the pages of its sub-accounts; any other account the page of its protocol, or the
    /// one the account makes itself.
    /// </summary>
    public static class OptionsControlFactory
    {
        /// <summary>
        /// Returns null when the account has no options page. hideCredentials hides the credential
        /// fields of a page that shows inside its mail account's page.
        /// </summary>
        public static OptionsControl GetOptionsControl(IAccount account, bool hideCredentials)
        {
            switch (account)
            {
                case MailAccount mailAccount:
                    return new MailOptionsControl(mailAccount);
                case SmtpAccount smtpAccount:
                    return new SmtpOptionsControl((SmtpAccountConfiguration)smtpAccount.Configuration, smtpAccount, hideCredentials);
                case JabberAccount jabberAccount:
                    return new JabberOptionsControl((JabberAccountConfiguration)jabberAccount.Configuration, jabberAccount, hideCredentials);
                case SlackAccount slackAccount:
                    return new SlackOptionsControl((SlackAccountConfiguration)slackAccount.Configuration, slackAccount);
                case CalDavAccount calDavAccount:
                    return new CalDavOptionsControl((CalDavAccountConfiguration)calDavAccount.Configuration, calDavAccount);
                case RenriVel.Protocols.Pop3.Pop3Account pop3Account:
                    return new RenriVel.Pop3.Pop3OptionsControl(pop3Account);
                case RenriVel.Protocols.Imap.ImapAccount imapAccount:
                    return new RenriVel.Protocols.Imap.ImapOptionsControl(imapAccount, hideCredentials);
                case GdataCalendarAccount gdataCalendarAccount:
                    return new GDataCalendarOptionsControl((GdataCalendarAccountConfiguration)gdataCalendarAccount.Configuration);
                case GdataAccount gdataAccount:
                    return new GdataOptionsControl(gdataAccount);
                case AccountBase accountBase:
                    return accountBase.CreateOptionsControl();
                default:
                    return null;
            }
        }
    }
}
