/*
 * Turns an embedded browser into a rich-text HTML editor control. C# methods build JavaScript
 * snippets, run them in the page, and receive results through asynchronous callbacks that read the
 * values from a process message. The page calls back through one registered message channel, and
 * webBrowser_JsFunctionCallback turns those calls into .NET events for selection, modification,
 * links, mentions, channels and suggestions. On the first content change after a main-frame load,
 * OnDocumentChange injects the embedded editor scripts and configuration variables; later feature
 * toggles overwrite the same page variables. Modify events are suspended per frame while a frame
 * loads and resumed as the document completes.
 */
using RenriVel;
using RenriVel.Attachments;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.UI;
using RenriVel.Utils;
using StringBuilderCache = RenriVel.Utils.Text.StringBuilderCache;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xilium.CefGlue;
using Xilium.CefGlue.WindowsForms;
using MessageBox = RenriVel.Common.UI.MessageBox;
using GraphicsUnit = RenriVel.HtmlOperations.GraphicsUnit;
using MethodInvoker = System.Windows.Forms.MethodInvoker;

namespace HtmlEditorControl
{
	using WinApi;

	/// <summary>
	/// Derives from the extended browser control, which supplies ExecuteJavaScript,
	/// EvaluateJavaScript, SetSelectedHtml, SetSelectedText and the cleanup lists filled in the
	/// constructor.
	/// </summary>
	public class HtmlEditorBrowser : CefWebBrowserEx
	{
		/// <summary>
		/// CSS class of the table resize bars; it is registered for cleanup and sent to the page as
		/// RESIZE_BAR_CLASS, so both sides use the same name.
		/// </summary>
		private const string tableResizeBarsClassName = "table_resize_bar";

		/// <summary>
		/// Preset boxes for the named image sizes, kept in the order Large, Medium, Small, so loops
		/// that stop at the first match prefer the larger preset. Custom and Default have no entry,
		/// and the code that indexes this map checks for both first.
		/// </summary>
		private Dictionary<ImageSize, Size> imageSizes = new Dictionary<ImageSize, Size>()
		{
			{ ImageSize.Large, new Size(1024, 768) },
			{ ImageSize.Medium, new Size(640, 480) },
			{ ImageSize.Small, new Size(300, 200) }
		};

		/// <summary>
		/// Shows the hovered link address; it is hidden on link leave, scroll and undo, and
		/// disposed with the control.
		/// </summary>
		private ToolTip toolTipLink;
		private bool showLinkToolTip = true;
		private bool formatPainting;
		private bool capitalizeFirstLetter;
		private bool automaticLists = true;
		private bool autoDetectURL = true;
		private bool readOnly;
		private bool shortcutsEnabled = true;
		/// <summary>
		/// Per-frame suspend count for modify events; the page is only changed when Inc or Dec
		/// returns true, and a main-frame load clears it.
		/// </summary>
		private SuspendModifyCounter suspendModifyCounter = new SuspendModifyCounter(null);
		/// <summary>
		/// Last suspend or resume state, copied into the page's allowModify variable when the
		/// scripts are injected.
		/// </summary>
		private bool allowModifyEvent;
		/// <summary>
		/// False from a main-frame load start until the editor scripts are injected; keystrokes
		/// seen meanwhile go to beforeLoadTextBuilder.
		/// </summary>
		private bool loaded;
		/// <summary>
		/// Characters typed before loading finished, inserted as text right after the first
		/// injection.
		/// </summary>
		private StringBuilder beforeLoadTextBuilder;
		/// <summary>
		/// Set when Ctrl and the left or right Shift are held with no other key; OnKeyUp applies
		/// the direction and clears both flags.
		/// </summary>
		private bool formatLtr;
		private bool formatRtl;
		private ImageSize defaultImageInsertSize = ImageSize.Small;
		/// <summary>
		/// Format captured by PaintFormat, applied on the next mouse up and then dropped by
		/// cancelPaintFormat.
		/// </summary>
		private TextFormatInfo paintFormatInfo;

		/// <summary>
		/// Id of the drag selection marker element; it is removed on drag leave and drop, listed
		/// for cleanup, and shared with the page script.
		/// </summary>
		private const string dragDropSelectionId = "dragDropSelection";

		/// <summary>
		/// The single modeless symbol picker; it is reused while open and set back to null when it
		/// closes.
		/// </summary>
		private FormInsertSymbol insertSymbolForm = null;

		/// <summary>
		/// Feature flags mirrored into page globals; the setters push only changes, and
		/// OnDocumentChange sends them again after each script injection.
		/// </summary>
		private bool atMentionsEnabled = false;
		private bool colonEmojisEnabled = false;
		private bool hashChannelsEnabled = false;

		/// <summary>
		/// Ids of the style elements used by the page, registered for cleanup in the constructor
		/// and passed to the page as variables.
		/// </summary>
		public readonly string TransparentSelectionStyleName = "transparentSelection";
		public readonly string TableDesignStyleName = "tableDesignStyle";
		/// <summary>
		/// Inserted under TableDesignStyleName after each injection; tables with border 0 and
		/// cellspacing 0 get collapsed borders.
		/// </summary>
		private string tableStyle = @"

			.resize_bar_dragging { background-color: #83A9EA; opacity: 0.8}
			.table_cell_selected { background-color: #83A9EA !important; opacity: 0.8}
			.table_resize_bar { user-select: none; padding: 0; margin: 0; position: absolute}
			table[border=""0""][cellspacing=""0""] { border-collapse : collapse }";

		/// <summary>
		/// Several of these events are raised directly on the callback path, while Modified, the
		/// link events and the tooltip are marshalled with BeginInvoke; see
		/// webBrowser_JsFunctionCallback.
		/// </summary>
		public event EventHandler<PasteNeededEventArgs> PasteNeeded;
		public event EventHandler<PasteEventArgs> BeforePaste;
		public event EventHandler Modified;
		public event EventHandler SelectionChanged;
		public event EventHandler PaintFormatCancelled;
		public event EventHandler TextFormatChanged;
		public event EventHandler<LinkUrlNeededEventArgs> LinkUrlNeeded;

		public event EventHandler<StartSuggestionEventArgs> StartSuggestion;
		public event EventHandler<UpdateSuggestionEventArgs> UpdateSuggestion;

		public event EventHandler<RemoveAtMentionEventArgs> RemoveAtMention;
		public event EventHandler<NewAtMentionEventArgs> NewAtMention;

		public event EventHandler<EventArgs> CancelSuggestion;

		public event EventHandler<AtMentionMouseEventArgs> AtMentionMouseEnter;
		public event EventHandler<AtMentionMouseEventArgs> AtMentionMouseLeave;
		public event EventHandler<AtMentionMouseEventArgs> AtMentionMouseClick;

		public event EventHandler<HashChannelMouseEventArgs> HashChannelMouseEnter;
		public event EventHandler<HashChannelMouseEventArgs> HashChannelMouseLeave;
		public event EventHandler<HashChannelMouseEventArgs> HashChannelMouseClick;

		/// <summary>
		/// Kind of inline suggestion the page reports. updateSuggestion strips a leading @, # or :
		/// from page values, and SetTextWithSuggestions adds @ or # back for mentions and channels.
		/// </summary>
		public enum SuggestionType
		{
			AtMention,
			HashChannel,
			ColonEmoji,
		}

		/// <summary>
		/// Maps the page's type string; any other string throws, and the exception leaves the
		/// callback handler.
		/// </summary>
		static SuggestionType GetSuggestionType(string type)
		{
			return type switch
			{
				"mention" => SuggestionType.AtMention,
				"channel" => SuggestionType.HashChannel,
				"emoji" => SuggestionType.ColonEmoji,
				_ => throw new NotImplementedException(),
			};
		}

		/// <summary>
		/// Unknown or null types become None, so the link gets only the plain tooltip and
		/// Ctrl+click handling.
		/// </summary>
		static LinkType GetLinkType(string type)
		{
			return type switch
			{
				"mention" => LinkType.Mention,
				"channel" => LinkType.Channel,
				_ => LinkType.None,
			};
		}

		/// <summary>
		/// Top and Bottom share the X coordinate: caret top and bottom in control pixels, already
		/// multiplied by the page scale factor.
		/// </summary>
		public class StartSuggestionEventArgs : EventArgs
		{
			public StartSuggestionEventArgs(SuggestionType type, Point top, Point bottom)
			{
				Type = type;
				Top = top;
				Bottom = bottom;
			}

			public SuggestionType Type { get; }
			public Point Top { get; }
			public Point Bottom { get; }
		}

		/// <summary>
		/// Value and OldValue arrive without the trigger character, and Position and OldPosition
		/// are each lowered by one to match.
		/// </summary>
		public class UpdateSuggestionEventArgs : EventArgs
		{
			public UpdateSuggestionEventArgs(SuggestionType type, string value, int position, string oldValue, int oldPosition, Point top, Point bottom)
			{
				Type = type;
				Value = value;
				Position = position;
				OldValue = oldValue;
				OldPosition = oldPosition;
				Top = top;
				Bottom = bottom;
			}

			public SuggestionType Type { get; }
			public string Value { get; }
			public int Position { get; }
			public string OldValue { get; }
			public int OldPosition { get; }
			public Point Top { get; }
			public Point Bottom { get; }
		}

		public class RemoveAtMentionEventArgs : EventArgs
		{
			public RemoveAtMentionEventArgs(string url)
			{
				Url = url;
			}

			public string Url { get; }
		}

		public class NewAtMentionEventArgs : EventArgs
		{
			public NewAtMentionEventArgs(string url)
			{
				Url = url;
			}

			public string Url { get; }
		}

		/// <summary>
		/// A handler that sets Handled stops the default tooltip or navigation that would follow.
		/// </summary>
		public class AtMentionMouseEventArgs : EventArgs
		{
			public AtMentionMouseEventArgs(string url, string? fullAddress, Rectangle rect)
			{
				Url = url;
				FullAddress = fullAddress;
				Rect = rect;
			}

			public string Url { get; }
			public string? FullAddress { get; }
			public Rectangle Rect { get; }
			public bool Handled { get; set; }
		}

		/// <summary>
		/// As with mentions, setting Handled stops the default tooltip or navigation.
		/// </summary>
		public class HashChannelMouseEventArgs : EventArgs
		{
			public HashChannelMouseEventArgs(string url, Rectangle rect)
			{
				Url = url;
				Rect = rect;
			}

			public string Url { get; }
			public Rectangle Rect { get; }
			public bool Handled { get; set; }
		}

		private enum LinkType
		{
			None,
			Mention,
			Channel,
		}

		/// <summary>
		/// Immutable snapshot of font and colors taken by PaintFormat, so clearing paintFormatInfo
		/// does not affect a copy already captured.
		/// </summary>
		private class TextFormatInfo
		{
			public HtmlFontProperty FontStyle => fontStyle;
			public Color TextColor => textColor;
			public Color BackColor => backColor;

			private HtmlFontProperty fontStyle;
			private Color textColor;
			private Color backColor;

			public TextFormatInfo(HtmlFontProperty fontStyle, Color textColor, Color backColor)
			{
				this.fontStyle = fontStyle;
				this.textColor = textColor;
				this.backColor = backColor;
			}
		}

		/// <summary>
		/// Callback types for the asynchronous query methods; they run in the script result
		/// handler, so callers that open forms first marshal with BeginInvoke.
		/// </summary>
		public delegate void BoolDelegate(bool value);
		public delegate void FontAttributesCallback(HtmlFontProperty font);
		public delegate void FontColorCallback(Color textClr, Color backClr);
		public delegate void ImageAttributesCallback(HtmlImageProperty imageProp);
		public delegate void SelectionAttributesCallback(HtmlSelectionProperty font);

		protected virtual void OnTextFormatChanged(EventArgs e)
		{
			TextFormatChanged?.Invoke(this, e);
		}

		protected virtual void OnLinkUrlNeeded(LinkUrlNeededEventArgs e)
		{
			LinkUrlNeeded?.Invoke(this, e);
		}

		/// <summary>
		/// Returns this control itself; the editor code reaches browser members through it.
		/// </summary>
		public CefWebBrowserEx WebBrowser
		{
			get
			{
				return this;
			}
		}

		[DefaultValue(true)]
		public bool ShowLinkToolTip
		{
			get
			{
				return showLinkToolTip;
			}
			set
			{
				showLinkToolTip = value;
			}
		}

		/// <summary>
		/// Setting this does not push to the page; the value reaches it through
		/// refreshKeyPressEvents on the next content or committed document change.
		/// </summary>
		[DefaultValue(false)]
		public bool CapitalizeFirstLetter
		{
			get
			{
				return capitalizeFirstLetter;
			}

			set
			{
				capitalizeFirstLetter = value;
			}
		}

		[DefaultValue(true)]
		public bool AutomaticLists
		{
			get
			{
				return automaticLists;
			}

			// Only a real change is pushed, and only once a browser exists; otherwise the value is
			// sent by refreshKeyPressEvents after load.
			set
			{
				if (automaticLists != value)
				{
					automaticLists = value;
					if (Browser != null)
						refreshKeyPressEvents();
				}
			}
		}

		[DefaultValue(true)]
		public bool AutoDetectURL
		{
			get
			{
				return autoDetectURL;
			}

			set
			{
				if (autoDetectURL != value)
				{
					autoDetectURL = value;
					if (Browser != null)
						refreshKeyPressEvents();
				}
			}
		}

		/// <summary>
		/// Setting this does not change editability at once; refreshContentEditable applies it on
		/// browser creation and document changes, while IsInputKey and ProcessCmdKey read it on
		/// every key.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return readOnly;
			}
			set
			{
				readOnly = value;
			}
		}

		/// <summary>
		/// When false, the copy, paste, find, cut, undo and redo shortcuts go to the base handler
		/// and the editor's own action does not run.
		/// </summary>
		[DefaultValue(true)]
		public bool ShortcutsEnabled
		{
			get
			{
				return shortcutsEnabled;
			}
			set
			{
				shortcutsEnabled = value;
			}
		}

		/// <summary>
		/// Gates Ctrl+I, U, B and Shift+Ctrl+L, and together with ShortcutsEnabled the link and
		/// image shortcuts; PasteInternal also uses it to choose rich or plain paste.
		/// </summary>
		[DefaultValue(true)]
		public bool ShortcutsFormattingEnabled
		{
			get;
			set;
		} = true;

		/// <summary>
		/// Makes PasteInternal use rich paste even when formatting shortcuts are off.
		/// </summary>
		[DefaultValue(false)]
		public bool EnablePaste
		{
			get;
			set;
		}

		/// <summary>
		/// Paste/Copy/Cut operations trigger only for focused WebControl
		/// </summary>
		[DefaultValue(false)]
		public bool ClipboardForFocusedElementOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Preset box used to scale images as CreateInsertImageHtml writes them; Custom and Default
		/// insert without width and height.
		/// </summary>
		[DefaultValue(ImageSize.Small)]
		public ImageSize DefaultImageInsertSize
		{
			get
			{
				return defaultImageInsertSize;
			}
			set
			{
				defaultImageInsertSize = value;
			}
		}

		[DefaultValue(false)]
		public bool InsertImagesAsBase64Encoded
		{
			get;
			set;
		}

		[DefaultValue(false)]
		public bool DisableEmbedStickers
		{
			get;
			set;
		}

		/// <summary>
		/// The setter pushes a change to the page at once; OnDocumentChange sends the stored value
		/// again after each injection, so a value set before load still applies.
		/// </summary>
		[DefaultValue(false)]
		public bool AtMentionsEnabled
		{
			get
			{
				return atMentionsEnabled;
			}
			set
			{
				if (atMentionsEnabled != value)
				{
					atMentionsEnabled = value;
					ExecuteJavaScript("atMentionsEnabled = " + (value ? "true" : "false") + ";");
				}
			}
		}

		[DefaultValue(false)]
		public bool ColonEmojisEnabled
		{
			get
			{
				return colonEmojisEnabled;
			}
			set
			{
				if (colonEmojisEnabled != value)
				{
					colonEmojisEnabled = value;
					ExecuteJavaScript("colonEmojisEnabled = " + (value ? "true" : "false") + ";");
				}
			}
		}

		[DefaultValue(false)]
		public bool HashChannelsEnabled
		{
			get
			{
				return hashChannelsEnabled;
			}
			set
			{
				if (hashChannelsEnabled != value)
				{
					hashChannelsEnabled = value;
					ExecuteJavaScript("hashChannelsEnabled = " + (value ? "true" : "false") + ";");
				}
			}
		}

		/// <summary>
		/// Registers the single FunctionCallback message channel for page calls, enables dropping,
		/// lists the marker id, styles and class for cleanup, and hooks load start and file
		/// resource handling.
		/// </summary>
		public HtmlEditorBrowser()
			: base()
		{
			toolTipLink = new ToolTip();

			AddMessageReceiveDelegate("FunctionCallback", webBrowser_JsFunctionCallback);

			AllowDrop = true;

			CustomCleanupIds.Add(dragDropSelectionId);
			CustomCleanupCssIds.Add(TransparentSelectionStyleName);
			CustomCleanupCssIds.Add(TableDesignStyleName);
			CustomCleanupClassNames.Add(tableResizeBarsClassName);

			WebBrowser.LoadStarted += WebBrowser_LoadStarted;
			WebBrowser.ResourceHandler += WebBrowser_ResourceHandler;
		}

		private void WebBrowser_ResourceHandler(object sender, ResourceHandlerEventArgs e)
		{
			if (e.Request.Url.StartsWith("file:") && 
				Uri.TryCreate(e.Request.Url, UriKind.Absolute, out var uri) && 
				uri.Scheme == "file")
			{
				// LocalPath turns the URI back into a file path and leaves out the ?t= query added
				// on insertion, so the versioned URL still reads the same file.
				e.Handler = new FileResourceHandler(uri.LocalPath);
			}
		}

		protected override CefWebClient CreateWebClient()
		{
			return new HtmlEditorCefClient(this);
		}

		protected override void OnBrowserAfterCreated(CefBrowser browser)
		{
			base.OnBrowserAfterCreated(browser);
			// The callbacks are kept and registered again in each page the browser loads.
			assignJSCallbacks();
			// Applies ReadOnly as soon as the browser exists.
			refreshContentEditable();
		}

		/// <summary>
		/// Registers the page functions whose calls reach webBrowser_JsFunctionCallback. The two
		/// extra names on the link enter and click callbacks add values to the argument list, which
		/// is why those cases read the rectangle at index 3 while linkMouseLeave reads it at 1.
		/// </summary>
		private void assignJSCallbacks()
		{
			RegisterFunctionCallback("selectionChange");
			RegisterFunctionCallback("textModified");
			RegisterFunctionCallback("keyPressed");
			RegisterFunctionCallback("linkMouseEnter", "innerHTML", "innerText");
			RegisterFunctionCallback("linkMouseLeave");
			RegisterFunctionCallback("linkClick", "innerHTML", "innerText");
			RegisterFunctionCallback("windowScroll");
			RegisterFunctionCallback("mouseUp");

			RegisterFunctionCallback("startSuggestion");
			RegisterFunctionCallback("updateSuggestion");
			RegisterFunctionCallback("cancelSuggestion");

			RegisterFunctionCallback("removeAtMention");
			RegisterFunctionCallback("newAtMention");
		}

		/// <summary>
		/// Disposes the tooltip and clears the per-frame modify counter before the base control is
		/// disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				toolTipLink.Dispose();
				suspendModifyCounter.Clear();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// OnBeginPaste and OnEndPaste bracket an insertion and must be paired: the first
		/// dispatches suspendObservers, the second resumeObservers and then setLinksCallbacks for
		/// whatever was inserted.
		/// </summary>
		public void OnBeginPaste()
		{
			SendJSEvent("suspendObservers");
		}

		public void OnShowPasteOptions()
		{
			SendJSEvent("showPasteOptions");
		}

		public void OnEndPaste()
		{
			SendJSEvent("resumeObservers");
			ExecuteJavaScriptWithTest("setLinksCallbacks();");
		}

		public void OnHidePasteOptions()
		{
			SendJSEvent("hidePasteOptions");
		}

		/// <summary>
		/// Dispatches a document CustomEvent; eventName is placed unescaped inside a quoted
		/// literal, so it must be a plain identifier.
		/// </summary>
		protected void SendJSEvent(string eventName)
		{
			WebBrowser.ExecuteJavaScript("document.dispatchEvent(new CustomEvent('" + eventName + "'));");
		}

		/// <summary>
		/// A colour as the page reports it (rgb(r, g, b), rgba(r, g, b, a), #hex or a name); empty when
		/// the text is empty or unreadable.
		/// </summary>
		private static Color GetColorFromString(string? value)
		{
			if (string.IsNullOrWhiteSpace(value))
			{
				return Color.Empty;
			}
			value = value!.Trim();
			try
			{
				if (value.StartsWith("rgb", StringComparison.OrdinalIgnoreCase))
				{
					// For 'rgba(10, 20, 30, 0.5)' the text after '(' without ')' splits into four
					// parts; alpha becomes round(0.5 * 255) = 128 and the color is ARGB 128, 10,
					// 20, 30. With three parts alpha is 255.
					string[] parts = value.Substring(value.IndexOf('(') + 1).TrimEnd(')').Split(',');
					int alpha = parts.Length > 3 ? (int)Math.Round(float.Parse(parts[3].Trim(), CultureInfo.InvariantCulture) * 255) : 255;
					// The channels parse with the current culture and alpha with the invariant one
					// because of its decimal point; a parse failure or a channel above 255 lands
					// in the catch and gives Color.Empty.
					return Color.FromArgb(alpha, int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()), int.Parse(parts[2].Trim()));
				}
				// Hex and named colors go to the shared HTML color parser; its exceptions are
				// caught below as well.
				return CommonPaintUtils.ColorFromHtml(value);
			}
			catch (Exception)
			{
				return Color.Empty;
			}
		}

		/// <summary>
		/// HTML-escapes the text, then passes it through ReplaceMultipleSpaces; the plain-text
		/// paste paths use it.
		/// </summary>
		public static string HtmlEscapePlain(string str)
		{
			return HtmlUtils.ReplaceMultipleSpaces(HtmlConversion.HtmlEscape(str));
		}

		/// <summary>
		/// Matches a data URI prefix or the file extension, both case-insensitively, so it works
		/// for inline sources and disk paths alike.
		/// </summary>
		public static bool IsSvgImage(string path)
		{
			return path.StartsWith("data:image/svg", StringComparison.OrdinalIgnoreCase)
				|| Path.GetExtension(path).Equals(".svg", StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsWebpImage(string path)
		{
			return path.StartsWith("data:image/webp", StringComparison.OrdinalIgnoreCase)
				|| Path.GetExtension(path).Equals(".webp", StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Collapses the selection to the start of the body; before a body exists it does nothing.
		/// </summary>
		public void SetCaretOnStart()
		{
			string javaScript =
@"if (document.body) { window.getSelection().collapse(document.body); }";

			WebBrowser.ExecuteJavaScript(javaScript);
		}

		/// <summary>
		/// Offers the HTML to the page's table paste first. Only when tryPasteTable is missing or
		/// returns false is the HTML inserted at the selection, inside the observer suspend and
		/// resume events. pasted receives true for a normal insert and false when the table path
		/// took the HTML.
		/// </summary>
		public void PasteHtmlSmart(string html, Action<bool>? pasted = null)
		{
			string javaScript =
				@"
				(function() {
					var html = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(html, false) + @"';
					if (typeof(tryPasteTable) !== 'undefined' && tryPasteTable(html)) {
						return true;
					}
					return false;
				})();";
			EvaluateJavaScript(javaScript, message =>
			{
				using (var arguments = message.Arguments!.EnsureNotNull())
				{
					bool tablePasted = arguments.GetBool(0);

					if (!tablePasted)
					{
						OnBeginPaste();
						SetSelectedHtml(html);
						pasted?.Invoke(true);
						OnEndPaste();
					}
					else
					{
						pasted?.Invoke(false);
					}
				}
			});
		}

		/// <summary>
		/// Places the caret after the last child of body; with an empty body the new range keeps
		/// its default collapsed position and is selected as is.
		/// </summary>
		public void SetCaretOnEnd()
		{
			string javaScript =
@"if (document.body) {
	var range = document.createRange();
	var selection = document.getSelection();
	if (document.body.childNodes.length > 0) {
		range.setStartAfter(document.body.childNodes[document.body.childNodes.length - 1]);
		range.setEndAfter(document.body.childNodes[document.body.childNodes.length - 1]);
	}
	selection.removeAllRanges();
	selection.addRange(range);
}";

			WebBrowser.ExecuteJavaScript(javaScript);
		}

		/// <summary>
		/// Moves the caret by visual lines with Selection.modify, once per line; lines is written
		/// as a number, so zero or a negative count moves nothing.
		/// </summary>
		public void MoveCaret(bool forward, int lines)
		{
			WebBrowser.ExecuteJavaScript(@"var selection = document.getSelection(); for (var i = 0; i < " + lines + @"; i++) selection.modify('move', '" + (forward ? "forward" : "backward") + @"', 'line');");
		}

		/// <summary>
		/// Reports the tag name of the parent of the selection start, or an empty string when there
		/// is no selection; a null result also becomes an empty string.
		/// </summary>
		public void GetPasteContext(HtmlCallback callback)
		{
			const string javaScript =
@"var selection = document.getSelection(); if (selection.rangeCount > 0 && selection.getRangeAt(0).startContainer.parentNode) selection.getRangeAt(0).startContainer.parentNode.tagName; else """";";
			EvaluateJavaScript(javaScript, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				callback(arguments.GetString(0) ?? "");
			});
		}

		/// <summary>
		/// Collects the selection's font state in one script and builds an HtmlFontProperty from
		/// the 13-item array it returns; the indexes read in the callback must match the push order
		/// in the script.
		/// </summary>
		public void GetFontAttributes(FontAttributesCallback callback)
		{
			const string javaScript =
				@"
				var arr = new Array();

				var selection = document.getSelection();
				var focusNode = selection ? selection.focusNode : null;
				var anchorNode = selection ? selection.anchorNode : null;

				var node = focusNode;
				if (node && node.nodeType != Node.ELEMENT_NODE)	// take the parent element if this is text node - cannot call getComputedStyle on text node
                    node = node.parentNode;

				// if the focus is at the very beginning of the element
				if (selection && anchorNode && focusNode && node && (anchorNode.compareDocumentPosition(focusNode) & Node.DOCUMENT_POSITION_FOLLOWING) && selection.focusOffset == 0 && node.previousElementSibling)
                    node = node.previousElementSibling;

				if (node && node.nodeType === Node.ELEMENT_NODE)
				{
					while (node && node.firstElementChild && node.firstElementChild == node.lastElementChild)
						node = node.firstElementChild;
				}

				var boldCommands = typeof(countCommands) != 'undefined' ? countCommands('bold') : 0;
				var italicCommands = typeof(countCommands) != 'undefined' ? countCommands('italic') : 0;
				var underlineCommands = typeof(countCommands) != 'undefined' ? countCommands('underline') : 0;
				var strikethroughCommands = typeof(countCommands) != 'undefined' ? countCommands('strikethrough') : 0;

				var fontName = document.queryCommandValue('fontName');

				if (typeof(trim) !== 'undefined')
					arr.push(trim(fontName, '\""'));
				else
					arr.push(fontName);
				arr.push(document.queryCommandValue('fontsize'));
				arr.push(document.queryCommandState('bold') ? boldCommands % 2 == 0 : boldCommands % 2 == 1);
				arr.push(document.queryCommandState('italic') ? italicCommands % 2 == 0 : italicCommands % 2 == 1);
				arr.push(document.queryCommandState('underline') ? underlineCommands % 2 == 0 : underlineCommands % 2 == 1);
				arr.push(node != null && node.nodeType === Node.ELEMENT_NODE ? window.getComputedStyle(node).getPropertyValue('font-size') : null);
				arr.push(typeof(getAlignment) != 'undefined' ? getAlignment() : '');
				arr.push(typeof(getImage) != 'undefined' ? getImage() != null : false);
				arr.push(document.queryCommandState('strikethrough') ? strikethroughCommands % 2 == 0 : strikethroughCommands % 2 == 1);
				arr.push(document.queryCommandState('subscript'));
				arr.push(document.queryCommandState('superscript'));
				arr.push(typeof(isLtr) != 'undefined' ? isLtr() : '');
				arr.push(typeof(isRtl) != 'undefined' ? isRtl() : '');

				// return
				arr;";

			// The bold, italic, underline and strikethrough values combine queryCommandState with
			// the parity of countCommands: state true with an even count, or state false with an
			// odd count, reports true. When an image is selected all style flags are forced false.
			EvaluateJavaScript(javaScript, message =>
			{
				using (var arguments = message.Arguments!.EnsureNotNull())
				{
					using (var list = arguments.GetList(0)!.EnsureNotNull())
					{
						var isImage = list.GetBool(7);

						string name = list.GetString(0) ?? string.Empty;
						string size = list.GetString(1) ?? string.Empty;
						bool bold = !isImage && list.GetBool(2);
						bool italic = !isImage && list.GetBool(3);
						bool underline = !isImage && list.GetBool(4);
						string fontSizeString = list.GetString(5) ?? string.Empty;
						GraphicsUnit unit = GraphicsUnit.Point;

						bool strikeout = !isImage && list.GetBool(8);
						bool subscript = !isImage && list.GetBool(9);
						bool superscript = !isImage && list.GetBool(10);

						// realSize stays 0 when the computed size is empty, lacks a px or pt
						// suffix, or fails to parse; '13.5px' gives 13.5 in Pixel and '12pt' gives
						// 12 in Point.
						float realSize = 0;
						if (!string.IsNullOrEmpty(fontSizeString))
						{
							if (fontSizeString.EndsWith("px", StringComparison.InvariantCultureIgnoreCase))
							{
								fontSizeString = fontSizeString.Substring(0, fontSizeString.Length - 2).Trim();
								float.TryParse(fontSizeString, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out realSize);
								unit = GraphicsUnit.Pixel;
							}
							else if (fontSizeString.EndsWith("pt", StringComparison.InvariantCultureIgnoreCase))
							{
								fontSizeString = fontSizeString.Substring(0, fontSizeString.Length - 2).Trim();
								float.TryParse(fontSizeString, NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out realSize);
								unit = GraphicsUnit.Point;
							}
						}

						HtmlFontSize fontSize;
						int temp;
						// The legacy fontsize value is an integer string; a failed parse leaves 0,
						// which is cast to HtmlFontSize unchanged.
						int.TryParse(size, out temp);
						fontSize = (HtmlFontSize)temp;

						var alignment = list.GetString(6);
						HtmlTextAlignment textAlignment = HtmlTextAlignment.Left;
						// Only the three names below change the result; justifyLeft, an empty
						// string or a missing getAlignment all leave Left.
						switch (alignment)
						{
							case "justifyRight":
								textAlignment = HtmlTextAlignment.Right;
								break;
							case "justifyCenter":
								textAlignment = HtmlTextAlignment.Center;
								break;
							case "justifyFull":
								textAlignment = HtmlTextAlignment.Justify;
								break;
						}

						bool ltr = list.GetBool(11);
						bool rtl = list.GetBool(12);
						// If the page reports both directions, left to right wins; neither gives
						// Unspecified.
						HtmlTextDirection textDirection = HtmlTextDirection.Unspecified;
						if (ltr)
						{
							textDirection = HtmlTextDirection.LeftToRight;
						}
						else if (rtl)
						{
							textDirection = HtmlTextDirection.RightToLeft;
						}

						// A quoted family list such as 'My Font', serif is cut to the text between
						// the first pair of single quotes, giving My Font; an empty pair '' is
						// left unchanged because i would be 1.
						if (name.Length > 0 && name[0]=='\'')
						{
							int i = name.IndexOf('\'', 1);
							if (i>1)
							{
								name = name.Substring(1, i - 1);
							}
						}

						callback.Invoke(new HtmlFontProperty(
							name,
							fontSize,
							bold,
							italic,
							underline,
							strikeout,
							subscript,
							superscript,
							realSize,
							unit,
							textAlignment,
							textDirection));
					}
				}
			});
		}

		/// <summary>
		/// Runs two scripts in one round trip: the ForeColor command value, and the first
		/// background color found walking up from the focus node's parent to just below body. An
		/// unreadable foreground becomes black; an empty background stays Color.Empty.
		/// </summary>
		public void GetFontColor(FontColorCallback callback)
		{
			EvaluateJavaScript(new[]{
				"document.queryCommandValue('ForeColor')",
				@"
					var selection = document.getSelection();
					var node = selection ? selection.focusNode : null; 
					if (node)
						node = node.parentNode;
					var ret = '';
					if (node && node.nodeType == Node.ELEMENT_NODE)
					{
						do {
								if (node.bgColor)
									ret = node.bgColor;
								if (node.backColor)
									ret = node.backColor;
								if (node.backgroundColor)
									ret = node.backgroundColor;
								if (node.style.backgroundColor)
									ret = node.style.backgroundColor;

								if (ret)
									break;

								node = node.parentElement;
							} while (node && node != document.body);
					}
					ret;",
			}, message =>
			{
				using (var arguments = message.Arguments!.EnsureNotNull())
				{
					var foreColor = GetColorFromString(arguments.GetString(0));
					if (foreColor.IsEmpty)
					{
						foreColor = Color.Black;
					}

					var backColor = GetColorFromString(arguments.GetString(1));

					callback.Invoke(foreColor, backColor);
				}
			});
		}

		/// <summary>
		/// Reports false when the page has no getTable function.
		/// </summary>
		public void IsTableSelected(BoolDelegate callback)
		{
			const string javaScript = @"typeof(getTable) !== 'undefined' ? getTable() != null : false;";
			
			var action = new MessageDelegate(message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				callback.Invoke(arguments.GetBool(0));
			});

			EvaluateJavaScript(javaScript, message => action(message));
		}

		public delegate void StringDelegate(string word);
		public delegate void MessageDelegate(CefProcessMessage message);
		/// <summary>
		/// Finds the word under client point p with caretRangeFromPoint. With
		/// preserveSelectionAtPoint, a point inside a non-empty existing selection leaves that
		/// selection alone; otherwise moveCaret puts the caret at the point and selectWord selects
		/// the whole word. When the point is not in a text node the script returns null.
		/// </summary>
		public void GetWordAt(Point p, bool moveCaret, bool selectWord, bool preserveSelectionAtPoint, StringDelegate callback)
		{
			string javaScript = $@"
			var word = null;
			var selection = document.getSelection();
			var range = document.caretRangeFromPoint({JsUtils.ToJS(p.X)}, {JsUtils.ToJS(p.Y)});
			
			var exists = false;
			if ({JsUtils.ToJS(preserveSelectionAtPoint)} && selection.rangeCount > 0) {{
				var current = selection.getRangeAt(0);
				var beg = range.compareBoundaryPoints(Range.START_TO_START, current);
				var end = range.compareBoundaryPoints(Range.END_TO_END, current);
				var len = current.compareBoundaryPoints(Range.START_TO_END, current);
				exists = (beg >= 0) && (end <= 0) && (len != 0);
			}}

			if (range.startContainer.nodeType === Node.TEXT_NODE) {{
				if ({JsUtils.ToJS(moveCaret)} && !exists) {{
					selection.removeAllRanges();
					selection.addRange(range);
				}}
				range.expand('word');
				word = range.toString().trim();
				if ({JsUtils.ToJS(selectWord)} && !exists) {{
					selection.removeAllRanges();
					selection.addRange(range);
				}}
			}}
			word;
			";

			var action = new MessageDelegate(message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				callback.Invoke(arguments.GetString(0));
			});

			EvaluateJavaScript(javaScript, message => action(message));
		}

		/// <summary>
		/// When the page returns a list, its five items fill TableSelectionProperty, with missing
		/// vertical and horizontal alignment defaulting to middle and left; any other result passes
		/// the default value.
		/// </summary>
		public void GetTableSelectionAttributes(SelectionAttributesCallback callback)
		{
			const string javaScript = @"typeof(getTableSelectionProperties) !== 'undefined' ? getTableSelectionProperties() : '';";

			EvaluateJavaScript(new[] { javaScript }, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				TableSelectionProperty tableSelection = default;
				if (arguments.GetValueType(0) == CefValueType.List)
				{
					var list = arguments.GetList(0).EnsureNotNull();
					tableSelection = new TableSelectionProperty
					{
						TableSelected = list.GetBool(0),
						CellBgColor = GetColorFromString(list.GetString(1)),
						AlignmentV = list.GetString(2) ?? "middle",
						AlignmentH = list.GetString(3) ?? "left",
						Borders = list.GetString(4)
					};
				}

				callback.Invoke(new HtmlSelectionProperty
				{
					TableSelection = tableSelection
				});
			});
		}

		/// <summary>
		/// Runs three scripts in one round trip: the table selection properties, the word around
		/// the caret, and the caret offset inside that word. The word scripts save the range and
		/// restore it, so the visible selection ends unchanged. With the caret after 'hel' in
		/// 'hello', extending back one word selects 'hel' and PositionInsideWord is 3.
		/// </summary>
		public void GetSelectionAttributes(SelectionAttributesCallback callback)
		{
			const string javaScript = @"typeof(getTableSelectionProperties) !== 'undefined' ? getTableSelectionProperties() : '';";

			const string javaScript2 = @"	
					var selection = document.getSelection();
					if (selection.rangeCount > 0)
					{
						var originalRange = selection.getRangeAt(0).cloneRange();
					
						selection.modify('move', 'backward', 'word');
						selection.modify('extend', 'forward', 'word');
					
						var word = selection.toString().trim();

						selection.removeAllRanges();
						selection.addRange(originalRange);

						word;
					}";

			const string javaScript3 = @"	
					var selection = document.getSelection();
					if (selection.rangeCount > 0)
					{
						var originalRange = selection.getRangeAt(0).cloneRange();
					
						// determine the position inside the current word
						selection.modify('extend', 'backward', 'word');
						var position = 0;
						if (selection.toString())
							position = selection.toString().length;

						selection.removeAllRanges();
						selection.addRange(originalRange);

						position;
					}";

			EvaluateJavaScript(new[] { javaScript, javaScript2, javaScript3 }, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				TableSelectionProperty tableSelection = default;
				if (arguments.GetValueType(0) == CefValueType.List)
				{
					var list = arguments.GetList(0).EnsureNotNull();
					tableSelection = new TableSelectionProperty
					{
						TableSelected = list.GetBool(0),
						CellBgColor = GetColorFromString(list.GetString(1)),
						AlignmentV = list.GetString(2) ?? "middle",
						AlignmentH = list.GetString(3) ?? "left",
						Borders = list.GetString(4)
					};
				}

				// When the third result is not an int, as with no selection, PositionInsideWord is
				// 0.
				callback.Invoke(new HtmlSelectionProperty
				{
					TableSelection = tableSelection,
					CurrentWord = arguments.GetString(1) ?? string.Empty,
					PositionInsideWord = arguments.GetValueType(2) == CefValueType.Int ? arguments.GetInt(2) : 0
				});
			});
		}

		/// <summary>
		/// Reads the image the page reports as selected. With no image the array is empty, fails
		/// the count check, and the callback never runs. Unless includeFullDataSrc is set, a data
		/// URI src is cut to the part before the comma, so 'data:image/png;base64,...' becomes
		/// 'data:image/png;base64'.
		/// </summary>
		public void GetImageAttributes(ImageAttributesCallback callback, bool includeFullDataSrc = false)
		{			
			string js =
				@"
				var fullSrc = " + includeFullDataSrc.ToString(CultureInfo.InvariantCulture).ToLowerInvariant() + @";
				var image = typeof(getImage) != 'undefined' ? getImage() : null;
				var arr = new Array();
				if (image)
				{
					arr.push(image.hasAttribute('width'));
					arr.push(image.hasAttribute('height'));
					arr.push(image.width);
					arr.push(image.height);
					arr.push(image.naturalWidth);
					arr.push(image.naturalHeight);
					var src = image.src;
					if (src && src.startsWith('data:') && !fullSrc) {
						var i = src.indexOf(',');
						if (i > 0) {
							src = src.substr(0, i);
						}
						else {
							src = '';
						}
					}
					arr.push(src);
					arr.push(image.alt);
				}

				// return
				arr;";

			EvaluateJavaScript(js, message =>
			{
				if (!message.IsValid)
				{
					return;
				}

				using var arguments = message.Arguments;
				using var list = arguments?.GetList(0);

				if (list?.Count != 8)
				{
					return;
				}

				var hasWidth = list.GetBool(0);
				var hasHeight = list.GetBool(1);

				int width = list.GetInt(2);
				int height = list.GetInt(3);
				int realWidth = list.GetInt(4);
				int realHeight = list.GetInt(5);

				string src = list.GetString(6) ?? string.Empty;
				string alt = list.GetString(7) ?? string.Empty;

				// determine size
				ImageSize sizeTable = ImageSize.Custom;
				// Without width and height attributes the size starts as Default, but the preset
				// loop below can still replace it.
				if (!hasWidth && !hasHeight)
				{
					sizeTable = ImageSize.Default;
				}
				// The displayed size matches a preset when one side equals the preset side and the
				// other fits inside it; 640 by 400 is Medium, and because Large is checked first,
				// 1024 by 500 is Large.
				foreach (var pair in imageSizes)
				{
					if (width == pair.Value.Width && height <= pair.Value.Height ||
						height == pair.Value.Height && width <= pair.Value.Width)
					{
						sizeTable = pair.Key;
						break;
					}
				}

				var sizeReal = ImageSize.Custom;
				// The natural size takes the first preset it reaches on either side; 800 by 600 is
				// below Large but reaches Medium's 640, so Medium. Anything under 300 by 200 on
				// both sides stays Custom.
				foreach (var pair in imageSizes)
				{
					if (realWidth >= pair.Value.Width || realHeight >= pair.Value.Height)
					{
						sizeReal = pair.Key;
						break;
					}
				}

				callback.Invoke(new HtmlImageProperty(sizeTable, new Size(width, height), new Size(realWidth, realHeight), sizeReal, src, alt));
			});
		}

		/// <summary>
		/// Returns an empty string when the page has no getListType or it returns null.
		/// </summary>
		public void GetListAttributes(HtmlCallback callback)
		{
			const string javaScript = @"typeof(getListType) != 'undefined' ? getListType() : null";

			EvaluateJavaScript(javaScript, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				callback.Invoke(arguments.GetString(0) ?? string.Empty);
			});
		}

		/// <summary>
		/// Sets the page's allowModify to false and appends a disallowmodify marker div. The page
		/// is only touched when Inc returns true; calls should be balanced per frame by
		/// ResumeModifyEvents.
		/// </summary>
		public void SuspendModifyEvents(CefFrame frame)
		{
			if (suspendModifyCounter.Inc(frame))
			{
				allowModifyEvent = false;
				string js =
					@"
					allowModify = false;
					var div = document.createElement('div');
					div.id = 'disallowmodify';
					if (document.body)
						document.body.appendChild(div);";

				WebBrowser.ExecuteJavaScript(js, frame);
			}
		}

		/// <summary>
		/// Removes the marker div if it is still present; if it is already gone, sets allowModify
		/// back to true directly.
		/// </summary>
		public void ResumeModifyEvents(CefFrame frame)
		{
			if (suspendModifyCounter.Dec(frame))
			{
				allowModifyEvent = true;
				string js =
				@"
					var div = document.getElementById('disallowmodify');
					if (div && div.parentNode)
						div.parentNode.removeChild(div);
					else
						allowModify = true;";
				WebBrowser.ExecuteJavaScript(js, frame);
			}
		}

		private void refreshContentEditable()
		{
			WebBrowser.Editable = !readOnly;
		}

		/// <summary>
		/// Spaces in the display text become no-break spaces, so the inserted mention cannot wrap
		/// at them; all three values are encoded for the single-quoted literals.
		/// </summary>
		public void SetAtMention(string text, string fullAddress, string href)
		{
			WebBrowser.ExecuteJavaScript($"if (setAtMention != 'undefined') {{ setAtMention('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(text.Replace(" ", "\u00A0"), false)}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(href, false)}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(fullAddress, false)}'); }}");
		}

		public void SetHashChannel(string text, string href)
		{
			WebBrowser.ExecuteJavaScript($"if (setHashChannel != 'undefined') {{ setHashChannel('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(text.Replace(" ", "\u00A0"), false)}', '{JsUtils.JavaScriptStringEncodeNoXmlEmbed(href, false)}'); }}");
		}

		public void SetColonUnicodeEmoji(string text)
		{
			WebBrowser.ExecuteJavaScript($"if (setColonUnicodeEmoji != 'undefined') {{ setColonUnicodeEmoji('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(text.Replace(" ", "\u00A0"), false)}'); }}");
		}

		/// <summary>
		/// Unlike the other setters, html is inserted without encoding, so it must hold no single
		/// quote, backslash or line break.
		/// </summary>
		public void SetColonCustomEmoji(string html)
		{
			WebBrowser.ExecuteJavaScript($"if (setColonCustomEmoji != 'undefined') {{ setColonCustomEmoji('{html}'); }}");
		}

		public void SetTextWithSuggestions(SuggestionType type, string text)
		{
			text = type switch
			{
				SuggestionType.AtMention => "@" + text,
				SuggestionType.HashChannel => "#" + text,
				SuggestionType.ColonEmoji => text,
				_ => throw new NotImplementedException()
			};

			WebBrowser.ExecuteJavaScript($"if (setTextWithSuggestions != 'undefined') {{ setTextWithSuggestions('{JsUtils.JavaScriptStringEncodeNoXmlEmbed(text, false)}'); }}");
		}

		public void StopSuggestion()
		{
			WebBrowser.ExecuteJavaScript($"if (stopSuggestion != 'undefined') {{ stopSuggestion(); }}");
		}

		/// <summary>
		/// Booleans are lowercased, so True becomes the JavaScript literal true.
		/// </summary>
		private void refreshKeyPressEvents()
		{
			string js = string.Format(
				"allowLinksDetect = {0}; " +
				"capitalizeFirstLetter = {1}; " +
				"automaticLists = {2}; ",
				autoDetectURL.ToString().ToLower(),
				capitalizeFirstLetter.ToString().ToLower(),
				automaticLists.ToString().ToLower()
			);

			WebBrowser.ExecuteJavaScript(js);
		}

		/// <summary>
		/// Dispatches a page call by the function name in argument 0; the later arguments are
		/// positional and differ per callback. Handlers that touch controls are marshalled with
		/// SafeBeginInvoke or BeginInvoke, while selection, key, suggestion and mention events are
		/// raised on the calling thread.
		/// </summary>
		void webBrowser_JsFunctionCallback(CefProcessMessage message, CefFrame frame)
		{
			using var arguments = message.Arguments!.EnsureNotNull();

			string functionName = arguments.GetString(0);
			switch(functionName)
			{
				case "selectionChange":
					if(SelectionChanged != null)
					{
						SelectionChanged(this, EventArgs.Empty);
					}
					break;
				case "linkMouseEnter":
				{
					string href = arguments.GetString(4);
					// A link without an href, or with tooltips turned off, returns here and raises
					// no mention or channel enter event either.
					if (string.IsNullOrEmpty(href) || !showLinkToolTip)
						return;

					string fulladdress = arguments.GetString(5);
					LinkType type = GetLinkType(arguments.GetString(6));

					// The page rectangle is scaled by the factor sent at index 7 to get control
					// pixels.
					var sf = arguments.GetScaleFactor(7);
					Rectangle linkRect;
					using (var rectDictionary = arguments.GetDictionary(3)!.EnsureNotNull())
					{
						linkRect = getRectFromJSRect(rectDictionary, sf);
					}
					this.SafeBeginInvoke(() =>
					{
						if (type == LinkType.Mention && AtMentionsEnabled)
						{
							var eventArgs = new AtMentionMouseEventArgs(href, fulladdress, linkRect);
							AtMentionMouseEnter?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}
						else if (type == LinkType.Channel && HashChannelsEnabled)
						{
							var eventArgs = new HashChannelMouseEventArgs(href, linkRect);
							HashChannelMouseEnter?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}

						// The tooltip is skipped when only Ctrl is held, the state in which
						// linkClick follows the link.
						if (ModifierKeys != Keys.Control)
						{
							try
							{
								// Percent escapes are decoded for display, so '%20' shows as a
								// space; if decoding throws, the raw text is kept.
								href = Uri.UnescapeDataString(href);
							}
							catch (UriFormatException)
							{
							}

							var ea = new LinkUrlNeededEventArgs(href);
							OnLinkUrlNeeded(ea);
							href = ea.Url;

							// Long addresses are cut to 128 characters plus an ellipsis, so a
							// 200-character URL shows 129 characters.
							if (href.Length > 128)
							{
								href = href.Substring(0, 128) + "…";
							}

							var text = htmleditorcontrol_base.CtrlClickToFollowLink;
							// On macOS the hint names Shift+ instead of Ctrl+.
							if (OperatingSystem.IsMacOS())
							{
								text = text.Replace("Ctrl+", "Shift+");
							}

							// The tooltip sits at the link's left edge but not left of 0, and at
							// the link's bottom but not below the control.
							toolTipLink.Show(
								string.Format("{0}\r\n{1}",
									href,
									text),
								this,
								Math.Max(0, linkRect.X),
								Math.Min(linkRect.Bottom, Height));
						}
					});
					break;
				}
			    case "linkMouseLeave":
				{
					string href = arguments.GetString(2);
					string fulladdress = arguments.GetString(3);
					LinkType type = GetLinkType(arguments.GetString(4));
					var sf = arguments.GetScaleFactor(5);
					Rectangle linkRect;
					using (var rectDictionary = arguments.GetDictionary(1)!.EnsureNotNull())
					{
						linkRect = getRectFromJSRect(rectDictionary, sf);
					}
					this.SafeBeginInvoke(() =>
					{
						// Leave events for mentions and channels need a non-blank href; otherwise
						// only the tooltip is hidden.
						if (type == LinkType.Mention && AtMentionsEnabled && !string.IsNullOrWhiteSpace(href))
						{
							var eventArgs = new AtMentionMouseEventArgs(href, fulladdress, linkRect);
							AtMentionMouseLeave?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}
						else if (type == LinkType.Channel && HashChannelsEnabled && !string.IsNullOrWhiteSpace(href))
						{
							var eventArgs = new HashChannelMouseEventArgs(href, linkRect);
							HashChannelMouseLeave?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}

						toolTipLink.Hide(this);
					});
					break;
				}
				case "linkClick":
				{
					string href = arguments.GetString(4)!.EnsureNotNull();
					string fulladdress = arguments.GetString(5)!;
					LinkType type = GetLinkType(arguments.GetString(6));
					var sf = arguments.GetScaleFactor(7);
					Rectangle linkRect;
					using (var rectDictionary = arguments.GetDictionary(3)!.EnsureNotNull())
					{
						linkRect = getRectFromJSRect(rectDictionary, sf);
					}
					this.SafeBeginInvoke(() =>
					{
						if (type == LinkType.Mention && AtMentionsEnabled && !string.IsNullOrWhiteSpace(href))
						{
							var eventArgs = new AtMentionMouseEventArgs(href, fulladdress, linkRect);
							AtMentionMouseClick?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}
						else if (type == LinkType.Channel && HashChannelsEnabled)
						{
							var eventArgs = new HashChannelMouseEventArgs(href, linkRect);
							HashChannelMouseClick?.Invoke(this, eventArgs);
							if (eventArgs.Handled)
							{
								return;
							}
						}

						// Navigation needs exactly Ctrl with no other modifier and a non-empty
						// href; it loads the link in this browser.
						if (ModifierKeys == Keys.Control &&
							!string.IsNullOrEmpty(href))
						{
							Load(href);
						}
					});
					break;
				}
                case "windowScroll":
				{
					// Hides the tooltip on scroll, since its position was computed from the link
					// rectangle before scrolling.
					BeginInvoke((MethodInvoker)(() =>
					{
						toolTipLink.Hide(this);
					}));
					break;
				}
                case "mouseUp":
				{
					BeginInvoke((MethodInvoker)(() =>
					{
						// Applies a captured paint format to the new selection; every mouse up
						// then ends paint mode whether or not anything was captured.
						if (formatPainting && paintFormatInfo != null)
						{
							// The format is copied before cancelPaintFormat clears
							// paintFormatInfo, because the font query below completes later.
							var style = paintFormatInfo;
							GetFontAttributes(prop =>
							{
								// prop was read before these four toggles. A style that differed
								// from the capture stays flipped and now matches; a style that
								// already matched is flipped back and its containing tags removed.
								// Subscript and superscript are toggled only when they differ.
								execCommandText("bold");
								execCommandText("italic");
								execCommandText("underline");
								execCommandText("strikethrough");

								if (prop.Bold == style.FontStyle.Bold)
								{
									FormatBold();
									ExecuteJavaScriptWithTest("removeContainingFormatTags('b');");
								}
								if (prop.Italic == style.FontStyle.Italic)
								{
									FormatItalic();
									ExecuteJavaScriptWithTest("removeContainingFormatTags('i');");
								}
								if (prop.Underline == style.FontStyle.Underline)
								{
									FormatUnderline();
									ExecuteJavaScriptWithTest("removeContainingFormatTags('u');");
								}
								if (prop.Strikeout == style.FontStyle.Strikeout)
								{
									FormatStrikeout();
									ExecuteJavaScriptWithTest("removeContainingFormatTags('s');");
								}
								if (prop.Subscript != style.FontStyle.Subscript)
								{
									FormatSubscript();
								}
								if (prop.Superscript != style.FontStyle.Superscript)
								{
									FormatSuperscript();
								}
								SetFont(style.FontStyle.Name);
								// The size is rounded to one decimal, so 10.66 becomes
								// round(106.6) / 10 = 10.7. Text color is set only when captured,
								// while the highlight is always applied.
								SetFontSize((int)Math.Round(style.FontStyle.RealSize * 10) / 10.0f, style.FontStyle.RealSizeUnit);
								if (!style.TextColor.IsEmpty)
									SetFontColor(style.TextColor);
								SetHighlightColor(style.BackColor);
							});
						}
						cancelPaintFormat();
					}));
					break;
				}
                case "textModified":
				{
					BeginInvoke((MethodInvoker)(() =>
					{
						if (Modified != null)
						{
							Modified(this, EventArgs.Empty);
						}
					}));
					break;
				}
                case "keyPressed":
                {
                    // Only the first character of the key string is forwarded; an empty or null
                    // string raises nothing.
                    var key = arguments.GetString(1)?.FirstOrDefault();
                    if (key.HasValue)
                    {
                        OnKeyPress(new KeyPressEventArgs(key.Value));
                    }
					break;
				}
				case "startSuggestion":
				{
					var type = GetSuggestionType(arguments.GetString(1));

					// Arguments 2 to 4 are top X, top Y and bottom Y, multiplied by the scale
					// factor at index 5 and truncated, so 100.6 at factor 1.5 gives 150.
					var sf = arguments.GetScaleFactor(5);
					var topX = (int)(arguments.GetNumber(2) * sf);
					var topY = (int)(arguments.GetNumber(3) * sf);
					var bottomY = (int)(arguments.GetNumber(4) * sf);

					var top = new Point(topX, topY);					
					var bottom = new Point(topX, bottomY);

					var eventArgs = new StartSuggestionEventArgs(type, top, bottom);
					StartSuggestion?.Invoke(this, eventArgs);
					break;
				}
				case "updateSuggestion":
				{
					var type = GetSuggestionType(arguments.GetString(1));

					var value = arguments.GetString(2) ?? string.Empty;
					var position = arguments.GetInt(3);
					// The trigger character is dropped and the position moved back one, so '@ann'
					// at position 4 becomes 'ann' at 3; a value without its trigger is left alone.
					if ((type == SuggestionType.AtMention && value.StartsWith('@')) ||
						(type == SuggestionType.HashChannel && value.StartsWith('#')) ||
						(type == SuggestionType.ColonEmoji && value.StartsWith(':')))
					{
						value = value.Substring(1);
						position--;
					}

					var oldValue = arguments.GetString(4) ?? string.Empty;
					var oldPosition = arguments.GetInt(5);
					if ((type == SuggestionType.AtMention && oldValue.StartsWith('@')) ||
						(type == SuggestionType.HashChannel && oldValue.StartsWith('#')) ||
						(type == SuggestionType.ColonEmoji && oldValue.StartsWith(':')))
					{
						oldValue = oldValue.Substring(1);
						oldPosition--;
					}

					var sf = arguments.GetScaleFactor(9);
					var topX = (int)(arguments.GetNumber(6) * sf);
					var topY = (int)(arguments.GetNumber(7) * sf);
					var bottomY = (int)(arguments.GetNumber(8) * sf);
					var top = new Point(topX, topY);
					var bottom = new Point(topX, bottomY);

					var eventArgs = new UpdateSuggestionEventArgs(type, value, position, oldValue, oldPosition, top, bottom);
					UpdateSuggestion?.Invoke(this, eventArgs);
					break;
				}
                case "removeAtMention":
                {
					// Blank mention URLs are ignored, so handlers always get a non-blank URL.
					var url = arguments.GetString(1);
					if (string.IsNullOrWhiteSpace(url))
					{
						return;
					}

					var eventArgs = new RemoveAtMentionEventArgs(url);
					RemoveAtMention?.Invoke(this, eventArgs);
					break;
                }
                case "newAtMention":
                {
                    var url = arguments.GetString(1);
                    if (string.IsNullOrWhiteSpace(url))
                    {
                        return;
                    }

					NewAtMention?.Invoke(this, new NewAtMentionEventArgs(url));
					break;
                }
                case "cancelSuggestion":
				{			
					CancelSuggestion?.Invoke(this, EventArgs.Empty);
					break;
				}
			}
		}

		/// <summary>
		/// Suspends modify events for the frame that starts loading; for the main frame it first
		/// resets loaded and clears every frame count, so counts from the previous page do not
		/// carry over.
		/// </summary>
		private void WebBrowser_LoadStarted(object sender, LoadStartEventArgs e)
		{
			if (e.Frame.IsMain)
			{
				loaded = false;
				suspendModifyCounter.Clear();
			}
			SuspendModifyEvents(e.Frame);
		}

		protected override void OnBeforeDocumentChanged(DocumentChangeType changeType, CefFrame frame)
		{
			base.OnBeforeDocumentChanged(changeType, frame);

			SuspendModifyEvents(frame);
		}

		/// <summary>
		/// After loading, content and committed changes only refresh editability and key flags. The
		/// first such change registers callbacks, injects the four embedded scripts and the
		/// configuration, restores feature flags, inserts the table style, sets the caret, replays
		/// buffered keystrokes and switches to right to left for an RTL input language. Other
		/// change types only re-wire links and events. Complete resumes modify events before the
		/// shared tail.
		/// </summary>
		protected override void OnDocumentChange(DocumentChangeEventArgs e)
		{
			if (e.ChangeType == DocumentChangeType.Complete)
			{
				ResumeModifyEvents(e.Frame);
			}
			else if ((e.ChangeType == DocumentChangeType.Content || e.ChangeType == DocumentChangeType.Committed))
			{
				if (loaded)
				{
					// This path returns before the final ResumeModifyEvents call at the end of the
					// method.
					base.OnDocumentChange(e);

					refreshContentEditable();
					refreshKeyPressEvents();
					return;
				}

				assignJSCallbacks();

				var asembly = Assembly.GetExecutingAssembly();

				// The resource names must match the embedded resources of this assembly and of the
				// shared script assembly; each script runs under its own name.
				StreamReader tableStreamReader = new StreamReader(asembly.GetManifestResourceStream("HtmlEditorControl.HtmlEditorBrowser_table.js"));
				StreamReader mainStreamReader = new StreamReader(asembly.GetManifestResourceStream("HtmlEditorControl.HtmlEditorBrowser_main.js"));
				StreamReader imageStreamReader = new StreamReader(asembly.GetManifestResourceStream("HtmlEditorControl.HtmlEditorBrowser_image.js"));
				StreamReader sharedStreamReader = new StreamReader(typeof(RenriVel.SharedJS.JSSnippets).Assembly.GetManifestResourceStream("RenriVel.SharedJS.HtmlEditor_shared.js"));

				// All four scripts run before the configuration script below assigns their
				// variables.
				ExecuteJavaScript(tableStreamReader.ReadToEnd(), "editor_table");
				ExecuteJavaScript(mainStreamReader.ReadToEnd(), "editor_main");
				ExecuteJavaScript(imageStreamReader.ReadToEnd(), "editor_image");
				ExecuteJavaScript(sharedStreamReader.ReadToEnd(), "editor_shared");

				// URL and e-mail pattern for the page's link detection; it is written as a
				// JavaScript regex literal with slashes escaped and the i and u flags, and the u
				// flag is needed for \p{Letter}.
				const string regex = @"(\b((?:https?|ftp|ssh)://|www\.|ftp\.|mailto:|[\p{Letter}0-9!#$%&*+\-/=?^_`{|}~]+(?:\.[\p{Letter}0-9!#$%&*+\-/=?^_`{|}~]+)*@(?=(?:(?!-)[\p{Letter}0-9\-]+(?<!-)\.)+[\p{Letter}]{2,}))((?:\([-\p{Letter}+&@#/%=~_\[\];|$\*0-9?!:,.]*\)|[-\p{Letter}+&@#/%=~_\[\];|$\*0-9?!:,.'])*(?:\([-\p{Letter}+&@#/%=~_\[\];|$\*0-9?!:,.]*\)|[-\p{Letter}+&@#/%=~_\[\];|$\*0-9])))";
				// Booleans are lowercased and the ids are the same constants used for cleanup and
				// suspension; fontUnits is 'px' when the UI font unit is Pixel, otherwise 'pt'.
				string js5 = @"
transparentSelectionStyleName = '" + TransparentSelectionStyleName + @"'; 
allowModify = " + allowModifyEvent.ToString().ToLower() + @";	
dragDropSelectionId = '" + dragDropSelectionId + @"';
tableDesignStyleName = '" + TableDesignStyleName + @"';
RESIZE_BAR_CLASS = '" + tableResizeBarsClassName + @"';
regex = /" + regex.Replace("/", "\\/") + @"/iu;
fontUnits = '" + (CommonUIUtils.UIFontUnit == GraphicsUnit.Pixel ? "px" : "pt") + @"';";

				ExecuteJavaScript(js5, "editor");
				ExecuteJavaScript("lookupExistingMentions(); atMentionsEnabled = " + (atMentionsEnabled ? "true" : "false") + ";");
				ExecuteJavaScript("lookupExistingChannels(); hashChannelsEnabled = " + (hashChannelsEnabled ? "true" : "false") + ";");
				ExecuteJavaScript("lookupExistingEmojis(); colonEmojisEnabled = " + (colonEmojisEnabled ? "true" : "false") + ";");
				InsertStyle(tableStyle, TableDesignStyleName);

				refreshContentEditable();
				refreshKeyPressEvents();

				if (!loaded)
				{
					// On macOS the caret is not moved to the start.
					if (!RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
					{
						SetCaretOnStart();
					}

					loaded = true;
					// Text typed before loading finished is inserted once at the selection.
					if (beforeLoadTextBuilder != null)
						SetSelectedText(beforeLoadTextBuilder.ToString());
				}

				// The input language id is turned into a culture; an id .NET does not know throws
				// CultureNotFoundException, and the direction is then left unchanged.
				short inputLanguageId = CommonUIUtils.GetCurrentInputLanguage(0);
				try
				{
					var cultureInfo = CultureInfo.GetCultureInfo(inputLanguageId);
					if (cultureInfo.TextInfo.IsRightToLeft)
					{
						FormatRtL();
					}
				}
				catch (CultureNotFoundException)
				{
				}
			}
			else
			{
				// Runs only when the page defines isLoaded, through ExecuteJavaScriptWithTest.
				ExecuteJavaScriptWithTest("setLinksCallbacks(); assignEvents();");
			}

			base.OnDocumentChange(e);

			ResumeModifyEvents(e.Frame);
		}

		/// <summary>
		/// While editable every key counts as an input key, so arrows and Tab reach this control
		/// instead of moving focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return ReadOnly == false || base.IsInputKey(keyData);
		}

		/// <summary>
		/// Sends the clipboard window messages to the editor's handlers. Cut, copy and a paste that
		/// PasteInternal reports handled are not passed on, while select-all still reaches the base
		/// procedure after SelectAll.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_CUT = 0x0300;
			const int WM_COPY = 0x0301;
			const int WM_PASTE = 0x0302;
			const int WM_SELECTALL = 0x0404;

			switch (m.Msg)
			{
				case WM_CUT:
					Cut();
					return;
				case WM_COPY:
					Copy();
					return;
				case WM_PASTE:
					if (PasteInternal())
					{
						return;
					}
					break;
				case WM_SELECTALL:
					SelectAll();
					break;
			}
			base.WndProc(ref m);
		}

		/// <summary>
		/// Copy is handled even in read-only mode; every other editor shortcut needs !ReadOnly.
		/// With ShortcutsEnabled off, only the Keys.C copy and Keys.V paste variants are diverted
		/// to the base handler, so other combinations that IsCopy or IsPaste accept still run the
		/// editor action.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			var args = new KeyEventArgs(keyData);
			if (args.KeyData.IsCopy())
			{
				if (!ShortcutsEnabled && args.KeyCode == Keys.C)
				{
					base.ProcessCmdKey(ref msg, keyData);
					return true;
				}
				Copy();
				return true;
			}
			else if (!ReadOnly)
			{
				if (args.KeyData.IsPastePlain())
				{
					if (!ShortcutsEnabled)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}
					PastePlain();
					return true;
				}
				else if (args.KeyData.IsPaste())
				{
					if (!ShortcutsEnabled && args.KeyCode == Keys.V)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}
					// Returns what PasteInternal reports, and the base implementation returns
					// true, so the key is consumed and the browser does not paste a second time.
					return PasteInternal();
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.F)
				{
					if (!ShortcutsEnabled)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}

					ShowFindReplaceDialog(false);
					return true;	// prevent ctrl+F to be sent to both control and browser
				}
				else if (args.KeyData.IsCut())
				{
					if (!ShortcutsEnabled)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}
					Cut();
					return true;	// prevent ctrl+X to be sent to both control and browser 
				}
				else if (args.KeyData.IsUndo())
				{
					if (!ShortcutsEnabled)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}
					Undo();
					return true;
				}
				else if (args.KeyData.IsRedo())
				{
					if (!ShortcutsEnabled)
					{
						base.ProcessCmdKey(ref msg, keyData);
						return true;
					}
					Redo();
					return true;
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.I)
				{
					if (ShortcutsFormattingEnabled)
					{
						FormatItalic();
					}
					return true;
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.U)
				{
					if (ShortcutsFormattingEnabled)
					{
						FormatUnderline();
					}
					return true;
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.B)
				{
					if (ShortcutsFormattingEnabled)
					{
						FormatBold();
					}
					return true;
				}
				else if (args.Modifiers == (Keys.Shift | Keys.Control) && args.KeyCode == Keys.L)
				{
					if (ShortcutsFormattingEnabled)
					{
						InsertUnorderedList("disc");
					}
					return true;
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.OemCloseBrackets)
				{
					// Ctrl+] and Ctrl+[ grow and shrink the font by one step.
					ChangeFontSize(1);
					return true;
				}
				else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.OemOpenBrackets)
				{
					ChangeFontSize(-1);
					return true;
				}
				else if (args.Modifiers == (Keys.Shift | Keys.Control) && args.KeyCode == Keys.Space)
				{
					// Inserts a no-break space followed by a word joiner; SanitizeProducedHtml
					// later drops the joiner from produced HTML and keeps the space.
					WebBrowser.SetSelectedHtml("\u00A0\u2060");
					return true;
				}
				else if (args.Modifiers == Keys.Shift && args.KeyCode == Keys.Tab)
				{
					// The script tries, in order, the previous placeholder, outdenting a list, and
					// deleting the four characters before a collapsed caret when all are
					// whitespace; its boolean result becomes Handled on a synthesized Shift+Tab
					// OnKeyDown.
					string js =
@"
								var ret = false;
								if (typeof(findNextPlaceholder) !== 'undefined' && findNextPlaceholder(true))
									{ret = true;} //do nothing, next placeholder was selected in JS
								else if (document.queryCommandState('InsertOrderedList') || document.queryCommandState('InsertUnorderedList')) 
								{ 
									document.execCommand('outdent', false, null);
									ret = true;
								}
								else
								{
									var selection = document.getSelection();
									
									if (selection.toString().length == 0 && selection.rangeCount > 0)
									{
										var rng = selection.getRangeAt(0);
										if (rng.startOffset >=4)
										{
											rng.setStart(rng.startContainer, rng.startOffset - 4);
											if (rng.toString().trim() == '')
											{
												rng.deleteContents();
												ret = true;
											}
										}

										if (!ret)
											selection.collapseToEnd();
									}
								}

								ret; ";
					EvaluateJavaScript(js, message =>
					{
						using var arguments = message.Arguments!.EnsureNotNull();
						bool handled = arguments.GetBool(0);

						BeginInvoke((MethodInvoker)(() =>
						{
							this.OnKeyDown(new KeyEventArgs(Keys.Shift | Keys.Tab) { Handled = handled });
						}));
					});
					return true;
				}
				else if (args.KeyCode == Keys.Tab && !ImmHasMarkedText())
				{
					// Tab tries the next placeholder, list indent, and the next table cell, and
					// otherwise inserts four spaces as text, the same width Shift+Tab removes; it
					// always reports handled.
					string js =
@"if(typeof(findNextPlaceholder) !== 'undefined' && findNextPlaceholder(false))
						{} //do nothing, next placeholder was selected in JS
					else if (document.queryCommandState('InsertOrderedList') || document.queryCommandState('InsertUnorderedList')) 
						document.execCommand('indent', false, null);
					else if (typeof(getTable) !== 'undefined' && getTable())
						moveToNextTableCell();
					else
						document.execCommand('InsertText', false, '    ');";
					ExecuteJavaScript(js);
					return true;
				}
				else if (args.KeyCode == Keys.Space && args.Modifiers == Keys.Control)
				{
					// Ctrl+Space removes formatting and is not gated by the shortcut properties.
					FormatRemove();
					return true;
				}
				// The link and image shortcuts need both ShortcutsEnabled and
				// ShortcutsFormattingEnabled.
				if (ShortcutsEnabled && ShortcutsFormattingEnabled)
				{
					if (args.Modifiers == Keys.Control && args.KeyCode == Keys.K)
					{
						//insert link dialog
						InsertLink();
						return true;
					}
					else if (args.KeyData.HasDisjointModifier() && args.Shift && args.KeyCode == Keys.I)
					{
						InsertImage();
						return true;
					}
					else if (args.Modifiers == Keys.Control && args.KeyCode == Keys.M)
					{
						InsertImageAsLink();
						return true;
					}
				}
				// The 0x8000 bit of GetKeyState means the key is down. A modifier combination with
				// right Shift and no other keys down arms right to left; with left Shift it arms
				// left to right. OnKeyUp applies the direction when the keys are released.
				if (args.KeyData.HasDisjointModifier() && (Win32.GetKeyState((int)Keys.RShiftKey) & 0x8000) == 0x8000)
				{
					if (countPressedKeysWithoutCtrlShift() == 0)
					{
						formatRtl = true;
						return true;
					}
				}
				else if (args.KeyData.HasDisjointModifier() && (Win32.GetKeyState((int)Keys.LShiftKey) & 0x8000) == 0x8000 && countPressedKeysWithoutCtrlShift() == 0)
				{
					formatLtr = true;
					return true;
				}
			}

			// Delete returns false while editable, so it is not consumed here and continues to the
			// browser.
			if (!ReadOnly && args.KeyData.Compat() == Keys.Delete)
			{
				return false;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private bool ImmHasMarkedText()
		{
			return false;
		}

		/// <summary>
		/// Acts when Ctrl or Shift is released while the other is still held, for example KeyData
		/// Control|ShiftKey. The direction is applied only when GetRtlRanges finds ranges in the
		/// input language's native name; both flags are cleared on every key up.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyData == (Keys.Control | Keys.ShiftKey) ||
				e.KeyData == (Keys.Shift | Keys.ControlKey))
			{
				if (formatLtr || formatRtl)
				{
					short inputLanguageId = CommonUIUtils.GetCurrentInputLanguage(0);
					try
					{
						var ranges = new List<TextRange>(RtlTextUtils.GetRtlRanges(CultureInfo.GetCultureInfo(inputLanguageId).NativeName));
						if (ranges.Count > 0)
						{
							if (formatRtl)
							{
								FormatRtL();
								e.Handled = true;
							}
							else if (formatLtr)
							{
								FormatLtR();
								e.Handled = true;
							}
						}
					}
					catch (CultureNotFoundException)
					{
					}
				}
			}
			formatRtl = formatLtr = false;
			base.OnKeyUp(e);
		}

		/// <summary>
		/// Raises KeyPress first; before the editor scripts are loaded each character is also
		/// buffered so it can be inserted after injection.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (!loaded)
			{
				if (beforeLoadTextBuilder == null)
				{
					beforeLoadTextBuilder = new StringBuilder();
				}
				beforeLoadTextBuilder.Append(e.KeyChar);
			}
		}

		public void RaiseModified()
		{
			Modified?.Invoke(this, EventArgs.Empty);
		}

		// copy/cut/paste block

		public void Cut()
		{
			// With ClipboardForFocusedElementOnly the main frame cuts natively. Otherwise the
			// selected HTML and text are copied through ClipboardHelper and then the selection is
			// replaced with empty text; an empty HTML selection does nothing, and a clipboard
			// failure leaves the selection in place.
			if (Browser == null)
				return;
			if (ClipboardForFocusedElementOnly)
			{
				Browser.GetMainFrame()?.Cut();
			}
			else
			{
				GetSelectedHtmlAndText((selectedHtml, selectedText) =>
				{
					if (!string.IsNullOrEmpty(selectedHtml))
					{
						try
						{
							ClipboardHelper.CopyToClipboard(selectedHtml, selectedText);
							SetSelectedText(string.Empty);
						}
						catch (ExternalException)
						{
						}
					}
				});
			}
		}

		/// <summary>
		/// Uses rich paste when formatting shortcuts or EnablePaste allow it, else plain text, and
		/// always reports the paste as handled.
		/// </summary>
		protected virtual bool PasteInternal()
		{
			if (ShortcutsFormattingEnabled || EnablePaste)
			{
				Paste();
			}
			else
			{
				PastePlain();
			}
			return true;
		}

		// paste
		public void Paste()
		{
			// Asks PasteNeeded for a mode. Cancel only re-wires links; InternalPlainHtml pastes
			// the handler's HTML after BeforePaste. Other modes read the clipboard, HTML unless
			// SystemNoFormat, else escaped text, let BeforePaste rewrite PasteHtml, and paste
			// through PasteHtmlSmart. When nothing was read or the clipboard throws, the frame's
			// native paste runs instead.
			if (ClipboardForFocusedElementOnly)
			{
				Browser?.GetMainFrame()?.Paste();
				return;
			}

			var args = new PasteNeededEventArgs();
			PasteNeeded?.Invoke(this, args);
			if (args.Mode == PasteMode.Cancel)
			{
				ExecuteJavaScriptWithTest("setLinksCallbacks()");
				return;
			}
			else if (args.Mode == PasteMode.InternalPlainHtml)
			{
				BeforePaste?.Invoke(this, args);

				PasteHtmlSmart(args.PasteHtml);
			}
			else
			{
				// Without BeforePaste handlers the native paste is used directly, and this path
				// returns before the final setLinksCallbacks.
				if (BeforePaste == null)
				{
					Browser?.GetMainFrame()?.Paste();
					return;
				}

				try
				{
					PasteEventArgs? ea = null;
					var dataObj = Clipboard.GetDataObject();
					// HTML takes priority over text; SystemNoFormat skips it, so the text branch
					// is used even when HTML is present.
					if (args.Mode != PasteMode.SystemNoFormat && dataObj != null && dataObj.GetDataPresent(DataFormats.Html))
					{
						string? html = ClipboardHelper.GetHtmlFromDataObject(dataObj);

						ea = new PasteEventArgs();
						ea.PasteHtml = html ?? string.Empty;
					}
					else if (dataObj != null && dataObj.GetDataPresent(DataFormats.Text))
					{
						ea = new PasteEventArgs();
						ea.PasteHtml = HtmlEscapePlain(Clipboard.GetText());
					}

					if (ea != null)
					{
						BeforePaste(this, ea);

						PasteHtmlSmart(ea.PasteHtml);

						ExecuteJavaScriptWithTest("setLinksCallbacks()");
						return;
					}
				}
				catch (ExternalException)
				{
				}

				if (Browser != null)
				{
					Browser.GetMainFrame()?.Paste();
				}
			}

			ExecuteJavaScriptWithTest("setLinksCallbacks()");
		}

		public void PastePlain(Action<bool>? pasted = null)
		{
			// Reads clipboard text and, when BeforePaste has handlers, offers it as '<span>escaped
			// text</span>'. If the handlers leave PasteHtml unchanged, the raw text is inserted as
			// text; a changed value is pasted as HTML through PasteHtmlSmart, the only path that
			// invokes pasted. A clipboard failure shows an error box.
			if (ClipboardForFocusedElementOnly)
			{
				Browser?.GetMainFrame()?.Paste();
				return;
			}

			try
			{
				if (Clipboard.ContainsText())
				{
					string text = Clipboard.GetText();
					if (BeforePaste != null)
					{
						string origPasteText = string.Format("<span>{0}</span>", HtmlEscapePlain(text));
						PasteEventArgs ea = new PasteEventArgs();
						ea.PasteHtml = origPasteText;
						BeforePaste(this, ea);

						if (ea.PasteHtml == origPasteText)
							SetSelectedText(text);
						else
							PasteHtmlSmart(ea.PasteHtml, pasted);
					}
					else
					{
						SetSelectedText(text);
					}
				}
			}
			catch (ExternalException)
			{
				MessageBox.Show(this, htmleditorcontrol_base.PasteOperationFailed, htmleditorcontrol_base.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		// undo
		public void Undo()
		{
			// Undo runs on the main frame, then the page scrolls to the selection and the link
			// tooltip is hidden; Redo does the same without touching the tooltip.
			if (Browser != null)
			{
				Browser.GetMainFrame()?.Undo();
				ExecuteJavaScriptWithTest("scrollToSelectionElement();");
				toolTipLink.Hide(this);
			}
		}

		//redo
		public void Redo()
		{
			if (Browser != null)
			{
				Browser.GetMainFrame()?.Redo();
				ExecuteJavaScriptWithTest("scrollToSelectionElement();");
			}
		}

		public void SelectAll()
		{
			Browser.GetMainFrame()?.SelectAll();
		}

		public void InsertLine()
		{
			execCommand("InsertHorizontalRule");
		}

		/// <summary>
		/// Opens the symbol picker in the selection's font, falling back to the control font when
		/// that family cannot be created. The form is created once and restored on later calls;
		/// Post queues the show to run after the current UI message.
		/// </summary>
		public void InsertSymbol()
		{
			GetFontAttributes((prop) =>
			{
				this.BeginInvoke((MethodInvoker)(() =>
				{
					FontFamily? fontFamily = null;
					try
					{
						fontFamily = new FontFamily(prop.Name);
					}
					catch (ArgumentException)
					{
						fontFamily = this.Font.FontFamily;
					}
					var uiContext = SynchronizationContext.Current;
					uiContext?.Post((object? o) =>
					{
						if (insertSymbolForm == null)
						{
							insertSymbolForm = new FormInsertSymbol(fontFamily);
							insertSymbolForm.SymbolSelected += FormInsertSymbol_SymbolSelected;
							insertSymbolForm.FormClosed += InsertSymbolForm_FormClosed;
							insertSymbolForm.Show(this);
						}
						else
						{
							insertSymbolForm.Restore();
						}
					}, null);
				}));
			});
		}

		/// <summary>
		/// Wraps the dialog result, inserted as given, in a placeholder span followed by a no-break
		/// space, then asks the page to attach its placeholder handlers.
		/// </summary>
		public void InsertPlaceholder()
		{
			using (var form = new FormAddPlaceholder())
			{
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					SetSelectedHtml(@"<span class=""_em_placeholder"">" + form.Result + @"</span>&nbsp;");
					ExecuteJavaScript("addPlaceholderCallbacks();");
				}
			}
		}

		public void AddMention()
		{
			ExecuteJavaScript("insertNewMention()");
		}

		public void AddChannel()
		{
			ExecuteJavaScript("insertNewChannel()");
		}

		/// <summary>
		/// Seeds the modal dialog with the selected text and passes the reset, find, replace-one
		/// and replace-all methods as its callbacks; the dialog opens after marshalling to the UI
		/// thread.
		/// </summary>
		public void ShowFindReplaceDialog(bool replace)
		{
			GetSelectedText(text =>
			{
				this.BeginInvoke((MethodInvoker)(() =>
				{
					using (var dlg = new FormFindAndReplace(text, FindReplaceReset, FindNext, FindReplaceOne, FindReplaceAll, replace))
					{
						dlg.ShowDialog(this);
					}
				}));
			});
		}
		public void FindReplaceReset()
		{
			SetCaretOnStart();
		}
		/// <summary>
		/// Searches with window.find from the current position; when nothing more matches, a
		/// message is shown and the caret goes back to the start, so the next search starts over.
		/// </summary>
		public void FindNext(string findText, bool matchCase)
		{
			string js = "window.find('" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(findText, false) + "', " + matchCase.ToString().ToLower() + "); ";

			EvaluateJavaScript(js, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				if (!arguments.GetBool(0))
				{
					//not found
					this.BeginInvoke((MethodInvoker)(() =>
					{
						MessageBox.Show(this, htmleditorcontrol_base.NoMoreOccurrencesFound, htmleditorcontrol_base.FindAndReplace3, MessageBoxButtons.OK, MessageBoxIcon.Information);
						FindReplaceReset();
					}));
				}
			});
		}
		/// <summary>
		/// If the current selection already equals the search text it is replaced directly;
		/// otherwise the next match is found and replaced. The comparison with the selection is
		/// exact and case-sensitive whatever matchCase says.
		/// </summary>
		public void FindReplaceOne(string findText, string replaceText, bool matchCase)
		{
			string js = "var sel = document.getSelection().toString(); " +
				"var findText = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(findText, false) + "'; " +
				"var success = false;" +
				"if (sel == findText)" +
				"	success = true;" +
				"else" +
				"	success = window.find(findText, " + matchCase.ToString().ToLower() + "); " +
				"if (success) document.execCommand('InsertText', false, '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(replaceText, false) + "'); " +
				"success;";

			EvaluateJavaScript(js, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				if (!arguments.GetBool(0))
				{
					//not found
					this.BeginInvoke((MethodInvoker)(() =>
					{
						MessageBox.Show(this, htmleditorcontrol_base.AllOccurrencesHaveBeen, htmleditorcontrol_base.FindAndReplace, MessageBoxButtons.OK, MessageBoxIcon.Information);
						FindReplaceReset();
					}));
				}
			});
		}

		/// <summary>
		/// Loops window.find, replacing each hit and counting it; the count is shown in a message
		/// and the caret reset to the start. Both strings are encoded with JavaScriptStringEncode.
		/// </summary>
		public void FindReplaceAll(string findText, string replaceText, bool matchCase)
		{
			string js = "var count = 0;" +
						"var replace = '" + JsUtils.JavaScriptStringEncode(replaceText) + "';" +
						"while(window.find('" + JsUtils.JavaScriptStringEncode(findText) + "', " + matchCase.ToString().ToLower() + ")) {" +
						"	count++;" +
						"	document.execCommand('InsertText', false, replace); }" +
						"count;";

			EvaluateJavaScript(js, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				int found = arguments.GetInt(0);
				this.BeginInvoke((MethodInvoker)(() =>
				{
					MessageBox.Show(this, string.Format(htmleditorcontrol_base.OccurrencesReplaced, found), htmleditorcontrol_base.FindAndReplace2, MessageBoxButtons.OK, MessageBoxIcon.Information);
					FindReplaceReset();
				}));
			});
		}

		/// <summary>
		/// Both insert dialogs use FormEditHtml; this one inserts the entry as text,
		/// ShowInsertHtmlDialog as HTML.
		/// </summary>
		public void ShowInsertTextDialog()
		{
			using (FormEditHtml formInsertHtml = new FormEditHtml())
			{
				formInsertHtml.HTML = "";
				formInsertHtml.ReadOnly = false;
				formInsertHtml.SetCaption(htmleditorcontrol_base.EnterText);
				if (formInsertHtml.ShowDialog(this) == DialogResult.OK)
				{
					SetSelectedText(formInsertHtml.HTML);
				}
			}
		}

		public void ShowInsertHtmlDialog()
		{
			using (FormEditHtml formInsertHtml = new FormEditHtml())
			{
				formInsertHtml.HTML = "";
				formInsertHtml.ReadOnly = false;
				formInsertHtml.SetCaption(htmleditorcontrol_base.EnterHtml);
				if (formInsertHtml.ShowDialog(this) == DialogResult.OK)
				{
					SetSelectedHtml(formInsertHtml.HTML);
				}
			}
		}

		/// <summary>
		/// Edits the whole body when the selection text is empty, otherwise only the selected HTML.
		/// </summary>
		public void EditHtml()
		{
			GetSelectedText((text) =>
			{
				if (string.IsNullOrEmpty(text))
					HtmlContentsEdit();
				else
					HtmlSelectedContentsEdit();
			});
		}

		/// <summary>
		/// Shows the cleaned body HTML, formatted for reading, and replaces the body with the
		/// edited result on OK.
		/// </summary>
		public void HtmlContentsEdit()
		{
			GetCleanedInnerHtml((html) =>
			{
				this.BeginInvoke((MethodInvoker)(() =>
				{
					using (FormEditHtml formEditHtml = new FormEditHtml())
					{
						formEditHtml.HTML = HtmlUtils.FormatHtml(html);
						formEditHtml.ReadOnly = false;
						formEditHtml.SetCaption(htmleditorcontrol_base.EditHtml);
						if (formEditHtml.ShowDialog(this) == DialogResult.OK)
						{
							SetInnerHtml(formEditHtml.HTML);
						}
					}
				}));
			});
		}

		public void HtmlSelectedContentsEdit()
		{
			GetCleanedSelectedHtml((html) =>
			{
				this.BeginInvoke((MethodInvoker)(() =>
				{
					using (FormEditHtml formEditHtml = new FormEditHtml())
					{
						formEditHtml.HTML = HtmlUtils.FormatHtml(html);
						formEditHtml.ReadOnly = false;
						formEditHtml.SetCaption(htmleditorcontrol_base.EditHtml);
						if (formEditHtml.ShowDialog(this) == DialogResult.OK)
						{
							SetSelectedHtml(formEditHtml.HTML);
						}
					}
				}));
			});
		}

		/// <summary>
		/// Inserts the local date and time in the long formats, separated by one space.
		/// </summary>
		public void InsertDateTime()
		{
			DateTime dt = DateTime.Now;
			SetSelectedText(RenriVel.Utils.DateTimeUtils.ToLongDateString(dt) + " " + RenriVel.Utils.DateTimeUtils.ToLongTimeString(dt));
		}

		/// <summary>
		/// Opens the properties of the table at the selection, or the new-table prompt when there
		/// is none or getTable is missing.
		/// </summary>
		public void InsertOrEditTable()
		{
			const string js = @"typeof(getTable) !== 'undefined' ? getTable() != null : false;";
			EvaluateJavaScript(js, message =>
			{
				using var args = message.Arguments!.EnsureNotNull();
				if (args.GetBool(0))
					TableEdit();
				else
					InsertTablePrompt();
			});
		}

		public void Cleanup()
		{
			ExecuteJavaScriptWithTest("clearBars();");
		}

		/// <summary>
		/// Reads the current table as an 11-item array, maps it onto an HtmlTableProperty, and
		/// after the dialog rewrites the same table through CreateOrEditTable.
		/// </summary>
		private void TableEdit()
		{
			const string js =
@"
				var table = getTable();
				var arr = new Array();
				if (table)
				{
					arr.push(table.caption != null ? table.caption.innerText : '');
					arr.push(table.caption != null ? table.caption.align : '');
					arr.push(table.align);
					arr.push(table.border);
					arr.push(table.rows.length > 0 ? table.rows[0].cells.length : 0);
					arr.push(table.rows.length);
					arr.push(table.cellPadding);
					arr.push(table.cellSpacing);
					arr.push(table.width ? table.width : window.getComputedStyle(table).width);
					arr.push(table.title);
					arr.push(table.summary);
				}

				// return
				arr;";

			EvaluateJavaScript(js, message =>
			{
				HtmlTableProperty prop = new HtmlTableProperty(true);
				using (var arguments = message.Arguments!.EnsureNotNull())
				{
					using (var values = arguments.GetList(0)!.EnsureNotNull())
					{
						prop.CaptionText = values.GetString(0) ?? string.Empty;
						// The caption's align can hold a horizontal or a vertical value, so left,
						// right and center set the alignment while top and bottom set the
						// location; any other value keeps the defaults.
						switch ((values.GetString(1) ?? string.Empty).ToLower())
						{
							case "left":
								prop.CaptionAlignment = HorizontalAlignOption.Left;
								break;
							case "right":
								prop.CaptionAlignment = HorizontalAlignOption.Right;
								break;
							case "center":
								prop.CaptionAlignment = HorizontalAlignOption.Center;
								break;
							case "top":
								prop.CaptionLocation = VerticalAlignOption.Top;
								break;
							case "bottom":
								prop.CaptionLocation = VerticalAlignOption.Bottom;
								break;
						}
						switch ((values.GetString(2) ?? string.Empty).ToLower())
						{
							case "left":
								prop.TableAlignment = HorizontalAlignOption.Left;
								break;
							case "right":
								prop.TableAlignment = HorizontalAlignOption.Right;
								break;
							case "center":
								prop.TableAlignment = HorizontalAlignOption.Center;
								break;
						}

						// Unparsable border, padding and spacing keep the property defaults; row
						// and column counts are cast to byte, so 300 columns would become 44.
						byte borderSize;
						if (byte.TryParse(((values.GetString(3) ?? string.Empty)), out borderSize))
							prop.BorderSize = borderSize;
						prop.TableColumns = (byte)(values.GetInt(4));
						prop.TableRows = (byte)(values.GetInt(5));
						if (byte.TryParse((values.GetString(6) ?? string.Empty), out borderSize))
							prop.CellPadding = borderSize;
						if (byte.TryParse((values.GetString(7) ?? string.Empty), out borderSize))
							prop.CellSpacing = borderSize;
						// Width comes from the width attribute or, without one, the computed
						// style. '50%' gives 50 Percent and '640px' gives 640 Pixel; '640.5px'
						// fails the ushort parse, keeps TableWidth unchanged and still marks
						// Pixel.
						var width = values.GetString(8);
						if (!string.IsNullOrEmpty(width))
						{
							if (width.TrimEnd().EndsWith("%"))
							{
								ushort tableWidth;
								if (ushort.TryParse(width.Remove(width.LastIndexOf("%"), 1), out tableWidth))
									prop.TableWidth = tableWidth;
								prop.TableWidthMeasurement = MeasurementOption.Percent;
							}
							else
							{
								ushort tableWidth;
								if (ushort.TryParse(width.Replace("px", "").Trim(), out tableWidth))
									prop.TableWidth = tableWidth;
								prop.TableWidthMeasurement = MeasurementOption.Pixel;
							}
						}
						else
						{
							prop.TableWidth = 0;
							prop.TableWidthMeasurement = MeasurementOption.Pixel;
						}

						prop.Title = values.GetString(9) ?? string.Empty;
						prop.Summary = values.GetString(10) ?? string.Empty;
					}
				}

				this.BeginInvoke((MethodInvoker)(() =>
				{
					using (FormTableProperties formTableProperties = new FormTableProperties())
					{
						formTableProperties.TableProperties = prop;
						if (formTableProperties.ShowDialog(this) == DialogResult.OK)
						{
							CreateOrEditTable(false, formTableProperties.TableProperties);
						}
					}
				}));
			});
		}

		/// <summary>
		/// Builds a table with the given counts, aligned like the current text: right and center
		/// carry over, everything else is Default. Counts above 255 wrap on the byte cast.
		/// </summary>
		public void InsertTable(int rowCount, int columnCount)
		{
			GetFontAttributes(c =>
			{
				HtmlTableProperty prop = new HtmlTableProperty(true);
				prop.TableRows = (byte)rowCount;
				prop.TableColumns = (byte)columnCount;

				HorizontalAlignOption alignment;
				switch (c.TextAlignment)
				{
					case HtmlTextAlignment.Right:
						alignment = HorizontalAlignOption.Right;
						break;
					case HtmlTextAlignment.Center:
						alignment = HorizontalAlignOption.Center;
						break;
					default:
						alignment = HorizontalAlignOption.Default;
						break;
				}
				prop.TableAlignment = alignment;

				InsertTable(prop);
			});
		}

		private void InsertTable(HtmlTableProperty tableProp)
		{
			CreateOrEditTable(true, tableProp);
		}

		/// <summary>
		/// Builds one script that either creates a table or takes the selected one, then sets
		/// border, rows and columns, alignment, padding, spacing, title and summary; text values
		/// are encoded, and enum names are lowercased for align, so Center becomes 'center'.
		/// </summary>
		private void CreateOrEditTable(bool create, HtmlTableProperty tableProp)
		{
			StringBuilder jsBuilder = new StringBuilder();
			jsBuilder.AppendLine(create ? "var table = document.createElement('table');" : "var table = getTable();");
			jsBuilder.Append("table.border = ");
			jsBuilder.Append(tableProp.BorderSize);
			jsBuilder.AppendLine(";");

			jsBuilder.Append("editTableRowColumns(table, ");
			jsBuilder.Append(tableProp.TableRows);
			jsBuilder.AppendLine(", ");
			jsBuilder.Append(tableProp.TableColumns);
			jsBuilder.AppendLine(");");

			jsBuilder.Append("table.align = '");
			jsBuilder.Append(tableProp.TableAlignment.ToString().ToLower());
			jsBuilder.AppendLine("';");
			jsBuilder.Append("table.cellPadding = '");
			jsBuilder.Append(tableProp.CellPadding);
			jsBuilder.AppendLine("';");
			jsBuilder.Append("table.cellSpacing = '");
			jsBuilder.Append(tableProp.CellSpacing);
			jsBuilder.AppendLine("';");
			jsBuilder.Append("table.title = '");
			jsBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(tableProp.Title, false));
			jsBuilder.AppendLine("';");
			jsBuilder.Append("table.summary = '");
			jsBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(tableProp.Summary, false));
			jsBuilder.AppendLine("';");


			// A width of 0 leaves the table's width alone; otherwise '50' plus '%' or no unit is
			// set and the inline style width is cleared, because an inline style would override
			// the attribute.
			if (tableProp.TableWidth > 0)
			{
				string measurement = tableProp.TableWidthMeasurement == MeasurementOption.Percent ? "%" : string.Empty;

				jsBuilder.Append("table.width = '");
				jsBuilder.Append((tableProp.TableWidth));
				jsBuilder.Append(measurement);
				jsBuilder.AppendLine("'; table.style.width = '';");
			}

			// A caption is created or updated when there is text or an explicit location; when
			// editing with neither, an existing caption is deleted.
			if (!string.IsNullOrEmpty(tableProp.CaptionText) || tableProp.CaptionLocation != VerticalAlignOption.Default)
			{
				jsBuilder.Append("var caption = (table.caption != null) ? table.caption : table.createCaption(); caption.innerText = '");
				jsBuilder.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(tableProp.CaptionText, false));
				jsBuilder.AppendLine("';");
				if (tableProp.CaptionLocation != VerticalAlignOption.Default)
				{
					jsBuilder.Append("caption.align = '");
					jsBuilder.Append(tableProp.CaptionLocation.ToString());
					jsBuilder.AppendLine("';");
				}
			}
			else if (!create)
			{
				jsBuilder.AppendLine("if (table.caption != null) table.deleteCaption();");
			}

			// For a new table the script makes sure a selection exists at the body start, replaces
			// the selected content with the table, collapses the range, and adds a div holding a
			// br after the table.
			if (create)
			{
				jsBuilder.AppendLine(@"
					if (!selection || !selection.anchorNode)
					{
						var range = document.createRange();
						range.setStart(document.body, 0);
						range.collapse(true);
						if (!selection)
							selection = window.getSelection();
						selection.removeAllRanges();
						selection.addRange(range);
					}

					table.createTFoot(); // Workaround for a specific crash in Safari
					table.style.borderCollapse = 'collapse';
					window.getSelection().deleteFromDocument();
					window.getSelection().getRangeAt(0).insertNode(table);
					adjustWidth(table, 0, 0);
					setBorderStylesFromParentToCells(table);
					window.getSelection().getRangeAt(0).collapse();
					var div = document.createElement('div');
					div.appendChild(document.createElement('br'));
					table.parentNode.insertBefore(div, table.nextSibling);
				");
			}

			ExecuteJavaScript(jsBuilder.ToString());
		}

		public void InsertTablePrompt()
		{
			// The dialog starts with alignment taken from the current text; a table is inserted
			// only on OK with at least one row and one column.
			GetFontAttributes(c =>
			{
				BeginInvoke((MethodInvoker)(() =>
				{
					using var form = new FormTableProperties();
					form.TableProperties = new HtmlTableProperty(true)
					{
						TableAlignment = c.TextAlignment switch
						{
							HtmlTextAlignment.Right => HorizontalAlignOption.Right,
							HtmlTextAlignment.Center => HorizontalAlignOption.Center,
							_ => HorizontalAlignOption.Default,
						},
					};

					if (form.ShowDialog(this) == DialogResult.OK && form.TableProperties.TableRows > 0 && form.TableProperties.TableColumns > 0)
					{
						InsertTable(form.TableProperties);
					}
				}));
			});

		}

		public void InsertTableRow(bool below)
		{
			// The row, column and split commands refresh the resize rectangle afterward; merge,
			// delete table and split table do not.
			ExecuteJavaScriptWithTest("insertTableRow(" + below.ToString().ToLowerInvariant() + "); updateResizeRect(getTable()); ");
		}

		public void DeleteTableRow()
		{
			ExecuteJavaScriptWithTest("deleteTableRow(); updateResizeRect(getTable()); ");
		}

		public void InsertTableColumn(bool behind)
		{
			ExecuteJavaScriptWithTest("insertTableColumn(" + behind.ToString().ToLowerInvariant() + "); updateResizeRect(getTable()); ");
		}

		public void DeleteTableColumn()
		{
			ExecuteJavaScriptWithTest("deleteTableColumn(); updateResizeRect(getTable()); ");
		}

		public void SplitTableCell(bool vertical)
		{
			ExecuteJavaScriptWithTest("splitCells(" + vertical.ToString().ToLowerInvariant() + "); updateResizeRect(getTable()); ");
		}

		public void MergeTableCells()
		{
			ExecuteJavaScriptWithTest("mergeCells(); ");
		}

		public void DeleteTable()
		{
			ExecuteJavaScriptWithTest("deleteTable(); ");
		}

		public void SplitTable()
		{
			ExecuteJavaScriptWithTest("splitTable(); ");
		}

		public void SetTableShading(Color clr)
		{
			// An empty color sends an empty string to setTableShading.
			string colorHtml = clr.IsEmpty ? string.Empty : clr.ToHtml();

			ExecuteJavaScriptWithTest("setTableShading('" + colorHtml + "');");

		}

		public void SetTableCellsAlignment(string verticalAlign, string horizontalAlign)
		{
			// Both alignments are placed unescaped in quoted literals, so they must be plain
			// keywords; the same holds for border below.
			ExecuteJavaScriptWithTest($"setCellsAlignment('{verticalAlign}', '{horizontalAlign}');");
		}

		public void SetTableCellsBorder(string border, bool set)
		{
			ExecuteJavaScriptWithTest($"setCellsBorderForSelection('{border}', {set.ToString().ToLowerInvariant()});");
		}

		/// <summary>
		/// Lets the user pick several images; each file's tag goes on its own line and all are
		/// inserted as one HTML block. A file that fails to load adds only its line break.
		/// </summary>
		public void InsertImage()
		{
			using (OpenFileDialog fd = new OpenFileDialog())
			{
				fd.RestoreDirectory = true;
				fd.Filter = string.Format("{0} (*.jpg, *.jpeg, *.gif, *.png, *.bmp, *.webp)|*.jpg;*.jpeg;*.gif;*.png;*.bmp;*.webp", htmleditorcontrol_base.Images);
				fd.Multiselect = true;
				if (fd.ShowDialog() == DialogResult.OK)
				{
					var sb = StringBuilderCache.Acquire(16);
					foreach (string fileName in fd.FileNames)
					{
						CreateInsertImageHtml(sb, fileName);
						sb.AppendLine();
					}
					if (sb.Length > 0)
					{
						SetSelectedHtml(sb.ToString());
					}
					StringBuilderCache.Release(sb);
				}
			}
		}

		/// <summary>
		/// A location that fails to load leaves the builder empty, so an empty string is inserted.
		/// </summary>
		public void InsertImage(string location)
		{
			var sb = StringBuilderCache.Acquire(16);
			CreateInsertImageHtml(sb, location);
			SetSelectedHtml(StringBuilderCache.GetStringAndRelease(sb));
		}

		/// <summary>
		/// Four scripts in one round trip: whether getLink exists, the href of the link at the
		/// selection, the selected text, and whether that link is fully selected. If getLink is
		/// missing the action never runs. The href is decoded, passed through LinkUrlNeeded, and
		/// replaced by the selected text when blank; insideLink also needs a non-empty href.
		/// </summary>
		public void GetLink(Action<string,string,string,bool> actionToExecute)
		{
			const string existsJS = @"typeof(getLink) === 'function'";
			const string jsBase = @"var anchor = typeof(getLink) === 'function' ? getLink(true) : null;";
			const string js = jsBase + @"anchor ? anchor.getAttribute('href') : '';";
			const string js2 = jsBase + @"document.getSelection().toString();";
			const string js3 = jsBase + @"anchor ? isFullySelected(anchor) : false;";

			EvaluateJavaScript(new[] { existsJS, js, js2, js3 }, (message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				if (!arguments.GetBool(0))
				{
					return;
				}

				string hrefLink = arguments.GetString(1) ?? string.Empty;
				string hrefText = arguments.GetString(2) ?? string.Empty;
				bool insideLink = arguments.GetBool(3);

				//decode URL
				//some websites have URLs containing for example '/d/1Z7L89%202013', and we need to display it as '/d/1Z7L89 2013'
				try
				{
					hrefLink = Uri.UnescapeDataString(hrefLink);
				}
				catch (UriFormatException)
				{
				}

				var ea = new LinkUrlNeededEventArgs(hrefLink);
				OnLinkUrlNeeded(ea);
				hrefLink = ea.Url;

				insideLink = !string.IsNullOrEmpty(hrefLink) && insideLink;
				if (string.IsNullOrWhiteSpace(hrefLink))
					hrefLink = hrefText;

				// jsBase is passed on so the caller's script finds the same anchor with getLink.
				this.BeginInvoke(new Action(() =>
				{
					actionToExecute.Invoke(hrefLink, hrefText, jsBase, insideLink);
				}));
			}));
		}

		/// <summary>
		/// With link given, it is used directly and text defaults to the URL; otherwise the dialog
		/// supplies both and only a Yes result goes on. Outside a link with a non-empty href,
		/// createLink builds one, its text is set unless an image is selected, events are wired,
		/// and the caret moves after it. Inside a link, text and href are updated, or the anchor is
		/// unwrapped when href is empty.
		/// </summary>
		public void InsertLink(Uri? link = null, string? text = null, bool newLineAfter = false)
		{
			GetLink((hrefLink, hrefText, jsBase, insideLink) =>
			{
				bool dataSet = false;

				if (link != null)
				{
					hrefLink = link.ToString();
					hrefText = text ?? hrefLink;
					dataSet = true;
				}
				else
				{
					using (FormEnterHref dlg = new FormEnterHref(hrefText, hrefLink))
					{
						if (dlg.ShowDialog(this) == DialogResult.Yes)
						{
							hrefLink = dlg.HrefLink;
							hrefText = dlg.HrefText;
							dataSet = true;
						}
					}
				}

				if (dataSet)
				{
					string js = @"var href = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(hrefLink, false) + @"';" +
						@"var text = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(hrefText, false) + @"';" +
						@"var imgSelected = (selectedElm != null && selectedElm.tagName.toLowerCase() == 'img');";
					if (!insideLink)
					{
						if (!string.IsNullOrEmpty(hrefLink))
						{
							js += @"	
										if (imgSelected)
										{
											var rng = document.createRange();
											rng.selectNode(selectedElm);
										}

										document.execCommand('createLink', false, href);";
							js += jsBase +
								@"
										if (!imgSelected && text && anchor) {
											anchor.textContent = text;
											if (!anchorLinkMatchesText(anchor))
												anchor.removeAttribute('spellcheck');
										}
										else if (imgSelected)
											resetResizeRectOnSelectionChange = true;
										
										setEventsToLink(anchor);

										//set the selection
										var range = document.createRange();
										range.selectNode(anchor);
										range.collapse();
										selection.removeAllRanges();
										selection.addRange(range);
										";
							ExecuteJavaScript(js);
							// newLineAfter adds two line breaks after the link; outside a link
							// with an empty href nothing is inserted at all.
							if (newLineAfter)
								SetSelectedHtml("<br/><br/>");
						}
					}
					else
					{
						js += jsBase +
						@"
									if (anchor) {
										if (!imgSelected)
											anchor.textContent = text;
										if (!href)
										{
											// remove the link
											anchor.outerHTML = anchor.innerHTML;
										}
										else
										{
											anchor.href = href;
											if (!anchorLinkMatchesText(anchor))
												anchor.removeAttribute('spellcheck');
										}
									}
									";
						ExecuteJavaScript(js);
						if (newLineAfter)
							SetSelectedHtml("<br/><br/>");
					}
				}
			});
		}

		public void InsertImageAsLink()
		{
			string javascript = @"if (selectedElm != null && selectedElm.tagName == 'IMG') { selectedElm.src; } else { '' };";
			const string js2 = @"if (selectedElm != null && selectedElm.tagName == 'IMG') { selectedElm.alt; } else { '' };";

			EvaluateJavaScript(new[] { javascript, js2 }, message =>
			{
				using var arguments = message.Arguments!.EnsureNotNull();
				string hrefSrc = arguments.GetString(0) ?? string.Empty;
				string imageAlt = arguments.GetString(1) ?? string.Empty;
				bool imageSelected = false;
				string imageHref = "http://";

				if (!string.IsNullOrEmpty(hrefSrc))
				{
					imageHref = hrefSrc;
					imageSelected = true;
				}
				BeginInvoke((MethodInvoker)(() =>
				{
					using (FormEnterImageAsLink dlg = new FormEnterImageAsLink())
					{
						dlg.HrefLink = imageHref;
						dlg.AltText = imageAlt;
						if (dlg.ShowDialog(this) == DialogResult.Yes)
						{
							if (!imageSelected)
							{
								string insertedAltText = string.IsNullOrEmpty(dlg.AltText) ? "" : "alt=\"" + HtmlConversion.HtmlAttributeValueEscape(dlg.AltText) + "\"";
								SetSelectedHtml($@"<IMG src=""{HtmlConversion.HtmlAttributeValueEscape(dlg.HrefLink)}"" border=""0"" {insertedAltText}/>");

							}
							else
							{
								javascript =
								@"var newSrc = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(dlg.HrefLink, false) + @"';" +
								@"var newAlt = '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(dlg.AltText, false) + @"';" +
								@"if (selectedElm != null && selectedElm.tagName == 'IMG') {	selectedElm.src = newSrc; selectedElm.alt = newAlt; };";
								ExecuteJavaScript(javascript);
							}
						}
					}
				}));
			});
		}

		public void RemoveLink()
		{
			ExecuteJavaScript(@"removeLink();");
		}

		/// <summary>
		/// The form starts at RealSize, with EnlargeSmaller checked when RealSize exceeds
		/// OriginalSize on either side; OK applies the chosen size with the proportion and enlarge
		/// options.
		/// </summary>
		public void ShowImageProperties()
		{
			GetImageAttributes(imageProp =>
			{
				using FormImageProperties form = new FormImageProperties();
				form.ImageWidth = imageProp.RealSize.Width;
				form.ImageHeight = imageProp.RealSize.Height;
				form.EnlargeSmaller = imageProp.RealSize.Width > imageProp.OriginalSize.Width || imageProp.RealSize.Height > imageProp.OriginalSize.Height;
				if (form.ShowDialog(this) == DialogResult.OK)
				{
					SetImageSize(new Size(form.ImageWidth, form.ImageHeight), form.PreserveProportions, form.EnlargeSmaller);
				}
			});
		}

		/// <summary>
		/// Sets the src of the selected image and refreshes its resize rectangle; nothing happens
		/// when no image is selected.
		/// </summary>
		public void SetImageSrc(string src)
		{
			string js =
					"var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) { img.src = '" +
					JsUtils.JavaScriptStringEncodeNoXmlEmbed(src, false) +
					"'; updateResizeRect(img); }";
			ExecuteJavaScript(js);
		}

		/// <summary>
		/// The callback writes the src straight into a single-quoted literal, so what it appends
		/// must already be safe JavaScript string content.
		/// </summary>
		public void SetImageSrcNoValidation(Action<StringBuilder> srcCallback)
		{
			var sb = StringBuilderCache.Acquire(16);
			sb.Append("var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) { img.src = '");
			srcCallback(sb);
			sb.Append("'; updateResizeRect(img); }");
			ExecuteJavaScript(StringBuilderCache.GetStringAndRelease(sb));
		}

		public void SetImageAlt(string alt)
		{
			string js =
					"var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) { img.alt = '" +
					JsUtils.JavaScriptStringEncodeNoXmlEmbed(alt, false) +
					"'; }";

			ExecuteJavaScript(js);
		}

		/// <summary>
		/// Custom has no preset and throws; Default sends -1, -1 to the page; the presets use their
		/// box from imageSizes. Each path raises Modified.
		/// </summary>
		public void SetImageSize(ImageSize size)
		{
			if (size == ImageSize.Custom)
				throw new ArgumentException();

			if (size == ImageSize.Default)
			{
				string js = "var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) setImageSize(img, -1, -1);";
				ExecuteJavaScript(js);
				RaiseModified();
			}
			else
			{
				SetImageSize(imageSizes[size]);
			}
		}

		public void SetImageSize(Size size)
		{
			string js = string.Format("var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) setImageSize(img, {0}, {1});", size.Width, size.Height);
			ExecuteJavaScript(js);
			RaiseModified();
		}

		private void SetImageSize(Size size, bool keepProportions, bool enlargeSmall)
		{
			// Booleans go as lowercase literals, for example setImageSize(img, 640, 480, true,
			// false).
			string js = string.Format("var img = typeof(getImage) != 'undefined' ? getImage() : null; if (img) setImageSize(img, {0}, {1}, {2}, {3});", size.Width, size.Height, keepProportions.ToString().ToLower(), enlargeSmall.ToString().ToLower());

			ExecuteJavaScript(js);
			RaiseModified();
		}

		public void FormatBold()
		{
			// Each style toggle runs through the page's execCommandText and then raises
			// TextFormatChanged, which the direction methods below also raise.
			execCommandText("bold");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatItalic()
		{
			execCommandText("italic");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatUnderline()
		{
			execCommandText("underline");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatStrikeout()
		{
			execCommandText("strikethrough");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatSubscript()
		{
			execCommandText("subscript");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatSuperscript()
		{
			execCommandText("superscript");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatRemove()
		{
			ExecuteJavaScriptWithTest(@"removeFormatting();");
		}

		public void JustifyLeft()
		{
			// Alignment uses the page's table-aware command when it exists, else the native
			// command, then refreshes the selection around a selected element.
			const string command = "justifyLeft";
			execCommandWithTableTest(command);
			ExecuteJavaScript("updateSelectionForSelectedElement()");
		}

		public void JustifyRight()
		{
			const string command = "justifyRight";
			execCommandWithTableTest(command);
			ExecuteJavaScript("updateSelectionForSelectedElement()");
		}

		public void JustifyCenter()
		{
			const string command = "justifyCenter";
			execCommandWithTableTest(command);
			ExecuteJavaScript("updateSelectionForSelectedElement()");
		}

		public void JustifyBoth()
		{
			const string command = "justifyFull";
			execCommandWithTableTest(command);
			ExecuteJavaScript("updateSelectionForSelectedElement()");
		}

		public void InsertOrderedList(string type)
		{
			// type is placed unescaped in a quoted literal and must be a plain list style keyword
			// such as disc.
			ExecuteJavaScriptWithTest("insertOrderedList('" + type + "')");
		}

		public void InsertUnorderedList(string type)
		{
			ExecuteJavaScriptWithTest("insertUnorderedList('" + type + "')");
		}

		public void Outdent()
		{
			ExecuteJavaScript("execCommandWithSelectionUpdate(\"outdent\")");
		}

		public void Indent()
		{
			ExecuteJavaScript("execCommandWithSelectionUpdate(\"indent\")");
		}

		public void FormatLtR()
		{
			ExecuteJavaScriptWithTest("formatLtr();");
			OnTextFormatChanged(EventArgs.Empty);
		}

		public void FormatRtL()
		{
			ExecuteJavaScriptWithTest("formatRtl();");
			OnTextFormatChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Captures font and colors of the selection, then arms format painting for the mouse up
		/// handler; the state is set only after both nested queries have returned.
		/// </summary>
		public void PaintFormat()
		{
			GetFontAttributes(prop =>
			{
				GetFontColor((textClr, backClr) =>
				{
					paintFormatInfo = new TextFormatInfo(prop, textClr, backClr);
					formatPainting = true;
				});
			});
		}

		public void SetFont(string fontName)
		{
			// The name is encoded here and then quoted by execCommandText.
			execCommandText("FontName", JsUtils.JavaScriptStringEncodeNoXmlEmbed(fontName, false));
		}

		public void SetFontSize(HtmlFontSize size)
		{
			execCommandText("FontSize", (int)size);
		}

		/// <summary>
		/// Sends both an HTML size step and the exact size; without htmlfontSize the step is
		/// derived from emSize and unit. The invariant culture keeps the decimal point, so 10.5 is
		/// written as 10.5.
		/// </summary>
		public void SetFontSize(float emSize, GraphicsUnit unit, HtmlFontSize? htmlfontSize = null)
		{
			HtmlFontSize fontSize = htmlfontSize ?? emSize.FontSizeToHtml(unit);
			ExecuteJavaScriptWithTest(string.Format(CultureInfo.InvariantCulture, "setFontSize({0}, {1}, '{2}'); ", (int)fontSize, emSize, unit == GraphicsUnit.Pixel ? "px" : "pt"));
		}

		/// <summary>
		/// An empty color sends an empty string; the color is returned unchanged.
		/// </summary>
		public Color SetFontColor(Color color)
		{
			string hex = string.Empty;
			if (color != Color.Empty)
				hex = color.ToHtml();

			execCommandText("ForeColor", hex);

			return color;
		}

		/// <summary>
		/// Empty becomes 'transparent'. After applying, if the selection's parent is not body and
		/// its computed background equals the target color, the highlight is set to transparent, so
		/// no highlight is layered over the same color.
		/// </summary>
		public Color SetHighlightColor(Color color)
		{
			string hex = string.Empty;
			if (color != Color.Empty)
				hex = color.ToHtml();
			else
				hex = "transparent";

			ExecuteJavaScriptWithTest(
					"\r\n" +
					"				var targetClr =  '" + hex + "';\r\n" +
					"				var selectionParent = getSelectionParentElement();\r\n" +
					"				var parentBack = getComputedStyle(selectionParent).getPropertyValue('background-color');\r\n" +
					"\r\n" +
					"				execCommandText('HiliteColor', targetClr);\r\n" +
					"\r\n" +
					"				if (selectionParent != document.body && ColorArraysEqual(ColorToColorArray(targetClr), ColorToColorArray(parentBack)))\r\n" +
					"					execCommandText('HiliteColor', 'transparent');");
			return color;
		}

		/// <summary>
		/// Moves the HTML step by increment within 1 to 7, so step 7 plus 1 stays 7. A collapsed
		/// caret first selects the surrounding word. The exact size moves by increment in the UI
		/// unit: unchanged when units match, from the point size for Point, or converted at 96/72,
		/// so 12pt gives 16px then 17px for +1.
		/// </summary>
		public void ChangeFontSize(int increment)
		{
			GetFontAttributes((prop) =>
			{
				HtmlFontSize newSize = (HtmlFontSize)Math.Min(Math.Max((int)(prop.Size) + increment, 1), 7);

				ExecuteJavaScriptWithTest("var selection = document.getSelection(); if (selection != null && selection.isCollapsed) {moveToPreviousWord(false); moveToNextWord(true)}");
				if (CommonUIUtils.UIFontUnit == prop.RealSizeUnit)
				{
					SetFontSize(prop.RealSize + increment, prop.RealSizeUnit, newSize);
				}
				else if (CommonUIUtils.UIFontUnit == GraphicsUnit.Point)
				{
					SetFontSize(prop.RealSizePoint + increment, CommonUIUtils.UIFontUnit, newSize);
				}
				else
				{
					SetFontSize(prop.RealSizePoint * 96 / 72 + increment, CommonUIUtils.UIFontUnit, newSize);
				}
			});
		}

		/// <summary>
		/// Only the changed styles are toggled, since each Format call flips the state; the name is
		/// set only when it changed, while the size is always reapplied.
		/// </summary>
		public void ShowFontDialog()
		{
			GetFontAttributes(font =>
			{
				this.BeginInvoke((MethodInvoker)(() =>
				{
					using (FormFontAttribute formFontAttribute = new FormFontAttribute())
					{
						formFontAttribute.HtmlFont = font;
						if (formFontAttribute.ShowDialog(this) == DialogResult.OK)
						{
							HtmlFontProperty fontAttributes = formFontAttribute.HtmlFont;
							if (font.Bold != fontAttributes.Bold)
							{
								FormatBold();
							}
							if (font.Italic != fontAttributes.Italic)
							{
								FormatItalic();
							}
							if (font.Underline != fontAttributes.Underline)
							{
								FormatUnderline();
							}
							if (font.Strikeout != fontAttributes.Strikeout)
							{
								FormatStrikeout();
							}
							if (font.Subscript != fontAttributes.Subscript)
							{
								FormatSubscript();
							}
							if (font.Superscript != fontAttributes.Superscript)
							{
								FormatSuperscript();
							}

							if (font.Name != fontAttributes.Name)
							{
								SetFont(fontAttributes.Name);
							}
							SetFontSize(fontAttributes.Size);
						}
					}
				}));
			});
		}

		/// <summary>
		/// Clears the captured format and raises PaintFormatCancelled only when painting was armed.
		/// </summary>
		private void cancelPaintFormat()
		{
			if (formatPainting)
			{
				paintFormatInfo = null;
				formatPainting = false;
				if (PaintFormatCancelled != null)
				{
					PaintFormatCancelled(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Runs a native command without the isLoaded guard.
		/// </summary>
		private void execCommand(string command)
		{
			string js = "document.execCommand(\"" + command + "\", false, null)";
			ExecuteJavaScript(js);
		}

		private void execCommandWithTableTest(string command)
		{
			string js = @"
				var command = '" + command + @"';

				if (typeof (execCommandWithTableTest) !== 'undefined')
				{
					execCommandWithTableTest(command, null, true);
				}
				else
				{
					document.execCommand(command, false, null);
				}";
			ExecuteJavaScript(js);
		}

		private void execCommandText(string command)
		{
			execCommandText(command, null);
		}

		/// <summary>
		/// Non-null data is wrapped in single quotes without further encoding, so ('FontSize', 3)
		/// produces execCommandText('FontSize', '3').
		/// </summary>
		private void execCommandText(string command, object data)
		{
			ExecuteJavaScriptWithTest(string.Format("execCommandText('{0}', {1})", command, data == null ? "null" : "'" + data + "'"));
		}

		/// <summary>
		/// EscapeUriString leaves '#', which would start a fragment, so it is escaped by hand;
		/// 'C:/a #1.png' becomes 'C:/a%20%231.png'.
		/// </summary>
		private string encodePath(string path)
		{
			return Uri.EscapeUriString(path).Replace("#", "%23");
		}

		private void CreateInsertImageHtml(StringBuilder sb, string location)
		{
			Image? image = null;
			Size insertSize = Size.Empty;
			if (InsertImagesAsBase64Encoded)
			{
				if (!File.Exists(location))
				{
					return;
				}

				if (!IsSvgImage(location) && !IsWebpImage(location))
				{
					long length = 0;
					try
					{
						length = new FileInfo(location).Length;
						image = Image.FromFile(location);
					}
					catch (Exception ex)
					{
						// Image.FromFile reports unreadable formats as OutOfMemoryException, so
						// the large object heap is compacted and the message replaced with one
						// naming the file.
						if (ex is System.OutOfMemoryException)
						{
							GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
							GC.Collect();
							ex = new Exception(string.Format(htmleditorcontrol_base.UnknownImage, location));
						}

						MessageBox.Show(this, ex.Message, htmleditorcontrol_base.ImageError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					sb.Append("<img src=\"");
					sb.GetBase64EncodedImageSource(image, length);
				}
				else
				{
					try
					{
						using (var stream = File.OpenRead(location))
						{
							sb.Append("<img src=\"");
							if (IsSvgImage(location))
							{
								sb.GetBase64EncodedSvgSource(stream);
							}
							else
							{
								sb.GetBase64EncodedWebpSource(stream);
							}
						}
						
					}
					catch (Exception ex)
					{
						MessageBox.Show(this, ex.Message, htmleditorcontrol_base.ImageError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			else
			{
				sb.Append("<img src=\"file://");
				sb.Append(encodePath(location.Replace("\\", "/")));
				// The tick query changes whenever the file is rewritten, so an edited file gets a
				// new URL.
				sb.Append($"?t={File.GetLastWriteTimeUtc(location).Ticks}");
			}

			if (defaultImageInsertSize != ImageSize.Custom && defaultImageInsertSize != ImageSize.Default)
			{
				if (IsSvgImage(location))
				{
					insertSize = imageSizes[defaultImageInsertSize];
				}
				else
				{
					try
					{
						// In file mode the image is loaded only here, for measuring; any failure
						// leaves the tag without size attributes, and the image is disposed below
						// either way.
						image ??= Image.FromFile(location);
						var scaledImageSize = image.GetImageSizeWithExifRotation().GetScaledImageSize(imageSizes[defaultImageInsertSize]);
						if (scaledImageSize != image.Size)
						{
							insertSize = scaledImageSize;
						}
					}
					catch
					{
					}
				}
			}

			image?.Dispose();

			if (!insertSize.IsEmpty)
			{
				sb.Append("\" border=\"0\" width=\"");
				sb.Append(insertSize.Width);
				sb.Append("\" height=\"");
				sb.Append(insertSize.Height);
				sb.Append("\"/>");
			}
			else
			{
				sb.Append("\" border=\"0\" />");
			}
		}

		/// <summary>
		/// Counts keys whose state byte has the 0x80 bit set after zeroing every Shift and Ctrl
		/// entry, so 0 means only Ctrl and Shift are down.
		/// </summary>
		private int countPressedKeysWithoutCtrlShift()
		{
			byte[] keyboardStates = new byte[256];

			Win32.GetKeyboardState(keyboardStates);
			keyboardStates[(int)Keys.ShiftKey] = 0;
			keyboardStates[(int)Keys.ControlKey] = 0;
			keyboardStates[(int)Keys.LShiftKey] = 0;
			keyboardStates[(int)Keys.RShiftKey] = 0;
			keyboardStates[(int)Keys.LControlKey] = 0;
			keyboardStates[(int)Keys.RControlKey] = 0;
			int result = keyboardStates.Count(kk => (kk & 0x80) == 0x80);


			return result;
		}

		/// <summary>
		/// Clears the selection, then inserts a no-break space plus word joiner for the space
		/// symbol, or switches to the picker's font when it differs from the current one and
		/// inserts the symbol as text.
		/// </summary>
		private void FormInsertSymbol_SymbolSelected(object? sender, FormInsertSymbol.SymbolSelectedEventArgs e)
		{
			if (sender is FormInsertSymbol formInsert && formInsert.FontFamily is { } formFamily)
			{
				GetFontAttributes((font) =>
				{
					SetSelectedText("");
					if (e.SelectedSymbol == "\u00A0")
					{
						ExecuteJavaScript("document.execCommand('insertHTML', false, '\u00A0\u2060');");
					}
					else
					{
						var fontName = formFamily.Name;

						if (!font.Name.Equals(fontName, StringComparison.CurrentCultureIgnoreCase))
						{
							ExecuteJavaScript("document.execCommand('FontName', false, '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(fontName, false) + "');");
						}
						ExecuteJavaScript("document.execCommand('InsertText', false, '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.SelectedSymbol, false) + "');");
					}
				});
			}
		}

		/// <summary>
		/// Drops the form so the next InsertSymbol creates a new one.
		/// </summary>
		private void InsertSymbolForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			insertSymbolForm?.Dispose();
			insertSymbolForm = null;
		}

		/// <summary>
		/// Scales each edge before building the rectangle, so left 10 and right 60 at factor 1.5
		/// give X 15 and width 75.
		/// </summary>
		private Rectangle getRectFromJSRect(CefDictionaryValue rectDictionary, double sf)
		{
			int left = (int)(rectDictionary.GetNumber("left") * sf);
			int top = (int)(rectDictionary.GetNumber("top") * sf);
			int right = (int)(rectDictionary.GetNumber("right") * sf);
			int bottom = (int)(rectDictionary.GetNumber("bottom") * sf);

			return new Rectangle(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Removes the drag selection marker span if the page still has one.
		/// </summary>
		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);

			string js = $"id = '{dragDropSelectionId}'; " +
				@"
					var span = document.getElementById(id);

					if (span) 
						span.outerHTML = '';
					";

			ExecuteJavaScript(js);
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// After the base drop, builds a script carrying image HTML, dropped HTML or plain text
			// plus the drop point. The script removes the marker, deletes the dragged selection
			// for an internal move, places the selection at the point and inserts; the effect is
			// then set to None. Unsupported data sends no script.
			base.OnDragDrop(drgevent);

			// do what the default browser control does, but add a selection manually
			if ((drgevent.Effect == DragDropEffects.Copy || drgevent.Effect == DragDropEffects.Move) && drgevent.Data != null)
			{
				var sb = StringBuilderCache.Acquire(16);
				bool dndSetDataFailed = false;
				sb.Append("var html = null, text = null, deleteSelected, x, y; ");
				// On macOS a dropped bitmap is saved to a temporary file and inserted like a
				// picked image.
				if (drgevent.Data.GetDataPresent(DataFormats.Bitmap) && OperatingSystem.IsMacOS())
				{
					var image = drgevent.Data.GetData(DataFormats.Bitmap) as Image;
					string? fileName = image?.SaveToTemporaryFile();
					if (!string.IsNullOrEmpty(fileName))
					{
						var sb2 = new StringBuilder();
						CreateInsertImageHtml(sb2, fileName);
						sb.Append("html = '", JsUtils.JavaScriptStringEncodeNoXmlEmbed(sb2.ToString(), false), "'; ");
					}
				}
				else if (drgevent.Data.GetDataPresent(DataFormats.Html))
				{
					string? html = ClipboardHelper.GetHtmlFromDataObject(drgevent.Data);
					sb.Append("html = '", JsUtils.JavaScriptStringEncodeNoXmlEmbed(html, false), "'; ");
				}
				else if (drgevent.Data.GetDataPresent(DataFormats.Text))
				{
					string? text = drgevent.Data.GetData(DataFormats.Text) as string ?? string.Empty;
					sb.Append("text = '", JsUtils.JavaScriptStringEncodeNoXmlEmbed(text, false), "'; ");
				}
				else
				{
					dndSetDataFailed = true;
				}

				if (!dndSetDataFailed)
				{
					// The screen point is made client-relative, then divided by the display scale
					// and, on Windows, by the zoom: client 300 at scale 1.5 and zoom 200 gives 300
					// / 3 = 100.
					var clientPoint = PointToClient(new Point(drgevent.X, drgevent.Y));
					float scaleFactor = this.GetScaleFactor().Width;
					if (OperatingSystem.IsWindows())
					{
						scaleFactor *= Zoom / 100.0f;
					}
					clientPoint = new Point((int)(clientPoint.X / scaleFactor),
						(int)(clientPoint.Y / scaleFactor));

					// Only a move started by this control deletes the original selection.
					sb.Append("deleteSelected = ", (IsDragging && drgevent.Effect == DragDropEffects.Move) ? "true" : "false", "; ");
					sb.Append("x = ", clientPoint.X.ToString(), "; ");
					sb.Append("y = ", clientPoint.Y.ToString(), "; ");
					sb.Append("id = '", dragDropSelectionId, "'; ");

					sb.Append(@"

					var span = document.getElementById(id);

					if (span) 
						span.outerHTML = '';

					var rng = document.caretRangeFromPoint(x, y);

					if (rng) {

						if (deleteSelected)
							document.execCommand('InsertText', false, '');

						var selection = document.getSelection();
						selection.removeAllRanges();
						selection.addRange(rng);
}
						if (html)
							document.execCommand('InsertHTML', false, html);
						else
							document.execCommand('InsertText', false, text);
					");
					ExecuteJavaScript(sb.ToString());
				}

				StringBuilderCache.Release(sb);

				drgevent.Effect = DragDropEffects.None;
			}

			ExecuteJavaScriptWithTest("hideDragCaret();");
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if (drgevent.Data != null)
			{
				UpdateDragDropEffect(drgevent);
			}
			base.OnDragEnter(drgevent);
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			// Shows the drop caret at the converted point only for HTML, text or bitmap data,
			// using the same conversion as the drop.
			if (drgevent.Data != null && (drgevent.Data.GetDataPresent(DataFormats.Html) ||
				drgevent.Data.GetDataPresent(DataFormats.Text) ||
				drgevent.Data.GetDataPresent(DataFormats.Bitmap)))
			{
				UpdateDragDropEffect(drgevent);

				var clientPoint = PointToClient(new Point(drgevent.X, drgevent.Y));
				float scaleFactor = this.GetScaleFactor().Width;
				if (OperatingSystem.IsWindows())
				{
					scaleFactor *= Zoom / 100.0f;
				}
				clientPoint = new Point((int)(clientPoint.X / scaleFactor),
					(int)(clientPoint.Y / scaleFactor));
				ExecuteJavaScriptWithTest(string.Format("showDragCaretOnPosition({0}, {1})", clientPoint.X.ToString(), clientPoint.Y.ToString()));
			}
			base.OnDragOver(drgevent);
		}

		protected virtual void UpdateDragDropEffect(DragEventArgs e)
		{
			// Bit 8 of KeyState is the Ctrl key. Off macOS, a Ctrl drag from this control copies
			// and everything else moves; on macOS an internal drag moves unless Ctrl is held, and
			// an external drag copies unless Ctrl is held.
			bool isCopy = ((e.KeyState & 8) != 0);

			if (OperatingSystem.IsMacOS())
			{
				isCopy = IsDragging ? !isCopy : isCopy;
				e.Effect = isCopy ? DragDropEffects.Move : DragDropEffects.Copy;
			}
			else
			{
				e.Effect = (isCopy && IsDragging) ? DragDropEffects.Copy : DragDropEffects.Move;
			}
		}

		private void ExecuteJavaScriptWithTest(string javaScript)
		{
			// Runs the script only once the page defines isLoaded, so calls made before the editor
			// scripts are injected do nothing.
			ExecuteJavaScript(string.Format("if (typeof(isLoaded) !== 'undefined') {{ {0} }}",javaScript));
		}

		protected override string? SanitizeProducedHtml(string html)
		{
			// Removes each word joiner that directly follows a no-break space, in any literal or
			// entity spelling, and keeps the space, so 'a&nbsp;&#x2060;b' becomes 'a&nbsp;b'. A
			// builder is made only at the first match, so HTML without a match comes back as the
			// same string.
			if (string.IsNullOrEmpty(html))
			{
				return html;
			}

			StringBuilder? sb = null;
			int currentIndex = 0;
			int copiedIndex = 0;
			while (currentIndex < html.Length)
			{
				if (TryMatchNoBreakSpace(html, currentIndex, out var nbspLength) &&
					TryMatchWordJoinerMarker(html, currentIndex + nbspLength, out var markerLength))
				{
					sb ??= new StringBuilder(html.Length);
					// Copies everything up to and including the space, then skips the marker.
					sb.Append(html, copiedIndex, currentIndex + nbspLength - copiedIndex);
					currentIndex += nbspLength + markerLength;
					copiedIndex = currentIndex;
					continue;
				}
				
				currentIndex++;
			}

			if (sb is null)
			{
				return html;
			}

			sb.Append(html, copiedIndex, html.Length - copiedIndex);
			return sb.ToString();
		}

		private static bool TryMatchNoBreakSpace(string html, int index, out int length)
		{
			// Accepts U+00A0, &nbsp; in any letter case, or a decimal or hex entity for 160.
			if (index < html.Length && html[index] == '\u00A0')
			{
				length = 1;
				return true;
			}

			if (StartsWithOrdinalIgnoreCase(html, index, "&nbsp;"))
			{
				length = 6;
				return true;
			}

			return TryMatchDecimalEntity(html, index, 160, out length) ||
				TryMatchHexEntity(html, index, 160, out length);
		}

		private static bool TryMatchWordJoinerMarker(string html, int index, out int length)
		{
			// Accepts U+2060, &NoBreak; in any letter case, or a decimal or hex entity for 8288.
			if (index < html.Length && html[index] == '\u2060')
			{
				length = 1;
				return true;
			}

			if (StartsWithOrdinalIgnoreCase(html, index, "&NoBreak;"))
			{
				length = 9;
				return true;
			}

			return TryMatchDecimalEntity(html, index, 8288, out length) ||
				TryMatchHexEntity(html, index, 8288, out length);
		}

		private static bool TryMatchDecimalEntity(string html, int index, int value, out int length)
		{
			length = 0;
			// index + 3 must be inside the string because '&#', one digit and ';' take four
			// characters.
			if (index + 3 >= html.Length || html[index] != '&' || html[index + 1] != '#')
			{
				return false;
			}

			int current = index + 2;
			int number = 0;
			bool hasDigit = false;
			while (current < html.Length && char.IsAsciiDigit(html[current]))
			{
				hasDigit = true;
				// Accumulation stops once number exceeds value, so a long digit run cannot
				// overflow and still fails the equality test; '&#0160;' matches 160.
				if (number <= value)
				{
					number = (number * 10) + (html[current] - '0');
				}

				current++;
			}

			if (!hasDigit || current >= html.Length || html[current] != ';' || number != value)
			{
				return false;
			}

			// Length covers the terminating semicolon, e.g. "&#160;" at index 0 gives 6 and
			// "&#x2060;" gives 8.
			length = current - index + 1;
			return true;
		}

		private static bool TryMatchHexEntity(string html, int index, int value, out int length)
		{
			length = 0;
			// '&#x', one hex digit and ';' take five characters, hence index + 4.
			if (index + 4 >= html.Length || html[index] != '&' || html[index + 1] != '#' ||
				(html[index + 2] != 'x' && html[index + 2] != 'X'))
			{
				return false;
			}

			int current = index + 3;
			int number = 0;
			bool hasDigit = false;
			while (current < html.Length && TryGetHexDigitValue(html[current], out int digit))
			{
				hasDigit = true;
				if (number <= value)
				{
					number = (number * 16) + digit;
				}

				current++;
			}

			if (!hasDigit || current >= html.Length || html[current] != ';' || number != value)
			{
				return false;
			}

			length = current - index + 1;
			return true;
		}

		/// <summary>
		/// Maps a hex digit in either case to its value, so 'B' gives 11.
		/// </summary>
		private static bool TryGetHexDigitValue(char c, out int value)
		{
			if (c >= '0' && c <= '9')
			{
				value = c - '0';
				return true;
			}

			if (c >= 'a' && c <= 'f')
			{
				value = c - 'a' + 10;
				return true;
			}

			if (c >= 'A' && c <= 'F')
			{
				value = c - 'A' + 10;
				return true;
			}

			value = 0;
			return false;
		}

		private static bool StartsWithOrdinalIgnoreCase(string value, int index, string prefix)
		{
			// The index check comes first so Compare never reads past the end; '&NBSP;' at the
			// start of '&NBSP;x' matches '&nbsp;'.
			return index <= value.Length - prefix.Length &&
				string.Compare(value, index, prefix, 0, prefix.Length, StringComparison.OrdinalIgnoreCase) == 0;
		}
	}

}
