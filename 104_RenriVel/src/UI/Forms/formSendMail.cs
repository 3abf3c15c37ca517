/*
 * Builds and fills the body of a message being composed: replies and forwards, AI-generated
 * replies, a starter prompt for new messages, and a warning when decrypted text ends up in a
 * reply. createReplyForwardOrMapi composes the response HTML on a worker thread and loads it into
 * the editor. It then registers an unsafe-content check that can reload that same document and
 * hooks AI generation to run after loading ends. The unsafeContentCheck field is the shared
 * switch: when it is null, follow-up work attaches to the browser's LoadEnd event; otherwise it
 * goes to the check's AfterContentCheckLoadEnd callback. CreateAIReply inserts the generated text
 * at the editor's current selection, and SelectText chooses what that selection is.
 */
using RenriVel.Dictionaries;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Mail;
using RenriVel.UI.Controls.TextBox;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Utils;
using RenriVel.Streams;
using RenriVel.Utils.Text;
using RenriVel.Attachments;
using RenriVel.UI.Mail.Composing;
using RenriVel.UI.Mail;
using RenriVel.UI.AI;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Resources;
using System.Collections.Immutable;
using System.Runtime.InteropServices;
using Xilium.CefGlue.WindowsForms;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlOperations;
using System.IO.Pipes;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.Drawing.Drawing2D;
using RenriVel.Import;
using System.Runtime.CompilerServices;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.Calendar;
using RenriVel.Protocols.AI;
using static RenriVel.UI.Mail.Composing.MessageResponseComposer;
using static RenriVel.UI.Mail.BaseCommonOperations;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.Utils.Threading;
using RenriVel.Accounts;

namespace RenriVel.UI.Forms;

[AppContextForm]
public partial class formSendMail : BorderlessBaseFormWithToolbar, RenriVel.UI.Categories.ICategoryGroupEditable, IToolStripEditable, IEnvelopeFactory, IComposeWindowEncryptionButtons
{
	/// <summary>
	/// Static, so every open compose window shares one set of AI languages and the task that loads
	/// them.
	/// </summary>
	private static Dictionary<string, string> aiLanguages;
	private static Task loadAILanguagesTask;
	private ToolStripMenuItemEx editorAILanguageMenuItem;
	/// <summary>
	/// Evaluates to 8,000,000 (decimal millions, not 8 × 1,048,576).
	/// </summary>
	const int MaxDocumentSize = 8 * 1000000;
	readonly SpellCheckerHandler spellCheckerHandler;
	private readonly BalloonManager balloonManager;
	private DateTime lastChangeTime;
	private DateTime lastSaveTime;
	private bool sentOrDeleted;
	private IMail originalMail;
	private MailItem draftMail;
	const string REPLY_TO_CUSTOM_ID = "custom";
	private readonly IMail decodedMail;
	/// <summary>
	/// startup sets this to the appropriate category (e.g. Sent or Draft) but if
	/// user picks a new category in the category popup then it is updated from that
	/// event.  See HandleCategorySet
	/// </summary>
	private string draftCategory;
	/// <summary>
	/// Used to avoid looking up the calendar event that was forwarded, ideally changes in the calendar event
	/// should cause it to update this meeting request being composed.  But if the user has declined the
	/// event already, it is nice to keep this meeting request as the same composed meeting request so that
	/// it says they declined xxxx
	/// </summary>
	private string forwardedEventUniqueId = null;
	/// <summary>
	/// Pairs with forwardedEventUniqueId; together they identify one occurrence of a forwarded
	/// event.
	/// </summary>
	private string forwardedEventRecurrenceId = null;
	private bool isReopenedDraft = false;
	private DraftType savingDraft;
	private MessageIdCollection replyReferences = null;
	private MessageId forwardReference = null;
	/// <summary>
	/// Readonly, so it is fixed at construction; SetupWritingAssistantPrompt only inserts its
	/// prompt when this is New.
	/// </summary>
	private readonly SendResponseType sendResponseType;
	private DateTime lastEditStart;
	private TimeSpan totalEditTime;
	private readonly int totalOperationsPerformed;
	/// <summary>
	/// Readonly, so it can only be assigned in a constructor.
	/// </summary>
	private readonly bool initializing;
	private RestoreState.RealPosition realPosition1;
	private bool formSelectContactShown;
	private bool htmlLoaded;
	private bool sendNeeded;
	private bool signingButtonManuallyChanged;
	private bool encryptionButtonManuallyChanged;
	private bool encryptSignCheckedChanging;
	private int pendingCertificateStatusRequests;
	private List<Stream> temporaryStreamsExternal;
	private bool doNotRefreshAttachments;
	/// <summary>
	/// Starts as Undetermined, so a value is only present once something has chosen a format.
	/// </summary>
	private MessageFormatType messageFormat = MessageFormatType.Undetermined;
	/// <summary>
	/// Like messageFormat, this stays Undetermined until a PGP format is picked.
	/// </summary>
	private PgpFormatType pgpFormat = PgpFormatType.Undetermined;
	private bool sendAsMassMail;
	private bool updateInNextPaint;
	private MailAddress replyToAddress;
	private bool cloudAttachmentsForceRewrite;
	private Color defaultLightButtonColor = Color.White;
	/// <summary>
	/// Dark gray (32,32,32 of 255), paired with the white default above for light backgrounds.
	/// </summary>
	private Color defaultDarkButtonColor = Color.FromArgb(32, 32, 32); // Default color for dark background
	private MailAccountConfiguration observedHeaderAccountConfiguration = null; // Account configuration for the sending account - used to detect changes in account configuration
	/// <summary>
	/// Created by AddUnsafeContentCheck; while it is null, AI and prompt setup attach straight to
	/// the browser's LoadEnd event instead of its AfterContentCheckLoadEnd callback.
	/// </summary>
	private UnsafeContentCheck unsafeContentCheck;
	private string tld;
	private readonly PgpComposeProcess pgpComposeProcess;
	private BaseCryptoComposeProcess signingEncryptionComposeProcess;
	private MailAddress PendingCertificateSelectionAddress;
	private IDisposable loadedInlineContent;
	private Dictionary<string, IMimePart> additionalEmbeddedParts;
	/// <summary>
	/// Handlers are held in fields because an event handler can only be removed with the same
	/// delegate instance that was added.
	/// </summary>
	private EventHandler<ResourceLoadEventArgs> attachAsyncBeforeResourceLoad;
	private EventHandler<LoadEndEventArgs> attachAsyncLoadEnd;

	private IContainer components;
	private System.Windows.Forms.Timer timerAutoSave;
	private TableLayoutPanelEx tableLayoutPanel;
	public RenriVel.UI.Controls.TextBox.ControlContactTextBox textCC;
	public RenriVel.UI.Controls.TextBox.ControlContactTextBox textBCC;
	public ControlContactTextBoxWithLinkLabelAndMentions textTo;
	private ControlToolStripButton toolStripLookButtonTo;
	private ControlToolStripButton toolStripLookButtonCc;
	private ControlToolStripButton toolStripLookButtonBcc;
	private RightAlignedLabel labelSubject;
	public ControlSpellCheckTextBoxWithVariable textSubject;
	private ControlAttachmentsMail controlAttachments;
	private ControlToolStripButtonMenu toolStripButton_Menu;
	private ToolStripMenuItemEx menuItem_Main_File;
	private ToolStripMenuItemEx menuItem_Main_File_Save;
	private ToolStripMenuItemEx menuItem_Main_File_SaveAs;
	private ToolStripMenuItemEx menuItem_Main_File_SaveAs_Save;
	private ToolStripSeparator menuItem_Main_File_SaveAs_SeparatorSaveAs;
	private ToolStripMenuItemEx menuItem_Main_File_SaveAs_SaveAsQuickText;
	private ToolStripMenuItemEx menuItem_Main_File_SaveAs_SaveAsTemplate;
	private ToolStripMenuItemEx menuItem_Main_Message_Send;
	private ToolStripMenuItemEx menuItem_Main_Message_SendMassMail;
	private ToolStripMenuItemEx menuItem_Main_File_Print;
	private ToolStripSeparator menuItem_Main_File_Separator2;
	private ToolStripMenuItemEx menuItem_Main_File_Close;
	private ToolStripMenuItemEx menuItem_Main_Edit;
	private ToolStripMenuItemEx menuItem_Main_Edit_Undo;
	private ToolStripMenuItemEx menuItem_Main_Edit_Redo;
	private ToolStripSeparator menuItem_Main_Edit_Separator1;
	private ToolStripMenuItemEx menuItem_Main_Edit_Cut;
	private ToolStripMenuItemEx menuItem_Main_Edit_Copy;
	private ToolStripMenuItemEx menuItem_Main_Edit_Paste;
	private ToolStripMenuItemEx menuItem_Main_Edit_PasteAsText;
	private ToolStripMenuItemEx menuItem_Main_Edit_PasteAsQuote;
	private ToolStripMenuItemEx menuItem_Main_Edit_SelectAll;
	private ToolStripSeparator menuItem_Main_Edit_Separator2;
	private ToolStripMenuItemEx menuItem_Main_Edit_Find;
	private ToolStripMenuItemEx menuItem_Main_Edit_Replace;
	private ToolStripSeparator menuItem_Main_Edit_Separator3;
	private ToolStripMenuItemEx menuItem_Main_Edit_EditHtml;
	private ToolStripSeparator menuItem_Main_Message_Separator1;
	private ToolStripMenuItemEx menuItem_Main_Message_Delete;
	private ToolStripMenuItemEx menuItem_Main_Insert;
	private ToolStripMenuItemEx menuItem_Main_Insert_DateTime;
	private ToolStripMenuItemEx menuItem_Main_Insert_File;
	private ToolStripMenuItemEx menuItem_Main_Insert_Image;
	private ToolStripMenuItemEx menuItem_Main_Insert_ImageAsLink;
	private ToolStripMenuItemEx menuItem_Main_Insert_Link;
	private ToolStripMenuItemEx menuItem_Main_Insert_Text;
	private ToolStripMenuItemEx menuItem_Main_Insert_HTML;
	private ToolStripMenuItemEx menuItem_Main_Insert_Table;
	private ToolStripMenuItemEx menuItem_Main_Insert_Symbol;
	private ToolStripMenuItemEx menuItem_Main_Insert_Line;
	private ToolStripMenuItemEx menuItem_Main_Insert_Variable;
	private ToolStripMenuItemEx menuItem_Main_Tools;
	private ToolStripMenuItemEx menuItem_Main_Message_ReadReceipt;
	private ToolStripMenuItemEx menuItem_Main_Message_DeliveryReceipt;
	private ToolStripSeparator menuItem_Main_Message_Separator4;
	private ToolStripMenuItemEx menuItem_Main_Tools_SpellCheck;
	private ToolStripMenuItemEx menuItem_Main_Tools_UseAutomaticSpellCheck;
	private ToolStripMenuItemEx menuItem_Main_Tools_CheckSpelling;
	private ToolStripMenuItemEx menuItem_Main_Tools_NextMisspelled;
	private ToolStripMenuItemEx menuItem_Main_Tools_MarkAllMisspelled;
	private ToolStripSeparator menuItem_Main_Tools_Separator1;
	private ToolStripMenuItemEx menuItem_Main_Tools_Translate;
	private ToolStripSeparator menuItem_Main_Message_Separator3;
	private ToolStripMenuItemEx menuItem_Main_Message_Format;
	private ToolStripMenuItemEx menuItem_Main_Message_Format_HTML;
	private ToolStripMenuItemEx menuItem_Main_Message_Format_PlainText;
	private ToolStripMenuItemEx menuItem_Main_Message_PgpFormat;
	private ToolStripMenuItemEx menuItem_Main_Message_PgpFormat_Autoselect;
	private ToolStripMenuItemEx menuItem_Main_Message_PgpFormat_PgpInline;
	private ToolStripMenuItemEx menuItem_Main_Message_PgpFormat_PgpMime;
	private ToolStripMenuItemEx menuItem_Main_Help;
	private ToolStripMenuItemEx menuItem_Main_Help_Content;
	private ControlToolStripButtonMailAccounts stripButton_Accounts;
	private ControlToolStrip toolStrip_Dummy;
	private ControlToolStripButton stripButton_Attachment;
	private ControlToolStripSeparator stripSeparator_Mail1;
	private ControlToolStripButton stripButton_Important;
	public ControlToolStripButton stripButton_Signatures;
	private ControlToolStripButton stripButton_WatchForReply;
	private ControlToolStrip controlToolStrip_Caption;
	private controlMessageEditor controlMessageEditor;
	private ControlToolStripButton stripButton_Encrypt;
	private ControlToolStripButton stripButton_Sign;
	public ControlToolStripButton stripButton_Flag;
	private ControlToolStripButtonCategory stripButton_Category;
	public ControlToolStripButton stripButton_Classification;
	public ControlToolStripButton stripButton_AddNote;
	private ControlToolStripSeparator stripSeparator_Mail2;
	private ToolStripItemsLoader toolStripItemsLoader_MailItems;
	private ToolStripItemsLoader toolStripItemsLoader_EditorItems;
	private ToolStripMenuItemEx menuItem_Main_Message_DelayedSend;
	private ToolStripSeparator menuItem_Main_File_Separator1;
	private ControlToolStripButton stripButton_QuickTexts;
	private ControlToolStripButton stripButton_ReceiptRead;
	private ControlToolStripButton stripButton_ReceiptDelivery;
	private ToolStripMenuItemEx menuItem_Main_Message;
	private ToolStripMenuItemEx menuItem_Main_Message_FollowUp;
	public RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory menuItem_Main_Message_Tag;
	private ToolStripMenuItemEx menuItem_Main_Message_Classification;
	private ToolStripMenuItemEx menuItem_Main_Message_AddNote;
	private ToolStripSeparator menuItem_Main_Message_Separator2;
	private ToolStripMenuItemEx menuItem_Main_Insert_Signature;
	private ToolStripMenuItemEx menuItem_Main_Insert_QuickText;
	private ToolStripMenuItemEx menuItem_Main_Insert_InstantQuickText;
	private ToolStripMenuItemEx menuItem_Send_SendNow;
	private ToolStripMenuItemEx menuItem_Send_SendAsMassMail;
	private ToolStripMenuItemEx menuItem_Send_DelayedSend;
	private ControlToolStripButton stripButton_Save;
	private ControlToolStripButton stripButton_Spellcheck;
	private ControlToolStripButton stripButton_Print;
	private ControlToolStripButton stripButton_Format;
	private ToolStripMenuItemEx menuItem_Format_Html;
	private ToolStripMenuItemEx menuItem_Format_Plaintext;
	private ToolStripMenuItem menuItem_Main_Insert_SMime_Key;
	private ToolStripMenuItem menuItem_Main_Insert_PGP_Key;
	private BackgroundWorker certificateLoader;
	public ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenReplied;
	private ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyIn30Minutes;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyIn1Hour;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyIn3Hours;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyLaterToday;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyTomorrow;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyIn3days;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyInAWeek;
	public ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NotifyPickDateAndTime;
	private ToolStripSeparator menuItem_WatchForReply_NotifyWhenNotReplied_NotRepliedSeparator;
	private ToolStripMenuItem menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification;
	private ToolStripMenuItemEx menuItem_Main_Message_SendReplies;
	private ToolStripSeparator menuItem_Main_Message_Separator5;
	private ControlToolStripButton stripButton_ReplyTo;
	private ControlToolStripButton stripButton_Translate;
	private ControlToolStripButton stripButton_AI;
	private ToolStripMenuItemEx menuItem_AI_Generate;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_Reply;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_ReplyWithPrompt;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_ThankYou;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_TellMeMore;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_TellMeMore_Interested;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_TellMeMore_NotSure;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_NotInterested;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_NotInterested_MaybeNextTime;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_NotInterested_Never;
	private ToolStripMenuItemEx menuItem_AI_ReplyWithAI_ResolveWithSomeoneElse;
	private ToolStripMenuItemEx menuItem_AI_Shorten;
	private ToolStripMenuItemEx menuItem_AI_Lengthen;
	private ToolStripMenuItemEx menuItem_AI_Proofread;
	private ToolStripMenuItemEx menuItem_AI_Rephrase;
	private ToolStripMenuItemEx menuItem_AI_ChangeTone;
	private ToolStripMenuItemEx menuItem_AI_ChangeTone_Friendly;
	private ToolStripMenuItemEx menuItem_AI_ChangeTone_Formal;
	private ToolStripMenuItemEx menuItem_AI_ChangeTone_Strict;
	private ToolStripMenuItemEx menuItem_AI_RewriteInMyVoice;
	private ToolStripSeparator menuItem_AI_SeparatorOptions;
	private ToolStripMenuItemEx menuItem_AI_Language;
	private ToolStripMenuItemEx menuItem_AI_Language_Dummy;
	private MailAtMentionPopupWindowHelper atMentionPopupHelper;
	private MailColonEmojiPopupWindowHelper colonEmojiPopupWindowHelper;
	public ToolStripMenuItemEx menuItem_Important_Low;
	public ToolStripMenuItemEx menuItem_Important_Normal;
	public ToolStripMenuItemEx menuItem_Important_High;
	private MailView originalMailView;

	/// <summary>
	/// Static; the form to fill is passed in. Because the await does not use ConfigureAwait(false),
	/// everything after it resumes on the caller's context, so editor and form calls run on the UI
	/// thread when the method is called from it.
	/// </summary>
	static async Task createReplyForwardOrMapi(SendResponseType responseType, formSendMail NewMail, IMail decodedMail, RenriVel.Storage.Application.Template.Template template, RenriVel.Storage.Application.Snippet.Snippet signature, IWin32Window parentWindow, MailAddress sendingAddress, ReplyWithAI? replyWithAI = null, string replyWithAIAdditionalData = null)
    {
		// The reply or forward style is read from the global settings for this response type.
		var style = RenriVel.UI.Mail.Composing.Utils.GetReplyOrForwardStyle(Program.Settings, responseType);
		// Assigned inside the worker lambda; it stays null if composing produced nothing.
		Stream htmlStream = null;
		var showEncryptionWarning = false;

		// Composing runs on the thread pool so building the quoted body does not block the window;
		// the out flag is captured the same way.
		await Task.Run(() =>
		{
			htmlStream = composeResponse(responseType, decodedMail, template, signature, style, NewMail.MessageFormat,
				parentWindow, sendingAddress, out showEncryptionWarning);
		});

		// This can happen if the message couldn't be loaded or there is some other similar condition.
		// Whatever's gone wrong, there's nothing we can do, so just bail out.
		if (htmlStream == null)
		{
			// Leaving here means no document is loaded, no AI reply is hooked and the
			// dark-background check is not run.
			return;
		}

		// The composed stream is wrapped in a mail object so the editor can load it like any other
		// message.
		IMail dummy = CreateDummyHtmlMail(htmlStream, decodedMail);

		// With ReadInPlaintext on, AllWithColor CSS is appended to the loaded document; otherwise
		// none.
		var cssAppend = (Program.Settings.ReadInPlaintext ? RenriVel.UI.Controls.controlMessageEditor.CssAppendType.AllWithColor : RenriVel.UI.Controls.controlMessageEditor.CssAppendType.None);
		// Kept as a delegate so the unsafe-content check can reload exactly the same document with
		// the same CSS later.
		Action preview = () =>
		{
			NewMail.controlMessageEditor.LoadDocument(dummy, cssAppend);
		};
		// This must come before the AI hook below, because that hook checks whether
		// unsafeContentCheck is set to pick where to attach.
		NewMail.AddUnsafeContentCheck(decodedMail, preview);
		// The first load happens here, right after the check is registered.
		preview();

		// Both conditions are needed: the composer reported decrypted content, and the user has
		// not turned the notice off.
		if (showEncryptionWarning && Program.Settings.NotifyDecryptedTextInReply)
		{
			((Form)NewMail).Shown += (sender, e) =>
			{
				// The form can be closed before it is first shown, so nothing is touched once it
				// is disposed.
				if (NewMail.IsDisposed)
				{
					return;
				}

				NewMail.ShowEncryptionOutgoingPlaintextWarning();
				// Set after the dialog call so the flag records that the user has been told.
				NewMail.NotifyResponseToSafeMessage = true;
			};
		}

		// AI generation waits for the editor to finish loading, because the generated text is
		// inserted at the editor's selection.
		if (replyWithAI != null)
		{
			if (NewMail.unsafeContentCheck == null)
			{
				((CefWebBrowser)NewMail.controlMessageEditor.WebBrowser).LoadEnd += (_, _) => CreateAIReply(NewMail, decodedMail, replyWithAI.Value, replyWithAIAdditionalData, sendingAddress);
			}
			else
			{
				// Plain assignment, so it replaces any callback already set on this check rather
				// than adding to it.
				NewMail.unsafeContentCheck.AfterContentCheckLoadEnd = () => CreateAIReply(NewMail, decodedMail, replyWithAI.Value, replyWithAIAdditionalData, sendingAddress);
			}
		}

		checkDarkBackground(NewMail);
    }

	/// <summary>
	/// Returns without changing the editor when no chat service is available. Otherwise it runs
	/// generation as a cancelable long operation and inserts the result, HTML-encoded, at the
	/// current selection.
	/// </summary>
	private static void CreateAIReply(formSendMail mailForm, IMail decodedMail, ReplyWithAI replyWithAI,
		string replyWithAIAdditionalData, MailAddress sendingAddress)
	{
		// The last argument is passed as true; when this returns false the method ends with the
		// editor unchanged.
		if (!AISettingsUtils.TryGetChatService(Program.AIServiceManager, mailForm, out var aiClient, true))
		{
			return;
		}

		// Wraps the original mail for reading its displayable content; no lock object is passed.
		var mv = new MailView(decodedMail, (Lock)null);

		// Blocks the caller until the task ends and returns the task's string; every failure path
		// inside returns an empty string, so only real output reaches the insert below.
		string generatedReply = ((ILongOperationService)new LongOperationService((IWin32Window)mailForm))
			.AwaitTaskAsLongOperation(Resources.UI.Forms.GeneratingReply, async (CancellationToken ct) => {
			try {
				// MaxTokens is used as a character limit for the source text taken from the
				// original.
				int maxLength = aiClient.MaxTokens;
				
				// Gets the original's best display content without styles, together with its
				// content type.
				var displayInformation = GetBestDisplayInformationWithoutStyles(mv, false, true);
				using var stream = displayInformation.ContentStream;
				// Wrapping the stream makes reads observe the cancellation token, so cancelling
				// the long operation stops reading the body.
				using var cs = new CancelableStream(stream, ct);
				// UTF-8 with byte-order-mark detection and a 64 KB buffer.
				using var sr = new StreamReader(cs, System.Text.Encoding.UTF8, true, 65536);

				string src;
				// Matched case-insensitively anywhere in the type, so "text/html" takes the
				// HTML-to-text branch and "text/plain" reads up to maxLength characters directly.
				if (displayInformation.ContentType.Contains("html", System.StringComparison.OrdinalIgnoreCase)) {
					src = HtmlConversion.HtmlConversion.MakePlainTextFromHtml(sr, maxLength);
				} else {
					src = await sr.ReadAtMostAsync(maxLength, ct).ConfigureAwait(false);
				}
				// The cut to maxLength is applied again here, so the text sent to the service
				// never exceeds aiClient.MaxTokens whichever branch produced src; for
				// example with a limit of 4000 and a 10000-character body, only the first 4000
				// characters go out.
				string contentForAI = src.Substring(0, Math.Min(maxLength, src.Length));

				// let AI detect text-language if user did not force language-mode 
				string? source = decodedMail is MailItem { Envelope.MessageId: var originalMailId }
					&& MailTranslationsCache.TryGetBasicInfo((string)originalMailId, out string language, out var _) ?
					language : Program.TranslateHelper.DetectLanguage(contentForAI);
				// Fallback when neither the cache nor detection gave a language: the English name
				// of the UI culture's language, e.g. "German" for a de-DE UI.
				source ??= new CultureInfo(RenriVel.Utils.CultureChanger.Instance.CurrentCulture.TwoLetterISOLanguageName).EnglishName;

				// Pairs with GetStringAndRelease on success; the chosen reply stream is built just
				// below.
				var sb = StringBuilderCache.Acquire();
				// if user uses keyword to generate an email, then the user does not has an concrete idea
				// we trust the AI more to create the right idea.
				var chunks = replyWithAI == ReplyWithAI.FromSuggestion
					? !string.IsNullOrWhiteSpace(replyWithAIAdditionalData)
						? aiClient.ComposeEmailReplyFromSuggestionAsync(contentForAI, suggestion: replyWithAIAdditionalData, source, [], sendingAddress, mailForm.controlMessageEditor.WritingAssistantPersonalization, cancellationToken: ct)
						: aiClient.ComposeEmailReplyAsync(default(ReplyWithAI), contentForAI, source, replyWithAIAdditionalData, sendingAddress, mailForm.controlMessageEditor.WritingAssistantPersonalization, ct)
					: aiClient.ComposeEmailReplyAsync(replyWithAI, contentForAI, source, replyWithAIAdditionalData, sendingAddress, mailForm.controlMessageEditor.WritingAssistantPersonalization, ct);
				// The service returns an async stream of text pieces; they are gathered in order
				// into one string. A FromSuggestion request with a non-blank suggestion uses the
				// suggestion call; with a blank one it falls back to the plain reply call with the
				// default ReplyWithAI value; any other request passes its own type.
				await foreach (var chunk in chunks.ConfigureAwait(false))
				{
					sb.Append(chunk);
				}

				// The whole reply is returned at once; nothing is shown while pieces are still
				// arriving.
				return StringBuilderCache.GetStringAndRelease(sb);
			}
			catch (OperationCanceledException) when (ct.IsCancellationRequested)
			{
				// The filter limits this to cancellations caused by the token; any other
				// OperationCanceledException goes to the general handler below.
				return "";
			}
			catch (AIException aiException)
			{
				// After ConfigureAwait(false) this code can be on a pool thread, so the AI error
				// is shown through a posted call instead of directly.
				Marshalling.InvokeForm.SafeBeginInvoke(() =>
				{
					Program.LicensingManager.Source.ShowAIError(mailForm, aiException);
				});
				return "";
			}
			catch (Exception innerEx)
			{
				// A failure while showing the message is swallowed so the lambda still returns its
				// empty result.
				try
				{
					Common.UI.MessageBox.Show((IWin32Window)mailForm, innerEx.Message, MessageBoxIcon.Error);
				}
				catch
				{
				}

				return "";
			}
		});

		// Blank output, including every error and cancel path, leaves the editor untouched.
		// Otherwise the text is HTML-encoded, Environment.NewLine becomes <br /> and [SIGNATURE]
		// is removed, e.g. "Hi <Bob>\r\nThanks" becomes "Hi &lt;Bob&gt;<br />Thanks". Only exact
		// Environment.NewLine sequences become breaks.
		if (!string.IsNullOrWhiteSpace(generatedReply))
		{
			((CefWebBrowserEx)mailForm.controlMessageEditor.WebBrowser).SetSelectedHtml(System.Net.WebUtility.HtmlEncode(generatedReply)
				.Replace(Environment.NewLine, "<br />")
				.Replace("[SIGNATURE]", string.Empty)
				);
		}
	}
	
	/// <summary>
	/// Queues a FromSuggestion AI reply for when the editor has loaded, using the same hook choice
	/// as createReplyForwardOrMapi. SelectedAddress is read when the callback runs, not when this
	/// method is called.
	/// </summary>
	public void SetupContextualSuggestionReply(IMail originalMail, string suggestion)
	{
		if (unsafeContentCheck == null)
		{
			((CefWebBrowser)controlMessageEditor.WebBrowser).LoadEnd += (sender, args) => {
				// The load can end after the window has closed; a disposed form is skipped.
				if (IsDisposed) return;
				CreateAIReply(
					this, 
					originalMail, 
					ReplyWithAI.FromSuggestion, 
					suggestion, 
					SelectedAddress);
			};
		}
		else
		{
			// Assignment replaces any callback already on the check, such as one set by
			// createReplyForwardOrMapi.
			unsafeContentCheck.AfterContentCheckLoadEnd = () =>
			{
				// Same disposed-form guard as the LoadEnd branch.
				if (IsDisposed) return;
				CreateAIReply(
					this, 
					originalMail, 
					ReplyWithAI.FromSuggestion, 
					suggestion, 
					SelectedAddress);
			};
		}
	}
	
	/// <summary>
	/// Only new messages get a prompt; replies and forwards leave the loaded body as it is.
	/// </summary>
	public void SetupWritingAssistantPrompt()
	{
		// Reply with AI: Get Suggestions on one of left side
		
		void action() {
			// For a new message the editor body is replaced with a translated starter prompt, and
			// its placeholder is selected so typing overwrites it.
			if (sendResponseType == SendResponseType.New) { // we need to generate a prompt
				// different variation
				string pretext = ReplyWithTranslatedPrompts.GetEmptyReplyPrompt(
					RenriVel.Utils.CultureChanger.Instance.CurrentCulture,
					controlMessageEditor.WritingAssistantPersonalization);
				// Brackets are stripped before insertion, so with a prompt like "Write about
				// [topic]" the editor shows "Write about topic" and SelectText then finds and
				// selects "topic".
				controlMessageEditor.WebBrowser.SetInnerHtml($"<p>{pretext.Replace("[", "").Replace("]", "")}</p>");
				// the AI needs to detect the language
				SelectText(controlMessageEditor, pretext, false);
				// Checked before the color is set, since the form may have closed while the prompt
				// was being set up.
				if (IsDisposed) return;
				// must set it up after showing that, otherwise the TextArea
				// will set it to black nonetheless.				
				controlMessageEditor.WebBrowser.SetFontColor(Color.Gray);
			}
		}
		// Same rule as elsewhere: without an unsafe-content check, the prompt is inserted when the
		// browser's LoadEnd fires.
		if (unsafeContentCheck == null) {
			((CefWebBrowser)controlMessageEditor.WebBrowser).LoadEnd += (_, _) => action();
		} else {
			unsafeContentCheck.AfterContentCheckLoadEnd = () => action();
		}
	}

	/// <summary>
	/// Monitor for unsafe content and if detected to display this warning
	/// </summary>
	private void AddUnsafeContentCheck(IMail originalMail, Action reload = null)
	{
		// Close is posted with BeginInvoke so the form closes after the check's callback has
		// returned, not inside it.
		Action closeDialog = () =>
		{
			BeginInvoke((Action)Close);
		};

			// Each call replaces the field with a new check bound to this editor, the given mail,
			// the reload action and the close action.
			unsafeContentCheck = new UnsafeContentCheck(
				controlMessageEditor,
				originalMail,
				reload,
				closeDialog
				);
	}

	/// <summary>
	/// Set once the user was told that the reply holds text that was decrypted from the original.
	/// </summary>
	public bool NotifyResponseToSafeMessage { get; set; }

	/// <summary>
	/// Tells the user that the decrypted text of the original is quoted in the reply; the
	/// "don't show again" choice turns the NotifyDecryptedTextInReply setting off.
	/// </summary>
	public void ShowEncryptionOutgoingPlaintextWarning()
	{
		// The dialog shows the "don't ask again" box unchecked at first.
		var dlg = new RenriVel.Common.UI.TaskDialog.TaskDialog
		{
			WindowTitle = RenriVel.Resources.UI.Forms.NotifyDecryptedTextInreplyTitle,
			MainInstruction = RenriVel.Resources.UI.Forms.NotifyDecryptedTextInreplyTitle,
			Content = RenriVel.Resources.UI.Forms.NotifyDecryptedTextInreplyText,
			CommonButtons = RenriVel.Common.UI.TaskDialog.TaskDialogCommonButtons.Ok,
			VerificationFlagChecked = false,
			VerificationText = RenriVel.Resources.UI.Controls_base.DontAskMeAgain,
			MainIcon = MessageBoxIcon.Warning
		};
		// Owned by this form so the dialog stays in front of it.
		dlg.Show(this);
		// Read after Show returns: ticking "don't ask again" stores false, so
		// createReplyForwardOrMapi stops showing this notice for later replies.
		Program.Settings.NotifyDecryptedTextInReply = !dlg.VerificationFlagChecked;
	}

	/// <summary>
	/// Selects the part of <paramref name="text"/> in square brackets (the whole text when it has
	/// none) in the editor, with the brackets left out as they are in the shown text.
	/// </summary>
	private static void SelectText(controlMessageEditor editor, string text, bool matchCase)
	{
		// Only the first '[' counts; the closing ']' is searched for after it.
		int start = text.IndexOf('[');
		int end = start >= 0 ? text.IndexOf(']', start + 1) : -1;
		// For "Hi [name], about [topic]", start is 3 and end is 8, so Substring(4, 4) gives
		// "name". Without a matching pair the whole text is used, and any brackets left are
		// removed to match the shown text.
		string selection = (start >= 0 && end > start ? text.Substring(start + 1, end - start - 1) : text).Replace("[", "").Replace("]", "");
		// Clearing the selection makes window.find search from the start of the document: forward,
		// wrapping around, case-sensitive only when matchCase is set. Serializing to JSON turns
		// the selection into a quoted JavaScript string with quotes and backslashes escaped.
		editor.WebBrowser.ExecuteJavaScript("window.getSelection().removeAllRanges();window.find("
			+ System.Text.Json.JsonSerializer.Serialize(selection) + ", " + (matchCase ? "true" : "false") + ", false, true);");
	}
}
