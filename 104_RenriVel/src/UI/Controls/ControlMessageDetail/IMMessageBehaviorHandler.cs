/*
 * Renders the header of a chat conversation shown in the message view and handles the chat and
 * translation actions clicked in it. The header shows a date range, then the sender and recipient
 * as action:chat links carrying the message ID; a click on either comes back through HandleAction
 * as the "chat" action. The translation actions update the info banners in the page through
 * JavaScript run on the parent control's browser.
 */
using System.IO;
using System.Linq;
using System.Web;
using RenriVel.Accounts;
using RenriVel.Avatar;
using RenriVel.Emoticons.Emoticons;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.ImageHandlers;
using RenriVel.Filters;
using RenriVel.IM;
using Xilium.CefGlue.WindowsForms;
using HTMLConversion = RenriVel.HtmlConversion.HtmlConversion;

namespace RenriVel.UI.Controls.ControlMessageDetail;

internal class IMMessageBehaviorHandler : MessageBehaviorHandlerBase<IMMessageDisplayInfo>
{
    /// <summary>
    /// Typed as ControlMessageDetail to reach its frame lookup, translation, refresh and browser
    /// members.
    /// </summary>
    ControlMessageDetail parentControl;

    public IMMessageBehaviorHandler(ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache) :
        base(parentControl, avatarManager, avatarCache)
    {
        this.parentControl = parentControl;
    }

    protected override void ComposeHeaderContent(IMMessageDisplayInfo info, string messageId, TextWriter htmlWriter)
    {
        // First and Last throw on an empty sequence, so Messages must hold at least one item.
        ICommunicationItem firstMessage = info.Messages.First();
        ICommunicationItem lastMessage = info.Messages.Last();

        var firstDate = firstMessage.Date.ToLocalTime();
        var lastDate = lastMessage.Date.ToLocalTime();

        string headerDate;

        // A single time is shown when both ends format to the same short time; otherwise a range
        // is shown. For example, a first item at 10:05 and a last at 10:40 give "date 10:05 -
        // 10:40". The date part always comes from the first item.
        if (RenriVel.Utils.DateTimeUtils.ToShortTimeString(firstDate) == RenriVel.Utils.DateTimeUtils.ToShortTimeString(lastDate))
        {
            headerDate = $"{RenriVel.Utils.DateTimeUtils.ToShortDateString(firstDate)} {RenriVel.Utils.DateTimeUtils.ToShortTimeString(firstDate)}";
        }
        else
        {
            headerDate = $"{RenriVel.Utils.DateTimeUtils.ToShortDateString(firstDate)} {RenriVel.Utils.DateTimeUtils.ToShortTimeString(firstDate)} - {RenriVel.Utils.DateTimeUtils.ToShortTimeString(lastDate)}";
        }

        // The resource string is formatted first and the whole result is escaped, so the inserted
        // date is escaped as well.
        string subject = HTMLConversion.HtmlEscape(string.Format(RenriVel.Resources.UI.Controls_base.ChatConversation, headerDate));
        string encodedMessageId = HTMLConversion.HtmlAttributeValueEscape(messageId);
        // Both links are built only when the first item is an IMMessage; otherwise the labels
        // appear with no names. For an incoming first item, from is UserUIN and to is the own
        // account name.
        string fromAddress = firstMessage is IMMessage imm ? $"<a href='action:chat/{encodedMessageId}'>{HTMLConversion.HtmlEscape(imm.UserUIN)}</a>" : "";
        string toAddress = firstMessage is IMMessage imm1 ? $"<a href='action:chat/{encodedMessageId}'>{HTMLConversion.HtmlEscape(imm1.Account.Configuration.AccountName)}</a>" : "";

        // For an outgoing first item the two links are swapped, so the own account shows as the
        // sender.
        if (!firstMessage.IsIncoming)
        {
            (toAddress, fromAddress) = (fromAddress, toAddress);
        }

        htmlWriter.Write("<div class='communication_subject'>");
        htmlWriter.Write(subject);
        htmlWriter.WriteLine("</div>");

        htmlWriter.WriteLine("<div class='first-line'>");

        htmlWriter.WriteLine("<span class='from'>");
        HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, RenriVel.Resources.UI.Controls_base.From2);
        htmlWriter.Write(" ");
        htmlWriter.Write(fromAddress);
        htmlWriter.WriteLine("</span>");

        htmlWriter.Write("<span class='date_text'>");
        // This date comes from the display info's envelope, not from the items.
        htmlWriter.Write(RenriVel.Utils.DateTimeUtils.ToUIString(info.Mail.Envelope.OriginationDate.ToLocalTime()));
        htmlWriter.WriteLine("</span>");
        htmlWriter.WriteLine("</div>");

        HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, RenriVel.Resources.UI.Controls_base.To3);
        htmlWriter.Write(" ");
        htmlWriter.Write(toAddress);
    }

    /// <summary>
    /// Delegates to the base overload with the envelope's sender.
    /// </summary>
    public override string GetContactUrl(ContactItem contact, CommonMessageDisplayInfo info)
    {
        return GetContactUrl(contact, info.Mail.Envelope.From.Address, info.Mail.Envelope.From);
    }

    protected override void HandleAction(IMMessageDisplayInfo displayInfo, string action, string messageId)
    {
        if (action == "chat")
        {
            // The chat opens with the first item's account and channel; without a channel nothing
            // happens.
            if (displayInfo.Messages.First() is IMMessage imMessage)
            {
                if (imMessage.Channel != null)
                {
                    IMManager.Instance.StartChat(parentControl, imMessage.Account, imMessage.Channel, null, false);
                }
            }
        }
        else if (action == "translate_now")
        {
            // Starts true, so when no language was detected or no frame is found, the banner still
            // switches from the offer to the translating notice.
            bool success = true;

            if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
            {
                var frame = parentControl.getFrameByMessageId(messageId);
                if (frame != null)
                {
                    success = parentControl.translateFrameContent(frame, displayInfo.DetectedLanguage, displayInfo.TranslationTargetLanguage, messageId);
                }
            }

            if (success)
            {
                // The message ID is JavaScript-encoded before it is placed inside the
                // single-quoted script arguments.
                parentControl.WebBrowser.ExecuteJavaScript(@$"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId,false)}', 'info_translate');showAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId,false)}', 'info_translating');");
            }
        }
        else if (action == "translate_never")
        {
            if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
            {
                // Stores a Never choice for the detected language. The offer banner is hidden even
                // when no language was detected.
                TranslateDefaultActions.SetTranslateAction(displayInfo.DetectedLanguage, TranslateDefaultActions.TranslateActionType.Never);
            }

            parentControl.WebBrowser.ExecuteJavaScript(@$"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId,false)}', 'info_translate');");
        }
        else if (action == "translate_original")
        {
            if (displayInfo.Translation != null)
            {
                // Hiding the translation and clearing both load flags makes RefreshMessage treat
                // the message as not yet loaded.
                displayInfo.Translation.Show = false;
            }
            displayInfo.IsLoaded = false;
            displayInfo.CloudAttachmentsLoaded = false;
            parentControl.RefreshMessage(displayInfo);
            parentControl.WebBrowser.ExecuteJavaScript(@$"hideAdditionalInfo('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId,false)}', 'info_translated');");
        }
    }
}
