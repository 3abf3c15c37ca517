using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// This is a light theme whose constructor assigns every colour, flag and radius explicitly and
    /// then checks them against DefaultColorTheme.Instance. The palette is small: 255/242/224 greys
    /// for surfaces, 208,222,255 for selection, 0,42,128 and 26,63,141 for accents, 64,64,64 for
    /// borders, 0 and 32 greys for text, 89 grey for disabled text, and 133,0,0 for warnings. To
    /// retint the theme, every occurrence of a value has to change, because nothing here is shared
    /// by reference.
    /// </summary>
    public class HCPaperColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// The assignment order is free, with four exceptions: the copies at lines 186 and 187, the
        /// read at line 1102, the call at line 428, and the two final statements, which depend on
        /// the values set before them.
        /// </summary>
        public HCPaperColorTheme()
        {
            // IsDarkTheme is false, which matches the white and light-grey backgrounds used
            // throughout. Flipping it without changing the colours would pair a dark-theme flag
            // with light surfaces.
            this.IsDarkTheme = false;
            this.Name = "HC Paper";

            //Grid header colors
            this.DataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();
            // Each Start, Middle and End triple below holds one value, so headers paint as a flat
            // fill rather than a visible gradient. Hovered and Pressed share 224 grey, so a
            // pressed header looks the same as a hovered one.
            this.DataGridHeaderColors.GridHeaderBorder = Color.FromArgb(64, 64, 64);
            this.DataGridHeaderColors.GridHeaderStart = Color.FromArgb(242, 242, 242);
            this.DataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(242, 242, 242);
            this.DataGridHeaderColors.GridHeaderEnd = Color.FromArgb(242, 242, 242);
            this.DataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(224, 224, 224);
            this.DataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.DataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(0, 0, 0);
            this.DataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0, 0, 0);
            this.DataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(0, 0, 0);
            this.DataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0, 0, 0);

            //Grid colors
            this.DataGridColors = new DataGridColors.CustomDataGridColors();
            // Every Start and End pair in this group is equal, giving flat fills. Selected,
            // focused and inactive-selected rows all use 208,222,255, so inactive selection looks
            // the same as active selection. The 0,42,128 SelectedItemBorder is what separates a
            // selected row from a plain one.
            this.DataGridColors.GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.DataGridColors.GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.DataGridColors.GroupsForeground = Color.FromArgb(0, 0, 0);
            this.DataGridColors.GroupsBorder = Color.FromArgb(64, 64, 64);
            this.DataGridColors.GroupsItemsCount = Color.FromArgb(32, 32, 32);
            this.DataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.DataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.Background = Color.FromArgb(255, 255, 255);
            this.DataGridColors.FontColor = Color.FromArgb(0, 0, 0);
            // Odd rows take 242 grey against the 255 white Background, which gives alternating row
            // shading.
            this.DataGridColors.OddItemBackground = Color.FromArgb(242, 242, 242);
            this.DataGridColors.SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            // The inactive selection colour is the same as the active one, so a selected row stays
            // equally visible when the grid loses focus.
            this.DataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.DataGridColors.SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.DataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            this.DataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            this.DataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.DataGridColors.SelectedItemBorder = Color.FromArgb(0, 42, 128);
            this.DataGridColors.DisabledItemBorder = Color.FromArgb(64, 64, 64);
            this.DataGridColors.SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.DataGridColors.GridColor = Color.FromArgb(64, 64, 64);
            this.DataGridColors.AddItemLineColor = Color.FromArgb(64, 64, 64);
            this.DataGridColors.AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            // With rounded selection turned on, the 0,42,128 border at line 63 follows the rounded
            // shape.
            this.DataGridColors.UseRoundedCornersForDatagridSelection = true;
            this.DataGridColors.SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            this.DataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            //Special grid colors
            this.MainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors();
            this.MainFormDataGridHeaderColors.GridHeaderBorder = Color.FromArgb(64, 64, 64);
            this.MainFormDataGridHeaderColors.GridHeaderStart = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridHeaderColors.GridHeaderEnd = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(224, 224, 224);
            this.MainFormDataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0, 0, 0);

            // This is a separate instance holding the same values as DataGridColors. The main form
            // grid, the sidebar grid and the general grid can each be retuned on their own, but
            // keeping them alike means editing all three blocks.
            this.MainFormDataGridColors = new DataGridColors.CustomDataGridColors();
            this.MainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.GroupsForeground = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridColors.GroupsBorder = Color.FromArgb(64, 64, 64);
            this.MainFormDataGridColors.GroupsItemsCount = Color.FromArgb(32, 32, 32);
            this.MainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.Background = Color.FromArgb(255, 255, 255);
            this.MainFormDataGridColors.FontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridColors.OddItemBackground = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            this.MainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.SelectedItemBorder = Color.FromArgb(0, 42, 128);
            this.MainFormDataGridColors.DisabledItemBorder = Color.FromArgb(64, 64, 64);
            this.MainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridColors.GridColor = Color.FromArgb(64, 64, 64);
            this.MainFormDataGridColors.AddItemLineColor = Color.FromArgb(64, 64, 64);
            this.MainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            this.MainFormDataGridColors.UseRoundedCornersForDatagridSelection = true;
            this.MainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            this.MainFormDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            // This sidebar grid copy repeats the same values again, independently of the two grid
            // colour objects above.
            this.SidebarDataGridColors = new DataGridColors.CustomDataGridColors();
            this.SidebarDataGridColors.GroupsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.GroupsForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDataGridColors.GroupsBorder = Color.FromArgb(64, 64, 64);
            this.SidebarDataGridColors.GroupsItemsCount = Color.FromArgb(32, 32, 32);
            this.SidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.Background = Color.FromArgb(255, 255, 255);
            this.SidebarDataGridColors.FontColor = Color.FromArgb(0, 0, 0);
            this.SidebarDataGridColors.OddItemBackground = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(242, 242, 242);
            this.SidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.SelectedItemBorder = Color.FromArgb(0, 42, 128);
            this.SidebarDataGridColors.DisabledItemBorder = Color.FromArgb(64, 64, 64);
            this.SidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarDataGridColors.GridColor = Color.FromArgb(64, 64, 64);
            this.SidebarDataGridColors.AddItemLineColor = Color.FromArgb(64, 64, 64);
            this.SidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarDataGridColors.UseRoundedCornersForDatagridSelection = true;
            this.SidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(208, 222, 255);
            this.SidebarDataGridColors.FolderNameRSVPBorderColor = Color.FromArgb(64, 64, 64);

            // The 32 grey used for secondary text and tints sits just above pure black, so
            // secondary items stay slightly lighter than primary 0,0,0 text.
            this.NoItemsImageTintColor = Color.FromArgb(32, 32, 32);
            this.MainFormGridSnoozeFontColor = Color.FromArgb(0, 42, 128);
            // A white count background on the white grid means the count is set apart by its 32
            // grey foreground rather than by a fill.
            this.MainFormGridConversationCountBackground = Color.FromArgb(255, 255, 255);
            this.MainFormGridConversationCountForeground = Color.FromArgb(32, 32, 32);
            this.MainFormGridImageTintColor = Color.FromArgb(0, 42, 128);
            this.MainFormGridHeaderImageTintColor = Color.FromArgb(0, 42, 128);
            this.MainFormGridFolderHeader = Color.FromArgb(242, 242, 242);

            this.SidebarMinimizedBackgroundStart = Color.FromArgb(255, 255, 255);
            this.SidebarMinimizedBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.SidebarMaximizedBackgroundStart = Color.FromArgb(255, 255, 255);
            this.SidebarMaximizedBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarContactDetailsCaptionForeground = Color.FromArgb(0, 0, 0);
            this.SidebarBoxSettingsIconOverColor = Color.FromArgb(0, 42, 128);
            this.SidebarBoxSettingsIconColor = Color.FromArgb(0, 42, 128);
            // A factor of 0 is used here and at line 309. Its effect depends on how the header
            // font code applies it.
            this.SidebarBoxHeaderFontSizeFactor = 0;
            this.SidebarBoxHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarBoxSubtitleFontColor = Color.FromArgb(32, 32, 32);
            // This copies the value the maximized sidebar background holds at this point, because
            // Color is a struct. Lines 177 and 178 must stay above this one. Changing
            // SidebarMaximizedBackgroundStart later will not update the expanded box header.
            this.SidebarBoxExpandedHeaderStart = this.SidebarMaximizedBackgroundStart;
            // This is a value copy of SidebarMaximizedBackgroundEnd, so it depends on line 178
            // running first. Like the line above, it does not follow later changes to the
            // maximized background.
            this.SidebarBoxExpandedHeaderEnd = this.SidebarMaximizedBackgroundEnd;
            this.SidebarGridFirstLineColor = Color.FromArgb(0, 0, 0);
            this.SidebarGridSecondLineColor = Color.FromArgb(32, 32, 32);
            this.SidebarGridTimeColor = Color.FromArgb(32, 32, 32);

            this.PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.PopupFormBorder = Color.FromArgb(64, 64, 64);
            this.PopupFormForeground = Color.FromArgb(0, 0, 0);

            this.SearchBoxActiveBorderColor = Color.FromArgb(0, 42, 128);
            this.MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0);
            this.MessagesMultilineSecondLineColor = Color.FromArgb(32, 32, 32);
            this.MessagesMultilineThirdLineColor = Color.FromArgb(32, 32, 32);
            this.MessagesMultilineTimeColor = Color.FromArgb(32, 32, 32);
            this.MessagesUnreadMarkerColor = Color.FromArgb(0, 42, 128);
            // This and line 206 are Color.Transparent, meaning alpha 0. With
            // UseMessagesUnreadColorsByDefault false at line 207, unread rows keep the normal
            // white background.
            this.MessagesHoverFlagUnreadColor = Color.Transparent;
            // The unread background Start and End equal the grid Background, so unread rows are
            // not shaded differently.
            this.MessagesUnreadBackgroundStart = Color.FromArgb(255, 255, 255);
            this.MessagesUnreadBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.MessagesUnreadForeground = Color.Transparent;
            this.UseMessagesUnreadColorsByDefault = false;

            this.MailSubject = Color.FromArgb(0, 0, 0);
            this.MessagePanelBackground = Color.FromArgb(255, 255, 255);
            this.MailBackground = Color.FromArgb(255, 255, 255);
            this.MailForeground = Color.FromArgb(0, 0, 0);
            // Visited and unvisited links share 0,42,128, so visited links are not told apart by
            // colour.
            this.MailLink = Color.FromArgb(0, 42, 128);
            this.MailLinkVisited = Color.FromArgb(0, 42, 128);
            this.AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

            // DarkButtonColors is given the same light values as ButtonColors. Contextual reply
            // buttons therefore look the same whichever of the two sets is chosen.
            this.ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
            this.ContextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(64, 64, 64);
            // The Hover values equal the Normal values, so hovering over a contextual reply button
            // does not change its colours.
            this.ContextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(64, 64, 64);
            this.ContextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(64, 64, 64);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(255, 255, 255);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(0, 0, 0);
            this.ContextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(64, 64, 64);
            this.ContextualRepliesColors.RoundedCorners = true;

            this.MailHeaderBackground = Color.FromArgb(242, 242, 242);
            this.MailHeaderLink = Color.FromArgb(0, 42, 128);
            this.MailHeaderForeground = Color.FromArgb(0, 0, 0);
            this.MailHeaderConversationLine = Color.FromArgb(64, 64, 64);
            this.MailHeaderConversationCountForeground = Color.FromArgb(32, 32, 32);
            this.MailHeaderConversationCountBackground = Color.FromArgb(242, 242, 242);
            this.MailHeaderConversationCountForegroundHover = Color.FromArgb(32, 32, 32);
            this.MailHeaderConversationCountBackgroundHover = Color.FromArgb(224, 224, 224);

            // The form header is transparent in both states, so the form background behind it, 255
            // white, is what shows. Active and inactive headers are told apart only where other
            // properties differ.
            this.FormHeader = Color.Transparent;
            this.FormHeaderActive = Color.Transparent;
            this.FormHeaderForeground = Color.FromArgb(0, 0, 0);
            this.FormHeaderActiveForeground = Color.FromArgb(0, 0, 0);
            this.FormBackground = Color.FromArgb(255, 255, 255);
            this.FormForeground = Color.FromArgb(0, 0, 0);

            // The button states come in pairs. The Hover state, 26,63,141, and the Checked state,
            // 0,42,128, are dark fills with white text and white split lines, so their Invert
            // image and arrow flags are true. The Normal, Pressed and Disabled states are light
            // fills with dark text, so their invert flags are false. If a background moves between
            // dark and light, flip the matching invert flag too.
            this.FormCaptionButtonColors = new ToolStripColors.CustomButtonColors();
            this.FormCaptionButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            // The hover split line is white because the hover fill at line 261 is dark. On a light
            // hover fill, a white line would vanish.
            this.FormCaptionButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            this.FormCaptionButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            this.FormCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            this.FormCaptionButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            this.FormCaptionButtonColors.ButtonInvertDropDownArrow = false;
            this.FormCaptionButtonColors.ButtonCheckedInvertDropDownArrow = true;
            this.FormCaptionButtonColors.ButtonPressedInvertDropDownArrow = false;
            this.FormCaptionButtonColors.ButtonHoverInvertDropDownArrow = true;
            this.FormCaptionButtonColors.ButtonDisabledInvertDropDownArrow = false;
            this.FormCaptionButtonColors.ButtonBackColor = Color.FromArgb(242, 242, 242);
            this.FormCaptionButtonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
            this.FormCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.FormCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.FormCaptionButtonColors.ButtonBorderColor = Color.FromArgb(64, 64, 64);
            this.FormCaptionButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            this.FormCaptionButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.FormCaptionButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.FormCaptionButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.FormCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.FormCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            // The Pressed state uses the light selection blue with black text. That is why
            // ButtonPressedInvertImage and ButtonPressedInvertDropDownArrow stay false while Hover
            // and Checked are true.
            this.FormCaptionButtonColors.ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            this.FormCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            this.FormCaptionButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.FormCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.FormCaptionButtonColors.ButtonInvertImage = false;
            this.FormCaptionButtonColors.ButtonCheckedInvertImage = true;
            this.FormCaptionButtonColors.ButtonPressedInvertImage = false;
            this.FormCaptionButtonColors.ButtonHoverInvertImage = true;
            this.FormCaptionButtonColors.ButtonDisabledInvertImage = false;
            // These caption background colours are set apart from FormCaptionButtonColors. Pressed
            // and Checked share 224 grey, and Over is white.
            this.FormCaptionButtonBackgroundPressed = Color.FromArgb(224, 224, 224);
            this.FormCaptionButtonBackgroundOver = Color.FromArgb(255, 255, 255);
            this.FormCaptionButtonBackgroundChecked = Color.FromArgb(224, 224, 224);

            this.SendMailFormBackground = Color.FromArgb(255, 255, 255);
            this.ReadMailFormBackground = Color.FromArgb(255, 255, 255);

            this.MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
            this.MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.MainFormHeader = Color.FromArgb(242, 242, 242);
            // A transparent active header lets the main form background show through, unlike the
            // 242 grey inactive MainFormHeader on the line above.
            this.MainFormHeaderActive = Color.Transparent;

            this.BorderLine = Color.FromArgb(64, 64, 64);
            // The active border uses the 0,42,128 accent, while other lines use 64 grey. This is
            // the only difference between an active line and an inactive one.
            this.BorderLineActive = Color.FromArgb(0, 42, 128);
            this.DarkLine = Color.FromArgb(64, 64, 64);
            // DarkLine and LightLine are both 64 grey, so the light/dark distinction is flattened
            // in this theme.
            this.LightLine = Color.FromArgb(64, 64, 64);

            this.InformationBarBackground = Color.FromArgb(255, 255, 255);
            this.InformationBarForeground = Color.FromArgb(0, 0, 0);

            this.MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
            this.MainFormInformationBarForeground = Color.FromArgb(0, 0, 0);

            this.PlaceholderText = Color.FromArgb(32, 32, 32);
            this.Link = Color.FromArgb(0, 42, 128);
            this.FocusedInputControlBorder = Color.FromArgb(0, 42, 128);
            this.FocusedControlBorder = Color.FromArgb(0, 42, 128);
            this.UnfocusedInputControlBorder = Color.FromArgb(64, 64, 64);

            //Textbox/Label colors
            this.ItemHeaderFontSizeFactor = 0;
            // Labels use 32 grey rather than black. Disabled text everywhere in this theme is 89
            // grey.
            this.Label = Color.FromArgb(32, 32, 32);
            this.LabelDisabled = Color.FromArgb(89, 89, 89);
            this.TextBoxBackground = Color.FromArgb(255, 255, 255);
            this.TextBoxForeground = Color.FromArgb(0, 0, 0);
            // Disabled and read-only text boxes share the 242 grey background. They are
            // distinguished only by foreground: 89 grey when disabled and black when read only.
            this.TextBoxDisabledBackground = Color.FromArgb(242, 242, 242);
            this.TextBoxDisabledForeground = Color.FromArgb(89, 89, 89);
            this.TextBoxReadOnlyBackground = Color.FromArgb(242, 242, 242);
            this.TextBoxReadOnlyForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxContactForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxContactBackground = Color.FromArgb(255, 255, 255);
            // Contact chips have a black border both when plain and when selected. Selection is
            // shown by the 208,222,255 fill on line 322.
            this.TextBoxContactBorder = Color.FromArgb(0, 0, 0);
            this.TextBoxSelectedContactForeground = Color.FromArgb(0, 0, 0);
            this.TextBoxSelectedContactBackground = Color.FromArgb(208, 222, 255);
            this.TextBoxSelectedContactBorder = Color.FromArgb(0, 0, 0);
            this.TextBoxHighlight = Color.FromArgb(208, 222, 255);
            this.TextBoxHighlightText = Color.FromArgb(0, 0, 0);

            // Each state group below is reached through an "as" cast to
            // CustomRadioButtonStateColors. If the object created here exposed state groups of
            // another type, the cast would give null and the following assignment would throw a
            // NullReferenceException.
            this.RadioButtonColors = new CustomRadioButtonColors();
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.CheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.CheckedHoverColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.UncheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.UncheckedHoverColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.DisabledCheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.FromArgb(89, 89, 89);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).BorderShadow = Color.Transparent;
            (this.RadioButtonColors.DisabledUncheckedColors as CustomRadioButtonStateColors).InnerBorder = Color.Transparent;

            // The state groups below are cast with "as" to CustomCheckBoxStateColors. Any state
            // that is not of that type comes back null and fails on its first assignment. The
            // ToggleColors set at line 428 also takes its values from this object.
            this.CheckBoxColors = new CustomCheckBoxColors();
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedPressedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedPressedColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.UncheckedHoverColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminatePressedColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateDisabledColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedPressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.CheckedDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedPressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.UncheckedHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.UncheckedDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.Transparent;
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminatePressedOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(218, 222, 231);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateHoverOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(0, 42, 128);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Background = Color.FromArgb(242, 242, 242);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Border = Color.FromArgb(64, 64, 64);
            (this.CheckBoxColors.IndeterminateDisabledOverrideColors as CustomCheckBoxStateColors).Checkmark = Color.FromArgb(89, 89, 89);

            this.ToggleColors = new CustomToggleColors();
            // This must run after every CheckBoxColors state has been filled in, because it reads
            // from that object. Moving it above the check box block would give the toggle whatever
            // values the states held before they were set here.
            this.ToggleColors.ReadFromCheckBoxColors(this.CheckBoxColors);

            //Other colors
            this.ShowMainFormVerticalSplitterLines = true;
            this.ShowMainFormHorizontalTopLine = true;
            this.GroupHeaderBackground = Color.FromArgb(242, 242, 242);
            this.GroupHeaderForeground = Color.FromArgb(0, 0, 0);
            this.WizardHeaderBackground = Color.FromArgb(242, 242, 242);
            this.WizardHeaderForeground = Color.FromArgb(0, 0, 0);
            // This tree colour set is separate from the main form tree set at line 456, which
            // repeats the same values. Edits must be made to both to keep them matched.
            this.TreeViewColors = new TreeViewColors.CustomTreeViewColors();
            this.TreeViewColors.FirstLevelForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewColors.Foreground = Color.FromArgb(0, 0, 0);
            this.TreeViewColors.Background = Color.FromArgb(255, 255, 255);
            this.TreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewColors.SelectedItemForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.TreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.TreeViewColors.SelectedItemBorder = Color.FromArgb(0, 42, 128);
            // Inactive selection copies active selection, including the border, so the selected
            // tree node looks the same with or without focus.
            this.TreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.TreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.TreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(0, 42, 128);
            this.TreeViewColors.UseRoundedCornersForSelection = true;
            this.TreeViewColors.NodeShowMoreForeground = Color.FromArgb(0, 0, 0);
            this.TreeViewColors.UnselectableNodeForeground = Color.FromArgb(89, 89, 89);
            this.TreeViewColors.ItemImageColor = Color.FromArgb(0, 42, 128);
            this.TreeViewColors.SelectedItemImageColor = Color.FromArgb(0, 42, 128);
            this.TreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(0, 42, 128);

            this.MainFormTreeViewColors = new TreeViewColors.CustomTreeViewColors();
            this.MainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewColors.Foreground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewColors.Background = Color.FromArgb(255, 255, 255);
            this.MainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormTreeViewColors.SelectedItemBorder = Color.FromArgb(0, 42, 128);
            this.MainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(208, 222, 255);
            this.MainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.MainFormTreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(0, 42, 128);
            this.MainFormTreeViewColors.UseRoundedCornersForSelection = true;
            this.MainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(0, 0, 0);
            this.MainFormTreeViewColors.UnselectableNodeForeground = Color.FromArgb(89, 89, 89);
            this.MainFormTreeViewColors.ItemImageColor = Color.FromArgb(0, 42, 128);
            this.MainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(0, 42, 128);
            this.MainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(0, 42, 128);

            //Attachments colors
            this.AttachmentCornerRadius = 100;

            this.AttachmentBackground = Color.FromArgb(255, 255, 255);
            this.AttachmentBorder = Color.FromArgb(64, 64, 64);
            this.AttachmentSelectedBorder = Color.FromArgb(0, 42, 128);
            this.AttachmentSelectedBackground = Color.FromArgb(208, 222, 255);
            this.AttachmentsInactiveArrows = Color.FromArgb(0, 42, 128);
            this.AttachmentText = Color.FromArgb(0, 0, 0);
            this.AttachmentSelectedText = Color.FromArgb(0, 0, 0);

            this.MessageDetailAttachmentCornerRadius = 100;

            this.MessageDetailAttachmentBorder = Color.FromArgb(64, 64, 64);
            this.MessageDetailAttachmentSelectedBorder = Color.FromArgb(0, 42, 128);
            this.MessageDetailAttachmentSelectedBackground = Color.FromArgb(208, 222, 255);
            this.MessageDetailAttachmentText = Color.FromArgb(0, 0, 0);
            this.MessageDetailAttachmentSelectedText = Color.FromArgb(0, 0, 0);
            this.MessageDetailAttachmentBackground = Color.FromArgb(255, 255, 255);

            //Category colors
            this.CategoryCornerRadius = 100;

            //Notification window
            this.NotificationWindowHeaderIconColor = Color.FromArgb(0, 42, 128);
            this.NotificationWindowHeaderIconOverColor = Color.FromArgb(0, 42, 128);
            this.NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowForeground = Color.FromArgb(0, 0, 0);
            this.NotificationWindowGrayText = Color.FromArgb(32, 32, 32);
            this.NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            this.NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            this.NotificationWindowHeaderStart = Color.FromArgb(242, 242, 242);
            this.NotificationWindowHeaderEnd = Color.FromArgb(242, 242, 242);
            this.NotificationWindowHeaderBorder = Color.FromArgb(64, 64, 64);
            this.NotificationWindowBorder = Color.FromArgb(64, 64, 64);
            // Because the Start and End background colours are equal, the angle of 0 has no
            // visible effect unless those colours are made to differ.
            this.NotificationWindowBackgroundGradientAngle = 0;
            this.NotificationWindowUseRoundedCorners = true;

            //Unread/Recent indicators colors
            this.UnreadCountBackground = Color.Transparent;
            this.UnreadCountWarningBackground = Color.Transparent;
            this.UnreadCountForeground = Color.FromArgb(0, 42, 128);
            // Warnings, recent counts, recent dots and errors all use 133,0,0, which is the only
            // red in the theme.
            this.UnreadCountWarningForeground = Color.FromArgb(133, 0, 0);
            this.UnreadCountOutline = Color.FromArgb(64, 64, 64);
            this.UnreadCountWarningOutline = Color.FromArgb(64, 64, 64);
            this.AccountWarning = Color.FromArgb(133, 0, 0);
            this.AccountWarningHover = Color.FromArgb(133, 0, 0);
            this.RecentCountForeground = Color.FromArgb(133, 0, 0);
            this.RecentCountBackground = Color.Transparent;
            this.RecentCountOutline = Color.FromArgb(64, 64, 64);
            this.RecentDotBackground = Color.FromArgb(133, 0, 0);
            this.RecentDotOutline = Color.FromArgb(64, 64, 64);
            this.RecentDotCornerRadius = 100;
            this.CategoryTabRecentCountBadgeForeground = Color.FromArgb(133, 0, 0);
            this.CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0, 42, 128);
            this.CategoryTabRecentCountBadgeBackground = Color.FromArgb(255, 255, 255);
            this.CategoryTabUnreadCountBadgeBackground = Color.FromArgb(255, 255, 255);
            this.CategoryTabRecentCountBadgeOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabUnreadCountBadgeOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabRecentCountBadgeCornerRadius = 4;
            this.CategoryTabUnreadCountBadgeCornerRadius = 4;
            // The offset percentages and the font size percentage of 100 are whole-number
            // percentages. The dot diameter of 5 on line 545 is a plain number.
            this.CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            this.CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            this.CategoryTabCountBadgeFontSizePercentage = 100;
            this.CategoryTabRecentDotBackground = Color.FromArgb(133, 0, 0);
            this.CategoryTabUnreadDotBackground = Color.FromArgb(0, 42, 128);
            this.CategoryTabRecentDotOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabUnreadDotOutline = Color.FromArgb(64, 64, 64);
            this.CategoryTabRecentDotCornerRadius = 100;
            this.CategoryTabUnreadDotCornerRadius = 100;
            this.CategoryTabDotDiameter = 5;
            this.CategoryTabRecentDotVerticalOffsetPercentage = 50;
            this.CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            this.WidgetHeaderStart = Color.FromArgb(242, 242, 242);
            this.WidgetHeaderEnd = Color.FromArgb(242, 242, 242);
            this.WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
            this.WidgetHeaderFontColorLight = Color.FromArgb(0, 0, 0);
            // The widget body uses the same 242 grey as its header, so only WidgetBorder separates
            // the header from the body.
            this.WidgetBackgroundStart = Color.FromArgb(242, 242, 242);
            this.WidgetBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.WidgetBorder = Color.FromArgb(64, 64, 64);

            //Calendar colors
            this.CalendarColors = new CalendarColors.CustomCalendarColors();
            this.CalendarColors.AllDayBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.HeaderBackgroundStart = Color.FromArgb(242, 242, 242);
            this.CalendarColors.HeaderBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.CalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(208, 222, 255);
            this.CalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.CalendarColors.HoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.MainNavigationBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.MainNavigationForeground = Color.FromArgb(0, 0, 0);
            this.CalendarColors.HeaderFontColor = Color.FromArgb(0, 0, 0);
            this.CalendarColors.TodayHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.CalendarColors.SubheaderBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.Background = Color.FromArgb(255, 255, 255);
            this.CalendarColors.WorkingHoursBackground = Color.FromArgb(255, 255, 255);
            // Working and non-working hours are both white, so the two kinds of hours are not
            // shaded apart.
            this.CalendarColors.NonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.AllDayFontColor = Color.FromArgb(0, 0, 0);
            this.CalendarColors.HoursFontColor = Color.FromArgb(0, 0, 0);
            this.CalendarColors.SelectedDayBackground = Color.FromArgb(208, 222, 255);
            // All four grid line weights are 64 grey, so strong, light, very light and dark lines
            // draw alike.
            this.CalendarColors.GridStrongLine = Color.FromArgb(64, 64, 64);
            this.CalendarColors.GridLightLine = Color.FromArgb(64, 64, 64);
            this.CalendarColors.GridVeryLightLine = Color.FromArgb(64, 64, 64);
            this.CalendarColors.GridDarkLine = Color.FromArgb(64, 64, 64);
            this.CalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(32, 32, 32);
            this.CalendarColors.MonthViewTodayBorder = Color.FromArgb(0, 42, 128);
            this.CalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.CalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(0, 0, 0);
            // The day header gradient is transparent at both ends, so the month-view day headers
            // show the background behind them.
            this.CalendarColors.MonthViewDayHeaderStart = Color.Transparent;
            this.CalendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            this.CalendarColors.EvenMonthBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.HeaderBorder = Color.FromArgb(64, 64, 64);
            this.CalendarColors.CurrentTimeLine = Color.FromArgb(64, 64, 64);
            this.CalendarColors.SelectedEventBorder = Color.FromArgb(0, 42, 128);
            this.CalendarColors.InvitationBorder = Color.FromArgb(64, 64, 64);
            this.CalendarColors.RenderEventInvitationsBorders = true;
            this.CalendarColors.RenderEventBorders = true;
            this.CalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            this.CalendarColors.HeaderTodayCircleColor = Color.FromArgb(0, 42, 128);
            this.CalendarColors.TodayLinkColor = Color.FromArgb(0, 42, 128);
            this.CalendarColors.MoreEventsLinkColor = Color.FromArgb(0, 42, 128);
            // Unselected events are not faded and events use no gradients, which keeps them as
            // flat opaque fills.
            this.CalendarColors.UseTransparencyForUnselectedEvents = false;
            this.CalendarColors.UseLinearGradientsForEvents = false;
            this.CalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(255, 255, 255);
            this.CalendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(0, 0, 0);

            this.SidebarCalendarColors = new CalendarColors.CustomCalendarColors();
            this.SidebarCalendarColors.AllDayBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.HeaderBackgroundStart = Color.FromArgb(242, 242, 242);
            this.SidebarCalendarColors.HeaderBackgroundEnd = Color.FromArgb(242, 242, 242);
            this.SidebarCalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(208, 222, 255);
            this.SidebarCalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.SidebarCalendarColors.HoursBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.MainNavigationBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.MainNavigationForeground = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.HeaderFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.TodayHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.SubheaderBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.Background = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.WorkingHoursBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.NonWorkingHoursBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.AllDayFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.HoursFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.SelectedDayBackground = Color.FromArgb(208, 222, 255);
            this.SidebarCalendarColors.GridStrongLine = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.GridLightLine = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.GridVeryLightLine = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.GridDarkLine = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(32, 32, 32);
            this.SidebarCalendarColors.MonthViewTodayBorder = Color.FromArgb(0, 42, 128);
            this.SidebarCalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(0, 0, 0);
            this.SidebarCalendarColors.MonthViewDayHeaderStart = Color.Transparent;
            this.SidebarCalendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            this.SidebarCalendarColors.EvenMonthBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.HeaderBorder = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.CurrentTimeLine = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.SelectedEventBorder = Color.FromArgb(0, 42, 128);
            this.SidebarCalendarColors.InvitationBorder = Color.FromArgb(64, 64, 64);
            this.SidebarCalendarColors.RenderEventInvitationsBorders = true;
            this.SidebarCalendarColors.RenderEventBorders = true;
            this.SidebarCalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(0, 42, 128);
            this.SidebarCalendarColors.TodayLinkColor = Color.FromArgb(0, 42, 128);
            this.SidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(0, 42, 128);
            this.SidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
            this.SidebarCalendarColors.UseLinearGradientsForEvents = false;
            this.SidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(255, 255, 255);
            this.SidebarCalendarColors.AllAttendeesFreebusyFontColor = Color.FromArgb(0, 0, 0);

            this.DateTimePickerCalendarColors = new MonthCalendarColors.CustomMonthCalendarColors();
            this.DateTimePickerCalendarColors.Arrow = Color.FromArgb(0, 42, 128);
            this.DateTimePickerCalendarColors.Background = Color.FromArgb(255, 255, 255);
            this.DateTimePickerCalendarColors.Foreground = Color.FromArgb(0, 0, 0);
            this.DateTimePickerCalendarColors.HeaderForeground = Color.FromArgb(0, 0, 0);
            this.DateTimePickerCalendarColors.HigherViewHeaderForeground = Color.FromArgb(0, 0, 0);
            this.DateTimePickerCalendarColors.HoverBackground = Color.FromArgb(224, 224, 224);
            // Inactive days use black, the same as Foreground, so days outside the month are not
            // dimmed here.
            this.DateTimePickerCalendarColors.InactiveForeground = Color.FromArgb(0, 0, 0);
            this.DateTimePickerCalendarColors.SelectionBackground = Color.FromArgb(208, 222, 255);
            this.DateTimePickerCalendarColors.SelectionBorder = Color.FromArgb(0, 42, 128);
            this.DateTimePickerCalendarColors.SelectionForeground = Color.FromArgb(0, 0, 0);
            // "Today" is a dark 0,42,128 fill with white text, while the selection is the light
            // blue with black text. These two must stay distinct so today and the selection can be
            // told apart.
            this.DateTimePickerCalendarColors.TodayBackground = Color.FromArgb(0, 42, 128);
            this.DateTimePickerCalendarColors.TodayForeground = Color.FromArgb(255, 255, 255);
            this.DateTimePickerCalendarColors.TodayLinkForeground = Color.FromArgb(0, 42, 128);

            this.SidebarDateSelectorColors = new MonthCalendarColors.CustomMonthCalendarColors();
            this.SidebarDateSelectorColors.Arrow = Color.FromArgb(0, 42, 128);
            this.SidebarDateSelectorColors.Background = Color.FromArgb(255, 255, 255);
            this.SidebarDateSelectorColors.Foreground = Color.FromArgb(0, 0, 0);
            this.SidebarDateSelectorColors.HeaderForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDateSelectorColors.HigherViewHeaderForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDateSelectorColors.HoverBackground = Color.FromArgb(224, 224, 224);
            this.SidebarDateSelectorColors.InactiveForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDateSelectorColors.SelectionBackground = Color.FromArgb(208, 222, 255);
            this.SidebarDateSelectorColors.SelectionBorder = Color.FromArgb(0, 42, 128);
            this.SidebarDateSelectorColors.SelectionForeground = Color.FromArgb(0, 0, 0);
            this.SidebarDateSelectorColors.TodayBackground = Color.FromArgb(0, 42, 128);
            this.SidebarDateSelectorColors.TodayForeground = Color.FromArgb(255, 255, 255);
            this.SidebarDateSelectorColors.TodayLinkForeground = Color.FromArgb(0, 42, 128);

            this.CalendarTasksHeaderBackground = Color.FromArgb(242, 242, 242);
            this.CalendarTasksDraggedTaskPointer = Color.FromArgb(0, 0, 0);

            //Date selector colors
            this.DateSelectorForeground = Color.FromArgb(0, 0, 0);
            this.DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(0, 42, 128);
            this.DateSelectorWeekNumbers = Color.FromArgb(32, 32, 32);
            this.DateSelectorInactiveForeground = Color.FromArgb(0, 0, 0);
            this.DateSelectorSelectionBorder = Color.FromArgb(0, 42, 128);
            this.DateSelectorSelectionBackgroundStart = Color.FromArgb(208, 222, 255);
            this.DateSelectorSelectionBackgroundEnd = Color.FromArgb(208, 222, 255);
            this.UseRoundedCornersForDateSelector = true;

            //Item cards
            this.BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors();
            this.BusinessCardsColors.CardsForeground = Color.FromArgb(0, 0, 0);
            this.BusinessCardsColors.CardsBorder = Color.FromArgb(64, 64, 64);
            this.BusinessCardsColors.CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            this.BusinessCardsColors.CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            this.BusinessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            this.BusinessCardsColors.Background = Color.FromArgb(255, 255, 255);
            this.BusinessCardsColors.CardsBackground = Color.FromArgb(255, 255, 255);
            // The horizontal card lines are transparent in all four card sets.
            this.BusinessCardsColors.CardsHorizontalLine = Color.Transparent;

            this.AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors();
            this.AttachmentCardsColors.CardsForeground = Color.FromArgb(0, 0, 0);
            this.AttachmentCardsColors.CardsBorder = Color.FromArgb(64, 64, 64);
            this.AttachmentCardsColors.CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            this.AttachmentCardsColors.CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            this.AttachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            this.AttachmentCardsColors.Background = Color.FromArgb(255, 255, 255);
            this.AttachmentCardsColors.CardsBackground = Color.FromArgb(255, 255, 255);
            this.AttachmentCardsColors.CardsHorizontalLine = Color.Transparent;

            this.CardsColors = new ItemCardsColors.CustomItemCardsColors();
            this.CardsColors.CardsForeground = Color.FromArgb(0, 0, 0);
            this.CardsColors.CardsBorder = Color.FromArgb(64, 64, 64);
            this.CardsColors.CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            this.CardsColors.CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            this.CardsColors.CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            this.CardsColors.Background = Color.FromArgb(255, 255, 255);
            this.CardsColors.CardsBackground = Color.FromArgb(255, 255, 255);
            this.CardsColors.CardsHorizontalLine = Color.Transparent;

            this.WizardCardsColors = new ItemCardsColors.CustomItemCardsColors();
            this.WizardCardsColors.CardsForeground = Color.FromArgb(0, 0, 0);
            this.WizardCardsColors.CardsBorder = Color.FromArgb(64, 64, 64);
            this.WizardCardsColors.CardsSelectedBorder = Color.FromArgb(0, 42, 128);
            this.WizardCardsColors.CardsSelectedBackground = Color.FromArgb(208, 222, 255);
            this.WizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(208, 222, 255);
            this.WizardCardsColors.Background = Color.FromArgb(255, 255, 255);
            // Unlike the other card sets, wizard cards have a transparent CardsBackground, so the
            // white Background of line 726 shows through.
            this.WizardCardsColors.CardsBackground = Color.Transparent;
            this.WizardCardsColors.CardsHorizontalLine = Color.Transparent;

            //Contact selector
            this.ContactsSelectorItemBackground = Color.FromArgb(208, 222, 255);
            this.ContactsSelectorItemForeground = Color.FromArgb(0, 0, 0);
            this.ContactsSelectorForeground = Color.FromArgb(0, 0, 0);
            this.ContactsSelectorBackground = Color.Transparent;

            //Progress bar colors
            this.ProgressBarInfiniteProgress = Color.FromArgb(0, 42, 128);
            this.ProgressBarInfiniteProgressBackground = Color.FromArgb(255, 255, 255);
            this.ProgressBarProgress = Color.FromArgb(0, 42, 128);
            this.ProgressBarBackground = Color.FromArgb(255, 255, 255);
            this.SpinningWheelForeground = Color.FromArgb(0, 0, 0);

            //Scrollbar colors
            this.UseSystemScrollbar = false;
            this.ScrollbarThumb = Color.FromArgb(0, 42, 128);
            this.ScrollbarThumbHover = Color.FromArgb(0, 42, 128);

            //Slider colors
            this.SliderThumb = Color.FromArgb(0, 42, 128);
            this.SliderBarBackground = Color.FromArgb(255, 255, 255);
            this.SliderBar = Color.FromArgb(0, 42, 128);

            //Tab colors
            this.TabPageForeColor = Color.FromArgb(0, 0, 0);
            this.TabPageBackColor = Color.FromArgb(255, 255, 255);

            this.TabColors = new TabColors.CustomTabColors();
            this.TabColors.TabForeColor = Color.FromArgb(0, 0, 0);
            // Tab backgrounds are transparent in every state, and the foregrounds are all black.
            // The 0,42,128 underline is what marks the active tab.
            this.TabColors.TabBackColor = Color.Transparent;
            this.TabColors.TabInactiveForeColor = Color.FromArgb(0, 0, 0);
            this.TabColors.TabInactiveBackColor = Color.Transparent;
            this.TabColors.TabHoverForeColor = Color.FromArgb(0, 0, 0);
            this.TabColors.TabHoverBackColor = Color.Transparent;
            this.TabColors.TabUnderlineColor = Color.FromArgb(0, 42, 128);
            this.TabColors.TabBorderColor = Color.FromArgb(64, 64, 64);
            // TabSpace of 6 is a plain number, and the same number is used for sidebar tabs at
            // line 777.
            this.TabColors.TabSpace = 6;

            this.SidebarTabColors = new TabColors.CustomTabColors();
            this.SidebarTabColors.TabForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarTabColors.TabBackColor = Color.Transparent;
            this.SidebarTabColors.TabInactiveForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarTabColors.TabInactiveBackColor = Color.Transparent;
            this.SidebarTabColors.TabHoverForeColor = Color.FromArgb(0, 0, 0);
            this.SidebarTabColors.TabHoverBackColor = Color.Transparent;
            this.SidebarTabColors.TabUnderlineColor = Color.FromArgb(0, 42, 128);
            this.SidebarTabColors.TabBorderColor = Color.FromArgb(64, 64, 64);
            this.SidebarTabColors.TabSpace = 6;

            //Account wizard box colors
            this.AccountWizardBoxHeaderCollapsed = Color.FromArgb(242, 242, 242);
            this.AccountWizardBoxHeaderExpanded = Color.FromArgb(242, 242, 242);
            this.AccountWizardBoxBorderCollapsed = Color.FromArgb(64, 64, 64);
            this.AccountWizardBoxBorderExpanded = Color.FromArgb(64, 64, 64);
            this.AccountWizardBoxBackground = Color.FromArgb(255, 255, 255);
            this.AccountWizardBoxHeaderIconColor = Color.FromArgb(0, 42, 128);
            this.AccountWizardBoxSpacing = 8;

            //Popup colors
            this.PopupBackground = Color.FromArgb(255, 255, 255);
            this.PopupText = Color.FromArgb(0, 0, 0);

            // The general rounded radius of 8 matches the chat send button radius at line 1052.
            // The chat thread box uses 16.
            this.RoundedCornersRadius = 8;

            // ButtonColors, HighlightedButtonColors and UnderlinedButtonColors are each cast with
            // "as" to the custom button types. An instance exposing other types would yield null
            // and throw on the first property set. Line 1102 later reads ButtonColors from this
            // object.
            this.ToolStripColors = new ToolStripColors.CustomToolStripColors();
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertImage = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertImage = false;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.ButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertImage = false;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderHoverColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonPressedInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.HighlightedButtonColors as ToolStripColors.CustomButtonColors).ButtonDisabledInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonUnderline = Color.Transparent;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedUnderline = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedInvertDropDownArrow = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverInvertDropDownArrow = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledInvertDropDownArrow = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonCheckedInvertImage = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonPressedInvertImage = false;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonHoverInvertImage = true;
            (this.ToolStripColors.UnderlinedButtonColors as ToolStripColors.CustomUnderlinedButtonColors).ButtonDisabledInvertImage = false;
            // This separator colour is set on the tool strip object itself, not on one of its
            // button groups.
            this.ToolStripColors.SeparatorColor = Color.FromArgb(64, 64, 64);
            // This is a fresh instance built with the same values as UnderlinedButtonColors. The
            // underline is transparent at rest and 0,42,128 on hover, checked and pressed.
            this.SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors();
            this.SidebarSelectorButtonColors.ButtonUnderline = Color.Transparent;
            this.SidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            this.SidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            this.SidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            this.SidebarSelectorButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            this.SidebarSelectorButtonColors.ButtonInvertDropDownArrow = false;
            this.SidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
            this.SidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = false;
            this.SidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = true;
            this.SidebarSelectorButtonColors.ButtonDisabledInvertDropDownArrow = false;
            this.SidebarSelectorButtonColors.ButtonBackColor = Color.FromArgb(242, 242, 242);
            this.SidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
            this.SidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.SidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.SidebarSelectorButtonColors.ButtonBorderColor = Color.FromArgb(64, 64, 64);
            this.SidebarSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.SidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.SidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            this.SidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            this.SidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            this.SidebarSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.SidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.SidebarSelectorButtonColors.ButtonInvertImage = false;
            this.SidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
            this.SidebarSelectorButtonColors.ButtonPressedInvertImage = false;
            this.SidebarSelectorButtonColors.ButtonHoverInvertImage = true;
            this.SidebarSelectorButtonColors.ButtonDisabledInvertImage = false;
            // This stand-alone ButtonColors object repeats the values of
            // ToolStripColors.ButtonColors. Line 1102 reads the tool strip one, not this one.
            this.ButtonColors = new ToolStripColors.CustomButtonColors();
            this.ButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            this.ButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            this.ButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            this.ButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            this.ButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            this.ButtonColors.ButtonInvertDropDownArrow = false;
            this.ButtonColors.ButtonCheckedInvertDropDownArrow = true;
            this.ButtonColors.ButtonPressedInvertDropDownArrow = false;
            this.ButtonColors.ButtonHoverInvertDropDownArrow = true;
            this.ButtonColors.ButtonDisabledInvertDropDownArrow = false;
            this.ButtonColors.ButtonBackColor = Color.FromArgb(242, 242, 242);
            this.ButtonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
            this.ButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.ButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.ButtonColors.ButtonBorderColor = Color.FromArgb(64, 64, 64);
            this.ButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            this.ButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.ButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.ButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.ButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.ButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            this.ButtonColors.ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            this.ButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            this.ButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.ButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.ButtonColors.ButtonInvertImage = false;
            this.ButtonColors.ButtonCheckedInvertImage = true;
            this.ButtonColors.ButtonPressedInvertImage = false;
            this.ButtonColors.ButtonHoverInvertImage = true;
            this.ButtonColors.ButtonDisabledInvertImage = false;
            // Highlighted buttons are dark in every state except Disabled, which falls back to 242
            // grey. That is why every invert flag is true except the two Disabled ones.
            this.HighlightedButtonColors = new ToolStripColors.CustomButtonColors();
            this.HighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            this.HighlightedButtonColors.ButtonInvertDropDownArrow = true;
            this.HighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            this.HighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            this.HighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            this.HighlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            this.HighlightedButtonColors.ButtonBackColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.HighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonBorderColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(26, 63, 141);
            this.HighlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.HighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(0, 42, 128);
            this.HighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
            this.HighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.HighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.HighlightedButtonColors.ButtonInvertImage = true;
            this.HighlightedButtonColors.ButtonCheckedInvertImage = true;
            this.HighlightedButtonColors.ButtonPressedInvertImage = true;
            this.HighlightedButtonColors.ButtonHoverInvertImage = true;
            this.HighlightedButtonColors.ButtonDisabledInvertImage = false;
            // CustomButtonBaseColors has no split-line or drop-down arrow settings here, only the
            // fill, text, border and image-invert states. It follows the same dark-hover and
            // dark-checked pattern as the other buttons.
            this.OptionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors();
            this.OptionSelectorButtonColors.ButtonBackColor = Color.FromArgb(242, 242, 242);
            this.OptionSelectorButtonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
            this.OptionSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.OptionSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.OptionSelectorButtonColors.ButtonBorderColor = Color.FromArgb(64, 64, 64);
            this.OptionSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            this.OptionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.OptionSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.OptionSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.OptionSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.OptionSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            this.OptionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            this.OptionSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            this.OptionSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.OptionSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.OptionSelectorButtonColors.ButtonInvertImage = false;
            this.OptionSelectorButtonColors.ButtonCheckedInvertImage = true;
            this.OptionSelectorButtonColors.ButtonPressedInvertImage = false;
            this.OptionSelectorButtonColors.ButtonHoverInvertImage = true;
            this.OptionSelectorButtonColors.ButtonDisabledInvertImage = false;
            this.MenuColors = new ContextMenuStripColors.MenuColors();
            this.MenuColors.MenuBackColor = Color.FromArgb(255, 255, 255);
            this.MenuColors.MenuBorder = Color.FromArgb(64, 64, 64);
            this.MenuColors.MenuItemBorder = Color.FromArgb(64, 64, 64);
            // Pressed and checked menu items share 224 grey, while the hovered or selected item
            // uses the selection blue. All menu fills are light, so every invert flag is false.
            this.MenuColors.MenuItemPressedBackColor = Color.FromArgb(224, 224, 224);
            this.MenuColors.MenuItemSelectedBackColor = Color.FromArgb(208, 222, 255);
            this.MenuColors.MenuItemTextColor = Color.FromArgb(0, 0, 0);
            this.MenuColors.MenuItemDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.MenuColors.MenuItemPressedTextColor = Color.FromArgb(0, 0, 0);
            this.MenuColors.MenuItemSelectedTextColor = Color.FromArgb(0, 0, 0);
            this.MenuColors.MenuItemCheckedBackColor = Color.FromArgb(224, 224, 224);
            this.MenuColors.MenuItemCheckedInvertImage = false;
            this.MenuColors.MenuItemInvertImage = false;
            this.MenuColors.MenuItemPressedInvertImage = false;
            this.MenuColors.MenuItemSelectedInvertImage = false;
            this.MenuColors.MenuItemInvertExpandArrow = false;
            this.MenuColors.MenuItemPressedInvertExpandArrow = false;
            this.MenuColors.MenuItemSelectedInvertExpandArrow = false;
            this.MenuColors.SeparatorColor = Color.FromArgb(64, 64, 64);
            // Menus keep the default rounded-corner setting instead of a theme-specific value.
            this.MenuColors.RoundedCorners = Controls.RoundedCorners.Default;
            this.HighlightColor = Color.FromArgb(208, 222, 255);

            //Chat
            this.ChatMentionForeColor = Color.FromArgb(0, 0, 0);
            // Mention and reaction colours for other people and for the current user are
            // identical. The "Me" variants are therefore not told apart by colour in this theme.
            this.ChatMentionBackColor = Color.FromArgb(255, 255, 255);
            this.ChatMentionMeForeColor = Color.FromArgb(0, 0, 0);
            this.ChatMentionMeBackColor = Color.FromArgb(255, 255, 255);
            this.ChatReactionForeColor = Color.FromArgb(0, 0, 0);
            this.ChatReactionBackColor = Color.FromArgb(255, 255, 255);
            this.ChatReactionMeForeColor = Color.FromArgb(0, 0, 0);
            this.ChatReactionMeBackColor = Color.FromArgb(255, 255, 255);
            this.ChatThreadReplyForeColor = Color.FromArgb(0, 0, 0);
            this.ChatAddMemberIconColor = Color.FromArgb(0, 42, 128);
            this.ChatNewMessageSeparatorColor = Color.FromArgb(64, 64, 64);
            this.ChatSelectedMessageBackColor = Color.FromArgb(208, 222, 255);
            this.ChatSelectedMessageForeColor = Color.FromArgb(0, 0, 0);
            // Starred messages have a white background, the same as ordinary ones, while a
            // selected message uses the selection blue.
            this.ChatStarredMessageBackColor = Color.FromArgb(255, 255, 255);

            this.ChatDateSeparatorLine = Color.FromArgb(64, 64, 64);

            this.ChatMessageMenuTooltipBackColor = Color.FromArgb(255, 255, 255);
            this.ChatMessageMenuTooltipForeColor = Color.FromArgb(0, 0, 0);
            this.ChatMessageMenuItemHoverBackColor = Color.FromArgb(224, 224, 224);

            this.ChatMessageSendButtonCornerRadius = 8;

            this.ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
            this.ChatThreadBoxCornerRadius = 16;
            this.ChatThreadBoxBorderColor = Color.FromArgb(64, 64, 64);

            this.ChatMessageMenuBorderColor = Color.FromArgb(64, 64, 64);
            this.ChatMessageMenuBackground = Color.FromArgb(255, 255, 255);
            this.ChatMessageMenuForeground = Color.FromArgb(0, 0, 0);

            this.ChatDateSeparatorBackground = Color.FromArgb(255, 255, 255);
            this.ChatDateSeparatorForeground = Color.FromArgb(0, 0, 0);

            //Conversation summary
            this.ConversationSummaryBorderColor = Color.FromArgb(64, 64, 64);
            this.ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
            this.ConversationSummaryErrorColor = Color.FromArgb(133, 0, 0);

            // The summarize button repeats the standard button palette as its own independent
            // instance.
            this.SummarizeButtonColors = new ToolStripColors.CustomButtonColors();
            this.SummarizeButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(64, 64, 64);
            this.SummarizeButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            this.SummarizeButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 42, 128);
            this.SummarizeButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            this.SummarizeButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(64, 64, 64);
            this.SummarizeButtonColors.ButtonInvertDropDownArrow = false;
            this.SummarizeButtonColors.ButtonCheckedInvertDropDownArrow = true;
            this.SummarizeButtonColors.ButtonPressedInvertDropDownArrow = false;
            this.SummarizeButtonColors.ButtonHoverInvertDropDownArrow = true;
            this.SummarizeButtonColors.ButtonDisabledInvertDropDownArrow = false;
            this.SummarizeButtonColors.ButtonBackColor = Color.FromArgb(242, 242, 242);
            this.SummarizeButtonColors.ButtonTextColor = Color.FromArgb(0, 0, 0);
            this.SummarizeButtonColors.ButtonHoverBackColor = Color.FromArgb(26, 63, 141);
            this.SummarizeButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
            this.SummarizeButtonColors.ButtonBorderColor = Color.FromArgb(64, 64, 64);
            this.SummarizeButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 42, 128);
            this.SummarizeButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 42, 128);
            this.SummarizeButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 42, 128);
            this.SummarizeButtonColors.ButtonBorderDisabledColor = Color.FromArgb(64, 64, 64);
            this.SummarizeButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 42, 128);
            this.SummarizeButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
            this.SummarizeButtonColors.ButtonPressedBackColor = Color.FromArgb(208, 222, 255);
            this.SummarizeButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            this.SummarizeButtonColors.ButtonDisabledBackColor = Color.FromArgb(242, 242, 242);
            this.SummarizeButtonColors.ButtonDisabledTextColor = Color.FromArgb(89, 89, 89);
            this.SummarizeButtonColors.ButtonInvertImage = false;
            this.SummarizeButtonColors.ButtonCheckedInvertImage = true;
            this.SummarizeButtonColors.ButtonPressedInvertImage = false;
            this.SummarizeButtonColors.ButtonHoverInvertImage = true;
            this.SummarizeButtonColors.ButtonDisabledInvertImage = false;
            // At 245 grey, this is the only value in the theme that falls outside the 242/224/255
            // greys used elsewhere.
            this.AIChatSuggestionBackground = Color.FromArgb(245, 245, 245);
            // This reads the tool strip button hover colour, currently 26, 63, 141. It only works
            // after ToolStripColors and its ButtonColors exist, which happens at line 794 and the
            // lines after it. The value is copied, not linked, so later edits to the tool strip
            // hover colour do not reach the suggestion hover.
            this.AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Every assignment in this constructor has to come before this check. A colour or
            // colour group added below this line would not be seen by it, even though it appears
            // in the theme.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // The renderer is built from MenuColors only after those have been filled in at line
            // 1008 and the lines after it. It must also stay after the check above.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(this.MenuColors);
        }
    }
}
