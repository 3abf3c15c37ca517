/*
 * Turns a run of chat items into a synthetic mail so the mail viewer can show it. The envelope
 * carries the first item's date, an empty subject, invalid addresses and a random message ID. The
 * HTML body uses the chat styling and holds one summary block per item, with a time and a sender
 * caption added whenever the direction changes. The HTML goes into a quoted-printable UTF-8 part
 * inside a multipart/alternative container, which is then wrapped in a MailView.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.IM;
using RenriVel.UI.MailDetail;
using RenriVel.Resources;
using RenriVel.Streams;
using RenriVel.UI.Mail;
using RenriVel.Utils;
using RenriVel.Storage.Application.Mail;
using RenriVel.Accounts;
using Xilium.CefGlue;
using MsgCompose = RenriVel.Mail.MailComposer;

namespace RenriVel.UI.Controls.ControlMessageDetail;

public class IMMessageDisplayInfo : CommonMessageDisplayInfo
{
    readonly IEnumerable<ICommunicationItem> messages;

    public override MessageDisplayInfoType MessageDisplayInfoType => MessageDisplayInfoType.IMMessage;

    public IEnumerable<ICommunicationItem> Messages => messages;

    public override IMail Mail { get; protected set; }

    public ControlMessageDetail Owner { get; protected set; }

    public IMMessageDisplayInfo(ControlMessageDetail owner, string name, IEnumerable<ICommunicationItem> messages)
    {
        this.Owner = owner;
        this.messages = messages;

        // messages.First() throws on an empty sequence, so at least one item is required.
        MailEnvelope envelope = new MailEnvelope(messages.First().Date, "",
            MailAddress.Invalid, MailAddress.Invalid, MailAddress.Invalid,
            new MailAddressCollection(), new MailAddressCollection(), new MailAddressCollection(),
            new MessageIdCollection(), new MessageIdCollection(), MessageId.Random);

        ScatteredMemoryStream stream = new ScatteredMemoryStream();
        StreamWriter writer = new StreamWriter(stream);

        writer.Write("<html><head><style type=\"text/css\">");
        writer.Write(MailCss.GetCssText(MailCssType.IM));
        writer.Write("body { font-size: 10pt; font-family: Segoe UI, Helvetica, Tahoma; padding: 0 15px 15px 15px; margin: 3px; word-wrap:break-word; line-height: 140% } ");
        writer.Write(".time { float:right; color: #999999; top: 5px; position: relative; font-size: 7pt } ");
        writer.Write(".summary { margin-top : 5px; margin-bottom: 5px } ");
        writer.Write(".caption { font-weight: bold; margin-top : 10px; margin-bottom: 5px } ");
        writer.Write("</style></head>");

        writer.Write("<body>");

        // Starts as null, so the first item always gets a time and a caption. For example,
        // incoming, incoming, outgoing gives captions before the first and third items only, each
        // showing the time of the first item in its run.
        bool? isIncoming = null;

        foreach (var message in messages)
        {
            if (isIncoming != message.IsIncoming)
            {
                writer.Write($"<div class='time'>{RenriVel.Utils.DateTimeUtils.ToShortTimeString(message.Date.ToLocalTime())}</div>");

                if (message.IsIncoming)
                {
                    // The contact name is HTML-encoded; the caption for one's own messages comes
                    // from a resource.
                    writer.Write($"<div class='caption'>{HttpUtility.HtmlEncode(name)}</div>");
                }
                else
                {
                    writer.Write($"<div class='caption'>{RenriVel.Resources.UI.Forms.You}</div>");
                }
            }

            // The summary text passes through emoticon, link, e-mail and line-ending filters to
            // become HTML.
            string summary = RenriVel.Utils.NestedFilter.FilterToHtml(message.Summary, [
                new RenriVel.Emoticons.Emoticons.EmoticonsNestedFilter(owner),
                Utils.NestedFilter.HtmlLinksNestedFilter,
                Utils.NestedFilter.EmailsNestedFilter,
                Utils.NestedFilter.LineEndingsNestedFilter]);

            writer.Write($"<div class='summary'>{summary}</div>");

            isIncoming = message.IsIncoming;
        }

        writer.Write("</body></html>");

        // Flush pushes the writer's buffered text into the stream before the MIME part reads it.
        // StreamWriter writes UTF-8 by default, which matches the declared charset.
        writer.Flush();

        MsgCompose.MimePart htmlBodyPart = new MsgCompose.MimePart(stream) { MediaType = @"text/html", CharSet = "utf-8", ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable };
        MsgCompose.MimePart userBodyPartContainer = new MsgCompose.MimePart(Stream.Null) { MediaType = @"multipart/alternative" };
        userBodyPartContainer.Subparts.Add(htmlBodyPart);

        Mail = new MsgCompose(envelope, userBodyPartContainer);
        View = new MailView(Mail, null);
    }

    public ITranslation Translation { get; set; }
}
