/*
 * Turns an email request into a stored mail item in four stages. LoadAttachmentsAsync resolves
 * each attachment descriptor into an attachment object. ComposeContentAsync builds the HTML and
 * plain-text body streams and the final subject; when replying to or forwarding an original mail,
 * it quotes that mail and may append the original's parts to the shared attachments list.
 * BuildMimeTree nests the bodies and attachments into alternative, related and mixed MIME parts.
 * CreateMailItem wraps that tree in an envelope with threading headers, then sets conversation and
 * classification data. Because of the shared list, attachments must be loaded before content is
 * composed, and composed before the tree is built.
 */
using RenriVel.AppLinks;
using static RenriVel.AppLinks.MailAttachmentId;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.MCP;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.Resources;
using Microsoft.Extensions.AI;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DataSource = RenriVel.Storage.Data.DataSource;
using RenriVel.Logging;
using Attachment = RenriVel.Mail.Attachment;
using MimePart = RenriVel.Mail.MailComposer.MimePart;
using HtmlBodyTemplate = RenriVel.Storage.Application.Template.Template;
using RenriVel.Filters;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Mail;
using RenriVel.Utils.Threading;

namespace RenriVel.AI.Tools;

internal static partial class EmailTools
{
    /// <summary>
    /// Converts each request descriptor into an attachment object by matching on its concrete DTO
    /// type. A missing file, an unknown id or bad base64 throws through utils.CreateException, and
    /// that stops the whole load. An unsupported DTO subtype throws InvalidOperationException
    /// instead.
    /// </summary>
    private static async Task<List<IAttachmentBase>> LoadAttachmentsAsync(ValidationUtils utils, CreateEmailAttachmentDto[] attachmentsInput)
    {
        List<IAttachmentBase> attachments = new List<IAttachmentBase>();

        // A null input array is treated as empty, so the method returns an empty list rather than
        // failing.
        foreach (CreateEmailAttachmentDto attachment in attachmentsInput ?? Array.Empty<CreateEmailAttachmentDto>())
        {
            switch (attachment)
            {
                case AttachmentFromFileDto fileInput:
                    // Checking existence first gives the tool a readable error message instead of
                    // a raw FileNotFoundException from OpenRead.
                    if (!System.IO.File.Exists(fileInput.SourcePath))
                    {
                        throw utils.CreateException($"File '{fileInput.SourcePath}' does not exist.");
                    }

                    // The using block disposes the FileStream as soon as the composer object has
                    // been constructed from it.
                    using (FileStream fileStream = System.IO.File.OpenRead(fileInput.SourcePath))
                    {
                        // A blank or whitespace ContentType becomes null, leaving the content type
                        // for the composer to decide.
                        attachments.Add(new AttachmentComposer(AttachmentType.Local, fileInput.FileName, null, fileStream, null, !string.IsNullOrWhiteSpace(fileInput.ContentType) ? fileInput.ContentType : null) { ContentId = fileInput.ContentId });
                    }
                    break;
                case ReferencedAttachmentDto referencedInput:
                    {
                        // The id string is parsed into a typed id. Only local-file and
                        // mail-attachment ids are accepted; any other result, including null,
                        // falls to the default case.
                        switch (ItemIdUtils.GetItemFromId(referencedInput.AttachmentId))
                        {
                            case LocalAttachmentId localAttachmentId:
                                // The path can resolve while the file itself is gone, so existence
                                // is checked separately.
                                string filePath = utils.GetAttachmentPathOrThrow(localAttachmentId);

                                if (!System.IO.File.Exists(filePath))
                                {
                                    throw utils.CreateException($"Attachment with id {referencedInput.AttachmentId} no longer exists.");
                                }

                                // The content type comes from the stored file's extension, not
                                // from the request. The request's FileName only overrides the
                                // displayed name.
                                string contentType = FileExtensionContentTypeMap.MapFileNameToContentType(filePath);
                                using (SharedFileInputStream sharedFileInputStream = new SharedFileInputStream(filePath))
                                {
                                    attachments.Add(new AttachmentComposer(AttachmentType.Local, referencedInput.FileName ?? Path.GetFileName(filePath), null, sharedFileInputStream,
                                        null, contentType) { ContentId = referencedInput.ContentId });
                                }

                                break;
                            case MailAttachmentId mailAttachmentId:
                                // Validation runs before the attachment is fetched, so an id that
                                // fails validation never triggers a load.
                                utils.ValidateMailAttachment(mailAttachmentId, referencedInput.AttachmentId);

                                // A null result means the referenced attachment no longer exists
                                // in the mail.
                                Attachment? attachmentRef = await mailAttachmentId.GetAttachmentAsync().ConfigureAwait(false);
                                if (attachmentRef is null)
                                {
                                    throw utils.CreateException($"Attachment with id {referencedInput.AttachmentId} does not exist.");
                                }

                                // Unlike the file cases, the fetched ContentStream is handed over
                                // without a using block. Its lifetime is therefore left to whoever
                                // consumes the composer.
                                attachments.Add(new AttachmentComposer(AttachmentType.Local, referencedInput.FileName ?? attachmentRef.FileName, null, attachmentRef.ContentStream, null, attachmentRef.ContentType) { ContentId = referencedInput.ContentId });
                                break;
                            default:
                                throw utils.CreateException($"Attachment id {referencedInput.AttachmentId} is not valid.");
                        }

                        break;
                    }

                case AttachmentFromBlobDto blobInput:
                    byte[] binaryContent;
                    try
                    {
                        // Decoding happens up front so that a malformed payload is reported before
                        // any attachment object is built for it.
                        binaryContent = Convert.FromBase64String(blobInput.Base64Content);
                    }
                    catch (FormatException ex)
                    {
                        // The message names the file and tells the caller to retry; the
                        // FormatException is kept as the inner exception.
                        throw utils.CreateException($"Attachment '{blobInput.FileName}' does not contain valid base64 content. Fix the attachment payload and retry.", ex);
                    }

                        // The stream is read-only over the decoded bytes and is not disposed here,
                        // so ownership passes to the attachment.
                        var ms = new MemoryStream(binaryContent, writable: false);
                        attachments.Add(new AttachmentComposer(AttachmentType.Local, blobInput.FileName, null, ms, null, !string.IsNullOrWhiteSpace(blobInput.ContentType) ? blobInput.ContentType : null) { ContentId = blobInput.ContentId });
                        break;

                    case AttachmentFromEmailDto emailInput:
                        {
                            // The referenced stored email is attached as a whole message item, not
                            // as its separate parts.
                            RenriVel.Storage.Application.Mail.MailItem emailItem = utils.GetEmailFromId(emailInput.EmailId);
                            attachments.Add(Attachment.Create(emailItem));
                            break;
                        }

                    default:
                        throw new InvalidOperationException($"Unsupported email attachment type: {attachment.GetType().FullName}");
                }
            }

        return attachments;
    }

    /// <summary>
    /// Reads the HTML fragment by fragment with WriteBodyOnly set, so the composed output holds
    /// only body content. Style text found on element fragments is collected separately. For
    /// example, two elements yielding "a{}" and "b{}" give Styles "a{}", a newline, then "b{}".
    /// </summary>
    internal static (string HtmlBody, string Styles) ExtractHtmlContent(string html)
    {
        using var fragmentExtractor = new RenriVel.Utils.HtmlComposer(new StringReader(html)) { WriteBodyOnly = true };
        var styles = new System.Text.StringBuilder();

        while (fragmentExtractor.Read())
        {
            switch (fragmentExtractor.FragmentType)
            {
                case RenriVel.Utils.HtmlFragmentType.Element:
                    string? styleContent = fragmentExtractor.ReadCurrentStyle();
                    if (!string.IsNullOrWhiteSpace(styleContent))
                    {
                        // The separator goes only between entries, so the result never starts with
                        // an empty line.
                        if (styles.Length > 0)
                        {
                            styles.AppendLine();
                        }
                        styles.Append(styleContent);
                    }
                    // Handled is set on every element fragment, whether or not it returned any
                    // style content.
                    fragmentExtractor.Handled = true;
                    break;
            }
        }

        // The composed HTML is taken only after Read has consumed the whole input.
        var composedHtml = fragmentExtractor.GetComposedHtml();
        return (composedHtml, styles.ToString());
    }

    /// <summary>
    /// Returns the HTML stream, the plain-text stream (either may be null) and the final subject.
    /// It quotes the original only for replies and forwards that have one; otherwise the body is
    /// just templated with the signature. The caller owns the returned streams. On failure both
    /// streams are disposed and known exception types are rewrapped.
    /// </summary>
    private static async Task<(Stream? htmlStream, Stream? plainStream, string subject)> ComposeContentAsync(
        ValidationUtils utils,
        CreateEmailContext context,
        string? subject,
        string? plainBody,
        string? htmlBody,
        List<IAttachmentBase> attachments,
        bool isOriginalEmailAttached)
    {
        // Fills a missing plain body from the HTML. As a result, later "plain body is blank"
        // checks only pass when the conversion itself produced blank text.
        if (string.IsNullOrWhiteSpace(plainBody) && !string.IsNullOrWhiteSpace(htmlBody))
        {
            plainBody = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(htmlBody, true);
        }

        string? htmlBodyInnerText;
        string? htmlStyles;

        // Styles are separated from the body markup because the template takes the inner HTML and
        // the styles as separate arguments.
        if (!string.IsNullOrWhiteSpace(htmlBody))
        {
            var result = ExtractHtmlContent(htmlBody);
            htmlBodyInnerText = result.HtmlBody;
            htmlStyles = result.Styles;
        }
        else
        {
            htmlBodyInnerText = null;
            htmlStyles = null;
        }

        Stream? htmlStream = null;
        Stream? plainStream = null;

        try
        {
            // A reply or forward type without an original mail falls to the else branch and is
            // composed like a new message.
            if ((context.Type is EmailTools.EmailReplyType.Reply or EmailTools.EmailReplyType.Forward) && context.OriginalMail is not null)
            {
                // Where decoding returns null, the original mail is used as it stands, which is
                // why every later use reads "decodedMail ?? context.OriginalMail".
                IMail? decodedMail = await DecodeMailIfNeededAsync(context.OriginalMail);
                // A caller-supplied subject always wins. Only a blank subject is replaced by one
                // generated from the original's subject, using the configured reply or forward
                // style.
                if (string.IsNullOrWhiteSpace(subject))
                {
                    if (context.Type == EmailTools.EmailReplyType.Reply)
                    {
                        subject = BaseTextHelpers.GenerateReplySubject((decodedMail ?? context.OriginalMail).Envelope.Subject,
                            Program.Settings.SubjectRepliesStyleOptions);
                    }
                    else if (context.Type == EmailTools.EmailReplyType.Forward)
                    {
                        subject = BaseTextHelpers.GenerateForwardSubject((decodedMail ?? context.OriginalMail).Envelope.Subject,
                            Program.Settings.SubjectForwardsStyleOptions);
                    }
                }
                
                if (!string.IsNullOrWhiteSpace(htmlBody))
                {
                    // The template carries the caller's extracted body and styles as the new
                    // content that the response composer combines with the original mail.
                    HtmlBodyTemplate template = new HtmlBodyTemplate("dummy", 0, false, htmlBodyInnerText ?? string.Empty, htmlStyles ?? string.Empty, null, null, null,
                        string.Empty, null, -1, false, false,
                        null, null,
                        null, 0, Array.Empty<IAttachment>(), DataSource.Local);

                    RenriVel.UI.Mail.Composing.ReplyForwardStyle replyForwardStyle = RenriVel.UI.Mail.Composing.Utils.GetReplyOrForwardStyle(Program.Settings, context.ResponseType);

                    // A null document means no HTML was composed, and htmlStream then stays null.
                    Stream? document = new MessageResponseComposer(
                        context.ResponseType,
                        decodedMail ?? context.OriginalMail,
                        replyForwardStyle,
                        MessageFormatType.HTML,
                        template, context.Signature,
                        context.SignaturePosition,
                        AppendEmSignature,
                        MailCss.Provider).ComposeReplyForwardOrMapi(Program.Settings, DummyPassphraseSourceUIInteraction.Instance, Program.SecurityManager,
                        Program.PassphraseSource, new DefaultFontStyleProvider(), out bool canEmbedImages);

                    if (document is not null)
                    {
                        // The stream is rewound so that later readers start from the beginning
                        // rather than from where the composer stopped writing.
                        document.Position = 0;
                        htmlStream = document;

                        // Because plainBody was already filled from the HTML at the top, this
                        // plain-text composition runs only when that conversion produced blank
                        // text.
                        if (string.IsNullOrWhiteSpace(plainBody))
                        {
                            document = new MessageResponseComposer(context.ResponseType, decodedMail ?? context.OriginalMail,
                                replyForwardStyle, MessageFormatType.PlainText, template, context.Signature, context.SignaturePosition,
                                AppendEmSignature, MailCss.Provider).ComposeReplyForwardOrMapi(Program.Settings,
                                DummyPassphraseSourceUIInteraction.Instance, Program.SecurityManager, Program.PassphraseSource,
                                new DefaultFontStyleProvider(), out canEmbedImages);

                            if (document is not null)
                            {
                                document.Position = 0;
                                plainStream = document;
                            }
                        }

                        // When forwarding without attaching the original as a whole, the
                        // original's parts are copied in. Ordinary attachments are added as they
                        // are, while linked resources are rebuilt with their ContentId so cid
                        // references in the quoted HTML still resolve; a part with no file name
                        // gets "attachment.bin".
                        if (context.Type == EmailTools.EmailReplyType.Forward && !isOriginalEmailAttached)
                        {
                            (decodedMail ?? context.OriginalMail).MimeStructure.TraverseAttachments("root", "mixed",
                                (path, part, root, isLinkedResource) =>
                                {
                                    attachments.Add(Attachment.Create(part));
                                }, part =>
                                {
                                    Attachment? attachmentRef = Attachment.Create(part);
                                    attachments.Add(new AttachmentComposer(AttachmentType.Local, attachmentRef.FileName ?? "attachment.bin",
                                        null, part.ContentStream, null, attachmentRef.ContentType) { ContentId = part.ContentId });
                                });

                        }
                    }
                }

                // This is the usual way the plain part of a reply is built, since plainBody is
                // normally filled by now. The text is HTML-encoded inside a pre block to keep
                // whitespace and markup characters, for example "a < b" becomes "<pre>a &lt;
                // b</pre>". It is then composed with quoting and converted back to plain text.
                if (!string.IsNullOrWhiteSpace(plainBody) && plainStream is null)
                {
                    HtmlBodyTemplate template = new HtmlBodyTemplate("dummy", 0, false, "<pre>" + System.Net.WebUtility.HtmlEncode(plainBody) + "</pre>", string.Empty, null, null, null,
                        string.Empty, null, -1, false, false,
                        null, null,
                        null, 0, Array.Empty<IAttachment>(), DataSource.Local);

                    RenriVel.UI.Mail.Composing.ReplyForwardStyle replyForwardStyle = RenriVel.UI.Mail.Composing.Utils.GetReplyOrForwardStyle(Program.Settings, context.ResponseType);

                    Stream? document = new MessageResponseComposer(context.ResponseType, decodedMail ?? context.OriginalMail,
                        replyForwardStyle, MessageFormatType.HTML, template, context.Signature, context.SignaturePosition,
                        AppendEmSignature, MailCss.Provider).ComposeReplyForwardOrMapi(Program.Settings,
                        DummyPassphraseSourceUIInteraction.Instance, Program.SecurityManager, Program.PassphraseSource,
                        new DefaultFontStyleProvider(), out bool canEmbedImages);

                    if (document is not null)
                    {
                        document.Position = 0;

                        using (StreamReader reader = new StreamReader(document))
                        {
                            string plainBodyWithTemplate = HtmlConversion.HtmlConversion.MakePlainText(reader, true);
                            // The plain result is stored as UTF-8 bytes, matching the utf-8
                            // charset that BuildMimeTree declares for text parts.
                            plainStream = new ScatteredMemoryStream(System.Text.Encoding.UTF8.GetBytes(plainBodyWithTemplate), false);
                        }
                    }

                    (decodedMail ?? context.OriginalMail).MimeStructure.TraverseAttachments("root", "mixed", (path, part, root, isLinkedResource) =>
                    {
                        // In this pass, ordinary parts are added only for forwards that do not
                        // attach the original email as a whole.
                        if (!isLinkedResource && context.Type == EmailTools.EmailReplyType.Forward && !isOriginalEmailAttached)
                        {
                            attachments.Add(Attachment.Create(part));
                        }
                    }, part =>
                    {
                        // A linked resource is skipped if it has no ContentId, or if an
                        // IAttachment with the same ContentId is already in the list, for example
                        // one added by the HTML pass above.
                        if (string.IsNullOrWhiteSpace(part.ContentId) || attachments.OfType<IAttachment>().Any(
                                a => a.ContentId == part.ContentId))
                        {
                            return;
                        }

                        Attachment? attachmentRef = Attachment.Create(part);
                        attachments.Add(new AttachmentComposer(AttachmentType.Local, attachmentRef.FileName ?? "attachment.bin",
                            null, part.ContentStream, null, attachmentRef.ContentType) { ContentId = part.ContentId });
                    });
                }
            }
            else
            {
                // A new message, or a reply without an original, gets only the template and
                // signature, with no quoting.
                if (!string.IsNullOrWhiteSpace(htmlBody))
                {
                    HtmlBodyTemplate template = new HtmlBodyTemplate("dummy", 0, false, htmlBodyInnerText ?? string.Empty, htmlStyles ?? string.Empty, null, null, null,
                        string.Empty, null, -1, false, false,
                        null, null,
                        null, 0, Array.Empty<IAttachment>(), DataSource.Local);

                    htmlStream = RenriVel.UI.Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(template, context.Signature, null, MailCss.Provider, AppendEmSignature);
                    htmlStream.Position = 0;
                    // Reached only when the conversion at the top produced blank text. Plain text
                    // is then derived from the full templated document, signature included.
                    if (string.IsNullOrWhiteSpace(plainBody))
                    {
                        using (StreamReader reader = new StreamReader(htmlStream))
                        {
                            string plainBodyFromHtml = HtmlConversion.HtmlConversion.MakePlainText(reader, true);
                            htmlStream.Position = 0;
                            plainStream = new ScatteredMemoryStream(System.Text.Encoding.UTF8.GetBytes(plainBodyFromHtml), false);
                        }
                    }
                }

                // Mirrors the reply path: the plain text is wrapped in pre, templated with the
                // signature, then flattened back to plain text.
                if (!string.IsNullOrWhiteSpace(plainBody) && plainStream is null)
                {
                    Stream? document = RenriVel.UI.Mail.Composing.Utils.GetDocumentWithTemplateAndSignature(new HtmlBodyTemplate("dummy", 0, false,
                        "<pre>" + System.Net.WebUtility.HtmlEncode(plainBody) + "</pre>", string.Empty, null, null, null,
                        string.Empty, null, -1, false, false,
                        null, null,
                        null, 0, Array.Empty<IAttachment>(), DataSource.Local), context.Signature, null, MailCss.Provider, AppendEmSignature);

                    if (document is not null)
                    {
                        document.Position = 0;

                        using (StreamReader reader = new StreamReader(document))
                        {
                            string plainBodyWithTemplate = HtmlConversion.HtmlConversion.MakePlainText(reader, true);
                            plainStream = new ScatteredMemoryStream(System.Text.Encoding.UTF8.GetBytes(plainBodyWithTemplate), false);
                        }
                    }
                }
            }

            if (htmlStream is not null)
            {
                // Cleanup produces a new stream, so the old one is disposed and replaced; the
                // returned HTML is always the cleaned version.
                Stream noContentScriptsStyles = RenriVel.HtmlOperations.HtmlUtils.RemoveCleanupStyles(htmlStream);
                htmlStream.Dispose();
                htmlStream = noContentScriptsStyles;
            }
        }
        catch (Exception ex)
        {
            // Both streams are disposed before the exception leaves, so a failure partway through
            // composition leaves no body stream open.
            htmlStream?.Dispose();
            plainStream?.Dispose();

            // These listed types become tool-facing errors that keep the original message. Any
            // other exception is rethrown unchanged, with its stack intact.
            if (ex is InvalidOperationException or RenriVel.Storage.Application.OperationException or IOException or NoPassphraseException)
            {
                throw utils.CreateException(ex.Message, ex);
            }

            throw;
        }

        return (htmlStream, plainStream, subject);
    }

    /// <summary>
    /// Nests the parts from the inside out. For example, with HTML and plain text, one inline image
    /// with a cid and one file, the result is mixed containing [related containing [alternative of
    /// plain and html, image], file]. Every path assigns rootPart, so a non-null part is returned.
    /// </summary>
    private static IMimePart? BuildMimeTree(Stream? htmlStream, Stream? plainStream, string? plainBodyFallback, List<IAttachmentBase> attachments)
    {
        IMimePart? plainPart = null;
        IMimePart? htmlPart = null;
        IMimePart? rootPart = null;

        if (htmlStream is not null)
        {
            htmlPart = new MimePart(htmlStream)
            {
                MediaType = "text/html",
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }

        if (plainStream is not null)
        {
            // The plain stream is rewound before wrapping so the whole body is encoded, not just
            // what remains after earlier reads.
            plainStream.Position = 0;
            plainPart = new MimePart(plainStream)
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }
        else if (!string.IsNullOrWhiteSpace(plainBodyFallback))
        {
            // Without a composed stream, the raw fallback text is encoded directly as UTF-8 bytes.
            plainPart = new MimePart(System.Text.Encoding.UTF8.GetBytes(plainBodyFallback))
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }

        // MIME readers prefer the last alternative, so HTML is listed after plain text.
        if (plainPart is not null && htmlPart is not null)
        {
            rootPart = new MimePart(Stream.Null)
            {
                MediaType = "multipart/alternative",
                Subparts =
                {
                    plainPart,
                    htmlPart
                }
            };
        }
        else if (htmlPart is not null)
        {
            rootPart = htmlPart;
        }
        else if (plainPart is not null)
        {
            rootPart = plainPart;
        }

        // Related part (for linked resources / images referenced via CID)
        if (htmlPart is not null && attachments.OfType<IAttachment>().Any(a => a.ContentId is not null))
        {
            MimePart relatedPart = new MimePart(Stream.Null)
            {
                MediaType = "multipart/related",
                Subparts =
                {
                    rootPart!
                }
            };

            // attach linked resources (inline resources) into the related part
            foreach (IAttachment att in attachments.OfType<IAttachment>().Where(a => a.ContentId is not null))
            {
                Stream attStream = att.ContentStream;
                MimePart part = new MimePart(attStream)
                {
                    Name = att.Filename,
                    ContentTransferEncoding = ContentTransferEncoding.Base64
                };

                // Dispose temporary streams (shared streams are kept open by design)
                if (attStream is not ISharedInputStream)
                {
                    attStream.Dispose();
                }

                // An explicit content type wins; otherwise the type is guessed from the file
                // name's extension.
                if (!string.IsNullOrWhiteSpace(att.ContentType))
                {
                    part.MediaType = att.ContentType;
                }
                else
                {
                    part.MediaType = FileExtensionContentTypeMap.MapFileNameToContentType(att.Filename);
                }

                if (att is { ContentId: { } cid })
                {
                    part.ContentId = cid;
                    part.ContentDisposition = new RenriVel.Mail.ContentDisposition("inline");
                    part.ContentDisposition.FileName = att.Filename;
                }

                relatedPart!.Subparts.Add(part);
            }

            // the rootPart should reference the related part for linked resources
            rootPart = relatedPart;
        }

        // An item goes here unless it is an IAttachment with a ContentId. Those cid items are
        // placed only in the related part, so without an HTML body they do not appear in the tree
        // at all.
        if (attachments.Any(a => !(a is IAttachment att && att.ContentId is not null)))
        {
            IMimePart? mixedPart = new MimePart(Stream.Null)
            {
                MediaType = "multipart/mixed"
            };

            if (rootPart is not null)
            {
                mixedPart.Subparts.Add(rootPart);
            }

            foreach (IAttachmentBase att in attachments.Where(a => !(a is IAttachment at && at.ContentId is not null)))
            {
                // The name falls back in order: IAttachment.Filename, then Attachment.DisplayName,
                // then Attachment.FileName, then "attachment.bin".
                string attName = (att as IAttachment)?.Filename ?? (att as Attachment)?.DisplayName ?? (att as Attachment)?.FileName ?? "attachment.bin";
                Stream attStream = att.ContentStream;
                MimePart attachmentPart = new MimePart(attStream)
                {
                    Name = attName,
                    ContentTransferEncoding = ContentTransferEncoding.Base64
                };

                // Dispose only non-shared streams.
                if (attStream is not ISharedInputStream)
                {
                    attStream.Dispose();
                }

                if (!string.IsNullOrWhiteSpace(att.ContentType))
                {
                    attachmentPart.MediaType = att.ContentType;
                }
                else
                {
                    attachmentPart.MediaType = FileExtensionContentTypeMap.MapFileNameToContentType(attName);
                }

                // Every part in this loop is marked as a downloadable attachment, unlike the
                // inline cid parts above.
                attachmentPart.ContentDisposition = new RenriVel.Mail.ContentDisposition("attachment");

                mixedPart.Subparts.Add(attachmentPart);
            }

            rootPart = mixedPart;
        }
        else if (rootPart is null)
        {
            // With no body and no attachments, an empty text/plain part is used so the message
            // still has a root part.
            rootPart = new MimePart(Stream.Null)
            {
                MediaType = "text/plain",
                CharSet = "utf-8",
                ContentTransferEncoding = ContentTransferEncoding.QuotedPrintable
            };
        }

        return rootPart;
    }

    /// <summary>
    /// Builds the envelope, headers and composer, wraps them in a mail item, then sets the
    /// conversation id and classification. Classification is either taken from the request or
    /// derived by the account's repository.
    /// </summary>
    private static RenriVel.Storage.Application.Mail.MailItem CreateMailItem(
        CreateEmailContext context,
        IMimePart rootPart,
        string subject,
        string[]? tags,
        RenriVel.Mail.Classification.MailClassification? category,
        MailImportance? importance)
    {
        // A MinValue result here is replaced by the current local time for the envelope date.
        var sendingTime = CalculateSendingTime(SendLaterOption.SendImmediately, default);
        // Threading ids are filled only for replies; other message types get empty collections.
        var (inReplyTo, references) = GetResponseMessageIds(context);

        MailEnvelope envelope = new MailEnvelope(sendingTime != DateTime.MinValue ? sendingTime : DateTime.Now,
            subject ?? string.Empty,
            context.FromAddr,
            null,
            null,
            context.ToAddrs,
            context.CcAddrs,
            context.BccAddrs,
            inReplyTo,
            references,
            new MessageId(context.FromAddr),
            importance ?? MailImportance.Normal);

        MailHeaderDictionary headers = new MailHeaderDictionary();
        headers["User-Agent"] = BrandingUtils.UserAgent;
        if (context.Type == EmailTools.EmailReplyType.Forward && context.OriginalMail is not null)
        {
            // Forwards record the original's Message-ID in a custom header; replies instead use
            // In-Reply-To and References.
            headers["X-Forwarded-Message-ID"] = (string)context.OriginalMail.Envelope.MessageId!;
        }

        MailComposer composer = new MailComposer(envelope, headers, rootPart);

        // This sending time is computed with the DraftOnly flag, unlike the envelope date above,
        // which uses the default value.
        RenriVel.Storage.Application.Mail.MailItem mailItem = new RenriVel.Storage.Application.Mail.MailItem(composer, context.MailAccount,
            DateTime.UtcNow, 0, TimeSpan.Zero, CalculateSendingTime(SendLaterOption.SendImmediately, context.DraftOnly), null, null, tags);

        mailItem.DataObject.ConversationId = GetConversationId(context.OriginalMail, envelope.Subject);

        // A category is applied only when its numeric value is non-negative.
        if (category.HasValue && (int)category.GetValueOrDefault() >= 0)
        {
            mailItem.Classification = category.Value;
        }

        // Automatic classification runs only when no category is set yet, the account is not
        // Google or Exchange Online, and a classifications repository exists.
        if (mailItem.Classification == RenriVel.Mail.Classification.MailClassification.None)
        {
            if (!context.Account.IsGoogle())
            {
                bool isExchangeOnline = context.Account is Protocols.Exchange.ExchangeAccount exchangeAccount && exchangeAccount.ExchangeAccountType == Protocols.Exchange.ExchangeAccount.EwsAccountType.Office365;
                if (!isExchangeOnline && context.Account.ItemRepositories.MailClassificationsRepository is not null)
                {
                    context.Account.ItemRepositories.MailRepository?.Classify(new[] { mailItem.DataObject });
                }
            }
        }

        return mailItem;
    }

    /// <summary>
    /// Returns empty collections for anything other than a reply that has an original envelope.
    /// In-Reply-To holds the original Message-ID only when that id is non-empty, and References
    /// come from the original envelope.
    /// </summary>
    private static (MessageIdCollection inReplyTo, MessageIdCollection references) GetResponseMessageIds(CreateEmailContext context)
    {
        if (context.Type != EmailTools.EmailReplyType.Reply || context.OriginalMail?.Envelope is not { } originalEnvelope)
        {
            return (new MessageIdCollection(), new MessageIdCollection());
        }

        MessageIdCollection inReplyTo;
        MessageIdCollection references;

        if (!string.IsNullOrEmpty((string)originalEnvelope.MessageId!))
        {
            inReplyTo = new MessageIdCollection();
            inReplyTo.Add(originalEnvelope.MessageId!);
        }
        else
        {
            inReplyTo = new MessageIdCollection();
        }

        references = RenriVel.UI.Mail.Composing.Utils.GetReplyReferences(originalEnvelope);
        return (inReplyTo, references);
    }
}
