/*
 * Shows a PDF attachment inside a balloon popup, for either a mail attachment or a file
 * attachment. SetValue resets the view, cancels any earlier load and hands the attachment's
 * content stream to the PDF control. A PdfEmbed receives the stream directly; any other
 * IPdfControl gets a temporary file written on a background task. The shared field currentUrl gets
 * a fresh value for each load, and progress, content-loaded and error callbacks compare their URL
 * against it so results from a previous value are dropped. Closing the form waits until the
 * embedded browser reports it was created, and hiding cancels the load and blanks the viewer.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Preview;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.UI.Attachments;
using RenriVel.UI.Mail;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;

using AttachmentBase = RenriVel.Attachments.IAttachmentBase;
using EmailAttachment = RenriVel.Mail.Attachment;
using MimeContentType = RenriVel.Mail.ContentType;
using MimePartAttachment = RenriVel.Mail.MimePartAttachment;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Controls.DetailControls
{
    /// <summary>
    /// The viewer stays at zero size behind tableLayoutPanelEx1, which holds the progress bar and
    /// failure label, until a load succeeds; then the viewer fills the control and that panel is
    /// hidden.
    /// </summary>
    public class ControlBalloonPdfAttachmentDetail : ControlBalloonDetail
    {
        /// <summary>
        /// Replaced on every SetValue after the old one is cancelled, so a pending delay or
        /// temp-file copy for an earlier value stops; also cancelled on hide and dispose.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set only by the browser's BrowserCreated event; until then FormClosing cancels the close
        /// and records it in closePending so the event can repeat it.
        /// </summary>
        private bool browserCreated = false;
        private bool closePending = false;
        private IPdfControl pdfControl;
        /// <summary>
        /// After a supported value, at most one of attachment and fileAttachment is non-null; the
        /// toolbar handlers try attachment first.
        /// </summary>
        private EmailAttachment attachment;
        private IAttachment fileAttachment;
        /// <summary>
        /// Prefix that async results must match. Because string.StartsWith(String.Empty) is true,
        /// any URL passes the filter while this is empty, between the reset in SetValue and the
        /// assignment just before loading.
        /// </summary>
        private string currentUrl = String.Empty;
        /// <summary>
        /// Designer text of the failure label, captured once because error paths overwrite the
        /// label text and SetValue restores it.
        /// </summary>
        private string originalFailedToLoadText;
        /// <summary>
        /// The header with filename and size shows only when this is true and at least one of the
        /// two is known; this class never sets it.
        /// </summary>
        protected bool showHeader;
        private IContainer components;

        /// <summary>
        /// Proxies the visibility of the bottom button panel.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DefaultValue(true)]
        public bool ShowButtons
        {
            get
            {
                return flowLayoutPanelButtons.Visible;
            }
            set
            {
                flowLayoutPanelButtons.Visible = value;
            }
        }

        /// <summary>
        /// Builds the layout in design mode too, but only wires viewer events, zoom options and
        /// theme colours at run time.
        /// </summary>
        public ControlBalloonPdfAttachmentDetail()
        {
            InitializeComponent();

            this.BackColor = Color.Transparent;

            this.toolStripLookButtonOpen.ImageList = MultiResImageResources.Open;
            this.toolStripLookButtonSave.ImageList = MultiResImageResources.Save;
            this.toolStripButtonQuickLook.ImageList = MultiResImageResources.QuickLook;
            this.toolStripButtonQuickLook.Visible = PreviewPanel.IsSupported;

            this.stripButton_Zoom.ImageList = MultiResImageResources.ZoomIn;

            originalFailedToLoadText = this.loadFailedLabelEx.Text;

            this.SuspendLayout();
            // The button panel is removed and added again after the PdfEmbed, so it comes later in
            // the Controls collection than the viewer and is docked relative to it.
            this.Controls.Remove(this.flowLayoutPanelButtons);

            var embed = new PdfEmbed();
            this.pdfControl = embed;
            this.Controls.Add(embed);

            if (!CommonUIUtils.DesignMode)
            {
                this.headerTableLayoutPanelEx.Visible = false;
                this.loadFailedLabelEx.Visible = false;
                embed.BrowserCreated += WebBrowser_BrowserCreated; ;
                embed.PdfViewerContentLoaded += this.PdfEmbed_PdfViewerContentLoaded;
                embed.ZoomChanged += controlMessageDetail_ZoomChanged;
                embed.UnknownPluginMessage += PdfEmbed_UnknownPluginMessage;

                this.stripButton_Zoom.Visible = false;

                // The two fit options go at the top of the zoom dropdown, ahead of the designer's
                // items whose numeric string tags are passed to SetZoom unchanged.
                SetZoomOptions(new[]
                {
                    (Resources.Printing_base.ZoomFitToWidth, (object)"fitToWidth"),
                    (Resources.Printing_base.ZoomFitToPage, (object)"fitToPage"),
                });
            }

            this.Controls.Add(this.flowLayoutPanelButtons);
            this.flowLayoutPanelButtons.Dock = DockStyle.Bottom;

            if (!CommonUIUtils.DesignMode)
            {
                // Zero size keeps the viewer out of sight while the progress panel is brought to
                // the front; it is resized only on a successful load.
                this.pdfControl.AsControl().Size = new System.Drawing.Size(0, 0);
                this.tableLayoutPanelEx1.BringToFront();
                this.tableLayoutPanelEx1.BackColor = Color.Transparent;

                var color = ThemeManager.Instance.GetActiveTheme(this).PopupFormBackgroundStart;
                // The control itself is transparent, so the viewer gets an opaque form of the
                // theme's popup background colour.
                this.pdfControl.AsControl().BackColor = CommonPaintUtils.EnsureOpaque(color);

                this.pdfControl.Error += PdfControl_Error;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Bottom alignment docks the buttons at the top, and any other alignment at the bottom;
        /// the zoom dropdown opens away from that edge. Each real dock change swaps the top and
        /// bottom padding, e.g. (4,2,4,8) becomes (4,8,4,2). The early return keeps a repeated call
        /// from swapping it back.
        /// </summary>
        public override void SetBalloonAlignment(BalloonDetail.BalloonAlignment alignment)
        {
            var dock = alignment == BalloonDetail.BalloonAlignment.Bottom ? DockStyle.Top : DockStyle.Bottom;
            stripButton_Zoom.DropDownDirection = dock == DockStyle.Bottom ?
                ToolStripDropDownDirection.AboveRight :
                ToolStripDropDownDirection.BelowRight;

            if (this.flowLayoutPanelButtons.Dock == dock)
                return;

            this.SuspendLayout();

            var padding = this.flowLayoutPanelButtons.Padding;
            this.flowLayoutPanelButtons.Padding = new Padding(padding.Left, padding.Bottom, padding.Right, padding.Top);

            this.flowLayoutPanelButtons.Dock = dock;

            this.ResumeLayout(true);
        }

        /// <summary>
        /// Inserts at index 0, 1, … so the options keep their given order and come before any items
        /// already in the dropdown.
        /// </summary>
        private void SetZoomOptions(IEnumerable<(string, object)> options)
        {
            int index = 0;
            foreach (var (label, tag) in options)
            {
                var dropDownButton = new ToolStripMenuItemEx(label)
                {
                    Tag = tag
                };

                stripButton_Zoom.DropDownItems.Insert(index, dropDownButton);

                index++;
            }
        }

        /// <summary>
        /// Passes the tag to the viewer, then checks every dropdown item whose Tag equals it.
        /// </summary>
        private void SetZoom(string zoomTag)
        {
            pdfControl.SetZoom(zoomTag);

            foreach (ToolStripMenuItem item in stripButton_Zoom.DropDownItems)
            {
                if (item.Tag as string == zoomTag)
                {
                    item.Checked = true;
                }
            }
        }

        /// <summary>
        /// Returns the Tag of the first checked item, or null when none is checked.
        /// </summary>
        private object GetZoom()
        {
            foreach (ToolStripMenuItem item in stripButton_Zoom.DropDownItems)
            {
                if (item.Checked)
                {
                    return item.Tag;
                }
            }

            return null;
        }

        /// <summary>
        /// Radio-style selection: after the loop only the clicked item is checked, so GetZoom
        /// returns its tag, which is then sent to the viewer.
        /// </summary>
        private void stripButton_Zoom_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            foreach (ToolStripMenuItem item in stripButton_Zoom.DropDownItems)
            {
                item.Checked = e.ClickedItem == item;
            }

            string zoom = GetZoom() as string;
            if (zoom != null)
            {
                pdfControl.SetZoom(zoom);
            }
        }

        /// <summary>
        /// A mail attachment takes precedence; with neither set, the click does nothing.
        /// </summary>
        private void toolStripButtonQuickLook_Click(object sender, EventArgs e)
        {
            if (attachment != null)
            {
                RenriVel.UI.Mail.CommonOperations.PreviewAttachments(FindDialogsOwner(), new[] { attachment });
            }
            else if (fileAttachment != null)
            {
                RenriVel.UI.Attachments.CommonOperations.PreviewAttachments(FindDialogsOwner(), new[] { fileAttachment });
            }
        }

        /// <summary>
        /// Reported by PdfEmbed when the viewer finishes loading a URL, with e.Value "success" or
        /// something else.
        /// </summary>
        private void PdfEmbed_PdfViewerContentLoaded(object sender, PdfEmbed.StrEventArgs e)
        {
            if (!e.Url.StartsWith(currentUrl))
            {
                // Result from previous url
                return;
            }

            if (e.Value == "success")
            {
                // On success the viewer first takes the panel's current size, then docks to fill,
                // zoom becomes available with fit-to-width checked, and the progress panel is
                // hidden.
                this.SuspendLayout();
                var pdfView = pdfControl.AsControl();
                pdfView.Size = this.tableLayoutPanelEx1.Size;
                pdfView.Dock = DockStyle.Fill;
                this.stripButton_Zoom.Visible = true;
                SetZoom("fitToWidth");
                this.tableLayoutPanelEx1.Hide();
                this.ResumeLayout(true);
            }
            else
            {
                // On failure the label shows whatever text it holds, which SetValue reset to the
                // original designer text.
                loadProgressBar.Visible = false;
                loadProgressBar.StopInfiniteProgress();

                this.loadFailedLabelEx.Visible = true;
            }
        }

        /// <summary>
        /// Same reveal as the success branch above, without the explicit resize.
        /// </summary>
        private void PdfControl_PdfDidLoad(object sender, EventArgs e)
        {
            this.pdfControl.AsControl().Dock = DockStyle.Fill;
            this.stripButton_Zoom.Visible = true;
            SetZoom("fitToWidth");
            this.tableLayoutPanelEx1.Hide();
        }

        /// <summary>
        /// Only PdfEmbed error arguments carry a URL to filter by; other ErrorEventArgs are always
        /// shown.
        /// </summary>
        private void PdfControl_Error(object sender, ErrorEventArgs e)
        {
            if (e is PdfEmbed.ErrorEventArgs pdfEmbedException)
            {
                var url = pdfEmbedException.Url;
                if (!url.StartsWith(currentUrl))
                {
                    // Result from previous url
                    return;
                }
            }

            loadProgressBar.Visible = false;
            loadProgressBar.StopInfiniteProgress();

            // A cancellation caused by this control's own token only hides the progress bar and
            // shows no message.
            if (e.Error is OperationCanceledException && cancellationTokenSource.IsCancellationRequested)
                return;

            if (e.Error is NotDownloadedException)
            {
                loadFailedLabelEx.Text = Resources.UI.Mail.TheAttachmentCannotBeDownloaded; ;
            }
            else
            {
                loadFailedLabelEx.Text = e.Error.Message;
            }

            loadFailedLabelEx.Visible = true;
        }

        private void PdfEmbed_UnknownPluginMessage(object sender, PdfEmbed.StrJsonEventArgs e)
        {

        }

        /// <summary>
        /// Completes a close that FormClosing postponed.
        /// </summary>
        private void WebBrowser_BrowserCreated(object sender, EventArgs e)
        {
            browserCreated = true;
            if (closePending)
            {
                FindForm()?.Close();
            }
        }

        public override void FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!browserCreated)
            {
                e.Cancel = true;
                closePending = true;
            }
        }

        /// <summary>
        /// Cancels the current load and navigates the embed to about:blank so the document is
        /// unloaded while the balloon is hidden.
        /// </summary>
        public override void FormHiding()
        {
            cancellationTokenSource.CancelSafely();

            if (pdfControl is PdfEmbed embed)
            {
                embed.LoadPdf("about:blank");
            }
        }

        /// <summary>
        /// Clearing currentUrl here lets any URL pass the StartsWith filter in callbacks that
        /// arrive afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            cancellationTokenSource.CancelSafelyAndDispose();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            currentUrl = String.Empty;

            base.Dispose(disposing);
        }

        public override bool IsValueSupported(object value)
        {
            return IsPdf(value);
        }

        /// <summary>
        /// async void, so callers cannot await it. The order matters: cancel the old token, create
        /// the new one, reset the UI, and only then possibly wait.
        /// </summary>
        public override async void SetValue(object value)
        {
            base.SetValue(value);

            cancellationTokenSource.CancelSafely();
            cancellationTokenSource = new CancellationTokenSource();
            var cancellationToken = cancellationTokenSource.Token;

            currentUrl = String.Empty;
            this.stripButton_Zoom.Visible = false;
            this.pdfControl.AsControl().Size = new System.Drawing.Size(0, 0);
            this.tableLayoutPanelEx1.Visible = true;
            this.loadFailedLabelEx.Visible = false;
            this.loadFailedLabelEx.Text = originalFailedToLoadText;

            loadProgressBar.Value = 0;

            // A MIME part that is not known to be downloaded (false or null) and whose size is
            // unknown (below 0) or over 256 KiB (262144 bytes) waits 400 ms first. Size 300000 or
            // -1 waits; 100000 does not. If another SetValue or a hide cancels the token during
            // the wait, the catch returns and this value is never loaded.
            if (value is MimePartAttachment mpa && mpa.IsContentDownloaded is not true &&
                mpa.Size is < 0 or > (256 * 1024))
            {
                try
                {
                    await Task.Delay(400, cancellationToken);
                }
                catch
                {
                    return;
                }
            }

            SetValueInternal(value, cancellationToken);
        }

        /// <summary>
        /// Reads the attachment's details, shows the header and progress, and starts the load. All
        /// UI work here runs on the calling thread; only the temp-file copy runs on the thread
        /// pool.
        /// </summary>
        private void SetValueInternal(object value, CancellationToken cancellationToken)
        {
            Stream stream = null;
            string url = null;
            string filename = null;
            int fileSize = -1;

            try
            {
                // EmailAttachment is tested before IAttachment; its display name is preferred to
                // the file name for the header.
                if (value is EmailAttachment ea)
                {
                    filename = ea.DisplayName ?? ea.FileName;
                    attachment = ea;
                    fileAttachment = null;
                    url = GetUrl(ea.FileName);
                    fileSize = (int)ea.Size;
                    // Reading ContentStream sits inside the try, so a NotDownloadedException
                    // becomes the localized "cannot be downloaded" text in the failure label.
                    stream = ea.ContentStream;
                }
                else if (value is IAttachment ia)
                {
                    filename = ia.Filename;
                    fileAttachment = ia;
                    attachment = null;
                    url = GetUrl(ia.Filename);
                    fileSize = (int)ia.Size;
                    stream = ia.ContentStream;
                }
                else if (value == null)
                {
                    // A null value clears the viewer and hides the header, failure label and
                    // progress panel, leaving an empty balloon.
                    this.headerTableLayoutPanelEx.Visible = false;
                    this.loadFailedLabelEx.Visible = false;
                    this.pdfControl.AsControl().Size = new System.Drawing.Size(0, 0);
                    this.pdfControl.LoadPdf(String.Empty);
                    this.tableLayoutPanelEx1.Visible = false;
                    return;
                }
                else
                {
                    // Any other value type shows the original failure text and falls back to the
                    // base class.
                    this.loadFailedLabelEx.Text = this.originalFailedToLoadText;
                    this.loadFailedLabelEx.Visible = true;
                    base.SetValue(value);
                    return;
                }
            }
            catch (Exception ex)
            {
                if (ex is NotDownloadedException)
                {
                    this.loadFailedLabelEx.Text = Resources.UI.Mail.TheAttachmentCannotBeDownloaded;
                }
                else
                {
                    this.loadFailedLabelEx.Text = ex.Message;
                }

                loadFailedLabelEx.Visible = true;

                base.SetValue(value);
                return;
            }

            this.loadProgressBar.Visible = true;
            this.loadProgressBar.StartInfiniteProgress();

            // Maximum comes from the stream length if it is seekable and non-empty, else from the
            // attachment size; with neither, Maximum keeps its previous value. Every branch wraps
            // the stream so read counts reach OnProgress tagged with this load's url.
            if (stream.CanSeek && stream.Length > 0)
            {
                loadProgressBar.Maximum = (int)stream.Length;

                stream = new ProgressReportReadStream(stream, read => OnProgress(read, url));
            }
            else if (fileSize > 0)
            {
                loadProgressBar.Maximum = fileSize;

                stream = new ProgressReportReadStream(stream, read => OnProgress(read, url));
            }
            else
            {
                stream = new ProgressReportReadStream(stream, read => OnProgress(read, url));
            }

            // The header counts as present when a filename or a positive size is known.
            bool haveHeader = false;

            if (!string.IsNullOrWhiteSpace(filename))
            {
                filenameLabelEx.Text = filename;
                filenameLabelEx.Visible = true;

                haveHeader = true;
            }
            else
            {
                filenameLabelEx.Visible = false;
            }

            if (fileSize > 0)
            {
                sizeLabelEx.Text = string.Format(global::RenriVel.Resources.UI.Forms.AttachmentHistoryAttachmentSize, global::RenriVel.Utils.BaseTextHelpers.SizeToString(fileSize));
                sizeLabelEx.Visible = true;

                haveHeader = true;
            }
            else
            {
                sizeLabelEx.Visible = false;
            }

            this.headerTableLayoutPanelEx.Visible = haveHeader && showHeader;

            // Set just before loading so callbacks for this URL pass the StartsWith filter.
            currentUrl = url;

            var webView = pdfControl as PdfEmbed;
            if (webView != null)
            {
                // The embed receives the stream and the unique URL; this method does not dispose
                // the stream on this path.
                webView.LoadPdf(stream, url);
                return;
            }

            // Fallback for another IPdfControl: copies the stream to a temporary .pdf with a
            // random name using a 64 KiB buffer, then loads it as a file URL with fit-width view
            // and the toolbar hidden. UI updates are marshalled with SafeInvoke, and the stream is
            // disposed whatever the outcome.
            _ = Task.Run(async () =>
            {
                try
                {
                    var filePath = global::RenriVel.Utils.TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".pdf", false);

                    using (var fs = File.OpenWrite(filePath))
                    {
                        await stream.CopyToAsync(fs, 65536, cancellationToken)
                            .ConfigureAwait(false);

                        this.SafeInvoke(() =>
                        {
                            pdfControl.LoadPdf("file://" + new Uri(filePath).AbsolutePath +
                                                         "#view=FitH&toolbar=0");
                        });
                    }
                }
                catch (Exception ex)
                {
                    this.SafeInvoke(() =>
                    {
                        loadProgressBar.Visible = false;
                        loadProgressBar.StopInfiniteProgress();

                        // As in PdfControl_Error, a cancellation by this load's token ends
                        // silently once the progress bar is hidden.
                        if (ex is OperationCanceledException && cancellationToken.IsCancellationRequested)
                            return;

                        this.loadFailedLabelEx.Text = ex.Message;
                        this.loadFailedLabelEx.Visible = true;
                    });
                }
                finally
                {
                    stream.Dispose();
                }
            });
        }

        /// <summary>
        /// Called from the read stream, possibly on a worker thread, so all work is posted to the
        /// UI thread. Stale URLs are ignored, and so are reads once the bar is full. The first real
        /// chunk stops the indeterminate animation. The value is clamped to Maximum, and reaching
        /// it restarts the animation while the viewer renders. For example, Maximum 1000, Value 900
        /// and read 300 give Value 1000 and the animation restarts.
        /// </summary>
        private void OnProgress(int read, string url)
        {
            this.SafeBeginInvoke(() =>
            {
                if (!url.StartsWith(currentUrl))
                {
                    // Result from previous url
                    return;
                }

                if (loadProgressBar.Value == loadProgressBar.Maximum)
                {
                    return;
                }

                if (loadProgressBar.InfiniteOperationActive)
                {
                    loadProgressBar.StopInfiniteProgress();
                }

                loadProgressBar.Value = Math.Min(loadProgressBar.Value + read, loadProgressBar.Maximum);

                if (loadProgressBar.Value == loadProgressBar.Maximum)
                {
                    loadProgressBar.StartInfiniteProgress();
                }
            });
        }

        internal static string GetUrl(string filename)
        {
            var path = Guid.NewGuid() + "/" + Uri.EscapeDataString(Path.GetFileNameWithoutExtension(filename) ?? "document") + ".pdf";
            return "file://" + path + "#view=FitH&toolbar=0";
        }

        /// <summary>
        /// Ignores the proposed size and asks for a fixed 500×400, scaled for the control's DPI.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return ScaleUtils.Scale(this, new Size(500, 400));
        }

        private void toolStripLookButtonOpen_ButtonClicked(object sender, EventArgs e)
        {
            if (attachment != null)
            {
                // The address passed on is taken from AdditionalInfo only when it is a
                // MailAddress; otherwise it is null.
                var email = (AdditionalInfo as MailAddress)?.Address;

                RenriVel.UI.Mail.CommonOperations.OpenAttachment(FindDialogsOwner(), attachment, email,null);
            }
            else if (this.fileAttachment != null)
            {
                RenriVel.UI.Attachments.CommonOperations.OpenAttachment(FindDialogsOwner(), fileAttachment.ParentItem, fileAttachment, null);
            }
        }

        /// <summary>
        /// async void event handler: the save dialog and write run after the click handler has
        /// returned.
        /// </summary>
        private async void toolStripLookButtonSave_ButtonClicked(object sender, EventArgs e)
        {
            if (attachment != null)
            {
                await RenriVel.UI.Mail.CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), attachment);
            }
            else if (this.fileAttachment != null)
            {
                await RenriVel.UI.Attachments.CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), fileAttachment.ParentItem, fileAttachment);
            }
        }

        private void toolStripLookButtonZoomIn_ButtonClicked(object sender, EventArgs e)
        {
        }

        private void toolStripLookButtonZoomOut_ButtonClicked(object sender, EventArgs e)
        {
        }

        private void controlMessageDetail_ZoomChanged(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlBalloonPdfAttachmentDetail));
            this.flowLayoutPanelButtons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
            this.toolStripLookButtonOpen = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonSave = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_Zoom = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripButtonQuickLook = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripMenuItemEx1 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx2 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx3 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx4 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx5 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx6 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripMenuItemEx7 = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.loadProgressBar = new ControlProgressBar();
            this.loadFailedLabelEx = new RenriVel.Common.UI.Controls.LabelEx();
            this.headerTableLayoutPanelEx = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.filenameLabelEx = new RenriVel.Common.UI.Controls.LabelEx();
            this.sizeLabelEx = new RenriVel.Common.UI.Controls.LabelEx();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.headerTableLayoutPanelEx.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonOpen);
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripLookButtonSave);
            this.flowLayoutPanelButtons.Controls.Add(this.stripButton_Zoom);
            this.flowLayoutPanelButtons.Controls.Add(this.toolStripButtonQuickLook);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // toolStripLookButtonOpen
            // 
            resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
            this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
            this.toolStripLookButtonOpen.Click += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
            // 
            // toolStripLookButtonSave
            // 
            resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
            this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
            this.toolStripLookButtonSave.Click += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
            // 
            // stripButton_Zoom
            // 
            this.stripButton_Zoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemEx1,
            this.toolStripMenuItemEx2,
            this.toolStripMenuItemEx3,
            this.toolStripMenuItemEx4,
            this.toolStripMenuItemEx5,
            this.toolStripMenuItemEx6,
            this.toolStripMenuItemEx7});
            this.stripButton_Zoom.DropDownSplit = false;
            resources.ApplyResources(this.stripButton_Zoom, "stripButton_Zoom");
            this.stripButton_Zoom.Name = "stripButton_Zoom";
            this.stripButton_Zoom.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.stripButton_Zoom_DropDownItemClicked);
            // 
            // toolStripButtonQuickLook
            // 
            resources.ApplyResources(this.toolStripButtonQuickLook, "toolStripButtonQuickLook");
            this.toolStripButtonQuickLook.Name = "toolStripButtonQuickLook";
            this.toolStripButtonQuickLook.Click += new System.EventHandler(this.toolStripButtonQuickLook_Click);
            // 
            // toolStripMenuItemEx1
            // 
            this.toolStripMenuItemEx1.Name = "toolStripMenuItemEx1";
            this.toolStripMenuItemEx1.Tag = "500";
            resources.ApplyResources(this.toolStripMenuItemEx1, "toolStripMenuItemEx1");
            // 
            // toolStripMenuItemEx2
            // 
            this.toolStripMenuItemEx2.Name = "toolStripMenuItemEx2";
            this.toolStripMenuItemEx2.Tag = "200";
            resources.ApplyResources(this.toolStripMenuItemEx2, "toolStripMenuItemEx2");
            // 
            // toolStripMenuItemEx3
            // 
            this.toolStripMenuItemEx3.Name = "toolStripMenuItemEx3";
            this.toolStripMenuItemEx3.Tag = "150";
            resources.ApplyResources(this.toolStripMenuItemEx3, "toolStripMenuItemEx3");
            // 
            // toolStripMenuItemEx4
            // 
            this.toolStripMenuItemEx4.Name = "toolStripMenuItemEx4";
            this.toolStripMenuItemEx4.Tag = "100";
            resources.ApplyResources(this.toolStripMenuItemEx4, "toolStripMenuItemEx4");
            // 
            // toolStripMenuItemEx5
            // 
            this.toolStripMenuItemEx5.Name = "toolStripMenuItemEx5";
            this.toolStripMenuItemEx5.Tag = "75";
            resources.ApplyResources(this.toolStripMenuItemEx5, "toolStripMenuItemEx5");
            // 
            // toolStripMenuItemEx6
            // 
            this.toolStripMenuItemEx6.Name = "toolStripMenuItemEx6";
            this.toolStripMenuItemEx6.Tag = "50";
            resources.ApplyResources(this.toolStripMenuItemEx6, "toolStripMenuItemEx6");
            // 
            // toolStripMenuItemEx7
            // 
            this.toolStripMenuItemEx7.Name = "toolStripMenuItemEx7";
            this.toolStripMenuItemEx7.Tag = "25";
            resources.ApplyResources(this.toolStripMenuItemEx7, "toolStripMenuItemEx7");
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.loadProgressBar, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.loadFailedLabelEx, 0, 2);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // loadProgressBar
            // 
            resources.ApplyResources(this.loadProgressBar, "loadProgressBar");
            this.loadProgressBar.Name = "loadProgressBar";
            // 
            // loadFailedLabelEx
            // 
            resources.ApplyResources(this.loadFailedLabelEx, "loadFailedLabelEx");
            this.loadFailedLabelEx.Name = "loadFailedLabelEx";
            // 
            // headerTableLayoutPanelEx
            // 
            resources.ApplyResources(this.headerTableLayoutPanelEx, "headerTableLayoutPanelEx");
            this.headerTableLayoutPanelEx.Controls.Add(this.filenameLabelEx, 0, 0);
            this.headerTableLayoutPanelEx.Controls.Add(this.sizeLabelEx, 0, 1);
            this.headerTableLayoutPanelEx.Name = "headerTableLayoutPanelEx";
            // 
            // filenameLabelEx
            // 
            this.filenameLabelEx.AutoEllipsis = true;
            resources.ApplyResources(this.filenameLabelEx, "filenameLabelEx");
            this.filenameLabelEx.Name = "filenameLabelEx";
            // 
            // sizeLabelEx
            // 
            this.sizeLabelEx.AutoEllipsis = true;
            resources.ApplyResources(this.sizeLabelEx, "sizeLabelEx");
            this.sizeLabelEx.Name = "sizeLabelEx";
            // 
            // ControlBalloonPdfAttachmentDetail
            // 
            this.Controls.Add(this.headerTableLayoutPanelEx);
            this.Controls.Add(this.tableLayoutPanelEx1);
            this.Controls.Add(this.flowLayoutPanelButtons);
            resources.ApplyResources(this, "$this");
            this.Name = "ControlBalloonPdfAttachmentDetail";
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.headerTableLayoutPanelEx.ResumeLayout(false);
            this.headerTableLayoutPanelEx.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Matches a MIME type of application/pdf, ignoring case.
        /// </summary>
        internal static bool IsPdf(MimeContentType ct)
        {
            return ct.Type.Equals("application", StringComparison.OrdinalIgnoreCase) &&
                   ct.Subtype.Equals("pdf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Matches on the ".pdf" extension only, ignoring case; null is not a PDF.
        /// </summary>
        internal static bool IsPdf(string filename)
        {
            return filename != null && filename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A value counts as a PDF when its content type or its file name says so.
        /// MimePartAttachment is tested before the more general EmailAttachment case. For
        /// IAttachment, only AttachmentType.Local qualifies, and every other type returns false.
        /// </summary>
        public static bool IsPdf(object value)
        {
            if (value is MimePartAttachment mpa)
            {
                if (IsPdf(mpa.MimePart.ContentType))
                {
                    return true;
                }

                if (IsPdf(mpa.FileName))
                {
                    return true;
                }
            }
            else if (value is EmailAttachment ea)
            {
                if (IsPdf(new MimeContentType(ea.ContentType)))
                {
                    return true;
                }

                if (ea.FileName != null && IsPdf(ea.FileName))
                {
                    return true;
                }
            }
            else if (value is IAttachment ia && ia.AttachmentType == AttachmentType.Local)
            {
                if (IsPdf(new MimeContentType(ia.ContentType)))
                {
                    return true;
                }

                if (IsPdf(ia.Filename))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Designer-created child controls; the constructor reorders and restyles some of them
        /// after InitializeComponent.
        /// </summary>
        private ControlToolStripButton toolStripLookButtonOpen;
        private FlowLayoutPanelEx flowLayoutPanelButtons;
        private ControlToolStripButton toolStripLookButtonSave;
        private TableLayoutPanelEx tableLayoutPanelEx1;
        private ControlProgressBar loadProgressBar;
        private LabelEx loadFailedLabelEx;
        protected ControlToolStripButton toolStripButtonQuickLook;
        /// <summary>
        /// Dropdown items whose Tag strings are sent to pdfControl.SetZoom when clicked, listed
        /// after the two fit options that SetZoomOptions inserts.
        /// </summary>
        private ToolStripMenuItemEx toolStripMenuItemEx1;
        private ToolStripMenuItemEx toolStripMenuItemEx2;
        private ToolStripMenuItemEx toolStripMenuItemEx3;
        private ToolStripMenuItemEx toolStripMenuItemEx4;
        private ToolStripMenuItemEx toolStripMenuItemEx5;
        private ToolStripMenuItemEx toolStripMenuItemEx6;
        private ToolStripMenuItemEx toolStripMenuItemEx7;
        private ControlToolStripButton stripButton_Zoom;
        protected LabelEx filenameLabelEx;
        protected TableLayoutPanelEx headerTableLayoutPanelEx;
        protected LabelEx sizeLabelEx;
    }
}
