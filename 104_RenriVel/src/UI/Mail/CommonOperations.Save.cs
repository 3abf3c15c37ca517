/*
 * Saves mails and templates as .eml files, to a name or folder the user picks in a standard
 * dialog. The synchronous SaveAs and SaveTemplateAs wrappers start the async versions without
 * awaiting them, and templates are first turned into mails through CreateMail. Every path ends in
 * SaveMailAsync, which copies the mail's stream into a new file. Saving several items writes them
 * one after another into the single folder picked, with each name made unique in that folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Template;
using RenriVel.Utils;

namespace RenriVel.UI.Mail
{
    public static partial class CommonOperations
    {
        #region saving mails as files

        public static void SaveAs(MailItem mail)
        {
            // The owner is null here, so the save dialog opens without an owner window; the call
            // returns once the modal dialog has closed and the copy reaches its first incomplete
            // await.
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
                // On cancel nothing is written and the task simply completes.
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

                // Each save is awaited before the next starts, so every file exists before the
                // next name is made unique, and two mails with the same generated name do not
                // overwrite each other.
                foreach (var mail in mails.ToList())
                {
                    string name = PathUtils.GenerateUnique(dialog.SelectedPath, GenerateFileName(mail));
                    await SaveMailAsync(owner, mail, Path.Combine(dialog.SelectedPath, name));
                }
            }
        }

        /// <summary>Saves the template as an .eml file the user names.</summary>
        public static void SaveTemplateAs(IWin32Window owner, Storage.Application.Template.Template template)
        {
            _ = SaveAsAsync(owner, template.CreateMail(global::MimeKit.MimeTypes.GetMimeType));
        }

        /// <summary>Saves the templates as .eml files, named after the templates, into a folder the user picks.</summary>
        public static async void SaveTemplatesAs(IWin32Window owner, IEnumerable<Storage.Application.Template.Template> templates)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(owner) != DialogResult.OK)
                    return;

                foreach (var template in templates.ToList())
                {
                    // The template name with the extension is turned into a valid file name first,
                    // and only then made unique.
                    string name = PathUtils.GenerateUnique(dialog.SelectedPath, PathUtils.CreateValidFilename(template.Name + ".eml"));
                    await SaveMailAsync(owner, template.CreateMail(global::MimeKit.MimeTypes.GetMimeType), Path.Combine(dialog.SelectedPath, name));
                }
            }
        }

        private static async Task SaveMailAsync(IWin32Window owner, IMail mail, string fileName)
        {
            try
            {
                // The mail stream is opened before the target file, so a failure to open it leaves
                // no file behind; File.Create replaces an existing file, and the save dialog's
                // overwrite prompt is what asks about that.
                using (var source = new MailView(mail).Stream)
                using (var target = File.Create(fileName))
                {
                    await source.CopyToAsync(target);
                }
            }
            catch (NotDownloadedException)
            {
                // Only a mail that is not downloaded is handled, with a warning titled by its
                // subject; any other exception faults the returned task.
                RenriVel.Common.UI.MessageBox.Show(owner, RenriVel.Resources.UI.Forms.ItemWasnTDownloaded, mail.Envelope.Subject,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        #endregion
    }
}
