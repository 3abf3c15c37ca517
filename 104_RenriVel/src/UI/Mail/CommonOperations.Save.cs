using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region saving mails as files

        public static void SaveAs(MailItem mail)
        {
            _ = SaveAsAsync(null!, mail);
        }

        public static void SaveAs(IWin32Window owner, MailItem mail)
        {
            _ = SaveAsAsync(owner, mail);
        }

        public static void SaveAs(IWin32Window owner, IEnumerable<MailItem> mails)
        {
            _ = SaveAsAsync(owner, mails);
        }

        /// <summary>Saves the mail as an .eml file the user names.</summary>
        public static async Task SaveAsAsync(IWin32Window owner, IMail mail)
        {
            using (var dialog = new SaveFileDialog
                   {
                       FileName = GenerateFileName(mail),
                       DefaultExt = "eml",
                       Filter = "E-mail (*.eml)|*.eml|All files (*.*)|*.*"
                   })
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return;

                await SaveMailAsync(owner, mail, dialog.FileName);
            }
        }

        /// <summary>Saves the mails as .eml files into a folder the user picks; equal names are made unique.</summary>
        public static async Task SaveAsAsync(IWin32Window owner, IEnumerable<MailItem> mails)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return;

                foreach (var mail in mails.ToList())
                {
                    string name = PathUtils.GenerateUnique(dialog.SelectedPath, GenerateFileName(mail));
                    await SaveMailAsync(owner, mail, Path.Combine(dialog.SelectedPath, name));
                }
            }
        }

        private static async Task SaveMailAsync(IWin32Window owner, IMail mail, string fileName)
        {
            try
            {
                using (var source = new MailView(mail).Stream)
                using (var target = File.Create(fileName))
                {
                    await source.CopyToAsync(target);
                }
            }
            catch (NotDownloadedException)
            {
                RenriVel.Common.UI.MessageBox.Show(owner, RenriVel.Resources.UI.Forms.ItemWasnTDownloaded, mail.Envelope.Subject,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
