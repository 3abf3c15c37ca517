using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using Xilium.CefGlue;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// The icon shown for a file (an attachment, a dropped file) of the given kind.
        /// </summary>
        public static Image GetItemIcon(FileItemType itemType, string fileName, IconReader.IconSize size)
        {
            return IconReader.GetFileIcon(fileName, size, false);
        }

        /// <summary>
        /// Writes the image to <paramref name="path"/> in the given format, through a copy so an
        /// image still tied to its source stream saves too.
        /// </summary>
        public static void SaveImageToFile(Image image, string path, ImageFormat format)
        {
            using (var copy = new Bitmap(image))
                copy.Save(path, format);
        }

        /// <summary>
        /// A short description of the file's kind, for prompts such as "open or save".
        /// </summary>
        public static string GetItemDescription(FileItemType itemType, string fileName)
        {
            switch (itemType)
            {
                case FileItemType.Email: return "E-mail message";
                case FileItemType.OutlookMessage: return "Outlook message";
                case FileItemType.OutlookTemplate: return "Outlook template";
                case FileItemType.Template: return "Message template";
                case FileItemType.Emdf: return "Data file";
                case FileItemType.Pst: return "Outlook data file";
                case FileItemType.Html: return "HTML document";
                case FileItemType.Ics: return "Calendar file";
                case FileItemType.VCard: return "Contact file";
                case FileItemType.Note: return "Note";
            }
            string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.');
            return string.IsNullOrEmpty(extension) ? "File" : extension.ToUpperInvariant() + " file";
        }

        /// <summary>
        /// The page's device scale factor sent at <paramref name="index"/> of a browser message;
        /// 1 when the page sent none.
        /// </summary>
        public static double GetScaleFactor(CefListValue arguments, int index)
        {
            if (arguments == null || index >= arguments.Count)
                return 1.0;
            double factor = arguments.GetNumber(index);
            return factor > 0 ? factor : 1.0;
        }
    }
}
