/*
 * Writes the HTML header of a message detail and receives its actions for one kind of display info
 * T. The public methods cast the general display info to T, which throws on a mismatch, and
 * forward to protected virtuals that subclasses override. The header holds an avatar, a center
 * section and a right section. Avatar URLs come from StoreToCache, which reuses one image key per
 * sender address from the shared cache and registers an avatar image with the image protocol only
 * when its key is missing.
 */
namespace RenriVel.UI.Controls.ControlMessageDetail;

using System.Drawing;
using System.IO;
using System.Text;
using RenriVel.Avatar;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.MailDetail;

internal abstract class MessageBehaviorHandlerBase<T> : IMessageBehaviorHandler where T : CommonMessageDisplayInfo
{
	private readonly DesktopAvatarManager avatarManager;
	private readonly System.Windows.Forms.Control parentControl;
	private readonly MessageAvatarCache avatarCache;

	public MessageBehaviorHandlerBase(System.Windows.Forms.Control parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache)
	{
		this.parentControl = parentControl;
		this.avatarManager = avatarManager;
		this.avatarCache = avatarCache;
	}

	public void GetHtmlForMessageHeader(CommonMessageDisplayInfo displayInfo, ContactItem contact, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder)
	{
		GetHtmlForMessageHeader((T)displayInfo, contact, messageId, htmlWriter, javaScriptBuilder);
	}
	public void GetHtmlForMessageHeader(CommonMessageDisplayInfo displayInfo, ContactItem contact, string messageId, StringBuilder htmlbuilder, StringBuilder javaScriptBuilder)
	{
		// Wraps the builder in a StringWriter so both overloads share the TextWriter path.
		GetHtmlForMessageHeader((T)displayInfo, contact, messageId, new StringWriter(htmlbuilder), javaScriptBuilder);
	}

	public void HandleAction(CommonMessageDisplayInfo displayInfo, string action, string messageId)
	{
		HandleAction((T)displayInfo, action, messageId);
	}

	protected virtual void HandleAction(T displayInfo, string action, string messageId)
	{
	}

	/// <summary>
	/// When avatars are turned off, the container is only hidden with an inline style; the avatar
	/// is still resolved and the img tag is still written.
	/// </summary>
	protected virtual void GetHtmlForMessageHeader(T displayInfo, ContactItem contact, string messageId, TextWriter htmlWriter, StringBuilder javaScriptBuilder)
	{
		htmlWriter.WriteLine("<div class='header_content'>");

		htmlWriter.Write("\t<div class='avatar_container' style='");
		htmlWriter.Write(Program.Settings.ShowAvatarsInMessageDetail ? string.Empty : "display: none");
		htmlWriter.WriteLine("'>");

		htmlWriter.Write("\t\t<img src='");
		RenriVel.HtmlConversion.HtmlConversion.WriteAsEscapedHtmlAttributeValue(htmlWriter, GetContactUrl(contact, displayInfo));
		// If the image URL fails to load, the broken image is hidden instead of being shown.
		htmlWriter.Write("' class='avatar' onerror='this.style.visibility = \"hidden\"' alt='");
		RenriVel.HtmlConversion.HtmlConversion.WriteAsEscapedHtmlAttributeValue(htmlWriter, Resources.UI_base.Avatar);
		htmlWriter.WriteLine("'/>");

		htmlWriter.WriteLine("\t\t<div class='onlineStatus onlineStatus_gray'></div>");
		htmlWriter.WriteLine("\t</div>");
		htmlWriter.WriteLine("\t<div class='header_center'>");
		ComposeHeaderContent(displayInfo, messageId, htmlWriter);
		htmlWriter.WriteLine("\t</div>");
		htmlWriter.WriteLine("\t<div class='header_right'>");
		ComposeHeaderRightContent(displayInfo, messageId, htmlWriter);
		htmlWriter.WriteLine("\t</div>");
		htmlWriter.WriteLine("</div>");
	}

	protected virtual void ComposeHeaderContent(T info, string messageId, TextWriter htmlWriter)
	{
	}

	/// <summary>
	/// Theme toggle. The click handler flips the checkbox itself, stops the event from going
	/// further, and calls themeSwitched with the escaped message id and the new state only if the
	/// page defines that function.
	/// </summary>
	protected virtual void ComposeHeaderRightContent(T info, string messageId, TextWriter htmlWriter)
	{
		htmlWriter.Write(@"
				<label class='switch' onclick='this.firstElementChild.checked = !this.firstElementChild.checked; event.preventDefault(); event.cancelBubble = true; event.stopPropagation(); if (typeof themeSwitched !== ""undefined"") themeSwitched(""");
		RenriVel.HtmlConversion.HtmlConversion.WriteAsEscapedHtmlAttributeValue(htmlWriter, messageId);
		htmlWriter.WriteLine(@""", this.firstElementChild.checked);'>
				  <input type='checkbox' checked=true>
				  <span class='slider round'></span>
						<div class='theme_switcher'>
						<div class='theme_switcher_icon theme_switcher_light'></div><div class='theme_switcher_icon theme_switcher_dark'></div>
					</div>
				</label>");
	}

	/// <summary>
	/// The default gives no avatar URL. Subclasses override this and call the protected overload
	/// below.
	/// </summary>
	public virtual string GetContactUrl(ContactItem contact, CommonMessageDisplayInfo info)
	{
		return string.Empty;
	}

	protected string GetContactUrl(ContactItem contact, string contactId, MailAddress from)
	{
		string imageKey = StoreToCache(contact, contactId, from);
		return InternetProtocol.ImageProtocol.GetImageUrl(imageKey, Size.Empty, false);
	}

	/// <summary>
	/// Keyed by sender address. Example: the first header for a@x misses the cache, builds the
	/// avatar with its fallback, adds its image at AvatarSize unless the protocol already has that
	/// key, and stores the key. A later header for a@x returns the stored key without building
	/// anything.
	/// </summary>
	private string StoreToCache(ContactItem contact, string contactId, MailAddress from)
	{
		bool stored = this.avatarCache.TryGetValue(from.Address, out string storedKey);

		if (stored == false)
		{
			UIAvatar avatar = AvatarHelper.GetAvatarWithFallback(contact, from.Address, avatarManager, from.Name);

			if (InternetProtocol.ImageProtocol.ContainsKey(avatar.Key) == false)
			{
				InternetProtocol.ImageProtocol.AddImage(avatar.Key, avatar.GetImage(this.avatarCache.AvatarSize));
			}

			storedKey = avatar.Key;
			this.avatarCache.Store(from.Address, storedKey);
		}

		return storedKey;
	}
}
