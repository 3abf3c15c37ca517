namespace RenriVel.UI.Controls;

partial class ControlHtmlEditor {
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlHtmlEditor));
        RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup toolStripItemGroup1 = new RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup();
        RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup toolStripItemGroup2 = new RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup();
        RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup toolStripItemGroup3 = new RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemGroup();
        documentSpellChecker = new SpellChecker.DocumentSpellChecker(components);
        htmlEditorBrowser = new HtmlEditorControl.HtmlEditorBrowser();
        toolStrip_Edit = new Common.UI.Controls.ControlToolStrip.ControlToolStrip();
        contextMenu_ToolStripCustomize = new Common.UI.Controls.ContextMenuStripEx(components);
        menuItem_RemoveButton = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_AddButton = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Separator = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Customize = new Common.UI.Controls.ToolStripMenuItemEx();
        stripButton_Cut = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Copy = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Paste = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Bold = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Italic = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Underline = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Strikeout = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_PaintFormat = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_RemoveFormat = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Font = new Common.UI.Controls.ToolStripButtons.ControlToolStripButtonFontSelector();
        stripButton_Undo = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Redo = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_UnorderedList = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        toolStripMenuItem_Bullets_Disc = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Bullets_Circle = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Bullets_Square = new Common.UI.Controls.ToolStripMenuItemEx();
        stripButton_OrderedList = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        toolStripMenuItem_Numbering_Decimal = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Numbering_LowLatin = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Numbering_UpperLatin = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Numbering_LowRoman = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripMenuItem_Numbering_UpperRoman = new Common.UI.Controls.ToolStripMenuItemEx();
        stripButton_FontIncrease = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_FontDecrease = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Outdent = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Indent = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_TextAlign = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        menuItem_TextAlign_Left = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_TextAlign_Center = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_TextAlign_Right = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_TextAlign_Justify = new Common.UI.Controls.ToolStripMenuItemEx();
        stripButton_LeftToRight = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_RightToLeft = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_InsertLink = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_InsertImage = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_InsertTable = new ToolStripControls.ControlToolStripButtonTableDesigner();
        stripButton_InsertSymbol = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_InsertVariable = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_InsertPlaceholder = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_AddMention = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Spellcheck = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Emoticons = new ToolStripButtons.ControlToolStripButtonEmoticons();
        stripSeparator_Customize = new Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator();
        stripButton_Customize = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        menuItem_TablePopup_SplitMerge_Horizontally = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_TablePopup_SplitMerge_Vertically = new Common.UI.Controls.ToolStripMenuItemEx();
        separator_TablePopup_Merge = new System.Windows.Forms.ToolStripSeparator();
        separator_TablePopup_Merge2 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_TablePopup_SplitMerge_Merge = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_TablePopup_SplitMerge_SplitTable = new Common.UI.Controls.ToolStripMenuItemEx();
        contextMenuStrip = new Common.UI.Controls.ContextMenuStripEx(components);
        menuItem_Context_NoSuggestions = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_AddToDictionary = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_RemoveFromDictionary = new Common.UI.Controls.ToolStripMenuItemEx();
        menuMainSep4 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Table = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Shading = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripFontColor();
        menuItem_Table_Align = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_TopLeft = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_TopCenter = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_TopRight = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_CenterLeft = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_Center = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_CenterRight = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_BottomLeft = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_BottomCenter = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Align_BottomRight = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Bottom = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Top = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Left = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Right = new Common.UI.Controls.ToolStripMenuItemEx();
        separator_Table_Border = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Table_Border_NoBorders = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_All = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Outside = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Border_Inside = new Common.UI.Controls.ToolStripMenuItemEx();
        separator_Table_1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Table_Insert = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Insert_ColumnLeft = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Insert_ColumnRight = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Insert_RowAbove = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Insert_RowBelow = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Delete = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Delete_Rows = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Delete_Columns = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Delete_Table = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Split = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Split_Horizontally = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Split_Vertically = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_Merge = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Table_SplitTable = new Common.UI.Controls.ToolStripMenuItemEx();
        separator_Table_2 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Table_Properties = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Image = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Cut = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Copy = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Paste = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_PasteAsText = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_PasteAsQuote = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_PasteAsImage = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_UndoTyping = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_RedoTyping = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_SelectAll = new Common.UI.Controls.ToolStripMenuItemEx();
        menuMainSep1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Format = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_FontDialog = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_FontColor = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Separator1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Format_Normal = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Bold = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Italic = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Underline = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Superscript = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Subscript = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Strikeout = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Separator2 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Format_FontIncrease = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_FontDecrease = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_SeparatorFontIndent = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Format_InsertIndent = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_RemoveIndent = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_Separator3 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Format_UnorderedList = new Common.UI.Controls.ToolStripMenuItemEx();
        discToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        circleToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        squareToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Format_OrderedList = new Common.UI.Controls.ToolStripMenuItemEx();
        decimalToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        lowerLatinToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        upperLatinToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        lowerGreekToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        upperGreekToolStripMenuItem = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Justify = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Justify_Left = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Justify_Center = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Justify_Right = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Justify_BothSides = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Insert = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_DateAndTime = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_File = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Image = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_ImageAsLink = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Link = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Text = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Html = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Table = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Symbol = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Line = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Variable = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Insert_Placeholder = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_SeparatorLinks = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_EditLink = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_OpenLink = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_CopyLink = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_RemoveLink = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Zoom = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_ZoomIncrease = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_ZoomDecrease = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_ZoomOriginal = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_EditSource = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_Translate = new Common.UI.Controls.ToolStripMenuItemEx();
        translateSeparator = new System.Windows.Forms.ToolStripSeparator();
        menuItem_Context_SpellCheckLanguage = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_UseAutomaticSpellCheck = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_CheckSpelling = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_NextMisspelled = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_Context_MarkAllMisspelled = new Common.UI.Controls.ToolStripMenuItemEx();
        buttonPaste = new ToolStripButtons.ControlToolStripButtonPasteOptions();
        buttonImageOptions = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        menuItem_ImageOptions_Small = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Medium = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Large = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Original = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Custom = new Common.UI.Controls.ToolStripMenuItemEx();
        toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_ImageOptions_Rotate = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Rotate_Left = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Rotate_Right = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Flip = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Flip_Vertical = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Flip_Horizontal = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Separator1 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_ImageOptions_EditAltText = new Common.UI.Controls.ToolStripMenuItemEx();
        menuItem_ImageOptions_Separator2 = new System.Windows.Forms.ToolStripSeparator();
        menuItem_ImageOptions_SetDefault = new Common.UI.Controls.ToolStripMenuItemEx();
        tableLayoutPanelEx1 = new Common.UI.Controls.TableLayoutPanelEx();
        toolStrip_buttons = new Common.UI.Controls.ControlToolStrip.ControlToolStrip();
        toolStrip_TableEdit = new Common.UI.Controls.ControlToolStrip.ControlToolStrip();
        stripButton_Table_Shading = new Common.UI.Controls.ToolStripButtons.ControlToolStripButtonFontColorSelector();
        stripButton_Table_Border = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Table_Align = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        separator_Table_Popup = new Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator();
        stripButton_Table_Insert = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Table_Delete = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Table_SplitMerge = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        stripButton_Table_Properties = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
        toolStrip_Edit.SuspendLayout();
        contextMenu_ToolStripCustomize.SuspendLayout();
        contextMenuStrip.SuspendLayout();
        tableLayoutPanelEx1.SuspendLayout();
        toolStrip_TableEdit.SuspendLayout();
        SuspendLayout();
        // 
        // htmlEditorBrowser
        // 
        htmlEditorBrowser.AllowDrop = true;
        resources.ApplyResources(htmlEditorBrowser, "htmlEditorBrowser");
        htmlEditorBrowser.Name = "htmlEditorBrowser";
        htmlEditorBrowser.SelectionChanged += htmlEditor_SelectionChanged;
        htmlEditorBrowser.TextFormatChanged += htmlEditor_TextFormatChanged;
        htmlEditorBrowser.LinkUrlNeeded += htmlEditor_LinkUrlNeeded;
        // 
        // toolStrip_Edit
        // 
        resources.ApplyResources(toolStrip_Edit, "toolStrip_Edit");
        toolStrip_Edit.ContextMenuStrip = contextMenu_ToolStripCustomize;
        toolStripItemGroup3.GroupName = "customize";
        toolStripItemGroup1.GroupName = "addMention";
        toolStrip_Edit.ItemGroups.Add(toolStripItemGroup2);
        toolStrip_Edit.ItemGroups.Add(toolStripItemGroup3);
        toolStrip_Edit.ItemGroups.Add(toolStripItemGroup1);
        toolStrip_Edit.Items.Add(stripButton_Cut);
        toolStrip_Edit.Items.Add(stripButton_Copy);
        toolStrip_Edit.Items.Add(stripButton_Paste);
        toolStrip_Edit.Items.Add(stripButton_Bold);
        toolStrip_Edit.Items.Add(stripButton_Italic);
        toolStrip_Edit.Items.Add(stripButton_Underline);
        toolStrip_Edit.Items.Add(stripButton_Strikeout);
        toolStrip_Edit.Items.Add(stripButton_PaintFormat);
        toolStrip_Edit.Items.Add(stripButton_RemoveFormat);
        toolStrip_Edit.Items.Add(stripButton_Font);
        toolStrip_Edit.Items.Add(stripButton_Undo);
        toolStrip_Edit.Items.Add(stripButton_Redo);
        toolStrip_Edit.Items.Add(stripButton_UnorderedList);
        toolStrip_Edit.Items.Add(stripButton_OrderedList);
        toolStrip_Edit.Items.Add(stripButton_FontIncrease);
        toolStrip_Edit.Items.Add(stripButton_FontDecrease);
        toolStrip_Edit.Items.Add(stripButton_Outdent);
        toolStrip_Edit.Items.Add(stripButton_Indent);
        toolStrip_Edit.Items.Add(stripButton_TextAlign);
        toolStrip_Edit.Items.Add(stripButton_LeftToRight);
        toolStrip_Edit.Items.Add(stripButton_RightToLeft);
        toolStrip_Edit.Items.Add(stripButton_InsertLink);
        toolStrip_Edit.Items.Add(stripButton_InsertImage);
        toolStrip_Edit.Items.Add(stripButton_InsertTable);
        toolStrip_Edit.Items.Add(stripButton_InsertSymbol);
        toolStrip_Edit.Items.Add(stripButton_InsertVariable);
        toolStrip_Edit.Items.Add(stripButton_InsertPlaceholder);
        toolStrip_Edit.Items.Add(stripButton_AddMention);
        toolStrip_Edit.Items.Add(stripButton_Spellcheck);
        toolStrip_Edit.Items.Add(stripButton_Emoticons);
        toolStrip_Edit.Items.Add(stripSeparator_Customize);
        toolStrip_Edit.Items.Add(stripButton_Customize);
        toolStrip_Edit.ItemsPadding = new System.Windows.Forms.Padding(5);
        toolStrip_Edit.Name = "toolStrip_Edit";
        toolStrip_Edit.BeforeContextMenuOpen += toolStrip_Edit_BeforeContextMenuOpen;
        toolStrip_Edit.Paint += toolStrip_Edit_Paint;
        // 
        // contextMenu_ToolStripCustomize
        // 
        contextMenu_ToolStripCustomize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_RemoveButton, menuItem_AddButton, menuItem_Separator, menuItem_Customize });
        contextMenu_ToolStripCustomize.Name = "contextMenu_ToolStripCustomize";
        resources.ApplyResources(contextMenu_ToolStripCustomize, "contextMenu_ToolStripCustomize");
        // 
        // menuItem_RemoveButton
        // 
        menuItem_RemoveButton.Name = "menuItem_RemoveButton";
        resources.ApplyResources(menuItem_RemoveButton, "menuItem_RemoveButton");
        menuItem_RemoveButton.Click += menuItem_RemoveButton_Click;
        // 
        // menuItem_AddButton
        // 
        menuItem_AddButton.Name = "menuItem_AddButton";
        resources.ApplyResources(menuItem_AddButton, "menuItem_AddButton");
        menuItem_AddButton.DropDownItemClicked += menuItem_AddButton_DropDownItemClicked;
        // 
        // menuItem_Separator
        // 
        menuItem_Separator.Name = "menuItem_Separator";
        resources.ApplyResources(menuItem_Separator, "menuItem_Separator");
        // 
        // menuItem_Customize
        // 
        menuItem_Customize.Name = "menuItem_Customize";
        resources.ApplyResources(menuItem_Customize, "menuItem_Customize");
        menuItem_Customize.Click += menuItem_Customize_Click;
        // 
        // stripButton_Cut
        // 
        resources.ApplyResources(stripButton_Cut, "stripButton_Cut");
        stripButton_Cut.Name = "stripButton_Cut";
        stripButton_Cut.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Cut.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Cut.Click += stripButtonCut_Click;
        // 
        // stripButton_Copy
        // 
        resources.ApplyResources(stripButton_Copy, "stripButton_Copy");
        stripButton_Copy.Name = "stripButton_Copy";
        stripButton_Copy.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Copy.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Copy.Click += stripButtonCopy_Click;
        // 
        // stripButton_Paste
        // 
        resources.ApplyResources(stripButton_Paste, "stripButton_Paste");
        stripButton_Paste.Name = "stripButton_Paste";
        stripButton_Paste.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Paste.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Paste.Click += stripButtonPaste_Click;
        // 
        // stripButton_Bold
        // 
        stripButton_Bold.CheckOnClick = true;
        resources.ApplyResources(stripButton_Bold, "stripButton_Bold");
        stripButton_Bold.Name = "stripButton_Bold";
        stripButton_Bold.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Bold.Click += stripButtonBold_Click;
        // 
        // stripButton_Italic
        // 
        stripButton_Italic.CheckOnClick = true;
        resources.ApplyResources(stripButton_Italic, "stripButton_Italic");
        stripButton_Italic.Name = "stripButton_Italic";
        stripButton_Italic.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Italic.Click += stripButtonItalic_Click;
        // 
        // stripButton_Underline
        // 
        stripButton_Underline.CheckOnClick = true;
        resources.ApplyResources(stripButton_Underline, "stripButton_Underline");
        stripButton_Underline.Name = "stripButton_Underline";
        stripButton_Underline.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Underline.Click += stripButtonUnderline_Click;
        // 
        // stripButton_Strikeout
        // 
        stripButton_Strikeout.CheckOnClick = true;
        resources.ApplyResources(stripButton_Strikeout, "stripButton_Strikeout");
        stripButton_Strikeout.Name = "stripButton_Strikeout";
        stripButton_Strikeout.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Strikeout.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Strikeout.Click += stripButtonStrikeout_Click;
        // 
        // stripButton_PaintFormat
        // 
        stripButton_PaintFormat.CheckOnClick = true;
        resources.ApplyResources(stripButton_PaintFormat, "stripButton_PaintFormat");
        stripButton_PaintFormat.Name = "stripButton_PaintFormat";
        stripButton_PaintFormat.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_PaintFormat.Click += stripButton_PaintFormat_Click;
        // 
        // stripButton_RemoveFormat
        // 
        resources.ApplyResources(stripButton_RemoveFormat, "stripButton_RemoveFormat");
        stripButton_RemoveFormat.Name = "stripButton_RemoveFormat";
        stripButton_RemoveFormat.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_RemoveFormat.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_RemoveFormat.Click += stripButton_RemoveFormat_Click;
        // 
        // stripButton_Font
        // 
        stripButton_Font.DropDownSplit = false;
        resources.ApplyResources(stripButton_Font, "stripButton_Font");
        stripButton_Font.Name = "stripButton_Font";
        stripButton_Font.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Font.SelectedFontChanged += stripButton_Font_SelectedFontChanged;
        stripButton_Font.SelectedFontSizeChanged += stripButton_Font_SelectedFontSizeChanged;
        stripButton_Font.SelectedTextColorChanged += stripButton_Font_SelectedTextColorChanged;
        stripButton_Font.SelectedTextBackColorChanged += stripButton_Font_SelectedTextBackColorChanged;
        // 
        // stripButton_Undo
        // 
        resources.ApplyResources(stripButton_Undo, "stripButton_Undo");
        stripButton_Undo.Name = "stripButton_Undo";
        stripButton_Undo.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Undo.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Undo.Click += stripButtonUndo_Click;
        // 
        // stripButton_Redo
        // 
        resources.ApplyResources(stripButton_Redo, "stripButton_Redo");
        stripButton_Redo.Name = "stripButton_Redo";
        stripButton_Redo.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Redo.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Redo.Click += stripButtonRedo_Click;
        // 
        // stripButton_UnorderedList
        // 
        stripButton_UnorderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem_Bullets_Disc, toolStripMenuItem_Bullets_Circle, toolStripMenuItem_Bullets_Square });
        resources.ApplyResources(stripButton_UnorderedList, "stripButton_UnorderedList");
        stripButton_UnorderedList.Name = "stripButton_UnorderedList";
        stripButton_UnorderedList.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_UnorderedList.DropDownItemClicked += stripButton_UnorderedList_DropDownItemClicked;
        stripButton_UnorderedList.Click += stripButton_UnorderedList_Click;
        // 
        // toolStripMenuItem_Bullets_Disc
        // 
        toolStripMenuItem_Bullets_Disc.Name = "toolStripMenuItem_Bullets_Disc";
        toolStripMenuItem_Bullets_Disc.Tag = "disc";
        resources.ApplyResources(toolStripMenuItem_Bullets_Disc, "toolStripMenuItem_Bullets_Disc");
        // 
        // toolStripMenuItem_Bullets_Circle
        // 
        toolStripMenuItem_Bullets_Circle.Name = "toolStripMenuItem_Bullets_Circle";
        toolStripMenuItem_Bullets_Circle.Tag = "circle";
        resources.ApplyResources(toolStripMenuItem_Bullets_Circle, "toolStripMenuItem_Bullets_Circle");
        // 
        // toolStripMenuItem_Bullets_Square
        // 
        toolStripMenuItem_Bullets_Square.Name = "toolStripMenuItem_Bullets_Square";
        toolStripMenuItem_Bullets_Square.Tag = "square";
        resources.ApplyResources(toolStripMenuItem_Bullets_Square, "toolStripMenuItem_Bullets_Square");
        // 
        // stripButton_OrderedList
        // 
        stripButton_OrderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { toolStripMenuItem_Numbering_Decimal, toolStripMenuItem_Numbering_LowLatin, toolStripMenuItem_Numbering_UpperLatin, toolStripMenuItem_Numbering_LowRoman, toolStripMenuItem_Numbering_UpperRoman });
        resources.ApplyResources(stripButton_OrderedList, "stripButton_OrderedList");
        stripButton_OrderedList.Name = "stripButton_OrderedList";
        stripButton_OrderedList.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_OrderedList.DropDownItemClicked += stripButton_OrderedList_DropDownItemClicked;
        stripButton_OrderedList.Click += stripButton_OrderedList_Click;
        // 
        // toolStripMenuItem_Numbering_Decimal
        // 
        toolStripMenuItem_Numbering_Decimal.Name = "toolStripMenuItem_Numbering_Decimal";
        toolStripMenuItem_Numbering_Decimal.Tag = "decimal";
        resources.ApplyResources(toolStripMenuItem_Numbering_Decimal, "toolStripMenuItem_Numbering_Decimal");
        // 
        // toolStripMenuItem_Numbering_LowLatin
        // 
        toolStripMenuItem_Numbering_LowLatin.Name = "toolStripMenuItem_Numbering_LowLatin";
        toolStripMenuItem_Numbering_LowLatin.Tag = "lower-latin";
        resources.ApplyResources(toolStripMenuItem_Numbering_LowLatin, "toolStripMenuItem_Numbering_LowLatin");
        // 
        // toolStripMenuItem_Numbering_UpperLatin
        // 
        toolStripMenuItem_Numbering_UpperLatin.Name = "toolStripMenuItem_Numbering_UpperLatin";
        toolStripMenuItem_Numbering_UpperLatin.Tag = "upper-latin";
        resources.ApplyResources(toolStripMenuItem_Numbering_UpperLatin, "toolStripMenuItem_Numbering_UpperLatin");
        // 
        // toolStripMenuItem_Numbering_LowRoman
        // 
        toolStripMenuItem_Numbering_LowRoman.Name = "toolStripMenuItem_Numbering_LowRoman";
        toolStripMenuItem_Numbering_LowRoman.Tag = "lower-roman";
        resources.ApplyResources(toolStripMenuItem_Numbering_LowRoman, "toolStripMenuItem_Numbering_LowRoman");
        // 
        // toolStripMenuItem_Numbering_UpperRoman
        // 
        toolStripMenuItem_Numbering_UpperRoman.Name = "toolStripMenuItem_Numbering_UpperRoman";
        toolStripMenuItem_Numbering_UpperRoman.Tag = "upper-roman";
        resources.ApplyResources(toolStripMenuItem_Numbering_UpperRoman, "toolStripMenuItem_Numbering_UpperRoman");
        // 
        // stripButton_FontIncrease
        // 
        resources.ApplyResources(stripButton_FontIncrease, "stripButton_FontIncrease");
        stripButton_FontIncrease.Name = "stripButton_FontIncrease";
        stripButton_FontIncrease.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_FontIncrease.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_FontIncrease.Click += stripButton_FontIncrease_Click;
        // 
        // stripButton_FontDecrease
        // 
        resources.ApplyResources(stripButton_FontDecrease, "stripButton_FontDecrease");
        stripButton_FontDecrease.Name = "stripButton_FontDecrease";
        stripButton_FontDecrease.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_FontDecrease.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_FontDecrease.Click += stripButton_FontDecrease_Click;
        // 
        // stripButton_Outdent
        // 
        resources.ApplyResources(stripButton_Outdent, "stripButton_Outdent");
        stripButton_Outdent.Name = "stripButton_Outdent";
        stripButton_Outdent.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Outdent.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Outdent.Click += stripButton_Outdent_Click;
        // 
        // stripButton_Indent
        // 
        resources.ApplyResources(stripButton_Indent, "stripButton_Indent");
        stripButton_Indent.Name = "stripButton_Indent";
        stripButton_Indent.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Indent.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Indent.Click += stripButton_Indent_Click;
        // 
        // stripButton_TextAlign
        // 
        stripButton_TextAlign.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_TextAlign_Left, menuItem_TextAlign_Center, menuItem_TextAlign_Right, menuItem_TextAlign_Justify });
        resources.ApplyResources(stripButton_TextAlign, "stripButton_TextAlign");
        stripButton_TextAlign.Name = "stripButton_TextAlign";
        stripButton_TextAlign.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_TextAlign.DropDownItemClicked += stripButton_TextAlign_DropDownItemClicked;
        stripButton_TextAlign.Click += stripButton_TextAlign_Click;
        // 
        // menuItem_TextAlign_Left
        // 
        menuItem_TextAlign_Left.Name = "menuItem_TextAlign_Left";
        resources.ApplyResources(menuItem_TextAlign_Left, "menuItem_TextAlign_Left");
        // 
        // menuItem_TextAlign_Center
        // 
        menuItem_TextAlign_Center.Name = "menuItem_TextAlign_Center";
        resources.ApplyResources(menuItem_TextAlign_Center, "menuItem_TextAlign_Center");
        // 
        // menuItem_TextAlign_Right
        // 
        menuItem_TextAlign_Right.Name = "menuItem_TextAlign_Right";
        resources.ApplyResources(menuItem_TextAlign_Right, "menuItem_TextAlign_Right");
        // 
        // menuItem_TextAlign_Justify
        // 
        menuItem_TextAlign_Justify.Name = "menuItem_TextAlign_Justify";
        resources.ApplyResources(menuItem_TextAlign_Justify, "menuItem_TextAlign_Justify");
        // 
        // stripButton_LeftToRight
        // 
        stripButton_LeftToRight.CheckOnClick = true;
        resources.ApplyResources(stripButton_LeftToRight, "stripButton_LeftToRight");
        stripButton_LeftToRight.Name = "stripButton_LeftToRight";
        stripButton_LeftToRight.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_LeftToRight.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_LeftToRight.Click += stripButton_LeftToRight_Click;
        // 
        // stripButton_RightToLeft
        // 
        stripButton_RightToLeft.CheckOnClick = true;
        resources.ApplyResources(stripButton_RightToLeft, "stripButton_RightToLeft");
        stripButton_RightToLeft.Name = "stripButton_RightToLeft";
        stripButton_RightToLeft.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_RightToLeft.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_RightToLeft.Click += stripButton_RightToLeft_Click;
        // 
        // stripButton_InsertLink
        // 
        resources.ApplyResources(stripButton_InsertLink, "stripButton_InsertLink");
        stripButton_InsertLink.Name = "stripButton_InsertLink";
        stripButton_InsertLink.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertLink.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertLink.Click += stripButton_InsertLink_Click;
        // 
        // stripButton_InsertImage
        // 
        resources.ApplyResources(stripButton_InsertImage, "stripButton_InsertImage");
        stripButton_InsertImage.Name = "stripButton_InsertImage";
        stripButton_InsertImage.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertImage.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertImage.Click += stripButton_InsertImage_Click;
        // 
        // stripButton_InsertTable
        // 
        stripButton_InsertTable.DropDownSplit = false;
        resources.ApplyResources(stripButton_InsertTable, "stripButton_InsertTable");
        stripButton_InsertTable.Name = "stripButton_InsertTable";
        stripButton_InsertTable.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertTable.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertTable.InsertTableNeeded += stripButton_InsertTable_InsertTableNeeded;
        stripButton_InsertTable.TableSizeSelected += stripButton_InsertTable_TableSizeSelected;
        // 
        // stripButton_InsertSymbol
        // 
        resources.ApplyResources(stripButton_InsertSymbol, "stripButton_InsertSymbol");
        stripButton_InsertSymbol.Name = "stripButton_InsertSymbol";
        stripButton_InsertSymbol.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertSymbol.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertSymbol.Click += stripButton_InsertSymbol_Click;
        // 
        // stripButton_InsertVariable
        // 
        resources.ApplyResources(stripButton_InsertVariable, "stripButton_InsertVariable");
        stripButton_InsertVariable.Name = "stripButton_InsertVariable";
        stripButton_InsertVariable.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertVariable.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertVariable.Click += stripButton_InsertVariable_Click;
        // 
        // stripButton_InsertPlaceholder
        // 
        resources.ApplyResources(stripButton_InsertPlaceholder, "stripButton_InsertPlaceholder");
        stripButton_InsertPlaceholder.Name = "stripButton_InsertPlaceholder";
        stripButton_InsertPlaceholder.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_InsertPlaceholder.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_InsertPlaceholder.Click += stripButton_InsertPlaceholder_Click;
        // 
        // stripButton_AddMention
        // 
        resources.ApplyResources(stripButton_AddMention, "stripButton_AddMention");
        stripButton_AddMention.GroupKey = "addMention";
        stripButton_AddMention.Name = "stripButton_AddMention";
        stripButton_AddMention.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
        stripButton_AddMention.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_AddMention.Click += stripButton_AddMention_Click;
        // 
        // stripButton_Spellcheck
        // 
        stripButton_Spellcheck.DropDownSplit = false;
        resources.ApplyResources(stripButton_Spellcheck, "stripButton_Spellcheck");
        stripButton_Spellcheck.Name = "stripButton_Spellcheck";
        stripButton_Spellcheck.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Spellcheck.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Spellcheck.DropDownOpening += stripButton_Spellcheck_DropDownOpening;
        // 
        // stripButton_Emoticons
        // 
        stripButton_Emoticons.DropDownArrowVisible = false;
        resources.ApplyResources(stripButton_Emoticons, "stripButton_Emoticons");
        stripButton_Emoticons.Name = "stripButton_Emoticons";
        stripButton_Emoticons.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Emoticons.ItemSelected += stripButton_Emoticons_ItemSelected;
        stripButton_Emoticons.EmoticonSelected += stripButton_Emoticons_EmoticonSelected;
        // 
        // stripSeparator_Customize
        // 
        stripSeparator_Customize.GroupKey = "customize";
        resources.ApplyResources(stripSeparator_Customize, "stripSeparator_Customize");
        stripSeparator_Customize.Name = "stripSeparator_Customize";
        stripSeparator_Customize.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripSeparator_Customize.TabStop = false;
        // 
        // stripButton_Customize
        // 
        resources.ApplyResources(stripButton_Customize, "stripButton_Customize");
        stripButton_Customize.GroupKey = "customize";
        stripButton_Customize.Name = "stripButton_Customize";
        stripButton_Customize.Position = Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowInToolStrip;
        stripButton_Customize.Click += stripButton_Customize_Click;
        // 
        // menuItem_TablePopup_SplitMerge_Horizontally
        // 
        menuItem_TablePopup_SplitMerge_Horizontally.Name = "menuItem_TablePopup_SplitMerge_Horizontally";
        resources.ApplyResources(menuItem_TablePopup_SplitMerge_Horizontally, "menuItem_TablePopup_SplitMerge_Horizontally");
        menuItem_TablePopup_SplitMerge_Horizontally.Click += menuItem_Table_Split_Horizontally_Click;
        // 
        // menuItem_TablePopup_SplitMerge_Vertically
        // 
        menuItem_TablePopup_SplitMerge_Vertically.Name = "menuItem_TablePopup_SplitMerge_Vertically";
        resources.ApplyResources(menuItem_TablePopup_SplitMerge_Vertically, "menuItem_TablePopup_SplitMerge_Vertically");
        menuItem_TablePopup_SplitMerge_Vertically.Click += menuItem_Table_Split_Vertically_Click;
        // 
        // separator_TablePopup_Merge
        // 
        separator_TablePopup_Merge.Name = "separator_TablePopup_Merge";
        resources.ApplyResources(separator_TablePopup_Merge, "separator_TablePopup_Merge");
        // 
        // separator_TablePopup_Merge2
        // 
        separator_TablePopup_Merge2.Name = "separator_TablePopup_Merge2";
        resources.ApplyResources(separator_TablePopup_Merge2, "separator_TablePopup_Merge2");
        // 
        // menuItem_TablePopup_SplitMerge_Merge
        // 
        menuItem_TablePopup_SplitMerge_Merge.Name = "menuItem_TablePopup_SplitMerge_Merge";
        resources.ApplyResources(menuItem_TablePopup_SplitMerge_Merge, "menuItem_TablePopup_SplitMerge_Merge");
        menuItem_TablePopup_SplitMerge_Merge.Click += menuItem_Table_Merge_Click;
        // 
        // menuItem_TablePopup_SplitMerge_SplitTable
        // 
        menuItem_TablePopup_SplitMerge_SplitTable.Name = "menuItem_TablePopup_SplitMerge_SplitTable";
        resources.ApplyResources(menuItem_TablePopup_SplitMerge_SplitTable, "menuItem_TablePopup_SplitMerge_SplitTable");
        menuItem_TablePopup_SplitMerge_SplitTable.Click += Table_SplitTable_Click;
        // 
        // contextMenuStrip
        // 
        contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_NoSuggestions, menuItem_Context_Separator1, menuItem_Context_AddToDictionary, menuItem_Context_RemoveFromDictionary, menuMainSep4, menuItem_Context_Table, menuItem_Context_Image, menuItem_Context_Separator2, menuItem_Context_Cut, menuItem_Context_Copy, menuItem_Context_Paste, menuItem_Context_PasteAsText, menuItem_Context_PasteAsQuote, menuItem_Context_PasteAsImage, menuItem_Context_Separator3, menuItem_Context_UndoTyping, menuItem_Context_RedoTyping, menuItem_Context_Separator4, menuItem_Context_SelectAll, menuMainSep1, menuItem_Context_Format, menuItem_Context_Justify, menuItem_Context_Separator6, menuItem_Context_Insert, menuItem_Context_SeparatorLinks, menuItem_Context_EditLink, menuItem_Context_OpenLink, menuItem_Context_CopyLink, menuItem_Context_RemoveLink, menuItem_Context_Separator7, menuItem_Context_Zoom, menuItem_Context_EditSource, menuItem_Context_Separator8, menuItem_Context_Translate, translateSeparator, menuItem_Context_SpellCheckLanguage, menuItem_Context_UseAutomaticSpellCheck, menuItem_Context_CheckSpelling, menuItem_Context_NextMisspelled, menuItem_Context_MarkAllMisspelled });
        contextMenuStrip.Name = "contextMenuMain";
        resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
        // 
        // menuItem_Context_NoSuggestions
        // 
        resources.ApplyResources(menuItem_Context_NoSuggestions, "menuItem_Context_NoSuggestions");
        menuItem_Context_NoSuggestions.Name = "menuItem_Context_NoSuggestions";
        // 
        // menuItem_Context_Separator1
        // 
        menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
        resources.ApplyResources(menuItem_Context_Separator1, "menuItem_Context_Separator1");
        // 
        // menuItem_Context_AddToDictionary
        // 
        menuItem_Context_AddToDictionary.Name = "menuItem_Context_AddToDictionary";
        resources.ApplyResources(menuItem_Context_AddToDictionary, "menuItem_Context_AddToDictionary");
        menuItem_Context_AddToDictionary.Click += menuAddToDictionary_Click;
        // 
        // menuItem_Context_RemoveFromDictionary
        // 
        menuItem_Context_RemoveFromDictionary.Name = "menuItem_Context_RemoveFromDictionary";
        resources.ApplyResources(menuItem_Context_RemoveFromDictionary, "menuItem_Context_RemoveFromDictionary");
        menuItem_Context_RemoveFromDictionary.Click += menuRemoveFromDictionary_Click;
        // 
        // menuMainSep4
        // 
        menuMainSep4.Name = "menuMainSep4";
        resources.ApplyResources(menuMainSep4, "menuMainSep4");
        // 
        // menuItem_Context_Table
        // 
        menuItem_Context_Table.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Shading, menuItem_Table_Align, menuItem_Table_Border, separator_Table_1, menuItem_Table_Insert, menuItem_Table_Delete, menuItem_Table_Split, menuItem_Table_Merge, menuItem_Table_SplitTable, separator_Table_2, menuItem_Context_Table_Properties });
        menuItem_Context_Table.MergeIndex = 0;
        menuItem_Context_Table.Name = "menuItem_Context_Table";
        resources.ApplyResources(menuItem_Context_Table, "menuItem_Context_Table");
        // 
        // menuItem_Table_Shading
        // 
        menuItem_Table_Shading.Name = "menuItem_Table_Shading";
        resources.ApplyResources(menuItem_Table_Shading, "menuItem_Table_Shading");
        menuItem_Table_Shading.ColorChanged += menuItem_Table_Shading_ColorChanged;
        // 
        // menuItem_Table_Align
        // 
        menuItem_Table_Align.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Align_TopLeft, menuItem_Table_Align_TopCenter, menuItem_Table_Align_TopRight, menuItem_Table_Align_CenterLeft, menuItem_Table_Align_Center, menuItem_Table_Align_CenterRight, menuItem_Table_Align_BottomLeft, menuItem_Table_Align_BottomCenter, menuItem_Table_Align_BottomRight });
        menuItem_Table_Align.Name = "menuItem_Table_Align";
        resources.ApplyResources(menuItem_Table_Align, "menuItem_Table_Align");
        menuItem_Table_Align.DropDownItemClicked += Table_Align_DropDownItemClicked;
        // 
        // menuItem_Table_Align_TopLeft
        // 
        menuItem_Table_Align_TopLeft.Name = "menuItem_Table_Align_TopLeft";
        menuItem_Table_Align_TopLeft.Tag = "top-left";
        resources.ApplyResources(menuItem_Table_Align_TopLeft, "menuItem_Table_Align_TopLeft");
        // 
        // menuItem_Table_Align_TopCenter
        // 
        menuItem_Table_Align_TopCenter.Name = "menuItem_Table_Align_TopCenter";
        menuItem_Table_Align_TopCenter.Tag = "top-center";
        resources.ApplyResources(menuItem_Table_Align_TopCenter, "menuItem_Table_Align_TopCenter");
        // 
        // menuItem_Table_Align_TopRight
        // 
        menuItem_Table_Align_TopRight.Name = "menuItem_Table_Align_TopRight";
        menuItem_Table_Align_TopRight.Tag = "top-right";
        resources.ApplyResources(menuItem_Table_Align_TopRight, "menuItem_Table_Align_TopRight");
        // 
        // menuItem_Table_Align_CenterLeft
        // 
        menuItem_Table_Align_CenterLeft.Name = "menuItem_Table_Align_CenterLeft";
        menuItem_Table_Align_CenterLeft.Tag = "middle-left";
        resources.ApplyResources(menuItem_Table_Align_CenterLeft, "menuItem_Table_Align_CenterLeft");
        // 
        // menuItem_Table_Align_Center
        // 
        menuItem_Table_Align_Center.Name = "menuItem_Table_Align_Center";
        menuItem_Table_Align_Center.Tag = "middle-center";
        resources.ApplyResources(menuItem_Table_Align_Center, "menuItem_Table_Align_Center");
        // 
        // menuItem_Table_Align_CenterRight
        // 
        menuItem_Table_Align_CenterRight.Name = "menuItem_Table_Align_CenterRight";
        menuItem_Table_Align_CenterRight.Tag = "middle-right";
        resources.ApplyResources(menuItem_Table_Align_CenterRight, "menuItem_Table_Align_CenterRight");
        // 
        // menuItem_Table_Align_BottomLeft
        // 
        menuItem_Table_Align_BottomLeft.Name = "menuItem_Table_Align_BottomLeft";
        menuItem_Table_Align_BottomLeft.Tag = "bottom-left";
        resources.ApplyResources(menuItem_Table_Align_BottomLeft, "menuItem_Table_Align_BottomLeft");
        // 
        // menuItem_Table_Align_BottomCenter
        // 
        menuItem_Table_Align_BottomCenter.Name = "menuItem_Table_Align_BottomCenter";
        menuItem_Table_Align_BottomCenter.Tag = "bottom-center";
        resources.ApplyResources(menuItem_Table_Align_BottomCenter, "menuItem_Table_Align_BottomCenter");
        // 
        // menuItem_Table_Align_BottomRight
        // 
        menuItem_Table_Align_BottomRight.Name = "menuItem_Table_Align_BottomRight";
        menuItem_Table_Align_BottomRight.Tag = "bottom-right";
        resources.ApplyResources(menuItem_Table_Align_BottomRight, "menuItem_Table_Align_BottomRight");
        // 
        // menuItem_Table_Border
        // 
        menuItem_Table_Border.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Border_Bottom, menuItem_Table_Border_Top, menuItem_Table_Border_Left, menuItem_Table_Border_Right, separator_Table_Border, menuItem_Table_Border_NoBorders, menuItem_Table_Border_All, menuItem_Table_Border_Outside, menuItem_Table_Border_Inside });
        menuItem_Table_Border.Name = "menuItem_Table_Border";
        resources.ApplyResources(menuItem_Table_Border, "menuItem_Table_Border");
        menuItem_Table_Border.DropDownItemClicked += Table_Border_DropDownItemClicked;
        // 
        // menuItem_Table_Border_Bottom
        // 
        menuItem_Table_Border_Bottom.CheckOnClick = true;
        menuItem_Table_Border_Bottom.Name = "menuItem_Table_Border_Bottom";
        menuItem_Table_Border_Bottom.Tag = "border-bottom";
        resources.ApplyResources(menuItem_Table_Border_Bottom, "menuItem_Table_Border_Bottom");
        // 
        // menuItem_Table_Border_Top
        // 
        menuItem_Table_Border_Top.CheckOnClick = true;
        menuItem_Table_Border_Top.Name = "menuItem_Table_Border_Top";
        menuItem_Table_Border_Top.Tag = "border-top";
        resources.ApplyResources(menuItem_Table_Border_Top, "menuItem_Table_Border_Top");
        // 
        // menuItem_Table_Border_Left
        // 
        menuItem_Table_Border_Left.CheckOnClick = true;
        menuItem_Table_Border_Left.Name = "menuItem_Table_Border_Left";
        menuItem_Table_Border_Left.Tag = "border-left";
        resources.ApplyResources(menuItem_Table_Border_Left, "menuItem_Table_Border_Left");
        // 
        // menuItem_Table_Border_Right
        // 
        menuItem_Table_Border_Right.CheckOnClick = true;
        menuItem_Table_Border_Right.Name = "menuItem_Table_Border_Right";
        menuItem_Table_Border_Right.Tag = "border-right";
        resources.ApplyResources(menuItem_Table_Border_Right, "menuItem_Table_Border_Right");
        // 
        // separator_Table_Border
        // 
        separator_Table_Border.Name = "separator_Table_Border";
        resources.ApplyResources(separator_Table_Border, "separator_Table_Border");
        // 
        // menuItem_Table_Border_NoBorders
        // 
        menuItem_Table_Border_NoBorders.Name = "menuItem_Table_Border_NoBorders";
        menuItem_Table_Border_NoBorders.Tag = "none";
        resources.ApplyResources(menuItem_Table_Border_NoBorders, "menuItem_Table_Border_NoBorders");
        // 
        // menuItem_Table_Border_All
        // 
        menuItem_Table_Border_All.Name = "menuItem_Table_Border_All";
        menuItem_Table_Border_All.Tag = "all";
        resources.ApplyResources(menuItem_Table_Border_All, "menuItem_Table_Border_All");
        // 
        // menuItem_Table_Border_Outside
        // 
        menuItem_Table_Border_Outside.Name = "menuItem_Table_Border_Outside";
        menuItem_Table_Border_Outside.Tag = "outside";
        resources.ApplyResources(menuItem_Table_Border_Outside, "menuItem_Table_Border_Outside");
        // 
        // menuItem_Table_Border_Inside
        // 
        menuItem_Table_Border_Inside.Name = "menuItem_Table_Border_Inside";
        menuItem_Table_Border_Inside.Tag = "inside";
        resources.ApplyResources(menuItem_Table_Border_Inside, "menuItem_Table_Border_Inside");
        // 
        // separator_Table_1
        // 
        separator_Table_1.Name = "separator_Table_1";
        resources.ApplyResources(separator_Table_1, "separator_Table_1");
        // 
        // menuItem_Table_Insert
        // 
        menuItem_Table_Insert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Insert_ColumnLeft, menuItem_Table_Insert_ColumnRight, menuItem_Table_Insert_RowAbove, menuItem_Table_Insert_RowBelow });
        menuItem_Table_Insert.Name = "menuItem_Table_Insert";
        resources.ApplyResources(menuItem_Table_Insert, "menuItem_Table_Insert");
        // 
        // menuItem_Table_Insert_ColumnLeft
        // 
        menuItem_Table_Insert_ColumnLeft.Name = "menuItem_Table_Insert_ColumnLeft";
        resources.ApplyResources(menuItem_Table_Insert_ColumnLeft, "menuItem_Table_Insert_ColumnLeft");
        menuItem_Table_Insert_ColumnLeft.Click += menuItem_Table_Insert_ColumnLeft_Click;
        // 
        // menuItem_Table_Insert_ColumnRight
        // 
        menuItem_Table_Insert_ColumnRight.Name = "menuItem_Table_Insert_ColumnRight";
        resources.ApplyResources(menuItem_Table_Insert_ColumnRight, "menuItem_Table_Insert_ColumnRight");
        menuItem_Table_Insert_ColumnRight.Click += menuItem_Table_Insert_ColumnRight_Click;
        // 
        // menuItem_Table_Insert_RowAbove
        // 
        menuItem_Table_Insert_RowAbove.Name = "menuItem_Table_Insert_RowAbove";
        resources.ApplyResources(menuItem_Table_Insert_RowAbove, "menuItem_Table_Insert_RowAbove");
        menuItem_Table_Insert_RowAbove.Click += menuItem_Table_Insert_RowAbove_Click;
        // 
        // menuItem_Table_Insert_RowBelow
        // 
        menuItem_Table_Insert_RowBelow.Name = "menuItem_Table_Insert_RowBelow";
        resources.ApplyResources(menuItem_Table_Insert_RowBelow, "menuItem_Table_Insert_RowBelow");
        menuItem_Table_Insert_RowBelow.Click += menuItem_Table_Insert_RowBelow_Click;
        // 
        // menuItem_Table_Delete
        // 
        menuItem_Table_Delete.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Delete_Rows, menuItem_Table_Delete_Columns, menuItem_Table_Delete_Table });
        menuItem_Table_Delete.Name = "menuItem_Table_Delete";
        resources.ApplyResources(menuItem_Table_Delete, "menuItem_Table_Delete");
        // 
        // menuItem_Table_Delete_Rows
        // 
        menuItem_Table_Delete_Rows.Name = "menuItem_Table_Delete_Rows";
        resources.ApplyResources(menuItem_Table_Delete_Rows, "menuItem_Table_Delete_Rows");
        menuItem_Table_Delete_Rows.Click += menuItem_Table_Delete_Rows_Click;
        // 
        // menuItem_Table_Delete_Columns
        // 
        menuItem_Table_Delete_Columns.Name = "menuItem_Table_Delete_Columns";
        resources.ApplyResources(menuItem_Table_Delete_Columns, "menuItem_Table_Delete_Columns");
        menuItem_Table_Delete_Columns.Click += menuItem_Table_Delete_Columns_Click;
        // 
        // menuItem_Table_Delete_Table
        // 
        menuItem_Table_Delete_Table.Name = "menuItem_Table_Delete_Table";
        resources.ApplyResources(menuItem_Table_Delete_Table, "menuItem_Table_Delete_Table");
        menuItem_Table_Delete_Table.Click += menuItem_Table_Delete_Table_Click;
        // 
        // menuItem_Table_Split
        // 
        menuItem_Table_Split.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Table_Split_Horizontally, menuItem_Table_Split_Vertically });
        menuItem_Table_Split.Name = "menuItem_Table_Split";
        resources.ApplyResources(menuItem_Table_Split, "menuItem_Table_Split");
        // 
        // menuItem_Table_Split_Horizontally
        // 
        menuItem_Table_Split_Horizontally.Name = "menuItem_Table_Split_Horizontally";
        resources.ApplyResources(menuItem_Table_Split_Horizontally, "menuItem_Table_Split_Horizontally");
        menuItem_Table_Split_Horizontally.Click += menuItem_Table_Split_Horizontally_Click;
        // 
        // menuItem_Table_Split_Vertically
        // 
        menuItem_Table_Split_Vertically.Name = "menuItem_Table_Split_Vertically";
        resources.ApplyResources(menuItem_Table_Split_Vertically, "menuItem_Table_Split_Vertically");
        menuItem_Table_Split_Vertically.Click += menuItem_Table_Split_Vertically_Click;
        // 
        // menuItem_Table_Merge
        // 
        menuItem_Table_Merge.Name = "menuItem_Table_Merge";
        resources.ApplyResources(menuItem_Table_Merge, "menuItem_Table_Merge");
        menuItem_Table_Merge.Click += menuItem_Table_Merge_Click;
        // 
        // menuItem_Table_SplitTable
        // 
        menuItem_Table_SplitTable.Name = "menuItem_Table_SplitTable";
        resources.ApplyResources(menuItem_Table_SplitTable, "menuItem_Table_SplitTable");
        menuItem_Table_SplitTable.Click += Table_SplitTable_Click;
        // 
        // separator_Table_2
        // 
        separator_Table_2.Name = "separator_Table_2";
        resources.ApplyResources(separator_Table_2, "separator_Table_2");
        // 
        // menuItem_Context_Table_Properties
        // 
        menuItem_Context_Table_Properties.MergeIndex = 0;
        menuItem_Context_Table_Properties.Name = "menuItem_Context_Table_Properties";
        resources.ApplyResources(menuItem_Context_Table_Properties, "menuItem_Context_Table_Properties");
        menuItem_Context_Table_Properties.Click += Table_Properties_Click;
        // 
        // menuItem_Context_Image
        // 
        menuItem_Context_Image.Name = "menuItem_Context_Image";
        resources.ApplyResources(menuItem_Context_Image, "menuItem_Context_Image");
        // 
        // menuItem_Context_Separator2
        // 
        menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
        resources.ApplyResources(menuItem_Context_Separator2, "menuItem_Context_Separator2");
        // 
        // menuItem_Context_Cut
        // 
        menuItem_Context_Cut.MergeIndex = 3;
        menuItem_Context_Cut.Name = "menuItem_Context_Cut";
        resources.ApplyResources(menuItem_Context_Cut, "menuItem_Context_Cut");
        menuItem_Context_Cut.Click += menuTextCut_Click;
        // 
        // menuItem_Context_Copy
        // 
        menuItem_Context_Copy.MergeIndex = 4;
        menuItem_Context_Copy.Name = "menuItem_Context_Copy";
        resources.ApplyResources(menuItem_Context_Copy, "menuItem_Context_Copy");
        menuItem_Context_Copy.Click += menuTextCopy_Click;
        // 
        // menuItem_Context_Paste
        // 
        menuItem_Context_Paste.MergeIndex = 5;
        menuItem_Context_Paste.Name = "menuItem_Context_Paste";
        resources.ApplyResources(menuItem_Context_Paste, "menuItem_Context_Paste");
        menuItem_Context_Paste.Click += menuTextPaste_Click;
        // 
        // menuItem_Context_PasteAsText
        // 
        menuItem_Context_PasteAsText.Name = "menuItem_Context_PasteAsText";
        resources.ApplyResources(menuItem_Context_PasteAsText, "menuItem_Context_PasteAsText");
        menuItem_Context_PasteAsText.Click += menuTextPastePlain_Click;
        // 
        // menuItem_Context_PasteAsQuote
        // 
        menuItem_Context_PasteAsQuote.Name = "menuItem_Context_PasteAsQuote";
        resources.ApplyResources(menuItem_Context_PasteAsQuote, "menuItem_Context_PasteAsQuote");
        menuItem_Context_PasteAsQuote.Click += menuTextPasteQuote_Click;
        // 
        // menuItem_Context_PasteAsImage
        // 
        menuItem_Context_PasteAsImage.Name = "menuItem_Context_PasteAsImage";
        resources.ApplyResources(menuItem_Context_PasteAsImage, "menuItem_Context_PasteAsImage");
        menuItem_Context_PasteAsImage.Click += menuTextPasteAsImage_Click;
        // 
        // menuItem_Context_Separator3
        // 
        menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
        resources.ApplyResources(menuItem_Context_Separator3, "menuItem_Context_Separator3");
        // 
        // menuItem_Context_UndoTyping
        // 
        menuItem_Context_UndoTyping.MergeIndex = 0;
        menuItem_Context_UndoTyping.Name = "menuItem_Context_UndoTyping";
        resources.ApplyResources(menuItem_Context_UndoTyping, "menuItem_Context_UndoTyping");
        menuItem_Context_UndoTyping.Click += menuTextUndo_Click;
        // 
        // menuItem_Context_RedoTyping
        // 
        menuItem_Context_RedoTyping.MergeIndex = 1;
        menuItem_Context_RedoTyping.Name = "menuItem_Context_RedoTyping";
        resources.ApplyResources(menuItem_Context_RedoTyping, "menuItem_Context_RedoTyping");
        menuItem_Context_RedoTyping.Click += menuTextRedo_Click;
        // 
        // menuItem_Context_Separator4
        // 
        menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
        resources.ApplyResources(menuItem_Context_Separator4, "menuItem_Context_Separator4");
        // 
        // menuItem_Context_SelectAll
        // 
        menuItem_Context_SelectAll.MergeIndex = 10;
        menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
        resources.ApplyResources(menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
        menuItem_Context_SelectAll.Click += menuTextSelectAll_Click;
        // 
        // menuMainSep1
        // 
        menuMainSep1.MergeIndex = 3;
        menuMainSep1.Name = "menuMainSep1";
        resources.ApplyResources(menuMainSep1, "menuMainSep1");
        // 
        // menuItem_Context_Format
        // 
        menuItem_Context_Format.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Format_FontDialog, menuItem_Context_Format_FontColor, menuItem_Context_Format_Separator1, menuItem_Context_Format_Normal, menuItem_Context_Format_Bold, menuItem_Context_Format_Italic, menuItem_Context_Format_Underline, menuItem_Context_Format_Superscript, menuItem_Context_Format_Subscript, menuItem_Context_Format_Strikeout, menuItem_Context_Format_Separator2, menuItem_Context_Format_FontIncrease, menuItem_Context_Format_FontDecrease, menuItem_Context_Format_SeparatorFontIndent, menuItem_Context_Format_InsertIndent, menuItem_Context_Format_RemoveIndent, menuItem_Context_Format_Separator3, menuItem_Context_Format_UnorderedList, menuItem_Context_Format_OrderedList });
        menuItem_Context_Format.MergeIndex = 4;
        menuItem_Context_Format.Name = "menuItem_Context_Format";
        resources.ApplyResources(menuItem_Context_Format, "menuItem_Context_Format");
        // 
        // menuItem_Context_Format_FontDialog
        // 
        menuItem_Context_Format_FontDialog.MergeIndex = 0;
        menuItem_Context_Format_FontDialog.Name = "menuItem_Context_Format_FontDialog";
        resources.ApplyResources(menuItem_Context_Format_FontDialog, "menuItem_Context_Format_FontDialog");
        menuItem_Context_Format_FontDialog.Click += menuTextFontDialog_Click;
        // 
        // menuItem_Context_Format_FontColor
        // 
        menuItem_Context_Format_FontColor.MergeIndex = 1;
        menuItem_Context_Format_FontColor.Name = "menuItem_Context_Format_FontColor";
        resources.ApplyResources(menuItem_Context_Format_FontColor, "menuItem_Context_Format_FontColor");
        menuItem_Context_Format_FontColor.Click += menuTextFontColor_Click;
        // 
        // menuItem_Context_Format_Separator1
        // 
        menuItem_Context_Format_Separator1.MergeIndex = 2;
        menuItem_Context_Format_Separator1.Name = "menuItem_Context_Format_Separator1";
        resources.ApplyResources(menuItem_Context_Format_Separator1, "menuItem_Context_Format_Separator1");
        // 
        // menuItem_Context_Format_Normal
        // 
        menuItem_Context_Format_Normal.MergeIndex = 3;
        menuItem_Context_Format_Normal.Name = "menuItem_Context_Format_Normal";
        resources.ApplyResources(menuItem_Context_Format_Normal, "menuItem_Context_Format_Normal");
        menuItem_Context_Format_Normal.Click += menuTextFontNormal_Click;
        // 
        // menuItem_Context_Format_Bold
        // 
        menuItem_Context_Format_Bold.MergeIndex = 4;
        menuItem_Context_Format_Bold.Name = "menuItem_Context_Format_Bold";
        resources.ApplyResources(menuItem_Context_Format_Bold, "menuItem_Context_Format_Bold");
        menuItem_Context_Format_Bold.Click += menuTextFontBold_Click;
        // 
        // menuItem_Context_Format_Italic
        // 
        menuItem_Context_Format_Italic.MergeIndex = 5;
        menuItem_Context_Format_Italic.Name = "menuItem_Context_Format_Italic";
        resources.ApplyResources(menuItem_Context_Format_Italic, "menuItem_Context_Format_Italic");
        menuItem_Context_Format_Italic.Click += menuTextFontItalic_Click;
        // 
        // menuItem_Context_Format_Underline
        // 
        menuItem_Context_Format_Underline.MergeIndex = 6;
        menuItem_Context_Format_Underline.Name = "menuItem_Context_Format_Underline";
        resources.ApplyResources(menuItem_Context_Format_Underline, "menuItem_Context_Format_Underline");
        menuItem_Context_Format_Underline.Click += menuTextFontUnderline_Click;
        // 
        // menuItem_Context_Format_Superscript
        // 
        menuItem_Context_Format_Superscript.MergeIndex = 7;
        menuItem_Context_Format_Superscript.Name = "menuItem_Context_Format_Superscript";
        resources.ApplyResources(menuItem_Context_Format_Superscript, "menuItem_Context_Format_Superscript");
        menuItem_Context_Format_Superscript.Click += menuTextFontSuperscript_Click;
        // 
        // menuItem_Context_Format_Subscript
        // 
        menuItem_Context_Format_Subscript.MergeIndex = 8;
        menuItem_Context_Format_Subscript.Name = "menuItem_Context_Format_Subscript";
        resources.ApplyResources(menuItem_Context_Format_Subscript, "menuItem_Context_Format_Subscript");
        menuItem_Context_Format_Subscript.Click += menuTextFontSubscript_Click;
        // 
        // menuItem_Context_Format_Strikeout
        // 
        menuItem_Context_Format_Strikeout.MergeIndex = 9;
        menuItem_Context_Format_Strikeout.Name = "menuItem_Context_Format_Strikeout";
        resources.ApplyResources(menuItem_Context_Format_Strikeout, "menuItem_Context_Format_Strikeout");
        menuItem_Context_Format_Strikeout.Click += menuTextFontStrikeout_Click;
        // 
        // menuItem_Context_Format_Separator2
        // 
        menuItem_Context_Format_Separator2.MergeIndex = 10;
        menuItem_Context_Format_Separator2.Name = "menuItem_Context_Format_Separator2";
        resources.ApplyResources(menuItem_Context_Format_Separator2, "menuItem_Context_Format_Separator2");
        // 
        // menuItem_Context_Format_FontIncrease
        // 
        menuItem_Context_Format_FontIncrease.MergeIndex = 11;
        menuItem_Context_Format_FontIncrease.Name = "menuItem_Context_Format_FontIncrease";
        resources.ApplyResources(menuItem_Context_Format_FontIncrease, "menuItem_Context_Format_FontIncrease");
        menuItem_Context_Format_FontIncrease.Click += menuTextFontIncrease_Click;
        // 
        // menuItem_Context_Format_FontDecrease
        // 
        menuItem_Context_Format_FontDecrease.MergeIndex = 12;
        menuItem_Context_Format_FontDecrease.Name = "menuItem_Context_Format_FontDecrease";
        resources.ApplyResources(menuItem_Context_Format_FontDecrease, "menuItem_Context_Format_FontDecrease");
        menuItem_Context_Format_FontDecrease.Click += menuTextFontDecrease_Click;
        // 
        // menuItem_Context_Format_SeparatorFontIndent
        // 
        menuItem_Context_Format_SeparatorFontIndent.MergeIndex = 13;
        menuItem_Context_Format_SeparatorFontIndent.Name = "menuItem_Context_Format_SeparatorFontIndent";
        resources.ApplyResources(menuItem_Context_Format_SeparatorFontIndent, "menuItem_Context_Format_SeparatorFontIndent");
        // 
        // menuItem_Context_Format_InsertIndent
        // 
        menuItem_Context_Format_InsertIndent.MergeIndex = 14;
        menuItem_Context_Format_InsertIndent.Name = "menuItem_Context_Format_InsertIndent";
        resources.ApplyResources(menuItem_Context_Format_InsertIndent, "menuItem_Context_Format_InsertIndent");
        menuItem_Context_Format_InsertIndent.Click += menuTextFontIndent_Click;
        // 
        // menuItem_Context_Format_RemoveIndent
        // 
        menuItem_Context_Format_RemoveIndent.MergeIndex = 15;
        menuItem_Context_Format_RemoveIndent.Name = "menuItem_Context_Format_RemoveIndent";
        resources.ApplyResources(menuItem_Context_Format_RemoveIndent, "menuItem_Context_Format_RemoveIndent");
        menuItem_Context_Format_RemoveIndent.Click += menuTextFontOutdent_Click;
        // 
        // menuItem_Context_Format_Separator3
        // 
        menuItem_Context_Format_Separator3.MergeIndex = 16;
        menuItem_Context_Format_Separator3.Name = "menuItem_Context_Format_Separator3";
        resources.ApplyResources(menuItem_Context_Format_Separator3, "menuItem_Context_Format_Separator3");
        // 
        // menuItem_Context_Format_UnorderedList
        // 
        menuItem_Context_Format_UnorderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { discToolStripMenuItem, circleToolStripMenuItem, squareToolStripMenuItem });
        menuItem_Context_Format_UnorderedList.MergeIndex = 17;
        menuItem_Context_Format_UnorderedList.Name = "menuItem_Context_Format_UnorderedList";
        resources.ApplyResources(menuItem_Context_Format_UnorderedList, "menuItem_Context_Format_UnorderedList");
        menuItem_Context_Format_UnorderedList.DropDownItemClicked += menuItem_Context_Format_UnorderedList_DropDownItemClicked;
        menuItem_Context_Format_UnorderedList.Click += menuTextFontListUnordered_Click;
        // 
        // discToolStripMenuItem
        // 
        discToolStripMenuItem.Name = "discToolStripMenuItem";
        discToolStripMenuItem.Tag = "disc";
        resources.ApplyResources(discToolStripMenuItem, "discToolStripMenuItem");
        // 
        // circleToolStripMenuItem
        // 
        circleToolStripMenuItem.Name = "circleToolStripMenuItem";
        circleToolStripMenuItem.Tag = "circle";
        resources.ApplyResources(circleToolStripMenuItem, "circleToolStripMenuItem");
        // 
        // squareToolStripMenuItem
        // 
        squareToolStripMenuItem.Name = "squareToolStripMenuItem";
        squareToolStripMenuItem.Tag = "square";
        resources.ApplyResources(squareToolStripMenuItem, "squareToolStripMenuItem");
        // 
        // menuItem_Context_Format_OrderedList
        // 
        menuItem_Context_Format_OrderedList.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { decimalToolStripMenuItem, lowerLatinToolStripMenuItem, upperLatinToolStripMenuItem, lowerGreekToolStripMenuItem, upperGreekToolStripMenuItem });
        menuItem_Context_Format_OrderedList.MergeIndex = 16;
        menuItem_Context_Format_OrderedList.Name = "menuItem_Context_Format_OrderedList";
        resources.ApplyResources(menuItem_Context_Format_OrderedList, "menuItem_Context_Format_OrderedList");
        menuItem_Context_Format_OrderedList.DropDownItemClicked += menuItem_Context_Format_OrderedList_DropDownItemClicked;
        menuItem_Context_Format_OrderedList.Click += menuTextFontListOrdered_Click;
        // 
        // decimalToolStripMenuItem
        // 
        decimalToolStripMenuItem.Name = "decimalToolStripMenuItem";
        decimalToolStripMenuItem.Tag = "decimal";
        resources.ApplyResources(decimalToolStripMenuItem, "decimalToolStripMenuItem");
        // 
        // lowerLatinToolStripMenuItem
        // 
        lowerLatinToolStripMenuItem.Name = "lowerLatinToolStripMenuItem";
        lowerLatinToolStripMenuItem.Tag = "lower-latin";
        resources.ApplyResources(lowerLatinToolStripMenuItem, "lowerLatinToolStripMenuItem");
        // 
        // upperLatinToolStripMenuItem
        // 
        upperLatinToolStripMenuItem.Name = "upperLatinToolStripMenuItem";
        upperLatinToolStripMenuItem.Tag = "upper-latin";
        resources.ApplyResources(upperLatinToolStripMenuItem, "upperLatinToolStripMenuItem");
        // 
        // lowerGreekToolStripMenuItem
        // 
        lowerGreekToolStripMenuItem.Name = "lowerGreekToolStripMenuItem";
        lowerGreekToolStripMenuItem.Tag = "lower-roman";
        resources.ApplyResources(lowerGreekToolStripMenuItem, "lowerGreekToolStripMenuItem");
        // 
        // upperGreekToolStripMenuItem
        // 
        upperGreekToolStripMenuItem.Name = "upperGreekToolStripMenuItem";
        upperGreekToolStripMenuItem.Tag = "upper-roman";
        resources.ApplyResources(upperGreekToolStripMenuItem, "upperGreekToolStripMenuItem");
        // 
        // menuItem_Context_Justify
        // 
        menuItem_Context_Justify.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Justify_Left, menuItem_Context_Justify_Center, menuItem_Context_Justify_Right, menuItem_Context_Justify_BothSides });
        menuItem_Context_Justify.MergeIndex = 5;
        menuItem_Context_Justify.Name = "menuItem_Context_Justify";
        resources.ApplyResources(menuItem_Context_Justify, "menuItem_Context_Justify");
        // 
        // menuItem_Context_Justify_Left
        // 
        menuItem_Context_Justify_Left.MergeIndex = 0;
        menuItem_Context_Justify_Left.Name = "menuItem_Context_Justify_Left";
        resources.ApplyResources(menuItem_Context_Justify_Left, "menuItem_Context_Justify_Left");
        menuItem_Context_Justify_Left.Click += menuJustifyLeft_Click;
        // 
        // menuItem_Context_Justify_Center
        // 
        menuItem_Context_Justify_Center.MergeIndex = 1;
        menuItem_Context_Justify_Center.Name = "menuItem_Context_Justify_Center";
        resources.ApplyResources(menuItem_Context_Justify_Center, "menuItem_Context_Justify_Center");
        menuItem_Context_Justify_Center.Click += menuJustifyCenter_Click;
        // 
        // menuItem_Context_Justify_Right
        // 
        menuItem_Context_Justify_Right.MergeIndex = 2;
        menuItem_Context_Justify_Right.Name = "menuItem_Context_Justify_Right";
        resources.ApplyResources(menuItem_Context_Justify_Right, "menuItem_Context_Justify_Right");
        menuItem_Context_Justify_Right.Click += menuJustifyRight_Click;
        // 
        // menuItem_Context_Justify_BothSides
        // 
        menuItem_Context_Justify_BothSides.Name = "menuItem_Context_Justify_BothSides";
        resources.ApplyResources(menuItem_Context_Justify_BothSides, "menuItem_Context_Justify_BothSides");
        menuItem_Context_Justify_BothSides.Click += menuJustifyBothSides_Click;
        // 
        // menuItem_Context_Separator6
        // 
        menuItem_Context_Separator6.MergeIndex = 7;
        menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
        resources.ApplyResources(menuItem_Context_Separator6, "menuItem_Context_Separator6");
        // 
        // menuItem_Context_Insert
        // 
        menuItem_Context_Insert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Insert_DateAndTime, menuItem_Context_Insert_File, menuItem_Context_Insert_Image, menuItem_Context_Insert_ImageAsLink, menuItem_Context_Insert_Link, menuItem_Context_Insert_Text, menuItem_Context_Insert_Html, menuItem_Context_Insert_Table, menuItem_Context_Insert_Symbol, menuItem_Context_Insert_Line, menuItem_Context_Insert_Variable, menuItem_Context_Insert_Placeholder });
        menuItem_Context_Insert.MergeIndex = 8;
        menuItem_Context_Insert.Name = "menuItem_Context_Insert";
        resources.ApplyResources(menuItem_Context_Insert, "menuItem_Context_Insert");
        // 
        // menuItem_Context_Insert_DateAndTime
        // 
        menuItem_Context_Insert_DateAndTime.Name = "menuItem_Context_Insert_DateAndTime";
        resources.ApplyResources(menuItem_Context_Insert_DateAndTime, "menuItem_Context_Insert_DateAndTime");
        menuItem_Context_Insert_DateAndTime.Click += dateAndTimeToolStripMenuItem_Click;
        // 
        // menuItem_Context_Insert_File
        // 
        menuItem_Context_Insert_File.Name = "menuItem_Context_Insert_File";
        resources.ApplyResources(menuItem_Context_Insert_File, "menuItem_Context_Insert_File");
        menuItem_Context_Insert_File.Click += fileToolStripMenuItem_Click;
        // 
        // menuItem_Context_Insert_Image
        // 
        menuItem_Context_Insert_Image.MergeIndex = 2;
        menuItem_Context_Insert_Image.Name = "menuItem_Context_Insert_Image";
        resources.ApplyResources(menuItem_Context_Insert_Image, "menuItem_Context_Insert_Image");
        menuItem_Context_Insert_Image.Click += menuInsertImage_Click;
        // 
        // menuItem_Context_Insert_ImageAsLink
        // 
        menuItem_Context_Insert_ImageAsLink.Name = "menuItem_Context_Insert_ImageAsLink";
        resources.ApplyResources(menuItem_Context_Insert_ImageAsLink, "menuItem_Context_Insert_ImageAsLink");
        menuItem_Context_Insert_ImageAsLink.Click += imageAsLinkToolStripMenuItem_Click;
        // 
        // menuItem_Context_Insert_Link
        // 
        menuItem_Context_Insert_Link.MergeIndex = 1;
        menuItem_Context_Insert_Link.Name = "menuItem_Context_Insert_Link";
        resources.ApplyResources(menuItem_Context_Insert_Link, "menuItem_Context_Insert_Link");
        menuItem_Context_Insert_Link.Click += menuInsertLink_Click;
        // 
        // menuItem_Context_Insert_Text
        // 
        menuItem_Context_Insert_Text.MergeIndex = 3;
        menuItem_Context_Insert_Text.Name = "menuItem_Context_Insert_Text";
        resources.ApplyResources(menuItem_Context_Insert_Text, "menuItem_Context_Insert_Text");
        menuItem_Context_Insert_Text.Click += menuInsertText_Click;
        // 
        // menuItem_Context_Insert_Html
        // 
        menuItem_Context_Insert_Html.MergeIndex = 4;
        menuItem_Context_Insert_Html.Name = "menuItem_Context_Insert_Html";
        resources.ApplyResources(menuItem_Context_Insert_Html, "menuItem_Context_Insert_Html");
        menuItem_Context_Insert_Html.Click += menuInsertHtml_Click;
        // 
        // menuItem_Context_Insert_Table
        // 
        menuItem_Context_Insert_Table.MergeIndex = 5;
        menuItem_Context_Insert_Table.Name = "menuItem_Context_Insert_Table";
        resources.ApplyResources(menuItem_Context_Insert_Table, "menuItem_Context_Insert_Table");
        menuItem_Context_Insert_Table.Click += menuInsertTable_Click;
        // 
        // menuItem_Context_Insert_Symbol
        // 
        menuItem_Context_Insert_Symbol.Name = "menuItem_Context_Insert_Symbol";
        resources.ApplyResources(menuItem_Context_Insert_Symbol, "menuItem_Context_Insert_Symbol");
        menuItem_Context_Insert_Symbol.Click += symbolToolStripMenuItem_Click;
        // 
        // menuItem_Context_Insert_Line
        // 
        menuItem_Context_Insert_Line.MergeIndex = 0;
        menuItem_Context_Insert_Line.Name = "menuItem_Context_Insert_Line";
        resources.ApplyResources(menuItem_Context_Insert_Line, "menuItem_Context_Insert_Line");
        menuItem_Context_Insert_Line.Click += menuInsertLine_Click;
        // 
        // menuItem_Context_Insert_Variable
        // 
        menuItem_Context_Insert_Variable.Name = "menuItem_Context_Insert_Variable";
        resources.ApplyResources(menuItem_Context_Insert_Variable, "menuItem_Context_Insert_Variable");
        menuItem_Context_Insert_Variable.Click += menuInsertVariable_Click;
        // 
        // menuItem_Context_Insert_Placeholder
        // 
        menuItem_Context_Insert_Placeholder.Name = "menuItem_Context_Insert_Placeholder";
        resources.ApplyResources(menuItem_Context_Insert_Placeholder, "menuItem_Context_Insert_Placeholder");
        menuItem_Context_Insert_Placeholder.Click += menuInsertPlaceholder_Click;
        // 
        // menuItem_Context_SeparatorLinks
        // 
        menuItem_Context_SeparatorLinks.Name = "menuItem_Context_SeparatorLinks";
        resources.ApplyResources(menuItem_Context_SeparatorLinks, "menuItem_Context_SeparatorLinks");
        // 
        // menuItem_Context_EditLink
        // 
        menuItem_Context_EditLink.Name = "menuItem_Context_EditLink";
        resources.ApplyResources(menuItem_Context_EditLink, "menuItem_Context_EditLink");
        menuItem_Context_EditLink.Click += menuItem_Context_EditLink_Click;
        // 
        // menuItem_Context_OpenLink
        // 
        menuItem_Context_OpenLink.Name = "menuItem_Context_OpenLink";
        resources.ApplyResources(menuItem_Context_OpenLink, "menuItem_Context_OpenLink");
        menuItem_Context_OpenLink.Click += menuItem_Context_OpenLink_Click;
        // 
        // menuItem_Context_CopyLink
        // 
        menuItem_Context_CopyLink.Name = "menuItem_Context_CopyLink";
        resources.ApplyResources(menuItem_Context_CopyLink, "menuItem_Context_CopyLink");
        menuItem_Context_CopyLink.Click += menuItem_Context_CopyLink_Click;
        // 
        // menuItem_Context_RemoveLink
        // 
        menuItem_Context_RemoveLink.Name = "menuItem_Context_RemoveLink";
        resources.ApplyResources(menuItem_Context_RemoveLink, "menuItem_Context_RemoveLink");
        menuItem_Context_RemoveLink.Click += menuItem_Context_RemoveLink_Click;
        // 
        // menuItem_Context_Separator7
        // 
        menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
        resources.ApplyResources(menuItem_Context_Separator7, "menuItem_Context_Separator7");
        // 
        // menuItem_Context_Zoom
        // 
        menuItem_Context_Zoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_ZoomIncrease, menuItem_Context_ZoomDecrease, menuItem_Context_ZoomOriginal });
        menuItem_Context_Zoom.Name = "menuItem_Context_Zoom";
        resources.ApplyResources(menuItem_Context_Zoom, "menuItem_Context_Zoom");
        // 
        // menuItem_Context_ZoomIncrease
        // 
        menuItem_Context_ZoomIncrease.Name = "menuItem_Context_ZoomIncrease";
        resources.ApplyResources(menuItem_Context_ZoomIncrease, "menuItem_Context_ZoomIncrease");
        menuItem_Context_ZoomIncrease.Click += menuItem_Context_ZoomIncrease_Click;
        // 
        // menuItem_Context_ZoomDecrease
        // 
        menuItem_Context_ZoomDecrease.Name = "menuItem_Context_ZoomDecrease";
        resources.ApplyResources(menuItem_Context_ZoomDecrease, "menuItem_Context_ZoomDecrease");
        menuItem_Context_ZoomDecrease.Click += menuItem_Context_ZoomDecrease_Click;
        // 
        // menuItem_Context_ZoomOriginal
        // 
        menuItem_Context_ZoomOriginal.Name = "menuItem_Context_ZoomOriginal";
        resources.ApplyResources(menuItem_Context_ZoomOriginal, "menuItem_Context_ZoomOriginal");
        menuItem_Context_ZoomOriginal.Click += menuItem_Context_ZoomOriginal_Click;
        // 
        // menuItem_Context_EditSource
        // 
        menuItem_Context_EditSource.Name = "menuItem_Context_EditSource";
        resources.ApplyResources(menuItem_Context_EditSource, "menuItem_Context_EditSource");
        menuItem_Context_EditSource.Click += menuEditHtml_Click;
        // 
        // menuItem_Context_Separator8
        // 
        menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
        resources.ApplyResources(menuItem_Context_Separator8, "menuItem_Context_Separator8");
        // 
        // menuItem_Context_Translate
        // 
        menuItem_Context_Translate.Name = "menuItem_Context_Translate";
        resources.ApplyResources(menuItem_Context_Translate, "menuItem_Context_Translate");
        menuItem_Context_Translate.Click += menuItem_Context_Translate_Click;
        // 
        // translateSeparator
        // 
        translateSeparator.Name = "translateSeparator";
        resources.ApplyResources(translateSeparator, "translateSeparator");
        // 
        // menuItem_Context_SpellCheckLanguage
        // 
        menuItem_Context_SpellCheckLanguage.Name = "menuItem_Context_SpellCheckLanguage";
        resources.ApplyResources(menuItem_Context_SpellCheckLanguage, "menuItem_Context_SpellCheckLanguage");
        // 
        // menuItem_Context_UseAutomaticSpellCheck
        // 
        menuItem_Context_UseAutomaticSpellCheck.Name = "menuItem_Context_UseAutomaticSpellCheck";
        resources.ApplyResources(menuItem_Context_UseAutomaticSpellCheck, "menuItem_Context_UseAutomaticSpellCheck");
        // 
        // menuItem_Context_CheckSpelling
        // 
        menuItem_Context_CheckSpelling.Name = "menuItem_Context_CheckSpelling";
        resources.ApplyResources(menuItem_Context_CheckSpelling, "menuItem_Context_CheckSpelling");
        // 
        // menuItem_Context_NextMisspelled
        // 
        menuItem_Context_NextMisspelled.Name = "menuItem_Context_NextMisspelled";
        resources.ApplyResources(menuItem_Context_NextMisspelled, "menuItem_Context_NextMisspelled");
        // 
        // menuItem_Context_MarkAllMisspelled
        // 
        menuItem_Context_MarkAllMisspelled.Name = "menuItem_Context_MarkAllMisspelled";
        resources.ApplyResources(menuItem_Context_MarkAllMisspelled, "menuItem_Context_MarkAllMisspelled");
        menuItem_Context_MarkAllMisspelled.Tag = "mac:alternate=true";
        // 
        // buttonPaste
        // 
        buttonPaste.CanUseNativeControl = false;
        buttonPaste.DropDownSplit = false;
        resources.ApplyResources(buttonPaste, "buttonPaste");
        buttonPaste.Name = "buttonPaste";
        buttonPaste.FormatSelected += buttonPaste_FormatSelected;
        buttonPaste.SettingDefaultOptionNeeded += ButtonPaste_SettingDefaultOptionNeeded;
        // 
        // buttonImageOptions
        // 
        buttonImageOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_ImageOptions_Small, menuItem_ImageOptions_Medium, menuItem_ImageOptions_Large, menuItem_ImageOptions_Original, menuItem_ImageOptions_Custom, toolStripSeparator1, menuItem_ImageOptions_Rotate, menuItem_ImageOptions_Flip, menuItem_ImageOptions_Separator1, menuItem_ImageOptions_EditAltText, menuItem_ImageOptions_Separator2, menuItem_ImageOptions_SetDefault });
        buttonImageOptions.DropDownSplit = false;
        resources.ApplyResources(buttonImageOptions, "buttonImageOptions");
        buttonImageOptions.Name = "buttonImageOptions";
        buttonImageOptions.DropDownOpening += buttonImageOptions_DropDownOpening;
        // 
        // menuItem_ImageOptions_Small
        // 
        menuItem_ImageOptions_Small.Name = "menuItem_ImageOptions_Small";
        menuItem_ImageOptions_Small.Tag = "size_small";
        resources.ApplyResources(menuItem_ImageOptions_Small, "menuItem_ImageOptions_Small");
        menuItem_ImageOptions_Small.Click += menuItem_ImageOptions_Small_Click;
        // 
        // menuItem_ImageOptions_Medium
        // 
        menuItem_ImageOptions_Medium.Name = "menuItem_ImageOptions_Medium";
        menuItem_ImageOptions_Medium.Tag = "size_medium";
        resources.ApplyResources(menuItem_ImageOptions_Medium, "menuItem_ImageOptions_Medium");
        menuItem_ImageOptions_Medium.Click += menuItem_ImageOptions_Medium_Click;
        // 
        // menuItem_ImageOptions_Large
        // 
        menuItem_ImageOptions_Large.Name = "menuItem_ImageOptions_Large";
        menuItem_ImageOptions_Large.Tag = "size_large";
        resources.ApplyResources(menuItem_ImageOptions_Large, "menuItem_ImageOptions_Large");
        menuItem_ImageOptions_Large.Click += menuItem_ImageOptions_Large_Click;
        // 
        // menuItem_ImageOptions_Original
        // 
        menuItem_ImageOptions_Original.Name = "menuItem_ImageOptions_Original";
        menuItem_ImageOptions_Original.Tag = "size_original";
        resources.ApplyResources(menuItem_ImageOptions_Original, "menuItem_ImageOptions_Original");
        menuItem_ImageOptions_Original.Click += menuItem_ImageOptions_Original_Click;
        // 
        // menuItem_ImageOptions_Custom
        // 
        menuItem_ImageOptions_Custom.Name = "menuItem_ImageOptions_Custom";
        menuItem_ImageOptions_Custom.Tag = "size_custom";
        resources.ApplyResources(menuItem_ImageOptions_Custom, "menuItem_ImageOptions_Custom");
        menuItem_ImageOptions_Custom.Click += menuItem_ImageOptions_Custom_Click;
        // 
        // toolStripSeparator1
        // 
        toolStripSeparator1.Name = "toolStripSeparator1";
        resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
        // 
        // menuItem_ImageOptions_Rotate
        // 
        menuItem_ImageOptions_Rotate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_ImageOptions_Rotate_Left, menuItem_ImageOptions_Rotate_Right });
        menuItem_ImageOptions_Rotate.Name = "menuItem_ImageOptions_Rotate";
        resources.ApplyResources(menuItem_ImageOptions_Rotate, "menuItem_ImageOptions_Rotate");
        // 
        // menuItem_ImageOptions_Rotate_Left
        // 
        menuItem_ImageOptions_Rotate_Left.Name = "menuItem_ImageOptions_Rotate_Left";
        resources.ApplyResources(menuItem_ImageOptions_Rotate_Left, "menuItem_ImageOptions_Rotate_Left");
        menuItem_ImageOptions_Rotate_Left.Click += menuItem_ImageOptions_Rotate_Left_Click;
        // 
        // menuItem_ImageOptions_Rotate_Right
        // 
        menuItem_ImageOptions_Rotate_Right.Name = "menuItem_ImageOptions_Rotate_Right";
        resources.ApplyResources(menuItem_ImageOptions_Rotate_Right, "menuItem_ImageOptions_Rotate_Right");
        menuItem_ImageOptions_Rotate_Right.Click += menuItem_ImageOptions_Rotate_Right_Click;
        // 
        // menuItem_ImageOptions_Flip
        // 
        menuItem_ImageOptions_Flip.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_ImageOptions_Flip_Vertical, menuItem_ImageOptions_Flip_Horizontal });
        menuItem_ImageOptions_Flip.Name = "menuItem_ImageOptions_Flip";
        resources.ApplyResources(menuItem_ImageOptions_Flip, "menuItem_ImageOptions_Flip");
        // 
        // menuItem_ImageOptions_Flip_Vertical
        // 
        menuItem_ImageOptions_Flip_Vertical.Name = "menuItem_ImageOptions_Flip_Vertical";
        resources.ApplyResources(menuItem_ImageOptions_Flip_Vertical, "menuItem_ImageOptions_Flip_Vertical");
        menuItem_ImageOptions_Flip_Vertical.Click += menuItem_ImageOptions_Flip_Vertical_Click;
        // 
        // menuItem_ImageOptions_Flip_Horizontal
        // 
        menuItem_ImageOptions_Flip_Horizontal.Name = "menuItem_ImageOptions_Flip_Horizontal";
        resources.ApplyResources(menuItem_ImageOptions_Flip_Horizontal, "menuItem_ImageOptions_Flip_Horizontal");
        menuItem_ImageOptions_Flip_Horizontal.Click += menuItem_ImageOptions_Flip_Horizontal_Click;
        // 
        // menuItem_ImageOptions_Separator1
        // 
        menuItem_ImageOptions_Separator1.Name = "menuItem_ImageOptions_Separator1";
        resources.ApplyResources(menuItem_ImageOptions_Separator1, "menuItem_ImageOptions_Separator1");
        // 
        // menuItem_ImageOptions_EditAltText
        // 
        menuItem_ImageOptions_EditAltText.Name = "menuItem_ImageOptions_EditAltText";
        resources.ApplyResources(menuItem_ImageOptions_EditAltText, "menuItem_ImageOptions_EditAltText");
        menuItem_ImageOptions_EditAltText.Click += menuItem_ImageOptions_EditAltText_Click;
        // 
        // menuItem_ImageOptions_Separator2
        // 
        menuItem_ImageOptions_Separator2.Name = "menuItem_ImageOptions_Separator2";
        resources.ApplyResources(menuItem_ImageOptions_Separator2, "menuItem_ImageOptions_Separator2");
        // 
        // menuItem_ImageOptions_SetDefault
        // 
        menuItem_ImageOptions_SetDefault.Name = "menuItem_ImageOptions_SetDefault";
        resources.ApplyResources(menuItem_ImageOptions_SetDefault, "menuItem_ImageOptions_SetDefault");
        menuItem_ImageOptions_SetDefault.Click += menuItem_ImageOptions_SetDefault_Click;
        // 
        // tableLayoutPanelEx1
        // 
        resources.ApplyResources(tableLayoutPanelEx1, "tableLayoutPanelEx1");
        tableLayoutPanelEx1.Controls.Add(toolStrip_Edit, 0, 0);
        tableLayoutPanelEx1.Controls.Add(toolStrip_buttons, 1, 0);
        tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
        // 
        // toolStrip_buttons
        // 
        resources.ApplyResources(toolStrip_buttons, "toolStrip_buttons");
        toolStrip_buttons.ItemsAlignment = Common.UI.Controls.ControlToolStrip.ToolStripAlignment.RightOrBottom;
        toolStrip_buttons.MoreButtonKind = Common.UI.Controls.ControlToolStrip.MoreButtonVisibility.AlwaysShow;
        toolStrip_buttons.Name = "toolStrip_buttons";
        toolStrip_buttons.VerticalItemsAlignment = Common.UI.Controls.ControlToolStrip.ToolStripVerticalAlignment.TopOrLeft;
        toolStrip_buttons.Paint += toolStrip_buttons_Paint;
        // 
        // toolStrip_TableEdit
        // 
        resources.ApplyResources(toolStrip_TableEdit, "toolStrip_TableEdit");
        toolStrip_TableEdit.Items.Add(stripButton_Table_Shading);
        toolStrip_TableEdit.Items.Add(stripButton_Table_Border);
        toolStrip_TableEdit.Items.Add(stripButton_Table_Align);
        toolStrip_TableEdit.Items.Add(separator_Table_Popup);
        toolStrip_TableEdit.Items.Add(stripButton_Table_Insert);
        toolStrip_TableEdit.Items.Add(stripButton_Table_Delete);
        toolStrip_TableEdit.Items.Add(stripButton_Table_SplitMerge);
        toolStrip_TableEdit.Items.Add(stripButton_Table_Properties);
        toolStrip_TableEdit.Name = "toolStrip_TableEdit";
        toolStrip_TableEdit.Paint += toolStrip_TableEdit_Paint;
        // 
        // stripButton_Table_Shading
        // 
        resources.ApplyResources(stripButton_Table_Shading, "stripButton_Table_Shading");
        stripButton_Table_Shading.Name = "stripButton_Table_Shading";
        stripButton_Table_Shading.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Table_Shading.ColorChanged += StripButton_Table_Shading_ColorChanged;
        // 
        // stripButton_Table_Border
        // 
        resources.ApplyResources(stripButton_Table_Border, "stripButton_Table_Border");
        stripButton_Table_Border.Name = "stripButton_Table_Border";
        stripButton_Table_Border.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Table_Border.DropDownOpening += stripButton_Table_Border_DropDownOpening;
        stripButton_Table_Border.DropDownItemClicked += Table_Border_DropDownItemClicked;
        // 
        // stripButton_Table_Align
        // 
        resources.ApplyResources(stripButton_Table_Align, "stripButton_Table_Align");
        stripButton_Table_Align.Name = "stripButton_Table_Align";
        stripButton_Table_Align.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Table_Align.DropDownItemClicked += Table_Align_DropDownItemClicked;
        // 
        // separator_Table_Popup
        // 
        resources.ApplyResources(separator_Table_Popup, "separator_Table_Popup");
        separator_Table_Popup.Name = "separator_Table_Popup";
        separator_Table_Popup.TabStop = false;
        // 
        // stripButton_Table_Insert
        // 
        stripButton_Table_Insert.DropDownSplit = false;
        resources.ApplyResources(stripButton_Table_Insert, "stripButton_Table_Insert");
        stripButton_Table_Insert.Name = "stripButton_Table_Insert";
        // 
        // stripButton_Table_Delete
        // 
        stripButton_Table_Delete.DropDownSplit = false;
        resources.ApplyResources(stripButton_Table_Delete, "stripButton_Table_Delete");
        stripButton_Table_Delete.Name = "stripButton_Table_Delete";
        // 
        // stripButton_Table_SplitMerge
        // 
        stripButton_Table_SplitMerge.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_TablePopup_SplitMerge_Merge, separator_TablePopup_Merge, menuItem_TablePopup_SplitMerge_Horizontally, menuItem_TablePopup_SplitMerge_Vertically, separator_TablePopup_Merge2, menuItem_TablePopup_SplitMerge_SplitTable });
        stripButton_Table_SplitMerge.DropDownSplit = false;
        resources.ApplyResources(stripButton_Table_SplitMerge, "stripButton_Table_SplitMerge");
        stripButton_Table_SplitMerge.Name = "stripButton_Table_SplitMerge";
        // 
        // stripButton_Table_Properties
        // 
        resources.ApplyResources(stripButton_Table_Properties, "stripButton_Table_Properties");
        stripButton_Table_Properties.Name = "stripButton_Table_Properties";
        stripButton_Table_Properties.Style = Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
        stripButton_Table_Properties.Click += Table_Properties_Click;
        // 
        // ControlHtmlEditor
        // 
        Controls.Add(buttonImageOptions);
        Controls.Add(buttonPaste);
        Controls.Add(toolStrip_TableEdit);
        Controls.Add(htmlEditorBrowser);
        Controls.Add(tableLayoutPanelEx1);
        Name = "ControlHtmlEditor";
        resources.ApplyResources(this, "$this");
        toolStrip_Edit.ResumeLayout(false);
        toolStrip_Edit.PerformLayout();
        contextMenu_ToolStripCustomize.ResumeLayout(false);
        contextMenuStrip.ResumeLayout(false);
        tableLayoutPanelEx1.ResumeLayout(false);
        tableLayoutPanelEx1.PerformLayout();
        toolStrip_TableEdit.ResumeLayout(false);
        toolStrip_TableEdit.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
