using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Interop;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls.DetailControls
{
    /// <summary>
    /// Shows a folder name with its total and unread counts, which arrive through a task. A
    /// progress indicator spins while the task runs.
    /// </summary>
    public class ControlBalloonFolderCount : ControlBalloonDetail
    {
        private CancellationTokenSource cts;
        private string dummyText;

        public ControlBalloonFolderCount()
        {
            InitializeComponent();
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// The value is a tuple of a count task and either a FolderTreeNode or a Folder. Setting
        /// the same node or folder again returns early, so a running load is neither restarted nor
        /// cancelled.
        /// </summary>
        public override async void SetValue(object value)
        {
            if (value is (_, FolderTreeNode newNode) && Value is (_, FolderTreeNode oldNode) && newNode == oldNode)
                return;

            if (value is (_, Folder newFolder) && Value is (_, Folder oldFolder) && newFolder == oldFolder)
                return;

            // Cancels the previous load, so a late result for an earlier folder cannot overwrite
            // the text for the current one.
            cts?.Cancel();
            // Clearing Text makes GetPreferredSize fall back to dummyText, so the panel keeps a
            // plausible width while loading.
            this.Text = dummyText = string.Empty;

            this.controlProgressBar1.StartInfiniteProgress();
            this.controlProgressBar1.Visible = true;
            this.Invalidate();

            cts = new CancellationTokenSource();
            var ct = cts.Token;

            if (value is (Task<controlFolders.FolderCountInfo> task, FolderTreeNode folder))
            {
                // Sample text with placeholder counts. It is used only to measure a width before
                // the real counts arrive.
                dummyText = $"{folder.DisplayName} - {100} / {1000}";

                base.SetValue(value);

                var result = await task;

                // Checked after the await because the value may have changed, or the control been
                // disposed, while the task ran.
                if (ct.IsCancellationRequested || IsDisposed)
                    return;

                // A null unread count, or a negative one, uses the format without an unread
                // figure.
                if (result.UnreadItemsCount != null)
                {
                    if (result.UnreadItemsCount.Count >= 0)
                        this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCountUnread, folder.DisplayName,
                            result.AllItemsCount.Count.ToString("N0"), result.UnreadItemsCount.Count.ToString("N0"));
                    else
                        this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCount, folder.DisplayName,
                            result.AllItemsCount.Count.ToString("N0"));
                }
                else this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCount, folder.DisplayName,
                    result.AllItemsCount.Count.ToString("N0"));

                // The new text changes the preferred width, so the parent must lay out again to
                // resize the panel.
                this.Parent?.PerformLayout(this, "PreferredSize");
            }
            else if (value is (Task<controlFolders.FolderCountInfo> pathTask, Folder pathFolder))
            {
                dummyText = $"{pathFolder.DisplayName} - {100} / {1000}";

                base.SetValue(value);

                var result = await pathTask;

                if (ct.IsCancellationRequested || IsDisposed)
                    return;

                if (result.UnreadItemsCount != null)
                {
                    if (result.UnreadItemsCount.Count >= 0)
                        this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCountUnread, pathFolder.DisplayName,
                            result.AllItemsCount.Count.ToString("N0"), result.UnreadItemsCount.Count.ToString("N0"));
                    else
                        this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCount, pathFolder.DisplayName,
                            result.AllItemsCount.Count.ToString("N0"));
                }
                else this.Text = string.Format(Resources.UI.Forms.FolderWithItemsCount, pathFolder.DisplayName,
                    result.AllItemsCount.Count.ToString("N0"));

                this.Parent?.PerformLayout(this, "PreferredSize");
            }
            else base.SetValue(value);

            // Also runs after a value that holds no count task, which stops the indicator started
            // above. An early return after cancellation skips it, and the newer call then owns the
            // indicator.
            this.controlProgressBar1.StopInfiniteProgress();
            this.controlProgressBar1.Visible = false;
            this.Invalidate();
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Width is never below 100 pixels. Example: with text 80 wide and horizontal padding
            // 10, the width is 110.
            return new Size(Math.Max(100, TextRenderer.MeasureText(string.IsNullOrWhiteSpace(this.Text) ? dummyText : this.Text, this.Font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine).Width) + this.Padding.Horizontal, this.Font.Height + this.Padding.Vertical);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Text))
                TextRendererEx.DrawText(e.Graphics, Text, Font, DisplayRectangle, ForeColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags
                        .PreserveGraphicsClipping);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ControlProgressBar controlProgressBar1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBalloonFolderCount));
            this.controlProgressBar1 = new ControlProgressBar();
            this.SuspendLayout();
            // 
            // controlProgressBar1
            // 
            resources.ApplyResources(this.controlProgressBar1, "controlProgressBar1");
            this.controlProgressBar1.Name = "controlProgressBar1";
            // 
            // ControlBalloonFolderCount
            // 
            this.Controls.Add(this.controlProgressBar1);
            this.Name = "ControlBalloonFolderCount";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
    }
}
