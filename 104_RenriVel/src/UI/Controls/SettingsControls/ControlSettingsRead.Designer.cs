using System.ComponentModel;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Utils;

namespace RenriVel.UI.Controls.SettingsControls;

partial class ControlSettingsRead
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;

        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlSettingsRead));
        this.tableLayout_Read = new TableLayoutPanelEx();
        this.group_Read_Read = new Common.UI.Controls.SeparatorBox();
        this.flowLayoutPanel1 = new FlowLayoutPanelEx();
        this.flowLayoutPanel_Read_MarkMessageRead = new FlowLayoutPanelEx();
        this.check_Read_MarkMessagesRead = new ControlCheckBox();
        this.numeric_Read_MarkInterval = new Common.UI.Controls.ControlNumericUpDown();
        this.label_Read_Seconds = new Common.UI.Controls.LabelEx();
        this.check_Read_MarkReadSeparateWindow = new ControlCheckBox();
        this.check_Read_MarkReadMovedToTrash = new ControlCheckBox();
        this.check_Read_MarkReadMovedToSpam = new ControlCheckBox();
        this.check_Read_MarkReadMovedToArchive = new ControlCheckBox();
        this.check_Read_ReadInPlaintext = new ControlCheckBox();
        this.check_Read_ReplaceEmoticonsOnRead = new ControlCheckBox();
        this.check_Read_ShowEmailInHeader = new ControlCheckBox();
        this.check_Read_ShowNameFromContact = new ControlCheckBox();
        this.check_Read_CloseMessageWindowAfterDelete = new ControlCheckBox();
        this.check_Read_ShowTagBar = new ControlCheckBox();
        this.check_Read_ShowUnsubscribeBar = new ControlCheckBox();
        this.check_Read_ShowEmailTrackingBar = new ControlCheckBox();
        this.check_Read_ShowRecent = new ControlCheckBox();
        this.check_Read_ShowAvatarInMessageDetail = new ControlCheckBox();
        this.check_Read_ShowFolderInMessageDetail = new ControlCheckBox();
        this.check_Read_EnableFadeIn = new ControlCheckBox();
        this.group_Read_PreferredStyle = new Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanel5 = new TableLayoutPanelEx();
        this.label_PreferredStyle_DefaultMessageFont = new Common.UI.Controls.LabelEx();
        this.text_PreferredStyle_DefaultMessageFont = new ControlTextBox();
        this.button_PreferredStyle_SelectFont = new Common.UI.Controls.ControlButton();
        this.label_PreferredStyle_PreferredTextColor = new Common.UI.Controls.LabelEx();
        this.radio_PreferredStyle_Text_UseTheme = new ControlRadioButton();
        this.radio_PreferredStyle_Text_UseSpecified = new ControlRadioButton();
        this.panel_PreferredStyle_TextColor = new System.Windows.Forms.Panel();
        this.button_PreferedStyle_TextColor = new Common.UI.Controls.ControlButton();
        this.label_PreferredStyle_PreferredBackColor = new Common.UI.Controls.LabelEx();
        this.radio_PreferredStyle_Background_UseTheme = new ControlRadioButton();
        this.radio_PreferredStyle_Background_UseSpecified = new ControlRadioButton();
        this.panel_PreferredStyle_BackColor = new System.Windows.Forms.Panel();
        this.button_PreferredStyle_BackColor = new Common.UI.Controls.ControlButton();
        this.check_Read_UseFontForFixedPlainText = new ControlCheckBox();
        this.group_Read_MessageHeaderStyle = new Common.UI.Controls.SeparatorBox();
        this.tableLayout_MessageHeaderStyle = new TableLayoutPanelEx();
        this.label_Read_MessageHeaderStyleRight = new Common.UI.Controls.LabelEx();
        this.combo_Read_MessageHeaderStyleRight = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_MessageHeaderStyleBottom = new Common.UI.Controls.LabelEx();
        this.combo_Read_MessageHeaderStyleBottom = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_MessageHeaderStyleSeparateWindow = new Common.UI.Controls.LabelEx();
        this.combo_Read_MessageHeaderStyleSeparateWindow = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_MessageHeaderStylePreviewPopup = new Common.UI.Controls.LabelEx();
        this.combo_Read_MessageHeaderStylePreviewPopup = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.groupBox2 = new Common.UI.Controls.SeparatorBox();
        this.tableLayoutPanel29 = new TableLayoutPanelEx();
        this.check_Read_ShowGroups = new ControlCheckBox();
        this.check_Read_ShowFullDate = new ControlCheckBox();
        this.check_Read_ShowDelete = new ControlCheckBox();
        this.check_Read_ShowReadAndFlagged = new ControlCheckBox();
        this.check_Read_ShowAvatars = new ControlCheckBox();
        this.label_Read_AvatarSize = new Common.UI.Controls.LabelEx();
        this.combo_Read_AvatarSize = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_MessagePreview = new Common.UI.Controls.LabelEx();
        this.combo_Read_MessagePreview = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_TextBackgroundUnread = new Common.UI.Controls.LabelEx();
        this.combo_Read_TextBackgroundUnread = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_TagsCompact = new Common.UI.Controls.LabelEx();
        this.combo_Read_TagsCompact = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_TagsSingleLine = new Common.UI.Controls.LabelEx();
        this.combo_Read_TagsSingleline = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Appearance_Mail_SortOrder = new Common.UI.Controls.LabelEx();
        this.comboBox_Read_SortOrder = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.label_Read_AfterDeleteSelectMessage = new Common.UI.Controls.LabelEx();
        this.combo_Read_AfterDeleteMessageSelect = new Common.UI.Controls.ComboBoxWithDataGrid();
        this.flowLayoutPanel12 = new FlowLayoutPanelEx();
        this.check_Read_UseCompactLayoutIfSmaller = new ControlCheckBox();
        this.numeric_Read_CompactLayoutWidth = new Common.UI.Controls.ControlNumericUpDown();
        this.label_Appearance_Mail_CompactLayoutPixels = new Common.UI.Controls.LabelEx();
        this.radio_Read_AlwaysUseCompactLayout = new ControlRadioButton();
        this.radio_Read_AlwaysUseSingleLineLayout = new ControlRadioButton();
        this.check_Read_SelectFirstMessage = new ControlCheckBox();
        this.tableLayout_Read.SuspendLayout();
        this.group_Read_Read.SuspendLayout();
        this.flowLayoutPanel1.SuspendLayout();
        this.flowLayoutPanel_Read_MarkMessageRead.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Read_MarkInterval)).BeginInit();
        this.group_Read_PreferredStyle.SuspendLayout();
        this.tableLayoutPanel5.SuspendLayout();
        this.group_Read_MessageHeaderStyle.SuspendLayout();
        this.tableLayout_MessageHeaderStyle.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.tableLayoutPanel29.SuspendLayout();
        this.flowLayoutPanel12.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Read_CompactLayoutWidth)).BeginInit();
        this.SuspendLayout();
        // 
        // tableLayout_Read
        // 
        resources.ApplyResources(this.tableLayout_Read, "tableLayout_Read");
        this.tableLayout_Read.Controls.Add(this.group_Read_Read, 0, 0);
        this.tableLayout_Read.Controls.Add(this.group_Read_PreferredStyle, 0, 2);
        this.tableLayout_Read.Controls.Add(this.group_Read_MessageHeaderStyle, 0, 3);
        this.tableLayout_Read.Controls.Add(this.groupBox2, 0, 4);
        this.tableLayout_Read.Name = "tableLayout_Read";
        // 
        // group_Read_Read
        // 
        resources.ApplyResources(this.group_Read_Read, "group_Read_Read");
        this.group_Read_Read.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
        this.group_Read_Read.Controls.Add(this.flowLayoutPanel1);
        this.group_Read_Read.Name = "group_Read_Read";
        // 
        // flowLayoutPanel1
        // 
        resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
        this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel_Read_MarkMessageRead);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_MarkReadSeparateWindow);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_MarkReadMovedToTrash);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_MarkReadMovedToSpam);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_MarkReadMovedToArchive);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ReadInPlaintext);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ReplaceEmoticonsOnRead);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowEmailInHeader);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowNameFromContact);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_CloseMessageWindowAfterDelete);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowTagBar);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowUnsubscribeBar);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowEmailTrackingBar);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowRecent);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowAvatarInMessageDetail);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_ShowFolderInMessageDetail);
        this.flowLayoutPanel1.Controls.Add(this.check_Read_EnableFadeIn);
        this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        // 
        // flowLayoutPanel_Read_MarkMessageRead
        // 
        resources.ApplyResources(this.flowLayoutPanel_Read_MarkMessageRead, "flowLayoutPanel_Read_MarkMessageRead");
        this.flowLayoutPanel_Read_MarkMessageRead.Controls.Add(this.check_Read_MarkMessagesRead);
        this.flowLayoutPanel_Read_MarkMessageRead.Controls.Add(this.numeric_Read_MarkInterval);
        this.flowLayoutPanel_Read_MarkMessageRead.Controls.Add(this.label_Read_Seconds);
        this.flowLayoutPanel1.SetFlowBreak(this.flowLayoutPanel_Read_MarkMessageRead, true);
        this.flowLayoutPanel_Read_MarkMessageRead.Name = "flowLayoutPanel_Read_MarkMessageRead";
        // 
        // check_Read_MarkMessagesRead
        // 
        resources.ApplyResources(this.check_Read_MarkMessagesRead, "check_Read_MarkMessagesRead");
        this.check_Read_MarkMessagesRead.Name = "check_Read_MarkMessagesRead";
        // 
        // numeric_Read_MarkInterval
        // 
        resources.ApplyResources(this.numeric_Read_MarkInterval, "numeric_Read_MarkInterval");
        this.numeric_Read_MarkInterval.BackColor = System.Drawing.SystemColors.Control;
        this.numeric_Read_MarkInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
        this.numeric_Read_MarkInterval.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
        this.numeric_Read_MarkInterval.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
        this.numeric_Read_MarkInterval.Name = "numeric_Read_MarkInterval";
        this.numeric_Read_MarkInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
        // 
        // label_Read_Seconds
        // 
        resources.ApplyResources(this.label_Read_Seconds, "label_Read_Seconds");
        this.label_Read_Seconds.Name = "label_Read_Seconds";
        // 
        // check_Read_MarkReadSeparateWindow
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_MarkReadSeparateWindow, true);
        resources.ApplyResources(this.check_Read_MarkReadSeparateWindow, "check_Read_MarkReadSeparateWindow");
        this.check_Read_MarkReadSeparateWindow.Name = "check_Read_MarkReadSeparateWindow";
        // 
        // check_Read_MarkReadMovedToTrash
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_MarkReadMovedToTrash, true);
        resources.ApplyResources(this.check_Read_MarkReadMovedToTrash, "check_Read_MarkReadMovedToTrash");
        this.check_Read_MarkReadMovedToTrash.Name = "check_Read_MarkReadMovedToTrash";
        // 
        // check_Read_MarkReadMovedToSpam
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_MarkReadMovedToSpam, true);
        resources.ApplyResources(this.check_Read_MarkReadMovedToSpam, "check_Read_MarkReadMovedToSpam");
        this.check_Read_MarkReadMovedToSpam.Name = "check_Read_MarkReadMovedToSpam";
        // 
        // check_Read_MarkReadMovedToArchive
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_MarkReadMovedToArchive, true);
        resources.ApplyResources(this.check_Read_MarkReadMovedToArchive, "check_Read_MarkReadMovedToArchive");
        this.check_Read_MarkReadMovedToArchive.Name = "check_Read_MarkReadMovedToArchive";
        // 
        // check_Read_ReadInPlaintext
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ReadInPlaintext, true);
        resources.ApplyResources(this.check_Read_ReadInPlaintext, "check_Read_ReadInPlaintext");
        this.check_Read_ReadInPlaintext.Name = "check_Read_ReadInPlaintext";
        // 
        // check_Read_ReplaceEmoticonsOnRead
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ReplaceEmoticonsOnRead, true);
        resources.ApplyResources(this.check_Read_ReplaceEmoticonsOnRead, "check_Read_ReplaceEmoticonsOnRead");
        this.check_Read_ReplaceEmoticonsOnRead.Name = "check_Read_ReplaceEmoticonsOnRead";
        // 
        // check_Read_ShowEmailInHeader
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowEmailInHeader, true);
        resources.ApplyResources(this.check_Read_ShowEmailInHeader, "check_Read_ShowEmailInHeader");
        this.check_Read_ShowEmailInHeader.Name = "check_Read_ShowEmailInHeader";
        // 
        // check_Read_ShowNameFromContact
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowNameFromContact, true);
        resources.ApplyResources(this.check_Read_ShowNameFromContact, "check_Read_ShowNameFromContact");
        this.check_Read_ShowNameFromContact.Name = "check_Read_ShowNameFromContact";
        // 
        // check_Read_CloseMessageWindowAfterDelete
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_CloseMessageWindowAfterDelete, true);
        resources.ApplyResources(this.check_Read_CloseMessageWindowAfterDelete, "check_Read_CloseMessageWindowAfterDelete");
        this.check_Read_CloseMessageWindowAfterDelete.Name = "check_Read_CloseMessageWindowAfterDelete";
        // 
        // check_Read_ShowTagBar
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowTagBar, true);
        resources.ApplyResources(this.check_Read_ShowTagBar, "check_Read_ShowTagBar");
        this.check_Read_ShowTagBar.Name = "check_Read_ShowTagBar";
        // 
        // check_Read_ShowUnsubscribeBar
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowUnsubscribeBar, true);
        resources.ApplyResources(this.check_Read_ShowUnsubscribeBar, "check_Read_ShowUnsubscribeBar");
        this.check_Read_ShowUnsubscribeBar.Name = "check_Read_ShowUnsubscribeBar";
        // 
        // check_Read_ShowEmailTrackingBar
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowEmailTrackingBar, true);
        resources.ApplyResources(this.check_Read_ShowEmailTrackingBar, "check_Read_ShowEmailTrackingBar");
        this.check_Read_ShowEmailTrackingBar.Name = "check_Read_ShowEmailTrackingBar";
        // 
        // check_Read_ShowRecent
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowRecent, true);
        resources.ApplyResources(this.check_Read_ShowRecent, "check_Read_ShowRecent");
        this.check_Read_ShowRecent.Name = "check_Read_ShowRecent";
        // 
        // check_Read_ShowAvatarInMessageDetail
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowAvatarInMessageDetail, true);
        resources.ApplyResources(this.check_Read_ShowAvatarInMessageDetail, "check_Read_ShowAvatarInMessageDetail");
        this.check_Read_ShowAvatarInMessageDetail.Name = "check_Read_ShowAvatarInMessageDetail";
        // 
        // check_Read_ShowFolderInMessageDetail
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_ShowFolderInMessageDetail, true);
        resources.ApplyResources(this.check_Read_ShowFolderInMessageDetail, "check_Read_ShowFolderInMessageDetail");
        this.check_Read_ShowFolderInMessageDetail.Name = "check_Read_ShowFolderInMessageDetail";
        // 
        // check_Read_EnableFadeIn
        // 
        this.flowLayoutPanel1.SetFlowBreak(this.check_Read_EnableFadeIn, true);
        resources.ApplyResources(this.check_Read_EnableFadeIn, "check_Read_EnableFadeIn");
        this.check_Read_EnableFadeIn.Name = "check_Read_EnableFadeIn";
        // 
        // group_Read_PreferredStyle
        // 
        resources.ApplyResources(this.group_Read_PreferredStyle, "group_Read_PreferredStyle");
        this.group_Read_PreferredStyle.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
        this.group_Read_PreferredStyle.Controls.Add(this.tableLayoutPanel5);
        this.group_Read_PreferredStyle.Name = "group_Read_PreferredStyle";
        // 
        // tableLayoutPanel5
        // 
        resources.ApplyResources(this.tableLayoutPanel5, "tableLayoutPanel5");
        this.tableLayoutPanel5.Controls.Add(this.label_PreferredStyle_DefaultMessageFont, 0, 0);
        this.tableLayoutPanel5.Controls.Add(this.text_PreferredStyle_DefaultMessageFont, 2, 0);
        this.tableLayoutPanel5.Controls.Add(this.button_PreferredStyle_SelectFont, 4, 0);
        this.tableLayoutPanel5.Controls.Add(this.label_PreferredStyle_PreferredTextColor, 0, 1);
        this.tableLayoutPanel5.Controls.Add(this.radio_PreferredStyle_Text_UseTheme, 1, 2);
        this.tableLayoutPanel5.Controls.Add(this.radio_PreferredStyle_Text_UseSpecified, 1, 3);
        this.tableLayoutPanel5.Controls.Add(this.panel_PreferredStyle_TextColor, 2, 3);
        this.tableLayoutPanel5.Controls.Add(this.button_PreferedStyle_TextColor, 4, 3);
        this.tableLayoutPanel5.Controls.Add(this.label_PreferredStyle_PreferredBackColor, 0, 4);
        this.tableLayoutPanel5.Controls.Add(this.radio_PreferredStyle_Background_UseTheme, 1, 5);
        this.tableLayoutPanel5.Controls.Add(this.radio_PreferredStyle_Background_UseSpecified, 1, 6);
        this.tableLayoutPanel5.Controls.Add(this.panel_PreferredStyle_BackColor, 2, 6);
        this.tableLayoutPanel5.Controls.Add(this.button_PreferredStyle_BackColor, 4, 6);
        this.tableLayoutPanel5.Controls.Add(this.check_Read_UseFontForFixedPlainText, 0, 7);
        this.tableLayoutPanel5.Name = "tableLayoutPanel5";
        // 
        // label_PreferredStyle_DefaultMessageFont
        // 
        resources.ApplyResources(this.label_PreferredStyle_DefaultMessageFont, "label_PreferredStyle_DefaultMessageFont");
        this.tableLayoutPanel5.SetColumnSpan(this.label_PreferredStyle_DefaultMessageFont, 2);
        this.label_PreferredStyle_DefaultMessageFont.Name = "label_PreferredStyle_DefaultMessageFont";
        // 
        // text_PreferredStyle_DefaultMessageFont
        // 
        this.text_PreferredStyle_DefaultMessageFont.BackColor = System.Drawing.SystemColors.Window;
        this.tableLayoutPanel5.SetColumnSpan(this.text_PreferredStyle_DefaultMessageFont, 2);
        resources.ApplyResources(this.text_PreferredStyle_DefaultMessageFont, "text_PreferredStyle_DefaultMessageFont");
        this.text_PreferredStyle_DefaultMessageFont.Name = "text_PreferredStyle_DefaultMessageFont";
        this.text_PreferredStyle_DefaultMessageFont.ReadOnly = true;
        // 
        // button_PreferredStyle_SelectFont
        // 
        resources.ApplyResources(this.button_PreferredStyle_SelectFont, "button_PreferredStyle_SelectFont");
        this.button_PreferredStyle_SelectFont.Name = "button_PreferredStyle_SelectFont";
        this.button_PreferredStyle_SelectFont.Click += new System.EventHandler(this.button_PreferredStyle_SelectFont_Click);
        // 
        // label_PreferredStyle_PreferredTextColor
        // 
        resources.ApplyResources(this.label_PreferredStyle_PreferredTextColor, "label_PreferredStyle_PreferredTextColor");
        this.tableLayoutPanel5.SetColumnSpan(this.label_PreferredStyle_PreferredTextColor, 2);
        this.label_PreferredStyle_PreferredTextColor.Name = "label_PreferredStyle_PreferredTextColor";
        // 
        // radio_PreferredStyle_Text_UseTheme
        // 
        this.radio_PreferredStyle_Text_UseTheme.AutoCheck = false;
        this.radio_PreferredStyle_Text_UseTheme.Checked = true;
        resources.ApplyResources(this.radio_PreferredStyle_Text_UseTheme, "radio_PreferredStyle_Text_UseTheme");
        this.radio_PreferredStyle_Text_UseTheme.Name = "radio_PreferredStyle_Text_UseTheme";
        this.radio_PreferredStyle_Text_UseTheme.Click += new System.EventHandler(this.radio_PreferredStyle_Text_UseTheme_Click);
        // 
        // radio_PreferredStyle_Text_UseSpecified
        // 
        this.radio_PreferredStyle_Text_UseSpecified.AutoCheck = false;
        resources.ApplyResources(this.radio_PreferredStyle_Text_UseSpecified, "radio_PreferredStyle_Text_UseSpecified");
        this.radio_PreferredStyle_Text_UseSpecified.Name = "radio_PreferredStyle_Text_UseSpecified";
        this.radio_PreferredStyle_Text_UseSpecified.CheckedChanged += new System.EventHandler(this.radio_PreferredStyle_Text_UseSpecified_CheckedChanged);
        this.radio_PreferredStyle_Text_UseSpecified.Click += new System.EventHandler(this.radio_PreferredStyle_Text_UseSpecified_Click);
        // 
        // panel_PreferredStyle_TextColor
        // 
        this.panel_PreferredStyle_TextColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(this.panel_PreferredStyle_TextColor, "panel_PreferredStyle_TextColor");
        this.panel_PreferredStyle_TextColor.Name = "panel_PreferredStyle_TextColor";
        this.panel_PreferredStyle_TextColor.Click += new System.EventHandler(this.changeTextColor_Click);
        // 
        // button_PreferedStyle_TextColor
        // 
        resources.ApplyResources(this.button_PreferedStyle_TextColor, "button_PreferedStyle_TextColor");
        this.button_PreferedStyle_TextColor.Name = "button_PreferedStyle_TextColor";
        this.button_PreferedStyle_TextColor.Click += new System.EventHandler(this.changeTextColor_Click);
        // 
        // label_PreferredStyle_PreferredBackColor
        // 
        resources.ApplyResources(this.label_PreferredStyle_PreferredBackColor, "label_PreferredStyle_PreferredBackColor");
        this.tableLayoutPanel5.SetColumnSpan(this.label_PreferredStyle_PreferredBackColor, 2);
        this.label_PreferredStyle_PreferredBackColor.Name = "label_PreferredStyle_PreferredBackColor";
        // 
        // radio_PreferredStyle_Background_UseTheme
        // 
        this.radio_PreferredStyle_Background_UseTheme.AutoCheck = false;
        this.radio_PreferredStyle_Background_UseTheme.Checked = true;
        resources.ApplyResources(this.radio_PreferredStyle_Background_UseTheme, "radio_PreferredStyle_Background_UseTheme");
        this.radio_PreferredStyle_Background_UseTheme.Name = "radio_PreferredStyle_Background_UseTheme";
        this.radio_PreferredStyle_Background_UseTheme.Click += new System.EventHandler(this.radio_PreferredStyle_Background_UseTheme_Click);
        // 
        // radio_PreferredStyle_Background_UseSpecified
        // 
        this.radio_PreferredStyle_Background_UseSpecified.AutoCheck = false;
        resources.ApplyResources(this.radio_PreferredStyle_Background_UseSpecified, "radio_PreferredStyle_Background_UseSpecified");
        this.radio_PreferredStyle_Background_UseSpecified.Name = "radio_PreferredStyle_Background_UseSpecified";
        this.radio_PreferredStyle_Background_UseSpecified.CheckedChanged += new System.EventHandler(this.radio_PreferredStyle_Background_UseSpecified_CheckedChanged);
        this.radio_PreferredStyle_Background_UseSpecified.Click += new System.EventHandler(this.radio_PreferredStyle_Background_UseSpecified_Click);
        // 
        // panel_PreferredStyle_BackColor
        // 
        this.panel_PreferredStyle_BackColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        resources.ApplyResources(this.panel_PreferredStyle_BackColor, "panel_PreferredStyle_BackColor");
        this.panel_PreferredStyle_BackColor.Name = "panel_PreferredStyle_BackColor";
        this.panel_PreferredStyle_BackColor.Click += new System.EventHandler(this.changeBackColor_Click);
        // 
        // button_PreferredStyle_BackColor
        // 
        resources.ApplyResources(this.button_PreferredStyle_BackColor, "button_PreferredStyle_BackColor");
        this.button_PreferredStyle_BackColor.Name = "button_PreferredStyle_BackColor";
        this.button_PreferredStyle_BackColor.Click += new System.EventHandler(this.changeBackColor_Click);
        // 
        // check_Read_UseFontForFixedPlainText
        // 
        this.tableLayoutPanel5.SetColumnSpan(this.check_Read_UseFontForFixedPlainText, 5);
        resources.ApplyResources(this.check_Read_UseFontForFixedPlainText, "check_Read_UseFontForFixedPlainText");
        this.check_Read_UseFontForFixedPlainText.Name = "check_Read_UseFontForFixedPlainText";
        // 
        // group_Read_MessageHeaderStyle
        // 
        resources.ApplyResources(this.group_Read_MessageHeaderStyle, "group_Read_MessageHeaderStyle");
        this.group_Read_MessageHeaderStyle.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
        this.group_Read_MessageHeaderStyle.Controls.Add(this.tableLayout_MessageHeaderStyle);
        this.group_Read_MessageHeaderStyle.Name = "group_Read_MessageHeaderStyle";
        // 
        // tableLayout_MessageHeaderStyle
        // 
        resources.ApplyResources(this.tableLayout_MessageHeaderStyle, "tableLayout_MessageHeaderStyle");
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.label_Read_MessageHeaderStyleRight, 0, 0);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.combo_Read_MessageHeaderStyleRight, 1, 0);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.label_Read_MessageHeaderStyleBottom, 0, 1);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.combo_Read_MessageHeaderStyleBottom, 1, 1);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.label_Read_MessageHeaderStyleSeparateWindow, 0, 2);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.combo_Read_MessageHeaderStyleSeparateWindow, 1, 2);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.label_Read_MessageHeaderStylePreviewPopup, 0, 3);
        this.tableLayout_MessageHeaderStyle.Controls.Add(this.combo_Read_MessageHeaderStylePreviewPopup, 1, 3);
        this.tableLayout_MessageHeaderStyle.Name = "tableLayout_MessageHeaderStyle";
        // 
        // label_Read_MessageHeaderStyleRight
        // 
        resources.ApplyResources(this.label_Read_MessageHeaderStyleRight, "label_Read_MessageHeaderStyleRight");
        this.label_Read_MessageHeaderStyleRight.Name = "label_Read_MessageHeaderStyleRight";
        // 
        // combo_Read_MessageHeaderStyleRight
        // 
        resources.ApplyResources(this.combo_Read_MessageHeaderStyleRight, "combo_Read_MessageHeaderStyleRight");
        this.combo_Read_MessageHeaderStyleRight.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleRight.Items"));
        this.combo_Read_MessageHeaderStyleRight.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleRight.Items1"));
        this.combo_Read_MessageHeaderStyleRight.Name = "combo_Read_MessageHeaderStyleRight";
        // 
        // label_Read_MessageHeaderStyleBottom
        // 
        resources.ApplyResources(this.label_Read_MessageHeaderStyleBottom, "label_Read_MessageHeaderStyleBottom");
        this.label_Read_MessageHeaderStyleBottom.Name = "label_Read_MessageHeaderStyleBottom";
        // 
        // combo_Read_MessageHeaderStyleBottom
        // 
        resources.ApplyResources(this.combo_Read_MessageHeaderStyleBottom, "combo_Read_MessageHeaderStyleBottom");
        this.combo_Read_MessageHeaderStyleBottom.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleBottom.Items"));
        this.combo_Read_MessageHeaderStyleBottom.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleBottom.Items1"));
        this.combo_Read_MessageHeaderStyleBottom.Name = "combo_Read_MessageHeaderStyleBottom";
        // 
        // label_Read_MessageHeaderStyleSeparateWindow
        // 
        resources.ApplyResources(this.label_Read_MessageHeaderStyleSeparateWindow, "label_Read_MessageHeaderStyleSeparateWindow");
        this.label_Read_MessageHeaderStyleSeparateWindow.Name = "label_Read_MessageHeaderStyleSeparateWindow";
        // 
        // combo_Read_MessageHeaderStyleSeparateWindow
        // 
        resources.ApplyResources(this.combo_Read_MessageHeaderStyleSeparateWindow, "combo_Read_MessageHeaderStyleSeparateWindow");
        this.combo_Read_MessageHeaderStyleSeparateWindow.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleSeparateWindow.Items"));
        this.combo_Read_MessageHeaderStyleSeparateWindow.Items.Add(resources.GetString("combo_Read_MessageHeaderStyleSeparateWindow.Items1"));
        this.combo_Read_MessageHeaderStyleSeparateWindow.Name = "combo_Read_MessageHeaderStyleSeparateWindow";
        // 
        // label_Read_MessageHeaderStylePreviewPopup
        // 
        resources.ApplyResources(this.label_Read_MessageHeaderStylePreviewPopup, "label_Read_MessageHeaderStylePreviewPopup");
        this.label_Read_MessageHeaderStylePreviewPopup.Name = "label_Read_MessageHeaderStylePreviewPopup";
        // 
        // combo_Read_MessageHeaderStylePreviewPopup
        // 
        resources.ApplyResources(this.combo_Read_MessageHeaderStylePreviewPopup, "combo_Read_MessageHeaderStylePreviewPopup");
        this.combo_Read_MessageHeaderStylePreviewPopup.Items.Add(resources.GetString("combo_Read_MessageHeaderStylePreviewPopup.Items"));
        this.combo_Read_MessageHeaderStylePreviewPopup.Items.Add(resources.GetString("combo_Read_MessageHeaderStylePreviewPopup.Items1"));
        this.combo_Read_MessageHeaderStylePreviewPopup.Name = "combo_Read_MessageHeaderStylePreviewPopup";
        // 
        // groupBox2
        // 
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
        this.groupBox2.Controls.Add(this.tableLayoutPanel29);
        this.groupBox2.Name = "groupBox2";
        // 
        // tableLayoutPanel29
        // 
        resources.ApplyResources(this.tableLayoutPanel29, "tableLayoutPanel29");
        this.tableLayoutPanel29.Controls.Add(this.check_Read_ShowGroups, 0, 0);
        this.tableLayoutPanel29.Controls.Add(this.check_Read_ShowFullDate, 0, 1);
        this.tableLayoutPanel29.Controls.Add(this.check_Read_ShowDelete, 0, 2);
        this.tableLayoutPanel29.Controls.Add(this.check_Read_ShowReadAndFlagged, 0, 3);
        this.tableLayoutPanel29.Controls.Add(this.check_Read_ShowAvatars, 0, 4);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_AvatarSize, 0, 6);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_AvatarSize, 1, 6);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_MessagePreview, 0, 7);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_MessagePreview, 1, 7);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_TextBackgroundUnread, 0, 8);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_TextBackgroundUnread, 1, 8);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_TagsCompact, 0, 9);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_TagsCompact, 1, 9);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_TagsSingleLine, 0, 10);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_TagsSingleline, 1, 10);
        this.tableLayoutPanel29.Controls.Add(this.label_Appearance_Mail_SortOrder, 0, 11);
        this.tableLayoutPanel29.Controls.Add(this.comboBox_Read_SortOrder, 1, 11);
        this.tableLayoutPanel29.Controls.Add(this.label_Read_AfterDeleteSelectMessage, 0, 12);
        this.tableLayoutPanel29.Controls.Add(this.combo_Read_AfterDeleteMessageSelect, 1, 12);
        this.tableLayoutPanel29.Controls.Add(this.flowLayoutPanel12, 0, 13);
        this.tableLayoutPanel29.Controls.Add(this.radio_Read_AlwaysUseCompactLayout, 0, 14);
        this.tableLayoutPanel29.Controls.Add(this.radio_Read_AlwaysUseSingleLineLayout, 0, 15);
        this.tableLayoutPanel29.Controls.Add(this.check_Read_SelectFirstMessage, 0, 5);
        this.tableLayoutPanel29.Name = "tableLayoutPanel29";
        // 
        // check_Read_ShowGroups
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.check_Read_ShowGroups, 2);
        resources.ApplyResources(this.check_Read_ShowGroups, "check_Read_ShowGroups");
        this.check_Read_ShowGroups.Name = "check_Read_ShowGroups";
        // 
        // check_Read_ShowFullDate
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.check_Read_ShowFullDate, 2);
        resources.ApplyResources(this.check_Read_ShowFullDate, "check_Read_ShowFullDate");
        this.check_Read_ShowFullDate.Name = "check_Read_ShowFullDate";
        // 
        // check_Read_ShowDelete
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.check_Read_ShowDelete, 2);
        resources.ApplyResources(this.check_Read_ShowDelete, "check_Read_ShowDelete");
        this.check_Read_ShowDelete.Name = "check_Read_ShowDelete";
        // 
        // check_Read_ShowReadAndFlagged
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.check_Read_ShowReadAndFlagged, 2);
        resources.ApplyResources(this.check_Read_ShowReadAndFlagged, "check_Read_ShowReadAndFlagged");
        this.check_Read_ShowReadAndFlagged.Name = "check_Read_ShowReadAndFlagged";
        // 
        // check_Read_ShowAvatars
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.check_Read_ShowAvatars, 2);
        resources.ApplyResources(this.check_Read_ShowAvatars, "check_Read_ShowAvatars");
        this.check_Read_ShowAvatars.Name = "check_Read_ShowAvatars";
        // 
        // label_Read_AvatarSize
        // 
        resources.ApplyResources(this.label_Read_AvatarSize, "label_Read_AvatarSize");
        this.label_Read_AvatarSize.Name = "label_Read_AvatarSize";
        // 
        // combo_Read_AvatarSize
        // 
        resources.ApplyResources(this.combo_Read_AvatarSize, "combo_Read_AvatarSize");
        this.combo_Read_AvatarSize.Items.Add(resources.GetString("combo_Read_AvatarSize.Items"));
        this.combo_Read_AvatarSize.Items.Add(resources.GetString("combo_Read_AvatarSize.Items1"));
        this.combo_Read_AvatarSize.Name = "combo_Read_AvatarSize";
        // 
        // label_Read_MessagePreview
        // 
        resources.ApplyResources(this.label_Read_MessagePreview, "label_Read_MessagePreview");
        this.label_Read_MessagePreview.Name = "label_Read_MessagePreview";
        // 
        // combo_Read_MessagePreview
        // 
        resources.ApplyResources(this.combo_Read_MessagePreview, "combo_Read_MessagePreview");
        this.combo_Read_MessagePreview.Name = "combo_Read_MessagePreview";
        // 
        // label_Read_TextBackgroundUnread
        // 
        resources.ApplyResources(this.label_Read_TextBackgroundUnread, "label_Read_TextBackgroundUnread");
        this.label_Read_TextBackgroundUnread.Name = "label_Read_TextBackgroundUnread";
        // 
        // combo_Read_TextBackgroundUnread
        // 
        resources.ApplyResources(this.combo_Read_TextBackgroundUnread, "combo_Read_TextBackgroundUnread");
        this.combo_Read_TextBackgroundUnread.Items.Add(resources.GetString("combo_Read_TextBackgroundUnread.Items"));
        this.combo_Read_TextBackgroundUnread.Items.Add(resources.GetString("combo_Read_TextBackgroundUnread.Items1"));
        this.combo_Read_TextBackgroundUnread.Items.Add(resources.GetString("combo_Read_TextBackgroundUnread.Items2"));
        this.combo_Read_TextBackgroundUnread.Name = "combo_Read_TextBackgroundUnread";
        // 
        // label_Read_TagsCompact
        // 
        resources.ApplyResources(this.label_Read_TagsCompact, "label_Read_TagsCompact");
        this.label_Read_TagsCompact.Name = "label_Read_TagsCompact";
        // 
        // combo_Read_TagsCompact
        // 
        resources.ApplyResources(this.combo_Read_TagsCompact, "combo_Read_TagsCompact");
        this.combo_Read_TagsCompact.Items.Add(resources.GetString("combo_Read_TagsCompact.Items"));
        this.combo_Read_TagsCompact.Items.Add(resources.GetString("combo_Read_TagsCompact.Items1"));
        this.combo_Read_TagsCompact.Name = "combo_Read_TagsCompact";
        // 
        // label_Read_TagsSingleLine
        // 
        resources.ApplyResources(this.label_Read_TagsSingleLine, "label_Read_TagsSingleLine");
        this.label_Read_TagsSingleLine.Name = "label_Read_TagsSingleLine";
        // 
        // combo_Read_TagsSingleline
        // 
        resources.ApplyResources(this.combo_Read_TagsSingleline, "combo_Read_TagsSingleline");
        this.combo_Read_TagsSingleline.Items.Add(resources.GetString("combo_Read_TagsSingleline.Items"));
        this.combo_Read_TagsSingleline.Items.Add(resources.GetString("combo_Read_TagsSingleline.Items1"));
        this.combo_Read_TagsSingleline.Items.Add(resources.GetString("combo_Read_TagsSingleline.Items2"));
        this.combo_Read_TagsSingleline.Name = "combo_Read_TagsSingleline";
        // 
        // label_Appearance_Mail_SortOrder
        // 
        resources.ApplyResources(this.label_Appearance_Mail_SortOrder, "label_Appearance_Mail_SortOrder");
        this.label_Appearance_Mail_SortOrder.Name = "label_Appearance_Mail_SortOrder";
        // 
        // comboBox_Read_SortOrder
        // 
        resources.ApplyResources(this.comboBox_Read_SortOrder, "comboBox_Read_SortOrder");
        this.comboBox_Read_SortOrder.Items.Add(resources.GetString("comboBox_Read_SortOrder.Items"));
        this.comboBox_Read_SortOrder.Items.Add(resources.GetString("comboBox_Read_SortOrder.Items1"));
        this.comboBox_Read_SortOrder.Name = "comboBox_Read_SortOrder";
        // 
        // label_Read_AfterDeleteSelectMessage
        // 
        resources.ApplyResources(this.label_Read_AfterDeleteSelectMessage, "label_Read_AfterDeleteSelectMessage");
        this.label_Read_AfterDeleteSelectMessage.Name = "label_Read_AfterDeleteSelectMessage";
        // 
        // combo_Read_AfterDeleteMessageSelect
        // 
        resources.ApplyResources(this.combo_Read_AfterDeleteMessageSelect, "combo_Read_AfterDeleteMessageSelect");
        this.combo_Read_AfterDeleteMessageSelect.Items.Add(resources.GetString("combo_Read_AfterDeleteMessageSelect.Items"));
        this.combo_Read_AfterDeleteMessageSelect.Items.Add(resources.GetString("combo_Read_AfterDeleteMessageSelect.Items1"));
        this.combo_Read_AfterDeleteMessageSelect.Name = "combo_Read_AfterDeleteMessageSelect";
        // 
        // flowLayoutPanel12
        // 
        resources.ApplyResources(this.flowLayoutPanel12, "flowLayoutPanel12");
        this.tableLayoutPanel29.SetColumnSpan(this.flowLayoutPanel12, 2);
        this.flowLayoutPanel12.Controls.Add(this.check_Read_UseCompactLayoutIfSmaller);
        this.flowLayoutPanel12.Controls.Add(this.numeric_Read_CompactLayoutWidth);
        this.flowLayoutPanel12.Controls.Add(this.label_Appearance_Mail_CompactLayoutPixels);
        this.flowLayoutPanel12.Name = "flowLayoutPanel12";
        // 
        // check_Read_UseCompactLayoutIfSmaller
        // 
        resources.ApplyResources(this.check_Read_UseCompactLayoutIfSmaller, "check_Read_UseCompactLayoutIfSmaller");
        this.check_Read_UseCompactLayoutIfSmaller.Name = "check_Read_UseCompactLayoutIfSmaller";
        this.check_Read_UseCompactLayoutIfSmaller.CheckedChanged += new System.EventHandler(this.check_Read_UseCompactLayoutIfSmaller_CheckedChanged);
        // 
        // numeric_Read_CompactLayoutWidth
        // 
        this.numeric_Read_CompactLayoutWidth.BackColor = System.Drawing.SystemColors.Control;
        this.numeric_Read_CompactLayoutWidth.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
        resources.ApplyResources(this.numeric_Read_CompactLayoutWidth, "numeric_Read_CompactLayoutWidth");
        this.numeric_Read_CompactLayoutWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
        this.numeric_Read_CompactLayoutWidth.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
        this.numeric_Read_CompactLayoutWidth.Name = "numeric_Read_CompactLayoutWidth";
        this.numeric_Read_CompactLayoutWidth.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
        // 
        // label_Appearance_Mail_CompactLayoutPixels
        // 
        resources.ApplyResources(this.label_Appearance_Mail_CompactLayoutPixels, "label_Appearance_Mail_CompactLayoutPixels");
        this.label_Appearance_Mail_CompactLayoutPixels.Name = "label_Appearance_Mail_CompactLayoutPixels";
        // 
        // radio_Read_AlwaysUseCompactLayout
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.radio_Read_AlwaysUseCompactLayout, 2);
        resources.ApplyResources(this.radio_Read_AlwaysUseCompactLayout, "radio_Read_AlwaysUseCompactLayout");
        this.radio_Read_AlwaysUseCompactLayout.Name = "radio_Read_AlwaysUseCompactLayout";
        // 
        // radio_Read_AlwaysUseSingleLineLayout
        // 
        this.tableLayoutPanel29.SetColumnSpan(this.radio_Read_AlwaysUseSingleLineLayout, 2);
        resources.ApplyResources(this.radio_Read_AlwaysUseSingleLineLayout, "radio_Read_AlwaysUseSingleLineLayout");
        this.radio_Read_AlwaysUseSingleLineLayout.Name = "radio_Read_AlwaysUseSingleLineLayout";
        // 
        // check_Read_SelectFirstMessage
        // 
        resources.ApplyResources(this.check_Read_SelectFirstMessage, "check_Read_SelectFirstMessage");
        this.check_Read_SelectFirstMessage.Name = "check_Read_SelectFirstMessage";
        // 
        // ControlSettingsRead
        // 
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.tableLayout_Read);
        this.Name = "ControlSettingsRead";
        this.tableLayout_Read.ResumeLayout(false);
        this.tableLayout_Read.PerformLayout();
        this.group_Read_Read.ResumeLayout(false);
        this.group_Read_Read.PerformLayout();
        this.flowLayoutPanel1.ResumeLayout(false);
        this.flowLayoutPanel1.PerformLayout();
        this.flowLayoutPanel_Read_MarkMessageRead.ResumeLayout(false);
        this.flowLayoutPanel_Read_MarkMessageRead.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Read_MarkInterval)).EndInit();
        this.group_Read_PreferredStyle.ResumeLayout(false);
        this.group_Read_PreferredStyle.PerformLayout();
        this.tableLayoutPanel5.ResumeLayout(false);
        this.tableLayoutPanel5.PerformLayout();
        this.group_Read_MessageHeaderStyle.ResumeLayout(false);
        this.group_Read_MessageHeaderStyle.PerformLayout();
        this.tableLayout_MessageHeaderStyle.ResumeLayout(false);
        this.tableLayout_MessageHeaderStyle.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.tableLayoutPanel29.ResumeLayout(false);
        this.tableLayoutPanel29.PerformLayout();
        this.flowLayoutPanel12.ResumeLayout(false);
        this.flowLayoutPanel12.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numeric_Read_CompactLayoutWidth)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    private Common.UI.Controls.TableLayoutPanelEx tableLayout_Read;
    private Common.UI.Controls.SeparatorBox groupBox2;
    private Common.UI.Controls.SeparatorBox group_Read_MessageHeaderStyle;
    private Common.UI.Controls.TableLayoutPanelEx tableLayout_MessageHeaderStyle;
    private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel29;
    private ControlRadioButton radio_Read_AlwaysUseCompactLayout;
    private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel12;
    private ControlCheckBox check_Read_UseCompactLayoutIfSmaller;
    private Common.UI.Controls.ControlNumericUpDown numeric_Read_CompactLayoutWidth;
    private Common.UI.Controls.LabelEx label_Appearance_Mail_CompactLayoutPixels;
    private Common.UI.Controls.LabelEx label_Appearance_Mail_SortOrder;
    private ComboBoxWithDataGrid comboBox_Read_SortOrder;
    private ControlCheckBox check_Read_ShowFullDate;
    private ControlCheckBox check_Read_ShowGroups;
    private Common.UI.Controls.SeparatorBox group_Read_PreferredStyle;
    private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel5;
    private ControlCheckBox check_Read_UseFontForFixedPlainText;
    private Common.UI.Controls.ControlButton button_PreferredStyle_BackColor;
    private System.Windows.Forms.Panel panel_PreferredStyle_BackColor;
    private Common.UI.Controls.ControlButton button_PreferedStyle_TextColor;
    private Common.UI.Controls.LabelEx label_PreferredStyle_DefaultMessageFont;
    private Common.UI.Controls.ControlButton button_PreferredStyle_SelectFont;
    private System.Windows.Forms.Panel panel_PreferredStyle_TextColor;
    private Common.UI.Controls.LabelEx label_PreferredStyle_PreferredTextColor;
    private ControlTextBox text_PreferredStyle_DefaultMessageFont;
    private Common.UI.Controls.LabelEx label_PreferredStyle_PreferredBackColor;
    private Common.UI.Controls.SeparatorBox group_Read_Read;
    private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_Read_MarkMessageRead;
    private ControlCheckBox check_Read_MarkMessagesRead;
    private Common.UI.Controls.ControlNumericUpDown numeric_Read_MarkInterval;
    private Common.UI.Controls.LabelEx label_Read_Seconds;
    private ControlCheckBox check_Read_MarkReadSeparateWindow;
    private ControlCheckBox check_Read_ReadInPlaintext;
    private ControlCheckBox check_Read_ReplaceEmoticonsOnRead;
    private ControlCheckBox check_Read_ShowEmailInHeader;
    private ControlCheckBox check_Read_CloseMessageWindowAfterDelete;
    private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel1;
    private ControlRadioButton radio_PreferredStyle_Background_UseSpecified;
    private ControlRadioButton radio_PreferredStyle_Text_UseSpecified;
    private ControlRadioButton radio_PreferredStyle_Background_UseTheme;
    private ControlRadioButton radio_PreferredStyle_Text_UseTheme;
    private ControlCheckBox check_Read_ShowTagBar;
    private ControlCheckBox check_Read_ShowUnsubscribeBar;
    private ComboBoxWithDataGrid combo_Read_MessagePreview;
    private Common.UI.Controls.LabelEx label_Read_MessagePreview;
    private ControlRadioButton radio_Read_AlwaysUseSingleLineLayout;
    private ControlCheckBox check_Read_ShowEmailTrackingBar;
    private ControlCheckBox check_Read_ShowReadAndFlagged;
    private Common.UI.Controls.LabelEx label_Read_AvatarSize;
    private ComboBoxWithDataGrid combo_Read_AvatarSize;
    private ControlCheckBox check_Read_MarkReadMovedToTrash;
    private ControlCheckBox check_Read_MarkReadMovedToSpam;
    private ControlCheckBox check_Read_MarkReadMovedToArchive;
    private ControlCheckBox check_Read_ShowAvatars;
    private Common.UI.Controls.LabelEx label_Read_TagsCompact;
    private Common.UI.Controls.LabelEx label_Read_TagsSingleLine;
    private ComboBoxWithDataGrid combo_Read_TagsCompact;
    private ComboBoxWithDataGrid combo_Read_TagsSingleline;
    private ControlCheckBox check_Read_ShowDelete;
    private ControlCheckBox check_Read_ShowRecent;
    private ControlCheckBox check_Read_ShowNameFromContact;
    private Common.UI.Controls.LabelEx label_Read_TextBackgroundUnread;
    private ComboBoxWithDataGrid combo_Read_TextBackgroundUnread;
    private Common.UI.Controls.LabelEx label_Read_MessageHeaderStyleRight;
    private ComboBoxWithDataGrid combo_Read_MessageHeaderStyleRight;
    private Common.UI.Controls.LabelEx label_Read_MessageHeaderStyleBottom;
    private ComboBoxWithDataGrid combo_Read_MessageHeaderStyleBottom;
    private Common.UI.Controls.LabelEx label_Read_MessageHeaderStyleSeparateWindow;
    private ComboBoxWithDataGrid combo_Read_MessageHeaderStyleSeparateWindow;
    private Common.UI.Controls.LabelEx label_Read_MessageHeaderStylePreviewPopup;
    private ComboBoxWithDataGrid combo_Read_MessageHeaderStylePreviewPopup;
    private Common.UI.Controls.LabelEx label_Read_AfterDeleteSelectMessage;
    private ComboBoxWithDataGrid combo_Read_AfterDeleteMessageSelect;
    private ControlCheckBox check_Read_ShowAvatarInMessageDetail;
    private ControlCheckBox check_Read_ShowFolderInMessageDetail;
    private ControlCheckBox check_Read_EnableFadeIn;
    private ControlCheckBox check_Read_SelectFirstMessage;
}
