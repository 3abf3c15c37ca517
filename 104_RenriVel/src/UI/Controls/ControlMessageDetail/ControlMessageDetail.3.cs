/*
 * Handles the process messages that the embedded CEF page sends back to the message detail view,
 * one handler per message kind, each taking the message and its argument list and reading
 * arguments from index 1 on. Hover messages show or hide preview balloons through the shared
 * balloonManager, with the display queued through SafeBeginInvokeShowBalloon. Context-menu
 * messages fill and position WinForms menus from coordinates reported by the page, and drag
 * messages start drag-and-drop of addresses, attachments or whole mails. Other handlers push
 * JavaScript back into the page to resize, restyle or lazily insert messages, and they update
 * shared state such as darkThemeMessages, selectedAttachmentIDs, touchZoomBegin and the
 * mark-as-read queue.
 */
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using Xilium.CefGlue;
using System.Windows.Forms;
using InternetProtocol;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Preview;
using RenriVel.Contact;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.DetailControls;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Mail;
using UIUtils = RenriVel.UI.UIUtils;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Security;
using RenriVel.UI.Categories;
using RenriVel.HtmlOperations;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Timer = System.Threading.Timer;
using System.ComponentModel;
using RenriVel.Abstractions;
using RenriVel.Mail;
using RenriVel.Protocols.CloudStorage;
using RenriVel.UI.Mail.ImageHandlers;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.Controls.ControlMessageDetail
{	
	public partial class ControlMessageDetail : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable, IMailDetailView
	{		
		private void OnContactDrag(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();

			// Argument 1 carries the address as a link and argument 2 the display name; both are
			// forced non-null so the empty check below covers a missing address.
			string email = messageArguments.GetString(1).EnsureNotNull();
			string name = messageArguments.GetString(2).EnsureNotNull();

			if (string.IsNullOrEmpty(email))
			{				
				balloonManager.HideBalloon();
				return;
			}

			try
			{
				// Unescaping comes before the prefix is cut, so the seven characters removed below
				// are counted on the decoded string; if decoding fails the raw text is used.
				email = Uri.UnescapeDataString(email);
			}
			catch (UriFormatException)
			{
				// Unable to unescape that URL
			}

			email = email.Substring(7); // "mailto:" Length

			MailAddress mailAddress = MailAddress.Create(getDisplayNameForContact(name), email);

			// A read-only list holding the single address is dragged, allowing link, copy or move
			// at the drop target.
			DoDragDrop(new List<MailAddress> { mailAddress }.AsReadOnly(), DragDropEffects.Link | DragDropEffects.Copy | DragDropEffects.Move);
		}
		
		private void OnFolderNameEnter(CefProcessMessage message, CefListValue messageArguments)
		{
			// Argument 1 is the element's rectangle as a JS dictionary and argument 2 the folder
			// name.
			string folder = messageArguments.GetString(2);
			Rectangle rect;
			
			using (CefDictionaryValue dict = messageArguments.GetDictionary(1).EnsureNotNull())
			{
				rect = getRectFromJSRect(dict);
			}

			// The rectangle arrives in browser client coordinates; it is moved to screen
			// coordinates so it can be compared with the balloon bounds.
			Rectangle screenRect = new Rectangle(webBrowser.PointToScreen(rect.Location), rect.Size);

			// If the open balloon already overlaps the hovered folder name, the balloon is left as
			// it is and not shown again.
			if (balloonManager.CurrentBalloonBounds.IntersectsWith(screenRect))
			{
				return;
			}
			
			SafeBeginInvokeShowBalloon<ControlBalloonFolderNameDetail>(folder, webBrowser, rect, BalloonAlignment.Bottom, null);
		}

		private void OnFolderNameLeave(CefProcessMessage message, CefListValue messageArguments)
		{
			// On macOS the balloon is force-hidden unless the pointer has moved onto it; the
			// ordinary HideBalloon call then runs on every platform.
			if ( OperatingSystem.IsMacOS() )
			{
				if ( !balloonManager.CurrentBalloonBounds.Contains(Control.MousePosition) )
				{
					balloonManager.ForceHideBalloon();
				}
			}

			balloonManager.HideBalloon();
		}

		
		private void OnBlockquoteDisplayChanged(CefProcessMessage message, CefListValue messageArguments)
		{
			// The page is resized at once and again 10 ms later, after the changed quote display
			// has been laid out.
			ExecuteJavaScriptWithTest("resize(true); setTimeout(function(){ resize(true); }, 10)");
		}
		
		private void OnAttachmentMouseEnter(CefProcessMessage message, CefListValue messageArguments)
		{
			// Hover previews appear only while this form is under the pointer and the application
			// is active, so a background window shows none.
			if (!CommonUIUtils.IsThisFormUnderMousePointer(FindForm()) || !Utils.Utils.IsApplicationActive)
			{
				return;
			}

			List<Attachment> attachments = getAttachmentsFromAttachmentIds(messageArguments.GetString(1).EnsureNotNull());

			// A balloon is shown only when the ids resolve to exactly one attachment; zero or
			// several hide any open balloon.
			if (attachments.Count == 1)
			{
				Rectangle rect;
				
				using (CefDictionaryValue dict = messageArguments.GetDictionary(2).EnsureNotNull())
				{
					rect = getRectFromJSRect(dict);
				}

				Attachment attachment = attachments[0];
				UIUtils.FileItemType attachmentType = global::RenriVel.UI.Mail.CommonOperations.GetAttachmentType(attachment);

				// Attached mails and Outlook messages that are not cloud attachments get a mail
				// preview balloon; PDFs get the PDF balloon; anything else gets the generic one.
				// The last two are also given the sender, or null when no display info is found
				// for the ids.
				if (attachment is not ReceivedCloudAttachment &&
				    attachmentType is UIUtils.FileItemType.Email or UIUtils.FileItemType.OutlookMessage)
				{
					SafeBeginInvokeShowBalloon<ControlBalloonMailDetail>(attachments[0], webBrowser, rect,
						BalloonAlignment.Bottom, null);
				}
				
				else if (ControlBalloonPdfAttachmentDetail.IsPdf(attachment))
				{
					MailDisplayInfo mailDisplayInfo = getMailDisplayInfoFromAttachmentIds(messageArguments.GetString(1).EnsureNotNull());

					SafeBeginInvokeShowBalloon<ControlBalloonPdfAttachmentDetail>(attachments[0], webBrowser, rect,
						BalloonAlignment.Bottom, mailDisplayInfo?.MailEnvelope.From);
				}
				
				else
				{
					MailDisplayInfo mailDisplayInfo = getMailDisplayInfoFromAttachmentIds(messageArguments.GetString(1).EnsureNotNull());

					SafeBeginInvokeShowBalloon<ControlBalloonAttachmentDetail>(attachments[0], webBrowser, rect,
						BalloonAlignment.Bottom, mailDisplayInfo?.MailEnvelope.From);
				}
			}
			else
			{
				balloonManager.HideBalloon();
			}
		}

		private void SafeBeginInvokeShowBalloon<TDetail>(object? value, Control control, Rectangle rect, BalloonAlignment alignment, object? additionalInfo) where TDetail : ControlBalloonDetail, new()
		{
			// Suppressing the flow keeps the caller's execution context from being carried into
			// the queued delegate; the balloon is shown later by that delegate, not in this call.
			using (ExecutionContext.SuppressFlow())
			{
				this.SafeBeginInvokeNoCheck(() => { balloonManager.ShowBalloon<TDetail>(value, control, rect, alignment, additionalInfo); });
			}
		}

		private void OnAttachmentMouseLeave(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();
		}

		private void OnAttachmentOpen(CefProcessMessage message, CefListValue messageArguments)
		{
			// Arguments resolve to a list, but only the first attachment is opened or saved, with
			// the sender's address passed along when known.
			List<Attachment> attachments = getAttachmentsFromAttachmentIds(messageArguments.GetString(1).EnsureNotNull());
			MailDisplayInfo? mailDisplayInfo = getMailDisplayInfoFromAttachmentIds(messageArguments.GetString(1).EnsureNotNull());

			if (attachments.Count > 0)
			{
				RenriVel.UI.Mail.CommonOperations.OpenOrSaveAttachment(GetDialogOwner(), attachments[0],
					mailDisplayInfo?.MailEnvelope.From.Address);
			}
		}

		private void OnAttachmentContextMenu(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();

			string messageId = messageArguments.GetString(1).EnsureNotNull();
			// Attachment ids have the form messageId/part (see OnAttachmentImageDragStart), so the
			// part after the first slash is dropped; an id that starts with a slash or has none is
			// kept whole.
			int partIndex = messageId.IndexOf('/', StringComparison.Ordinal);

			if (partIndex > 0)
			{
				messageId = messageId.Substring(0, partIndex);
			}

			// The message id is stored on the menu so its click handlers know which message the
			// menu was opened for.
			menuAttachment.Tag = messageId;

			menuAttachment.SuspendLayout();
			menuAttachment.Items.Clear();

			int attachmentX = 0;
			int attachmentY = 0;
			int attachmentBottom = 0;
			int attachmentRight = 0;
			// Only a message with more than two arguments carries the position (2–5), the number
			// of enabled attachments (6) and the DRM flag (7); without them the menu holds only
			// the select-all and all-attachments items and opens at the mouse.
			if (messageArguments.Count > 2)
			{
				attachmentX = (int) messageArguments.GetNumber(2);
				attachmentY = (int) messageArguments.GetNumber(3);
				attachmentRight = (int) messageArguments.GetNumber(4);
				attachmentBottom = (int) messageArguments.GetNumber(5);
				int enabled = (int) messageArguments.GetNumber(6);
				bool drm = messageArguments.GetBool(7);
				MailDisplayInfo? mailDisplayInfo;
				tryGetMail(messageId, out mailDisplayInfo);

				if (!string.IsNullOrEmpty(messageId) && enabled > 0)
				{
					// An enabled count of 1 picks the singular labels, any higher count the plural
					// ones; zero adds none of the per-attachment items.
					menuAttachment.Items.Add(enabled == 1 ? Controls_base.OpenAttachment : Controls_base.OpenAttachments, null, menuItemOpenAttachments_Click);
					if (PreviewPanel.IsSupported)
					{
						menuAttachment.Items.Add(enabled == 1 ? Controls_base.QuickLookAttachment : Controls_base.QuickLookAttachments, null,
							menuItemPreviewAttachments_Click);
					}
					menuAttachment.Items.Add(Controls_base.SaveAs, null, menuItemSaveAttachments_Click);

					// DRM attachments get no forward or copy items, and Remove appears only when
					// the mail is found and is not read-only.
					if (!drm)
					{
						menuAttachment.Items.Add(
							Controls_base.ForwardAttachment, null, menuItemCopyAttachments_Forward);
						menuAttachment.Items.Add(Controls_base.Copy, null,
							menuItemCopyAttachments_Click);
					}
					
					if (!drm && mailDisplayInfo is { ReadOnly: false })
					{
						menuAttachment.Items.Add(Controls_base.Remove, null, menuItemRemove_Click);
					}

					menuAttachment.Items.Add("-");
				}
			}

			menuAttachment.Items.Add(Controls_base.SelectAll, null, menuItemSelectAll_Click);
			menuAttachment.Items.Add(Controls_base.SaveAllAttachments, null, menuItemSaveAllAttachments_Click);
			menuAttachment.Items.Add(Controls_base.OpenAllAttachments, null, menuItemOpenAllAttachments_Click);

			menuAttachment.ResumeLayout();

			// When the page gave no right or bottom edge, the menu opens at the current mouse
			// position in browser coordinates.
			if (attachmentRight == 0 || attachmentBottom == 0)
			{
				menuAttachment.Show(webBrowser, webBrowser.PointToClient(MousePosition));
			}
			else
			{
				// Otherwise it opens below the attachment: left edge x and vertical position y
				// plus bottom, both scaled to this control's DPI.
				menuAttachment.Show(webBrowser,
					new Point(RenriVel.Common.UI.ScaleUtils.Scale(this, attachmentX), RenriVel.Common.UI.ScaleUtils.Scale(this, attachmentBottom + attachmentY)));
			}
		}

		private void OnAttachmentDragStart(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();

			string attachmentId = messageArguments.GetString(1).EnsureNotNull();

			List<Attachment> attachments = getAttachmentsFromAttachmentIds(attachmentId).ToList();
			IMail? sourceMail = getMailDisplayInfoFromAttachmentIds(attachmentId)?.Mail;

			MailAttachmentDataObject fileToCopy = MailAttachmentDataObject.Create(attachments, sourceMail);
			// When no attachments resolve, the drag is started with no allowed effects, so nothing
			// can be dropped.
			BaseDataObject.DoDragDrop(this, fileToCopy, attachments.Count == 0 ? 0 : DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
		}
		
		private void OnAttachmentImageDragStart(CefProcessMessage message, CefListValue messageArguments, string? messageId)
		{
			// Without the id of the message containing the image no attachment id can be built, so
			// the drag is not started.
			if (messageId == null) return;
			
			// The image argument is joined to the message id as messageId/part, the same form the
			// attachment lookups take.
			string attachmentId = messageId + "/" + messageArguments.GetString(1);

			List<Attachment> attachments = getAttachmentsFromAttachmentIds(attachmentId);
			IMail? sourceMail = getMailDisplayInfoFromAttachmentIds(attachmentId)?.Mail;

			MailAttachmentDataObject fileToCopy = MailAttachmentDataObject.Create(attachments, sourceMail);
			BaseDataObject.DoDragDrop(this, fileToCopy, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll);
		}
		
		private void OnSelectedAttachmentsChanged(CefProcessMessage message, CefListValue messageArguments)
		{
			string clsids = messageArguments.GetString(1);

			// Selected ids arrive as one semicolon-separated string; null or empty gives an empty
			// selection rather than one empty id.
			this.selectedAttachmentIDs = string.IsNullOrEmpty(clsids) ? [] : clsids.Split(';');
		}
		
		protected virtual void OnSummarizeMessageBoxClose(CefProcessMessage message, CefListValue messageArguments)
		{ }

		
		private void OnInsertedImageLoaded(CefProcessMessage message, CefListValue messageArguments)
		{
			ExecuteJavaScriptWithTest("resize(true);");
		}

		private void OnImageDoubleClick(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1);
			string src = messageArguments.GetString(2);

			if (string.IsNullOrEmpty(src))
			{
				return;
			}
			
			// The image source is made absolute against the message id before a handler is looked
			// up; with no handler nothing opens.
			IImageHandler? imageHandler = BaseImageHandlerFactory.GetImageHandler(MsgProtocol.CreateAbsoluteUrl(messageId, src));

			if (imageHandler != null)
			{
				// The handler may also return a decoded image; the file name is turned into a
				// temporary file path.
				string fileName = TemporaryFilesManager.GetTemporaryFileName(TryGetFileNameForImage(imageHandler, out Image image), true);

				using (image)
				{
					// A decoded image is saved directly; without one, the handler's data is saved
					// only if the file extension is an image type. The file opens in the default
					// application only after a successful save.
					if (image != null && SaveImageToFile(image, fileName) || image == null && RenriVel.Utils.BaseUtils.IsImage(Path.GetExtension(fileName)) && SaveImageToFile(imageHandler, fileName))
					{
						UIUtils.OpenFileInDefaultApp(fileName);
					}
				}
			}
		}

		private void OnImageResized(CefProcessMessage message, CefListValue messageArguments)
		{
			ExecuteJavaScriptWithTest("resize(true);");
		}
		
		private void OnFrameStylesApplied(CefProcessMessage message, CefListValue messageArguments)
		{
			// The script is guarded by typeof so pages lacking the autosize function, or not in
			// conversation mode, do nothing; the id is JS-encoded before being placed in the
			// quoted string.
			string messageId = CommonMailDetailUtils.GetMessageIdFromUrl(messageArguments.GetString(1).EnsureNotNull())!;
			
			webBrowser.ExecuteJavaScript($@"if (typeof(autosizeIframeByMessageId) !== 'undefined' && isConversation) autosizeIframeByMessageId('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false)}');");
			
			if (messageId != null)
			{
				OnEmailFrameStylesApplied(messageId);
			}
		}
		
		protected virtual void OnEmailFrameStylesApplied(string messageId) { }
		
		private void ThemeChanged(CefProcessMessage message, CefListValue messageArguments)
		{
			// Without a main frame there is nowhere to run the script, so the theme change is
			// ignored.
			CefFrame mainFrame = webBrowser.Browser.GetMainFrame();

			if (mainFrame == null)
			{
				return;
			}
			
			// The script sets the document body's opacity back to 1 so the page is visible again
			// after the theme change.
			webBrowser.ExecuteJavaScript(@"
					function showFrameAfterChangeTheme(parentElement) {
						var parent;

						if (!(parentElement instanceof HTMLElement))
							parent = document.body;
						else
							parent = parentElement;

						if (!parent)
							return false;

						parent.style.opacity = 1; 																
					}
					showFrameAfterChangeTheme();
					", mainFrame);
		}
		
		private void OnActionContextMenu(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			int x = (int) messageArguments.GetNumber(2);
			int y = (int) messageArguments.GetNumber(3);

			int bottom = (int) messageArguments.GetNumber(5);

			// Resend is hidden by default and shown only when the message is a sent mail item.
			menuItem_Actions_Forward_Resend.Visible = false;
			if (tryGetMail(messageId, out MailDisplayInfo? mailDisplayInfo))
			{
				if (mailDisplayInfo!.Mail is MailItem mailItem && mailItem.Flags.HasFlag(MailFlags.Sent))
				{
					menuItem_Actions_Forward_Resend.Visible = true;
				}
			}

			menuActions.Tag = messageId;
			menuActions.Show(webBrowser, new Point(RenriVel.Common.UI.ScaleUtils.Scale(this, x), RenriVel.Common.UI.ScaleUtils.Scale(this, y + bottom)));
		}

		
		private void OnImipContextMenu(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			int x = (int) messageArguments.GetNumber(2);
			int y = (int) messageArguments.GetNumber(3);

			int bottom = (int) messageArguments.GetNumber(5);

			menuImip.Tag = messageId;
			menuImip.Show(webBrowser, new Point(RenriVel.Common.UI.ScaleUtils.Scale(this, x), RenriVel.Common.UI.ScaleUtils.Scale(this, y + bottom)));
		}

		private void OnMessageExpanded(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			
			// Only a fully loaded mail is passed on to be marked as read on expand.
			if (tryGetMail(messageId, out MailDisplayInfo? mailDisplayInfo) && mailDisplayInfo!.IsLoaded)
			{
				markMailAsRead(mailDisplayInfo);
			}
		}
		
		private void OnMessageCollapsed(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			
			// Collapsing removes the mail from the pending mark-as-read queue; proceedMarkAsRead
			// runs only if it was actually queued.
			if (tryGetMail(messageId, out MailDisplayInfo? mailDisplayInfo) && mailsToMarkAsRead.Remove(mailDisplayInfo!))
			{
				proceedMarkAsRead();
			}
		}

		
		private void OnHeaderContextMenu(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			int x = (int) RenriVel.Common.UI.ScaleUtils.Scale(this, (float)messageArguments.GetNumber(2));
			int y = (int) RenriVel.Common.UI.ScaleUtils.Scale(this, (float)messageArguments.GetNumber(3));

			bool isIMessage = false;
			bool isResend = false;

			// An unknown id leaves both flags false, so the full menu shows without Resend.
			if (displayedMessages.TryGetValue(messageId, out CommonMessageDisplayInfo? displayInfo))
			{
				isIMessage = displayInfo is IMMessageDisplayInfo;
				if (displayInfo.Mail is MailItem mailItem && mailItem.Flags.HasFlag(MailFlags.Sent))
				{
					isResend = true;
				}
			}

			foreach (ToolStripItem menuItem in menuActions.Items)
			{
				if (!isIMessage)
				{
					menuItem.Visible = true;
				}
				else
				{
					// For instant messages only Collapse All and Expand All stay visible; every
					// other item is hidden.
					menuItem.Visible = menuItem == menuItem_Actions_CollapseAll || menuItem == menuItem_Actions_ExpandAll;
				}
			}

			menuItem_Actions_Forward_Resend.Visible = isResend;

			menuActions.Tag = messageId;
			menuActions.Show(webBrowser, new Point(x, y));
		}

		private void OnThemeSwitched(CefProcessMessage message, CefListValue messageArguments)
		{
			string messageId = messageArguments.GetString(1).EnsureNotNull();
			bool isDarkTheme = messageArguments.GetBool(2);

			// The dark or light choice is remembered per message id, overwriting any earlier
			// choice.
			darkThemeMessages[messageId] = isDarkTheme;
			
			// Inside the message frame: a dark-backed document has its changes reverted and a
			// white background applied, with extra left padding only when the colour changed and
			// this is the only message; otherwise text contrast is checked and the padding
			// removed.
			string mainJS =
				$@"
				if (document.hasDarkBackground)
				{{
					var backColorChanged = document.backColorChanged;
					revertDarkBackgroundChanges(document);
					{applyWhiteBackgroundJS}
					if (backColorChanged && {(allMessages.Count == 1).ToString().ToLowerInvariant()})
						{increaseLeftPaddingJS}
				}}
				else {{
					checkContrastOfTextAndBackground();
					{removeLeftPaddingJS}
				}}";

			CefFrame? frame = getFrameByMessageId(messageId);
			if (frame != null)
			{
				webBrowser.ExecuteJavaScript(mainJS, frame);
			}
			// The theme switch script runs in the main frame even when the message frame was not
			// found.
			webBrowser.ExecuteJavaScript(getSwitchThemeForMessageJs(messageId, isDarkTheme));
		}
		
		private void OnNeedLoadMessages(CefProcessMessage message, CefListValue messageArguments)
		{
			using Lock.Scope lockHolder = refreshLock.EnterScope();
			
			// This whole handler runs under refreshLock, released when the method returns.
			// Example: offset 10, count 5 loads messages 10–14 at index 10 when loading on top,
			// else 5–9 at index 5. Offset 3, count 5, not on top: Skip(-2) skips nothing, Take(3)
			// gives 0–2, inserted at index 0.
			int messageOffset = messageArguments.GetInt(1);
			int count = messageArguments.GetInt(2);
			bool isDynamicMessageOnTop = messageArguments.GetBool(3);
			
			// An offset outside allMessages means nothing to load, and no script is sent.
			if (messageOffset < 0 || allMessages.Count <= messageOffset)
			{
				return;
			}

			IEnumerable<CommonMessageDisplayInfo> mailsToLoad = isDynamicMessageOnTop ?
				allMessages.Skip(messageOffset).Take(count) :
				allMessages.Skip(messageOffset - count).Take(Math.Min(messageOffset, count));

			StringBuilder sb = StringBuilderCache.Acquire();
			// Insertion is wrapped in requestAnimationFrame so the page adds the messages on its
			// next frame.
			sb.Append(@"requestAnimationFrame(function ()	{ ");

			InsertMessagesInternal(mailsToLoad, isDynamicMessageOnTop ? messageOffset : Math.Max(messageOffset - count, 0), true, false, sb);

			sb.Append(@"});");

			// With latest messages on top the expandable side is reversed; -count goes to the
			// second argument when expandable, otherwise to the first.
			bool isExpandable = LatestOnTop ? !isDynamicMessageOnTop : isDynamicMessageOnTop;
			sb.AppendLine(ChangeDynamicMessageLoadingCount(isExpandable ? 0 : -count, isExpandable ? -count : 0));

			ExecuteJavaScriptWithTest(StringBuilderCache.GetStringAndRelease(sb));
		}

		private void OnNeedReloadWithScrollToTop(CefProcessMessage message, CefListValue messageArguments)
		{
			// The flag is set before refresh so the reload can scroll to the top.
			forcedScrollToTop = true;
			refresh(true);
		}

		
		private void OnBrowserScroll(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();
		}

		private void OnHeaderDrag(CefProcessMessage message, CefListValue messageArguments)
		{
			balloonManager.HideBalloon();

			string messageId = messageArguments.GetString(1).EnsureNotNull();

			if (tryGetMail(messageId, out MailDisplayInfo? mailDisplayInfo))
			{
				// The whole mail is dragged, with move, copy, link and scroll allowed; an unknown
				// id starts no drag.
				BaseDataObject fileToCopy = MailDataObject.Create(new[] { mailDisplayInfo!.Mail });
				BaseDataObject.DoDragDrop(this, fileToCopy, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link | DragDropEffects.Scroll);
			}
		}

		
		/// <summary>
		/// The page sends a scale factor relative to the gesture start; e.g. a start zoom of 100
		/// and factor 1.5 give zoom 150, with fractions truncated by the int cast.
		/// </summary>
		private void OnTouchZoomChanging(CefProcessMessage message, CefListValue messageArguments) => WebBrowser.Zoom = (int) (touchZoomBegin * messageArguments.GetNumber(1));

		/// <summary>
		/// Records the zoom at gesture start so later changes scale from it and not from the zoom
		/// already changed.
		/// </summary>
		private void OnTouchZoomBegin(CefProcessMessage message, CefListValue messageArguments) => touchZoomBegin = WebBrowser.Zoom;


		private void OnFrameGotFocus(CefProcessMessage message, CefListValue messageArguments)
		{
			// The focused style class is swapped by script only when scrollbar animation is off.
			if (!WebBrowser.UseScrollbarAnimation)
			{
				ExecuteJavaScriptWithTest("var container = document.getElementById('scroll_container'); if (container) container.className = 'scroll_container_focused'");
			}
		}

		private void OnFrameLostFocus(CefProcessMessage message, CefListValue messageArguments)
		{
			if (!WebBrowser.UseScrollbarAnimation)
			{
				ExecuteJavaScriptWithTest("var container = document.getElementById('scroll_container'); if (container) container.className = ''");
			}
		}

		private void OnConversationModeChanged(CefProcessMessage message, CefListValue messageArguments)
		{
			bool isConversationMode = messageArguments.GetBool(1);

		    // Conversation mode turns scrollbar animation off, which in turn lets the focus
		    // handlers above restyle the scroll container.
		    webBrowser.UseScrollbarAnimation = !isConversationMode;
		}
	}
}
