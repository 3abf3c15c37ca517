using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IndexedAttachment;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Attachments of mails in a drag or clipboard transfer: one file per attachment, their names as
    /// text, the attachments themselves under "MailAttachmentItems" and the mail they come from
    /// (when known) under "SourceMail".
    /// </summary>
    public class MailAttachmentDataObject : BaseDataObject
    {
        private const string AttachmentsFormat = "MailAttachmentItems";
        private const string SourceMailFormat = "SourceMail";

        public MailAttachmentDataObject(IEnumerable<Attachment> attachments) : this(attachments, null)
        {
        }

        private MailAttachmentDataObject(IEnumerable<Attachment> attachments, IMail? sourceMail)
        {
            var list = attachments.ToList();

            SetText(GetTextRepresentation(list));
            SetData(GetFileDescriptors(list, null).ToArray());
            SetData(AttachmentsFormat, list);
            if (sourceMail != null)
            {
                SetData(SourceMailFormat, sourceMail);
            }

            SetDragAndDropImage(Resources_MultiResImages.Attachment_32);
        }

        public static MailAttachmentDataObject Create(IEnumerable<Attachment> attachments) => new MailAttachmentDataObject(attachments, null);

        public static MailAttachmentDataObject Create(IEnumerable<Attachment> attachments, IMail? sourceMail) => new MailAttachmentDataObject(attachments, sourceMail);

        public static bool IsMailAttachmentDataObject(IDataObject dataObject) => dataObject.GetDataPresent(AttachmentsFormat);

        public static IEnumerable<Attachment> GetAttachments(IDataObject dataObject) =>
            dataObject.GetData(AttachmentsFormat) as IEnumerable<Attachment> ?? Enumerable.Empty<Attachment>();

        /// <summary>
        /// One file per attachment, read from the attachment only when its contents are asked for;
        /// the time is that of the item the indexed attachment belongs to, when one is given.
        /// </summary>
        public static IEnumerable<IFileDescriptor> GetFileDescriptors(IEnumerable<Attachment> attachments, IndexedAttachmentItem? indexedAttachment)
        {
            foreach (var attachment in attachments)
            {
                var attachmentCopy = attachment;
                yield return new FileDescriptor
                {
                    Name = attachmentCopy.FileName,
                    Length = attachmentCopy.Size > 0 ? attachmentCopy.Size : null,
                    ChangeTimeUtc = indexedAttachment?.ParentItemDate,
                    GetStream = () => attachmentCopy.ContentStream
                };
            }
        }

        /// <summary>The attachments' file names, one a line.</summary>
        public static string GetTextRepresentation(IEnumerable<Attachment> attachments) =>
            string.Join(Environment.NewLine, attachments.Select(a => a.FileName));

        /// <summary>
        /// Pastes the mail files (.eml, .msg) among the attachments into a mail folder as messages;
        /// other attachments are not pasted. Copy when any file was imported.
        /// </summary>
        public static DragDropEffects PasteFromDataObject(IWin32Window owner, IDataObject dataObject, Folder folder, DragDropEffects effect)
        {
            if (!IsMailAttachmentDataObject(dataObject) || !folder.Type.HasFlag(FolderType.Mail))
                return DragDropEffects.None;

            var fileNames = new List<string>();
            string directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            foreach (var attachment in GetAttachments(dataObject))
            {
                var type = UIUtils.GetItemType(attachment.FileName);
                if (type != UIUtils.FileItemType.Email && type != UIUtils.FileItemType.OutlookMessage)
                    continue;

                Directory.CreateDirectory(directory);
                string fileName = Path.Combine(directory, fileNames.Count + "_" + Path.GetFileName(attachment.FileName));
                using (var output = File.Create(fileName))
                {
                    attachment.Save(output);
                }
                fileNames.Add(fileName);
            }

            if (fileNames.Count == 0)
                return DragDropEffects.None;

            try
            {
                MailDataObject.Import(folder, fileNames.ToArray());
            }
            finally
            {
                Directory.Delete(directory, true);
            }

            return DragDropEffects.Copy;
        }
    }
}
