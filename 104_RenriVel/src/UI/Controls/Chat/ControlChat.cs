/*
 * Hosts a chat view in a WinForms user control: a CEF browser shows the message page, and a
 * message-editor control below it acts as the composer. The constructor builds the balloon and
 * popup helpers and regroups the composer toolbar. Outside design mode it also subscribes to
 * theme, settings, time, IM and file-transfer events and registers the icons used by the page's
 * image protocol. Most public properties read through the current chat properties and return null
 * or false while no chat is selected. When the message browser first starts loading, a one-shot
 * handler shows an empty-state page if no chat is selected, hides the overlay and registers the
 * page's JavaScript callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Net.Mime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Security;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.IM;
using RenriVel.Storage.Data;
using RenriVel.Storage.Views;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Chat;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using RenriVel.HtmlOperations;
using RenriVel.IM;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.Emoticons;

namespace RenriVel.UI.Controls.Chat
{
	public partial class ControlChat : UserControl, IUIDispatcher
	{
		public event EventHandler<EventArgs> EscKey;
		public event EventHandler<IIMMessage> SelectedMessageChanged;
		public event EventHandler<EventArgs> SelectedChannelChanged;

		/// <summary>
		/// Read live from the program settings on every access; the composer script gets its own
		/// copy as sendOnEnter each time the composer's main frame loads.
		/// </summary>
		public bool SendMessageOnEnter
		{
			get
			{
				return Program.Settings.SendMessageOnEnter;
			}
		}
		public ChatProperties Properties
		{
			get
			{
				return chatProperties;
			}
		}
		public IMessageHistoryProvider HistoryProvider
		{
			get
			{
				return historyProvider;
			}
		}
		public controlMessageEditor TextBox
		{
			get
			{
				return textMessage;
			}
		}
		/// <summary>
		/// This and the following chat-derived properties return null while no chat properties are
		/// set, so callers must handle a missing chat.
		/// </summary>
		public IContact Channel
		{
			get
			{
				return this.chatProperties?.Contact;
			}
		}
		public ContactIM ContactIM
		{
			get
			{
				return this.chatProperties?.ContactIM;
			}
		}
		public string Thread
		{
			get
			{
				return this.chatProperties?.Thread;
			}
		}
		/// <summary>
		/// A null or empty thread id counts as no thread, so this is also false when no chat is
		/// selected.
		/// </summary>
		public bool IsThread
		{
			get
			{
				return !string.IsNullOrEmpty(Thread);
			}
		}
		public IIMAccount Account
		{
			get
			{
				return this.chatProperties?.IMAccount;
			}
		}

		public IIMMessage SelectedMessage { get; private set; }

		public bool SupportsAttachments
		{
			get
			{
				// Attachments are disallowed while a message is being edited, as well as for
				// accounts that transfer no files.
				return Account != null && Account.Capabilities.HasFlag(IMAccountCapabilities.FileTransfer) && editingMessageId == null;
			}
		}
		/// <summary>
		/// False without an account, and false whenever the account still offers JoinChannel among
		/// the actions for this channel.
		/// </summary>
		public bool CanSendMessage
		{
			get
			{
				return Account != null && !Account.GetSupportedChannelActions((Channel as ContactItem).GetChannelInfoOrEmpty(), null).HasFlag(ChatChannelActionType.JoinChannel);
			}
		}

		private int currentMessageID = 1;
		private string currentMessageDateTimeString = string.Empty;
		private bool canUpdateLastRead = true;
		private List<string> availableAvatars = new List<string>();
		private const int AVATAR_SIZE = 32;
		public string TextMessageText { get; private set; } = string.Empty;
		private readonly Dictionary<string, Size> imageSizeCache = new Dictionary<string, Size>();
		private const int PageSize = 30;

		/// <summary>
		/// Its group key matches the "nonFormat" group that the constructor inserts first and that
		/// the toolbar loader ignores, so saved toolbar customizations never move it.
		/// </summary>
		private ControlToolStripSeparator toolStripSeparator = new ControlToolStripSeparator() { GroupKey = "nonFormat" };
		private bool isFirstMessage = true;
		private ChatStateType ownChatState;
		private readonly List<IIMMessage> messages;
		private readonly List<IIMMessage> threadReplies;
		private readonly BalloonManager balloonManager;
		private readonly BalloonManager tooltipManager;
		private readonly ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
		private readonly ChatAtMentionPopupWindowHelper atMentionPopupHelper;
		private readonly ChatHashChannelPopupWindowHelper hashChannelPopupHelper;
		private readonly ChatColonEmojiPopupWindowHelper emojiPopupHelper;
		private readonly ControlTypingLabel controlTyping;
		private readonly TextMessageDebouncer textMessageDebouncer;
		private ChatProperties chatProperties;
		private IMessageHistoryProvider historyProvider;
		private IMFlags currentMessageDirection;
		private bool loadingFinished;
		private bool scrolledToEnd;
		private bool scrolledToTop;
		private bool focusInEditControl;
		private string editingMessageId;
		private bool updateComposing;
		private DateTime? lastComposing;
		private int sendingMessages;
		private bool deletePassphraseOnClose;
		private int isAccountConnected;
		private bool shouldActivateTextBox;
		private ICollectionView<IMMessage> chatMessagesView;
		private IIMMessage hoveredReactionMessage;
		private CancellationTokenSource tokenSource;

		private const string showOlderMessagesClass = "showoldermessages";
		private const string showLaterMessagesClass = "showlatermessages";
		private const string loadingClass = "loading";
		private const string loadingLaterClass = "loadinglater";
		private const string threadMessageClass = "threadmessage";
		private const string errorOccurredClass = "erroroccurred";

		/// <summary>
		/// Key under which the empty-state image is registered with the image protocol and later
		/// resolved into the empty-state page's image URL.
		/// </summary>
		private const string noMessagesToShowImageKey = "empty_folder_chat";

		private bool textMessageInitialized;
		private CancellationTokenSource markLastMessageCancellationTokenSource;
		private Task lastMessageTask;

		private bool dontScroll;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer timerActivity;
		private CefWebBrowserEx webBrowser;
		private ContextMenuStripEx menuStripWebBrowser;
		private ToolStripMenuItemEx menuItem_WebBrowser_Copy;
		private ToolStripMenuItemEx menuItem_WebBrowser_SelectAll;
		private ToolStripMenuItemEx menuItem_WebBrowser_CopyLinkAddress;
		private ToolStripMenuItemEx menuItem_WebBrowser_OpenImage;
		private ToolStripMenuItemEx menuItem_WebBrowser_DownloadImage;
		private System.Windows.Forms.ToolStripSeparator menuItem_WebBrowser_Separator1;
		private TableLayoutPanelEx tableLayoutPanel;
		private ControlToolStripButtonSendMessage stripButton_Send;
		private ControlToolStripButton stripButton_CancelEdit;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panelOverlay;
		private ToolStripMenuItemEx menuItem_WebBrowser_ReplyInThread;
		private ToolStripMenuItemEx menuItem_WebBrowser_AddReaction;
		private ToolStripMenuItemEx menuItem_WebBrowser_Share;
		private ToolStripMenuItemEx menuItem_WebBrowser_Save;
		private ToolStripMenuItemEx menuItem_WebBrowser_RemindMe;
		private ToolStripMenuItemEx menuItem_WebBrowser_Invite;
		private ToolStripMenuItemEx menuItem_WebBrowser_Delete;
		private controlMessageEditor textMessage;
		private ControlAttachmentsNonMail controlAttachments;
		private ControlToolStripButton stripButton_Attachment;
		private ControlToolStripButton stripButton_Mentions;
		private LabelEx labelTyping;

		public ControlChat()
			: this(false)
		{
		}
		/// <summary>
		/// The isSidebar flag only matters for the background colour, and only under a dark theme.
		/// </summary>
		public ControlChat(bool isSidebar)
		{
			// Must run first, because everything below uses the designer-created fields such as
			// textMessage, webBrowser and the menu items.
			this.InitializeComponent();

			// Initialize
			this.messages = new List<IIMMessage>();
			this.threadReplies = new List<IIMMessage>();
			// The backing field is declared further down with the other file-transfer state; it is
			// filled here so it is never null.
			this.listFileTransfersToBeAdded = new List<IMFileTransfer>();

			this.balloonManager = new BalloonManager(this);
			this.balloonManager.HideBalloonOnMouseLeave = false;
			this.balloonManager.FocusBalloon = true;
			this.balloonManager.DetailPadding = new Padding(6);

			// Outside macOS, the message browser is disabled while a detail balloon is open and
			// enabled again once the balloon is hidden.
			if (!OperatingSystem.IsMacOS())
			{
				this.balloonManager.BalloonHidden += (s, e) =>
				{
					this.webBrowser.Enabled = true;
				};

				this.balloonManager.BalloonShown += (s, e) =>
				{
					this.webBrowser.Enabled = false;
				};
			}

			// Unlike the detail balloons, tooltips close when the mouse leaves and do not take
			// focus.
			this.tooltipManager = new BalloonManager(this);
			this.tooltipManager.HideBalloonOnMouseLeave = true;
			this.tooltipManager.FocusBalloon = false;

			// The three popup helpers all watch the composer's browser; only the at-mention and
			// hash-channel helpers get a provider for default suggestions.
			this.atMentionPopupHelper = new ChatAtMentionPopupWindowHelper(this.components);
			this.atMentionPopupHelper.DropShadowEnabled = false;
			this.atMentionPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.atMentionPopupHelper.Browser = this.textMessage.WebBrowser;
			this.atMentionPopupHelper.DefaultSuggestions += this.GetDefaultContactSuggestions;

			this.hashChannelPopupHelper = new ChatHashChannelPopupWindowHelper(this.components);
			this.hashChannelPopupHelper.DropShadowEnabled = false;
			this.hashChannelPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.hashChannelPopupHelper.Browser = this.textMessage.WebBrowser;
			this.hashChannelPopupHelper.DefaultSuggestions += this.GetDefaultChannelSuggestions;

			this.emojiPopupHelper = new ChatColonEmojiPopupWindowHelper(this.components);
			this.emojiPopupHelper.DropShadowEnabled = false;
			this.emojiPopupHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
			this.emojiPopupHelper.Browser = this.textMessage.WebBrowser;

			this.menuItem_WebBrowser_AddReaction.ImageList = MultiResImageResources.Smile;
			this.menuItem_WebBrowser_Delete.ImageList = MultiResImageResources.Trash;
			this.menuItem_WebBrowser_Invite.ImageList = MultiResImageResources.NewContact;
			this.menuItem_WebBrowser_Save.ImageList = MultiResImageResources.Save;
			this.menuItem_WebBrowser_RemindMe.ImageList = MultiResImageResources.Reminder;
			this.menuItem_WebBrowser_ReplyInThread.ImageList = MultiResImageResources.Threads;
			this.menuItem_WebBrowser_Share.ImageList = MultiResImageResources.Share;

			this.controlTyping = new ControlTypingLabel(this.labelTyping);
			this.textMessageDebouncer = new TextMessageDebouncer(this.textMessage);

			// The handler unsubscribes itself, so it only reacts to the first load of the message
			// browser.
			this.webBrowser.LoadStarted += this.webBrowser_LoadStarted;
			this.webBrowser.LoadError += (s, e) =>
			{
			};

			this.toolStripItemsLoader_HtmlEditor = new ToolStripItemsLoader(this.components) { HiddenItemPosition = ToolStripItemPosition.ShowUnderMore };
			// Items named here keep their own group and stay in the toolbar; every
			// other item except the customize group is regrouped as simple formatting.
			string[] frequentlyUsed = "stripButton_PaintFormat;stripButton_Font;stripButton_Outdent;stripButton_Indent;stripButton_TextAlign;stripButton_LeftToRight;stripButton_RightToLeft;stripButton_InsertTable;stripButton_InsertImage".Split(';');
			foreach (RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItem item in this.textMessage.Toolbar.Items)
			{
				if (item.GroupKey == "customize")
				{
					// leave customize group as it and not add anything else
					continue;
				}

				// For example, stripButton_InsertTable keeps its group and is forced to show in
				// the tool strip, while any name missing from the list is moved into
				// "simpleFormat".
				if (!frequentlyUsed.Contains(item.Name))
				{
					item.GroupKey = "simpleFormat";
				}
				else
				{
					item.Position = ToolStripItemPosition.ShowInToolStrip;
				}
			}

			// Inserting at indexes 0 and 1 puts these two groups ahead of every group the toolbar
			// already had.
			this.textMessage.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = "nonFormat" });
			this.textMessage.Toolbar.ItemGroups.Insert(1, new ToolStripItemGroup() { GroupName = "simpleFormat" });

			// The loader is configured after the regrouping, so Load applies saved customizations
			// to the regrouped items; the attachment, mention and separator items are added only
			// after Load.
			this.toolStripItemsLoader_HtmlEditor.ToolStrip = this.textMessage.Toolbar;
			this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_ChatMessageComposer";
			this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;nonFormat";
			this.toolStripItemsLoader_HtmlEditor.Load();

			// Each toolbar change is saved straight away under the settings key above.
			this.textMessage.ToolBarChanged += (s, e) =>
			{
				this.toolStripItemsLoader_HtmlEditor.Save();
			};
			// The customize dialog is modal and edits this one loader's items.
			this.textMessage.ToolBarCustomizeNeeded += (s, e) =>
			{
				using (FormEditToolStripItems form = new FormEditToolStripItems(new[] { this.toolStripItemsLoader_HtmlEditor }))
				{
					form.ShowDialog(this);
				}
			};

			this.textMessage.ShowEditItemsInContextMenu = false;
			this.textMessage.stripButton_Emoticons.DropDownDirection = ToolStripDropDownDirection.AboveRight;
			this.textMessage.stripButton_Emoticons.ItemSelected += StripButton_Emoticons_ItemSelected;

			// The theme is read once here; the mention icons and the background colour keep these
			// values.
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			// In design mode no application-wide subscriptions or image registrations are made.
			if (!UIUtils.DesignMode)
			{
				ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
				SystemEvents.TimeChanged += this.SystemEvents_TimeChanged;
				Program.Settings.ValueStored += this.Settings_ValueStored;
				IMManager.Instance.IMHistoryDeleted += this.IMManager_IMHistoryDeleted;
				IMManager.Instance.IMChatStateChanged += this.IMManager_IMChatStateChanged;
				IMManager.Instance.IMMessagesReceived += this.IMManager_IMMessagesReceived;
				IMManager.Instance.LastReadChanged += this.IMManager_LastReadChanged;
				IMManager.Instance.FileTransferManager.TransferAdded += this.FileTransferManager_TransferAdded;
				IMManager.Instance.FileTransferManager.TransferProgressChanged += this.FileTransferManager_TransferProgressChanged;
				IMManager.Instance.FileTransferManager.TransferCompleted += this.FileTransferManager_TransferCompleted;
				IMManager.Instance.FileTransferManager.TransferDeclined += this.FileTransferManager_TransferDeclined;
				IMManager.Instance.FileTransferManager.TransferError += this.FileTransferManager_TransferError;
				IMManager.Instance.FileTransferManager.TransferCanceled += this.FileTransferManager_TransferCanceled;
				InternetProtocol.ImageProtocol.AddImageList("smile_menuitem", MultiResImageResources.Smile);
				InternetProtocol.ImageProtocol.AddImageList("reply_menuitem", MultiResImageResources.Threads);
				InternetProtocol.ImageProtocol.AddImageList("remindme_menuitem", MultiResImageResources.Reminder);
				InternetProtocol.ImageProtocol.AddImageList("delete_menuitem", MultiResImageResources.Trash);
				InternetProtocol.ImageProtocol.AddImageList("save_menuitem", MultiResImageResources.Star);
				InternetProtocol.ImageProtocol.AddImageList("edit_menuitem", MultiResImageResources.Edit);
				InternetProtocol.ImageProtocol.AddImageList("encrypted_menuitem", MultiResImageResources.Encrypt);
				InternetProtocol.ImageProtocol.AddImageList("openfile_menuitem", MultiResImageResources.Open);
				InternetProtocol.ImageProtocol.AddImageList("download_menuitem", MultiResImageResources.Save);
				// The channel-mention icons are recoloured from black to the theme's mention
				// colour so they match the mention text.
				InternetProtocol.ImageProtocol.AddImageList("private_channel_mention", MultiResImageResources.EncryptSmall.Recolored(Color.Black,theme.ChatMentionForeColor));
				InternetProtocol.ImageProtocol.AddImageList("public_channel_mention", MultiResImageResources.Topic.Recolored(Color.Black, theme.ChatMentionForeColor));

				// Uses add-or-replace, unlike the image lists above, so registering the image
				// again just swaps it.
				InternetProtocol.ImageProtocol.AddOrReplaceImage(noMessagesToShowImageKey, RenriVel.Properties.Resources.empty_folder_chat);

				this.textMessage.WebBrowser.ColonEmojisEnabled = Program.Settings.UseChatEmojiSuggestions;
				// The emoji suggestion popup follows the setting for needing at least two typed
				// characters.
				this.emojiPopupHelper.AtLeastTwoCharacters = Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters;
			}

			this.tokenSource = new CancellationTokenSource();
			// The overlay covers the message area until the first load of the message browser
			// starts.
			this.panelOverlay.Visible = true;

			// Set Colors
			this.BackColor = isSidebar && theme.IsDarkTheme ? theme.SidebarMaximizedBackgroundStart : theme.FormBackground;
			// Setting minimum and maximum zoom to 100 locks the message page at normal size.
			this.webBrowser.MaxZoom = this.webBrowser.MinZoom = 100;

			if (this.webBrowser.BrowserSettings != null)
			{
				// The browser background is painted in the control's colour; the signed ARGB int
				// is reinterpreted as the unsigned value CefColor takes.
				this.webBrowser.BrowserSettings.BackgroundColor = new CefColor((uint)this.BackColor.ToArgb());
			}

			this.webBrowser.BeforeBrowse += this.webBrowser_BeforeBrowse;
			this.webBrowser.BeforeContextMenuOpen += this.webBrowser_BeforeContextMenuOpen;
			this.webBrowser.ClientSizeChanged += this.webBrowser_ClientSizeChanged;
			this.webBrowser.KeyDown += this.webBrowser_KeyDown;

			// JavaScript in the message page reports back through "FunctionCallback" messages,
			// which are routed to this handler.
			this.webBrowser.AddMessageReceiveDelegate("FunctionCallback", this.webBrowser_JsFunctionCallback);

			this.tableLayoutPanel.BackColor = this.BackColor;
			// Body layout
			this.textMessage.WebBrowser.ChangeColorsWhenDark = true;
			this.textMessage.WebBrowser.InsertImagesAsBase64Encoded = false;
			this.textMessage.WebBrowser.DisableEmbedStickers = true;
			this.textMessage.WebBrowser.ColonEmojisEnabled = true;
			this.stripButton_Attachment.ImageList = MultiResImageResources.Attachment;
			this.stripButton_Mentions.ImageList = MultiResImageResources.Mention;
			this.toolStripSeparator.Visibility = ToolStripItemVisibility.Show;
			this.stripButton_Mentions.Visibility = ToolStripItemVisibility.Show;
			this.stripButton_Attachment.Visibility = ToolStripItemVisibility.Show;
			// Each item is inserted at index 0, so the final order is attachment button, mentions
			// button, separator, then the existing items.
			this.textMessage.Toolbar.Items.Insert(0, this.toolStripSeparator);
			this.textMessage.Toolbar.Items.Insert(0, this.stripButton_Mentions);
			this.textMessage.Toolbar.Items.Insert(0, this.stripButton_Attachment);
			// Cancel-edit is added before Send, so it sits to the Send button's left in the button
			// strip.
			this.textMessage.ToolbarButtons.Items.Add(this.stripButton_CancelEdit);
			this.textMessage.ToolbarButtons.Items.Add(this.stripButton_Send);
			this.textMessage.stripButton_Emoticons.CustomEmojis.Enabled = true;
			// The composer height is 48 units, scaled for this control, plus the toolbar's height.
			this.textMessage.Height = ScaleUtils.Scale(this, 48) + this.textMessage.Toolbar.Height;

			// Once the composer browser exists, an empty composer document is loaded; its
			// main-frame change then injects the scripts and styles below.
			this.textMessage.WebBrowser.BrowserCreated += (_, _) =>
			{
				this.textMessage.LoadDocument(string.Empty, controlMessageEditor.CssAppendType.Composer, true);
			};
			this.textMessage.WebBrowser.Modified += this.textMessage_TextChanged;
			this.textMessage.WebBrowser.PreviewKeyDown += (s, e) =>
			{
				// Escape with no modifiers cancels any edit in progress and removes the last-read
				// line from the message page.
				if (e.Modifiers == Keys.None && e.KeyCode == Keys.Escape)
				{
					this.stripButton_CancelEdit_Click(s, e);
					webBrowser.ExecuteJavaScript("removeLastReadLine();");
				}
				else if (e.Modifiers.HasFlag(Keys.Control) && e.KeyCode == Keys.Up) // Control+UpArrow
				{
					// Ctrl+Up needs a selected chat; without one the key is ignored.
					if (this.chatProperties?.Contact == null)
					{
						return;
					}

					// Picks the newest outgoing message among those loaded; MaxBy yields null when
					// there are none.
					IIMMessage lastOwnMessage = messages.Where(m => m.Flags.HasFlag(IMFlags.Outgoing)).MaxBy(m => m.Time);
					// Editing starts only if the account says this message supports the edit
					// action.
					if (lastOwnMessage != null && Account?.GetSupportedMessageActions(lastOwnMessage).HasFlag(ChatMessageActionType.EditMessage) == true)
					{
						StartMessageEditing(lastOwnMessage);
					}
				}
			};
			this.textMessage.WebBrowser.DocumentChange += (_, argsDocumentChange) =>
			{
				// Only a real main-frame document counts; about:blank loads and sub-frame changes
				// are skipped.
				if (argsDocumentChange.ChangeType == CefWebBrowserEx.DocumentChangeType.MainFrame
					&& argsDocumentChange.Frame.Url != "about:blank")
				{
					// Captured before the flag is set, so it is true only for the composer's first
					// real document.
					bool isFirstLoad = !this.textMessageInitialized;
					// Every load gets the composer script, the theme style, the height callback
					// and the current send-on-enter value, because a new document drops what was
					// injected before.
					AddScriptsFile("RenriVel.UI.Controls.Chat.ControlChat.ComposerScripts.js",
										"text_composer",
										this.textMessage.WebBrowser);
					this.textMessageInitialized = true;
					string theme = GetComposerThemeStyle();
					this.UpdateControlStyles(this.textMessage.WebBrowser, "chat_theme", theme);
					this.textMessage.WebBrowser.RegisterFunctionCallback("composerHeightChanged");
					this.textMessage.WebBrowser.ExecuteJavaScript($"sendOnEnter = {RenriVel.HtmlOperations.JsUtils.ToJS(this.SendMessageOnEnter)};");
					// Focus moves to the composer only on its first load, only when it is visible,
					// and only if the chat asked for it; without chat properties this is false.
					if (isFirstLoad && this.textMessage.Visible && (chatProperties?.FocusComposer ?? false))
					{
						this.ActiveControl = this.textMessage.WebBrowser;
						this.textMessage.WebBrowser.Focus();
					}
				}
			};
			this.textMessage.WebBrowser.DragDrop += this.controlBody_DragDrop;
			this.textMessage.WebBrowser.DragEnter += this.controlBody_DragEnter;
			// Composer callbacks, such as composerHeightChanged, arrive through their own
			// "FunctionCallback" route.
			this.textMessage.WebBrowser.AddMessageReceiveDelegate("FunctionCallback", this.textMessage_JsFunctionCallback);
		}
		private void webBrowser_LoadStarted(object sender, LoadStartEventArgs e)
		{
			// Removed first, so later navigations of the message browser do not repeat this setup.
			this.webBrowser.LoadStarted -= this.webBrowser_LoadStarted;

			// Without a selected chat, replaces whatever the browser began loading with the
			// empty-state page (a chat selected before the browser was made keeps its page); the
			// overlay is hidden only after that page is set.
			if (this.chatProperties == null)
			{
				this.SetEmptyState();
			}
			this.panelOverlay.Visible = false;

			// No chat was selected.
			if (this.chatProperties == null)
			{
				// Without a chat there is nothing to compose, so the composer is hidden.
				this.textMessage.Visible = false;
			}

			// The page's callbacks can only be registered once the main frame exists; otherwise
			// this is skipped.
			CefFrame mainFrame = this.webBrowser.Browser.GetMainFrame();
			if (mainFrame != null)
			{
				this.RegisterFunctionCallbacks(mainFrame);
			}
		}

		/// <summary>
		/// Builds a full HTML page whose body uses flexbox to centre the empty-state block in the
		/// viewport, using the active theme's text and background colours.
		/// </summary>
		private void SetEmptyState()
		{
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);
			string style = $"font-family: Segoe UI, Helvetica, Tahoma;" +
							$" font-size: 12px;" +
							$" text-align: center;" +
							$" margin: 0;" +
							$" height: 100vh;" +
							$" display: flex;" +
							$" align-items: center;" +
							$" justify-content: center;" +
							$" color: {theme.FormForeground.ToHtml()};" +
							$" background-color: {theme.FormBackground.ToHtml()};";
			string content = $"<html>\r\n\t" +
							$"<body style=\"{style}\">\r\n\t\t" +
							$"{this.GetNoMessagesToShowHtml()}\r\n\t" +
							$"</body>\r\n</html>";
			this.webBrowser.SetDocumentHtml(content);
		}

		/// <summary>
		/// Exact comparison with the localized resource string, so it matches only the unchanged
		/// empty-state text.
		/// </summary>
		private static bool IsNoMessagesToShowMessage(string message)
		{
			return message == Controls_base.NoMessagesToShow;
		}

		/// <summary>
		/// The image URL is escaped as an attribute value and the message is HTML-escaped before
		/// both go into a fixed 96×96 image plus text block.
		/// </summary>
		private string GetNoMessagesToShowHtml()
		{
			string imageUrl = this.GetNoMessagesToShowImageUrl();

			// Each builder taken from the cache is handed back by GetStringAndRelease at the end;
			// 16 is only the starting capacity.
			StringBuilder sb = RenriVel.Utils.Text.StringBuilderCache.Acquire(16);
			sb.Append("<div style=\"display: flex; flex-direction: column; align-items: center; gap: 12px;\">");
			sb.Append($"<img class=\"nomessagestoshowimage\" alt=\"\" src=\"{HtmlConversion.HtmlConversion.HtmlAttributeValueEscape(imageUrl)}\" width=\"96\" height=\"96\">");
			sb.Append("<div>");
			sb.Append(HtmlConversion.HtmlConversion.HtmlEscape(Controls_base.NoMessagesToShow));
			sb.Append("</div></div>");
			return RenriVel.Utils.Text.StringBuilderCache.GetStringAndRelease(sb);
		}

		private bool scriptsCreated;
		private readonly List<IMFileTransfer> listFileTransfersToBeAdded;

		/// <summary>
		/// Posts the call to the control's UI thread without waiting for it.
		/// </summary>
		void IUIDispatcher.Dispatch(Delegate methodDelegate, params object[] parameters)
		{
			this.SafeBeginInvoke(() => methodDelegate.DynamicInvoke(parameters));
		}

		/// <summary>
		/// True when no invoke is needed, that is, when the caller is already on the thread that
		/// owns the control.
		/// </summary>
		bool IUIDispatcher.CheckAccess() => !this.SafeInvokeRequired();
	}
}
