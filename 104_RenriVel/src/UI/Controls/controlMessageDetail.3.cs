/*
 * Handles the embedded browser's load cycle and JavaScript callbacks for the message detail view.
 * When the main frame loads, it builds a container skeleton and injects each mail's markup, expand
 * calls and scripts in batches. When a message frame loads, it applies frame scripts, marks the
 * mail read, toggles info banners, adds attachments, images and header data, and starts background
 * language detection. Load start records every frame URL in loadingMails and restarts
 * loadingTimer, and on the main frame it rebuilds jsHandlers and registers them with the renderer.
 * webBrowser_JsFunctionCallback then dispatches renderer calls by function name to the On*
 * handlers, which drive the link preview, the contact and attachment balloons, and attachment
 * actions.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Runtime.CompilerServices;

using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Mail;
using RenriVel.VObject;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Attachments;
using static RenriVel.UI.UIUtils;
using RenriVel.Emoticons.Emoticons;
using RenriVel.Storage.Views;
using RenriVel.Common.UI;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.Categories;


using RenriVel.UI.Forms.BalloonForms;
using System.Reflection.Emit;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;
using Xilium.CefGlue.WindowsForms;
using Xilium.CefGlue;
using System.Net;
using System.Web;
using MailFlags = RenriVel.Storage.MailFlags;

#endregion

namespace RenriVel.UI.Controls
{
	public partial class controlMessageDetail : UserControl, IUIDispatcher, Categories.ICategoryGroupEditable
	{
		#region Loading

	    /// <summary>
	    /// The main frame and the per-message frames both end here: the main-frame branch fills the
	    /// page and returns, and the other branch post-processes one message frame. Only the
	    /// message-frame path reaches the search highlighting at the end.
	    /// </summary>
	    private void webBrowser_LoadEnd(object sender, LoadEndEventArgs e)
		{
            // An aborted load returns before the curtain, the waiting state or htmlLoaded are
            // touched.
            if (e.HttpStatusCode == (int)CefErrorCode.Aborted)
                return;
            // From here on any finished load counts as loaded, so loadingTimer_Tick will no longer
            // raise the curtain.
            htmlLoaded = true;
            panelCurtain.Visible = false;
            antiphishingLinkView.Hide();

            // The blank page only clears the contact list, and only when no mails are being shown.
            if (e.Frame.Url == "about:blank")
            {
                if (currentMails == null || currentMails.Count == 0)
                    currentContacts.Clear();

                return;
            }


            // With no mail list there is nothing to inject, so the waiting indicator and its timer
            // are stopped.
            if (currentMails == null)
            {
                controlWaiting.Enabled = false;
                loadingTimer.Enabled = false;
                return;
            }

			if (e.HttpStatusCode != 200)
				return;

			
            if (e.Frame.IsMain)
            {
				// Pending-frame tracking restarts here, dropping the main frame's own URL added by
				// webBrowser_LoadStarted; frames that start afterwards are added again there.
				loadingMails.Clear();
				webBrowser.InsertNewStyle(mainCss);
				// The empty span is filled in by page script with the number of older emails.
				string previousText = string.Format(Resources.UI.Controls_base.ShowOlderEmails, "<span id='previous_count'></span>");

				//init emails body container
				string htmlDoc = string.Format(@"
					<div id='previous'>
						<div id='previous_content' style='visibility: hidden'>
							<div id='previous_topPart'></div>
							<div class='previous_hr'><hr /></div>
							<div id='previous_text' style='display: none'>{0}</div>
							<div class='previous_hr'><hr /></div>
						</div>
					</div>
					<div id='previous_spaceHolder'></div>
					</div>
					<div id='scroll_container'>
						<div id='scrollbar_area'></div>
						<div id='main'>
							<div id='scrollHelper'></div>
						</div>
					</div>", previousText);

				// The skeleton must exist before the batches below run, since their scripts target
				// these containers.
				webBrowser.SetInnerHtml(htmlDoc); //init array-like header and footer containers

				var innerHtml = new System.Text.StringBuilder();


				// Contacts are cleared before addMessage runs for each mail of the new list.
				currentContacts.Clear();

				// The parent form is looked up once; its Layout event is hooked and its current
				// minimized state is recorded so the injected script can be told about it.
				if (parentForm == null)
				{
                    parentForm = this.FindForm();
                    if (parentForm != null)
                    {
						parentForm.Layout += ParentForm_Layout;
						parentFormWasMinimized = ((parentForm.WindowState == FormWindowState.Minimized));
                    }
				}

			    // Mails are injected in batches of this size instead of one huge script.
			    int maxInnerHtmlCountAtTime = 500;
			    for (int i = 0; i < currentMails.Count; i++)
			    {
			        MailInfo currentMailInfo = currentMails[i];
			        string messageId;
			        string mailAppend;
                    // messageId are used for DOM elements naming and JS function calls
                    addMessage(currentMailInfo, out messageId, out mailAppend);
			        innerHtml.AppendLine(mailAppend);

			        bool isCurrent = currentMailInfo.Mail.Equals(currentMail);
			        // A mail counts as unread when its item exists and lacks the HasBeenRead flag.
			        bool autoExpand = currentMailInfo.MailItem != null && (currentMailInfo.MailItem.Flags & MailFlags.HasBeenRead) == 0;

			        // && binds tighter than ||, so a single mail is always expanded, and otherwise
			        // a mail is expanded only if expandAutomatically is set and it is current or
			        // unread. With three mails and expandAutomatically off, none is expanded, not
			        // even the current one. The second JS argument becomes the literal true or
			        // false.
			        if (currentMails.Count == 1 || (isCurrent || autoExpand) && expandAutomatically)
			        {
			            innerHtml.AppendFormat("expandByMessageId('{0}', {1}); ", messageId, isCurrent.ToString().ToLower());
			        }

			        // insert content in parts! to extremely optimize insertion. In this case not delayed till request completion
			        // never insert ALL content in one block (it is very slow)
			        int cnt = i + 1;
			        // cnt % 500 == 0 and cnt / 500 == 1 both hold only at cnt == 500, so the only
			        // big part is the first full batch. Later multiples such as 1000 or 1500 take
			        // the simple branch below.
			        bool bigParts = maxInnerHtmlCountAtTime != 0 && (cnt % maxInnerHtmlCountAtTime == 0 && (cnt) / maxInnerHtmlCountAtTime == 1);
			        if (bigParts || cnt == currentMails.Count)
			        {
			            var allGoodParts = new System.Text.StringBuilder();
			            // main.js is prepended only to the first script sent. That is the 500-mail
			            // big part, or the final batch when there are fewer than 500 mails. With
			            // 1200 mails, mails 1–500 go with main.js, 501–1000 go as a simple part,
			            // and 1001–1200 go without main.js. With exactly 500 mails, cnt 500 is
			            // both big and last, so main.js is sent once.
			            if (bigParts || (cnt == currentMails.Count && (cnt / maxInnerHtmlCountAtTime == 0)))
			                allGoodParts.Append(ReadManifestResourceTextFile("RenriVel.UI.Controls.controlMessageDetail_main.js"));
			            allGoodParts.Append(innerHtml);
			            if (parentFormWasMinimized)
			                allGoodParts.AppendLine("windowIsMinimized = true;");

                        // Zoom is sent only with the final batch, as a fraction formatted with the
                        // invariant culture so the decimal separator is a dot: Zoom 125 gives
                        // setZoom(1.25).
                        if (cnt == currentMails.Count && webBrowser.Zoom != 100) //should instantly call zoom
                            allGoodParts.AppendFormat("setZoom({0});", ((float) webBrowser.Zoom/100).ToString(CultureInfo.InvariantCulture));

                        // Each queued action returns script text; the queue is emptied so these
                        // scripts run for one load only.
                        if (cnt == currentMails.Count && afterLoadScriptActions.Count > 0)
                        {
                            foreach (var afterLoadScriptAction in afterLoadScriptActions)
                            {
                                allGoodParts.Append(afterLoadScriptAction.Invoke());
                            }
                            afterLoadScriptActions.Clear();
                        }

			            // Every big or final batch ends with resize(). The script name gets the
			            // suffix cnt / 500: 0 for a final batch under 500 mails, 1 for the
			            // 500-mail part, 2 for a final batch of 1001–1499 mails.
			            allGoodParts.Append("resize()");
                        // send all good parts to bodies container
                        webBrowser.ExecuteJavaScript(allGoodParts.ToString(), "message_detail_main" + (cnt/maxInnerHtmlCountAtTime), e.Frame);

			            // A fresh builder makes the next batch carry only mails not yet sent.
			            innerHtml = new System.Text.StringBuilder();
			        }
			        else if (cnt % maxInnerHtmlCountAtTime == 0)
			        {
			            // simple part. Not big part in rare statistical case. usually not match
			            if (parentForm == null ||
			                parentForm.WindowState != FormWindowState.Minimized)
			                innerHtml.Append("resize()");
			            // send next part to bodies container
			            webBrowser.ExecuteJavaScript(innerHtml.ToString(), e.Frame);
			            // Simple parts carry no main.js, minimize flag or zoom. resize() is added
			            // only when the parent form is unknown or not minimized.
			            innerHtml = new System.Text.StringBuilder();
			        }
			    }

			    // Returning here skips the search highlighting at the end of the method for the
			    // main frame.
			    return;
            }
            else if (e.HttpStatusCode == 200)
            {
                
                // When the last pending frame finishes, the timer and the waiting indicator stop.
                loadingMails.Remove(e.Frame.Url);
                if (loadingMails.Count == 0)
                {
                    loadingTimer.Enabled = false;
                    controlWaiting.Enabled = false;
                }
		        

                // Frame scripts and styles are applied before the other scripts this method runs
                // on the frame.
                applyFrameJS(e.Frame);

                // Outside conversation mode, quoted blocks in the frame are shown expanded.
                if (!UseConversations)
                {
                    //expand automatically
                    webBrowser.ExecuteJavaScript("showAllBlockquotes();", e.Frame);
                }

                // The message id comes from the frame URL, and only ids present in messages get
                // the steps below.
                string messageId = getMessageIdFromUrl(e.Frame.Url);

                MailInfo mailInfo;
                if (messages.TryGetValue(messageId, out mailInfo))
                {
                    // The frame has finished loading, so the mail is flagged loaded and marked
                    // read.
                    mailInfo.IsLoaded = true;

                    markMailAsRead(mailInfo.MailItem);

                    // Recorded AttemptedURLs turn the unsafe-content banner on, and an empty list
                    // turns it off.
                    if (mailInfo.AttemptedURLs.Count > 0)
                    {
                        webBrowser.ExecuteJavaScript(string.Format("showAdditionalInfo('{0}', 'info_unsafe_content');", messageId));
                    }
                    else
                    {
                        webBrowser.ExecuteJavaScript(string.Format("hideAdditionalInfo('{0}', 'info_unsafe_content');", messageId));
                    }

                    if (mailInfo.LoadUnreferencedAttachments && mailInfo.LinkedResources != null)
                    {
                        // The flag is cleared first, so a later load of the same frame does not
                        // add these attachments again.
                        mailInfo.LoadUnreferencedAttachments = false;
                        webBrowser.ExecuteJavaScript(string.Format("showAdditionalInfo('{0}', 'attachments'); ", messageId));
                        addAttachments(messageId, mailInfo.LinkedResources.Values);
                    }

                    //insert images
                    if (mailInfo.Mail != null && mailInfo.View != null)
                    {
                        AddImagesToHtmlDocument(mailInfo.View, e.Frame); 
                    }

                    //insert properties
                    if (mailInfo.MailItem != null)
                    {
                        var item = mailInfo.MailItem;

                        AddImipDetailsToHtmlDocument(item, e.Frame);

                        // For a mail that was not downloaded, the ForSync flag chooses between the
                        // "download next time" banner and the "download message" banner.
                        if (mailInfo.NotDownloaded)
                        {
                            //message was not downloaded
                            if ((item.Flags & MailFlags.ForSync) != 0)
                            {
                                webBrowser.ExecuteJavaScript(string.Format("showAdditionalInfo('{0}', 'info_download_next_time');", messageId));
                            }
                            else
                            {
                                webBrowser.ExecuteJavaScript(string.Format("showAdditionalInfo('{0}', 'info_download_message');", messageId));
                            }
                        }
                        else
                        {
                            // Headers are read for every folder except Draft, Outbox and Sent.
                            var folderType = item.Folder.SpecialType;

                            if (folderType != RenriVel.Storage.Application.SpecialFolderType.Draft &&
                                folderType != RenriVel.Storage.Application.SpecialFolderType.Outbox &&
                                folderType != RenriVel.Storage.Application.SpecialFolderType.Sent)
                            {
                                // The zero-length read transfers no data; it only schedules
                                // headerCallback with the item, currentCookie and the message id
                                // as state.
                                byte[] buffer = new byte[0];
                                Stream headerStream;

                                try
                                {
                                    headerStream = item.MimeStructure.HeaderStream;
                                    this.headerStream = headerStream;

                                    // A non-seekable stream is always read. A seekable one is read
                                    // only when its Length is above zero.
                                    if (headerStream.CanSeek == false || headerStream.Length > 0)
                                    {
                                        headerStream.BeginRead(buffer, 0, 0, new AsyncCallback(headerCallback), new object[] { item, currentCookie, messageId });
                                    }
                                }
                                catch (NotDownloadedException)
                                {
                                }
                            }
                        }

                        //emoticons are replaced only when the content is not text/plain
                        if (!item.MimeStructure.ContentType.MediaType.Equals("text/plain"))
                        {
                            // Emoticons are replaced only when this setting is on; it defaults to
                            // off.
                            if (RenriVel.Program.Settings.GetValue<bool>("ReplaceEmoticonsOnRead", false))
                            {
                                EmoticonManager.Instance.ReplaceEmoticons(webBrowser, e.Frame);
                            }
                        }

                        // Language detection is on unless the setting says otherwise. It waits for
                        // the frame text, skips empty or blank text, and runs on a pool thread.
                        if (RenriVel.Program.Settings.GetValue<bool>("EnableMessageTranslating", true))
						{
							webBrowser.GetDocumentText((text) =>
								{
									if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
										return;

									//fire a child thread to check language
                                    System.Globalization.CultureInfo currentThreadCulture = Thread.CurrentThread.CurrentUICulture;
									// The UI culture is captured first because the pool thread's
									// own culture may differ.
									ThreadPool.QueueUserWorkItem((obj) =>
									{
										// Only the first 4096 characters are used for detection.
										string language = UI.TranslateHelper.DetectLanguage(text.Substring(0, Math.Min(text.Length, 4096)));

										// When externalLanguage ends true, the translate offer is
										// hidden; when it ends false, the offer and the language
										// name are shown.
										bool externalLanguage = false;
										if (!string.IsNullOrEmpty(language))
										{
											mailInfo.DetectedLanguage = language;
											try
											{
												System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.GetCultureInfo(language);

												// Languages mapped to a user custom culture never
												// get the offer.
												externalLanguage = (culture.CultureTypes & System.Globalization.CultureTypes.UserCustomCulture) != 0;
												if (!externalLanguage)
												{
													bool hasAction = false;
													// The first action whose LanguageCode matches the
													// detected two-letter code decides the result. With
													// a TargetLanguageCode, the offer is suppressed when
													// the detected language equals that target.
													// Otherwise it is suppressed when the detected
													// language equals the UI language. An action of type
													// Never always suppresses it.
													foreach (UI.TranslateDefaultActions.TranslateAction action in UI.TranslateDefaultActions.GetTranslateActions())
													{
														if (action.LanguageCode == culture.TwoLetterISOLanguageName)
														{
															hasAction = true;
															//use target language
															if (!string.IsNullOrEmpty(action.TargetLanguageCode))
															{
																externalLanguage = action.TargetLanguageCode.Equals(language, StringComparison.CurrentCultureIgnoreCase);
															}
															else
															{
															    externalLanguage = currentThreadCulture.TwoLetterISOLanguageName
																	.Equals(language, StringComparison.CurrentCultureIgnoreCase);
															}

															if (action.Action != UI.TranslateDefaultActions.TranslateActionType.Never)
																break;

															//set flag to get out of circle
															externalLanguage = true;

															break;
														}
													}

													//foreign language
													if (!hasAction)
													    externalLanguage = currentThreadCulture.TwoLetterISOLanguageName
															.Equals(language, StringComparison.CurrentCultureIgnoreCase);								

													// These calls come from the pool thread, so the
													// browser is checked for disposal, and the typeof
													// guards skip calls when the page functions are not
													// defined.
													if (!externalLanguage && !webBrowser.IsDisposed)
													{
														webBrowser.ExecuteJavaScript(string.Format("if (typeof(showAdditionalInfo) !== 'undefined') showAdditionalInfo('{0}', 'info_translate');", messageId));
														webBrowser.ExecuteJavaScript(string.Format("if (typeof(showAdditionalInfo) !== 'undefined') showAdditionalInfo('{0}', 'info_language', '{1}');", messageId, CefWebBrowserEx.FormatStringForJS(culture.DisplayName)));
													}
												}
											}
											catch
											{
												// GetCultureInfo throws for unknown names, and any
												// failure here hides the offer.
												externalLanguage = true;
											}
										}
										else
										{
											// No detected language means no offer.
											externalLanguage = true;
										}

										//hide the translation offer
										if (externalLanguage)
										{
											if (!webBrowser.IsDisposed)
												webBrowser.ExecuteJavaScript(string.Format("if (typeof(hideAdditionalInfo) !== 'undefined') hideAdditionalInfo('{0}', 'info_translate');", messageId));
										}
									});
								}, e.Frame);
                        }
                    }
                }
            }

            if (afterLoadSearchTextAction != null)
            {
                // The text returned by the action is applied as a highlight in every message frame
                // as it loads.
                webBrowser.ExecuteJavaScript(string.Format("getHighlightor().apply('{0}')", afterLoadSearchTextAction.Invoke()), e.Frame);
            }
		}

		/// <summary>
		/// The loader's Tag carries the message id; the loading banner is swapped for the
		/// attachments banner before the entries are added.
		/// </summary>
		private void attachmentLoader_AttachmentLoaded(object sender, UI.Attachments.AttachmentLoader.AttachmentLoadedEventArgs e)
		{
			string messageId = (string)e.Tag;

			string script = string.Format(
				@"
				if (typeof(hideAdditionalInfo) !== 'undefined') hideAdditionalInfo('{0}', 'attachments_loading');
				if (typeof(showAdditionalInfo) !== 'undefined') showAdditionalInfo('{0}', 'attachments');", messageId);

			webBrowser.ExecuteJavaScript(script);
			addAttachments(messageId, e.Attachments);
		}

		/// <summary>
		/// Adds attachment entries to a message's block; unknown message ids are ignored.
		/// </summary>
		private void addAttachments(string mailId, IEnumerable<RenriVel.Mail.Attachment> attachments)
		{
			MailInfo mailInfo;

			if (!messages.TryGetValue(mailId, out mailInfo)) return;

			var script = new StringBuilder();
			var imgToAddIntoCache = new Dictionary<string, Image>();

			// Numbering continues from the attachments already recorded, so repeated calls append.
			// With two existing entries, new ones get ids "2", "3" and so on, and the DOM id is
			// "mailId/index".
			int id = mailInfo.AttachmentIDs.Count;

            foreach (RenriVel.Mail.Attachment att in attachments)
			{
				mailInfo.AttachmentIDs[id.ToString()] = att;

				string attFilename = att.DisplayName ?? Resources.UI.Controls_base.UnnamedAttachment;
				Int64 size = att.Size;
				string attSize = string.Empty;
				// A size of -1 leaves the size text empty.
				if (size != -1)
				{						
					attSize = Utils.Text.SizeToString(size);
				}					
				// The icon key is built from the lowercased extension without its dot:
				// "Report.PDF" gives "attachment_pdf", and a name without an extension gives
				// "attachment_".
				string iconKey = @"attachment_" + Path.GetExtension(Utils.Utils.ReplaceInvalidPathCharsWithUnderscore(attFilename)).ToLower().TrimStart(new char[] { '.' });
                string iconUrl = MailImageCache.GetImageUrl(iconKey);
                // Each icon is fetched through Marshalling.SafeInvoke at most once per key per
                // call, and never when the cache already holds it.
                if (!MailImageCache.ContainsKey(iconKey) && !imgToAddIntoCache.ContainsKey(iconKey))
                {
                    // to not repeat loading several attachments with same extension (optimization)
                    Marshalling.SafeInvoke(this, (MethodInvoker)delegate
                    {
                        Image icon = CommonOperations.GetAttachmentIcon(att, IconReader.IconSize.Small);
                        imgToAddIntoCache.Add(iconKey, icon);
                    }, new object[0]);
                }

				script.AppendFormat(@"if (typeof(addAttachment) !== 'undefined') addAttachment('{0}', '{1}', '{2}', '{3}', '{4}'); ",
					mailId, CefWebBrowserEx.FormatStringForJS(attFilename), CefWebBrowserEx.FormatStringForJS(attSize), string.Format("{0}/{1}", mailId, id), iconUrl);

				id++;
			}

            // All new icons are handed to the cache in one call and then disposed here.
            MailImageCache.AddImages(imgToAddIntoCache); //reduced impact on interface freezing
		    foreach (var kv in imgToAddIntoCache)
            {
                kv.Value.Dispose();
            }

			if (id != 0)
			{
				webBrowser.ExecuteJavaScript(script.ToString());
			}
		}

		private void applyFrameJS(CefFrame frame)
		{
            // In conversation mode, the expander CSS is inserted into each frame, and its id is
            // registered for cleanup only once.
            if (UseConversations)
            {
                string usedCss = string.Format(
                 @".blockquote_expander {{ width: 27px; height: 19px; background-image: url({0});  cursor: pointer }}
				  .blockquote_expander:hover {{ background-image: url({1}); }}",
                 UI.Mail.MailImageCache.GetImageUrl("dots_gray"), UI.Mail.MailImageCache.GetImageUrl("dots"));

                System.Diagnostics.Debug.Assert(webBrowser != null);

                webBrowser.InsertStyle(usedCss, "css_internal", frame);
                if (!webBrowser.CustomCleanupCssIds.Contains("css_internal"))
                {
                    webBrowser.CustomCleanupCssIds.Add("css_internal");
                }
            }

			// The frame script is built once and cached. The expander tooltip and a random
			// highlight class name ("highlite_" plus 8 hex characters) are fixed for the life of
			// this field.
			if (frameJs == null)
			{
				frameJs = ReadManifestResourceTextFile("RenriVel.UI.Controls.controlMessageDetail_frame.js");
				frameJs += string.Format(
                 @"
					var expanders = document.getElementsByClassName('blockquote_expander');
					if (expanders && expanders.length > 0)
						expanders[0].title = '{0}'; ", CefWebBrowserEx.FormatStringForJS(Resources.UI.Controls_base.ShowTrimmedContent));
				highlightorClassName = "highlite_" + Guid.NewGuid().ToString("N").Substring(0, 8);
				frameJs += string.Format("highlightorClassName = \"{0}\"", highlightorClassName);
				webBrowser.CustomCleanupClassNames.Add(highlightorClassName);
			}
			// The highlight style for that class goes into every frame this method is called for.
			webBrowser.InsertStyle(string.Format(" .{0} {{ background-color: #ff6 }} ", highlightorClassName), "highlightor", frame);
			if (!webBrowser.CustomCleanupCssIds.Contains("highlightor"))
            {
                webBrowser.CustomCleanupCssIds.Add("highlightor");
            }
			webBrowser.ExecuteJavaScript(frameJs, frame);
		}

		private CefFrame getFrameByMessageId(string messageId)
		{
			foreach (long id in webBrowser.Browser.GetFrameIdentifiers())
			{
				CefFrame frame = webBrowser.Browser.GetFrame(id);
				if (frame != null && frame.Url.StartsWith(string.Format("msg://{0}", messageId)))
					return frame;
			}
			return null;
		}

		/// <summary>
		/// Replaces the frame's HTML with the translated HTML and reapplies the frame scripts,
		/// since the old content was replaced. Any exception is swallowed, so the "translated"
		/// banner appears only on success.
		/// </summary>
		private void translateFrameContent(CefFrame frame, string languageCode, string targetLanguageCode, string messageId)
		{
			webBrowser.GetInnerHtml((html) =>
			{
				try
				{
					string translatedHtml = UI.TranslateHelper.Translate(html, languageCode, targetLanguageCode);
					webBrowser.SetInnerHtml(translatedHtml, frame);
					//refresh frame JS adter translation
					applyFrameJS(frame);

					webBrowser.ExecuteJavaScript(string.Format("showAdditionalInfo('{0}', 'info_translated');", messageId));
				}
				catch
				{
				}
			}, frame);
		}

		/// <summary>
		/// The timer fires once and disables itself. The curtain is shown only if nothing has
		/// finished loading, and the waiting control is enabled either way.
		/// </summary>
		private void loadingTimer_Tick(object sender, EventArgs e)
		{
			if (!htmlLoaded)
			{
				panelCurtain.Visible = true;
			}
			controlWaiting.Enabled = true;
			loadingTimer.Enabled = false;
		}
        /// <summary>
        /// Registers JS handlers
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
		private void webBrowser_LoadStarted(object sender, LoadStartEventArgs e)
		{
			// Every frame except about:blank is added to the pending list and restarts the timer
			// that LoadEnd stops once the list empties.
			loadingFrameUrl = null;
            if (e.Frame.Url == "about:blank")
                return;

			loadingMails.Add(e.Frame.Url);
			loadingTimer.Enabled = true;

            if (!e.Frame.IsMain)
                return;

            // On each main-frame load start, a fresh handler table is created and every handler is
            // registered again.
            jsHandlers = new Dictionary<string, Action<CefProcessMessage>>();

            RegisterHandler(OnLinkMouseEnter, "linkMouseEnter", "innerHTML", "innerText", "href");
            RegisterHandler(OnLinkMouseLeave, "linkMouseLeave", "innerHTML");
            RegisterHandler(OnLinkClick, "linkClick", "innerHTML", "innerText", "href");
            RegisterHandler(OnContactMailEnter, "contactMailEnter", "innerHTML", "innerText", "href", "className");
            RegisterHandler(OnContactClick, "contactClick", "href");
            RegisterHandler(OnContactMailLeave, "contactMailLeave");
            RegisterHandler(OnBlockquoteDisplayChanged, "blockquoteDisplayChanged");
            RegisterHandler(OnAttachmentMouseEnter, "attachmentMouseEnter", "attachmentID");
            RegisterHandler(OnAttachmentMouseLeave, "attachmentMouseLeave");
            RegisterHandler(OnAttachmentOpen, "attachmentOpen");
            RegisterHandler(OnAttachmentContextMenu, "attachmentContextMenu");
            RegisterHandler(OnAttachmentDragStart, "attachmentDragStart");
            RegisterHandler(OnAttachmentsRemove, "attachmentsRemove");
			RegisterHandler(OnInsertedImageLoaded, "insertedImageLoaded");
			RegisterHandler(OnImageResized, "imageResized");
            RegisterHandler(OnActionContextMenu, "actionContextMenu");
		    RegisterHandler(OnMessageExpanded, "messageExpanded");
		    RegisterHandler(OnMessageCollapsed, "messageCollapsed");
            RegisterHandler(OnHeaderContextMenu, "headerContextMenu");
        }

	    /// <summary>
	    /// args[0] is the JS function name and the dispatch key. All entries, the name included,
	    /// are sent in order as string arguments of a RegisterFunctionHandler message to the
	    /// renderer process. An empty args array does nothing.
	    /// </summary>
	    private void RegisterHandler(Action<CefProcessMessage> handler, params string[] args)
	    {
	        if (args.Length == 0) return;
            jsHandlers[args[0]] = handler;
	        var message = CefProcessMessage.Create("RegisterFunctionHandler");
	        for (int i = 0; i < args.Length; i++)
	        {
	            message.Arguments.SetString(i, args[i]);
	        }
            webBrowser.Browser.SendProcessMessage(CefProcessId.Renderer, message);
	    }

        /// <summary>
        /// Called when function is called from JS.
        /// </summary>
        /// <param name="message"></param>
		private void webBrowser_JsFunctionCallback(CefProcessMessage message)
		{
            // Argument 0 holds the function name; calls with unknown names, or arriving before any
            // registration, are ignored.
            var functionName = message.Arguments.GetString(0);
            Action<CefProcessMessage> handler;
            if (jsHandlers != null && jsHandlers.TryGetValue(functionName, out handler))
                handler(message);
		}

	    private void OnLinkMouseEnter(CefProcessMessage message)
	    {
	        string href = message.Arguments.GetString(3);
						if (string.IsNullOrEmpty(href))
						{
							return;
						}

						// The href is resolved against the main frame URL before display.
						href = InternetProtocol.MsgProtocol.CreateAbsoluteUrl(webBrowser.Browser.GetMainFrame().Url, href);

	        // The link rectangle is copied so the delegate, which runs later on the UI thread,
	        // does not read from the message.
	        CefDictionaryValue rectDictionaryCopy = message.Arguments.GetDictionary(4).Copy(true);
	        Marshalling.SafeBeginInvoke(this, ((MethodInvoker) delegate
	        {
						if (!string.IsNullOrEmpty(href))
						{
							Uri uri = null;
							try
							{
								uri = new Uri(href);
							}
							catch
							{
							}

							if (uri != null && uri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(uri.LocalPath))
							{
								antiphishingLinkView.SetText("file://" + uri.LocalPath);
							}
							else
							{
								antiphishingLinkView.SetText(href);
							}

							antiphishingLinkView.Top = this.Height - antiphishingLinkView.Height;
							antiphishingLinkView.Width = Math.Min(antiphishingLinkView.Width, this.ClientSize.Width - 1);

							Rectangle r = new Rectangle(
								 webBrowser.PointToClient(this.PointToScreen(new Point(1, antiphishingLinkView.Top))),
								 antiphishingLinkView.Size);
							// The preview's bottom-left area is inflated by 10 pixels on each side
							// to test overlap with the hovered link.
							r.Inflate(10, 10);

							bool leftAlign = true;
                            Rectangle linkRect = getRectFromJSRect(rectDictionaryCopy);
							// On overlap, the preview stays on the side away from the link, with a
							// width of at least half the client area. With client width 800 and
							// the link's left edge at 500, it stays left with width max(400,
							// min(width, 500)). A link left edge of 100 moves it right with width
							// max(400, min(width, 800 − link right)).
							if (linkRect.IntersectsWith(r))
							{
								if (linkRect.Left > this.ClientSize.Width / 2)
								{
                                    antiphishingLinkView.Width = Math.Max(this.ClientSize.Width / 2, Math.Min(antiphishingLinkView.Width, linkRect.X));
								}
								else
								{
									leftAlign = false;
                                    antiphishingLinkView.Width = Math.Max(this.ClientSize.Width / 2, Math.Min(antiphishingLinkView.Width, this.ClientSize.Width - linkRect.Right));
								}
							}
							if (leftAlign)
							{
								antiphishingLinkView.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
								antiphishingLinkView.Left = webBrowser.Left;
							}
							else
							{
								antiphishingLinkView.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
								antiphishingLinkView.Left = this.Width - antiphishingLinkView.Width;
							}
							antiphishingLinkView.Visible = true;
						}
						else
						{
							antiphishingLinkView.Visible = false;
						}
	        }), new object[0]);
	    }

	    private void OnLinkMouseLeave(CefProcessMessage message)
	    {
	        Marshalling.SafeBeginInvoke(this, ((MethodInvoker) delegate
	        {
	            antiphishingLinkView.Hide();
	        }), new object[0]);
	    }

	    private void OnLinkClick(CefProcessMessage message)
	    {
	        string linkText = (message.Arguments.GetString(3) ?? string.Empty).ToLower();
	        string urlText = (message.Arguments.GetString(2) ?? string.Empty).ToLower();
	        if (!string.IsNullOrEmpty(linkText) && !string.IsNullOrEmpty(urlText) &&
	            (urlText.StartsWith("http:") || urlText.StartsWith("https:")))
	        {
	            if (linkText.TrimEnd('/') != urlText.TrimEnd('/'))
	            {
	                antiphishingShowWarning = true;
	            }
	        }
	    }

	    private void OnContactMailEnter(CefProcessMessage message)
	    {
	        string email = message.Arguments.GetString(3);
	        if (string.IsNullOrEmpty(email))
	        {
	            balloonManager.HideBalloon();
	            return;
	        }
	        // A "mailto:" prefix is removed in any letter case. The balloon shows the found
	        // contact, or else a new MailAddress. It is left-aligned for the "from" source and
	        // right-aligned otherwise, and placed at the element's screen rectangle.
	        email = email.StartsWith("mailto:", StringComparison.InvariantCultureIgnoreCase)
	            ? email.Substring("mailto:".Length)
	            : email;
	        string emailSource = message.Arguments.GetString(4);
	        CefDictionaryValue rectDictionaryCopy = message.Arguments.GetDictionary(5).Copy(true);
	        Rectangle rectSource = getRectFromJSRect(rectDictionaryCopy);

	        var contact = findContact(email);
	        balloonManager.ShowBalloon(typeof (FormSidebarContactDetails),
	            ((object) contact) ?? new MailAddress(email),
	            new Rectangle(webBrowser.PointToScreen(rectSource.Location), rectSource.Size),
	            emailSource == "from" ? BalloonAlignment.Left : BalloonAlignment.Right);
	    }

	    private void OnContactMailLeave(CefProcessMessage message)
	    {
	        balloonManager.HideBalloon();
	    }

	    private void OnContactClick(CefProcessMessage message)
	    {
	        balloonManager.HideBalloon();
	        string href = message.Arguments.GetString(1);
	        if (string.IsNullOrEmpty(href))
	        {
	            balloonManager.HideBalloon();
	            return;
	        }
	        // The first seven characters, the length of "mailto:", are cut before
	        // ContactAddressClicked is raised.
	        href = href.Substring("mailto:".Length);
	        if (ContactAddressClicked != null)
	        {
	            ContactAddressClicked(this, new ContactAddressClickedEventArgs(href));
	        }
	    }

        private void OnBlockquoteDisplayChanged(CefProcessMessage message)
        {
            // Showing or hiding a quote changes the content height, so the main page script is
            // asked to resize.
            webBrowser.ExecuteJavaScript("if (typeof(resize) !== 'undefined') resize()");
        }

        private void OnAttachmentMouseEnter(CefProcessMessage message)
        {
            List<RenriVel.Mail.Attachment> attachments = getAttachmentsFromAttachmentIds(message.Arguments.GetString(1));

            // A balloon appears only when the ids resolve to exactly one attachment. Email and
            // Outlook message attachments use the mail detail balloon, and other types use the
            // attachment detail balloon.
            if (attachments.Count == 1)
            {
                CefDictionaryValue rectDictionaryCopy = message.Arguments.GetDictionary(2).Copy(true);
                Rectangle rectSource = getRectFromJSRect(rectDictionaryCopy);

                FileItemType type = global::RenriVel.UI.Mail.CommonOperations.GetAttachmentType(attachments[0]);

                if (type == FileItemType.Email || type == FileItemType.OutlookMessage)
                {
                    balloonManager.ShowBalloon(typeof (FormBalloonMailDetail), attachments[0],
                        new Rectangle(webBrowser.PointToScreen(rectSource.Location), rectSource.Size), BalloonAlignment.Bottom);
                }
                else
                {
                    balloonManager.ShowBalloon(typeof(FormBalloonAttachmentDetail), attachments[0],
                        new Rectangle(webBrowser.PointToScreen(rectSource.Location), rectSource.Size), BalloonAlignment.Bottom);
                }
            }
            else
            {
                balloonManager.HideBalloon();
            }
        }

        private void OnAttachmentMouseLeave(CefProcessMessage message)
        {
            balloonManager.HideBalloon();
        }

        private void OnAttachmentOpen(CefProcessMessage message)
        {
            List<RenriVel.Mail.Attachment> attachments = getAttachmentsFromAttachmentIds(message.Arguments.GetString(1));

            // Only the first resolved attachment is opened or saved.
            if (attachments.Count > 0)
            {
                global::RenriVel.UI.Attachments.CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), attachments[0]);
            }
        }

        private void OnAttachmentsRemove(CefProcessMessage message)
        {
            string attachmentIDs = message.Arguments.GetString(1);
            
            //read-only mode
            if (!string.IsNullOrEmpty(attachmentIDs))
            {
                // The ids come as "mailId/index" entries separated by ';'. The first entry picks
                // the mail: "m1/0;m1/2" gives "m1". Removal runs only when that mail is known and
                // not ReadOnly.
                var mailIdAndAttachments = attachmentIDs.Split(new char[] { ';' });
                if (mailIdAndAttachments.Length > 0)
                {
                    int index = mailIdAndAttachments[0].IndexOf("/");
                    var mailId = mailIdAndAttachments[0].Substring(0, index);

                    MailInfo mailInfo;
                    if (messages.TryGetValue(mailId, out mailInfo) && !mailInfo.ReadOnly)
                    {
                        removeAttachments(attachmentIDs);
                    }
                }
            }
        }
        #endregion
	}
}
