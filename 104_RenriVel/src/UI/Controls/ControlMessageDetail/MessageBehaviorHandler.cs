/*
 * Base for per-type message header renderers. The non-generic interface entry points cast the
 * display info to T and hand it to protected virtual hooks that subclasses override. The default
 * rendering fills an HTML template with an avatar URL, header text, hidden additional info and
 * padding, and it always produces empty JavaScript. The static GetContactUrl stores a cropped
 * avatar in the shared mail image cache and returns the URL for it.
 */
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Storage.Application.Contact;
using RenriVel.Common.UI;

namespace RenriVel.UI.Controls.ControlMessageDetail
{
	internal abstract class MessageBehaviorHandler<T> : IMessageBehaviorHandler where T : MessageDisplayInfo
	{
		public void GetHtmlForMessage(MessageDisplayInfo displayInfo, ContactItem contact, string messageId, out string html, out string javaScript)
		{
			// The cast throws InvalidCastException when displayInfo is not a T.
			GetHtmlForMessage((T)displayInfo, contact, messageId, out html, out javaScript);
		}

		/// <summary>
		/// Handles action coming from mail.
		/// </summary>
		/// <param name="displayInfo"></param>
		/// <param name="action">The action.</param>
		/// <param name="messageId">Current message id.</param>
		public void HandleAction(MessageDisplayInfo displayInfo, string action, string messageId)
		{
			HandleAction((T)displayInfo, action, messageId);
		}
		
		protected virtual void HandleAction(T displayInfo, string action, string messageId)
		{}

		protected virtual void GetHtmlForMessage(T displayInfo, ContactItem contact, string messageId, out string html, out string javaScript)
		{
			// Placeholders {4} to {7} take Top, Right, Bottom and Left. With the default padding
			// this gives 8px top, 20px right, 8px bottom and 10px left, inside a 50px-high avatar
			// row.
			html = string.Format(@"
				<div class='header_content' style='padding-top: {4}px; padding-right: {5}px; padding-bottom: {6}px'>
					<div style='height: {0}px;'>
						<img src='{1}' class='avatar' onerror='this.style.visibility = ""hidden""'/>
						<div class='onlineStatus onlineStatus_gray'></div>
					</div>
					<div style='padding-left: {7}px;' class='header_right'>
					{2}
					</div>
				</div>
				<div class='header_clearer'></div>
				<div class='additional_info_container' style='display: none'>{3}</div>", 50, GetContactUrl(contact, displayInfo), ComposeHeaderContent(displayInfo, messageId), ComposeAdditionalInfo(messageId), GetHeaderContentPadding().Top, GetHeaderContentPadding().Right, GetHeaderContentPadding().Bottom, GetHeaderContentPadding().Left);

			javaScript = string.Empty;
		}

		protected virtual Padding GetHeaderContentPadding()
		{
			// The Padding arguments are left, top, right, bottom, so left is 10 and right is 20.
			return new Padding(10, 8, 20, 8);
		}

		protected virtual string ComposeHeaderContent(T info, string messageId)
		{
			return string.Empty;
		}

		protected virtual string ComposeAdditionalInfo(string messageId)
		{
			return string.Empty;
		}

		protected virtual string GetContactUrl(ContactItem contact, MessageDisplayInfo info)
		{
			return string.Empty;
		}
		
		public static string GetContactUrl(ContactItem contact, string contaciId)
		{
			string id = null;
			Image image = null;
			bool imageInCache = false;

			// An avatar already cached under this id is reused and not decoded again.
			if (contact != null)
			{
				id = "avatar_" + contaciId;

				if (Mail.MailImageCache.ContainsKey(id))
				{
					imageInCache = true;
				}
				else
				{
					image = AvatarHelper.FromData(contact.Avatar);
				}
			}
			// If there is no contact, or the contact's avatar could not be decoded, the shared
			// "avatar_empty" entry is used; the gray default image is loaded only if that entry is
			// not cached yet.
			if (contact == null || (!imageInCache && image == null))
			{
				id = "avatar_empty";

				if (!Mail.MailImageCache.ContainsKey(id))
				{
					image = Properties.Resources.user_gray;
				}
			}

			// Only a newly loaded image is cropped to 50 pixels scaled for DPI and added, so
			// cached entries are never replaced here.
			if (image != null)
			{
				int size = 50;
				int hiDpiSize = DisplaySettingsManager.Instance.Scale(size);
				Image croppedImage = PaintUtils.CropImageToFit(image, new Size(hiDpiSize, hiDpiSize));
				Mail.MailImageCache.AddImage(id, croppedImage);
			}

			return Mail.MailImageCache.GetImageUrl(id);
		}
		
	}
}
