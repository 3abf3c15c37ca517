using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Import.Msg;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Importers.Msg;

namespace RenriVel.UI.Controls.DetailControls;

/// <summary>
///     Represents a form which contains a web browser that are used in balloon
///     to display the message in balloon.
/// </summary>
public class ControlBalloonMailDetail : ControlBalloonDetail
{
    #region Fields

    private bool browserCreated;
    private bool closePending;
    MailItem mailItem;
    private RenriVel.Mail.Attachment attachment;
    private IAttachment fileAttachment;
    private string savedAttachmentFilename = string.Empty;
    private BackgroundWorker backgroundWorker;
    private bool attachmentLoading;
    private bool reloadAttachment;
    private IContainer components;
    private ControlMailDetail controlMessageDetail;

    #endregion

    #region Methods

    /// <summary>
    ///     Initializes a new <see cref="ControlBalloonMailDetail" />.
    /// </summary>
    public ControlBalloonMailDetail()
    {
        this.InitializeComponent();

        // These settings configure the embedded view for a read-only popup.
        this.controlMessageDetail.HeaderLocation =
            ControlMessageDetail.ControlMessageDetail.MessageHeaderLocation.PreviewPopup;
        this.controlMessageDetail.AllowSummarize = false;
        this.controlMessageDetail.UseConversations = false;
        ((CefWebBrowser)this.controlMessageDetail.WebBrowser).BrowserCreated
            += this.WebBrowser_BrowserCreated;
        this.controlMessageDetail.ZoomChanged += this.controlMessageDetail_ZoomChanged;
    }

    private void WebBrowser_BrowserCreated(object sender, EventArgs e)
    {
        this.browserCreated = true;

        // A close that was refused before the browser existed is carried out now.
        if (this.closePending)
        {
            this.FindForm()?.Close();
        }
    }

    /// <summary>
    ///     Called before the form is closed.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">Event arguments.</param>
    public override void FormClosing(object sender, FormClosingEventArgs e)
    {
        // This is a workaround for a method which doesn't see to work normally.
        // If the form is closed before the browser is created a crash may occur.
        // Instead cancelling the calls and closing the process later
        if (!this.browserCreated)
        {
            e.Cancel = true;
            this.closePending = true;
        }
    }

    /// <summary>
    ///     Raises the <see cref="Control.Load" /> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // Restores the zoom the user last chose. controlMessageDetail_ZoomChanged saves every
        // later change back into the settings.
        this.controlMessageDetail.Zoom = Program.Settings.EmailPreviewZoomFactor;
        this.controlMessageDetail.DialogOwner = this.FindDialogsOwner();
    }

    /// <summary>
    ///     Releases all resources used by this <see cref="Control" />.
    /// </summary>
    /// <param name="disposing">
    ///     <c>true</c> to release both managed and unmanaged resources; <c>false</c>
    ///     to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && this.backgroundWorker != null)
        {
            // Cancellation is only requested here, not awaited. RunWorkerCompleted checks
            // IsDisposed to stop afterwards.
            this.backgroundWorker.CancelAsync();
        }

        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    ///     Called before the form is hiding.
    /// </summary>
    public override void FormHiding()
    {
        if (this.backgroundWorker != null)
        {
            this.backgroundWorker.CancelAsync();
        }
    }

    /// <summary>
    ///     Determines whether the given value is supported by this control.
    /// </summary>
    /// <param name="value">Value.</param>
    /// <returns>
    ///     <c>true</c> if the value is supported; otherwise, <c>false</c>.
    /// </returns>
    public override bool IsValueSupported(object value)
    {
        if (!(value is MailItem) && !(value is RenriVel.Mail.Attachment) && !(value is IAttachment))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    ///     Sets the value to display by this control.
    /// </summary>
    /// <param name="value">Value to display.</param>
    public override void SetValue(object value)
    {
        // Exactly one of the three fields is non-null for a supported value. The others are
        // cleared, so the worker and the completion handler only see the latest kind of value.
        this.mailItem = value as MailItem;
        this.attachment = value as RenriVel.Mail.Attachment;
        this.fileAttachment = value as IAttachment;

        if (this.mailItem != null)
        {
            this.controlMessageDetail.Refresh(this.mailItem);
        }
        else if ((this.attachment != null) || (this.fileAttachment != null))
        {
            // A new file name is made on every call, using a fresh GUID plus the attachment's
            // extension. If this happens mid-load, the running copy may already be writing to the
            // earlier name, and the completion handler then reads and deletes the new one.
            this.savedAttachmentFilename = TemporaryFilesManager.GetTemporaryFileName(
                Guid.NewGuid() + Path.GetExtension(this.attachment?.FileName
                    ?? this.fileAttachment?.Filename), false);

            if (this.backgroundWorker == null)
            {
                this.backgroundWorker = new BackgroundWorker();
                this.backgroundWorker.WorkerSupportsCancellation = true;
                this.backgroundWorker.RunWorkerCompleted +=
                    this.backgroundWorker_RunWorkerCompleted;
                this.backgroundWorker.DoWork += this.backgroundWorker_DoWork;
            }

            // A BackgroundWorker cannot be started while it is busy. If a load is already in
            // progress, the request is only flagged, and the completion handler starts the next
            // run.
            if (!this.attachmentLoading)
            {
                this.attachmentLoading = true;
                this.reloadAttachment = false;
                this.backgroundWorker.RunWorkerAsync();
            }
            else
            {
                this.reloadAttachment = true;
            }
        }

        base.SetValue(value);
    }

    /// <summary>
    ///     Gets the preferred control's size.
    /// </summary>
    /// <param name="proposedSize">Proposed size.</param>
    /// <returns>
    ///     A <see cref="Size" /> representing the preferred size.
    /// </returns>
    public override Size GetPreferredSize(Size proposedSize)
    {
        // This is a fixed 550 by 450 size, scaled for the display DPI, whatever size is proposed.
        return ScaleUtils.Scale(this, new Size(550, 450));
    }

    private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
    {
        // Runs on a worker thread and copies the attachment into the temporary file. A value with
        // no content stream is copied from Stream.Null, so the file is created but left empty.
        // Cancellation is reported through e.Cancel when CopyStream returns false.
        using (Stream savedAttachment = File.Open(this.savedAttachmentFilename,
            FileMode.Create, FileAccess.ReadWrite))
        using (Stream attachmentStream = (this.attachment?.ContentStream)
            ?? this.fileAttachment?.ContentStream ?? Stream.Null)
        {
            e.Cancel = !Utils.Utils.CopyStream(attachmentStream, savedAttachment,
                this.backgroundWorker);
        }
    }

    private void backgroundWorker_RunWorkerCompleted(object sender,
        RunWorkerCompletedEventArgs e)
    {
        // Completion can arrive after the control has been disposed. It must not touch the browser
        // or restart the worker then.
        if (this.IsDisposed)
        {
            return; // Stop here if the control is disposed
        }

        if (e.Error != null)
        {
            // After an error, loading either ends or restarts for a queued value, matching the
            // rule in the finally block below.
            if (!this.reloadAttachment)
            {
                this.Invalidate();
                this.attachmentLoading = false;
            }
            else
            {
                this.reloadAttachment = false;
                this.backgroundWorker?.RunWorkerAsync();
            }

            return; // Stop here if there is an unexpected error
        }

        // A cancelled copy, or one finishing while cancellation is pending, is started over from
        // the beginning. The flag attachmentLoading stays true, so SetValue keeps queuing reloads
        // rather than starting a second run.
        if (e.Cancelled || (this.backgroundWorker?.CancellationPending ?? false))
        {
            this.backgroundWorker?.RunWorkerAsync();

            return; // Restart if the process has been cancelled
        }

        try
        {
            IMail mail = null;
            UIUtils.FileItemType itemType = UIUtils.FileItemType.Unknown;

            if (this.attachment != null)
            {
                itemType = CommonOperations.GetAttachmentType(this.attachment);
            }
            else if (this.fileAttachment != null)
            {
                itemType = UIUtils.GetItemType(this.fileAttachment.Filename);
            }

            // Only plain email files and Outlook messages are parsed. Every other type leaves mail
            // null, so the view is not refreshed.
            if ((itemType == UIUtils.FileItemType.Email)
                || (itemType == UIUtils.FileItemType.OutlookMessage))
            {
                // The parsers read from the stream while it is open. The file is deleted in the
                // finally block below.
                using (FileStream fileStream = File.Open(
                    this.savedAttachmentFilename, FileMode.Open, FileAccess.Read))
                {
                    if (itemType == UIUtils.FileItemType.Email)
                    {
                        mail = new MailParser(fileStream);
                    }
                    else
                    {
                        mail = new MsgParser(fileStream);
                    }
                }
            }

            if (mail != null)
            {
                this.controlMessageDetail.Refresh(mail);
            }
        }
        catch (ArgumentException)
        {
            // Cancel if the value is a bad argument
        }
        catch (IOException)
        {
            // Don't throw file in use exceptions
        }
        catch (FormatException ex) when (
            (ex.TargetSite?.DeclaringType == typeof(MailAddress))
            && (ex.TargetSite.Name == "Create"))
        {
            // Ignore exceptions about wrong mail addresses
        }
        finally
        {
            // Deleting is best effort. A failure here must not prevent loading from ending or a
            // queued reload from starting.
            try
            {
                File.Delete(this.savedAttachmentFilename);
            }
            catch (Exception)
            {
            }

            // When SetValue received a new attachment during this run, reloadAttachment is set,
            // and the worker runs again with the newer fields. Only when no reload is queued does
            // loading end and attachmentLoading go back to false.
            if (!this.reloadAttachment)
            {
                this.Invalidate();
                this.attachmentLoading = false;
            }
            else
            {
                this.reloadAttachment = false;
                this.backgroundWorker?.RunWorkerAsync();
            }
        }
    }

    private void controlMessageDetail_ZoomChanged(object sender, EventArgs e)
    {
        Program.Settings.EmailPreviewZoomFactor =
            this.controlMessageDetail.Zoom;
    }

    private void InitializeComponent()
    {
        ComponentResourceManager resources =
            new ComponentResourceManager(typeof(ControlBalloonMailDetail));
        this.controlMessageDetail = new ControlMailDetail();
        this.SuspendLayout();
        this.controlMessageDetail.AutoMarkAsRead = false;
        resources.ApplyResources(this.controlMessageDetail, "controlMessageDetail");
        this.controlMessageDetail.IsSeparateWindow = false;
        this.controlMessageDetail.Name = "controlMessageDetail";
        this.controlMessageDetail.Zoom = 70;
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.controlMessageDetail);
        this.Name = "FormBalloonMailDetail";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
