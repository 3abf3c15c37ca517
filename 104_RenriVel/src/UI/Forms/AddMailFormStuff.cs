using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// What the next attachment read brings: None keeps each attachment's content in memory only.
    /// </summary>
    public enum AttachmentLoadOutput
    {
        None,
    }

    /// <summary>
    /// How the attachments of a mail are read.
    /// </summary>
    public sealed class AttachmentBrowseOptions
    {
        public AttachmentBrowseOptions(AttachmentLoadOutput output)
        {
            Output = output;
        }

        public AttachmentLoadOutput Output { get; }
    }

    /// <summary>
    /// What a task or event made from a mail takes from it: the folder, the mail's best body as the
    /// description, and its attachments.
    /// </summary>
    internal sealed class AddMailFormStuff
    {
        public Folder folder;
        public MailView mailView;
        public IDisplayInformation bestInformation;
        public string description;
        public RenriVel.Mail.ContentType contentType;
        public List<IAttachment> attachments;
        public readonly MailAttachmentDataProvider attachmentDataProvider = new MailAttachmentDataProvider();

        /// <summary>
        /// Reads the body into the description: HTML as it is, plain text escaped as HTML.
        /// </summary>
        public void DownloadMessage(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            Encoding encoding;
            try
            {
                encoding = string.IsNullOrEmpty(bestInformation.CharSet) ? Encoding.UTF8 : Encoding.GetEncoding(bestInformation.CharSet);
            }
            catch (ArgumentException)
            {
                encoding = Encoding.UTF8;
            }

            string text;
            using (var reader = new StreamReader(bestInformation.ContentStream, encoding))
                text = reader.ReadToEnd();
            description = bestInformation.IsPlain
                ? RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(text).Replace("\r\n", "\n").Replace("\n", "<br>")
                : text;
        }
    }

    /// <summary>
    /// Copies the attachments of a mail into attachments of an item, in memory.
    /// </summary>
    internal sealed class MailAttachmentDataProvider
    {
        /// <summary>
        /// Adds the mail's attachments not read yet to the list; returns how many it added, so
        /// a call after the last one returns 0.
        /// </summary>
        public int GetAttachmentData(MailView mailView, List<IAttachment> attachments, AttachmentBrowseOptions options, CancellationToken cancellationToken)
        {
            int read = 0;
            foreach (RenriVel.Mail.Attachment attachment in mailView.Attachments)
            {
                cancellationToken.ThrowIfCancellationRequested();
                if (attachments.Exists(a => a.Filename == attachment.FileName))
                    continue;

                var content = new MemoryStream();
                attachment.Save(content);
                content.Position = 0;
                attachments.Add(new AttachmentComposer(AttachmentType.Local, attachment.FileName, string.Empty, content, null, attachment.ContentType));
                read++;
            }
            return read;
        }
    }

    internal static class MailViewAttachmentExtensions
    {
        /// <summary>
        /// The mail's parts were read into the attachments, so their streams are put back to the start
        /// for whoever reads the attachments next.
        /// </summary>
        public static Task ReleaseAttachmentsDownloadState(this MailView mailView, List<IAttachment> attachments)
        {
            foreach (IAttachment attachment in attachments)
            {
                if (attachment.ContentStream is { CanSeek: true } stream)
                    stream.Position = 0;
            }
            return Task.CompletedTask;
        }
    }
}
