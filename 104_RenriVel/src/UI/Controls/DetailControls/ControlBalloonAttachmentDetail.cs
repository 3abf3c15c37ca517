/*
 * Shows a detail balloon for one mail or file attachment: a thumbnail on the left and buttons on
 * the right to open, save, preview or copy a cloud link. SetValue stores the attachment, builds a
 * cache key from its name, size and the DPI-scaled preview box, and looks it up in a shared LRU
 * thumbnail cache. On a miss it starts LoadAttachmentAsync, which gets the content, makes a bitmap
 * off the UI thread and posts it back, where it is cached and shown only if its key still equals
 * currentKey. OnLayout sizes the image area beside the buttons and OnPaint draws the bitmap there.
 */
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Preview;
using RenriVel.Common.UI.Themes;
using RenriVel.Mail;
using RenriVel.UI.Attachments;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Threading;
using RenriVel.UI.Mail.ImageHandlers;

namespace RenriVel.UI.Controls.DetailControls;

public partial class ControlBalloonAttachmentDetail : ControlBalloonDetail
{
    /// <summary>
    /// Bitmap currently painted; it comes from the shared cache, so several controls may hold the
    /// same instance.
    /// </summary>
    private Bitmap? bitmapPreview = null;
    /// <summary>
    /// Preview box in device pixels, updated in ScaleControl and used as the thumbnail size
    /// requested in LoadAttachmentAsync.
    /// </summary>
    private Size scaledMaxPreviewSize;

    protected RenriVel.Mail.Attachment? mailAttachment;
    protected IAttachment? fileAttachment;
    protected Rectangle imageRect;
    private readonly bool initialized;
    private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

    public virtual Size NormalFormSize => normalFormSize;

    public virtual Size MaxPreviewSize => maxPreviewSize;

    private const int ThumbnailCacheLimit = 100;
    /// <summary>
    /// Static, so every instance shares up to 100 thumbnails across attachments and DPI sizes.
    /// </summary>
    private static readonly RenriVel.Collections.LruCache<ThumbnailKey, Bitmap> ThumbnailCache = new(ThumbnailCacheLimit);
    private readonly Size maxPreviewSize = new Size(165, 165);
    private readonly Size normalFormSize = new Size(230, 140);
    /// <summary>
    /// Key of the attachment now shown; a finished load displays its bitmap only when its own key
    /// equals this one.
    /// </summary>
    private ThumbnailKey? currentKey;

    /// <summary>
    /// Identity of a thumbnail: file name, target pixel size and byte size, so the same file at
    /// another DPI gets its own entry.
    /// </summary>
    private class ThumbnailKey
    {
        public readonly string FileName;
        public readonly Size Dimensions;
        public readonly long Size;

        public ThumbnailKey(RenriVel.Mail.Attachment a, Size dimensions)
        {
            // A missing name falls back to a fixed placeholder, so unnamed attachments of equal
            // size and dimensions share one entry.
            FileName = a.RawFileName ?? "attachment.bin";
            Dimensions = dimensions;
            Size = a.Size;
        }

        public ThumbnailKey(IAttachment a, Size dimensions)
        {
            FileName = a.Filename ?? "attachment.bin";
            Dimensions = dimensions;

            // Size stays 0 when reading it throws IOException, and the key is still built.
            try
            {
                Size = a.Size;
            }
            catch (IOException)
            {

            }
        }

        internal ThumbnailKey(string filename, Size dimensions, long size)
        {
            FileName = filename;
            Dimensions = dimensions;
            Size = size;
        }

        public override bool Equals(object? obj)
        {
            if (obj is not ThumbnailKey other)
                return false;

            return Equals(FileName, other.FileName) && Equals(Dimensions, other.Dimensions) && Size == other.Size;
        }

        public override int GetHashCode()
        {
            // Only the name feeds the hash; keys with the same name land in one bucket and Equals
            // tells them apart by size and dimensions.
            return FileName.GetHashCode();
        }
    }

    public ControlBalloonAttachmentDetail()
    {
        InitializeComponent();

        toolStripLookButtonOpen.ImageList = RenriVel.MultiResImageResources.Open;
        toolStripLookButtonSave.ImageList = RenriVel.MultiResImageResources.Save;
        toolStripLookButtonCopyCloudLink.ImageList = RenriVel.MultiResImageResources.Copy;
        toolStripButtonQuickLook.ImageList = RenriVel.MultiResImageResources.QuickLook;

        // Quick Look is hidden for good when the preview panel is not supported; SetValue never
        // shows it again.
        ShowQuickLookButton = PreviewPanel.IsSupported;

        // Lets OnLayout skip the layout passes raised while the base constructor and
        // InitializeComponent run.
        initialized = true;

        scaledMaxPreviewSize = maxPreviewSize;
    }

    protected override void Dispose(bool disposing)
    {
        cancellationTokenSource.CancelSafelyAndDispose();

        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    public override void FormHiding()
    {
        // Stops a running thumbnail load when the balloon hides, so its result is neither cached
        // nor shown.
        cancellationTokenSource.CancelSafelyAndDispose();
    }

    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);

        // Keeps the requested thumbnail size in step with the new DPI.
        scaledMaxPreviewSize = RenriVel.Common.UI.ScaleUtils.Scale(this, MaxPreviewSize);

        // Rebuild cache key so the next SetValue doesn't miss at the old DPI size.
        if (currentKey != null)
            currentKey = new ThumbnailKey(currentKey.FileName, scaledMaxPreviewSize, currentKey.Size);
    }

    public override bool IsValueSupported(object value)
    {
        // Reports the value already shown as unsupported; any other object, even one of another
        // type, counts as supported.
        if (ReferenceEquals(mailAttachment, value) || ReferenceEquals(fileAttachment, value))
            return false;

        return true;
    }

    public override void SetValue(object? value)
    {
        // Cancels the previous load first, so a late result for the old attachment is dropped.
        cancellationTokenSource.CancelSafely();

        ShowCloudAttachmentButton = false;

        // Setting the same instance again changes nothing, so a visible thumbnail is not reloaded.
        if (ReferenceEquals(mailAttachment, value) || ReferenceEquals(fileAttachment, value))
            return;

        // A value of neither type leaves both fields null and returns after the base stores it;
        // the old bitmapPreview stays set but OnPaint draws nothing.
        mailAttachment = value as RenriVel.Mail.Attachment;
        fileAttachment = value as IAttachment;

        base.SetValue(value);

        if (mailAttachment == null && fileAttachment == null)
            return;

        Bitmap? cachedOrValue;
        try
        {
            if (mailAttachment != null)
            {
                currentKey = new ThumbnailKey(mailAttachment, ScaleUtils.Scale(this, MaxPreviewSize));

                // The copy-link button is shown only for cloud attachments whose shared link is
                // present.
                if (mailAttachment is CloudAttachment cloudAttachment)
                {
                    if (cloudAttachment.SharedLink?.Link is not null)
                        ShowCloudAttachmentButton = true;
                }

                if (mailAttachment is ReceivedCloudAttachment receivedCloudAttachment)
                {
                    if (receivedCloudAttachment.SharedLink?.Link is not null)
                        ShowCloudAttachmentButton = true;
                }
            }

            // An object that is both kinds is keyed as a file attachment, since this assignment
            // runs last.
            if (fileAttachment != null)
            {
                currentKey = new ThumbnailKey(fileAttachment, ScaleUtils.Scale(this, MaxPreviewSize));
            }
        }
        catch (UnauthorizedAccessException)
        {
            // If reading the size fails, the control keeps the new attachment but loads no
            // thumbnail and leaves the waiting indicator as it was.
            return;
        }
        catch (IOException)
        {
            return;
        }

        ThumbnailCache.TryGetValue(currentKey, out cachedOrValue);

        var prevBitmap = bitmapPreview;

        if (cachedOrValue == null)
        {
            // A fresh token source, because the old one was cancelled above.
            cancellationTokenSource = new CancellationTokenSource();
            // Not awaited; the task runs on its own and posts its result to the UI thread, and it
            // swallows its own exceptions.
            LoadAttachmentAsync(mailAttachment, fileAttachment, cancellationTokenSource.Token);
        }

        // Updates the preview only if the load call did not already set a new bitmap. Example: on
        // a cache miss cachedOrValue is null, so the waiting indicator shows and the old picture
        // is cleared to null and repainted.
        if (object.ReferenceEquals(prevBitmap, bitmapPreview) || bitmapPreview is null)
        {
            controlWaiting.Visible = cachedOrValue == null;
            if (!object.ReferenceEquals(bitmapPreview, cachedOrValue))
            {
                bitmapPreview = cachedOrValue;
                Invalidate();
            }
        }
    }

    public override Size GetPreferredSize(Size proposedSize)
    {
        // Width is the larger of the scaled normal width and button panel plus preview box; height
        // is always the scaled normal height. Example at 100%: buttons 80 wide give max(230, 80 +
        // 165) = 245 by 140.
        var proposedSizePlusNormalSize = new Size(Math.Max(ScaleUtils.Scale(this, normalFormSize.Width), flowLayoutPanelButtons.GetPreferredSize(proposedSize).Width + scaledMaxPreviewSize.Width),
            ScaleUtils.Scale(this, normalFormSize.Height));
        return proposedSizePlusNormalSize;
    }

    private async Task LoadAttachmentAsync(RenriVel.Mail.Attachment? attachment, IAttachment? fileAttachment, CancellationToken cancellationToken)
    {
        if (fileAttachment is null && attachment is null)
            return;

        var filename = fileAttachment is null ? attachment!.FileName : fileAttachment.Filename;
        // A unique name keeps the original extension, which the image check below and thumbnail
        // creation rely on.
        var tempFile = TemporaryFilesManager.GetTemporaryFileName(Guid.NewGuid().ToString() + Path.GetExtension(filename), false);

        if (string.IsNullOrEmpty(tempFile))
            return;

        Stream? sourceStream = null;
        try
        {
            if (attachment is RenriVel.Mail.MimePartAttachment mimePart)
            {
                // Give the reader a small head start so it doesn't compete with
                // us on downloading the same MIME part when it is large or of
                // unknown size and not downloaded yet.
                if (mimePart.IsContentDownloaded != true
                    && (mimePart.Size < 0 || mimePart.Size > 262144))
                {
                    await Task.Delay(400, cancellationToken).ConfigureAwait(false);
                }

                sourceStream = attachment!.ContentStream;
            }
            else if (attachment is RenriVel.Mail.CloudAttachment cloudAttachment && File.Exists(cloudAttachment.SharedLink.FullFilePath))
            {
                sourceStream = File.Open(cloudAttachment.SharedLink.FullFilePath!, FileMode.Open);
            }

            // A file attachment's stream replaces any stream picked above.
            if (fileAttachment is not null)
                sourceStream = fileAttachment.ContentStream;

            Bitmap? img = null;

            if (sourceStream != null)
            {
                // Small seekable images under 64 KiB are decoded straight from the stream and
                // never written to disk; that bitmap is cached at full size, and OnPaint scales it
                // down.
                if (RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(tempFile)) && sourceStream.CanSeek)
                {
                    var size = sourceStream.Length;
                    if (size > 0 && size < 64 * 1024)
                    {
                        try
                        {
                            img = Image.FromStream(sourceStream) as Bitmap;
                        }
                        catch { }
                    }
                }

                if (img is null)
                {
                    // The inner using disposes sourceStream after the copy; the finally block
                    // disposes it a second time.
                    using (var outputStream = File.Open(tempFile, FileMode.Create, FileAccess.ReadWrite))
                    using (var inputStream = sourceStream)
                        await inputStream.CopyToAsync(outputStream, 65536, cancellationToken).ConfigureAwait(false);
                }
            }

            if (img is null)
            {
                // Built from the temp file at the current scaled preview size; if this throws, the
                // outer catch ends the load silently and the temp file is still deleted.
                var thumb = CG.Core.ThumbnailUtility.Create(tempFile, scaledMaxPreviewSize.Width, scaledMaxPreviewSize.Height);
                img = thumb as Bitmap ?? new Bitmap(thumb);
            }

            // Cache and UI updates run on the UI thread, so currentKey and bitmapPreview are
            // touched only there.
            this.SafeBeginInvoke(() =>
            {
                try
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    // The key is rebuilt at the current scale, so it matches currentKey even if
                    // the DPI changed during the load.
                    ThumbnailKey? newKey = null;
                    if (attachment != null)
                        newKey = new ThumbnailKey(attachment, ScaleUtils.Scale(this, MaxPreviewSize));
                    else if (fileAttachment != null)
                        newKey = new ThumbnailKey(fileAttachment, ScaleUtils.Scale(this, MaxPreviewSize));
                    else
                        return;

                    // Cached even when the user has moved to another attachment, so coming back to
                    // it is a cache hit.
                    ThumbnailCache.Set(newKey, img);

                    if (Equals(newKey, currentKey))
                    {
                        bitmapPreview = img;
                        Invalidate();
                        controlWaiting.Visible = false;
                    }
                }
                catch { }
            });
        }
        catch { }
        finally
        {
            sourceStream?.Dispose();

            try { File.Delete(tempFile); }
            catch { /* o well we tried to be clean */ }
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (mailAttachment is not null || fileAttachment is not null)
        {
            if (bitmapPreview is not null)
            {
                // Fits the bitmap into the image area keeping its aspect ratio, centred
                // horizontally and top-aligned. Example: a 120-wide result in a 165-wide area
                // starts (165 − 120) / 2 = 22 pixels in.
                var imageDimensionsScaled = bitmapPreview.Size.GetScaledImageSize(imageRect.Size);
                var bitmapRectangle = new Rectangle(
                    imageRect.Left + ((imageRect.Width - imageDimensionsScaled.Width) / 2), imageRect.Top,
                    imageDimensionsScaled.Width, imageDimensionsScaled.Height);

                e.Graphics.DrawImage(bitmapPreview, bitmapRectangle);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, bitmapRectangle);
            }
        }
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
        base.OnLayout(levent);

        if (!initialized)
            return;

        // The image area runs from the left padding up to the button panel's left edge.
        var controlSize = new Size(flowLayoutPanelButtons.Left - Padding.Horizontal, ClientSize.Height - Padding.Vertical);
        // With nothing to show, the area shrinks to 1×1, which also shrinks the waiting indicator.
        imageRect = mailAttachment is not null || fileAttachment is not null
            ? new Rectangle(Padding.Left, Padding.Top, controlSize.Width, controlSize.Height)
            : new Rectangle(Padding.Left, Padding.Top, 1, 1);
        controlWaiting.Bounds = imageRect;
    }

    private void toolStripLookButtonOpen_ButtonClicked(object? sender, System.EventArgs e)
    {
        if (mailAttachment is not null)
        {
            // The sender address is passed only when AdditionalInfo is a mail; otherwise it is
            // null.
            var from = (AdditionalInfo as RenriVel.Mail.IMail)?.Envelope.From.Address;
            global::RenriVel.UI.Mail.CommonOperations.OpenAttachment(FindDialogsOwner(), mailAttachment, from, null);
        }
        else if (fileAttachment is not null)
        {
            Attachments.CommonOperations.OpenAttachment(FindDialogsOwner(), fileAttachment.ParentItem, fileAttachment, null);
        }
    }

    private async void toolStripLookButtonSave_ButtonClicked(object? sender, System.EventArgs e)
    {
        if (mailAttachment is not null)
        {
            await global::RenriVel.UI.Mail.CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), mailAttachment, null);
        }
        else if (fileAttachment is not null)
        {
            await Attachments.CommonOperations.SaveAttachmentAsync(FindDialogsOwner(), fileAttachment.ParentItem, fileAttachment);
        }
    }

    private void toolStripLookButtonCopyCloudLink_Click(object? sender, System.EventArgs e)
    {
        Uri? link = null;

        if (mailAttachment is CloudAttachment cloudAttachment)
        {
            if (cloudAttachment.SharedLink?.Link is not null)
                link = cloudAttachment.SharedLink.Link;
        }

        // Checked after the cloud case, so if both types apply, this link is the one copied.
        if (mailAttachment is ReceivedCloudAttachment receivedCloudAttachment)
        {
            if (receivedCloudAttachment.SharedLink?.Link is not null)
                link = receivedCloudAttachment.SharedLink.Link;
        }

        if (link is not null)
            global::HtmlEditorControl.ClipboardHelper.CopyToClipboard(link.AbsoluteUri, link.AbsoluteUri);
    }

    private void toolStripButtonQuickLook_Click(object? sender, System.EventArgs e)
    {
        if (mailAttachment is not null)
            global::RenriVel.UI.Mail.CommonOperations.PreviewAttachments(FindDialogsOwner(), [mailAttachment]);
        else if (fileAttachment is not null)
            Attachments.CommonOperations.PreviewAttachments(FindDialogsOwner(), [fileAttachment]);
    }

    /// <summary>
    /// Write-only; sets both the Visible flag and the tool-strip visibility state so the two stay
    /// in agreement.
    /// </summary>
    private bool ShowCloudAttachmentButton
    {
        set
        {
            toolStripLookButtonCopyCloudLink.Visible = value;
            toolStripLookButtonCopyCloudLink.Visibility = value ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;
        }
    }

    private bool ShowQuickLookButton
    {
        set
        {
            toolStripButtonQuickLook.Visible = value;
            toolStripButtonQuickLook.Visibility = value ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;
        }
    }
}
