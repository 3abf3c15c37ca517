/*
 * Two thin disposable wrappers around the Windows Forms folder dialog and save-file dialog. Each
 * wrapper creates one dialog together with itself and forwards its properties and ShowDialog calls
 * to that dialog. Dispose releases the dialog it wraps. The folder wrapper turns null values into
 * empty strings, while the save wrapper passes every value through unchanged.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.UI.FileFolderBrowserDialogEx
{
    /// <summary>
    /// Lets the user choose a folder, starting at <see cref="SelectedPath"/>, with
    /// <see cref="Prompt"/> shown above the folders.
    /// </summary>
    public class FolderBrowserDialogEx : IDisposable
    {
        /// <summary>
        /// The folder dialog is created with its new-folder button shown, and nothing in the
        /// wrapper changes that setting later.
        /// </summary>
        private readonly FolderBrowserDialog dialog = new FolderBrowserDialog { ShowNewFolderButton = true };

        public string SelectedPath
        {
            get => dialog.SelectedPath;
            // A null path is stored as an empty string, so after setting null the getter returns
            // "" rather than null.
            set => dialog.SelectedPath = value ?? string.Empty;
        }

        public string Prompt
        {
            get => dialog.Description;
            set => dialog.Description = value ?? string.Empty;
        }

        public DialogResult ShowDialog() => dialog.ShowDialog();

        public DialogResult ShowDialog(IWin32Window owner) => dialog.ShowDialog(owner);

        /// <summary>
        /// The shared async helper receives the same wrapped dialog, so any path and prompt set on
        /// the wrapper apply there as well.
        /// </summary>
        public System.Threading.Tasks.Task<DialogResult> ShowDialogAsync(IWin32Window owner) => RenriVel.Common.UI.CommonUIUtils.ShowDialogAsync(dialog, owner);

        public void Dispose() => dialog.Dispose();
    }

    /// <summary>Lets the user choose the file to save to.</summary>
    public class SaveFileDialogEx : IDisposable
    {
        /// <summary>
        /// Unlike the folder wrapper, these setters do not replace null with an empty string; the
        /// value goes to the dialog as it is.
        /// </summary>
        private readonly SaveFileDialog dialog = new SaveFileDialog();

        public string DefaultExt
        {
            get => dialog.DefaultExt;
            set => dialog.DefaultExt = value;
        }

        public string FileName
        {
            get => dialog.FileName;
            set => dialog.FileName = value;
        }

        public string Filter
        {
            get => dialog.Filter;
            set => dialog.Filter = value;
        }

        public string InitialDirectory
        {
            get => dialog.InitialDirectory;
            set => dialog.InitialDirectory = value;
        }

        public bool RestoreDirectory
        {
            get => dialog.RestoreDirectory;
            set => dialog.RestoreDirectory = value;
        }

        public DialogResult ShowDialog() => dialog.ShowDialog();

        public DialogResult ShowDialog(IWin32Window owner) => dialog.ShowDialog(owner);

        public void Dispose() => dialog.Dispose();
    }
}
