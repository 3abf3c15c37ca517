using System;
using System.IO;
using System.Windows.Forms;

namespace RenriVel.Utils
{
    /// <summary>
    /// File name and path helpers: valid names, free names beside existing files, the overwrite prompt.
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// What to do with a file that is about to be written where one exists already.
        /// </summary>
        public enum ExistingFileAction
        {
            Overwrite,
            Rename,
            Skip
        }

        /// <summary>
        /// Each character that a file name cannot hold becomes '_', so "Work: main" becomes "Work_ main".
        /// </summary>
        public static string CreateValidFilename(this string filename)
        {
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
                filename = filename.Replace(invalidChar, '_');
            return filename;
        }

        public static string ReplaceInvalidPathCharsWithUnderscore(this string path)
            => Utils.ReplaceInvalidPathCharsWithUnderscore(path);

        /// <summary>
        /// The path itself when no file or folder stands there, else the first free "name (n).ext" beside it.
        /// </summary>
        public static string GetSubstituteFileNameIfExists(string path)
        {
            if (!File.Exists(path) && !Directory.Exists(path))
                return path;

            string directory = Path.GetDirectoryName(path) ?? string.Empty;
            string name = Path.GetFileNameWithoutExtension(path);
            string extension = Path.GetExtension(path);
            for (int i = 1; ; i++)
            {
                string candidate = Path.Combine(directory, $"{name} ({i}){extension}");
                if (!File.Exists(candidate) && !Directory.Exists(candidate))
                    return candidate;
            }
        }

        /// <summary>
        /// A path in the directory for the file name that no existing file takes.
        /// </summary>
        public static string GenerateUnique(string directory, string fileName)
            => GetSubstituteFileNameIfExists(Path.Combine(directory, fileName));

        /// <summary>
        /// A path in the directory for the file name; when it is taken, a counter of the given number of
        /// digits goes before the extension ("Theme 0001.emtheme").
        /// </summary>
        public static string GenerateFilePath(string directory, string fileName, int digits)
        {
            string path = Path.Combine(directory, fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            for (int i = 1; File.Exists(path); i++)
                path = Path.Combine(directory, name + " " + i.ToString().PadLeft(digits, '0') + extension);
            return path;
        }

        /// <summary>
        /// The date as a sortable file name prefix ("2024-05-31"); empty for an unset date.
        /// </summary>
        public static string GetDatePrefix(DateTime date)
            => date == DateTime.MinValue ? string.Empty : date.ToString("yyyy-MM-dd");

        public static string GetFullPath(string path) => Path.GetFullPath(path);

        /// <summary>
        /// The path without trailing directory separators, a root ("C:\", "/") excepted.
        /// </summary>
        public static string TrimPath(string path)
        {
            string trimmed = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return trimmed.Length == 0 || trimmed.EndsWith(Path.VolumeSeparatorChar.ToString()) ? path : trimmed;
        }

        /// <summary>
        /// Asks what to do when fileName exists: Yes overwrites, No writes under a free name (fileName changes),
        /// Cancel skips. A choice already kept in dontAskAgain is applied without asking.
        /// </summary>
        public static ExistingFileAction AskIfFileExists(IWin32Window owner, ref string fileName, bool multipleFiles,
            ref ExistingFileAction? dontAskAgain)
        {
            if (!File.Exists(fileName))
                return ExistingFileAction.Overwrite;

            ExistingFileAction action = dontAskAgain ?? MessageBox.Show(owner,
                    fileName + Environment.NewLine + Resources.UI.Forms.SelectedFileAlreadyExists, Application.ProductName,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) switch
                {
                    DialogResult.Yes => ExistingFileAction.Overwrite,
                    DialogResult.No => ExistingFileAction.Rename,
                    _ => ExistingFileAction.Skip
                };

            if (action == ExistingFileAction.Rename)
                fileName = GetSubstituteFileNameIfExists(fileName);
            return action;
        }
    }
}
