/*
 * Shows one IM file transfer as a file icon, the transfer name, a progress bar, a status line, and
 * stop and open-folder buttons. The constructor subscribes to the transfer's events and sets
 * button visibility from its current state. Each event handler updates the bar and buttons inside
 * SafeInvoke and then invalidates. The one-second timer enabled in InitializeComponent, plus the
 * first progress event, call calculateSpeedAndTime, which compares bytes and time against a stored
 * baseline to get speed and remaining time. Dispose removes the event subscriptions.
 */
using RenriVel.UI.Themes;
using System;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Utils;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Resources.UI;
using RenriVel.IM;

namespace RenriVel.UI.Controls
{
    public partial class ControlIMFileTransferPanel : UserControl
    {
        private readonly Image icon;
        private readonly IMFileTransfer fileTransfer;
        /// <summary>
        /// TimeSpan.MinValue marks the remaining time as unknown; tableLayoutPanel_Paint shows "?"
        /// for it.
        /// </summary>
        private TimeSpan remainingTime = TimeSpan.MinValue;
        /// <summary>
        /// Together with oldBytesReceived this is the baseline for the next speed sample; both
        /// advance only when more bytes have arrived.
        /// </summary>
        private DateTime oldTime;
        private long oldBytesReceived;
        /// <summary>
        /// Speed in KB/s (bytes per second divided by 1024), shown with at most two decimals, so
        /// 12.3456 prints as "12.35" and 10 as "10".
        /// </summary>
        private double speed;
        private Font fileNameFont;
        /// <summary>
        /// Makes only the first ProgressChanged event compute speed at once; after that, updates
        /// come from timerSpeed.
        /// </summary>
        bool progress = false;

        public IMFileTransfer FileTransfer
        {
            get
            {
                return fileTransfer;
            }
        }

        public ControlIMFileTransferPanel(IMFileTransfer fileTransfer)
        {
            this.InitializeComponent();

            // The first sample measures from construction, and oldBytesReceived starts at 0, so
            // bytes already received before the panel existed count as arriving in that first
            // interval.
            this.oldTime = DateTime.Now;

            this.DoubleBuffered = true;

            this.fileTransfer = fileTransfer;
            this.progressBar.Value = fileTransfer.PercentCompleted;

            this.icon = IconReader.GetFileIcon(fileTransfer.FileName, IconReader.IconSize.Large, false);

            this.fileTransfer.ProgressChanged += this.fileTransfer_ProgressChanged;
            this.fileTransfer.Completed += this.fileTransfer_Completed;
            this.fileTransfer.Canceled += this.fileTransfer_Canceled;
            this.fileTransfer.Declined += this.fileTransfer_Declined;
            this.fileTransfer.ErrorOccurred += this.fileTransfer_ErrorOccurred;

            //look the buttons depends on the situation
            switch (fileTransfer.State)
            {
                // Completed forces the bar to 100 and offers the folder button only for incoming
                // transfers; the failure states hide both buttons; any other state keeps the
                // buttons as the designer left them.
                case IMFileTransfer.FileTransferState.Completed:
                    this.progressBar.Value = 100;
                    this.toolStripLookButtonStop.Visible = false;
                    this.toolStripLookButtonOpenFolder.Visible = fileTransfer.Direction == FileTransferDirection.Incoming;
                    break;
                case IMFileTransfer.FileTransferState.Canceled:
                case IMFileTransfer.FileTransferState.Declined:
                case IMFileTransfer.FileTransferState.Error:
                case IMFileTransfer.FileTransferState.CouldNotConnect:
                    this.toolStripLookButtonStop.Visible = false;
                    this.toolStripLookButtonOpenFolder.Visible = false;
                    break;
            }

            // In design mode, theming and image lists are skipped and the name uses the control's
            // own font.
            if (!UIUtils.DesignMode)
            {
                ThemeSetter.SetThemeForControl(this.toolStripLookButtonStop);
                ThemeSetter.SetThemeForControl(this.toolStripLookButtonOpenFolder);

                this.toolStripLookButtonStop.ImageList = ImageResources.Cross;
                this.toolStripLookButtonOpenFolder.ImageList = MultiResImageResources.OpenFile;

                this.fileNameFont = FontCache.TryCreateSemiboldFont(this.Font);
            }
            else
            {
                this.fileNameFont = this.Font;
            }
        }

        /// <summary>
        /// Event handlers hold a reference to this panel, so without these removals the transfer
        /// would keep it alive and keep calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.fileTransfer.ProgressChanged -= this.fileTransfer_ProgressChanged;
                this.fileTransfer.Completed -= this.fileTransfer_Completed;
                this.fileTransfer.Canceled -= this.fileTransfer_Canceled;
                this.fileTransfer.Declined -= this.fileTransfer_Declined;
                this.fileTransfer.ErrorOccurred -= this.fileTransfer_ErrorOccurred;

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Rebuilds the semibold name font so it follows the control's font.
            this.fileNameFont = FontCache.TryCreateSemiboldFont(this.Font);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Narrows the table panel to the control width minus 49 scaled pixels; the icon is
            // painted on the control itself from x = 0.
            this.tableLayoutPanel.Width = this.Width - ScaleUtils.Scale(this, 49);
        }

        /// <summary>
        /// Declined, Canceled and ErrorOccurred all hide both buttons, the same as the
        /// constructor's failure-state branch.
        /// </summary>
        private void fileTransfer_Declined(object sender, EventArgs e)
        {
            this.SafeInvoke(() =>
            {
                this.toolStripLookButtonStop.Visible = false;
                this.toolStripLookButtonOpenFolder.Visible = false;
                this.Invalidate();
            });
        }

        private void fileTransfer_Completed(object sender, EventArgs e)
        {
            this.SafeInvoke(() =>
            {
                this.progressBar.Value = 100;
                this.toolStripLookButtonStop.Visible = false;
                this.toolStripLookButtonOpenFolder.Visible = fileTransfer.Direction == FileTransferDirection.Incoming;
                this.Invalidate();
            });
        }

        private void fileTransfer_Canceled(object sender, EventArgs e)
        {
            this.SafeInvoke(() =>
            {
                this.toolStripLookButtonStop.Visible = false;
                this.toolStripLookButtonOpenFolder.Visible = false;
                this.Invalidate();
            });
        }

        private void fileTransfer_ErrorOccurred(object sender, EventArgs e)
        {
            this.SafeInvoke(() =>
                {
                    this.toolStripLookButtonStop.Visible = false;
                    this.toolStripLookButtonOpenFolder.Visible = false;
                    this.Invalidate();
                });
        }

        private void fileTransfer_ProgressChanged(object sender, FileTransferProgressEventArgs e)
        {
            this.SafeInvoke(() =>
                {
                    if(!this.progress)
                    {
                        this.calculateSpeedAndTime();
                        this.progress = true;
                    }

                    // The percentage comes from the transfer carried in the event arguments, not
                    // from the field.
                    this.progressBar.Value = e.FileTransfer.PercentCompleted;
                    this.Invalidate();
                });
        }

        private void toolStripLookButtonStop_ButtonClicked(object sender, EventArgs e)
        {
            // Only the stop button is hidden here; Invalidate repaints the status line from
            // whatever State the transfer now reports.
            fileTransfer.Stop();
            this.toolStripLookButtonStop.Visible = false;
            this.Invalidate();
        }

        private void toolStripLookButtonOpenFolder_ButtonClicked(object sender, EventArgs e)
        {
            Utils.Utils.OpenFolderWithFileSelect(fileTransfer.FileName);
        }

        private void tableLayoutPanel_Paint(object sender, PaintEventArgs e)
        {
            // The name is drawn in the semibold font in the row just above the progress bar,
            // ellipsized to the panel width.
            TextRendererEx.DrawText(e.Graphics,
                                    fileTransfer.Name,
                                    this.fileNameFont,
                                    new Rectangle(0, this.progressBar.Top - this.fileNameFont.Height, this.tableLayoutPanel.Width, this.fileNameFont.Height),
                                    this.ForeColor,
                                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);

            string text = string.Empty;

            // Any state not listed leaves text empty, so the status row stays blank.
            switch (fileTransfer.State)
            {
                case IMFileTransfer.FileTransferState.Active:
                    // Left-aligned "received of total" sizes; for Active, the speed and time text
                    // below is drawn right-aligned in the same row, from the bar's left edge to
                    // the stop button's right edge.
                    text = string.Format(Controls_base.KBcompleted01,
                                         BaseTextHelpers.SizeToString(fileTransfer.BytesReceived, false), BaseTextHelpers.SizeToString(fileTransfer.Size, false));

                    // Minutes are not wrapped into hours: 125 s gives "02:05" and 3725 s gives
                    // "62:05".
                    string timeText = remainingTime == TimeSpan.MinValue ? "?" : string.Format("{0:00}:{1:00}", (int)remainingTime.TotalMinutes, remainingTime.Seconds);
                    string speedText = speed.ToString("0.##");

                    TextRendererEx.DrawText(e.Graphics,
                                            string.Format(Controls_base.SpeedAndTime, speedText, timeText),
                                            this.Font,
                                            new Rectangle(0, this.progressBar.Bottom, this.toolStripLookButtonStop.Right - this.progressBar.Left, this.Font.Height),
                                            this.ForeColor,
                                            TextFormatFlags.Right | TextFormatFlags.NoPrefix);

                    break;
                case IMFileTransfer.FileTransferState.Starting:
                    text = Controls_base.Preparing;
                    break;
                case IMFileTransfer.FileTransferState.Canceled:
                    text = Controls_base.TransferCanceled;
                    break;
                case IMFileTransfer.FileTransferState.Completed:
                    text = Controls_base.TransferCompleted;
                    break;
                case IMFileTransfer.FileTransferState.Declined:
                    text = Controls_base.TransferDeclined;
                    break;
                case IMFileTransfer.FileTransferState.CouldNotConnect:
                    text = Controls_base.TransferCouldNotConnect;
                    break;
                case IMFileTransfer.FileTransferState.Error:
                    text = Controls_base.TransferErrorOccurred;
                    break;
            }

            TextRendererEx.DrawText(e.Graphics,
                                    text,
                                    this.Font,
                                    new Rectangle(0, this.progressBar.Bottom, this.tableLayoutPanel.Width, this.Font.Height),
                                    this.ForeColor,
                                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
        }

        private void ControlIMFileTransferPanel_Paint(object sender, PaintEventArgs e)
        {
            if (this.icon != null)
            {
                // The icon is drawn at its own pixel size, centred vertically at the left edge;
                // nothing is drawn if IconReader returned null.
                e.Graphics.DrawImage(this.icon, new Rectangle(0, (this.Height - this.icon.Height) / 2, this.icon.Width, this.icon.Height), new Rectangle(0, 0, this.icon.Width, this.icon.Height), GraphicsUnit.Pixel);
            }
        }

        private void ControlIMFileTransferPanel_DoubleClick(object sender, EventArgs e)
        {
            // Opening the file is allowed only once the transfer has completed.
            if (fileTransfer.State == IMFileTransfer.FileTransferState.Completed)
            {
                UIUtils.OpenFileInDefaultApp(fileTransfer.FileName);
            }
        }

        private void timerSpeed_Tick(object sender, EventArgs e)
        {
            this.calculateSpeedAndTime();
        }

        /// <summary>
        /// Worked example: with a baseline of 0 bytes, 2,048,000 bytes arriving after 2 s give
        /// 1,024,000 B/s, stored as 1000 KB/s; for a 10,240,000-byte file the remaining time is
        /// 8,192,000 / 1,024,000 = 8 s, shown as "00:08".
        /// </summary>
        private void calculateSpeedAndTime()
        {
            TimeSpan passedSpan = DateTime.Now.Subtract(this.oldTime);
            // The local speed is in bytes per second and is used for the remaining-time division;
            // only the field holds KB/s.
            double speed = ((double)(fileTransfer.BytesReceived - this.oldBytesReceived)) / passedSpan.TotalSeconds;
            this.speed = speed / 1024d;

            // With no new bytes the baseline is not moved, so the next sample averages over the
            // whole stall, and the displayed speed becomes 0 with time "?".
            if (fileTransfer.BytesReceived > this.oldBytesReceived)
            {
                this.oldBytesReceived = fileTransfer.BytesReceived;
                this.oldTime = DateTime.Now;

                // Guards the division that computes the remaining time.
                if (speed > 0)
                {
                    remainingTime = TimeSpan.FromSeconds((fileTransfer.Size - fileTransfer.BytesReceived) / speed);
                }
            }
            else
            {
                this.remainingTime = TimeSpan.MinValue;
            }

            this.Invalidate();
        }
    }
}
