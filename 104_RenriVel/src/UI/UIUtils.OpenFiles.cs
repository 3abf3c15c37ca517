using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.UI.Forms;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Opens a file given to the program (from the command line, a file association or another
        /// instance): a message is shown in its window, a data file is attached, anything else is
        /// opened in the program the system has for it.
        /// </summary>
        public static void OpenFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;

            switch (GetItemType(fileName))
            {
                case FileItemType.Email:
                    OpenMessage(fileName);
                    break;
                case FileItemType.Emdf:
                    MountDataFile(fileName, false);
                    break;
                default:
                    OpenFileInDefaultApp(fileName);
                    break;
            }
        }

        public static void OpenFiles(IEnumerable<string> fileNames)
        {
            if (fileNames == null)
                return;

            foreach (string fileName in fileNames)
                OpenFile(fileName);
        }

        /// <summary>
        /// Shows a message file (Internet format) in a message window.
        /// </summary>
        public static void OpenMessage(string fileName)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;

            IMail mail = new MailParser(File.ReadAllBytes(fileName));
            formMail.ShowMailForm(mail);
        }

        /// <summary>
        /// The picture of the account in the size of a menu item.
        /// </summary>
        public static Image GetAccountImage(IAccount account)
        {
            return AccountAvatarCache.GetAccountImage(account, new Size(16, 16));
        }

        /// <summary>
        /// Lets the user choose a picture file; the picture and the file's name come back with OK.
        /// </summary>
        public static DialogResult ShowChooseImageDialog(out Image image, out string fileName, bool allowMultiselect)
        {
            image = null;
            fileName = null;

            using (var dialog = new OpenFileDialog
            {
                Filter = "Images|*.png;*.jpg;*.jpeg;*.gif;*.bmp|All files|*.*",
                Multiselect = allowMultiselect,
                CheckFileExists = true
            })
            {
                DialogResult result = dialog.ShowDialog(FindTopLevelForm());
                if (result != DialogResult.OK)
                    return result;

                try
                {
                    using (var stream = new MemoryStream(File.ReadAllBytes(dialog.FileName)))
                    using (var loaded = Image.FromStream(stream))
                    {
                        image = new Bitmap(loaded);
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is IOException || e is OutOfMemoryException)
                {
                    RenriVel.Common.UI.MessageBox.Show(FindTopLevelForm(), e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return DialogResult.Cancel;
                }

                fileName = dialog.FileName;
                return result;
            }
        }

        /// <summary>
        /// The account's archive folder; null without an account or when it keeps none (it is not
        /// created here).
        /// </summary>
        public static Storage.Application.Folder FindServerArchiveFolder(IAccountWithFolder account)
        {
            return account?.GetSpecialFolder(Storage.Application.SpecialFolderType.Archive, false);
        }

        /// <summary>
        /// Opens a temporary copy of an attachment in the program the system has for its kind.
        /// </summary>
        public static void OpenTempFile(IWin32Window owner, string fileName, string fromAddress)
        {
            OpenFileInDefaultApp(fileName);
        }

        /// <summary>
        /// Shows the browser's page in the print preview, from which it is printed.
        /// </summary>
        public static void ShowPrintPreview(RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx webBrowser)
        {
            using (var form = new RenriVel.UI.Forms.PrintingForms.FormMailPrintPreview(webBrowser))
            {
                form.ShowDialog(FindTopLevelForm());
            }
        }
    }
}
