/*
 * Builds compose windows: blank new messages, forwards that reuse the original body, forwards that
 * wrap whole messages as attachments, and forwards of calendar invitations found through iMIP
 * parts. Each factory constructs the form first, then applies template subject and recipients,
 * then loads the HTML body, and finally calls checkDarkBackground. When the caller gives no
 * template or signature, one is looked up from the selected account's presets for the selected
 * address, keyed by the response type. Plain-text format turns the template-and-signature HTML
 * into plain HTML with the plain-text CSS before loading it.
 */
using Ganss.Xss;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Filters;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.OnlineMeeting;
using RenriVel.QuickActions;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Streams;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Security;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.ErrorReporter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WinApi;
using Xilium.CefGlue.WindowsForms;
using System.Drawing.Text;
using Microsoft.VisualBasic;
using RenriVel.Security;
using RenriVel.Logging;
using RenriVel.Schedule.Imip;
using RenriVel.Schedule.Itip;
using Microsoft.Win32;
using RenriVel.UI.Notifications;
using RenriVel.Storage;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.ErrorReporter;

namespace RenriVel.UI.Forms;

public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
{
    /// <summary>
    /// The toolbar is the message editor's own, so edits to it affect that editor.
    /// </summary>
    public ControlToolStrip ToolStrip => controlMessageEditor.Toolbar;

    public void EditToolbar(IWin32Window owner)
    {
        // The dialog edits both the mail and editor item loaders as one flat list, and the using
        // block disposes it once the modal dialog closes.
        using (var form = new FormEditToolStripItems(new[] { toolStripItemsLoader_MailItems, toolStripItemsLoader_EditorItems })
        {
            UseGroups = false
        })
        {
            form.ShowDialog(owner);
        }
    }

    /// <summary>
    /// Returns Handled false when the header is not iMIP, when no part has iMIP content, or when
    /// the match is not an EventItem. Only the first processed iTIP result and its first item are
    /// looked at. The account falls back to the default local account when the original is not a
    /// MailItem or has no account.
    /// </summary>
    private static (bool Handled, formSendMail Window) CheckEventInvitationForward(IMail originalMail, IMail decodedMail, IWin32Window parentWindow)
    {
        if (!ImipProcessor.IsImipByHeader(decodedMail)) return (false, null);
        var part = ImipProcessor.FindImipPartsByHeader(decodedMail.MimeStructure).FirstOrDefault(ImipProcessor.IsImipByContent);
        if (part is null) return (false, null);
        var account = AccountUtils.GetMailAccount(originalMail as MailItem) ?? Program.AccountManager.DefaultLocalAccount;
        var itip = ImipProcessor.ProcessMessage(part, decodedMail, account)?.FirstOrDefault();
        var evItem = itip?.Items.FirstOrDefault()?.MatchingObject;
        if (evItem is EventItem ev)
            return CreateForwardFromEvent(parentWindow, ev, true);
        return (false, null);
    }

    public static async Task<formSendMail> CreateForwardAsOriginalAsync(IMail mail)
    {
        // The ref call swaps mail for the original message and returns the decoded one; the
        // original is marked read and used as the source, while the decoded copy supplies format,
        // attachments and body.
        var decodedMail = GetDecodedAndOriginalMails(ref mail);
        markOriginalAsRead(mail);
        var NewMail = new formSendMail(mail, SendResponseType.Forward, null, decodedMail, null);
        InsertTemplateRecipients(null, NewMail, SendResponseType.Forward);
        // The subject is copied unchanged, with no forward prefix.
        NewMail.textSubject.Text = mail.Envelope.Subject;
        NewMail.SetMessageFormat(getMessageFormatFromMail(new MailView(decodedMail, null)), null);
        // Attachments are awaited before the body is loaded.
        await NewMail.AddAttachmentsAsync(decodedMail);
        System.Action loadDocument = () => NewMail.controlMessageEditor.LoadDocument(decodedMail, controlMessageEditor.CssAppendType.AllWithColor);
        // The same load action is handed to the unsafe-content check and then run once here.
        NewMail.AddUnsafeContentCheck(decodedMail, loadDocument);
        loadDocument();
        checkDarkBackground(NewMail);
        return NewMail;
    }

    public static formSendMail CreateForwardAsAttachment(IList<IMail> mails, Template template = null, Snippet signature = null)
    {
        var originalMails = new List<IMail>();
        foreach (var mail in mails)
        {
            // Decoded messages are swapped for their OriginalMail, so each attachment holds the
            // message as it was received.
            if (mail is ICryptographicDecoder decoder)
                originalMails.Add(decoder.OriginalMail);
            else
                originalMails.Add(mail);
        }
        mails = originalMails;

        formSendMail newMail;
        // For several mails, if any MailItem belongs to a different account than the first, no
        // account is passed. For example, accounts A, A, B give null, while A, A, A give A.
        if (mails.Count > 1)
        {
            var firstAccount = AccountUtils.GetMailAccount(mails[0] as MailItem);
            if (mails.Any(x => x is MailItem item && AccountUtils.GetMailAccount(item) != firstAccount))
                newMail = new formSendMail(null, SendResponseType.Forward, null, null, null);
            else
                newMail = new formSendMail(null, SendResponseType.Forward, firstAccount, null, null);
        }
        else
        {
            // A single mail becomes the source message; an empty list passes null.
            newMail = new formSendMail(mails.Count == 1 ? mails[0] : null, SendResponseType.Forward, null, null, null);
        }

        InsertTemplateRecipients(template, newMail, SendResponseType.Forward);

        var attachments = new List<Attachment>();
        // The list is filled inside the long operation, and the attachments are added to the form
        // only after it returns.
        FormLongOperation.InitOperation(RenriVel.Resources.UI.Forms.DownloadingMessages, () =>
        {
            foreach (var mail in mails)
                attachments.Add((Attachment)Attachment.Create(mail));
        });
        foreach (var attachment in attachments)
            newMail.AddAttachment(attachment);

        // A template is looked up from the Forward preset only when none was passed and an account
        // is selected; its subject applies only in that branch.
        if (newMail.SelectedAccount != null)
        {
            if (template == null)
                template = Program.Templates.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(newMail.SelectedAddress.Address).Forward);
            if (template != null)
                newMail.textSubject.Text = template.Subject;
        }

        if (signature == null)
            signature = newMail.SelectedAccount != null ? Program.Snippets.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetSignaturePresetForEmailAddress(newMail.SelectedAddress.Address).Forward) : null;

        // The template and signature are combined with an empty body, and the stream is rewound so
        // it can be read from the start.
        var document = Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, signature, string.Empty, MailCss.Provider, AppendEmSignature);
        document.Seek(0, SeekOrigin.Begin);
        string html;
        if (newMail.MessageFormat == MessageFormatType.PlainText)
        {
            html = HtmlConversion.HtmlConversion.MakePlainHtml(document, MailCss.GetCssAsArray(MailCssType.PlainText));
        }
        else
        {
            using (var reader = new StreamReader(document))
                html = reader.ReadToEnd();
        }

        // With exactly one mail, the generated forward subject replaces any template subject; with
        // several, the template subject or an empty one stays.
        if (mails.Count == 1)
            newMail.textSubject.Text = BaseTextHelpers.GenerateForwardSubject(mails[0].Envelope.Subject, Program.Settings.SubjectForwardsStyleOptions);

        newMail.controlMessageEditor.LoadDocument(html, true);
        checkDarkBackground(newMail);
        return newMail;
    }

    public static formSendMail CreateNew(Template template, MailAccount mailAccount, MailAddress mailAddress = null)
    {
        // Passes an empty body, so the document holds only the template and signature.
        return createNew(template, mailAccount, string.Empty, mailAddress);
    }

    private static formSendMail createNew()
    {
        return createNew(null, null, string.Empty, null);
    }

    private static formSendMail createNew(Template template, MailAccount mailAccount, string bodyHtml, MailAddress mailAddress = null)
    {
        var newMail = new formSendMail(null, SendResponseType.New, mailAccount, null, mailAddress);
        // The signature and the fallback template both come from the New preset of the account's
        // address; with no account, both stay null.
        var signature = newMail.SelectedAccount != null ? Program.Snippets.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetSignaturePresetForEmailAddress(newMail.SelectedAddress.Address).New) : null;
        if (template == null && newMail.SelectedAccount != null)
            template = Program.Templates.GetByUniqueId(newMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(newMail.SelectedAddress.Address).New);

        // The template is already resolved here, so InsertTemplateRecipients does not look up the
        // preset again.
        InsertTemplateRecipients(template, newMail, SendResponseType.New);

        var document = Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, signature, bodyHtml, MailCss.Provider, AppendEmSignature);
        document.Seek(0, SeekOrigin.Begin);
        string html;
        if (newMail.MessageFormat == MessageFormatType.PlainText)
        {
            html = HtmlConversion.HtmlConversion.MakePlainHtml(document, MailCss.GetCssAsArray(MailCssType.PlainText));
        }
        else
        {
            using (var reader = new StreamReader(document))
                html = reader.ReadToEnd();
        }

        // The ReadInPlaintext setting picks the overload that appends all CSS with colour.
        if (Program.Settings.ReadInPlaintext)
            newMail.controlMessageEditor.LoadDocument(html, controlMessageEditor.CssAppendType.AllWithColor, true);
        else
            newMail.controlMessageEditor.LoadDocument(html, true);

        // Template attachments are added after the body is loaded, and only when a template
        // exists.
        if (template != null)
            newMail.AddAttachmentsFromTemplate(template);

        checkDarkBackground(newMail);
        return newMail;
    }

    private static void appendRecipient(RenriVel.UI.Controls.TextBox.ControlContactTextBox textBox, string text)
    {
        // Trimmed text that is empty is ignored.
        text = text.Trim();
        if (string.IsNullOrEmpty(text))
            return;

        // Text that parses as one address is added as a structured address.
        if (MailAddress.TryCreateFromDisplay(text, out var address))
        {
            textBox.AddMailAddress(address, false, true);
            return;
        }

        // Unparsed text gets a "; " separator when the box already has content. For example, a box
        // holding an address plus the text "bob" receives "; bob".
        if (!string.IsNullOrEmpty(textBox.Text))
            text = string.Format("; {0}", text);
        textBox.AddText(text, false, true);
    }

    private static void markOriginalAsRead(IMail mail)
    {
        // Only MailItem instances are flagged read; other IMail types are left unchanged.
        if (mail is MailItem mailItem)
            mailItem.IsUnread = false;
    }

    private static void InsertTemplateRecipients(Template template, formSendMail NewMail, SendResponseType type)
    {
        // With no template, the preset matching the response type is used; any other response type
        // leaves the template null and returns.
        if (template == null && NewMail.SelectedAccount != null)
        {
            var preset = NewMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(NewMail.SelectedAddress.Address);
            switch (type)
            {
                case SendResponseType.New:
                    template = Program.Templates.GetByUniqueId(preset.New);
                    break;
                case SendResponseType.Reply:
                    template = Program.Templates.GetByUniqueId(preset.Reply);
                    break;
                case SendResponseType.Forward:
                    template = Program.Templates.GetByUniqueId(preset.Forward);
                    break;
            }
        }

        if (template == null)
            return;

        NewMail.textSubject.Text = template.Subject;
        // Null fields are coalesced to empty before parsing, and a field that fails to parse is
        // skipped without error.
        if (MailAddressCollection.TryParseFromDisplay(template.To ?? string.Empty, out var to))
            NewMail.textTo.AddMailAddresses(to, false, true);
        if (MailAddressCollection.TryParseFromDisplay(template.Cc ?? string.Empty, out var cc))
            NewMail.textCC.AddMailAddresses(cc, false, true);
        if (MailAddressCollection.TryParseFromDisplay(template.Bcc ?? string.Empty, out var bcc))
            NewMail.textBCC.AddMailAddresses(bcc, false, true);
        // The CC/BCC row is shown when either template field is non-empty, even if parsing it
        // failed.
        if (!string.IsNullOrEmpty(template.Cc) || !string.IsNullOrEmpty(template.Bcc))
            NewMail.ShowCcBcc();
    }
}
