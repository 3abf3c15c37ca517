using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Settings;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.UI;
using RenriVel.UI.Attachments;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Security;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using NavigationType = Xilium.CefGlue.CefTransitionType;
using CefFrameLoadEndEventArgs = Xilium.CefGlue.WindowsForms.LoadEndEventArgs;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
    public partial class ControlMessageDetail
    {
#if OLDER_DETAIL_ENGINE // the older engine's translation and load-end handlers; Engine.translateAsync and ControlMailDetail.WebBrowser_LoadEnd do these jobs now
        /// <summary>
        /// Translates the shown message, caches the result and reloads the message so the
        /// translated content is displayed. A cancelled request returns without touching the page;
        /// any other failure is reported to the user.
        /// </summary>
        async Task retrieveTranslation(string emailMessageId, CancellationToken ct)
        {
            // The id and the display info are read before the await, so the cache entry is keyed
            // to the message that was shown when translation started.
            var mailId = info.MailId;
            var di = info;

            Stream translatedStream;
            try
            {
                translatedStream = await Program.TranslateHelper.TranslateAsync(() => di.ContentStream, info.languageCode, info.targetLanguageCode, ct).ConfigureAwait(false);
            }
            catch when (ct.IsCancellationRequested)
            {
                // Cancellation is not a failure, so the page indicators stay as they are and no
                // message box is shown.
                return;
            }
            catch
            {
                // Any translation error is collapsed into Stream.Null, which the next check treats
                // as the single failure signal.
                translatedStream = Stream.Null;
            }

            if (translatedStream == Stream.Null)
            {
                // Swaps the "translating" indicator back to the "translate" offer so the user can
                // retry.
                ExecuteJavaScriptWithTest($"hideAdditionalInfo('{info.messageId}', 'info_translating'); showAdditionalInfo('{info.messageId}', 'info_translate'); resize(true); ");
                MessageBox.Show(this.GetDialogOwner(), Resources.UI.Forms.TranslationException, Resources.UI.Controls_base.MessageTranslationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            info.usableRestriction?.LogTranslationUsage();

            try
            {
                // The cast requires TranslateAsync to produce a ScatteredMemoryStream. Any other
                // stream type throws here and is reported through the catch below like a cache
                // failure.
                info.Translation = MailTranslationsCache.Set(mailId, di.IsPlain, info.languageCode, info.targetLanguageCode, (RenriVel.Streams.ScatteredMemoryStream)translatedStream);
            }
            catch (Exception ex)
            {
                ExecuteJavaScriptWithTest($"hideAdditionalInfo('{info.messageId}', 'info_translating'); showAdditionalInfo('{info.messageId}', 'info_translate'); resize(true); ");
                MessageBox.Show(this.GetDialogOwner(), ex.Message, Resources.UI.Controls_base.MessageTranslationFailed, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            try
            {
                // The flags are reset before the reload is queued so LoadMessageAsync loads the
                // message, its unreferenced attachments and its cloud attachments again, not just
                // the cached state.
                info.LoadUnreferencedAttachments = true;

                info.IsLoaded = false;
                info.CloudAttachmentsLoaded = false;

                // Loading touches the control, so it is queued to the UI thread instead of running
                // on the thread that finished the translation.
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    LoadMessageAsync(info, emailMessageId);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only a main frame that loaded with HTTP 200 starts header and attachment processing;
        /// subframes and error pages are ignored.
        /// </summary>
        void contentLoaded(object? sender, CefFrameLoadEndEventArgs e)
        {
            if (e.Frame.IsMain)
            {
                var messageId = FrameNameToMessageId(e.Frame.Name);
                if (e.HttpStatusCode == 200)
                {
                    if (!validMessageId(messageId))
                        return;

                    var ct = GetOpenFormInvokeCancellationToken();

                    MailDisplayInfo info;
                    if (!tryGetMail(messageId, out info))
                        return;

                    // Header processing runs off the UI thread. A failed wait is swallowed and the
                    // cancellation check still runs afterwards. A NotDownloadedException only
                    // marks the message as not downloaded.
                    if (!ct.IsCancellationRequested)
                        _ = Task.Run(async () => { try { await info.WhenHeadersReadyAsync(ct); } catch (Exception) { } if (ct.IsCancellationRequested) { return; } try { OnMessageHeadersReady(info, messageId); } catch (NotDownloadedException) { info.NotDownloaded = true; } }, ct);

                    if (!ct.IsCancellationRequested)
                    {
                        _ = Task.Run(async () =>
                        {
                            try
                            {
                                // Attachments are loaded for the view the message is displayed in.
                                var attachments = await info.Mail.LoadAttachmentsAsync(info.View);

                                if (ct.IsCancellationRequested)
                                    return;

                                if (attachments.Count > 0)
                                {
                                    // The typeof(isLoaded) guard skips the script when the page
                                    // script is not present, for example when the frame was
                                    // replaced in the meantime.
                                    string script = @"
						if (typeof(isLoaded) !== 'undefined') {
							hideAdditionalInfo('" + messageId + @"', 'attachments_loading');
							showAdditionalInfo('" + messageId + @"', 'attachments');
						}";
                                    ExecuteJavaScriptWithTestAssert(script);
                                    addAttachments(messageId, attachments);
                                }
                            }
                            catch (Exception) { }
                            if (ct.IsCancellationRequested)
                                return;

                            // The loading indicator is hidden whether attachments were found, none
                            // were found or loading threw, so it never stays visible after the
                            // attempt.
                            var scriptHide = @"
									if (typeof(isLoaded) !== 'undefined') {
										hideAdditionalInfo('" + messageId + @"', 'attachments_loading');
									}";
                            ExecuteJavaScriptWithTestAssert(scriptHide);
                        }, ct);
                    }
                }
            }
        }
#endif

        void showToolbarToolTip(string messageId, string actionName, Rectangle itemRect)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                string text;
                // If the mail is unknown or the action has no resource text, the raw action name
                // is shown. The Flagged state selects between the two texts of flag-type actions.
                if (!tryGetMail(messageId, out var info)
                    || !MessageDetailMenuItemsLoader.TryGetResourceTextForAction(actionName, info.MailItem?.Flags.HasFlag(MailFlags.Flagged) ?? false, out text))
                {
                    text = actionName;
                }

                // The tooltip and its helper are created once, on first use, on the UI thread.
                if (toolbarToolTip == null)
                {
                    toolbarToolTip = new ToolTip();
                    toolbarToolTipHelper = new ToolTipHelper(toolbarToolTip, webBrowser);
                }

                // Placed 5 pixels below the bottom edge of the toolbar item, aligned with its left
                // edge.
                toolbarToolTipHelper?.Show(text, itemRect.Left, itemRect.Bottom + 5);
            });
        }

        #region Substructure

        Action<Xilium.CefGlue.CefProcessMessage, Xilium.CefGlue.CefListValue> WrapMessageDragArgs(string messageId, MailDisplayInfo info)
        {
            return (m, lv) => OnAttachmentImageDragStart(m, lv, messageId);
        }

        #region Cryptography

        /// <summary>
        /// Refreshes the crypto info of the first displayed message whose decoder owns the sender;
        /// later matches are not visited.
        /// </summary>
        private void OnSignatureInfoAssociatedKeyChanged(object? sender, CommonCryptographyOperationEventArgs e)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                foreach (var message in displayedMessages)
                {
                    var decoder = (message.Value as MailDisplayInfo)?.Decoder;
                    if (decoder != null && decoder.Info == sender)
                    {
                        refreshCryptoInfo(decoder, message.Key);
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Looks on a pool thread for public keys or certificates worth importing and, if any
        /// belong to the sender, shows an import offer in the message. Keys carried by the
        /// signature take priority over keys in attachments.
        /// </summary>
        void checkPublicKeysToImport(string messageId, MailDisplayInfo info)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                IEnumerable<Certificate>? certificatesForImport = null;
                string? viewCertificateVerb = null;
                string? importVerb = null;

                if (info == null)
                    return;

                if (info.Decoder != null)
                {
                    // A message with a decoder but no signature gets no offer at all, not even
                    // from attachments.
                    if (info.Decoder.Info.Signature == null)
                        return;

                    var signatureInfo = info.Decoder?.Info.Signature as SignatureInfo;
                    if (signatureInfo?.NewCertificates != null && signatureInfo.NewCertificates.Count > 0)
                    {
                        certificatesForImport = signatureInfo.NewCertificates;
                        viewCertificateVerb = "view_certificates";
                        importVerb = "import_publickeys";
                    }
                }

                if (certificatesForImport == null)
                {
                    try
                    {
                        certificatesForImport = Abstractions.UI.Security.CommonOperations.GetPGPPublicKeysToImportFromAttachments(Program.SecurityManager, info.Mail).Concat(Abstractions.UI.Security.CommonOperations.GetSmimePublicKeysToImportFromAttachments(Program.SecurityManager, info.Mail)).ToList();
                    }
                    catch
                    {
                        // If reading the attachments fails, no offer is shown.
                        return;
                    }
                    viewCertificateVerb = "view_certificates_from_attachment";
                    importVerb = "import_publickeys_from_attachment";
                }

                if (certificatesForImport.Any())
                {
                    // The token is taken on the pool thread, so a message that is closed before
                    // the UI callback runs shows no offer.
                    var cancellationToken = GetMessageCancellationToken(messageId);
                    // PGP keys and S/MIME certificates are never offered together. The kind of the
                    // first found item decides which ones are kept.
                    var pgpCert = certificatesForImport.First().IsPgpCertificate;
                    certificatesForImport = certificatesForImport.Where(c => c.IsPgpCertificate == pgpCert);

                    // The offer appears only if at least one kept item lists the sender's From
                    // address, compared case-insensitively. Empty addresses are skipped.
                    if (certificatesForImport.Where(c => c.Emails.Where(address => address.NotNullOrEmpty()).Any(address => address.Equals(info.MailEnvelope.From.Address, StringComparison.InvariantCultureIgnoreCase))).Any())
                    {
                        Marshalling.SafeBeginInvoke(this, () =>
                        {
                            if (cancellationToken.IsCancellationRequested)
                                return;

                            // certificatesForImport is a lazy query and is evaluated again here
                            // and in Count(); the PGP filter still applies.
                            var emails = StringEnumerableExtensions.JoinElements(certificatesForImport.Where(c => c.Emails != null).SelectMany(c => c.Emails).Where(x => x.NotNullOrEmpty()), ", ");
                            var single = certificatesForImport.Count() == 1;

                            string text, keysText, importText;
                            if (pgpCert)
                            {
                                text = single ? Resources.UI.Controls_base.PGPKeyDetectedInAttachment : Resources.UI.Controls_base.PGPKeysDetectedInAttachment;
                                keysText = single ? Resources.UI.Controls_base.PGPKey : Resources.UI.Controls_base.PGPKeys;
                                importText = single ? Resources.UI.Controls_base.PGPKeyDetectedInAttachment_ImportKey : Resources.UI.Controls_base.PGPKeyDetectedInAttachment_ImportKeys;
                            }
                            else
                            {
                                text = single ? Resources.UI.Controls_base.SMIMEKeyDetectedInAttachment : Resources.UI.Controls_base.SMIMEKeysDetectedInAttachment;
                                keysText = single ? Resources.UI.Controls_base.SMIMECertificate : Resources.UI.Controls_base.SMIMECertificates;
                                importText = single ? Resources.UI.Controls_base.SMIMEKeyDetectedInAttachment_ImportCertificate : Resources.UI.Controls_base.SMIMEKeyDetectedInAttachment_ImportCertificates;
                            }

                            // The resource text gets {0} the "view" link, {1} the comma-separated
                            // addresses and {2} the "import" link. The verbs tell the link handler
                            // whether the keys came from the signature or from attachments.
                            var html = string.Format(text, $"<a href='info:{viewCertificateVerb}/{messageId}'>{keysText}</a>", emails, $"<a href='info:{importVerb}/{messageId}'>{importText}</a>");
                            // The HTML is JavaScript-string-encoded because it is embedded in a
                            // single-quoted script literal.
                            ExecuteJavaScriptWithTest($"showAdditionalInfoHtml('{messageId}', 'info_publickeyimport', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(html, false)}');");
                        });
                    }
                }
            });
        }

#if OLDER_DETAIL_ENGINE // the older engine's certificate-storage page; the certstore link opens the certificate store (.4) now
        /// <summary>
        /// Replaces the message body with the certificate-storage page (or its delete variant) and
        /// then resizes the frame and restores its opacity.
        /// </summary>
        void showCertificateStorageInterface(CefFrame frame, MailItem mailItem, string emailMessageId, ICertificateStorageService storageService, bool delete)
        {
            void showDownloadInfo()
            {
                // A message already marked for download shows "will be downloaded next time"
                // instead of the download offer.
                if ((mailItem.Flags & MailFlags.MarkForDownload) != 0)
                {
                    ExecuteJavaScriptWithTest("showAdditionalInfo('" + emailMessageId + "', 'info_download_next_time');");
                    return;
                }
                ExecuteJavaScriptWithTest("showAdditionalInfo('" + emailMessageId + "', 'info_download_message');");
            }

            _ = Task.Run(() =>
            {
                try
                {
                    // Reading any header forces the headers to load on this background thread, so
                    // a NotDownloadedException surfaces here before the UI work is queued.
                    _ = mailItem.Headers["dummy"];

                    Marshalling.SafeBeginInvoke(this, () =>
                    {
                        try
                        {
                            AppendImipCss(frame);

                            // The script is one JavaScript string literal. The storage service
                            // writes into it through JsEncodingWriter, so its HTML cannot close
                            // the quote early.
                            StringBuilder sb = StringBuilderCache.Acquire(16);
                            sb.Append("if (typeof(isLoaded) !== 'undefined') {");
                            sb.Append("document.body.className = document.body.className.replace('plain', '');");
                            sb.Append("document.body.innerHTML = '");
                            if (delete)
                                storageService.WriteDeleteHTMLUserInterface(new JsEncodingWriter(sb, false), mailItem, emailMessageId);
                            else
                                storageService.WriteHTMLUserInterface(new JsEncodingWriter(sb, false), mailItem, emailMessageId);

                            // Dark frames get a contrast check after the body is replaced, because
                            // the new HTML brings its own colors.
                            if (frameIsDark(emailMessageId, out _))
                                sb.Append("'; checkContrastOfTextAndBackground();}");
                            else
                                sb.Append("'; }");

                            // The first script runs in the given frame; the resize script below
                            // runs without a frame argument.
                            ExecuteJavaScriptWithTestAssert(sb.ToStringRetryOnce(), frame);

                            sb.Clear();
                            sb.Append("if (typeof(isLoaded) !== 'undefined') {");
                            sb.Append("resize(true);");
                            sb.Append($"restoreOpacity('{emailMessageId}');");
                            sb.Append("}");
                            ExecuteJavaScriptWithTestAssert(sb.ToStringRetryOnce());

                            // The builder goes back to the cache only when both scripts were built
                            // without an exception.
                            StringBuilderCache.Release(sb);
                        }
                        catch (NotDownloadedException)
                        {
                            showDownloadInfo();
                        }
                        catch (IOException)
                        {
                        }
                    });
                }
                catch (NotDownloadedException)
                {
                    showDownloadInfo();
                }
                catch (IOException)
                {
                }
            });
        }
#endif
        #endregion

        #region Attachments
        static IEnumerable<UriAttachment> withoutReceivedCloudAttachments(IEnumerable<UriAttachment> attachments, List<ReceivedCloudAttachment> receivedCloudAttachments)
        {
            // A link counts as already received only on an exact string match between the shared
            // link and the attachment URI.
            return attachments.Where(sa => receivedCloudAttachments.All(a => a.SharedLink.Link.ToString() != sa.Uri));
        }
        #endregion

        #region Navigation

#if OLDER_DETAIL_ENGINE // the older engine's navigation handlers; webBrowser_BeforeBrowse (.4) navigates now
        /// <summary>
        /// Handles links whose protocol has no dedicated handler. mailto opens a compose window,
        /// xmpp is passed on, and local files and other URLs need confirmation before being opened
        /// in the default app. Returning null leaves the navigation to the default handling.
        /// </summary>
        private bool? confirmUrlProtocolNavigation(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, string protocol, int? userGesture, int? browserInitiated, bool? redirect)
        {
            bool ret;
            if (protocol == "mailto")
            {
                void openMailTo(string mailAddress)
                {
                    ((CefWebBrowser)WebBrowser).Browser.GetHost()?.AddVisitedUrl(request.Url);
                    Marshalling.SafeBeginInvoke(this, () =>
                    {
                        var account = getAccount();
                        try
                        {
                            formSendMail.CreateNew(mailAddress, account, null).Show();
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    });
                }

                var uri = new Uri(url);
                string? to = HttpUtility.UrlDecode(url.Substring(7).Split('?')[0]);
                var querySplit = url.Contains("?") ? url.Split(['?'], 2) : null;
                var queries = querySplit != null ? HttpUtility.ParseQueryString(querySplit[1]) : null;
                var queryDictionary = DictionaryExtensions.FromCaseInsensitiveStringValueCollection(queries);
                if (queryDictionary is not null)
                {
                    if (!String.IsNullOrWhiteSpace(to))
                    {
                        bool corresponds = false;

                        // A mailto link whose host differs from the account's SMTP server host
                        // triggers a warning before the compose window opens.
                        if (getAccount().SMTPServer is SmtpSettings settings)
                        {
                            Uri? u;

                            Uri.TryCreate("smtp://" + settings.Server, UriKind.Absolute, out u);

                            if (u is { })
                                corresponds = uri.Host == u.Host;
                        }

                        if (!corresponds)
                        {
                            ret = false;
                            Marshalling.SafeBeginInvoke(this, () =>
                            {
                                if (MessageBox.Show(this.GetDialogOwner(), Resources.UI.Controls_base.YouAreTryingToNavigate, Resources.UI.Controls_base.LinkAddressDoesNotCorrespond, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                                {
                                    ret = true;
                                }
                            });
                            if (ret)
                                return true;
                        }
                    }

                    // The query is written back as one parameter string and appended after a '?'.
                    // Without a recipient, the parameters alone become the compose target.
                    var parameter = DictionaryExtensions.ToCaseInsensitiveStringValueCollection(queryDictionary, StringValuesComparer.Singleton)?.ToString() ?? String.Empty;
                    string mailAddress;
                    if (String.IsNullOrWhiteSpace(to))
                    {
                        mailAddress = parameter;
                    }
                    else
                    {
                        mailAddress = to;
                        if (!String.IsNullOrWhiteSpace(parameter))
                            mailAddress += "?" + parameter;
                    }

                    openMailTo(mailAddress);
                }
            }
            else if (protocol == "xmpp")
            {
                navigateToUri(new Uri(url));
            }
            else if (isFileUri(url))
            {
                // The file name is taken from the URI before the dialog, and it is what gets
                // opened on confirmation, not the raw URL.
                var fileName = FileNameFromUri(new Uri(url));

                ret = false;
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (MessageBox.Show(this.GetDialogOwner(), string.Format(Resources.UI.Controls_base.YouAreTryingToOpenLocalFile, fileName), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UIUtils.OpenFileInDefaultApp(fileName);
                    }
                });
                if (!ret)
                    return true;
            }
            else
            {
                ret = false;
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (MessageBox.Show(this.GetDialogOwner(), string.Format(Resources.UI.Controls_base.YouAreTryingToOpenUnknownUrl, url), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UIUtils.OpenFileInDefaultApp(url);
                    }
                });
                if (!ret)
                    return true;
            }
            return null;
        }

        private bool? navigateToString(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, string mailAddress, int? userGesture, int? browserInitiated, bool? redirect)
        {
            // Only clicked links open a compose window; other navigation types go to the default
            // handling.
            if (navigationType == NavigationType.LinkClicked)
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    var account = getAccount();
                    try
                    {
                        formSendMail.CreateNew(mailAddress, account, null).Show();
                    }
                    catch (InvalidOperationException)
                    {
                        return;
                    }
                });
                return true;
            }
            return null;
        }

        private bool? navigateToImip(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, Uri uri, int? userGesture, int? browserInitiated, bool? redirect)
        {
            // The imip, certificate-store, sharing and pgp handlers run on the UI thread, and the
            // navigation itself is left to the default handling.
            Marshalling.SafeBeginInvoke(this, () => HandleImipUserAction(uri));
            return null;
        }

        private bool? navigateToCertificateStore(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, Uri uri, int? userGesture, int? browserInitiated, bool? redirect)
        {
            Marshalling.SafeBeginInvoke(this, () => HandleCertificateStoreUserAction(uri));
            return null;
        }

        private bool? navigateToSharing(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, Uri uri, int? userGesture, int? browserInitiated, bool? redirect)
        {
            Marshalling.SafeBeginInvoke(this, () => HandleSharingUserAction(uri));
            return null;
        }

        private bool? navigateToPgp(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, Uri uri, int? userGesture, int? browserInitiated, bool? redirect)
        {
            Marshalling.SafeBeginInvoke(this, () => HandlePgpUserAction(uri));
            return null;
        }

        /// <summary>
        /// A non-null file name means the link is confirmed and then opened in the default app.
        /// Otherwise the URL is passed as the compose target.
        /// </summary>
        private bool? confirmFileOrUrlNavigation(CefBrowser browser, CefFrame frame, CefRequest request, NavigationType navigationType, bool isRedirect, string url, string? fileName, int? userGesture, int? browserInitiated, bool? redirect)
        {
            bool ret;
            if (fileName != null)
            {
                ret = false;

                Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (MessageBox.Show(this.GetDialogOwner(), string.Format(Resources.UI.Controls_base.YouAreTryingToOpenUnknownUrl, url), Resources.UI.Controls_base.OpeningDangerousLink, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        UIUtils.OpenFileInDefaultApp(url);
                    }
                });
                if (!ret)
                    return true;
            }
            else
            {
                ret = false;
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    var account = getAccount();
                    try
                    {
                        formSendMail.CreateNew(url, account, null).Show();
                    }
                    catch (InvalidOperationException)
                    {
                    }
                });
                if (!ret)
                    return true;
            }
            return null;
        }
#endif
        #endregion
        #endregion Substructure
    }
}
