/*
 * Holds the compose window's shared state and the properties that keep toolbar and menu items in
 * step with it, plus the static step that prepares a reply, forward or new message and the
 * constructor that wires up the editor. composeReplyForwardOrMapi reads the sender's template and
 * signature presets and settles the message format through SetMessageFormat. It then queues
 * attachment additions onto the form's UI thread and passes everything to MessageResponseComposer,
 * whose body stream it rewinds and returns. The constructor must run InitializeComponent before
 * anything else, then, outside the designer, assigns icons, editor popup helpers, browser events
 * and the autosave timer.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Filters;
using RenriVel.HtmlOperations;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Resources;
using RenriVel.Resources.Accounts;
using RenriVel.Resources.UI;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Settings;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Streams;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Mail;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Security;
using RenriVel.Utils;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using WinApi;

using CefState = Xilium.CefGlue.CefState;

using MessageBox = System.Windows.Forms.MessageBox;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms;

/// <summary>
/// Represents the compose/send new email window. This window allows the user to compose new emails,
/// reply to existing emails, forward emails, edit drafts, and manage email settings such as recipients,
/// attachments, encryption, signatures, and other email options.
/// </summary>
/// <remarks>
/// <para>
/// This form hosts the embedded browser-based editor, toolbar, account selector, attachment manager,
/// encryption buttons, spell checking controls, categories, follow-up flags, sending deadlines,
/// and other email composition features.
/// </para>
/// </remarks>
/// <seealso cref="RenriVel.UI.Forms.BorderlessBaseFormWithToolbar"/>
/// <seealso cref="RenriVel.UI.Categories.ICategoryGroupEditable"/>
/// <seealso cref="RenriVel.UI.Mail.Composing.IEnvelopeFactory"/>
/// <seealso cref="RenriVel.UI.Mail.Composing.IComposeWindowEncryptionButtons"/>
public partial class formSendMail : BorderlessBaseFormWithToolbar, ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
{
    internal readonly ICategorizableItem categoriesContainer = new DummyCategorizableItem();

    /// <summary>
    /// Starts unsignaled; as an AutoResetEvent, each Set releases a single waiting thread and then
    /// returns to the unsignaled state on its own.
    /// </summary>
    private readonly AutoResetEvent htmlLoadedEvent = new(false);
    /// <summary>
    /// Starts signaled, so a wait returns at once until something calls Reset; unlike the
    /// AutoResetEvent above, it stays signaled for every waiter until it is reset.
    /// </summary>
    private readonly ManualResetEvent pendingCertificateRequests = new(true);
    private readonly Dictionary<string, CertificateStatus> encryptionCertificatesStatus = new();

    /// <summary>
    /// A private lock instance, so only code in this class can enter the same autosave critical
    /// section.
    /// </summary>
    private readonly Lock autoSaveLocker = new Lock();

    private readonly List<string> temporaryFiles = new();
    private readonly Dictionary<Attachment, Stream> temporaryStreams = new();

    private readonly Dictionary<Attachment, string> attachmentPaths = new();
    private readonly List<Attachment> keyAttachments = new();

    /// <summary>
    /// Send-later state starts as an immediate send; the exact time begins at DateTime.MinValue
    /// alongside that option.
    /// </summary>
    private SendLaterOption sendLaterSelectedOption = SendLaterOption.SendImmediately;
    private DateTime sendLaterExactTime = DateTime.MinValue;

    /// <summary>
    /// Hidden from designer serialization, so the designer writes no value for it into
    /// InitializeComponent; a new window starts with the Missing classification.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MailClassification Classification { get; set; } = MailClassification.Missing;

    /// <summary>
    /// Acts only if the dark theme is active when called; in a light theme no handler is attached
    /// at all.
    /// </summary>
    private static void checkDarkBackground(formSendMail NewMail)
    {
        if (ColorCache.Shared.IsDarkTheme)
        {
            ((CefWebBrowserEx)NewMail.controlMessageEditor.WebBrowser).DocumentChange += (sender3, e) =>
                {
                    // Filters on LoadStart so the contrast script is queued once per document load
                    // rather than on every other kind of document change.
                    if (e.ChangeType == CefWebBrowserEx.DocumentChangeType.LoadStart)
                    {
                        var command = string.Concat("checkContrastOfTextAndBackground();");
                        ((CefWebBrowserEx)NewMail.controlMessageEditor.WebBrowser).ExecuteJavaScript(command);
                    }
                };
        }
    }

    /// <summary>
    /// Chooses template, signature, signature position and message format for the new window,
    /// queues attachment additions, then builds the initial body through MessageResponseComposer.
    /// Returns that stream rewound to position 0, or null if the composer returned null.
    /// </summary>
    private static Stream composeReplyForwardOrMapi(SendResponseType responseType,
                                                    ReplyForwardStyle style,
                                                    formSendMail NewMail,
                                                    IMail decodedMail,
                                                    IWin32Window parentWindow,
                                                    Template? template,
                                                    Snippet? signatureToUse,
                                                    out bool anyMessageDecrypted)
    {
        // An out parameter must be assigned on every path; it is set here and then overwritten by
        // the composer call near the end.
        anyMessageDecrypted = false;
        Snippet? signatureSnippet = signatureToUse;

        // This default position is kept whenever the signature comes from the caller or no
        // signature preset is read below.
        var position = SignaturePosition.BeforeQuotedText;

        // Presets are consulted only when the caller passed no template. If a template is passed
        // but no signature, the signature lookup below is skipped too, so signatureSnippet stays
        // null.
        if (template is null && NewMail.SelectedAccount is not null)
        {
            // The preset is looked up by the selected sender address, so different identities of
            // one account can carry different templates.
            var templatePreset = NewMail.SelectedAccount.MailConfiguration.GetTemplatePresetForEmailAddress(NewMail.SelectedAddress.Address);

            // Forward, Response and New each map to their own preset entry; any other response
            // type falls back to the reply template.
            template = Program.Templates.GetByUniqueId(responseType switch
                                                       {
                                                           SendResponseType.Forward => templatePreset.Forward,
                                                           SendResponseType.Response => templatePreset.Reply,
                                                           SendResponseType.New => templatePreset.New,
                                                           _ => templatePreset.Reply
                                                       });

            // A caller-supplied signature always takes priority over the preset, and then the
            // position stays at BeforeQuotedText.
            if (signatureSnippet is null)
            {
                var signaturePreset = NewMail.SelectedAccount.MailConfiguration.GetSignaturePresetForEmailAddress(NewMail.SelectedAddress.Address);
                position = signaturePreset.Position;

                signatureSnippet = Program.Snippets.GetByUniqueId(responseType switch
                                                                  {
                                                                      SendResponseType.Forward => signaturePreset.Forward,
                                                                      SendResponseType.Response => signaturePreset.Reply,
                                                                      SendResponseType.New => signaturePreset.New,
                                                                      _ => signaturePreset.Reply
                                                                  });
            }
        }

        // Set initial message format
        if (responseType != SendResponseType.New)
        {
            var decodedMailView = new MailView(decodedMail);

            // The setting is stored as an int and compared with casts of the enum; a value
            // matching no case leaves the window's format unchanged.
            switch (Program.Settings.ReplyMailFormat)
            {
                case (int)SendResponseMessageFormatType.Same:
                    NewMail.SetMessageFormat(getMessageFormatFromMail(decodedMailView));
                    break;
                case (int)SendResponseMessageFormatType.Html:
                    NewMail.SetMessageFormat(MessageFormatType.HTML);
                    break;
                case (int)SendResponseMessageFormatType.Plain:
                    NewMail.SetMessageFormat(MessageFormatType.PlainText);
                    break;
            }

            // Applies only when the result is plain text but the user did not explicitly choose
            // plain replies, for example with the "Same" setting and a plain-text original. An
            // explicit Plain choice is never overridden here.
            if (NewMail.MessageFormat == MessageFormatType.PlainText && Program.Settings.ReplyMailFormat != (int)SendResponseMessageFormatType.Plain && signatureSnippet is not null)
            {
                // Two renderings of the signature are compared: the HTML merely unescaped, and the
                // HTML converted to plain text.
                var plaintextCountOfSignature = HtmlConversion.HtmlConversion.HtmlUnescape(signatureSnippet.Body);
                var plaintextBodyOfSignature = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(signatureSnippet.Body, false);

                // A difference means the conversion to plain text would change the signature, so
                // the window switches to HTML to keep it intact. A signature that is only text
                // with entities gives the same string both ways and stays plain.
                if (plaintextCountOfSignature != plaintextBodyOfSignature)
                {
                    NewMail.SetMessageFormat(MessageFormatType.HTML);
                }
            }
        }

        // "Attach Message in New Window..."
        if (style == ReplyForwardStyle.Attach)
        {
            // AddAttachment is posted to the form's UI thread with SafeBeginInvoke rather than
            // called directly, so it may run after this method has returned.
            var att = Attachment.Create(decodedMail);
            NewMail.SafeBeginInvoke(() => NewMail.AddAttachment(att));
        }

        // "Attach Template in New Window..."
        if (template is not null)
        {
            // Template attachments are queued the same way; template is not reassigned after this
            // point, so the lambda sees the value checked here.
            NewMail.SafeBeginInvoke(() => NewMail.AddAttachmentsFromTemplate(template));
        }

        // The composer receives NewMail.MessageFormat as it stands after the format decisions
        // above, so those steps must come first or the body would be built in the wrong format.
        var messageComposer = new MessageResponseComposer(responseType,
                                                          decodedMail,
                                                          style,
                                                          NewMail.MessageFormat,
                                                          template,
                                                          signatureSnippet,
                                                          position,
                                                          AppendEmSignature,
                                                          MailCss.Provider);

        // Any passphrase prompts raised while decrypting the original are tied to the new compose
        // window.
        var passphraseSourceUI = new PassphraseSourceUIInteraction(NewMail, false);

        // Builds the reply, forward or MAPI body and reports through the out parameter whether any
        // message was decrypted.
        var adaptationStream = messageComposer.ComposeReplyForwardOrMapi(Program.Settings,
                                                                         passphraseSourceUI,
                                                                         Program.SecurityManager,
                                                                         Program.PassphraseSource,
                                                                         new DefaultFontStyleProvider(),
                                                                         out anyMessageDecrypted);

        var adaptationStreamS = adaptationStream;
        // Rewinds so the caller reads the body from its start; the null-conditional call lets a
        // null result pass through to the return unchanged.
        adaptationStreamS?.Seek(0, SeekOrigin.Begin);

        return adaptationStream;
    }

    /// <summary>
    /// True only when both the branding feature flag includes EmSignature and the user setting
    /// AttachEmSignature is on.
    /// </summary>
    private static bool AppendEmSignature => (BrandingUtils.Features & ApplicationFeatures.EmSignature) != 0 && Program.Settings.AttachEmSignature;

    public MessageFormatType MessageFormat => messageFormat;

    /// <summary>
    /// Does nothing when the format is unchanged. onFinished is invoked only through ToHtml or
    /// ToPlain, so it is not called when the format is already set or the browser is not ready.
    /// </summary>
    public void SetMessageFormat(MessageFormatType messageFormat, Action? onFinished = null)
    {
        if (this.messageFormat != messageFormat)
        {
            // The stored format is updated before the browser check, so MessageFormat reports the
            // new value even when the editor content cannot be converted yet.
            setMessageFormat(messageFormat);

            // the browser may not have finished loading yet, then the JS call will fail
            if (controlMessageEditor.WebBrowser.Browser is null)
            {
                return;
            }

            // Only HTML and PlainText trigger a content conversion; any other value just updates
            // the stored format.
            switch (messageFormat)
            {
                case MessageFormatType.HTML:
                    ToHtml(onFinished);
                    break;
                case MessageFormatType.PlainText:
                    ToPlain(onFinished);
                    break;
            }
        }
    }

    private readonly bool preventCryptoUiUpdate = true;
    /// <summary>
    /// Taken from the current thread's UI culture at construction, for example "en" for an English
    /// UI, and handed to the editor's writing assistant in the constructor.
    /// </summary>
    private string aiLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public PgpFormatType PgpFormat
    {
        get => pgpFormat;
        set
        {
            // Menu check marks change only on a real change; when the value is one of the three
            // listed formats, exactly one of the three items ends up checked.
            if (pgpFormat != value)
            {
                pgpFormat = value;

                menuItem_Main_Message_PgpFormat_Autoselect.Checked = pgpFormat == PgpFormatType.Autoselect;
                menuItem_Main_Message_PgpFormat_PgpMime.Checked = pgpFormat == PgpFormatType.PgpMime;
                menuItem_Main_Message_PgpFormat_PgpInline.Checked = pgpFormat == PgpFormatType.PgpInline;
            }
        }
    }

    private string? note;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string? Note
    {
        get => note;
        set
        {
            // Empty strings are turned into null, so "" and null mean "no note" alike; setting ""
            // while note is already null returns early without touching the UI.
            if (string.IsNullOrEmpty(value))
            {
                value = null;
            }

            if (value == note)
            {
                return;
            }

            note = value;

            // The chained assignments keep the toolbar button and the menu item in step: both are
            // checked and labelled Edit Note when a note exists, and unchecked and labelled Add
            // Note when it is null.
            menuItem_Main_Message_AddNote.Checked = stripButton_AddNote.Checked = note is not null;
            menuItem_Main_Message_AddNote.Text = stripButton_AddNote.Text = note is null ? Controls_base.AddNote : Controls_base.EditNote;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MailAccount SelectedAccount => stripButton_Accounts.SelectedAccount ?? Program.AccountManager.FallbackMailAccount;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MailAddress SelectedAddress
    {
        // Returns MailAddress.Invalid instead of null when nothing is selected, so callers can
        // read .Address without a null check.
        get => stripButton_Accounts.SelectedMailAddress?.From ?? MailAddress.Invalid;
        set
        {
            // The setter finds the account that owns the given identity among the toolstrip's
            // accounts; if none owns it, the selection is left unchanged and no error is raised.
            var account = FindAccountByIdentity(stripButton_Accounts.Accounts,
                                                value);

            if (account is not null)
            {
                stripButton_Accounts.SelectAccount(account, value);
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MailAddress SelectedReplyToAddress
    {
        get => replyToAddress;
        set
        {
            // The value is stored even when it is null. The Reply-To button is only ever switched
            // on here, when the address differs from the sender, and never switched off.
            replyToAddress = value;

            if (replyToAddress is not null && replyToAddress != SelectedAddress)
            {
                stripButton_ReplyTo.Checked = true;
            }
        }
    }


    /// <summary>
    /// With nothing selected, both From and Sender are MailAddress.Invalid rather than null.
    /// </summary>
    public MailAddressTuple SelectedAddressTuple => stripButton_Accounts.SelectedMailAddress ?? new MailAddressTuple { From = MailAddress.Invalid, Sender = MailAddress.Invalid };

    private readonly Dictionary<MailAddress, ContactItem> currentContacts = new();

    /// <summary>
    /// Starts unsignaled, unlike pendingCertificateRequests, so a wait on it blocks until something
    /// calls Set.
    /// </summary>
    private readonly ManualResetEvent pendingCertificateUpdate = new(false);

    /// <summary>
    /// Initializes a new instance of the <see cref="formSendMail"/> class.
    /// </summary>
    /// <remarks>
    /// This constructor initializes the form and its embedded controls, configures the editor UI,
    /// and sets up default runtime state.
    /// </remarks>
    private formSendMail()
    {
        // Must run first, because every statement below uses controls created by the designer
        // code.
        InitializeComponent();

        // The writing assistant is enabled before the design-mode check, so it is on even in the
        // designer.
        controlMessageEditor.UseAI = true;
        controlMessageEditor.WritingAssistantLanguage = aiLanguage;

        balloonManager = new BalloonManager(this);

        // Skipped in the designer, so that no image resources, program settings or browser events
        // are touched at design time.
        if (!UIUtils.DesignMode)
        {
            // ToolStrip icons

            stripButton_ActionButton.ImageList = MultiResImageResources.Send;
            stripButton_Print.ImageList = MultiResImageResources.Print;
            stripButton_Save.ImageList = MultiResImageResources.Save;
            stripButton_Encrypt.ImageList = MultiResImageResources.Encrypt;
            stripButton_Sign.ImageList = MultiResImageResources.Sign;
            stripButton_Flag.ImageList = MultiResImageResources.FlagOutline;
            stripButton_Category.ImageList = MultiResImageResources.TagOutline;
            stripButton_Classification.ImageList = MultiResImageResources.Categories;
            stripButton_AddNote.ImageList = MultiResImageResources.Note;
            stripButton_Attachment.ImageList = MultiResImageResources.Attachment;
            stripButton_Spellcheck.ImageList = MultiResImageResources.Spellcheck;
            stripButton_Format.ImageList = MultiResImageResources.MessageFormat;
            stripButton_ReceiptDelivery.ImageList = MultiResImageResources.ReceiptDelivery;
            stripButton_ReceiptRead.ImageList = MultiResImageResources.ReceiptRead;
            stripButton_ReplyTo.ImageList = MultiResImageResources.Reply;
            stripButton_Translate.ImageList = MultiResImageResources.Translate;
            stripButton_AI.ImageList = MultiResImageResources.AI;

            // Menustrip icons

            menuItem_Main_File_Print.ImageList = MultiResImageResources.Print;
            menuItem_Main_File_Save.ImageList = MultiResImageResources.Save;
            menuItem_Main_File_SaveAs_Save.ImageList = MultiResImageResources.Save;
            menuItem_Main_File_SaveAs_SaveAsQuickText.ImageList = MultiResImageResources.Quicktext;
            menuItem_Main_File_SaveAs_SaveAsTemplate.ImageList = MultiResImageResources.Template;

            menuItem_Main_Message_Tag.ImageList = MultiResImageResources.TagOutline;
            menuItem_Main_Message_Classification.ImageList = MultiResImageResources.Categories;
            menuItem_Main_Message_AddNote.ImageList = MultiResImageResources.Note;
            menuItem_Main_Message_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Main_Message_FollowUp.ImageList = MultiResImageResources.FlagOutline;

            menuItem_Main_Edit_Copy.ImageList = MultiResImageResources.Copy;
            menuItem_Main_Edit_Cut.ImageList = MultiResImageResources.Cut;
            menuItem_Main_Edit_Paste.ImageList = MultiResImageResources.Paste;

            menuItem_Main_Edit_Undo.ImageList = MultiResImageResources.Undo;
            menuItem_Main_Edit_Redo.ImageList = MultiResImageResources.Redo;

            menuItem_Main_Tools_SpellCheck.ImageList = MultiResImageResources.SpellcheckLanguage;
            menuItem_Main_Tools_CheckSpelling.ImageList = MultiResImageResources.Spellcheck;

            menuItem_Main_Message_Format.ImageList = MultiResImageResources.MessageFormat;
            menuItem_Main_Message_DeliveryReceipt.ImageList = MultiResImageResources.ReceiptDelivery;
            menuItem_Main_Message_ReadReceipt.ImageList = MultiResImageResources.ReceiptRead;
            menuItem_Main_Message_SendReplies.ImageList = MultiResImageResources.Reply;
            menuItem_Main_Message_Send.ImageList = MultiResImageResources.Send;

            menuItem_AI_Generate.ImageList = MultiResImageResources.GenerateText;
            menuItem_AI_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
            menuItem_AI_Shorten.ImageList = MultiResImageResources.Shorten;
            menuItem_AI_Lengthen.ImageList = MultiResImageResources.Lengthen;
            menuItem_AI_Rephrase.ImageList = MultiResImageResources.Rephrase;
            menuItem_AI_Proofread.ImageList = MultiResImageResources.Proofread;
            menuItem_AI_RewriteInMyVoice.ImageList = MultiResImageResources.Rewrite;
            menuItem_AI_ChangeTone.ImageList = MultiResImageResources.Smile;

            // Toggle buttons

            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_16, ImageListSize.Size16x16);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_20, ImageListSize.Size20x20);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_24, ImageListSize.Size24x24);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_32, ImageListSize.Size32x32);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_48, ImageListSize.Size48x48);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_64, ImageListSize.Size64x64);
            stripButton_Important.ImageList.AddImage(() => Resources_MultiResImages.Importance_128, ImageListSize.Size128x128);

            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_16, ImageListSize.Size16x16);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_20, ImageListSize.Size20x20);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_24, ImageListSize.Size24x24);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_32, ImageListSize.Size32x32);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_48, ImageListSize.Size48x48);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_64, ImageListSize.Size64x64);
            stripButton_Signatures.ImageList.AddImage(() => Resources_MultiResImages.Signature_128, ImageListSize.Size128x128);

            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_16, ImageListSize.Size16x16);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_20, ImageListSize.Size20x20);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_24, ImageListSize.Size24x24);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_32, ImageListSize.Size32x32);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_48, ImageListSize.Size48x48);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_64, ImageListSize.Size64x64);
            stripButton_WatchForReply.ImageList.AddImage(() => Resources_MultiResImages.WatchFilled_128, ImageListSize.Size128x128);

            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_16, ImageListSize.Size16x16);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_20, ImageListSize.Size20x20);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_24, ImageListSize.Size24x24);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_32, ImageListSize.Size32x32);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_48, ImageListSize.Size48x48);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_64, ImageListSize.Size64x64);
            stripButton_QuickTexts.ImageList.AddImage(() => Resources_MultiResImages.Quicktext_128, ImageListSize.Size128x128);

            // At-mention support follows the user setting, and the popup helper is bound to the
            // same browser whose mention events are handled below.
            controlMessageEditor.AtMentionsEnabled = Program.Settings.EnableAtMentions;
            atMentionPopupHelper.Browser = controlMessageEditor.WebBrowser;
            atMentionPopupHelper.ContactChosen += AtMentionPopupHelper_ContactChosen;
            atMentionPopupHelper.MentionRemoved += AtMentionPopupHelper_MentionRemoved;
            atMentionPopupHelper.MentionAdded += AtMentionPopupHelper_MentionAdded;
            atMentionPopupHelper.DefaultSuggestions += AtMentionPopupHelper_DefaultSuggestions;
            controlMessageEditor.WebBrowser.AtMentionMouseEnter += WebBrowser_AtMentionMouseEnter;
            controlMessageEditor.WebBrowser.AtMentionMouseLeave += WebBrowser_AtMentionMouseLeave;
            controlMessageEditor.WebBrowser.AtMentionMouseClick += WebBrowser_AtMentionMouseClick;

            // LoadEnd is subscribed here, once per window, when the form is constructed.
            controlMessageEditor.WebBrowser.LoadEnd += WebBrowser_LoadEnd;

            controlMessageEditor.ColonEmojisEnabled = Program.Settings.UseMailEmojiSuggestions;
            colonEmojiPopupWindowHelper.Browser = controlMessageEditor.WebBrowser;
            // Emoji suggestions follow the user settings, including whether at least two
            // characters must be typed before the popup appears.
            colonEmojiPopupWindowHelper.AtLeastTwoCharacters = Program.Settings.MailEmojiSuggestionsRequireTwoCharacters;

            // Records the light and dark button colours as they stand after InitializeComponent.
            defaultLightButtonColor = LightButtonColor;
            defaultDarkButtonColor = DarkButtonColor;

            controlMessageEditor.WritingAssistantSuggestionActionRequested += controlMessageEditor_WritingAssistantSuggestionActionRequested;

            // Unsaved changes are saved as a draft every AutoSaveToDraftsInterval minutes.
            timerAutoSave.Interval = Math.Max(1, Program.Settings.AutoSaveToDraftsInterval) * 60 * 1000;
            // The interval is always set, but the timer runs only when autosave to drafts is
            // enabled.
            timerAutoSave.Enabled = Program.Settings.AutoSaveToDrafts;
        }
    }
}
