/*
 * Handles the message-detail browser's events: toolbar hover messages from the renderer, aborted
 * frame loads that may trigger an antiphishing prompt, navigations that are routed by URL scheme
 * to application actions, and per-resource checks that block remote content and record tracking
 * pixels. It also runs a timed mark-as-read queue. The antiphishingShowWarning and
 * antiphishingShowWarningUrl pair is shared by the load-error and navigation handlers, and either
 * handler clears it once it has acted. markMailAsRead fills mailsToMarkAsRead, startMarkTimer arms
 * timerMarkRead for the oldest entry or flushes at once when it is overdue, and proceedMarkAsRead
 * marks the due entries and calls startMarkTimer again for the rest.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Contact;
using InternetProtocol;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;
using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.HtmlOperations;
using RenriVel.Licensing.Restrictions;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Settings;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Categories;
using RenriVel.UI.Mail.ImageHandlers;
using Microsoft.Extensions.DependencyInjection;
using System.Drawing;
using System.Drawing.Text;
using System.Net.Http;
using Xilium.CefGlue;
using MessageBox = RenriVel.Common.UI.MessageBox;
using Mail_base = RenriVel.Mail.Resources.Mail_base;

namespace RenriVel.UI.Controls.ControlMessageDetail;

public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable, IMailDetailView
{

	/// <summary>
	/// Argument 0 is not read. Indices 1 to 6 carry the action name, the item's x, y, width and
	/// height, and the message id. The tooltip is shown through SafeBeginInvoke rather than inline.
	/// </summary>
	private void OnToolbarItemMouseEnter(CefProcessMessage message, CefListValue messageArguments)
	{
		string actionName = messageArguments.GetString(1).EnsureNotNull();

		double xDouble = messageArguments.GetNumber(2).EnsureNotNull();
		double yDouble = messageArguments.GetNumber(3).EnsureNotNull();
		double widthDouble = messageArguments.GetNumber(4).EnsureNotNull();
		double heightDouble = messageArguments.GetNumber(5).EnsureNotNull();
		string messageId = messageArguments.GetString(6);

		// Each double is truncated by the int cast before ScaleUtils.Scale is applied, so an x of
		// 12.9 is scaled as 12.
		Rectangle itemRect = new(ScaleUtils.Scale(this, (int)xDouble), ScaleUtils.Scale(this, (int)yDouble), ScaleUtils.Scale(this, (int)widthDouble), ScaleUtils.Scale(this, (int)heightDouble));
	
		this.SafeBeginInvoke(() => showToolbarToolTip(messageId, actionName, itemRect));
	}

	private void OnToolbarItemMouseLeave(CefProcessMessage message, CefListValue messageArguments)
	{
		this.SafeBeginInvoke(() =>
		{
			this.toolbarToolTipHelper?.Hide();
		});
	}

	private void webBrowser_LoadError(object sender, Xilium.CefGlue.WindowsForms.LoadErrorEventArgs e)
	{
		// Only aborted loads in a sub-frame of an editable view are considered. Main-frame errors
		// and other error codes are ignored.
		if (e.ErrorCode != CefErrorCode.Aborted || e.Frame == null || e.Frame.IsMain || this.ReadOnly)
		{
			return;
		}

		if (!this.antiphishingShowWarning || !BaseTextHelpers.IsAntiphishingWarningTarget(this.antiphishingShowWarningUrl, e.FailedUrl) || !Uri.TryCreate(e.FailedUrl, UriKind.Absolute, out Uri uri) || string.IsNullOrEmpty(uri.UserInfo))
        {
            return;
        }

        // The warning is disarmed before the dialog is queued, so one armed link produces at most
        // one prompt.
        this.antiphishingShowWarning = false;
        this.antiphishingShowWarningUrl = string.Empty;

        this.SafeBeginInvoke(() =>
        {
            if (MessageBox.Show(this.GetDialogOwner(), Resources.UI.Controls_base.YouAreTryingToNavigate, Resources.UI.Controls_base.LinkAddressDoesNotCorrespond, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                UIUtils.OpenUrl(uri.AbsoluteUri);
            }
        });
    }

    private void webBrowser_BeforeBrowse(object sender, BrowseEventArgs e)
	{
		// The mailto flag is read and reset first, so it applies to this navigation only, even
		// when the navigation was already cancelled.
		bool isMailtoHandled = this.cancelMailtoNavigation;
		this.cancelMailtoNavigation = false;

		if (e.Cancel)
		{
			return;
		}

		string url = InternetProtocol.MsgProtocol.TranslateRequestUrl(e.Request.EnsureNotNull());

		if (url.StartsWith("www", StringComparison.CurrentCultureIgnoreCase))
		{
			url = "http://" + url;
		}

		// An unparsable URL is always cancelled. A mailto string opens the mail context menu with
		// the text after the 7-character "mailto:" prefix, unless the flag is set; anything else
		// reloads the message with its saved formatting.
		if (!Uri.TryCreate(url, UriKind.Absolute, out Uri? uri))
		{
			if (url.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase))
			{
				if (!isMailtoHandled)
				{
					this.ShowContextMenuMail(url[7..]);
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}
			else
			{
				this.SafeBeginInvoke(() =>
				{
					this.ReloadMessageWithSavedFormatting();
				});
			}

			e.Cancel = true;
			return;
		}

		// The application's own msg scheme loads inside the browser without interception.
		if (uri.Scheme == "msg")
        {
            return;
        }

        if (uri.Scheme == "about")
        {
            // An about: page may load only in a frame whose parent has no URL or no parent at all;
            // otherwise it is cancelled.
            e.Cancel = !(string.IsNullOrEmpty(e.Frame.EnsureNotNull().Parent?.Url));
            return;
        }

        // From here on, every navigation is cancelled inside the browser and handled by the
        // application. A read-only view stops without any action.
        e.Cancel = true;

        if (this.ReadOnly)
        {
            return;
        }

        if (uri.Scheme == "http" || uri.Scheme == "https" || uri.Scheme == "ftp")
        {
            this.WebBrowser.Browser.GetHost()?.AddVisitedUrl(e.Request.Url);

            if (e.Request.TransitionType == CefTransitionType.Link)
            {
                if (this.antiphishingShowWarning)
                {
                    if (BaseTextHelpers.IsAntiphishingWarningTarget(this.antiphishingShowWarningUrl, url))
                    {
                        bool ret = false;

                        // SafeInvoke is used so that ret is set by the dialog before it is tested
                        // just below.
                        this.SafeInvoke(() =>
                        {
                            DialogResult confirmResult = MessageBox.Show(this.GetDialogOwner(), Resources.UI.Controls_base.DangerousAttachmentAction, Resources.UI.Controls_base.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                            if (confirmResult != DialogResult.Yes)
                            {
                                ret = true;
                            }
                        });

                        if (ret)
                        {
                            return;
                        }
                    }

                    // Any link click that gets past the check disarms the warning, whether or not
                    // it matched the saved target.
                    this.antiphishingShowWarning = false;
                    this.antiphishingShowWarningUrl = string.Empty;
                }
            }

            string navigateToUri = uri.AbsoluteUri;
            // Only for this license source is the URL passed through
            // BrandingUtils.AppendUserQueryParamsToUrl before it is opened.
            if (Program.LicensingManager.Source is Licensing.zaltaVikLicenseSource)
            {
                navigateToUri = BrandingUtils.AppendUserQueryParamsToUrl(navigateToUri);
            }
            UIUtils.OpenUrl(navigateToUri);
        }
        else if (uri.Scheme == "itip")
        {
            this.SafeBeginInvoke(() =>
           {
               // Errors from the event dialog are swallowed, and nothing happens when no message
               // is current.
               try
               {
                   IMail? itipMail = this.currentMessageInfo?.Mail;

                   if (itipMail != null)
                   {
                       this.ShowEventDialog(itipMail, uri);
                   }
               }
               catch
               {
               }
           });
        }
        else if (uri.Scheme == "certificatestore")
        {
            this.SafeBeginInvoke(() =>
            {
                using (var form = new RenriVel.UI.Forms.FormManageCertificates()) form.ShowDialog(this.GetDialogOwner());
            });
        }
        else if (uri.Scheme == "sharing")
        {
            this.SafeBeginInvoke(() =>
            {
                string fileName = uri.LocalPath;
                // The vCard at the URI's local path is imported asynchronously. The confirmation
                // box runs inside the continuation, and only the contacts dialog is posted back
                // through SafeBeginInvoke. A null or empty result shows the empty-import notice,
                // and a faulted task goes to the error reporter with a form.
                VCardUI.ImportVCard(fileName).ContinueWith(t =>
                    {
                        if (t.Exception == null)
                        {
                            var contactList = t.GetAwaiter().GetResult();

                            if (contactList?.Count > 0)
                            {
                                if (MessageBox.Show(this, string.Format(Mail_base.ImportContactsDescription, contactList.Count), Mail_base.ImportContacts, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                                {
                                    this.SafeBeginInvoke(() =>
                                    {
                                        DialogUtils.ShowContactsDialog(contactList, GetDialogOwner());
                                    });
                                }
                            }
                            else
                            {
                                MessageBox.Show(this, Mail_base.ImportContactsEmpty, Mail_base.ImportContactsClient, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        else
                        {
                            Program.ErrorReporterFactory.Create().ReportException(t.Exception, RenriVel.ErrorReporter.ReporterMode.ShowForm);
                        }
                    });
            });
        }
        else if (uri.Scheme == "pgp")
        {
            this.SafeBeginInvoke(() =>
            {
                if (this.currentMessageInfo?.Mail is MailItem mail)
                {
                    PgpMimeDecoder.ManagePGPPublicKeys(this, mail, Program.SecurityManager);
                }
            });
        }
        else if (uri.Scheme.Equals("mailto", StringComparison.InvariantCultureIgnoreCase))
        {
            if (!isMailtoHandled)
            {
                // This is the parsed mailto form of the case above, using the original string
                // after its 7-character prefix.
                this.ShowContextMenuMail(uri.OriginalString[7..]);
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }
        else if (uri.Scheme == "info" || uri.Scheme == "action")
        {
            // The path is split at its first slash: "open/abc" gives verb "open" and id "abc". A
            // path with no slash gives an empty id, and a leading slash gives an empty verb and
            // id.
            int slashPos = uri.AbsolutePath.IndexOf('/');

            string verb = slashPos >= 0 ? uri.AbsolutePath[..slashPos] : uri.AbsolutePath;
            string messageId = slashPos > 0 ? uri.AbsolutePath[(slashPos + 1)..] : string.Empty;

            // The action reaches a behavior handler only when the id belongs to a displayed
            // message; otherwise the navigation simply stays cancelled.
            if (messageId != null && this.displayedMessages.TryGetValue(messageId, out CommonMessageDisplayInfo? info))
            {
                IMessageBehaviorHandler behaviorHandler = this.getBehaviorHandler(info);

                if (behaviorHandler != null)
                {
                    behaviorHandler.HandleAction(info, verb, messageId);
                    return;
                }
            }

        }
        else if (uri.Scheme == "msstore" && uri.Host == "buysubscription")
        {
            // The purchase is attempted only on Windows 10 build 14393 or later, and only under a
            // Microsoft Store license source.
            if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0))
            {
                if (Program.LicensingManager.Source is Licensing.MicrosoftStore.MicrosoftStoreLicenseSource storeLicenseSource)
                {
                    storeLicenseSource.PurchaseSubscription();
                }
            }
        }
        else if (uri.Scheme == "zaltavik" && uri.Host == "getsupport")
        {
            UIUtils.OpenUrl(BrandingUtils.SupportUrl);
        }
        else if (!this.HandleCustomScheme(uri, e))
        {
            this.WebBrowser.Browser.GetHost()?.AddVisitedUrl(e.Request.EnsureNotNull().Url);

            if (uri.Scheme == "file")
            {
                string fileName = uri.LocalPath;

                this.SafeBeginInvoke(() =>
                {
                    UIUtils.OpenFile(fileName);
                }
                );
            }
            else
            {
                this.SafeBeginInvoke(() =>
                {
                    UIUtils.OpenUrl(url);
                });
            }
        }
    }

    private void webBrowser_BeforeResourceLoad(object sender, Common.UI.Controls.CefWebBrowserEx.ResourceLoadEventArgs e)
	{
		string frameUrl = e.Frame.Url;

		// When the frame reports no usable URL, the code uses the dummy_read URL remembered for
		// this frame id, or failing that the last one saved.
		if (string.IsNullOrEmpty(frameUrl) || frameUrl == "about:blank")
		{
			// msg://dummy_read/ navigation has already started so we get about:blank
			// and need to use the URL we have saved
			if (e.Request.Url.ToLower().StartsWith("msg://dummy_read/"))
			{
				this.loadingFrameUrlMap[e.Frame.Identifier] = e.Request.Url;
				this.loadingFrameUrl = e.Request.Url;
			}
			else if (this.loadingFrameUrlMap.TryGetValue(e.Frame.Identifier, out string? newUrl))
			{
				frameUrl = newUrl;
			}
			else
			{
				// the URL is no longer in the map, fall back to the last saved one
				if (this.loadingFrameUrl != null)
				{
					frameUrl = this.loadingFrameUrl;
				}
			}
		}

		// A request that cannot be resolved against the frame URL is cancelled.
		string? url = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(frameUrl, e.Request.Url);

		if (url == null)
		{
			e.Action = CefReturnValue.Cancel;
			return;
		}

		MailDisplayInfo? info = null;

		// The frame URL carries the message id, which selects the MailDisplayInfo whose display
		// flags decide the rest. If it is not found, info stays null.
		if (!string.IsNullOrEmpty(frameUrl))
		{
			string messageId = CommonMailDetailUtils.GetMessageIdFromUrl(frameUrl);
			this.tryGetMail(messageId, out info);
		}

		// Image-handler requests and blank pages always load.
		if (url.StartsWith("img://") || url == "about:blank")
		{
			e.Action = CefReturnValue.Continue;
			return;
		}
		else if (url.StartsWith("msg://dummy_read/", StringComparison.OrdinalIgnoreCase))
		{
			// For the dummy read page, the request is rewritten to the absolute URL. If its last
			// segment names an embedded cid: or attachment: resource, that resource is removed
			// from LinkedResources. The action is left unchanged.
			if (info != null && Uri.TryCreate(url, UriKind.Absolute, out Uri? uri))
			{
				e.Request.Url = url;

				string cid = uri.Segments.Last();

				if (cid.StartsWith("cid:", StringComparison.OrdinalIgnoreCase) || cid.StartsWith("attachment:", StringComparison.OrdinalIgnoreCase))
				{
					if (info.LinkedResources.TryGetValue(cid, out Attachment? attachment) && RenriVel.UI.Mail.ImageHandlers.BaseUtils.IsEmbeddedContent(attachment))
					{
						info.LinkedResources.Remove(cid);
					}
				}
			}

			return;
		}

		// Reaching this point means the message HTML is requesting other resources, so the content
		// counts as loaded and the curtain is hidden.
		this.htmlLoaded = true;

		this.SafeBeginInvoke(() =>
		{
			this.panelCurtain.Visible = false;
		});

		// Requests are blocked by default, and the branches below opt them back in.
		e.Action = CefReturnValue.Cancel;

		string? trackingProvider = null;

		// logSuccessfulDownload decides whether the URL is added to AttemptedURLs.
		// recordSuccessfulBlock decides whether a matched tracking provider is added to
		// AttemptedTrackingProviders.
		bool logSuccessfulDownload = true;
		bool recordSuccessfulBlock = true;

		if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
		{
			logSuccessfulDownload = false;
		}
		else if (url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
		{
			e.Action = CefReturnValue.Continue;
		}
		else if (url.StartsWith("data:", StringComparison.OrdinalIgnoreCase))
		{
			e.Action = CefReturnValue.Continue;
		}
		else if (info != null && (info.DisplayUnsafeContent || info.DisplayTrackingPixel || info.ReloadAndAllowImages))
		{
			if (info.ReloadAndAllowImages)
			{
				return;
			}

			trackingProvider = TrackingPixelProviders.MatchURL(url);

			if (trackingProvider != null && info.DisplayTrackingPixel)
			{
				e.Action = CefReturnValue.Continue;
				recordSuccessfulBlock = false;
				info.HasTrackingPixel = true;

				if ((info.Mail as MailItem) is var mailItem && mailItem != null)
				{
					mailItem.HasTrackingPixel = true;
				}
			}
			else if (trackingProvider != null)
			{
				logSuccessfulDownload = false;
			}
			else if (info.DisplayUnsafeContent)
			{
				e.Action = CefReturnValue.Continue;
				logSuccessfulDownload = false;
			}
		}
		else
		{
			// With no permissive flags, only http and https images from a host in
			// TrustedImageDomains are allowed.
			if (url.StartsWith("http:") || url.StartsWith("https:"))
			{
				if (Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) && BrandingUtils.TrustedImageDomains.Contains(uri.Host))
				{
					e.Action = CefReturnValue.Continue;
				}
			}
		}

		// The rest of the method handles blocked requests only.
		if (e.Action != CefReturnValue.Cancel)
		{
			return;
		}

		// The tracker match is retried for blocked requests that skipped it above, but only when
		// pixels are not allowed for this message.
		if (info != null && !info.DisplayTrackingPixel && trackingProvider == null)
		{
			trackingProvider = TrackingPixelProviders.MatchURL(url);
		}

		if (trackingProvider != null && info != null)
		{
			info.HasTrackingPixel = true;
			logSuccessfulDownload = false;

			// When external images are blocked but the exception for HTML images is enabled, and
			// mail tracking is not restricted, the attempted URLs are cleared and
			// ReloadAndAllowImages is set. Later requests for this message then take the early
			// return at the ReloadAndAllowImages check.
			if (!info.DisplayUnsafeContent
				&& Program.Settings.PrivacyExternalContentOption == PrivacyExternalContentOption.BlockExternalImages
				&& Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.LoadAllHtmlImages)
				&& !Program.LicensingManager.IsFeatureRestricted(null, FeatureRestriction.RestrictedFeature.MailTracking, false)
			)
			{
				info.AttemptedURLs.Clear();
				info.ReloadAndAllowImages = true;
			}

			// The flag is stored on the mail item, or on the original mail item when the displayed
			// mail is a cryptographic decoder.
			if (info.Mail as Storage.Application.Mail.MailItem is var mailItem && mailItem != null)
			{
				mailItem.HasTrackingPixel = true;
			}
			else if (info.Mail is ICryptographicDecoder cdecoder && cdecoder.OriginalMail is Storage.Application.Mail.MailItem originalMailItem)
			{
				originalMailItem.HasTrackingPixel = true;
			}

			// Under the tracking restriction, the URL is logged instead. Otherwise each provider
			// is recorded once, unless tracking is always allowed.
			if (Program.LicensingManager.IsFeatureRestricted(null, FeatureRestriction.RestrictedFeature.MailTracking, false))
			{
				logSuccessfulDownload = true;
			}
			else if (recordSuccessfulBlock && !info.AttemptedTrackingProviders.Contains(trackingProvider) && Program.Settings.PrivacyTrackingOption != PrivacyTrackingOptions.AlwaysAllow)
			{
				info.AttemptedTrackingProviders.Add(trackingProvider);
			}
		}

		if (logSuccessfulDownload
			&& !string.IsNullOrEmpty(frameUrl)
			&& info != null
			&& !info.AttemptedURLs.Contains(url)
		)
		{
			// AttemptedURLs gains each blocked URL once, and only when a frame URL and a message
			// are known.
			info.AttemptedURLs.Add(url);
		}
	}

    private void proceedMarkAsRead()
    {
		// Example: with an interval of 3000 ms, an entry queued 3500 ms ago is due now, while one
		// queued 1000 ms ago stays queued and the timer is re-armed for about 2000 ms.
		List<CommonMessageDisplayInfo> markedMessages = [];
        List<MailItem> mailsToMark = [];

		DateTime now = DateTime.Now;

        foreach ((CommonMessageDisplayInfo currentInfo, DateTime markTime) in this.mailsToMarkAsRead)
        {
			if ((now - markTime).TotalMilliseconds >= this.markAsReadInterval)
            {
                // Due entries are dequeued even when AutoMarkAsRead is off or the item is
                // disposed, so they are never retried.
                markedMessages.Add(currentInfo);

				try
				{
	                if (this.AutoMarkAsRead)
	                {
	                    if (currentInfo is MailDisplayInfo info && info.MailItem is MailItem mi)
	                    {
	                        // Mail items are collected so they can be marked per folder in one
	                        // batch. Other infos mark themselves individually.
	                        mailsToMark.Add(mi);
	                    }
	                    else
	                    {
	                        currentInfo.MarkAsRead();
	                    }
	                }
				}
				catch (ObjectDisposedException) { }
            }
        }

        if (mailsToMark.Count > 0)
        {
            mailsToMark.ForEachFolder((f, i) =>
            {
				try
				{
	                f.MailItems.MarkAsRead(i);
				}
				catch (ObjectDisposedException) { }
            });
        }

        // Removal happens after the loop instead of while the queue is being enumerated.
        foreach (CommonMessageDisplayInfo mark in markedMessages)
        {
            this.mailsToMarkAsRead.Remove(mark);
        }

        // The timer is re-armed for whatever is still queued. When the queue is empty, it is only
        // stopped.
        this.startMarkTimer();
    }

    /// <summary>
    /// Marks a mail info as read if it is unread and if it is set to be marked as read and the detail view is visible.
    /// </summary>
    private void markMailAsRead(CommonMessageDisplayInfo mailInfo)
    {
        bool removeFromRecent = false;

        try
		{
			// Only unread messages in a visible view are handled. When markAsReadOnlyCurrent is
			// set, the message must also be the current one.
			if (mailInfo.IsUnread && this.Visible && (!this.markAsReadOnlyCurrent || Equals(mailInfo, currentMessageInfo)))
			{
				// removeFromRecent is taken before the read-only checks, so a message in a
				// read-only folder still loses its recent flag in the finally block.
				removeFromRecent = mailInfo.IsRecent;

				if (mailInfo.Mail is MailItem mi && mi.Folder.IsReadOnly)
				{
					return;
				}

				if (mailInfo.Mail is SMimeDecoder decoder && (decoder.OriginalMail as MailItem)?.Folder?.IsReadOnly == true)
				{
					return;
				}

				// A separate window with its own setting marks immediately and ignores the
				// interval and the auto-mark switches.
				if (IsSeparateWindow && Program.Settings.MarkMessagesReadSeparateWindow)
				{
					mailInfo.MarkAsRead();
					removeFromRecent = false;
				}
				else
				{
					if (this.autoMarkAsRead && this.AllowAutoMarkAsRead && Program.Settings.MarkMessagesRead)
					{
						// An interval of 0 marks immediately. Otherwise the message is queued with
						// the current time, and requeuing the same info restarts its wait.
						if (Program.Settings.MarkInterval == 0)
						{
							mailInfo.MarkAsRead();
							removeFromRecent = false;
						}
						else
						{
							this.mailsToMarkAsRead[mailInfo] = DateTime.Now;
							this.startMarkTimer();
						}
					}
				}
            }
        }
		catch (ObjectDisposedException)
		{
		}
        finally
        {
            // The recent flag is cleared only when the message was not marked immediately.
            // Failures here are swallowed.
            if (removeFromRecent)
            {
                try
                {
                    mailInfo.RemoveRecentFlag();
                }
                catch
                {
                }
            }
        }
    }

    private void startMarkTimer()
    {
        DateTime oldestMessageTime = DateTime.MaxValue;

        foreach ((CommonMessageDisplayInfo _, DateTime markTime) in this.mailsToMarkAsRead)
        {
            if (markTime < oldestMessageTime)
            {
                oldestMessageTime = markTime;
            }
        }

        this.timerMarkRead.Stop();

		var folder = (this.currentMessageInfo?.Mail as MailItem)?.Folder;

        // Nothing is scheduled when the queue is empty or when the current message's folder is
        // read-only; the folders of queued messages are not checked.
        if (oldestMessageTime != DateTime.MaxValue && folder?.IsReadOnly != true)
        {
            // Example: with an interval of 5000 ms and the oldest entry queued 1200 ms ago, the
            // timer runs for 3800 ms. A zero or negative result flushes at once.
            int remainingTime = this.markAsReadInterval - (int)(DateTime.Now - oldestMessageTime).TotalMilliseconds;

            if (remainingTime > 0)
            {
                this.timerMarkRead.Interval = remainingTime;
                this.timerMarkRead.Start();
            }
            else
            {
                this.proceedMarkAsRead();
            }
        }
    }

    public void SendReadReceipt(MailItem message, string messageId)
    {
        try
        {
            // The receipt goes out through the default local account, and the setting decides
            // whether it is sent immediately. After that, the receipt bar for the encoded message
            // id is hidden in the page.
            global::RenriVel.UI.Mail.BaseCommonOperations.SendReadReceipt(message, Program.AccountManager.DefaultLocalAccount, global::RenriVel.Mail.Resources.Mail_base.ThisIsAReceiptForTheMailFullText, Program.Settings.SendImmediately);
            this.ExecuteJavaScriptWithTest(string.Format("hideAdditionalInfo('{0}', 'info_receipt');", JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)));
        }
        catch (ArgumentException exc)
        {
            // Only ArgumentException is turned into a warning box. Other exceptions propagate to
            // the caller.
            MessageBox.Show(this, exc.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    internal async void UnsubscribePost(Uri uri, string messageId)
    {
        using HttpClient httpClient = Program.ServiceProvider.GetRequiredService<IHttpClientFactory>().CreateClient();

        // The one-click request uses a client from the factory and no cancellation token.
        bool success = await ListUnsubscribeHelper.OneClickUnsubscribeAsync(httpClient, uri, default);

        // The control may have been closed while the request was pending, so disposal is checked
        // before any UI is touched.
        if (this.IsDisposed)
        {
            return;
        }

        if (success)
        {
            this.ExecuteJavaScriptWithTest($"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}', 'info_unsubscribe');");
        }
        else
        {
            MessageBox.Show(this.DialogOwner, Resources.UI.Controls_base.UnableToUnsubscribeDetail, Resources.UI.Controls_base.UnableToUnsubscribe, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
    }

}
