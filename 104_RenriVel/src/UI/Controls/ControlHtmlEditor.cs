/*
 * Wraps an HTML editing browser in a user control that carries two toolbars, a context menu and a
 * document spell checker. Most of its public properties hold no state of their own but write
 * straight through to the browser, the spell checker or a toolbar or menu item. The layout
 * properties store their value and then call setPadding, so every assignment re-runs it. Swapping
 * the spell checker handler unhooks the old handler's events before hooking the new one. Key
 * presses pass through ProcessCmdKey, which can take two configurable shortcuts for the spell
 * checker before the base control sees them.
 */
using HtmlEditorControl;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ToolStripButtons;
using RenriVel.Dictionaries;
using static RenriVel.Extensions;
using RenriVel.Mail;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.UI.Forms;
using RenriVel.UI.SpellChecker;
using RenriVel.Utils;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls
{
	public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
	{
		private System.Windows.Forms.ToolStripItem[] tableAlignItems;
		private System.Windows.Forms.ToolStripItem[] tableBorderItems;
		private System.Windows.Forms.ToolStripItem[] tableInsertItems;
		private System.Windows.Forms.ToolStripItem[] tableDeleteItems;
		/// <summary>
		/// Backing value for RoundedCornerRadius; the setter keeps whatever number it is given,
		/// with no range check, so zero and negative radii are stored unchanged.
		/// </summary>
		private int roundedCornerRadius;
		/// <summary>
		/// Backing field for SpellCheckerHandler; its setter keeps this field and the subscriptions
		/// to the handler's two events in step, so no more than one handler is ever subscribed.
		/// </summary>
		private SpellCheckerHandler spellCheckerHandler;
		private FormSpellCheck spellCheckForm;
		private bool spellCheckFormClosing;
		private bool updating;
		private bool showInsertPlaceholder;
		private bool onlyCtrlPressed;
		private bool logEnabled;
		private bool nativePaste;

		private IContainer components;
		/// <summary>
		/// The main editing toolbar, returned by Toolbar; ToolbarVisible reads its visibility alone
		/// when reporting whether the toolbars are shown.
		/// </summary>
		private ControlToolStrip toolStrip_Edit;
		private ControlToolStripButton stripButton_Cut;
		private ControlToolStripButton stripButton_Copy;
		private ControlToolStripButton stripButton_Paste;
		private ControlToolStripButton stripButton_Bold;
		private ControlToolStripButton stripButton_Italic;
		private ControlToolStripButton stripButton_Underline;
		private ControlToolStripButton stripButton_Strikeout;
		private ControlToolStripButton stripButton_Undo;
		private ControlToolStripButton stripButton_Redo;
		private ControlToolStripButton stripButton_FontIncrease;
		private ControlToolStripButton stripButton_FontDecrease;
		private ControlToolStripButton stripButton_Outdent;
		private ControlToolStripButton stripButton_Indent;
		private ControlToolStripButton stripButton_TextAlign;
		private ControlToolStripButton stripButton_InsertLink;
		private ControlToolStripButton stripButton_InsertImage;
		/// <summary>
		/// The browser that does the editing; WebBrowser returns it, and Zoom, AtMentionsEnabled
		/// and ColonEmojisEnabled read and write through it.
		/// </summary>
		private HtmlEditorBrowser htmlEditorBrowser;
		/// <summary>
		/// Exposed through the ContextMenu property, which is typed as ContextMenuStrip.
		/// </summary>
		private ContextMenuStripEx contextMenuStrip;
		private ToolStripMenuItemEx menuItem_Context_NoSuggestions;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
		private ToolStripMenuItemEx menuItem_Context_AddToDictionary;
		private ToolStripMenuItemEx menuItem_Context_RemoveFromDictionary;
		private System.Windows.Forms.ToolStripSeparator menuMainSep4;
		private ToolStripMenuItemEx menuItem_Context_Table;
		private ToolStripMenuItemEx menuItem_Context_Table_Properties;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
		protected ToolStripMenuItemEx menuItem_Context_Cut;
		protected ToolStripMenuItemEx menuItem_Context_Copy;
		protected ToolStripMenuItemEx menuItem_Context_Paste;
		private ToolStripMenuItemEx menuItem_Context_PasteAsText;
		/// <summary>
		/// Its Visible flag is driven by ShowPasteAsQuote.
		/// </summary>
		private ToolStripMenuItemEx menuItem_Context_PasteAsQuote;
		private ToolStripMenuItemEx menuItem_Context_PasteAsImage;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private ToolStripMenuItemEx menuItem_Context_UndoTyping;
		private ToolStripMenuItemEx menuItem_Context_RedoTyping;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
		protected ToolStripMenuItemEx menuItem_Context_SelectAll;
		private System.Windows.Forms.ToolStripSeparator menuMainSep1;
		private ToolStripMenuItemEx menuItem_Context_Format;
		private ToolStripMenuItemEx menuItem_Context_Format_FontDialog;
		private ToolStripMenuItemEx menuItem_Context_Format_FontColor;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Format_Separator1;
		private ToolStripMenuItemEx menuItem_Context_Format_Normal;
		private ToolStripMenuItemEx menuItem_Context_Format_Bold;
		private ToolStripMenuItemEx menuItem_Context_Format_Italic;
		private ToolStripMenuItemEx menuItem_Context_Format_Underline;
		private ToolStripMenuItemEx menuItem_Context_Format_Superscript;
		private ToolStripMenuItemEx menuItem_Context_Format_Subscript;
		private ToolStripMenuItemEx menuItem_Context_Format_Strikeout;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Format_Separator2;
		private ToolStripMenuItemEx menuItem_Context_Format_FontIncrease;
		private ToolStripMenuItemEx menuItem_Context_Format_FontDecrease;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Format_SeparatorFontIndent;
		private ToolStripMenuItemEx menuItem_Context_Format_InsertIndent;
		private ToolStripMenuItemEx menuItem_Context_Format_RemoveIndent;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Format_Separator3;
		private ToolStripMenuItemEx menuItem_Context_Format_OrderedList;
		private ToolStripMenuItemEx menuItem_Context_Format_UnorderedList;
		private ToolStripMenuItemEx menuItem_Context_Justify;
		private ToolStripMenuItemEx menuItem_Context_Justify_Left;
		private ToolStripMenuItemEx menuItem_Context_Justify_Center;
		private ToolStripMenuItemEx menuItem_Context_Justify_Right;
		private ToolStripMenuItemEx menuItem_Context_Justify_BothSides;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
		/// <summary>
		/// Exposed through InsertMenu under its base type ToolStripMenuItem.
		/// </summary>
		private ToolStripMenuItemEx menuItem_Context_Insert;
		private ToolStripMenuItemEx menuItem_Context_Insert_DateAndTime;
		private ToolStripMenuItemEx menuItem_Context_Insert_File;
		/// <summary>
		/// Kept in step with the toolbar image button by AllowImageInsertion.
		/// </summary>
		private ToolStripMenuItemEx menuItem_Context_Insert_Image;
		private ToolStripMenuItemEx menuItem_Context_Insert_ImageAsLink;
		private ToolStripMenuItemEx menuItem_Context_Insert_Link;
		private ToolStripMenuItemEx menuItem_Context_Insert_Text;
		private ToolStripMenuItemEx menuItem_Context_Insert_Html;
		private ToolStripMenuItemEx menuItem_Context_Insert_Table;
		private ToolStripMenuItemEx menuItem_Context_Insert_Symbol;
		private ToolStripMenuItemEx menuItem_Context_Insert_Line;
		private ToolStripMenuItemEx menuItem_Context_Insert_Variable;
		private ToolStripMenuItemEx menuItem_Context_Insert_Placeholder;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
		private ToolStripMenuItemEx menuItem_Context_Zoom;
		private ToolStripMenuItemEx menuItem_Context_ZoomIncrease;
		private ToolStripMenuItemEx menuItem_Context_ZoomDecrease;
		private ToolStripMenuItemEx menuItem_Context_ZoomOriginal;
		private ToolStripMenuItemEx menuItem_Context_EditSource;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
		private ToolStripMenuItemEx menuItem_Context_SpellCheckLanguage;
		private ToolStripMenuItemEx menuItem_Context_UseAutomaticSpellCheck;
		private ToolStripMenuItemEx menuItem_Context_CheckSpelling;
		private ToolStripMenuItemEx menuItem_Context_NextMisspelled;
		private ToolStripMenuItemEx menuItem_Context_MarkAllMisspelled;
		private ToolStripMenuItemEx menuItem_TextAlign_Left;
		private ToolStripMenuItemEx menuItem_TextAlign_Center;
		private ToolStripMenuItemEx menuItem_TextAlign_Right;
		private ToolStripMenuItemEx menuItem_TextAlign_Justify;
		private ControlToolStripButton stripButton_UnorderedList;
		private ControlToolStripButton stripButton_RemoveFormat;
		public ControlToolStripButtonEmoticons stripButton_Emoticons;
		private ControlToolStripButtonTableDesigner stripButton_InsertTable;
		private ControlToolStripButton stripButton_InsertSymbol;
		private ControlToolStripButton stripButton_Spellcheck;
		private ControlToolStripButtonFontSelector stripButton_Font;
		private ControlToolStripButton stripButton_OrderedList;
		private ControlToolStripButton stripButton_PaintFormat;
		private ContextMenuStripEx contextMenu_ToolStripCustomize;
		private ToolStripMenuItemEx menuItem_RemoveButton;
		private ToolStripMenuItemEx menuItem_AddButton;
		private System.Windows.Forms.ToolStripSeparator menuItem_Separator;
		private ToolStripMenuItemEx menuItem_Customize;
		private ControlToolStripButtonPasteOptions buttonPaste;
		private ControlToolStripButton buttonImageOptions;
		private ToolStripMenuItemEx menuItem_ImageOptions_Small;
		private ToolStripMenuItemEx menuItem_ImageOptions_Medium;
		private ToolStripMenuItemEx menuItem_ImageOptions_Large;
		private ToolStripMenuItemEx menuItem_ImageOptions_Original;
		private ToolStripMenuItemEx menuItem_ImageOptions_Custom;
		private System.Windows.Forms.ToolStripSeparator menuItem_ImageOptions_Separator1;
		private ToolStripMenuItemEx menuItem_ImageOptions_Rotate;
		private ToolStripMenuItemEx menuItem_ImageOptions_Rotate_Left;
		private ToolStripMenuItemEx menuItem_ImageOptions_Rotate_Right;
		private ToolStripMenuItemEx menuItem_ImageOptions_Flip;
		private ToolStripMenuItemEx menuItem_ImageOptions_Flip_Vertical;
		private ToolStripMenuItemEx menuItem_ImageOptions_Flip_Horizontal;
		private System.Windows.Forms.ToolStripSeparator menuItem_ImageOptions_Separator2;
		private ToolStripMenuItemEx menuItem_ImageOptions_SetDefault;
		private ToolStripMenuItemEx menuItem_Context_Image;
		private ToolStripMenuItemEx toolStripMenuItem_Numbering_Decimal;
		private ToolStripMenuItemEx toolStripMenuItem_Numbering_LowLatin;
		private ToolStripMenuItemEx toolStripMenuItem_Numbering_UpperLatin;
		private ToolStripMenuItemEx toolStripMenuItem_Numbering_LowRoman;
		private ToolStripMenuItemEx toolStripMenuItem_Numbering_UpperRoman;
		private ToolStripMenuItemEx toolStripMenuItem_Bullets_Disc;
		private ToolStripMenuItemEx toolStripMenuItem_Bullets_Circle;
		private ToolStripMenuItemEx toolStripMenuItem_Bullets_Square;
		private ToolStripMenuItemEx discToolStripMenuItem;
		private ToolStripMenuItemEx circleToolStripMenuItem;
		private ToolStripMenuItemEx squareToolStripMenuItem;
		private ToolStripMenuItemEx decimalToolStripMenuItem;
		private ToolStripMenuItemEx lowerLatinToolStripMenuItem;
		private ToolStripMenuItemEx upperLatinToolStripMenuItem;
		private ToolStripMenuItemEx lowerGreekToolStripMenuItem;
		private ToolStripMenuItemEx upperGreekToolStripMenuItem;
		private ControlToolStripButton stripButton_LeftToRight;
		private ControlToolStripButton stripButton_RightToLeft;
		private ToolStripMenuItemEx menuItem_ImageOptions_EditAltText;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		/// <summary>
		/// Shared by SpellCheckerActive and SpellChecker and by the shortcut handling in
		/// ProcessCmdKey, which all reach the same instance.
		/// </summary>
		private DocumentSpellChecker documentSpellChecker;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_SeparatorLinks;
		private ToolStripMenuItemEx menuItem_Context_EditLink;
		private ToolStripMenuItemEx menuItem_Context_OpenLink;
		private ToolStripMenuItemEx menuItem_Context_CopyLink;
		private ToolStripMenuItemEx menuItem_Context_RemoveLink;
		private ControlToolStripButton stripButton_Customize;
		private ControlToolStripSeparator stripSeparator_Customize;
		private ToolStripMenuItemEx menuItem_Context_Translate;
		private System.Windows.Forms.ToolStripSeparator translateSeparator;
		private TableLayoutPanelEx tableLayoutPanelEx1;
		/// <summary>
		/// Second toolbar, returned by ToolbarButtons; ToolbarVisible sets it together with
		/// toolStrip_Edit.
		/// </summary>
		private ControlToolStrip toolStrip_buttons;
		private ToolStripFontColor menuItem_Table_Shading;
		private ToolStripMenuItemEx menuItem_Table_Align;
		private ToolStripMenuItemEx menuItem_Table_Border;
		private ToolStripMenuItemEx menuItem_Table_Insert;
		private ToolStripMenuItemEx menuItem_Table_Insert_ColumnLeft;
		private ToolStripMenuItemEx menuItem_Table_Delete;
		private ToolStripMenuItemEx menuItem_Table_Delete_Rows;
		private ToolStripMenuItemEx menuItem_Table_Delete_Columns;
		private ToolStripMenuItemEx menuItem_Table_Delete_Table;
		private ToolStripMenuItemEx menuItem_Table_Insert_ColumnRight;
		private ToolStripMenuItemEx menuItem_Table_Insert_RowAbove;
		private ToolStripMenuItemEx menuItem_Table_Insert_RowBelow;
		private System.Windows.Forms.ToolStripSeparator separator_Table_1;
		private ToolStripMenuItemEx menuItem_Table_Split;
		private ToolStripMenuItemEx menuItem_Table_Split_Horizontally;
		private ToolStripMenuItemEx menuItem_Table_Split_Vertically;
		private ToolStripMenuItemEx menuItem_Table_Merge;
		private System.Windows.Forms.ToolStripSeparator separator_Table_2;
		private ToolStripMenuItemEx menuItem_Table_Align_TopLeft;
		private ToolStripMenuItemEx menuItem_Table_Align_TopCenter;
		private ToolStripMenuItemEx menuItem_Table_Align_TopRight;
		private ToolStripMenuItemEx menuItem_Table_Align_CenterLeft;
		private ToolStripMenuItemEx menuItem_Table_Align_Center;
		private ToolStripMenuItemEx menuItem_Table_Align_CenterRight;
		private ToolStripMenuItemEx menuItem_Table_Align_BottomLeft;
		private ToolStripMenuItemEx menuItem_Table_Align_BottomCenter;
		private ToolStripMenuItemEx menuItem_Table_Align_BottomRight;
		private ToolStripMenuItemEx menuItem_Table_Border_Bottom;
		private ToolStripMenuItemEx menuItem_Table_Border_Top;
		private ToolStripMenuItemEx menuItem_Table_Border_Left;
		private ToolStripMenuItemEx menuItem_Table_Border_Right;
		private System.Windows.Forms.ToolStripSeparator separator_Table_Border;
		private ToolStripMenuItemEx menuItem_Table_Border_NoBorders;
		private ToolStripMenuItemEx menuItem_Table_Border_All;
		private ToolStripMenuItemEx menuItem_Table_Border_Outside;
		private ToolStripMenuItemEx menuItem_Table_Border_Inside;
		/// <summary>
		/// Shown or hidden by AtMentionsEnabled, which sets its Visible, Visibility and Position
		/// together.
		/// </summary>
		private ControlToolStripButton stripButton_AddMention;
		private ControlToolStripButton stripButton_InsertPlaceholder;
		private ControlToolStripButton stripButton_InsertVariable;
		private ControlToolStrip toolStrip_TableEdit;
		private ControlToolStripButton stripButton_Table_Border;
		private ControlToolStripButtonFontColorSelector stripButton_Table_Shading;
		private ControlToolStripButton stripButton_Table_Align;
		private ControlToolStripSeparator separator_Table_Popup;
		private ControlToolStripButton stripButton_Table_Insert;
		private ControlToolStripButton stripButton_Table_Delete;
		private ControlToolStripButton stripButton_Table_SplitMerge;
		private ControlToolStripButton stripButton_Table_Properties;
		private ToolStripMenuItemEx menuItem_TablePopup_SplitMerge_Horizontally;
		private ToolStripMenuItemEx menuItem_TablePopup_SplitMerge_Vertically;
		private System.Windows.Forms.ToolStripSeparator separator_TablePopup_Merge;
		private System.Windows.Forms.ToolStripSeparator separator_TablePopup_Merge2;
		private ToolStripMenuItemEx menuItem_TablePopup_SplitMerge_Merge;
		private ToolStripMenuItemEx menuItem_TablePopup_SplitMerge_SplitTable;
		private ToolStripMenuItemEx menuItem_Table_SplitTable;

		/// <summary>
		/// Every assignment calls setPadding, even when the new radius equals the old one.
		/// </summary>
		[DefaultValue(0)]
		public int RoundedCornerRadius
		{
			get
			{
				return roundedCornerRadius;
			}
			set
			{
				roundedCornerRadius = value;
				// Runs after the field is stored, so setPadding sees the new radius.
				setPadding();
			}
		}

		/// <summary>
		/// Whether the editor's frame may have rounded corners (of <see cref="RoundedCornerRadius"/>).
		/// </summary>
		[DefaultValue(false)]
		public bool AllowRoundedCorners { get; set; }

		/// <summary>
		/// Frame colour while the editor has the focus.
		/// </summary>
		public Color FocusedBorderColor { get; set; }

		/// <summary>
		/// Frame colour while the editor does not have the focus.
		/// </summary>
		public Color UnfocusedBorderColor { get; set; }

		/// <summary>
		/// Text shown while the editor is empty.
		/// </summary>
		[DefaultValue(null)]
		public string PlaceholderText { get; set; }

		/// <summary>
		/// Colour of the <see cref="PlaceholderText"/>.
		/// </summary>
		public Color PlaceholderColor { get; set; }

		/// <summary>
		/// The DefaultValue attribute only guides the designer's serialization and reset; it does
		/// not assign the backing field.
		/// </summary>
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
			set
			{
				borderStyle = value;
				// Same pattern as RoundedCornerRadius: store the new style first, then call
				// setPadding so it works with that style.
				setPadding();
			}
		}

		/// <summary>
		/// Replaces the margin WinForms gives a new control with the shared constant, so this
		/// editor starts with the same spacing as the other common controls.
		/// </summary>
		protected override Padding DefaultMargin
		{
			get
			{
				return CommonUIConstants.DefaultControlMargin;
			}
		}

		/// <summary>
		/// Both toolbars are set together, but only toolStrip_Edit is read back; WinForms' Visible
		/// getter also returns false while any parent is hidden, so this can read false right after
		/// being set to true if the form is not yet shown.
		/// </summary>
		[DefaultValue(true)]
		public bool ToolbarVisible
		{
			get
			{
				return toolStrip_Edit.Visible;
			}
			set
			{
				toolStrip_buttons.Visible = value;
				toolStrip_Edit.Visible = value;
			}
		}

		public ControlToolStrip Toolbar
		{
			get
			{
				return toolStrip_Edit;
			}
		}

		public ControlToolStrip ToolbarButtons
		{
			get
			{
				return toolStrip_buttons;
			}
		}

		[DefaultValue(false)]
		public bool PlainTextOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the other Show* setters, this one only records the flag and changes no menu item
		/// right away.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowEditItemsInContextMenu
		{
			get
			{
				return showEditItemsInContextMenu;
			}
			set
			{
				showEditItemsInContextMenu = value;
			}
		}

		[DefaultValue(true)]
		public bool ShowInsertVariable
		{
			get
			{
				return showInsertVariable;
			}
			// Maps the flag to ToolStripItemVisibility, true to Show and false to Hide, and
			// applies it to the toolbar button; the context menu's Insert Variable item is not
			// changed here.
			set
			{
				showInsertVariable = value;
				ToolStripItemVisibility visibility = (value ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide);
				stripButton_InsertVariable.Visibility = visibility;
			}
		}

		[DefaultValue(true)]
		public bool ShowInsertPlaceholder
		{
			get
			{
				return showInsertPlaceholder;
			}
			// Same mapping as ShowInsertVariable, applied to the placeholder toolbar button only.
			set
			{
				showInsertPlaceholder = value;
				ToolStripItemVisibility visibility = (value ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide);
				stripButton_InsertPlaceholder.Visibility = visibility;
			}
		}

		[DefaultValue(true)]
		public bool ShowPasteAsQuote
		{
			get
			{
				return showPasteAsQuote;
			}
			set
			{
				showPasteAsQuote = value;
				// Reads back through the property getter, which returns the value stored on the
				// line before.
				menuItem_Context_PasteAsQuote.Visible = ShowPasteAsQuote;
			}
		}

		[DefaultValue(true)]
		public bool AllowImageInsertion
		{
			get
			{
				return allowImageInsertion;
			}
			// The toolbar button is switched through its Visibility value and the context menu
			// item through its plain Visible flag; the insert-image-as-link item is left as it is.
			set
			{
				allowImageInsertion = value;
				ToolStripItemVisibility visibility = (value ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide);
				stripButton_InsertImage.Visibility = visibility;
				menuItem_Context_Insert_Image.Visible = value;
			}
		}

		[DefaultValue(false)]
		public bool AllowFileDrop
		{
			get;
			set;
		}

		/// <summary>
		/// Reads and writes the spell checker's Active flag directly; unlike ProcessCmdKey it does
		/// not test documentSpellChecker for null first.
		/// </summary>
		[DefaultValue(false)]
		public bool SpellCheckerActive
		{
			get
			{
				return documentSpellChecker.Active;
			}
			set
			{
				documentSpellChecker.Active = value;
			}
		}

		[DefaultValue(null)]
		public SpellCheckerHandler SpellCheckerHandler
		{
			get
			{
				return spellCheckerHandler;
			}
			// Assigning the same handler again does nothing. Otherwise the old handler's
			// SpellCheckerChanged and SpellCheckerNeedsUpdate events are unhooked, the field is
			// replaced, and for a non-null handler setSpellCheck runs before the two events are
			// hooked. Setting null leaves the control with no handler and no subscriptions.
			set
			{
				if (spellCheckerHandler != value)
				{
					if (spellCheckerHandler != null)
					{
						spellCheckerHandler.SpellCheckerChanged -= spellCheckerHandler_SpellCheckerChanged;
						spellCheckerHandler.SpellCheckerNeedsUpdate -= spellCheckerHandler_SpellCheckerNeedsUpdate;
					}
					spellCheckerHandler = value;
					if (spellCheckerHandler != null)
					{
						// Called before the events are hooked, so any handler event raised during
						// this call is not delivered to this control.
						setSpellCheck();
						spellCheckerHandler.SpellCheckerChanged += spellCheckerHandler_SpellCheckerChanged;
						spellCheckerHandler.SpellCheckerNeedsUpdate += spellCheckerHandler_SpellCheckerNeedsUpdate;
					}
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid; returns the same checker instance that SpellCheckerActive
		/// switches on and off.
		/// </summary>
		[Browsable(false)]
		public DocumentSpellChecker SpellChecker
		{
			get
			{
				return documentSpellChecker;
			}
		}

		/// <summary>The keys that mark every misspelled word again; none when Keys.None.</summary>
		[DefaultValue(Keys.None)]
		public Keys MarkAllMisspelledShortcutKeys { get; set; }

		/// <summary>The keys that go to the next misspelled word; none when Keys.None.</summary>
		[DefaultValue(Keys.None)]
		public Keys NextMisspelledShortcutKeys { get; set; }

		/// <summary>
		/// keyData carries the modifiers, so a shortcut matches only on the exact combination. For
		/// example, with NextMisspelledShortcutKeys set to Keys.F7, pressing F7 gives keyData ==
		/// Keys.F7 and jumps to the next misspelled word, while Shift+F7 gives Keys.F7 |
		/// Keys.Shift, matches nothing and goes to the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Rejecting Keys.None here means a shortcut left at its Keys.None default can never
			// match.
			if (documentSpellChecker != null && keyData != Keys.None)
			{
				// Tested before MarkAllMisspelledShortcutKeys, so if both properties hold the same
				// keys only the jump to the next misspelled word runs.
				if (keyData == NextMisspelledShortcutKeys)
				{
					documentSpellChecker.FindNextMisspelled(false);
					// Returning true marks the key as handled, so neither the base control nor the
					// browser receives it.
					return true;
				}
				if (keyData == MarkAllMisspelledShortcutKeys)
				{
					documentSpellChecker.Recheck();
					return true;
				}
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Hidden from the property grid; callers get the live Insert submenu of the context menu,
		/// so items added to it appear there.
		/// </summary>
		[Browsable(false)]
		public ToolStripMenuItem InsertMenu
		{
			get
			{
				return menuItem_Context_Insert;
			}
		}

		[Browsable(false)]
		public ContextMenuStrip ContextMenu
		{
			get
			{
				return contextMenuStrip;
			}
		}

		public HtmlEditorBrowser WebBrowser
		{
			get
			{
				return htmlEditorBrowser;
			}
		}

		/// <summary>
		/// Getter and setter go straight to the browser's Zoom; the 100 default only guides the
		/// designer.
		/// </summary>
		[DefaultValue(100)]
		public int Zoom
		{
			get
			{
				return WebBrowser.Zoom;
			}
			set
			{
				WebBrowser.Zoom = value;
			}
		}

		[DefaultValue(false)]
		public bool AtMentionsEnabled
		{
			get
			{
				return WebBrowser.AtMentionsEnabled;
			}
			// Switches the feature in the browser and then updates the mention button. When
			// enabled the button is shown and placed under the toolbar's overflow ("more")
			// position; when disabled it is hidden and its position is ShowNowhere, so it is not
			// offered anywhere.
			set
			{
				WebBrowser.AtMentionsEnabled = value;
				stripButton_AddMention.Visible = value;
				if (value)
				{
					stripButton_AddMention.Visibility = ToolStripItemVisibility.Show;
					stripButton_AddMention.Position = ToolStripItemPosition.ShowUnderMore;
				}
				else
				{
					stripButton_AddMention.Visibility = ToolStripItemVisibility.Hide;
					stripButton_AddMention.Position = ToolStripItemPosition.ShowNowhere;
				}
			}
		}

		[DefaultValue(false)]
		public bool ColonEmojisEnabled
		{
			get
			{
				return WebBrowser.ColonEmojisEnabled;
			}
			// Forwards to the browser only; no toolbar item is changed.
			set
			{
				WebBrowser.ColonEmojisEnabled = value;
			}
		}

		public event EventHandler<EmoticonInsertEventArgs> EmoticonInsert;

		public event EventHandler InsertFileNeeded;

		/// <summary>
		/// Adding and removing a word share the argument type HtmlControlAddToDictionaryEventArgs,
		/// so one handler method with that signature can serve both events.
		/// </summary>
		public event EventHandler<HtmlControlAddToDictionaryEventArgs> AddCurrentWordToDictionary;

		public event EventHandler<HtmlControlAddToDictionaryEventArgs> RemoveCurrentWordFromDictionary;
	}
}
