using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;

namespace RenriVel.Protocols.AirSync
{
    abstract class AirSyncMailSynchronizer : AirSyncItemSynchronizer<MailItem, IMailRepositoryItem>
    {
        public AirSyncMailSynchronizer(AirSyncAccount account) : base(account) { }

        protected override string ApplicationDataClass
        {
            get { return "Email"; }
        }

        protected virtual bool SupportsPartialUpdates
        {
            get { return true; }
        }

#if AIRSYNC_RAW_MIME_SEND
        // The raw-MIME SendMail of an older request API (ContentType, SaveInSent, a request stream), kept out of the
        // build: the account sends through its folder synchronizer's SendMail (ComposeMail), on the current requests.
        /// <summary>
        /// Defaults to true when the setting is absent.
        /// </summary>
        protected virtual bool SaveInSent
        {
            get { return Settings.Instance.GetBoolValue("CopyToSentFolder", true); }
        }

        /// <summary>
        /// Sends each message as raw MIME through SendMail. Items are copied up front, so later
        /// changes to the source do not affect the batch. One failure stops the rest, and those
        /// messages are not reported as sent.
        /// </summary>
        public void SendAsync(IEnumerable<MailItem> items, EventHandler<ItemEventArgs<MailItem>> sentItem, Action<CompletionEventArgs> completed)
        {
            var emails = items.ToArray();

            RunRequest((status, cancellationToken) =>
            {
                status.UpdateStatus(RenriVel.Resources.Protocols.Common.SendEmail, "");
                status.Progress = 0;
                status.ProgressMaximum = emails.Length;

                foreach (var item in emails)
                {
                    status.Detail = item.Envelope.Subject;
                    var request = (Protocol.ActiveSyncCommandRequest)CreateASRequest("SendMail");

                    request.ContentType = "message/rfc822";
                    request.SaveInSent = this.SaveInSent;
                    using (var s = request.GetRequestStream(cancellationToken))
                    {
                        RenriVel.Utils.Utils.CopyStream(new MailView(item).Stream, s);
                    }
                    // An item counts as sent only once the response arrives.
                    using (request.GetResponse(cancellationToken))
                    {
                        sentItem(account, new ItemEventArgs<MailItem>(item));
                    }
                    status.Progress++;
                }
            }, completed, RenriVel.Resources.Protocols.Common.SendEmailError);
        }
#endif
        /// <summary>
        /// Mail folders are never synchronized at background priority.
        /// </summary>
        protected override bool ShouldSynchronize(Folder folder, SynchronizationPriority priority, bool fast)
        {
            return priority != SynchronizationPriority.Background;
        }
    }
}
