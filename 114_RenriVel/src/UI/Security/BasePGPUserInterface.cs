using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Utils.Text;
using System.Text;
using System.IO;

namespace RenriVel.UI.Security
{
    using UI = RenriVel.Resources.UI;

    /// <summary>
    /// Builds the HTML notice shown around a decoded PGP block. Simple mode writes plain text with
    /// no links, Interactive adds status icons and links, and Password shows only the prompt to
    /// enter a password.
    /// </summary>
    public class BasePGPUserInterface
    {
        public enum UIType
        {
            Simple,
            Interactive,
            Password,
        }

        /// <summary>
        /// Create interactive UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="mailId">Mail Id.</param>
        /// <param name="blockId">PGP block Id.</param>
        /// <param name="fromAddress">The address of the sender of the message being decoded.</param>
        public static void CreateInteractiveUI(StringBuilder html, PGPDecodedMessage message, string mailId, string blockId, MailAddress? fromAddress)
        {
            CreateInteractiveUI(new StringWriter(html), message, mailId, blockId, fromAddress);
        }

        /// <summary>
        /// Create interactive UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="mailId">Mail Id.</param>
        /// <param name="blockId">PGP block Id.</param>
        /// <param name="fromAddress">The address of the sender of the message being decoded.</param>
        public static void CreateInteractiveUI(TextWriter html, PGPDecodedMessage message, string mailId, string blockId, MailAddress? fromAddress)
        {
            CreateMessageUI(html, message, mailId, blockId, UIType.Interactive, fromAddress);
        }

        /// <summary>
        /// Create simple PGP UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="fromAddress">The originator of the message being decoded.</param>
        /// <param name="includeHeader">Include PGP header with signature and encryption status.</param>
        public static void CreateSimpleUI(StringBuilder html, PGPDecodedMessage message, MailAddress? fromAddress, bool includeHeader = true)
        {
            CreateSimpleUI(new StringWriter(html), message, fromAddress, includeHeader);
        }
        /// <summary>
        /// Create simple PGP UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="fromAddress">The originator of the message being decoded.</param>
        /// <param name="includeHeader">Include PGP header with signature and encryption status.</param>
        public static void CreateSimpleUI(TextWriter html, PGPDecodedMessage message, MailAddress? fromAddress, bool includeHeader = true)
        {
            // Simple mode passes null ids, so any links built in the header carry empty segments
            // until they are stripped to plain text.
            CreateMessageUI(html, message, null, null, UIType.Simple, fromAddress, includeHeader);
        }

        /// <summary>
        /// Create password needed UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="mailId">Mail Id.</param>
        /// <param name="blockId">PGP block Id.</param>
        /// <param name="fromAddress">The originator of the message being decoded.</param>
        public static void CreatePasswordNeededUI(StringBuilder html, PGPDecodedMessage message, string mailId, string blockId, MailAddress? fromAddress)
        {
            CreatePasswordNeededUI(new StringWriter(html), message, mailId, blockId, fromAddress);
        }
        /// <summary>
        /// Create password needed UI.
        /// </summary>
        /// <param name="html">Output html StringBuilder.</param>
        /// <param name="message">Decoded PGP message.</param>
        /// <param name="mailId">Mail Id.</param>
        /// <param name="blockId">PGP block Id.</param>
        /// <param name="fromAddress">The originator of the message being decoded.</param>
        public static void CreatePasswordNeededUI(TextWriter html, PGPDecodedMessage message, string mailId, string blockId, MailAddress? fromAddress)
        {
            CreateMessageUI(html, message, mailId, blockId, UIType.Password, fromAddress);
        }

        private static void CreateMessageUI(TextWriter html,
            PGPDecodedMessage message, string? mailId, string? blockId, UIType type,
            MailAddress? fromAddress, bool includeHeader = true)
        {
            html.WriteLine(@"<section class=""pgp-container"">");
            html.WriteLine(@"<div class=""pgp-message-container"">");
            html.WriteLine(@"<div class=""pgp-message-box"">");

            if (includeHeader)
            {
                InsertHeader(message, mailId, blockId, html, type, fromAddress);
            }

            // A failed decryption or an unverified signature shows the body in monospace, so the
            // raw text is not presented as a normal trusted message.
            if (message.HasAnyEncryptionErrors() || message.IsSigned && !message.IsSignatureVerified)
            {
                html.WriteLine(@"<div class=""message-body-monospace"" translatable='false'>");
            }
            else
            {
                html.WriteLine(@"<div class=""message-body"">");
            }
            // The body is always escaped, so decoded content is shown as text and never as markup.
            html.Write((message.Message ?? string.Empty).HtmlEscape());
            html.WriteLine(@"</div>");

            html.WriteLine(@"</div>");
            html.WriteLine(@"</div>");
            html.WriteLine(@"</section>");
        }

        private static void InsertHeader(PGPDecodedMessage message,
            string? mailId, string? blockId, TextWriter html,
            UIType type, MailAddress? fromAddress)
        {
            bool signed = message.IsSigned;
            var encrypted = message.IsEncrypted;
            bool encryptionErrors = message.HasAnyEncryptionErrors();
            bool signatureErrors = message.HasAnySignatureErrors();

            // A part with errors is treated as absent from here on, so no encrypted or signed icon
            // or message is shown for it.
            if (encryptionErrors)
            {
                encrypted = false;
            }

            if (signatureErrors)
            {
                signed = false;
            }

            // The password prompt replaces the whole header and returns early, so no status links
            // or error notices appear.
            if (type == UIType.Password)
            {
                // mailId and blockId go into the link unescaped, so they must be safe inside an
                // attribute.
                var passLink = $"<a href=\"pgp:enter_password/{mailId}/{blockId}\">{UI.Controls_base.PasswordIsRequired}</a>";

                html.Write(@"<div class=""message-top-line"" translatable='false'>");
                html.Write(@"<span class=""images""><div class=""image_key"" em_class_inverted=""image_key_inverted""></div></span>");
                html.WriteF(UI.Controls_base.ToDecryptTheMessage, passLink);
                html.Write(@"</div>");
                return;
            }

            html.Write(@"<div class=""message-top-line"" translatable='false'>");
            if (type == UIType.Interactive)
            {
                html.Write(@"<span class=""images"">");
                if (signed)
                {
                    html.Write(@"<div class=""image_sign"" em_class_inverted=""image_sign_inverted""></div>");
                }
                if (encrypted)
                {
                    html.Write(@"<div class=""image_encrypt"" em_class_inverted=""image_encrypt_inverted""></div>");
                }
                // The warning icon appears only when errors exist and no valid status icon is
                // shown, so something is always there to look at.
                if ((encryptionErrors || signatureErrors) && !signed && !encrypted)
                {
                    html.Write(@"<div class=""image_warning"" em_class_inverted=""image_warning_inverted""></div>");
                }
                html.Write(@"</span>");
            }
            const string divider = ". ";
            if (encryptionErrors) // PGP errors UI.
            {
                // A ". " divider is added only when more text follows. The signature-error or
                // signed-status text follows the encryption error; the encrypted-status text
                // follows the signature error.
                var dividerStr = (signatureErrors || signed) ? divider : string.Empty;
                var pgpWarnAppend = "<a href=\"pgp:encryption_warning/{0}/{1}\" >{2}</a> {3}" + dividerStr;
                var pgpWarn = string.Format(pgpWarnAppend, mailId, blockId, UI.Controls_base.Encryption,
                    UI.Controls_base.HasProblem);

                if (type == UIType.Simple)
                {
                    // Simple mode keeps the wording but drops the links, since no mail or block id
                    // is available.
                    pgpWarn = pgpWarn.MakePlainTextWithoutLinks();
                }

                html.Write(pgpWarn);
            }
            if (signatureErrors) // Signature errors UI.
            {
                var dividerStr = encrypted ? divider : string.Empty;
                var pgpSignWarnAppend = "<a href=\"pgp:signature_warning/{0}/{1}\" >{2}</a> {3}" + dividerStr;
                var pgpSignWarn = string.Format(pgpSignWarnAppend, mailId, blockId, UI.Controls_base.Signature,
                    UI.Controls_base.HasProblem);

                if (type == UIType.Simple)
                {
                    pgpSignWarn = pgpSignWarn.MakePlainTextWithoutLinks();
                }

                html.Write(pgpSignWarn);
            }

            var encryptedUI = "pgp:encrypted/" + mailId + "/" + blockId;
            var signedByUI = "pgp:signed_by/" + mailId + "/" + blockId;

            // The signer's user id is escaped before it goes into the resource format strings,
            // which are treated as HTML.
            var keyUserId = message.SignatureKeyUserId?.HtmlEscape();

            string? msg = null;

            // Message about signed/encrypted block.
            if (signed && encrypted)
                msg = string.Format(UI.Controls_base.ThisTextIsSignedAndEncrypted, signedByUI, keyUserId, encryptedUI);
            else if (signed)
                msg = string.Format(UI.Controls_base.ThisTextIsSignedBy, signedByUI, keyUserId);
            else if (encrypted)
                msg = string.Format(UI.Controls_base.ThisTextIsEncrypted, encryptedUI);

            // Simple mode reduces the status message to plain text, because its links would carry
            // null ids.
            if (msg is not null && type == UIType.Simple)
            {
                msg = msg.MakePlainTextWithoutLinks();
            }

            if (msg is not null)
            {
                html.Write(msg);
            }
            html.Write("</div>");
        }
    }
}
