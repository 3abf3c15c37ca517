/*
 * Gathers a mail's attachments, plus any extra bodies beyond the one shown as the message body,
 * and reports them through the AttachmentLoaded event from a thread-pool thread. A constructor
 * fixes the mail, tag and attachment collection; Load queues the background pass, which reads each
 * attachment's names and then raises the event with the same tag so a listener can match the
 * result to its request. Dispose and the queued work share loadLock and isDisposed, so a pass that
 * has not taken the lock by the time Dispose returns skips the event.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RenriVel.UI.Attachments
{
    public class AttachmentLoader : IDisposable
    {
        /// <summary>
        /// Carries one load's result; Attachments is the collection handed to the background pass,
        /// or an empty list when the mail was not downloaded.
        /// </summary>
        public class AttachmentLoadedEventArgs : EventArgs
        {
            IEnumerable<RenriVel.Mail.Attachment> attachments;
            IMail mail;
            string tag;

            public IEnumerable<RenriVel.Mail.Attachment> Attachments
            {
                get { return attachments; }
            }

            public IMail Mail
            {
                get { return mail; }
            }

            public string Tag
            {
                get { return tag; }
            }
            
            public AttachmentLoadedEventArgs(IMail mail, string tag, IEnumerable<RenriVel.Mail.Attachment> attachments)
            {
                this.mail = mail;
                this.tag = tag;
                this.attachments = attachments;
            }
        }

        /// <summary>
        /// Raised on a thread-pool thread while loadLock is held, so handlers touching controls
        /// must marshal to the UI thread, and Dispose waits until a running handler returns.
        /// </summary>
        public event EventHandler<AttachmentLoadedEventArgs> AttachmentLoaded;

        private object loadLock = new object();
        private IMail mail;
        private string tag;
        /// <summary>
        /// Stays null when the first constructor receives a null mail.
        /// </summary>
        private ICollection<RenriVel.Mail.Attachment> attachments;
        private bool isDisposed;

        public AttachmentLoader(IMail mail, MailView view, string tag)
        {
            this.mail = mail;
            this.tag = tag;

            if( mail != null )
            {
                attachments = view.Attachments;

                // Add bodies as attachments in case there are more bodies.
                // This occurs for example for meeting appointments.
                if (view.Bodies.Count > 1)
                {
                    // A fresh list is built so the view's own Attachments collection is not
                    // modified when the extra bodies are added in front of it.
                    attachments = new List<RenriVel.Mail.Attachment>(view.Attachments.Count + 3);

                    IMimePart mimePart;
                    IBody attachedBody;
                    // attachedBody receives the body chosen for display, which is the one left out
                    // below.
                    UI.Mail.CommonOperations.GetBestDisplayHandler(view, out mimePart, out attachedBody);

                    foreach (var body in view.Bodies)
                    {
                        // Body which is displayed as body is not returned in view.Attachments property.
                        if (body != attachedBody)
                        {
                            // Each extra body becomes an attachment from its HTML representation
                            // if it has one, otherwise its plain-text one.
                            attachments.Add(RenriVel.Mail.Attachment.Create(
                                body.GetBestRepresentation(new[] { "text/html", "text/plain" }),
                                mail.MimeStructure,
                                null));
                        }
                    }

                    // Append original attachments to already created attachments from bodies.
                    ((List<RenriVel.Mail.Attachment>)attachments).AddRange(view.Attachments);
                }
            }
        }

        public AttachmentLoader(IMail mail, string tag, IEnumerable<RenriVel.Mail.Attachment> attachments)
        {
            this.mail = mail;
            this.tag = tag;
            // Copies the sequence, so later changes to the caller's collection do not affect what
            // is loaded.
            this.attachments = new List<RenriVel.Mail.Attachment>(attachments);
        }

        /// <summary>
        /// Each call queues another pass and, unless disposed, raises AttachmentLoaded again.
        /// </summary>
        public void Load()
        {
            AsyncLoadAttachments(mail, this.attachments);
        }

        private void AsyncLoadAttachments(IMail mail, ICollection<RenriVel.Mail.Attachment> attachments)
        {
            System.Threading.ThreadPool.QueueUserWorkItem(
                delegate(object a)
                {
                    lock (loadLock)
                    {
                        // Checked under the lock, so Dispose cannot slip in between this test and
                        // raising the event.
                        if (isDisposed)
                            return;

                        try
                        {
                            // The names are read and discarded so that an exception from an
                            // attachment surfaces here, before listeners get the collection.
                            foreach (var att in attachments)
                            {
                                var name1 = att.DisplayName;
                                var name2 = att.FileName;
                            }
                        }
                        catch (NotDownloadedException)
                        {
                            // Replaces only the local parameter, so the event reports no
                            // attachments while the field keeps its contents for a later Load.
                            attachments = new List<RenriVel.Mail.Attachment>();
                        }
                        catch (Exception ex)
                        {
                            // Records the mail type and the shape of its MIME structure on the
                            // exception for diagnosis before it is rethrown.
                            ex.Data.Add("mail-Type", mail.GetType().FullName);
                            ex.Data.Add("mail.MimeStructure",
                                mail.MimeStructure == null ? "null" : "non-null");

                            if (mail.MimeStructure != null)
                            {
                                ex.Data.Add("mail.MimeStructure-Type",
                                    mail.MimeStructure.GetType().FullName);

                                if (mail.MimeStructure.ContentType == null)
                                {
                                    ex.Data.Add("mail.MimeStructure.ContentType", "null");
                                }
                                else
                                {
                                    ex.Data.Add("mail.MimeStructure.ContentType",
                                        mail.MimeStructure.ContentType.ToString());
                                }

                                if (mail.MimeStructure.Subparts == null)
                                {
                                    ex.Data.Add("mail.MimeStructure.Subparts", "null");
                                }
                                else
                                {
                                    ex.Data.Add("mail.MimeStructure.Subparts",
                                        mail.MimeStructure.Subparts.Count);
                                }
                            }

                            // Rethrows with the stack trace intact; the event is not raised for
                            // this pass.
                            throw;
                        }

                        // Copying the delegate keeps a concurrent unsubscribe from nulling it
                        // between the check and the call.
                        EventHandler<AttachmentLoadedEventArgs> handler = AttachmentLoaded;
                        if (handler != null)
                        {
                            AttachmentLoader.AttachmentLoadedEventArgs e = new AttachmentLoader.AttachmentLoadedEventArgs(mail, tag, attachments);
                            handler(this, e);
                        }
                    }
                }
            );
        }

        public void Dispose()
        {
            // Taking the lock makes Dispose wait for a pass already running, so once it returns no
            // new event is raised.
            lock (loadLock)
            {
                this.isDisposed = true;
            }
        }
    }
}
