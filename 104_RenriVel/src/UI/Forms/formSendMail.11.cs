/*
 * Covers two compose-window flows that shuttle between the embedded CEF editor, background tasks
 * and the UI thread. cefWebBrowserEx_DecodeMsgUrl asks the page's InsertAttachment script for the
 * URLs it holds and turns them into attachments. Embedded parts of the original mail and local
 * files both become attachments, and the body is then rewritten as plain HTML.
 * InitOperationAndSendMail waits for the editor HTML to load and for pending certificate work,
 * then runs an optional spell check. It then runs the InitiateMailCreation checks and builds the
 * mail in two CreateMailPhase1GUI passes. The first pass only collects errors, and the second
 * finishes each message for sending. Settings flags in Program.Settings decide which prompts
 * appear, and "don't ask again" boxes write back to them.
 */
#nullable enable
using Sgml;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Marshalling;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Accounts.OutgoingClient;
using RenriVel.Contact;
using RenriVel.Dictionaries;
using RenriVel.Mail;
using RenriVel.Import;
using RenriVel.Main;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.OutgoingClient;
using RenriVel.Protocols.Imap.IncomingClient;
using RenriVel.Protocols.Imap.OutgoingClient;
using RenriVel.Protocols.Nntp.IncomingClient;
using RenriVel.Protocols.Pop3.IncomingClient;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.HtmlConversion;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.MassMail;
using RenriVel.UI.SpellChecker;
using Context = RenriVel.UI.SpellChecker.Context;
using RenriVel.Protocols.Gpg;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Attachments;
using RenriVel.Protocols.CloudStorage.MegaNz;
using RenriVel.Storage.Application.Contact;
using RenriVel.HtmlOperations;
using Xilium.CefGlue;
using RenriVel.Security.DigitalSignature;
using RenriVel.Mail.Imap;
using System.Threading.Channels;
using Contact = RenriVel.Storage.Application.Contact.Contact;
using File = System.IO.File;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using TaskDialogButton = RenriVel.Common.UI.TaskDialog.TaskDialogButton;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Abstractions;
using Polyfill.Buffers.Secret;
using RenriVel.Utils.Text;
using RenriVel.Mail.Rfc2822;
using RenriVel.Streams;

namespace RenriVel.UI.Forms;

public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
{
    /// <summary>
    /// Calls the page's InsertAttachment function and handles its reply in msgHandler, so the
    /// result arrives asynchronously rather than as a return value. onFinished runs only after the
    /// cleaned HTML has passed CheckDocumentSize and been written back. If the size check fails,
    /// onFinished is never invoked.
    /// </summary>
    void cefWebBrowserEx_DecodeMsgUrl(string url, Action? onFinished)
    {
        // The handler is attached before the script call, so a reply sent back right away is not
        // missed.
        controlMessageEditor.WebBrowser.ProcessMessageReceived += msgHandler;
        controlMessageEditor.WebBrowser.CallJavaScriptFunction("InsertAttachment", url);

        // Reads the reply's first argument as a list of URL strings. Each null entry is replaced
        // by EnsureNotNull before the array is used.
        void msgHandler(CefProcessMessage message2)
        {
            string[] msgUrls;
            // The CEF argument and list objects are disposed as soon as the strings have been
            // copied into msgUrls.
            using (var args = message2.Arguments.EnsureNotNull())
            using (var urlList = args.GetList(0).EnsureNotNull())
            {
                msgUrls = new string[urlList.Count];
                for (var index = 0; index < urlList.Count; index++)
                {
                    msgUrls[index] = urlList.GetString(index).EnsureNotNull();
                }
            }

            // Collects MIME parts from the original mail that the editor still refers to. These
            // parts are attached later on the UI thread.
            var attachmentParts = new List<IMimePart>();
            if (originalMail != null)
            {
                //locate and decode original message with attachments, as Msg urls
                //in the body (which referenced attachments using cid:) are no longer present

                var mail = RenriVel.UI.Mail.DecoderFactory.IsDecoderNeeded(originalMail) ?
                    Security.CommonOperations.CreateDecoderWithCallbacksAsync(
                    originalMail, Program.SecurityManager, Program.PassphraseSource, null, true).GetAwaiter().GetResult()
                    : (IMail)originalMail;

                // mail is either the original or a decoder built by
                // CreateDecoderWithCallbacksAsync. That call is awaited synchronously through
                // GetAwaiter().GetResult(), so a failure surfaces as its own exception rather than
                // an AggregateException. MailView then looks parts up by id.
                var mailView = new MailView(mail);
                foreach (var u in msgUrls)
                {
                    if (mailView != null && u != null)
                    {
                        if (u.StartsWith("cid:", StringComparison.Ordinal) || u.StartsWith("msg://", StringComparison.Ordinal))
                        {
                            // The part id is the text after "cid:". For example, "cid:img01" has
                            // IndexOf 0, so slicing from 0 + 4 gives "img01".
                            var partId = u.AsSpan(u.IndexOf("cid:", StringComparison.Ordinal) + 4);
                            var part = mailView.FindPart(ref partId);
                            if (part != null)
                            {
                                attachmentParts.Add(part);
                            }
                        }
                    }
                }
            }

            foreach (var u in msgUrls)
            {
                if (u != null && u.StartsWith("file://", StringComparison.Ordinal))
                {
                    AddAttachment(Uri.UnescapeDataString(u[7..].TrimStart('/')));
                }
            }

            Marshalling.SafeBeginInvoke(this, () =>
            {
                foreach (var i in attachmentParts)
                {
                    AddAttachment(i);
                }
            });

            // Fetches the editor HTML with the Text clean type, then on the UI thread replaces the
            // document with MakePlainHtml's output and resets the CSS. Attachments added above are
            // unaffected.
            controlMessageEditor.WebBrowser.GetCleanedDocumentHtml(documentHtml =>
            {
                Marshalling.SafeBeginInvoke(this, () =>
                {
                    if (!CheckDocumentSize(documentHtml, true))
                        return;
                    controlMessageEditor.WebBrowser.SetDocumentHtml(RenriVel.HtmlConversion.HtmlConversion.MakePlainHtml(documentHtml));
                    controlMessageEditor.ResetCss();

                    onFinished?.Invoke();
                });
            }, CefWebBrowserEx.HtmlCleanType.Text);
        }
    }

    /// <summary>
    /// Set by cefWebBrowserEx_HtmlLoaded and waited on by InitOperationAndSendMail. As an
    /// AutoResetEvent, each Set releases one WaitOne and then resets, so every send consumes one
    /// load signal.
    /// </summary>
    readonly AutoResetEvent htmlLoadedEvent = new AutoResetEvent(false);
    void cefWebBrowserEx_HtmlLoaded(object? sender, CefWebBrowserEx.IsBlankEventArgs e)
    {
        // Signals the send task that the editor document is loaded. If no send is waiting, the
        // event stays signalled until the next WaitOne.
        htmlLoadedEvent.Set();
    }

    /// <summary>
    /// Starts sending without blocking the UI. A background task waits for the editor and
    /// certificate handles, fetches the cleaned HTML, and then either shows the spell-check dialog
    /// or goes straight to InitiateMailCreation.
    /// </summary>
    void InitOperationAndSendMail()
    {
        Task.Run(() =>
        {
            // The order matters: the editor must have loaded its HTML before the document is read.
            // These waits block only the Task.Run worker.
            htmlLoadedEvent.WaitOne();

            // Both certificate handles must be signalled, in this order, before the document is
            // read for sending.
            pendingCertificateUpdate.WaitOne();
            pendingCertificateRequests.WaitOne();

            // This callback may run off the UI thread, so all work on the result is marshalled
            // back with SafeBeginInvokeNoCheck.
            controlMessageEditor.WebBrowser.GetCleanedDocumentHtml(innerHtml =>
            {
                Marshalling.SafeBeginInvokeNoCheck(this, () =>
                {
                    //spellchecking the document html before sending (if option is enabled)
                    if (!string.IsNullOrEmpty(innerHtml) && Program.Settings.SpellcheckBeforeSend && spellCheckerHandler?.SpellCheckerSettings.GetSpellChecker() is { } spellchecker)
                    {
                        // Set by the scan callback. It is read right after InitOperation returns,
                        // so the code relies on that operation having finished by then.
                        var anyWordFound = false;

                        // Runs the scan as a long operation. Output goes to Stream.Null, so the
                        // callback only records that a misspelled word was reported and returns
                        // false.
                        Program.LongOperationService.InitOperation(Resources.UI.Forms.SpellCheck, () =>
                        {
                            DocumentSpellChecker.FindNextMisspelled(spellchecker, innerHtml, Stream.Null, (_, _) =>
                            {
                                anyWordFound = true;

                                return false;
                            });
                        });

                        // If a misspelling was found, sending continues only through the
                        // spell-check dialog. Otherwise it falls through to InitiateMailCreation
                        // with the HTML already fetched.
                        if (anyWordFound)
                        {
                            controlMessageEditor.WebBrowser.GetCleanedDocumentHtml(documentHtml =>
                            {
                                Marshalling.SafeBeginInvokeNoCheck(this, () =>
                                {
                                    // The dialog works on a fresh copy of the document HTML. Its
                                    // action button is relabelled Send and returns
                                    // DialogResult.OK.
                                    using (var form = new FormSpellCheck(spellchecker, documentHtml, true))
                                    {
                                        form.ActionButton.Text = Resources.UI.Forms.Send;
                                        form.ActionButton.DialogResult = DialogResult.OK;
                                        // Reaching the end of the check is treated like pressing
                                        // Send. The result is set to OK, and PreventDefault
                                        // suppresses the form's default end handling.
                                        form.End += (s, e) =>
                                        {
                                            form.DialogResult = DialogResult.OK;
                                            e.PreventDefault = true;
                                        };
                                        // On an OK close, the close is first cancelled so the
                                        // corrected HTML can be fetched asynchronously. That HTML
                                        // is copied into the editor, spelling marks are refreshed,
                                        // the form is closed, and sending continues with the
                                        // corrected HTML.
                                        form.FormClosing += (sender, e) =>
                                        {
                                            if (form.DialogResult == DialogResult.OK)
                                            {
                                                e.Cancel = true;

                                                form.GetInnerHtml(html =>
                                                {
                                                    controlMessageEditor.WebBrowser.SetInnerHtml(html);

                                                    controlMessageEditor.RecheckSpelling();

                                                    form.Close();

                                                    InitiateMailCreation(html);
                                                });
                                            }
                                        };

                                        form.ShowDialog(this);
                                    }
                                });
                            }, CefWebBrowserEx.HtmlCleanType.Text);

                            // Skips the direct InitiateMailCreation call below, because in this
                            // case the dialog's FormClosing handler is the only path to sending.
                            return;
                        }
                    }

                    InitiateMailCreation(innerHtml);
                });
            });
        });

        // Runs on the UI thread and applies the checks in a fixed order: document size, missing
        // attachment, input validation, variable and mass-mail prompts, recipient history, then
        // the two creation passes. Any declined prompt returns without creating mail.
        void InitiateMailCreation(string? innerHtml)
        {
            Marshalling.SafeBeginInvoke(this, () =>
            {
                if (!CheckDocumentSize(innerHtml, true))
                    return;

                // The missing-attachment check runs only when no attachment is listed and the
                // notification is enabled.
                if (controlAttachments.ItemsCount == 0 && Program.Settings.NotifyMissingAttachment)
                {
                    // Keywords come from a localized resource split on ';', and empty entries are
                    // dropped. For example, "a;b;" yields ["a", "b"].
                    var words = Resources.UI.Forms.MissingAttachmentWords.ToLower()
                        .Split(';', StringSplitOptions.RemoveEmptyEntries);

                    // The body is matched as plain text produced from the HTML by
                    // MakePlainTextNoBlockquote, reading through HtmlWithoutSignatureReader, so
                    // markup itself cannot produce a hit.
                    var text = RenriVel.HtmlConversion.HtmlConversion.MakePlainTextNoBlockquote(
                        new HtmlWithoutSignatureReader { InputStream = new StringReader(innerHtml), DocType = "HTML" }, true);
                    var containsWord = false;
                    foreach (var word in words)
                    {
                        // Contains is a substring test with case ignored under the current
                        // culture, so a keyword also matches inside longer words.
                        if (text.Contains(word, StringComparison.CurrentCultureIgnoreCase))
                        {
                            containsWord = true;
                            break;
                        }
                    }

                    if (containsWord)
                    {
                        var dlg = new TaskDialog
                        {
                            WindowTitle = Resources.UI.Forms.MissingAttachment,
                            MainInstruction = Resources.UI.Forms.ItSeemsYouMightHaveForgotten,
                            CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                            DefaultButton = (int)DialogResult.Yes,
                            VerificationFlagChecked = false,
                            VerificationText = Resources.UI.Controls_base.DontAskMeAgain,
                            MainIcon = MessageBoxIcon.Question
                        };
                        var result = dlg.Show(this);

                        // Any answer other than Yes, including closing the dialog, stops sending
                        // so the user can add attachments.
                        if (result != (int)DialogResult.Yes)
                        {
                            return;
                        }
                        // The "don't ask again" box is saved only when the user goes on with Yes.
                        // A checked box turns the notification off.
                        Program.Settings.NotifyMissingAttachment = !dlg.VerificationFlagChecked;
                    }
                }

                try
                {
                    // The sign and encrypt toggles and the account's preset are captured once and
                    // passed unchanged to both creation passes.
                    var sign = stripButton_Sign.Checked;
                    var encrypt = stripButton_Encrypt.Checked;

                    var signingEncryptionPreset = SelectedAccount.GetSigningEncryptionPreset(SelectedAddress.Address, Program.Settings);

                    // Nothing is created when CheckInput fails. It returns without a message of
                    // its own here.
                    if (CheckInput())
                    {
                        //mail content or subject contains recipient variable, thus resulting in a separate email for each recipient
                        var pvc = PlatformVariableContainer.Current;
                        // A recipient variable in the body or the subject counts. A null body or
                        // subject compares unequal to true, so it counts as not found.
                        var recipientVariableFound = innerHtml?.ContainsRecipientVariable(pvc) == true
                            || textSubject.Text?.ContainsRecipientVariable(pvc) == true;
                        // variableFound is a superset of recipientVariableFound, so it also covers
                        // variables that do not depend on the recipient.
                        var variableFound = recipientVariableFound || innerHtml?.ContainsVariable(pvc) == true
                            || textSubject.Text?.ContainsVariable(pvc) == true;

                        bool replaceRecipientVariables;

                        // allRecipients holds To, CC and BCC, and is the per-recipient list for
                        // mass mail. massMailRecipients holds only CC and BCC and is used for the
                        // CC/BCC warning. For example, 2 To and 1 CC give 3 and 1 entries.
                        var allRecipients = new List<MassMailRecipient>();
                        var massMailRecipients = new List<MassMailRecipient>();
                        foreach (var recipient in textTo.GetContactsWithAddresses())
                        {
                            allRecipients.Add(new MassMailRecipient(recipient.Contact, recipient.Address));
                        }
                        foreach (var recipient in textCC.GetContactsWithAddresses())
                        {
                            var r = new MassMailRecipient(recipient.Contact, recipient.Address);
                            allRecipients.Add(r);
                            massMailRecipients.Add(r);
                        }
                        foreach (var recipient in textBCC.GetContactsWithAddresses())
                        {
                            var r = new MassMailRecipient(recipient.Contact, recipient.Address);
                            allRecipients.Add(r);
                            massMailRecipients.Add(r);
                        }

                        // With a recipient variable and at least one recipient, the user is asked,
                        // or the saved choice is used when prompting is off. Otherwise replacement
                        // follows variableFound, so a mail whose only variable is not
                        // recipient-bound still has its variables replaced.
                        if (recipientVariableFound && allRecipients.Count > 0)
                        {
                            if (Program.Settings.NotifyMultipleRecipientsVariable)
                            {
                                var dlg = new TaskDialog
                                {
                                    WindowTitle = Resources.UI.Forms.VariableFound,
                                    MainInstruction = sendAsMassMail || allRecipients.Count == 1
                                        ? Resources.UI.Forms.SingleRecipientVariableFound
                                        : Resources.UI.Forms.MultipleRecipientsVariableFound,
                                    Buttons =
                                    [
                                        new TaskDialogButton((int)DialogResult.Yes, Resources.UI.Forms.ReplaceVariables),
                                        new TaskDialogButton((int)DialogResult.No, Resources.UI.Forms.DontReplaceVariables)
                                    ],
                                    CommonButtons = TaskDialogCommonButtons.Cancel,
                                    DefaultButton = (int)DialogResult.Yes,
                                    VerificationFlagChecked = false,
                                    VerificationText = Resources.UI.Controls_base.DontAskMeAgain,
                                    MainIcon = MessageBoxIcon.Question
                                };
                                var result = (DialogResult)dlg.Show(this);
                                // Cancel, or closing the dialog, stops sending. Only the two
                                // custom buttons continue.
                                if (result is not DialogResult.Yes and not DialogResult.No)
                                {
                                    return;
                                }
                                replaceRecipientVariables = result == DialogResult.Yes;

                                // Ticking the box stores the chosen answer as the default used on
                                // the next send, and turns this prompt off.
                                if (dlg.VerificationFlagChecked)
                                {
                                    Program.Settings.ReplaceRecipientVariablesOnSend = replaceRecipientVariables;
                                    Program.Settings.NotifyMultipleRecipientsVariable = false;
                                }
                            }
                            else
                            {
                                replaceRecipientVariables = Program.Settings.ReplaceRecipientVariablesOnSend;
                            }
                        }
                        else
                        {
                            replaceRecipientVariables = variableFound;
                        }

                        // A mail becomes a mass mail if the form is already in mass-mail mode, or
                        // if it has a recipient variable that will be replaced. For example, a
                        // recipient variable with replacement switched off produces an ordinary
                        // mail.
                        var createAsMassMail = sendAsMassMail || (recipientVariableFound && replaceRecipientVariables);

                        if (Program.Settings.NotifyMassMailCcBcc)
                        {
                            // Warns only when a mass mail also has CC or BCC entries. Those
                            // addresses are part of allRecipients and so get their own copies.
                            if (createAsMassMail && massMailRecipients.Count > 0)
                            {
                                //mail contains CC or BCC recipients while mass mail is enabled
                                var dlg = new TaskDialog
                                {
                                    WindowTitle = Resources.UI.Forms.MassMail,
                                    MainInstruction = Resources.UI.Forms.MassMailCcBcc,
                                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                                    DefaultButton = (int)DialogResult.Yes,
                                    VerificationFlagChecked = false,
                                    VerificationText = Resources.UI.Controls_base.DontAskMeAgain,
                                    MainIcon = MessageBoxIcon.Question
                                };
                                var result = dlg.Show(this);
                                // Only Yes continues. The "don't ask again" box is saved only on
                                // that path.
                                if (result != (int)DialogResult.Yes)
                                {
                                    return;
                                }
                                Program.Settings.NotifyMassMailCcBcc = !dlg.VerificationFlagChecked;
                            }
                        }

                        // Recipient history is updated once every prompt has been accepted, before
                        // any mail is built.
                        updateRecipientsHistory();

                        //create emails asynchronously
                        CreateMailPhase1GUI(false, false, createAsMassMail ? allRecipients : null, replaceRecipientVariables,
                            mailData => Marshalling.SafeBeginInvokeNoCheck(this, () =>
                            {
                                // Handles the first pass of CreateMailPhase1GUI, which gets false
                                // as its first argument. Each item's envelope is checked for
                                // crypto and creation errors, and nothing is sent from here.
                                var errors = new List<string>();
                                var errorsWithoutDetails = new List<string>();
                                var errorsWithMail = new HashSet<IMail?>();
                                // Statuses in this mask count as problems in the first pass. A
                                // status with none of these flags set moves on to the general
                                // error checks.
                                const MailCryptoStatus mailCryptoErrors = MailCryptoStatus.DecryptionFailed
                                                                                      | MailCryptoStatus.InvalidMime
                                                                                      | MailCryptoStatus.UsingTempfile
                                                                                      | MailCryptoStatus.BadSignature
                                                                                      | MailCryptoStatus.MissingCertificate
                                                                                      | MailCryptoStatus.MissingKey
                                                                                      | MailCryptoStatus.MismatchedSignature
                                                                                      | MailCryptoStatus.EncryptionFailed
                                                                                      | MailCryptoStatus.SigningFailed;

                                // The first message for a given mail goes to errors, and later
                                // ones for the same mail go to errorsWithoutDetails. Mails whose
                                // value is null share one set entry. Both lists are joined below,
                                // so the split only decides the order in which messages are shown.
                                void addError(IMail? mail, Func<string> fn)
                                {
                                    if (errorsWithMail.Add(mail))
                                    {
                                        errors.Add(fn());
                                    }
                                    else
                                    {
                                        errorsWithoutDetails.Add(fn());
                                    }
                                }

                                //error reporting and retrying
                                foreach (var mMailData in mailData)
                                {
                                    // Waits synchronously for the envelope's mail result on this
                                    // thread.
                                    var mailResult = mMailData.Envelope.GetMailAsync().Result;
                                    //handle crypto
                                    if ((mailResult.Status & mailCryptoErrors) != 0)
                                    {
                                        // Statuses ordered above UsingTempfile get the error text,
                                        // and the rest get the warning text. A missing description
                                        // is replaced by the generic unknown-error text.
                                        addError(mailResult.Mail, () => mailResult.Status > MailCryptoStatus.UsingTempfile
                                            ? string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendErrorMsg, Environment.NewLine, mailResult.StatusDescription ?? Resources.UI.Controls_base.ItIsNotPossibleToSendUnknownError)
                                            : string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendWarningMsg, Environment.NewLine, mailResult.StatusDescription ?? Resources.UI.Controls_base.ItIsNotPossibleToSendUnknownError));
                                    }
                                    else
                                    {
                                        // The message result is read only when there is no crypto
                                        // problem. A creation exception is reported first, then a
                                        // missing Message as a generic failure.
                                        var mailMessageResult = ((Envelope)mMailData.Envelope).GetMailMessageAsync().Result;
                                        //handle other errors
                                        if (mailMessageResult.MailResult.Exception != null)
                                        {
                                            addError(mailResult.Mail, () => string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendWarningMsg, Environment.NewLine, mailMessageResult.MailResult.Exception.Message));
                                        }
                                        else if (mMailData.Message == null)
                                        {
                                            addError(mailResult.Mail, () => Resources.UI.Controls_base.ItIsNotPossibleToSend);
                                        }
                                    }
                                }

                                // Defaults to Yes, so without any error the second pass starts
                                // without a dialog.
                                var result = DialogResult.Yes;

                                if (errors.Count > 0 || errorsWithoutDetails.Count > 0)
                                {
                                    // Detailed errors come first, and Distinct removes repeated
                                    // texts. For example, two mails with the same warning give one
                                    // string, which selects the singular instruction unless this
                                    // is a mass mail.
                                    var errorStrings = errors.Concat(errorsWithoutDetails).Distinct().ToArray();
                                    var errorStr = string.Join(Environment.NewLine, errorStrings);

                                    var dlg = new TaskDialog
                                    {
                                        WindowTitle = Resources.UI.Controls_base.WarningExclamation,
                                        MainInstruction = createAsMassMail
                                            ? Resources.UI.Controls_base.DoYouWantToCreateTheseMassMailsDespiteWarnings
                                            : (errorStrings.Length > 1
                                                ? Resources.UI.Controls_base.DoYouWantToCreateTheseMailMessagesDespiteWarnings
                                                : Resources.UI.Controls_base.DoYouWantToCreateThisMailMessageDespiteWarnings),
                                        ExpandedInformation = errorStr,
                                        CommonButtons = TaskDialogCommonButtons.Cancel,
                                        Buttons = [
                                            new TaskDialogButton((int)DialogResult.Yes, Resources.UI.Controls_base.CreateForWarnings),
                                            new TaskDialogButton((int)DialogResult.None, Resources.UI.Controls_base.RetryCreatingForErrors)
                                        ],
                                        DefaultButton = (int)DialogResult.Yes,
                                        VerificationFlagChecked = false,
                                        MainIcon = MessageBoxIcon.Warning
                                    };
                                    // Yes starts the second pass. The retry button returns None,
                                    // and that result or Cancel ends this callback without
                                    // creating mail, leaving the editor open.
                                    result = (DialogResult)dlg.Show(this);
                                }

                                // The second pass passes true as its first argument and reuses the
                                // same recipient list, variable choice and crypto settings. Its
                                // callback finishes each message, stores it in its envelope and
                                // collects any remaining errors.
                                if (result == DialogResult.Yes)
                                {
                                    //start send GUI operation
                                    CreateMailPhase1GUI(true, false, createAsMassMail ? allRecipients : null, replaceRecipientVariables, mailData =>
                                    {
                                        Marshalling.SafeBeginInvokeNoCheck(this, () =>
                                        {
                                            var errorsAll = new List<string>();
                                            var errorsAllWithMail = new HashSet<IMail?>();

                                            // Every error is recorded here, and the decision below
                                            // reads only errorsAll.
                                            void addErrorAll(IMail? mail, Func<string> fn)
                                            {
                                                errorsAllWithMail.Add(mail);
                                                errorsAll.Add(fn());
                                            }

                                            foreach (var mMailData in mailData)
                                            {
                                                // An item without a message from phase two is
                                                // reported and skipped, and the other items are
                                                // still processed.
                                                if (mMailData.CreateMailPhase2Data?.Result?.Message is not { } tmpMessage)
                                                {
                                                    addErrorAll(mMailData.Mail, () => Resources.UI.Controls_base.ItIsNotPossibleToSend);
                                                    continue;
                                                }

                                                // When Envelope.IsReplaceEnvelopeFrom says so, the
                                                // From header is dropped and rebuilt from the
                                                // account's mail address.
                                                if (Envelope.IsReplaceEnvelopeFrom(tmpMessage))
                                                {
                                                    //replace from with identity address
                                                    tmpMessage.Headers.Remove("From");

                                                    tmpMessage.From.Add(new MailAddress(
                                                        HeaderFragment.CreateEmpty(tmpMessage.Charset), tmpMessage.Id,
                                                        mMailData.Account.MailAddress, tmpMessage.Charset));
                                                }

                                                var msg = tmpMessage;

                                                // A Message-Id is generated only when the setting is
                                                // on and none is set. The domain is taken after the
                                                // first '@' of the first From address, so "x@y"
                                                // yields "y". No From, no '@', or nothing after '@'
                                                // gives an id made without a domain.
                                                if (Program.Settings.AddMessageId && msg.MessageId == "")
                                                {
                                                    //set new message id
                                                    if (msg.From.Count > 0 && msg.From[0].Address.IndexOf("@", StringComparison.CurrentCulture) >= 0)
                                                    {
                                                        var dn = msg.From[0].Address.Substring(
                                                            msg.From[0].Address.IndexOf("@", StringComparison.CurrentCulture) + 1);

                                                        if (dn != "")
                                                        {
                                                            msg.MessageId = MimeMessageExtensions.GetNewMessageId(dn);
                                                        }
                                                        else
                                                        {
                                                            msg.MessageId = MimeMessageExtensions.GetNewMessageId();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        msg.MessageId = MimeMessageExtensions.GetNewMessageId();
                                                    }
                                                }

                                                // With Unicode sending off, the message charset is
                                                // forced to ASCII.
                                                if (!Program.Settings.SendUnicodeString)
                                                    msg.Charset = global::System.Text.Encoding.ASCII;

                                                // Uses the first From entry as the receipt address.
                                                // At least one From entry must exist here.
                                                if (mMailData.Account.NotifyDispositionTo)
                                                    msg.Headers["Disposition-Notification-To"] = msg.From[0].ToString();

                                                // In mass mail, each envelope carries one recipient,
                                                // and only the first RecipientTo entry is added as
                                                // To. The display name falls back to the address
                                                // when there is no contact.
                                                if (createAsMassMail && mMailData.Envelope != null)
                                                {
                                                    var recipient = mMailData.Envelope.RecipientTo.ToList()[0];
                                                    msg.To.Add(new MailAddress(HeaderFragment.CreateEmpty(global::System.Text.Encoding.UTF8), recipient.Contact?.DisplayName ?? recipient.Address, recipient.Address, global::System.Text.Encoding.UTF8));
                                                }

                                                // The finished message is stored in the envelope,
                                                // and the mail results are read again afterwards so
                                                // the checks below see the updated state.
                                                mMailData.Envelope.SetMessageAsync(msg).Wait();

                                                var mailResult = mMailData.Envelope.GetMailAsync().Result;
                                                var mailMessageResult = ((Envelope)mMailData.Envelope).GetMailMessageAsync().Result;

                                                // The second pass uses an ordering threshold at
                                                // DecryptionFailed rather than the first pass's flag
                                                // mask. Any creation exception also counts.
                                                if (mailResult.Status >= MailCryptoStatus.DecryptionFailed ||
                                                    mailMessageResult.MailResult.Exception != null)
                                                {
                                                    addErrorAll(mailResult.Mail, () => mailResult.Status > MailCryptoStatus.UsingTempfile
                                                        ? string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendErrorMsg, Environment.NewLine, mailResult.StatusDescription ?? Resources.UI.Controls_base.ItIsNotPossibleToSendUnknownError)
                                                        : string.Format(Resources.UI.Controls_base.ItIsNotPossibleToSendWarningMsg, Environment.NewLine, mailMessageResult.MailResult.Exception?.Message ?? ""));
                                                }
                                            }

                                            bool close;

                                            if (errorsAll.Count > 0)
                                            {
                                                // Repeated texts are collapsed, and the number of
                                                // distinct texts picks singular or plural wording.
                                                var errorStrings = errorsAll.Distinct().ToArray();
                                                var errorStr = string.Join(Environment.NewLine, errorStrings);

                                                var dlg = new TaskDialog
                                                {
                                                    WindowTitle = Resources.UI.Controls_base.WarningExclamation,
                                                    MainInstruction = createAsMassMail
                                                        ? Resources.UI.Controls_base.DoYouWantToSendTheseMassMailsDespiteWarnings
                                                        : (errorStrings.Length > 1
                                                            ? Resources.UI.Controls_base.DoYouWantToSendTheseMailMessagesDespiteWarnings
                                                            : Resources.UI.Controls_base.DoYouWantToSendThisMailMessageDespiteWarnings),
                                                    ExpandedInformation = errorStr,
                                                    Buttons = [
                                                        new TaskDialogButton((int)DialogResult.Yes, Resources.UI.Controls_base.SendForWarnings),
                                                        new TaskDialogButton((int)DialogResult.Abort, Resources.UI.Controls_base.GoBackToTheMessageEditor)
                                                    ],
                                                    DefaultButton = (int)DialogResult.Retry,
                                                    VerificationFlagChecked = false,
                                                    MainIcon = MessageBoxIcon.Warning
                                                };
                                                // Only the Send button closes the form. Go back, or
                                                // dismissing the dialog, keeps the editor open.
                                                close = dlg.Show(this) == (int)DialogResult.Yes;
                                            }
                                            else
                                            {
                                                var closeVerification = false;
                                                // With no errors, the window closes only when the
                                                // close prompt is enabled and the user answers Yes.
                                                // With the prompt disabled, close is false and the
                                                // window stays open.
                                                close = Program.Settings.CloseComposeWindowDialog && MessageBoxExtensions
                                                    .Show(Resources.UI.Forms.CloseComposeWindow, null, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                        Resources.UI.Forms.DontAskMeAgain, false, out closeVerification) == DialogResult.Yes;
                                                // A ticked box turns the close prompt off for later
                                                // sends.
                                                if (closeVerification)
                                                {
                                                    Program.Settings.CloseComposeWindowDialog = false;
                                                }
                                            }

                                            if (close)
                                            {
                                                Close();
                                            }
                                            else if (_mailSigCertPassword != null)
                                            {
                                                _mailSigCertPassword = null;
                                            }
                                        });
                                    }, sign, encrypt, signingEncryptionPreset);
                                }
                            }),
                            sign,
                            encrypt,
                            signingEncryptionPreset);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions that HandleSendExceptions does not handle are rethrown with
                    // throw;, which keeps the original stack trace.
                    if (!HandleSendExceptions(ex))
                    {
                        throw;
                    }
                }
            });
        }
    }
}
