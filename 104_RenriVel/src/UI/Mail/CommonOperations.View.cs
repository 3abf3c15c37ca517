using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region source, header, clipboard

        /// <summary>Opens a window with the mail's raw source (none when it could not be read).</summary>
        public static void ShowSource(IMail mail)
        {
            formSource.CreateMailSourceView(mail)?.Show();
        }

        /// <summary>Shows the mail's properties (subject, sender, dates, folder, account) in a dialog.</summary>
        public static void ShowProperties(IWin32Window owner, IMail mail)
        {
            using var fp = new FormItemProperties(mail);
            fp.ShowDialog(owner);
        }

        /// <summary>Opens a window with the mail's headers (none when they could not be read).</summary>
        public static void ShowHeader(IMail mail)
        {
            formSource.CreateMailHeaderView(mail)?.Show();
        }

        /// <summary>
        /// Puts the mails on the clipboard; <paramref name="cut"/> tells the paste target to move
        /// them rather than copy.
        /// </summary>
        public static void CopyToClipboard(IEnumerable<MailItem> mails, bool cut)
        {
            Cursor.Current = Cursors.WaitCursor;

            var dataObject = MailDataObject.Create(mails, null!);
            dataObject.PreferredDropEffect = cut ? DragDropEffects.Move : DragDropEffects.Copy;

            try
            {
                Clipboard.SetDataObject(dataObject.AsIDataObject());
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // Another process holds the clipboard; the copy is dropped, as for contacts.
            }

            Cursor.Current = Cursors.Default;
        }

        #endregion

        #region browsing in embedded views

        /// <summary>
        /// For the embedded views showing the program's own content (templates, snippets, quick
        /// texts): a link to the web or to an address the user follows in the main frame opens in
        /// the program that handles it, and the view stays; true cancels the navigation.
        /// </summary>
        public static bool HandleBrowseAction(RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx browser, RenriVel.Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs e)
        {
            string url = e.Request?.Url ?? string.Empty;
            bool external = url.StartsWith("http://", System.StringComparison.OrdinalIgnoreCase)
                            || url.StartsWith("https://", System.StringComparison.OrdinalIgnoreCase)
                            || url.StartsWith("ftp://", System.StringComparison.OrdinalIgnoreCase)
                            || url.StartsWith("mailto:", System.StringComparison.OrdinalIgnoreCase);

            if (!external || e.Frame == null || !e.Frame.IsMain)
                return false;

            UIUtils.OpenUrl(url);
            return true;
        }

        #endregion

        #region attachments

        /// <summary>
        /// The kind of an attachment: by its file name, else by its content type (an attached
        /// message, an Outlook message, a calendar or a contact card often comes without one).
        /// </summary>
        public static UIUtils.FileItemType GetAttachmentType(Attachment attachment)
        {
            var type = UIUtils.GetItemType(attachment.FileName);
            if (type != UIUtils.FileItemType.Unknown)
                return type;

            switch (attachment.ContentType?.ToLowerInvariant())
            {
                case "message/rfc822":
                    return UIUtils.FileItemType.Email;
                case "application/vnd.ms-outlook":
                    return UIUtils.FileItemType.OutlookMessage;
                case "text/calendar":
                    return UIUtils.FileItemType.Ics;
                case "text/vcard":
                case "text/x-vcard":
                    return UIUtils.FileItemType.VCard;
                default:
                    return UIUtils.FileItemType.Unknown;
            }
        }

        #endregion
    }
}
