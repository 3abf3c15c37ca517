using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using RenriVel.Avatar;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.Security.CertificateStorage;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.MailDetail;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Storage.Application.Contact;
using MsgCompose = RenriVel.Mail.MailComposer;
using RenriVel.Utils.Text;
using RenriVel.Emoji;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail.ImageHandlers;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.ControlMessageDetail;

partial class ControlMessageDetail
{
    public enum MessageFormatType
    {
        HTML = 0,
        PlainText = 1,
    }

    public enum MessageHeaderLocation
    {
        RightLayout = 0,
        BottomLayout = 1,
        SeparateWindow = 2,
        PreviewPopup = 3,
    }

    /// <summary>
    /// Arguments of <see cref="ContactAddressClicked"/>: the address that was clicked.
    /// </summary>
    public class ContactAddressClickedEventArgs : EventArgs
    {
        public ContactAddressClickedEventArgs(string mailAddress)
        {
            MailAddress = mailAddress;
        }

        public string MailAddress { get; }
    }

    /// <summary>
    /// Raised when the address of a contact is clicked in the shown message.
    /// </summary>
    public event EventHandler<ContactAddressClickedEventArgs>? ContactAddressClicked;

    /// <summary>
    /// Raised when a sharing invitation shown in the message is accepted, with the shared folder.
    /// </summary>
    public event EventHandler<RenriVel.Storage.Application.FolderEventArgs>? SharingInvitationAccepted;

    private delegate void PerformAllMailAddressesDelegate(ICollection<MailAddress> addresses);

    protected delegate IEnumerable<string> ScriptActionDelegate();

#if OLDER_DETAIL_ENGINE // the older Session-based engine's certificate checks and measured header/body menu; nothing calls them, the page's own menu messages (.3) choose the menu now
    /// <summary>
    /// Runs the certificate check for the current message off the UI thread, then marshals back to
    /// update flags or prompt; being async void, any exception is swallowed by the outer catch so
    /// it cannot crash the caller.
    /// </summary>
    private async void ProcessReceivedMessage()
    {
        try
        {
            if (Session.CurrentAccount is not ISecurityAccount security)
            {
                return;
            }

            // The message and certificate are captured before the await so the result is applied
            // to the message that was checked, even if the current message changes meanwhile.
            var provider = security.CertificateProvider;
            var item = Session.CurrentMessage;
            var certificate = security.Certificate;

            // ConfigureAwait(false) means the continuation may run on a pool thread, which is why
            // everything after it goes through SafeInvoke.
            var result = await provider.ProcessReceivedMessage(item, certificate, CancellationToken.None)
                .ConfigureAwait(false);

            Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
            {
                if (result == VerificationResult.VerificationSuccessful)
                {
                    item.Flags |= MailFlags.HasCertificate;
                    this.refresh(false);
                }
                else
                {
                    // Dialogs are shown through HideFormsForAction so any long-operation windows
                    // do not cover them.
                    Program.LongOperationService.HideFormsForAction(() =>
                    {
                        // A failed check on a message without a certificate offers a repair; one
                        // that already has a certificate can only report the failure.
                        if (!Session.CurrentMessage.HasCertificate)
                        {
                            if (CertificateStorageUtils.ProvideRepairIfCertificateMissing(GetDialogOwner(), Session.CurrentAccount.ConfigurationKey, X509FindType.FindByThumbprint,
                                    Session.CurrentAccount.KeyId, Session.CurrentMessage))
                            {
                                Session.CurrentMessage.Flags |= MailFlags.HasCertificate;
                            }
                        }
                        else
                        {
                            RenriVel.Common.UI.MessageBox.Show(
                                GetDialogOwner(),
                                RenriVel.Resources.Security_base.eMProcessCertificateFailed,
                                "",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                    });
                }
            });
        }
        catch
        {
        }
    }

    /// <summary>
    /// Same flow as ProcessReceivedMessage, but a cancelled delete counts as a failure and shows
    /// the delete-failed message instead of being swallowed silently.
    /// </summary>
    private async void ProcessReceivedDeleteMessage()
    {
        try
        {
            if (Session.CurrentAccount is not ISecurityAccount security)
            {
                return;
            }

            var provider = security.CertificateProvider;
            var item = Session.CurrentMessage;
            var certificate = security.Certificate;

            bool result;
            try
            {
                result = await provider.ProcessReceivedDeleteMessage(item, certificate, CancellationToken.None)
                    .ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                result = false;
            }

            Marshalling.SafeInvoke(Marshalling.InvokeForm, () =>
            {
                if (result)
                {
                    // A successful delete also sets HasCertificate and refreshes, mirroring the
                    // verified branch of ProcessReceivedMessage.
                    item.Flags |= MailFlags.HasCertificate;

                    this.refresh(false);
                }
                else
                {
                    Program.LongOperationService.HideFormsForAction(() =>
                    {
                        RenriVel.Common.UI.MessageBox.Show(
                            GetDialogOwner(),
                            RenriVel.Resources.Security_base.eMKeybookDeleteFailedDescription,
                            RenriVel.Resources.Security_base.eMKeybookDeleteFailedCaption,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    });
                }
            });
        }
        catch
        {

        }
    }

    /// <summary>
    /// Replaces the browser's native menu with an empty model, then asks the renderer where the
    /// header ends and chooses the header or body menu from the click height.
    /// </summary>
    private void cefBrowser_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
    {
        var myNewContextMenu = new CefMenuModel();
        webBrowser.SetContextMenuCommands(myNewContextMenu);
        e.CefContextMenuParams.Model = myNewContextMenu;

        // Taken now, while the event arguments are current, because the renderer reply arrives
        // later.
        string lastMailId = MailDetail.CommonMailDetailUtils.GetMessageIdFromUrl(e.Params.FrameUrl);
        
        webBrowser.SendProcessMessage(CefProcessId.Renderer, new CefProcessMessage("GetHtmlElementHeighAndYPos"), (message) =>
        {
            using CefListValue arguments = message.Arguments.EnsureNotNull();
            int headerBottomYpos;

            using (CefListValue args = arguments.GetList(0).EnsureNotNull())
            {
                // With no header measurement there is no way to tell header from body, so no menu
                // is shown at all.
                if (args == null || args.Count == 0)
                {
                    return;
                }

                // Index 3 of the reply list is used as the header's bottom Y coordinate.
                headerBottomYpos = (int)args.GetNumber(3);
            }

            // Clicks at or below the header bottom get the body menu; clicks above it get the
            // header menu.
            if (e.Params.Y >= headerBottomYpos)
            {
                prepareMailContextMenu(new ContextMenuParams(), lastMailId);
            }
            else
            {
                // The click position is kept so header menu commands can act on the point that was
                // clicked.
                headerContextMenuX = e.Params.X;
                headerContextMenuY = e.Params.Y;
                
                prepareHeaderContextMenu(MailDetail.CommonMailDetailUtils.GetMessageIdFromUrl(e.Params.FrameUrl), e.Params.LinkUrl, e.Params.SelectionText);
            }
            webBrowser.ContextMenuStrip?.Show(webBrowser, e.Point);
        });
    }
#endif

    /// <summary>
    /// Rewrites image references in copied HTML against the focused frame's URL and, when an image
    /// was copied, puts its decoded bitmap on the clipboard too.
    /// </summary>
    public void cefBrowser_CopyNeeded(object sender, CopyNeededEventArgs e)
    {
        var frame = webBrowser.Browser?.GetFocusedFrame();
        var htmlRewriter = HtmlRewriter.Create(e.Html);

        var imageFileRewriterHandler = new RenriVel.Utils.HtmlImageFileRewriterHandler(frame?.Url);

        htmlRewriter.Rewrite(imageFileRewriterHandler);

        e.Html = htmlRewriter.GetRewrittenHtml();

        if (!e.ImageSrc.IsNullOrEmpty())
        {
            // The image source is resolved against the frame URL; an empty string is passed when
            // it cannot be resolved, and an unknown handler just leaves e.Image unset.
            var imgHandler = BaseImageHandlerFactory.GetImageHandler(InternetProtocol.MsgProtocol.CreateAbsoluteUrl(frame?.Url, e.ImageSrc) ?? "");
            if (imgHandler != null)
            {
                try
                {
                    var dataStream = imgHandler.GetDataStream();
                    if (dataStream != null)
                    {
                        try
                        {
                            try
                            {
                                // A stream that is not a decodable image is ignored so the HTML
                                // part of the copy still succeeds.
                                var image = Image.FromStream(dataStream);
                                e.Image = image;
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            // The data stream is always handed back to its handler, even when
                            // decoding throws.
                            imgHandler.CloseDataStream(dataStream);
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
