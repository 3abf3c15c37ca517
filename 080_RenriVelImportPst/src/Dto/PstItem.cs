using System;
using System.Collections.Generic;
using XstReader;

namespace RenriVel.Import.Pst.Dto
{
    /// <summary>
    /// Base for the imported item records; copies identity fields from the source item and
    /// optionally its collections.
    /// </summary>
    public abstract class PstItem : MapiItem
    {
        internal XstFile File { get; }

        /// <summary>
        /// Gets the item subject
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Gets the item plain text body
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Gets the item HTML body
        /// </summary>
        public byte[] BodyHtml { get; set; }

        /// <summary>
        /// Gets the item HTML body
        /// </summary>
        public string BodyHtmlString { get; set; }

        /// <summary>
        /// Gets the item RTF body
        /// </summary>
        public byte[] BodyRtf { get; set; }

        /// <summary>
        /// Gets the message categories
        /// </summary>
        public string[] Categories { get; set; }

        /// <summary>
        /// Gets the internet code page
        /// </summary>
        public uint InternetCodePage { get; set; }

        /// <summary>
        /// Defaults to 1252 when no code page property is mapped.
        /// </summary>
        public uint MessageCodepage { get; set; } = 1252;


        protected PstItem(MapiItem item,
                          XstFile file,
                          bool isParentItem = false)
        {
            Nid = item.Nid;
            Flags = item.Flags;
            MessageClass = item.MessageClass;
            Folder = item.Folder;
            File = file;
            // With isParentItem true the attachments, recipients and properties are not copied, so
            // those lists remain as the base constructor leaves them.
            if (!isParentItem)
            {
                Attachments.AddRange(item.Attachments);
                Recipients.AddRange(item.Recipients);
                Properties.AddRange(item.Properties);
            }
        }

        protected static DateTime GetLocalTime(DateTime date)
        {
            return date.ToLocalTime();
        }

        /// <summary>
        /// Keeps the wall-clock value and drops the kind, so task dates are not shifted by the
        /// local offset.
        /// </summary>
        protected static DateTime GetFloatingTime(DateTime date)
        {
            return DateTime.SpecifyKind(date, DateTimeKind.Unspecified);
        }

        protected static string NormalizeSubject(string subject)
        {
            if (string.IsNullOrEmpty(subject) || subject.Length < 2 || subject[0] != 1)
                return subject;
            return subject.Substring(2);
        }
    }
}
