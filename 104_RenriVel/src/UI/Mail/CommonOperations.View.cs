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
    }
}
