/*
 * Builds the header markup of a shown e-mail and carries out the "info:" actions of its notice
 * bars, as the mail-specific handler of the shared message behavior base. ComposeHeaderContent
 * writes escaped HTML for the sender, the date, the recipients and, in one detail variant, the
 * folder. HandleAction switches on the action name. Most cases set a display flag on the
 * MailDisplayInfo, rebuild the message through the parent's RefreshMessage and hide the bar by
 * page script. The rest hand the mail to members of the parent control.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RenriVel.Avatar;
using RenriVel.Contact;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.MailDetail;
using HTMLConversion = RenriVel.HtmlConversion.HtmlConversion;

namespace RenriVel.UI.Controls.ControlMessageDetail;

/// <summary>
/// Header and notice-bar actions of an e-mail in the detail view: the header shows the sender, the
/// date and the recipients; the "info:" links of the notice bars (read receipt, unsafe content,
/// tracking pixel, unsubscribe, download, translation, note) come here.
/// </summary>
internal class MailBehaviorHandler : MessageBehaviorHandlerBase<MailDisplayInfo>
{
    /// <summary>
    /// Kept as the concrete detail type because the actions call its internal members (frame
    /// lookup, translation, download) and its browser.
    /// </summary>
    private readonly ControlMessageDetail parentControl;

    public MailBehaviorHandler(ControlMessageDetail parentControl, DesktopAvatarManager avatarManager, MessageAvatarCache avatarCache) :
        base(parentControl, avatarManager, avatarCache)
    {
        this.parentControl = parentControl;
    }

    /// <summary>
    /// Writes the sender with the date on the first line, then the To and Cc recipients; each
    /// address is a mailto link showing its name (or the address when it has none).
    /// </summary>
    protected override void ComposeHeaderContent(MailDisplayInfo info, string messageId, TextWriter htmlWriter)
    {
        IMailEnvelope envelope = info.MailEnvelope;

        htmlWriter.WriteLine("<div class='first-line'>");

        htmlWriter.WriteLine("<span class='from'>");
        HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, RenriVel.Resources.UI.Controls_base.From2);
        htmlWriter.Write(" ");
        // With no sender an empty sequence is passed, so the "From" label stands with no link
        // after it.
        writeAddresses(htmlWriter, envelope.From != null ? new[] { envelope.From } : Enumerable.Empty<MailAddress>());
        htmlWriter.WriteLine("</span>");

        htmlWriter.Write("<span class='date_text'>");
        // The origination date is shown in local time.
        htmlWriter.Write(RenriVel.Utils.DateTimeUtils.ToUIString(envelope.OriginationDate.ToLocalTime()));
        htmlWriter.WriteLine("</span>");
        htmlWriter.WriteLine("</div>");

        // The To and Cc lines are left out entirely when their list is null or empty.
        if (envelope.To != null && envelope.To.Any())
        {
            htmlWriter.Write("<div class='to'>");
            HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, RenriVel.Resources.UI.Controls_base.To3);
            htmlWriter.Write(" ");
            writeAddresses(htmlWriter, envelope.To);
            htmlWriter.WriteLine("</div>");
        }

        if (envelope.CC != null && envelope.CC.Any())
        {
            // Unlike the other labels, "Cc:" is fixed text and is not taken from the resources.
            htmlWriter.Write("<div class='cc'>Cc: ");
            writeAddresses(htmlWriter, envelope.CC);
            htmlWriter.WriteLine("</div>");
        }

        // The balloon detail names the folder of the mail under the recipients.
        if (parentControl is ControlMailDetail { ShowFolderInHeader: true } && info.MailItem?.Folder != null)
        {
            htmlWriter.Write("<div class='folder'>");
            HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, string.Format("{0} {1}", RenriVel.Resources.UI.Forms.Folder, info.MailItem.Folder.DisplayPath));
            htmlWriter.WriteLine("</div>");
        }
    }

    /// <summary>
    /// Writes ", " before every address but the first, so an empty list writes nothing. For
    /// example, "Ann &lt;a@x&gt;" and a nameless "b@y" become two mailto links showing "Ann" and
    /// "b@y". The address is escaped as an attribute value because it sits inside single quotes.
    /// </summary>
    private static void writeAddresses(TextWriter htmlWriter, IEnumerable<MailAddress> addresses)
    {
        bool first = true;
        foreach (MailAddress address in addresses)
        {
            if (!first)
            {
                htmlWriter.Write(", ");
            }
            first = false;

            htmlWriter.Write("<a href='mailto:");
            HTMLConversion.WriteAsEscapedHtmlAttributeValue(htmlWriter, address.Address);
            htmlWriter.Write("'>");
            HTMLConversion.WriteAsHtmlEscapedString(htmlWriter, string.IsNullOrEmpty(address.Name) ? address.Address : address.Name);
            htmlWriter.Write("</a>");
        }
    }

    public override string GetContactUrl(ContactItem contact, CommonMessageDisplayInfo info)
    {
        // The contact link is based on the sender address; a mail without a sender gives an empty
        // string.
        MailAddress from = info.Mail.Envelope.From;
        return from == null ? string.Empty : GetContactUrl(contact, from.Address, from);
    }

    protected override void HandleAction(MailDisplayInfo displayInfo, string action, string messageId)
    {
        // Encoded as JavaScript string content because the id is placed inside single quotes in
        // every script call below.
        string encodedMessageId = JsUtils.JavaScriptStringEncodeNoXmlEmbed(messageId, false);

        void hideInfo(string infoClass)
        {
            parentControl.WebBrowser.ExecuteJavaScript($"hideAdditionalInfo('{encodedMessageId}', '{infoClass}');");
        }

        // The loaded flags are cleared so RefreshMessage builds the body again with the new
        // display choice.
        void reload()
        {
            displayInfo.IsLoaded = false;
            displayInfo.CloudAttachmentsLoaded = false;
            parentControl.RefreshMessage(displayInfo);
        }

        // An action name not listed here falls through and does nothing.
        switch (action)
        {
            case "unsafe":
                displayInfo.DisplayUnsafeContent = true;
                reload();
                hideInfo("info_unsafe_content");
                break;

            case "unsafe_always":
            {
                // The sender goes to the safe senders, so later messages from it show their
                // content at once.
                MailAddress from = displayInfo.MailEnvelope.From;
                // Without a sender or a safe-senders folder, nothing is stored and only this
                // message shows its content.
                if (from != null && Program.AccountManager.UnsafeContentWhitelistFolder is { } whitelist)
                {
                    IContact contact = new ContactComposer(ContactType.Contact);
                    // The new contact holds just the sender's address, with empty extra fields.
                    contact.Emails.Add(new ContactEmail(from, string.Empty, string.Empty, 1));
                    whitelist.ContactItems.Add(new ContactItem(contact));
                }
                // The same steps as "unsafe" follow, so this message is shown at once as well.
                displayInfo.DisplayUnsafeContent = true;
                reload();
                hideInfo("info_unsafe_content");
                break;
            }

            case "tracking_pixel":
                displayInfo.DisplayTrackingPixel = true;
                reload();
                hideInfo("info_tracking_pixel");
                break;

            case "encryption_password":
                // Setting it decodes the message again, asking for the password.
                displayInfo.AskForEncryptionPassword = true;
                reload();
                break;

            case "receipt_send":
                if (displayInfo.MailItem != null)
                {
                    // The bar is hidden before the receipt is sent, so it is gone even if sending
                    // takes time.
                    hideInfo("info_receipt");
                    parentControl.SendReadReceipt(displayInfo.MailItem, messageId);
                }
                break;

            case "receipt_dismiss":
                if (displayInfo.MailItem != null)
                {
                    hideInfo("info_receipt");
                    // Marked as sent, so the request is not shown again.
                    displayInfo.MailItem.Flags |= MailFlags.DispositionNotified;
                }
                break;

            case "unsubscribe":
                if (displayInfo.MailItem != null)
                {
                    // This case and the two after it hand the stored mail to the parent. They are
                    // skipped when the display info has no MailItem.
                    parentControl.Unsubscribe(displayInfo.MailItem, messageId);
                }
                break;

            case "download":
                if (displayInfo.MailItem != null)
                {
                    parentControl.downloadMessage(displayInfo.MailItem, messageId);
                }
                break;

            case "edit_note":
                if (displayInfo.MailItem != null)
                {
                    parentControl.EditNote(displayInfo.MailItem);
                }
                break;

            case "translate_now":
            {
                // Starts as true, so a missing language or a missing frame still switches the bar.
                // Only a false result from the translation leaves both bars as they are.
                bool success = true;

                // Without a detected language nothing is translated, but the bar still switches
                // to "translating".
                if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
                {
                    var frame = parentControl.getFrameByMessageId(messageId);
                    if (frame != null)
                    {
                        // The frame is looked up by the message id its URL carries. The result of
                        // translateFrameContent decides whether the bar changes.
                        success = parentControl.translateFrameContent(frame, displayInfo.DetectedLanguage, displayInfo.TranslationTargetLanguage, messageId);
                    }
                }

                if (success)
                {
                    // A single script hides the translate offer and shows the "translating" bar
                    // for this message.
                    parentControl.WebBrowser.ExecuteJavaScript($"hideAdditionalInfo('{encodedMessageId}', 'info_translate');showAdditionalInfo('{encodedMessageId}', 'info_translating');");
                }
                break;
            }

            case "translate_never":
                if (!string.IsNullOrEmpty(displayInfo.DetectedLanguage))
                {
                    // The "never" choice is stored per detected language; the bar is hidden even
                    // when no language was detected.
                    TranslateDefaultActions.SetTranslateAction(displayInfo.DetectedLanguage, TranslateDefaultActions.TranslateActionType.Never);
                }
                hideInfo("info_translate");
                break;

            case "translate_original":
                if (displayInfo.Translation != null)
                {
                    // With Show off, the rebuild shows the original text. The reload runs even
                    // when there is no translation.
                    displayInfo.Translation.Show = false;
                }
                reload();
                hideInfo("info_translated");
                break;
        }
    }
}
