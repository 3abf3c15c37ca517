/*
 * Static helpers and small nested types for the mail compose form. getMessageFormatFromMail picks
 * plain text or HTML from a mail's bodies, and FindAccountByIdentity maps a sender address to the
 * account that owns it. TranslateDialogAnswer turns a dialog's integer answer into a DialogResult,
 * plus the raw answer when it is one of the two "to all" codes. GetImipParts gathers matching MIME
 * parts from a tree. The nested classes carry data (mail and content, selected address and
 * certificates, attachment options) or supply a case-insensitive string comparer.
 */
using RenriVel.UI.Controls.TextBox;
using System.Windows.Forms;
using RenriVel.Storage.Mail.Data;
using System.Collections.Generic;
using System;
using StringBuilderCache = RenriVel.Utils.Text.StringBuilderCache;
using RenriVel.UI.Controls;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Storage.Application;
using RenriVel.Accounts.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query;
using System.Linq;
using RenriVel.Protocols.Imap;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Snippet;
using RenriVel.UI.Categories;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.Utils;
using RenriVel.Widget;
using RenriVel.Abstractions;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.CloudStorage;
using RenriVel.QuickActions;
using RenriVel.Security;
using RenriVel.Storage.Application.Categories;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Forms;
using Microsoft.Win32;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Filters;
using RenriVel.Schedule.Imip;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.TaskDialog;

namespace RenriVel.UI.Forms
{
    public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, RenriVel.UI.Mail.Composing.IComposeWindowEncryptionButtons
    {
        /// <summary>
        /// Answer codes that TranslateDialogAnswer checks next to the NativeMethods IDs; only these
        /// two come back in its second tuple item.
        /// </summary>
        private const int DialogAnswerYesToAll = 106;
        private const int DialogAnswerNoToAll = 107;

        /// <summary>
        /// Returns PlainText only when the mail has exactly one body and that body's best
        /// representation, preferring text/html over text/plain, is text/plain; zero bodies,
        /// several bodies or a null representation all give HTML.
        /// </summary>
        private static MessageFormatType getMessageFormatFromMail(MailView view)
        {
            var htmlMessage = false;

            if (view.Bodies.Count == 1)
            {
                var bestRepresentation = view.Bodies[0].GetBestRepresentation(new[] { "text/html", "text/plain" });

                if (bestRepresentation != null && bestRepresentation.ContentType.MediaType == "text/plain")
                    htmlMessage = true;
            }

            return htmlMessage ? MessageFormatType.PlainText : MessageFormatType.HTML;
        }

        private class DummyCategorizableItem : ICategorizableItem
        {
            public DummyCategorizableItem()
            {
                CategoryNames = new RenriVel.Collections.SimpleSynchronizedSet<string>(StringComparer.OrdinalIgnoreCase);
            }


            public RenriVel.Collections.ISynchronizedSet<string> CategoryNames { get; }
            public ItemType CategoryParentType => ItemType.Mail;
            public IAccount CategoryAccount => null;
        }



        /// <summary>
        /// Static, so one list of mail and form pairs is shared by every compose window; being a
        /// List, it does not stop the same mail from appearing twice.
        /// </summary>
        private static readonly List<KeyValuePair<IMail, formSendMail>> openedMailForms = new List<KeyValuePair<IMail, formSendMail>>();




        private void showWritingAssistantPrompt() => OpenWritingAssistantPrompt();

        /// <summary>
        /// Returns the first account, in enumeration order, that has any identity matching the
        /// address; returns null when nothing matches or the sequence is empty.
        /// </summary>
        internal static RenriVel.Accounts.Mail.MailAccount FindAccountByIdentity(IEnumerable<Accounts.Mail.MailAccount> accounts,
            RenriVel.Mail.MailAddress address)
        {
            foreach (var account in accounts)
            {
                foreach (var identity in account.Identities)
                {
                    if (identity.EqualAddress(address))
                        return account;
                }
            }

            return null;

        }

        /// <summary>
        /// The nullable part is set only for the "to all" answers, so a caller can reuse that
        /// choice; for example, 106 gives (Yes, 106) while IDYES gives (Yes, null). Any other code
        /// throws ArgumentException.
        /// </summary>
        internal static (DialogResult Wtf, int? DialogAnswer) TranslateDialogAnswer(int dialogAnswer)
        {
            switch (dialogAnswer)
            {
                case NativeMethods.IDCANCEL:
                    return (DialogResult.Cancel, null);

                case NativeMethods.IDYES:
                    return (DialogResult.Yes, null);

                case DialogAnswerYesToAll:
                    return (DialogResult.Yes, dialogAnswer);

                case NativeMethods.IDNO:
                    return (DialogResult.No, null);

                case DialogAnswerNoToAll:
                    return (DialogResult.No, dialogAnswer);

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Walks the tree depth first and, for each child, takes its matching descendants plus the
        /// child itself, with Union dropping duplicates. A part must pass both the header check and
        /// the content check. The root part passed in is never returned, and a leaf gives an empty
        /// sequence.
        /// </summary>
        internal static IEnumerable<IMimePart> GetImipParts(IMimePart x)
        {
            return x.Subparts
                .SelectMany(y => GetImipParts(y).Union(new[] { y }))
                .Where(z => ImipProcessor.IsImipByHeader(z) && ImipProcessor.IsImipByContent(z));
        }

        private class CreateMailPhase1Data
        {
            public CreateMailPhase1Data(MailItem mail, IMimePart content)
            {
                Mail = mail;
                Content = content;
            }

            public MailItem Mail { get; set; }


            public IMimePart Content { get; set; }
        }

        /// <summary>
        /// Equality ignores case under the invariant culture, and the hash uses the invariant
        /// lowercase form so that strings differing only in case share a bucket.
        /// </summary>
        public class LinkResComparer : IEqualityComparer<string>
        {

            #region IEqualityComparer<string> Members

            public bool Equals(string x, string y)
            {
                if (x == null && y == null)
                    return true;

                if (x == null || y == null)
                    return false;

                return x.Equals(y, StringComparison.InvariantCultureIgnoreCase);
            }

            public int GetHashCode(string obj)
            {
                return obj.ToLowerInvariant().GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Carries the chosen sender address together with its signing and encryption certificate
        /// lists.
        /// </summary>
        private class CertificateLoaderPayload
        {
            public RenriVel.Mail.MailAddress SelectedAddress { get; set; }

            public List<RenriVel.Security.Certificate> SigningCertificates { get; set; }


            public List<RenriVel.Security.Certificate> EncryptionCertificates { get; set; }
        }

        /// <summary>
        /// Its fields are public and mutable, so code holding the same instance sees each other's
        /// updates.
        /// </summary>
        private class CreateAttachmentsContext
        {
            public int dirOpt;
            public bool ignoreErros;
        }
    }
}
