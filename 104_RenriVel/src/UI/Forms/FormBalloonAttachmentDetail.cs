/*
 * Balloon popup that previews a mail attachment. SetValue takes an Attachment, picks a temp file
 * path and form size, and starts a BackgroundWorker that copies the attachment content into that
 * file. When the copy completes, an .eml file is parsed into messageDetail and any other file is
 * turned into a thumbnail bitmap, then the file is deleted and the form repaints. OnLayout
 * computes the rectangle that OnPaint draws the thumbnail into. The Open and Save buttons pass the
 * attachment to CommonOperations.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Forms
{
    public class FormBalloonAttachmentDetail : FormBalloonDetail
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Thumbnail drawn by OnPaint. The form owns it and disposes it whenever SetValue receives
        /// a different value.
        /// </summary>
        private Bitmap bitmapPreview;

        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Guards the completion handler's writes to messageDetail and bitmapPreview.
        /// </summary>
        private object downloadImageLocker;
        private Attachment attachment;
        private Rectangle imageRect;
        private bool initialized;
        /// <summary>
        /// Size limits passed to ThumbnailUtility.Create for the preview.
        /// </summary>
        private Size maxPreviewSize = new Size(165, 165);

        /// <summary>
        /// The temp file the worker copies into. It is rebuilt for each new attachment and deleted
        /// after use.
        /// </summary>
        private String savedAttachmentFilename = String.Empty;
        private Size normalFormSize = new Size(230, 140);
        private Size emlFormSize = new Size(350, 280);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonAttachmentDetail));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStripLookButtonOpen = new RenriVel.UI.Controls.ToolStripLookButton();
            this.toolStripLookButtonSave = new RenriVel.UI.Controls.ToolStripLookButton();
            this.messageDetail = new RenriVel.UI.Controls.controlMessageDetail();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.toolStripLookButtonOpen);
            this.flowLayoutPanel1.Controls.Add(this.toolStripLookButtonSave);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // toolStripLookButtonOpen
            // 
            this.toolStripLookButtonOpen.AutoSizing = true;
            this.toolStripLookButtonOpen.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonOpen.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(231)))), ((int)(((byte)(246)))));
            this.toolStripLookButtonOpen.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonOpen.DropDownContextMenu = null;
            this.toolStripLookButtonOpen.Image = global::RenriVel.Properties.Resources.open;
            this.toolStripLookButtonOpen.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonOpen.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
            this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
            this.toolStripLookButtonOpen.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.toolStripLookButtonOpen.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.toolStripLookButtonOpen.ToolTipText = null;
            this.toolStripLookButtonOpen.UseSystemColors = false;
            this.toolStripLookButtonOpen.ButtonClicked += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
            // 
            // toolStripLookButtonSave
            // 
            this.toolStripLookButtonSave.AutoSizing = true;
            this.toolStripLookButtonSave.BackColor = System.Drawing.Color.Transparent;
            this.toolStripLookButtonSave.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(197)))), ((int)(((byte)(231)))), ((int)(((byte)(246)))));
            this.toolStripLookButtonSave.CheckedBackColor = System.Drawing.Color.Empty;
            this.toolStripLookButtonSave.DropDownContextMenu = null;
            this.toolStripLookButtonSave.Image = ((System.Drawing.Image)(resources.GetObject("toolStripLookButtonSave.Image")));
            this.toolStripLookButtonSave.ImageAlignment = RenriVel.UI.Controls.ToolStripLookButton.Alignment.ImageBeforeText;
            this.toolStripLookButtonSave.ImageSize = new System.Drawing.Size(16, 16);
            resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
            this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
            this.toolStripLookButtonSave.PressedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.toolStripLookButtonSave.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.toolStripLookButtonSave.ToolTipText = null;
            this.toolStripLookButtonSave.UseSystemColors = false;
            this.toolStripLookButtonSave.ButtonClicked += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
            // 
            // messageDetail
            // 
            this.messageDetail.AutoMarkAsRead = false;
            this.messageDetail.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.messageDetail, "messageDetail");
            this.messageDetail.Name = "messageDetail";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientPadding = new System.Windows.Forms.Padding(7, 7, 2, 7);
            this.Controls.Add(this.messageDetail);
            this.Controls.Add(this.flowLayoutPanel1);
            this.FormAlignment = RenriVel.UI.BalloonDetail.BalloonAlignment.Bottom;
            this.Name = "FormBalloonAttachmentDetail";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public FormBalloonAttachmentDetail()
        {
            InitializeComponent();
            initialized = true;

            downloadImageLocker = new Object();
            backgroundWorker = new BackgroundWorker();
            // Needed for the CancelAsync call in SetValue.
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            backgroundWorker.DoWork += new DoWorkEventHandler(backgroundWorker_DoWork);

            // The gradient and border colours are read from the active theme once, at
            // construction.
            backColor1 = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.PopupFormBackgroundStart;
            backColor2 = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.PopupFormBackgroundEnd;
            borderColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.ActiveTheme.PopupFormBorder;    
        }

        public override bool SetValue(object value)
        {
            // Uses reference equality, so the same attachment again keeps the current preview and
            // download.
            if(attachment == value) return true;

            // A value that is not an Attachment becomes null, which clears the preview and returns
            // false.
            attachment = value as Attachment;

            if (bitmapPreview != null)
            {
                bitmapPreview.Dispose();
                bitmapPreview = null;
            }

            if (attachment == null) return false;

            // The file name keeps the attachment's extension, so report.pdf gives <temp dir><new
            // guid>.pdf.
            savedAttachmentFilename = String.Format("{0}{1}{2}", Path.GetTempPath(), Guid.NewGuid().ToString(), Path.GetExtension(attachment.FileName));

            // The match is case-sensitive, so ".EML" is handled as an ordinary attachment.
            if (Path.GetExtension(attachment.FileName) == ".eml")
            {
                this.Size = emlFormSize;
                this.messageDetail.Visible = true;
            }
            else
            {
                this.Size = normalFormSize;
                this.messageDetail.Visible = false;
            }

            // The anchor sits at a quarter of the width, using integer division: 230 gives 57 and
            // 350 gives 87.
            PixelAnchorPosition = this.Width/4;

            // A running copy is only cancelled here. Its completion handler sees Cancelled and
            // restarts the worker, which then reads the new attachment and temp path.
            if (backgroundWorker.IsBusy)
                backgroundWorker.CancelAsync();
            else
                backgroundWorker.RunWorkerAsync();

            this.Invalidate();
            return base.SetValue(value);
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // FileMode.Create truncates any existing file at that path, and a false result from
            // CopyStream marks the run as cancelled.
            using (Stream saveStream = new FileStream(savedAttachmentFilename, FileMode.Create))
            {
                using (Stream mailStream = attachment.MimePart.ContentStream)
                {
                    e.Cancel = !RenriVel.Utils.Utils.CopyStream(mailStream, saveStream, backgroundWorker);
                }
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The form may have been disposed while the copy ran; in that case nothing is touched.
            if (IsDisposed) return;

            if (!e.Cancelled)
            {
                try
                {
                    // An IOException from reading, parsing or thumbnailing is swallowed and leaves
                    // no preview; other exceptions pass on after the finally block.
                    try
                    {
                        IMail mail = null;
                        if (Path.GetExtension(attachment.FileName) == ".eml")
                        {
                            using (FileStream fileMailStream = new FileStream(savedAttachmentFilename, FileMode.Open, FileAccess.Read))
                            {
                                using (BinaryReader reader = new BinaryReader(fileMailStream))
                                {
                                    // The whole temp file is read into memory and then parsed as a
                                    // mail.
                                    byte[] fileMailContents = reader.ReadBytes((Int32)fileMailStream.Length);
                                    mail = new MailParser(fileMailContents);
                                }
                            }
                        }

                        lock (downloadImageLocker)
                        {
                            if (mail != null)
                            {
                                this.messageDetail.Refresh(mail);
                            }
                            else
                            {
                                // An image that is not a Bitmap is copied into a new Bitmap, so
                                // bitmapPreview always holds a Bitmap.
                                Image img = ThumbnailUtility.Create(savedAttachmentFilename, maxPreviewSize.Width, maxPreviewSize.Height);
                                if (img is Bitmap)
                                    bitmapPreview = img as Bitmap;
                                else
                                    bitmapPreview = new Bitmap(img);
                            }
                        }
                    }
                    catch (IOException)
                    {
                    }
                }
                finally
                {
                    try
                    {
                        // The temp file is deleted whether or not the preview succeeded, and
                        // errors from the delete are ignored.
                        File.Delete(savedAttachmentFilename);
                    }
                    catch (Exception) { }

                    this.Invalidate();
                }
            }
            else
            {
                // The run was cancelled by SetValue, so the worker starts again for the attachment
                // that is now set.
                backgroundWorker.RunWorkerAsync();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // .eml attachments are shown by messageDetail, so no thumbnail is painted for them.
            if (attachment == null || this.messageDetail.Visible) return;

            if (attachment != null && bitmapPreview != null)
            {
                Size imageSize = PaintUtils.GetScaledImageSize(bitmapPreview.Size, imageRect.Size);
                // The image is centred horizontally and aligned to the top: a 150-wide rectangle
                // and a 100-wide image give a 25-pixel offset.
                Rectangle rectImage = new Rectangle(imageRect.Left + (imageRect.Width - imageSize.Width) / 2, imageRect.Top, imageSize.Width, imageSize.Height);

                e.Graphics.DrawImage(bitmapPreview, rectImage);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rectImage);
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // Skips layout passes raised inside InitializeComponent, which run before the
            // constructor sets initialized.
            if (!initialized) return;

            // The width is the space left of the button panel minus ClientPadding left and right.
            // With padding 7 and 2 and the panel at x=150, the width is 141. The height loses 14
            // to the top and bottom padding.
            Size clientSize = new Size(flowLayoutPanel1.Left - ClientPadding.Left - ClientPadding.Right, ClientSize.Height - ClientPadding.Top - ClientPadding.Bottom);

            // Without an attachment a 1x1 placeholder rectangle is kept.
            imageRect = attachment != null ? new Rectangle(Padding.Left, Padding.Top, clientSize.Width, clientSize.Height) : new Rectangle(Padding.Left, Padding.Top, 1, 1);
        }

        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonOpen;
        private RenriVel.UI.Controls.ToolStripLookButton toolStripLookButtonSave;
        
        private void toolStripLookButtonOpen_ButtonClicked(object sender, EventArgs e)
        {
            if (attachment != null)
            {
                // Both buttons do nothing until an attachment is set.
                CommonOperations.OpenAttachment(attachment);
            }
        }

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private RenriVel.UI.Controls.controlMessageDetail messageDetail;

        private void toolStripLookButtonSave_ButtonClicked(object sender, EventArgs e)
        {
            if (attachment != null)
            {
                // Owner is passed so the save operation can be tied to the owning window.
                CommonOperations.SaveAttachment(this.Owner, attachment);
            }
        }
    }
}
