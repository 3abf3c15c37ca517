/*
 * Builds the HTML header and the JavaScript that show one mail message in the embedded browser
 * view of this control. insertMessage registers the mail with the msg protocol and stores it in
 * messages under the returned id. getHtmlForMessage then reads that entry, looks up the sender's
 * contact, prepares an avatar image in MailImageCache and calls composeHeaderHtml, which uses
 * createRecipientsLinks and getDateText. insertMessage adds script calls for reply, forward and
 * folder info, for attachment loading and for S/MIME state, and joins them after an insertMail
 * call that carries the header HTML. Links with info:, action: and mailto: targets, and the inline
 * handlers, call page script functions by name.
 */
#region Using Directives

using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xilium.CefGlue;

using RenriVel;
using RenriVel.UI;
using RenriVel.Utils;
using RenriVel.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Mail;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Attachments;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;

#endregion

namespace RenriVel.UI.Controls {
	/// <summary>
	/// Allows viewing of messages.
	/// </summary>
	public partial class controlMessageDetail : UserControl, IUIDispatcher, UI.Categories.ICategoryGroupEditable {
        /// <summary>
        /// Compose email header for current message
        /// </summary>
        string composeHeaderHtml(IMail mail, MailItem mailItem, string messageId, string avatarUrl) {
			// An empty result means the To list had no entries, so a placeholder link with an
			// empty href is shown instead.
			string toContent = createRecipientsLinks(mail.Envelope.To.ToArray(), "to");

			if (string.IsNullOrEmpty(toContent))
               toContent = string.Format("<a href=''>{0}</a>", Resources.UI.Controls_base.UndisclosedRecipients);
            
            // The single sender is wrapped in a one-element array so the same link builder and
            // "from" class are used as for the recipient lists.
            string fromContent = createRecipientsLinks(new[] { mail.Envelope.From }, "from");

            // The localized question takes three placeholders: {0} is an empty language span, and
            // {1} and {2} are the translate-now and translate-never links. Each link's href
            // carries messageId so the click can be routed back to this message.
            string translateContent = string.Format(Resources.UI.Controls_base.TranslateMessageQuestion,
				"<span class='info_language'></span>",
				string.Format("<a href='info:translate_now/{0}'>{1}</a>", messageId, Resources.UI.Controls_base.TranslateNow),
				string.Format("<a href='info:translate_never/{0}'>{1}</a>", messageId, Resources.UI.Controls_base.TranslateNever)
			);

			string translatedContent = string.Format(Resources.UI.Controls_base.TranslatedMessage,
				string.Format("<a href='info:translate_original/{0}'>{1}</a>", messageId, Resources.UI.Controls_base.ShowOriginal));

            // Every section here carries the additional_info class and is filled in or shown later
            // by script. The placeholders are positional: {0} is messageId and is reused in every
            // info: link, {12} is shared by the signature and encryption warnings, and {22} and
            // {23} are the translate blocks passed last. Adding a placeholder means keeping the
            // argument list in exactly this order.
            string additionalInfoPanel = string.Format(
				@"
				<div class='additional_info info_signed_encrypted'>
					<div class='image_sign'></div>
					<div class='info_content'>
						<span class='additional_info info_signed'><a href='info:signed_by/{0}'>{1}</a></span> 
						<span class='info_signed_by'></span>
						<span class='additional_info info_and_encrypted'>{2}</span>
						<span class='additional_info info_message_encrypted'>{3}</span>
						<span class='additional_info info_encrypted'><a href='info:encrypted/{0}'>{4}</a></span>
					</div>
				</div>
				<div class='additional_info info_additional'><div class='image_info'></div><div class='info_content'></div></div>
				<div class='additional_info info_receipt'>
					<div class='image_info'></div>
					<div class='info_content'>
						{5}
						<a href='info:receipt_send/{0}'>{6}</a>
						{7}
						<a href='info:receipt_dismiss/{0}'>{8}</a>.
					</div></div>
				<div class='additional_info info_translate'>
					<div class='image_translate'></div>
					<div class='info_content'>
						{22}
					</div></div>
				<div class='additional_info info_translated'>
					<div class='image_translate'></div>
					<div class='info_content'>
						{23}
					</div></div>
				<div class='additional_info info_unsubscribe'><div class='image_info'></div><div class='info_content'><a href='info:unsubscribe/{0}'>{9}</a> {10}.</div></div>
				<div class='additional_info info_signature_warning'><div class='image_warning'></div><div class='info_content'><a href='info:signature_warning/{0}'>{11}</a> {12}</div></div>
				<div class='additional_info info_encryption_warning'><div class='image_warning'></div><div class='info_content'><a href='info:encryption_warning/{0}'>{13}</a> {12}</div></div>
				<div class='additional_info info_unsafe_content'>
					<div class='image_warning'></div>
					<div class='info_content'><a href='info:unsafe/{0}'>{14}</a> {15} <a href='info:unsafe_always/{0}'>{16}</a>. {17}</div>
				</div>
				<div class='additional_info info_download_message'><div class='image_warning'></div><div class='info_content'><a href='info:download/{0}'>{18}</a>. {19}</div></div>
				<div class='additional_info info_download_next_time'>{20}</div>
				<div class='additional_info attachments_loading'>{21}</div>
				<div class='additional_info attachments'><div class='attachments_container' oncontextmenu=""attachmentContextMenu('{0}'); event.stopPropagation(); return false; ""></div></div>",
				messageId, 
				Resources.UI.Controls_base.SignedBy2,
				Resources.UI.Controls_base.And2,
                Resources.UI.Controls_base.ThisMessageIs,
				Resources.UI.Controls_base.Encrypted,
				Resources.UI.Controls_base.TheSenderRequestedReadReceipt,
				Resources.UI.Controls_base.SendReadReceipt,
				Resources.UI.Controls_base.Or,
                Resources.UI.Controls_base.DoNotShowItAgain,
                Resources.UI.Controls_base.Unsubscribe,
                Resources.UI.Controls_base.FromReceivingTheseMessages,
                Resources.UI.Controls_base.Signature,
                Resources.UI.Controls_base.HasProblem,
                Resources.UI.Controls_base.Encryption,
                Resources.UI.Controls_base.DownloadPictures,
				Resources.UI.Controls_base.Or,
                Resources.UI.Controls_base.AlwaysDownloadPictures,
                Resources.UI.Controls_base.ToPreservePrivacy,
				Resources.UI.Controls_base.DownloadMessage,
				Resources.UI.Controls_base.MessageWasNotDownloaded,
				Resources.UI.Controls_base.MessageWillBeDownloaded,
				Resources.UI.Controls_base.LoadingAttachments, translateContent, translatedContent);

            // {15} is messageId, used by the context menu, reply and action menu handlers, and
            // {14} places the panel above inside a container that starts hidden. {17} to {20} are
            // either a display:block style or empty, so each action icon shows only when its
            // condition holds; the importance icon uses {20} and the attachment icon {19},
            // matching the argument order. When mailItem is null there is no draft prefix and the
            // unread, flag and attachment icons stay hidden. Importance is read from the envelope,
            // so it does not depend on mailItem.
            return string.Format(
				@"
			<div class='header header_gray' oncontextmenu=""headerContextMenu('{15}'); event.stopPropagation(); return false"">
				<div style='float:left; height: {0}px'>
					<img src='{1}' class='avatar' onerror='this.style.visibility = ""hidden""'/>
					<div class='onlineStatus onlineStatus_gray'></div>
				</div>
				<div style='padding-left: calc({0}px + 10px); padding-top: 10px' class='header_text'>
					<span class='date_text'><span class='draft_text'>{16}</span>{2}</span>
					<span class='from'>{3} {4}</span><br/>
					<div class='mail_actions'>
						<div class='actions_left'>
							<div class='action_unread' {17}></div>
							<div class='action_flag' {18}></div>
							<div class='action_importance' {20}></div>
							<div class='action_attachment' {19}></div>
						</div>
						<div class='actions_right'>
							<div class='action_reply_arrow' onclick=""window.location='action:reply/{15}'""></div>
							<div class='action_down_arrow' onclick=""var rect = this.getBoundingClientRect(); actionContextMenu('{15}', rect.left, rect.top, rect.width, rect.height)""></div>
						</div>
					</div>
					<span class='addresses_collapsed'>
						<span class='addresses_to_text'>{5} </span>
						<span class='addresses_to'>{6}</span>
						<span class='addresses_cc_text'>{7} </span>
						<span class='addresses_cc'>{8}</span>
						<a href='' class='address_expand'>
							<span class='count_cc'></span><span class='people_cc'>{11}</span>
						</a>
						<span class='addresses_bcc_text'>{9} </span>
						<span class='addresses_bcc'>{10}</span>
						<a href='' class='address_expand'>
							<span class='count_bcc'></span><span class='people_bcc'>{11}</span>
						</a>
						<span class='other'>
							<span>and other</span>
							<a href='' class='address_expand'>
								<span class='count'></span><span class='people'>{11}</span>
							</a>
						</span>
					</span>
					<div class='addresses_expanded' style='display: none'>
						<div class='addresses_to_text' style='float: left'>{5}&nbsp;</div>
						<div class='addresses_to expanded_address_container'></div>
						<div class='addresses_cc_text' style='float: left'>{12}&nbsp;</div>
						<div class='addresses_cc expanded_address_container'></div>
						<div class='addresses_bcc_text' style='float: left'>{13}&nbsp;</div>
						<div class='addresses_bcc expanded_address_container'></div>
					</div>
				</div>
				<div style='clear: both; height: 10px; '></div>
				<div class='additional_info_container' style='display: none'>{14}</div>
			</div>",
               AVATAR_SIZE,
				avatarUrl, getDateText(mail),
				Resources.UI.Controls_base.From2, fromContent,
				Resources.UI.Controls_base.To3, toContent,
				Resources.UI.Controls_base.AndCopyTo, createRecipientsLinks(mail.Envelope.CC.ToArray(), "cc"),
				Resources.UI.Controls_base.AndBccTo, createRecipientsLinks(mail.Envelope.Bcc.ToArray(), "bcc"),
				Resources.UI.Controls_base.People, Resources.UI.Controls_base.CopyTo, Resources.UI.Controls_base.BccTo,
				additionalInfoPanel, messageId, 
				(mailItem != null && mailItem.IsDraft) ? string.Format("[{0}] ", Resources.UI.Controls_base.Draft) : "",
				(mailItem != null && mailItem.IsUnread)? "style='display: block'" : "",
				(mailItem != null && mailItem.Flagged)? "style = 'display: block'" : "",
				(mailItem != null && mailItem.HasAttachments)? "style = 'display: block'" : "",
				(mail.Envelope.Importance == MailImportance.High)? "style = 'display: block'" : ""
			);
		}

		/// <summary>
		/// DateTime.MinValue is treated as a missing date and gives the NoDate text. Otherwise the
		/// origination date is converted to local time; a message from today shows only the long
		/// time, and any other day shows an abbreviated weekday name, the short date and the short
		/// time.
		/// </summary>
		private static string getDateText(IMail mail) {
            string dateStr;
            if (mail.Envelope.OriginationDate == DateTime.MinValue)
                dateStr = Resources.UI.Controls_base.NoDate;
            else
            {
                DateTime dt = mail.Envelope.OriginationDate;
                dt = dt.ToLocalTime();

                // The local calendar date of the message is compared with the local date of the
                // current clock.
                if (dt.Date == DateTime.Now.Date)
                {
                    dt = mail.Envelope.OriginationDate;
                    dt = dt.ToLocalTime();
                    dateStr = dt.ToLongTimeString();
                }
                else
                {
                    dt = mail.Envelope.OriginationDate;
                    DateTime dLocal = dt.ToLocalTime();
                    dateStr = String.Format("{0:ddd} {1} {2}", dLocal, dLocal.ToShortDateString(), dLocal.ToShortTimeString());
                }
            }

            return dateStr;
		}

		/// <summary>
		/// Converts message recipient array collection into sting of html code.
		/// </summary>
		/// <param name="addressCollection">Array of message recipients.</param>
		/// <param name="classId">Message recipient type ('cc', 'bcc' or 'to')</param>
		/// <returns>Sting of html code.</returns>
		string createRecipientsLinks(MailAddress[] addressCollection, string classId) {
            // With the ShowEmailAddressInHeader setting (default false) each address uses its
            // display string; otherwise it uses the short string.
            bool showEmail = Program.Settings.GetValue("ShowEmailAddressInHeader", false);
            StringBuilder recipients = new StringBuilder();

            foreach (MailAddress address in addressCollection) {
                // The comma separator is added only before the second and later entries. An empty
                // array yields an empty string, which composeHeaderHtml takes to mean there are no
                // To recipients.
                if (recipients.Length > 0)
                    recipients.Append("<span>, </span>");


                string addressStr = showEmail ? address.ToDisplayString() : address.ToShortString();
                // The raw address is HTML-encoded for the mailto href and the visible text is
                // escaped with HtmlEscape. classId becomes the CSS class, which marks each link as
                // to, from, cc or bcc in the page.
                recipients.Append(string.Format(@"
					<a href='mailto:{0}' class='{1}' 
					onmouseEnter='this.f = contactMailEnter; this.f()' 
					onmouseLeave='contactMailLeave()' 
					onclick='this.f = contactClick; this.f(); return false;'
					ondblclick='window.location = this.href;'
					oncontextmenu='this.f = addressContextMenu; this.f()'>{2}</a>", System.Net.WebUtility.HtmlEncode(address.Address), classId, RenriVel.Utils.Text.HtmlEscape(addressStr)));
            }

            return recipients.ToString();
		}

		/// <summary>
		/// Generates javascript code and html that is used to view message on ExplorerBar
		/// </summary>
		/// <param name="messageId">Message ID</param>
		/// <param name="html">Message in html.</param>
		/// <param name="javaScript">Message in javascript.</param>
		private void getHtmlForMessage(string messageId, out string html, out string javaScript) {
            html = String.Empty;
            javaScript = String.Empty;
            // messageId must already be a key in messages; insertMessage adds it just before
            // calling this method.
            MailInfo info = messages[messageId];

            StringBuilder sb = new StringBuilder();
            string email = info.Mail.Envelope.From.Address;

            ContactItem contact;
            // Contact lookups are cached per sender address in currentContacts, so later messages
            // from the same sender skip findContact.
            if (!currentContacts.TryGetValue(email, out contact))
            {
                contact = findContact(email);
                currentContacts.Add(email, contact);
            }
			
			string avatarTag;

			//try to get user avatar
			string avatarId = null;
			Image avatarImage = null;
            bool photoExists = false;

			// Avatars are cached under "avatar_" plus the sender address. If that id is already in
			// the cache, the contact's avatar data is not decoded again.
			if (contact != null) {
                avatarId = "avatar_" + email;

                if (MailImageCache.ContainsKey(avatarId))
                    photoExists = true;
                else
                    avatarImage = RenriVel.UI.AvatarHelper.FromData(contact.Avatar);
            }

            // When there is no contact, or its avatar could not be turned into an image, the
            // shared "avatar_empty" id is used. The gray default picture is loaded only if that id
            // is not cached yet.
            if (contact == null || (!photoExists && avatarImage == null))
            {
                avatarId = "avatar_empty";
                if (!MailImageCache.ContainsKey(avatarId))
                    avatarImage = Properties.Resources.user_gray;
			}

			// Only a newly loaded image reaches this point. It is scaled from AVATAR_SIZE by the
			// display scale, cropped to a square of that size and stored, so later messages reuse
			// the cached copy.
			if (avatarImage != null)
            {
                int size = AVATAR_SIZE;
                int scaledSize = RenriVel.Common.UI.DisplaySettingsManager.Instance.Scale(size);
                Image image = PaintUtils.CropImageToFit(avatarImage, new Size(scaledSize, scaledSize));
                MailImageCache.AddImage(avatarId, image);
            }

			// The cache URL becomes the img src in the header; the page's onerror handler hides
			// the image if it fails to load.
			avatarTag = MailImageCache.GetImageUrl(avatarId);
            
			sb.AppendLine(composeHeaderHtml(info.Mail, info.MailItem, messageId, avatarTag));

			// de todos os contactos, existem ids de mensageria instantânea?
			RenriVel.IM.OnlineStatus onlineStatus = RenriVel.IM.OnlineStatus.Offline;
			// An online status is worked out only for a known contact that has at least one
			// instant messenger entry, taking the highest status across them.
			if (contact != null && contact.InstantMessengers.Count > 0) {
				onlineStatus = RenriVel.IM.Common.GetHighestIMOnlineStatus(contact);
			}

			// An Offline status produces no script, so the status dot keeps the gray class set in
			// the header HTML.
			if (onlineStatus != RenriVel.IM.OnlineStatus.Offline) {
				Color statusColor = RenriVel.UI.IM.OnlineStatusManager.GetOnlineStatusColor(onlineStatus);
				javaScript = string.Format(
					"updateOnlineStatus('{0}', '{1}'); ",
					RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx.FormatStringForJS(email),
					ColorTranslator.ToHtml(statusColor)
				);
			}

            html = sb.ToString();
		}

		/// <summary>
		/// Adds new message to explorer bar.
		/// </summary>
		/// <param name="messageId">Message ID.</param>
		/// <param name="javascript">Message in javascript.</param>
      private void addMessage(MailInfo info, out string messageId, out string javascript)
      {
         // An index of -1 is passed unchanged into the insertMail script call.
         insertMessage(info, -1, out messageId, out javascript);
      }

		private void insertMessage(MailInfo info, int index, out string messageId, out string javascript) {
			messageId = InternetProtocol.MsgProtocol.AddMessage(info.Mail, info.View, new InternetProtocol.MsgProtocol.ExceptionDelegate(internetProtocol_Exception));
            // This must happen before getHtmlForMessage, which reads the entry back by id.
            messages.Add(messageId, info);

            string javaScript, html;
			getHtmlForMessage(messageId, out html, out javaScript);
            StringBuilder additionalInfo = new StringBuilder();
            string additionalInfoJS = "";

            // add header message info (was replied, forwarded, ...)
            MailItem mailItem = info.MailItem;
            // A ReplyDate or ForwardDate of MinValue means the message was not replied to or
            // forwarded. Each present line, plus the folder path when ShowFolderInHeader is set,
            // is appended after a newline if earlier text exists.
            if (mailItem != null) {
               if (mailItem.ReplyDate != DateTime.MinValue)
                  additionalInfo.Append(string.Format(Resources.UI.Mail.RepliedOnHeader, mailItem.ReplyDate.ToLocalTime().ToString("F")));
               if (mailItem.ForwardDate != DateTime.MinValue) {
                  if (additionalInfo.Length > 0)
                     additionalInfo.Append(Environment.NewLine);
                  additionalInfo.Append(string.Format(Resources.UI.Mail.ForwardedOnHeader, mailItem.ForwardDate.ToLocalTime().ToString("F")));
               }

               if(ShowFolderInHeader && mailItem.Folder != null) {
                  if (additionalInfo.Length > 0)
                     additionalInfo.Append(Environment.NewLine);
                  additionalInfo.Append(string.Format("{0} {1}", Resources.UI.Forms.Folder, mailItem.Folder.DisplayPath));
               }  
            }
				
			// All gathered lines go into a single info_additional section, escaped with
			// FormatStringForJS so they can sit inside a quoted script string.
			if (additionalInfo.Length > 0) {
				additionalInfoJS = string.Format(
					"showAdditionalInfo('{0}', 'info_additional', '{1}');", messageId,
					RenriVel.Common.UI.Controls.CefWebBrowserEx.
					CefWebBrowserEx.FormatStringForJS(additionalInfo.ToString()));
            }
				
			// show attachments
			string attachmentsJS = "";
			// With at least one attachment, the loading section is shown at once and an
			// AttachmentLoader is started. Its results arrive through
			// attachmentLoader_AttachmentLoaded.
			if (info.View.Attachments.Count > 0) {
				attachmentsJS = string.Format(
					"showAdditionalInfo('{0}', 'attachments_loading');", messageId);
				AttachmentLoader attachmentLoader = new AttachmentLoader(info.Mail, info.View, messageId);
				attachmentLoader.AttachmentLoaded += attachmentLoader_AttachmentLoaded;
				attachmentLoader.Load();
			}
				

			string smimeJS = "";

			// For S/MIME mail the control subscribes to state changes to handle later updates, and
			// getSMimeJS supplies the script for the current state.
			SMimeDecoder sMimeDecoder = info.Mail as SMimeDecoder;
			if (sMimeDecoder != null) {
				sMimeDecoder.SMimeInfo.StateChanged += sMimeInfo_StateChanged;
				smimeJS = getSMimeJS(sMimeDecoder, messageId);
			}

			string viewUrl;
			// The ReadInPlaintext setting (default false) selects the viewable-plain path instead
			// of viewable.
			if (Program.Settings.GetValue("ReadInPlaintext", false))
                viewUrl = "msg://" + messageId + "/viewable-plain";
            else                        
                viewUrl = "msg://" + messageId + "/viewable";

			// Braces are doubled to escape them for string.Format. insertMail receives the id,
			// view URL, sender address, header HTML and index, followed by the online-status,
			// additional-info, attachment and S/MIME scripts in that order.
			javascript = string.Format(@"
				(typeof(insertMail) !== 'undefined')
				{{
					insertMail('{0}', '{1}', '{2}', '{3}', {4}); 
					{5} {6} {7} {8} }}",
				messageId, viewUrl, RenriVel.Common.UI.Controls.
								CefWebBrowserEx.
								CefWebBrowserEx.FormatStringForJS(info.Mail.Envelope.From.Address), 
							RenriVel.Common.UI.Controls.
								CefWebBrowserEx.
								CefWebBrowserEx.FormatStringForJS(html),
							index,
				javaScript, additionalInfoJS, attachmentsJS, smimeJS);
		}

	}
}
