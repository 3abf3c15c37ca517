/*
 * Binds a color picker two ways to a Folder's color. When the user picks a color, its RGB value
 * with alpha stripped is written to Folder.Color, or null when the color is Empty. Any
 * PropertyChanged from the folder re-reads the color on the owner's thread. The handler is
 * attached only while the control is Available, through both the Folder setter and
 * OnVisibleChanged. The updating flag stops a refresh from writing the same color back to the
 * folder.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Storage.Application;
using RenriVel.Security;
using RenriVel.Mail;
using RenriVel.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ToolStripFolderColor : ToolStripColor
    {
        #region Properties
        private Folder folder;
        public Folder Folder
        {
            get { return folder; }
            set
            {
                // While not available, the folder is only stored; OnVisibleChanged attaches the
                // handler once the control becomes available.
                if (Available)
                {
                    if (folder != null)
                        folder.PropertyChanged -= new PropertyChangedEventHandler(folder_PropertyChanged);
                    folder = value;
                    if (folder != null)
                        folder.PropertyChanged += new PropertyChangedEventHandler(folder_PropertyChanged);
                    refreshColor();
                }
                else
                    folder = value;
            }
        }
        #endregion

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Available)
            {
                if (folder != null)
                    folder.PropertyChanged += new PropertyChangedEventHandler(folder_PropertyChanged);
                refreshColor();
            }
            else if (folder != null)
                folder.PropertyChanged -= new PropertyChangedEventHandler(folder_PropertyChanged);
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// True during refreshColor, so the OnColorChanged raised by assigning Color does not write
        /// back to the folder.
        /// </summary>
        private bool updating = false;

        protected override void OnColorChanged(EventArgs e)
        {
            if (!updating && folder != null)
                folder.Color = this.Color.IsEmpty ? null : this.Color.ToArgb() & 0xffffff;
            base.OnColorChanged(e);
        }

        protected void refreshColor()
        {
            updating = true;
            // Restores full opacity, e.g. a stored 0x336699 becomes 0xFF336699.
            if (folder != null)
                this.Color = folder.Color.HasValue ? System.Drawing.Color.FromArgb(folder.Color.Value | unchecked((int)0xff000000)) : System.Drawing.Color.Empty;
            else
                this.Color = System.Drawing.Color.Empty;
            updating = false;
        }

        void folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change triggers a refresh, whichever property it names.
            RenriVel.Common.UI.Marshalling.SafeBeginInvoke(this.Owner, (MethodInvoker)delegate
            {
                refreshColor();
            });
        }

        private bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            // The flag ensures the handler is detached and the folder cleared only once.
            if (!disposed)
            {
                disposed = true;
                if (folder != null)
                {
                    folder.PropertyChanged -= new PropertyChangedEventHandler(folder_PropertyChanged);
                    folder = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
