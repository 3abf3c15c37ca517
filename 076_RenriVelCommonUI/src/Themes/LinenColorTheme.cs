/*
 * Builds one fixed light color theme, named "Linen", entirely inside a parameterless constructor.
 * The constructor assigns RGB colors, on/off flags, corner radii, spacing values and percentage
 * numbers to members it inherits from SerializableColorTheme. Single colors are assigned one at a
 * time. Grouped sets for data grids, tree views, calendars, item cards, tabs, buttons, check boxes
 * and menus are created as new objects and filled through object initializers. A few assignments
 * read values set earlier in the same constructor, so their order matters. Once every value is in
 * place, the constructor calls CheckAllColorsAssigned with DefaultColorTheme.Instance and then
 * builds the context-menu renderer from the finished MenuColors.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares nothing but its constructor, so every value it supplies lands in inherited members.
    /// Adding a color to this theme means assigning an existing inherited property, not declaring a
    /// field here. Every Color.FromArgb call below passes three arguments, which the library reads
    /// as red, green and blue with alpha fixed at 255, so those colors are fully opaque;
    /// Color.Transparent has alpha 0. Many triples recur across unrelated members as separate
    /// literals. Changing one shade across the whole theme therefore means editing each occurrence,
    /// because no shared constant ties them together.
    /// </summary>
    public class LinenColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Every instance gets the same values, because nothing in this body depends on arguments
        /// or outside state except DefaultColorTheme.Instance, which is only handed to the final
        /// check. Four places read values assigned earlier in this body:
        /// SidebarBoxExpandedHeaderStart/End, the ToggleColors fill,
        /// AIChatSuggestionHoverBackground and the renderer. Each must stay below the block it
        /// reads. Otherwise it would pick up whatever that property held before this constructor
        /// assigned it.
        /// </summary>
        public LinenColorTheme()
        {
            // Marks the theme as light. ContextualRepliesColors further down still fills both its
            // ButtonColors and its DarkButtonColors, so both button variants have values whatever
            // this flag says.
            IsDarkTheme = false;
            // Name is a plain string set independently of the class name, so renaming the class
            // leaves this value unchanged, and the reverse is also true.
            Name = "Linen";

            // Each Start/Middle/End triple here gets one value, so a three-stop gradient drawn
            // from it would be a flat fill. For example, the pressed state puts (235, 232, 227) at
            // all three stops. The border and the hovered stops share (249, 249, 248), the same
            // value as FormBackground. Two of the four multiline-header font entries, sort and
            // select, share (101, 91, 73); only their hovered variants differ, at (127, 115, 95)
            // and (112, 102, 83).
            DataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(249, 249, 248),

                GridHeaderStart = Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = Color.FromArgb(255, 255, 255),
                GridHeaderEnd = Color.FromArgb(255, 255, 255),

                GridHeaderHoveredStart = Color.FromArgb(249, 249, 248),
                GridHeaderHoveredMiddle = Color.FromArgb(249, 249, 248),
                GridHeaderHoveredEnd = Color.FromArgb(249, 249, 248),

                GridHeaderPressedStart = Color.FromArgb(235, 232, 227),
                GridHeaderPressedMiddle = Color.FromArgb(235, 232, 227),
                GridHeaderPressedEnd = Color.FromArgb(235, 232, 227),

                GridHeaderFontColor = Color.FromArgb(92, 102, 117),

                GridMultilineHeaderSortFontColor = Color.FromArgb(101, 91, 73),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(127, 115, 95),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(101, 91, 73),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(112, 102, 83)
            };

            // All selected and focused backgrounds here, for items, sub-items and groups alike,
            // use (233, 228, 217). Both inactive-selection pairs use (241, 239, 235). Selection
            // therefore looks the same wherever it lands, and editing one of these literals alone
            // makes that state stand out from the rest. MainFormDataGridColors and
            // SidebarDataGridColors below differ from this set in only a few entries, each listed
            // at its own block.
            DataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(249, 249, 248),
                GroupsBackgroundEnd = Color.FromArgb(249, 249, 248),
                GroupsForeground = Color.FromArgb(92, 102, 117),
                GroupsBorder = Color.FromArgb(236, 234, 230),

                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                Background = Color.FromArgb(249, 249, 248),
                FontColor = Color.FromArgb(30, 37, 46),

                OddItemBackground = Color.FromArgb(248, 247, 246),

                SelectedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                SelectedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsBackgroundStart = Color.FromArgb(246, 245, 243),
                SubItemsBackgroundEnd = Color.FromArgb(246, 245, 243),

                SubItemsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),

                SubItemsBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                FocusedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                FocusedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBorder = Color.FromArgb(112, 102, 83),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(255, 255, 255),

                AddItemLineColor = Color.FromArgb(112, 102, 83),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),
                
                FolderNameRSVPBorderColor = Color.FromArgb(226, 222, 215)
            };

            // Receives exactly the same values as DataGridHeaderColors above, entry for entry, but
            // as its own new object. Changing a value in one header set does not change the other,
            // so the main-form grid header and other grid headers can drift apart if only one is
            // edited.
            MainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(249, 249, 248),

                GridHeaderStart = Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = Color.FromArgb(255, 255, 255),
                GridHeaderEnd = Color.FromArgb(255, 255, 255),

                GridHeaderHoveredStart = Color.FromArgb(249, 249, 248),
                GridHeaderHoveredMiddle = Color.FromArgb(249, 249, 248),
                GridHeaderHoveredEnd = Color.FromArgb(249, 249, 248),

                GridHeaderPressedStart = Color.FromArgb(235, 232, 227),
                GridHeaderPressedMiddle = Color.FromArgb(235, 232, 227),
                GridHeaderPressedEnd = Color.FromArgb(235, 232, 227),

                GridHeaderFontColor = Color.FromArgb(92, 102, 117),

                GridMultilineHeaderSortFontColor = Color.FromArgb(101, 91, 73),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(127, 115, 95),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(101, 91, 73),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(112, 102, 83)
            };

            // Compared with DataGridColors, five entries differ here. GroupsForeground is (70, 80,
            // 95) instead of (92, 102, 117). Background is (255, 255, 255) instead of (249, 249,
            // 248). OddItemBackground is (252, 251, 250) instead of (248, 247, 246). GridColor is
            // (235, 232, 227) instead of (255, 255, 255). FolderNameRSVPBorderColor is Transparent
            // instead of (226, 222, 215). Every selection, focus, sub-item and border value
            // matches.
            MainFormDataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(249, 249, 248),
                GroupsBackgroundEnd = Color.FromArgb(249, 249, 248),
                GroupsForeground = Color.FromArgb(70, 80, 95),
                GroupsBorder = Color.FromArgb(236, 234, 230),

                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                Background = Color.FromArgb(255, 255, 255),
                FontColor = Color.FromArgb(30, 37, 46),

                OddItemBackground = Color.FromArgb(252, 251, 250),

                SelectedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                SelectedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsBackgroundStart = Color.FromArgb(246, 245, 243),
                SubItemsBackgroundEnd = Color.FromArgb(246, 245, 243),

                SubItemsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),

                SubItemsBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                FocusedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                FocusedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBorder = Color.FromArgb(112, 102, 83),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(235, 232, 227),

                AddItemLineColor = Color.FromArgb(112, 102, 83),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

                FolderNameRSVPBorderColor = Color.Transparent
            };

            // Matches DataGridColors except that GroupsBackgroundStart, GroupsBackgroundEnd and
            // Background are (255, 255, 255) rather than (249, 249, 248). Unlike
            // MainFormDataGridColors, it keeps the white GridColor and the (226, 222, 215)
            // FolderNameRSVPBorderColor.
            SidebarDataGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(255, 255, 255),
                GroupsBackgroundEnd = Color.FromArgb(255, 255, 255),
                GroupsForeground = Color.FromArgb(92, 102, 117),
                GroupsBorder = Color.FromArgb(236, 234, 230),

                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                GroupsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                Background = Color.FromArgb(255, 255, 255),
                FontColor = Color.FromArgb(30, 37, 46),

                OddItemBackground = Color.FromArgb(248, 247, 246),

                SelectedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                SelectedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsBackgroundStart = Color.FromArgb(246, 245, 243),
                SubItemsBackgroundEnd = Color.FromArgb(246, 245, 243),

                SubItemsSelectedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(233, 228, 217),

                SubItemsBackgroundInactiveStart = Color.FromArgb(241, 239, 235),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(241, 239, 235),

                SubItemsFocusedBackgroundStart = Color.FromArgb(233, 228, 217),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(233, 228, 217),

                FocusedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                FocusedItemBackgroundEnd = Color.FromArgb(233, 228, 217),

                SelectedItemBorder = Color.FromArgb(112, 102, 83),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(255, 255, 255),

                AddItemLineColor = Color.FromArgb(112, 102, 83),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

                FolderNameRSVPBorderColor = Color.FromArgb(226, 222, 215)
            };

            // All three channels are equal at 90. Most other text and tint values in this theme
            // vary slightly from channel to channel.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // Uses (112, 102, 83), the value that also sets SelectedItemBorder,
            // MessagesUnreadMarkerColor, ProgressBarProgress, TabForeColor and the highlighted
            // buttons' ButtonBackColor. These are independent literals, so retinting that shade
            // means changing each one.
            MainFormGridSnoozeFontColor = Color.FromArgb(112, 102, 83);

            // The background (246, 245, 243) is the same literal as SubItemsBackgroundStart/End,
            // MailHeaderBackground and GroupHeaderBackground.
            MainFormGridConversationCountBackground = Color.FromArgb(246, 245, 243);
            // Reuses (30, 37, 46), the value given to FontColor, FormForeground, TextBoxForeground
            // and most other primary text entries in this constructor.
            MainFormGridConversationCountForeground = Color.FromArgb(30, 37, 46);

            // The grid image tint (61, 70, 84) and the header image tint on the next line are
            // distinct values, so row icons and header icons can be retinted separately.
            MainFormGridImageTintColor = Color.FromArgb(61, 70, 84);
            MainFormGridHeaderImageTintColor = Color.FromArgb(110, 120, 135);

            // Set to (255, 255, 255), matching MainFormDataGridColors.Background, so the folder
            // header and the main grid body share one value.
            MainFormGridFolderHeader = Color.FromArgb(255, 255, 255);


            // The minimized pair here and the maximized pair below all take (249, 249, 248), so
            // the sidebar background does not change color between the two states.
            SidebarMinimizedBackgroundStart = Color.FromArgb(249, 249, 248);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(249, 249, 248);

            // These two values are read back a few lines down by
            // SidebarBoxExpandedHeaderStart/End, so they must be assigned before those lines.
            SidebarMaximizedBackgroundStart = Color.FromArgb(249, 249, 248);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(249, 249, 248);

            // (127, 115, 95) also appears as FocusedInputControlBorder, CardsSelectedBorder,
            // TextBoxSelectedContactBackground, AttachmentSelectedBackground and
            // ChatAddMemberIconColor.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(127, 115, 95);

            // Uses the primary text value (30, 37, 46), like the sidebar box header font two lines
            // down.
            SidebarContactDetailsCaptionForeground = Color.FromArgb(30, 37, 46);

            // The "over" icon color and the normal icon color on the next line are both (30, 37,
            // 46). Code that switches between them therefore shows no visible difference until one
            // of them is changed.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(30, 37, 46);
            SidebarBoxSettingsIconColor = Color.FromArgb(30, 37, 46);
            // Given the integer 0, the same value as ItemHeaderFontSizeFactor further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(30, 37, 46);
            // The subtitle color (120, 129, 143) is the same literal as GroupsItemsCount in every
            // data-grid set and as AttachmentsInactiveArrows.
            SidebarBoxSubtitleFontColor = Color.FromArgb(120, 129, 143);

            // Copies the maximized sidebar colors assigned just above. Color is a struct, so the
            // values are copied now, and a later change to SidebarMaximizedBackgroundStart/End
            // does not reach these properties. If these lines were moved above those assignments,
            // they would copy whatever the properties held before this constructor set them.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

            // The sidebar grid's three text levels match the message list's first-line,
            // second-line and time colors: (30, 37, 46), (80, 90, 105) and (92, 102, 117). Editing
            // one set without the other makes the two lists render differently.
            SidebarGridFirstLineColor = Color.FromArgb(30, 37, 46);
            SidebarGridSecondLineColor = Color.FromArgb(80, 90, 105);
            SidebarGridTimeColor = Color.FromArgb(92, 102, 117);


            // == Popup form ==
            PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            // Start and End both receive (255, 255, 255), so a gradient between them would be a
            // flat fill.
            PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            // (236, 234, 230) is the same literal as LightLine, GroupsBorder, MenuBorder and
            // NotificationWindowBorder.
            PopupFormBorder = Color.FromArgb(236, 234, 230);
            PopupFormForeground = Color.FromArgb(30, 37, 46);


            // == Search box ==
            SearchBoxActiveBorderColor = Color.FromArgb(112, 102, 83);


            // == Messages ==
            MessagesMultilineFirstLineColor = Color.FromArgb(30, 37, 46);
            // The second, third and time colors step from (80, 90, 105) through (110, 120, 135),
            // with the time at (92, 102, 117). The third-line value is also used for
            // SidebarContactDetails-free entries such as the inactive tree image color and the
            // account wizard icon.
            MessagesMultilineSecondLineColor = Color.FromArgb(80, 90, 105);
            MessagesMultilineThirdLineColor = Color.FromArgb(110, 120, 135);
            MessagesMultilineTimeColor = Color.FromArgb(92, 102, 117);
            // The unread marker uses the recurring (112, 102, 83) value.
            MessagesUnreadMarkerColor = Color.FromArgb(112, 102, 83);
            // Transparent has alpha 0, so anything drawn in this color leaves the pixels beneath
            // it unchanged.
            MessagesHoverFlagUnreadColor = Color.Transparent;

            // Start and End are equal at (250, 248, 244), a value that appears nowhere else in
            // this theme.
            MessagesUnreadBackgroundStart = Color.FromArgb(250, 248, 244);
            MessagesUnreadBackgroundEnd = Color.FromArgb(250, 248, 244);
            // Set to Transparent together with UseMessagesUnreadColorsByDefault = false on the
            // next line. Both entries are still assigned, so the theme defines every
            // unread-message member.
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            
            // == Mail ==
            MailSubject = Color.FromArgb(30, 37, 46);
            // The message panel and mail body backgrounds on this line and the next are both (255,
            // 255, 255). The mail text (43, 51, 63) on the line after that is distinct from the
            // (30, 37, 46) used for most other primary text.
            MessagePanelBackground = Color.FromArgb(255, 255, 255);
            MailBackground = Color.FromArgb(255, 255, 255);
            MailForeground = Color.FromArgb(43, 51, 63);
            // (101, 91, 73) is the same literal as Link, MailHeaderLink, TodayLinkColor,
            // MoreEventsLinkColor and ChatThreadReplyForeColor. The visited-link color on the next
            // line is a separate value.
            MailLink = Color.FromArgb(101, 91, 73);
            MailLinkVisited = Color.FromArgb(163, 150, 130);
            // Set to (255, 255, 255), matching MailBackground, so this bar and the mail body share
            // one background value.
            AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

            // Created with new, but ButtonColors, DarkButtonColors and their Normal and Hover
            // members are filled by nested initializers that have no new. In C#, that form sets
            // properties on the objects the getters already return. The ContextualRepliesColors
            // constructor therefore has to create those objects, or this statement throws a
            // NullReferenceException. Each state sets Background, Foreground and Border. In the
            // light set, hover changes the border from (200, 200, 200) to (173, 173, 173). In the
            // dark set, hover raises it to (227, 227, 227).
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(255, 255, 255),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(240, 240, 240),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(173, 173, 173)
                    },
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(35, 37, 35),
                        Foreground = Color.FromArgb(210, 210, 210),
                        Border = Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(82, 82, 82),
                        Foreground = Color.FromArgb(227, 227, 227),
                        Border = Color.FromArgb(227, 227, 227)
                    }
                },

                RoundedCorners = true
            };

            // The mail header background (246, 245, 243) differs from MailBackground (255, 255,
            // 255), so the header and body stay distinguishable by color.
            MailHeaderBackground = Color.FromArgb(246, 245, 243);

            // The header link reuses (101, 91, 73) from MailLink, and the header text (92, 102,
            // 117) matches Label and GridHeaderFontColor.
            MailHeaderLink = Color.FromArgb(101, 91, 73);
            MailHeaderForeground = Color.FromArgb(92, 102, 117);
            // The conversation line uses (226, 222, 215), the same literal as DarkLine.
            MailHeaderConversationLine = Color.FromArgb(226, 222, 215);
            // Normal and hover conversation-count foregrounds are both (80, 90, 105). Only the
            // background changes on hover, from (241, 239, 235) to (232, 229, 225).
            MailHeaderConversationCountForeground = Color.FromArgb(80, 90, 105);
            MailHeaderConversationCountBackground = Color.FromArgb(241, 239, 235);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(80, 90, 105);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(232, 229, 225);

            // FormHeader and FormHeaderActive are both Transparent (alpha 0), and the two header
            // foregrounds below are both (92, 102, 117). Active and inactive headers therefore get
            // identical values.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(92, 102, 117);
            FormHeaderActiveForeground = Color.FromArgb(92, 102, 117);

            // (249, 249, 248) is the recurring base background. It is also used for the sidebar
            // states, WizardHeaderBackground, NonWorkingHoursBackground and
            // CalendarTasksHeaderBackground.
            FormBackground = Color.FromArgb(249, 249, 248);
            FormForeground = Color.FromArgb(30, 37, 46);

            // Shares its split-line values, invert flags, hover, checked and disabled-text entries
            // with ButtonColors further down, but differs in five places. ButtonBackColor is
            // Transparent instead of (232, 229, 225). ButtonTextColor is (92, 102, 117) instead of
            // (30, 37, 46). ButtonBorderColor is Transparent. The pressed back/text pair is (235,
            // 232, 227)/(92, 102, 117). ButtonDisabledBackColor is Transparent. Checked and hover
            // set both invert flags to true, while pressed leaves them false.
            FormCaptionButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(210, 204, 194),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(92, 102, 117),

                ButtonHoverBackColor = Color.FromArgb(112, 104, 89),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(96, 87, 71),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(235, 232, 227),
                ButtonPressedTextColor = Color.FromArgb(92, 102, 117),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // The pressed background repeats FormCaptionButtonColors.ButtonPressedBackColor (235,
            // 232, 227). The over and checked backgrounds below both equal FormBackground (249,
            // 249, 248), so those two states share one value.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(235, 232, 227);
            FormCaptionButtonBackgroundOver = Color.FromArgb(249, 249, 248);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(249, 249, 248);

            // The send-mail and read-mail form backgrounds are both (255, 255, 255), unlike
            // FormBackground (249, 249, 248).
            SendMailFormBackground = Color.FromArgb(255, 255, 255);
            ReadMailFormBackground = Color.FromArgb(255, 255, 255);

            // Start and End are equal, so a gradient between them would be a flat fill.
            MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
            MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);

            // The inactive header is (255, 255, 255) while the active header is Transparent, so
            // these two entries do differ.
            MainFormHeader = Color.FromArgb(255, 255, 255);
            MainFormHeaderActive = Color.Transparent;

            // (215, 210, 202) is the same literal as UnfocusedInputControlBorder, ScrollbarThumb,
            // ButtonColors.ButtonBorderColor, the calendars' HeaderBorder and
            // OptionSelectorButtonColors.ButtonBorderColor. BorderLineActive on the next line is
            // Transparent.
            BorderLine = Color.FromArgb(215, 210, 202);
            BorderLineActive = Color.Transparent;

            // DarkLine (226, 222, 215) and LightLine (236, 234, 230) are reused under other names
            // across the theme. For example, DarkLine matches MailHeaderConversationLine and the
            // attachment borders, while LightLine matches GroupsBorder and MenuBorder.
            DarkLine = Color.FromArgb(226, 222, 215);
            LightLine = Color.FromArgb(236, 234, 230);

            // The information bar background (255, 246, 217) is the same literal as
            // ChatStarredMessageBackColor.
            InformationBarBackground = Color.FromArgb(255, 246, 217);
            InformationBarForeground = Color.FromArgb(107, 90, 23);

            // The main-form information bar uses (255, 255, 255) and the primary text value,
            // unlike the general InformationBar pair above.
            MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
            MainFormInformationBarForeground = Color.FromArgb(30, 37, 46);

            // The placeholder text (141, 150, 163) is the same literal as
            // MonthViewHeaderWeekNumbersColor in both calendar sets.
            PlaceholderText = Color.FromArgb(141, 150, 163);

            Link = Color.FromArgb(101, 91, 73);

            // Input controls get (127, 115, 95) when focused and (215, 210, 202) when not.
            // FocusedControlBorder for other controls is (0, 0, 0), the same literal as
            // ConversationSummarySubjectColor.
            FocusedInputControlBorder = Color.FromArgb(127, 115, 95);
            FocusedControlBorder = Color.FromArgb(0, 0, 0);
            UnfocusedInputControlBorder = Color.FromArgb(215, 210, 202);

            // Given the integer 0, matching SidebarBoxHeaderFontSizeFactor.
            ItemHeaderFontSizeFactor = 0;

            Label = Color.FromArgb(92, 102, 117);
            // (154, 163, 175) is the disabled text value for every button set here except
            // SummarizeButtonColors, which uses (130, 131, 134). It is also
            // MenuItemDisabledTextColor, ScrollbarThumbHover and SliderBarBackground.
            LabelDisabled = Color.FromArgb(154, 163, 175);

            TextBoxBackground = Color.FromArgb(255, 255, 255);
            TextBoxForeground = Color.FromArgb(30, 37, 46);

            // The disabled pair here and the read-only pair below are identical: (241, 239, 235)
            // for the background and (92, 102, 117) for the text. Disabled and read-only text
            // boxes therefore look the same.
            TextBoxDisabledBackground = Color.FromArgb(241, 239, 235);
            TextBoxDisabledForeground = Color.FromArgb(92, 102, 117);

            TextBoxReadOnlyBackground = Color.FromArgb(241, 239, 235);
            TextBoxReadOnlyForeground = Color.FromArgb(92, 102, 117);

            // An unselected contact uses background (243, 240, 234) with border (112, 102, 83). A
            // selected contact, below, uses (127, 115, 95) for both background and border, so the
            // selected border takes the same color as its fill.
            TextBoxContactForeground = Color.FromArgb(30, 37, 46);
            TextBoxContactBackground = Color.FromArgb(243, 240, 234);
            TextBoxContactBorder = Color.FromArgb(112, 102, 83);

            TextBoxSelectedContactForeground = Color.FromArgb(255, 255, 255);
            TextBoxSelectedContactBackground = Color.FromArgb(127, 115, 95);
            TextBoxSelectedContactBorder = Color.FromArgb(127, 115, 95);

            // The highlight (220, 212, 196) is the same literal as HoverBackground in
            // DateTimePickerCalendarColors and SidebarDateSelectorColors.
            TextBoxHighlight = Color.FromArgb(220, 212, 196);
            TextBoxHighlightText = Color.FromArgb(30, 37, 46);

            
            //
            // Radio Buttons
            //
            RadioButtonColors = new CustomRadioButtonColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(112, 102, 83)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(87, 79, 64)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(87, 79, 64),
                    BorderShadow = Color.FromArgb(229, 229, 229),
                    InnerBorder = Color.Transparent
                },
                DisabledCheckedColors =
                {
                    Background = Color.FromArgb(188, 188, 188),
                    Border = Color.FromArgb(214, 214, 214),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(237, 237, 237)
                },
                DisabledUncheckedColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    BorderShadow = Color.FromArgb(237, 237, 237),
                    InnerBorder = Color.Transparent
                }
            };


            //
            // Check Boxes
            //
            CheckBoxColors = new CustomCheckBoxColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(112, 102, 83),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(112, 102, 83),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(121, 111, 93),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },

                UncheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.FromArgb(87, 79, 64),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },

                IndeterminateColors =
                {
                    Background = Color.FromArgb(112, 102, 83),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(112, 102, 83),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(87, 79, 64),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateDisabledColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },

                CheckedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                },

                UncheckedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(156, 6, 220),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(156, 6, 220),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(239, 199, 255),
                    Border = Color.FromArgb(105, 1, 149),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.Transparent
                },

                IndeterminateOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedOverrideColors =
                {
                    Background = Color.FromArgb(156, 6, 220),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverOverrideColors =
                {
                    Background = Color.FromArgb(105, 1, 149),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateDisabledOverrideColors =
                {
                    Background = Color.FromArgb(237, 237, 237),
                    Border = Color.FromArgb(219, 219, 219),
                    Checkmark = Color.FromArgb(188, 188, 188)
                }
            };


            //
            // Toggles
            //
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);


            // The toggle block just above creates a new CustomToggleColors and, through the cast,
            // calls ReadFromCheckBoxColors with the CheckBoxColors assigned before it. That block
            // must therefore stay first. This theme assigns no toggle color directly, so its only
            // input is CheckBoxColors. In CheckBoxColors, every pressed entry equals its resting
            // entry. Each disabled entry, override or not, shares (237, 237, 237)/(219, 219, 219)
            // with a checkmark of (188, 188, 188) or Transparent.
            ShowMainFormVerticalSplitterLines = true;
            // Both splitter-line flags are true. They sit next to the group and wizard header
            // pairs below, which use (246, 245, 243) and (249, 249, 248) as backgrounds with the
            // primary text value.
            ShowMainFormHorizontalTopLine = true;
            GroupHeaderBackground = Color.FromArgb(246, 245, 243);
            GroupHeaderForeground = Color.FromArgb(30, 37, 46);
            WizardHeaderBackground = Color.FromArgb(249, 249, 248);
            WizardHeaderForeground = Color.FromArgb(30, 37, 46);

            // TreeViewColors and MainFormTreeViewColors below differ only in Background, (255,
            // 255, 255) here versus (249, 249, 248) there. Each is its own object, so editing one
            // leaves the other unchanged. The active selection has a (112, 102, 83) border while
            // the inactive selection border is Transparent. ItemImageColor and
            // SelectedItemImageColor are equal, so selection changes only the inactive image tint.
            TreeViewColors = new CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(65, 59, 48),

                Foreground = Color.FromArgb(30, 37, 46),

                Background = Color.FromArgb(255, 255, 255),

                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                SelectedItemBackgroundEnd = Color.FromArgb(233, 228, 217),
                SelectedItemBorder = Color.FromArgb(112, 102, 83),

                SelectedInactiveItemBackgroundStart = Color.FromArgb(241, 239, 235),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(241, 239, 235),
                SelectedInactiveItemBorder = Color.Transparent,

                UseRoundedCornersForSelection = true,

                NodeShowMoreForeground = Color.FromArgb(101, 91, 73),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),

                ItemImageColor = Color.FromArgb(112, 102, 83),
                SelectedItemImageColor = Color.FromArgb(112, 102, 83),
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135)
            };

            // Same values as TreeViewColors above except Background, which here equals
            // FormBackground (249, 249, 248).
            MainFormTreeViewColors = new CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(65, 59, 48),

                Foreground = Color.FromArgb(30, 37, 46),

                Background = Color.FromArgb(249, 249, 248),

                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemBackgroundStart = Color.FromArgb(233, 228, 217),
                SelectedItemBackgroundEnd = Color.FromArgb(233, 228, 217),
                SelectedItemBorder = Color.FromArgb(112, 102, 83),

                SelectedInactiveItemBackgroundStart = Color.FromArgb(241, 239, 235),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(241, 239, 235),
                SelectedInactiveItemBorder = Color.Transparent,

                UseRoundedCornersForSelection = true,

                NodeShowMoreForeground = Color.FromArgb(101, 91, 73),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),

                ItemImageColor = Color.FromArgb(112, 102, 83),
                SelectedItemImageColor = Color.FromArgb(112, 102, 83),
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135)
            };

            // The value 100 is also given to MessageDetailAttachmentCornerRadius,
            // CategoryCornerRadius, RecentDotCornerRadius and both category-tab dot radii. The
            // count badges use 4 instead.
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(249, 249, 248);
            // Unselected attachments use border (226, 222, 215) on background (249, 249, 248).
            // Selected ones switch to border (92, 102, 117), background (127, 115, 95) and text
            // (255, 255, 255).
            AttachmentBorder = Color.FromArgb(226, 222, 215);
            AttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
            AttachmentSelectedBackground = Color.FromArgb(127, 115, 95);

            // The inactive arrows (120, 129, 143) share their literal with GroupsItemsCount and
            // SidebarBoxSubtitleFontColor.
            AttachmentsInactiveArrows = Color.FromArgb(120, 129, 143);

            AttachmentText = Color.FromArgb(30, 37, 46);
            AttachmentSelectedText = Color.FromArgb(255, 255, 255);


            // Every MessageDetailAttachment value equals its Attachment counterpart above: radius,
            // border, selected border and background, text, selected text and background. They are
            // separate assignments, so the two attachment styles can be changed independently.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(226, 222, 215);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(127, 115, 95);
            MessageDetailAttachmentText = Color.FromArgb(30, 37, 46);
            MessageDetailAttachmentSelectedText = Color.FromArgb(255, 255, 255);
            MessageDetailAttachmentBackground = Color.FromArgb(249, 249, 248);

            // Uses the same 100 as the attachment radii.
            CategoryCornerRadius = 100;

            // The header icon changes from (92, 102, 117) to (30, 37, 46) when "over". Header text
            // and body text are both (30, 37, 46), and the gray text is (80, 90, 105).
            NotificationWindowHeaderIconColor = Color.FromArgb(92, 102, 117);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(30, 37, 46);
            NotificationWindowHeaderForeground = Color.FromArgb(30, 37, 46);
            NotificationWindowForeground = Color.FromArgb(30, 37, 46);
            NotificationWindowGrayText = Color.FromArgb(80, 90, 105);
            // The background Start/End pair, and the header Start/End pair below, are each given
            // one value. With a gradient angle of 0, both areas would render as flat fills.
            NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            NotificationWindowHeaderStart = Color.FromArgb(249, 249, 248);
            NotificationWindowHeaderEnd = Color.FromArgb(249, 249, 248);
            // The header border is Transparent while the outer border uses (236, 234, 230), so
            // only the window outline is drawn in a visible color.
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(236, 234, 230);
            NotificationWindowBackgroundGradientAngle = 0;

            NotificationWindowUseRoundedCorners = true;

            // Backgrounds and outlines for both the normal and the warning unread count are
            // Transparent. Only the foreground tells them apart: (112, 102, 83) for normal and
            // (213, 48, 62) for warning.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(112, 102, 83);
            UnreadCountWarningForeground = Color.FromArgb(213, 48, 62);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;

            // The account warning color (199, 126, 12) and its hover variant (216, 148, 37) appear
            // nowhere else in this theme.
            AccountWarning = Color.FromArgb(199, 126, 12);
            AccountWarningHover = Color.FromArgb(216, 148, 37);

            // The recent count uses (213, 48, 62), the same literal as
            // UnreadCountWarningForeground, CurrentTimeLine, CalendarTasksDraggedTaskPointer and
            // ChatNewMessageSeparatorColor, with Transparent background and outline.
            RecentCountForeground = Color.FromArgb(213, 48, 62);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;

            // The recent dot is filled with (213, 48, 62), has no outline, and uses corner radius
            // 100.
            RecentDotBackground = Color.FromArgb(213, 48, 62);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;

            // The recent and unread badges share background (232, 229, 225), Transparent outlines,
            // corner radius 4 and vertical offset 50. They differ only in foreground: (213, 48,
            // 62) for recent and (30, 37, 46) for unread.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(213, 48, 62);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(30, 37, 46);

            CategoryTabRecentCountBadgeBackground = Color.FromArgb(232, 229, 225);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(232, 229, 225);

            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;

            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;

            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;

            // A single font-size percentage, 80, is shared by both count badges.
            CategoryTabCountBadgeFontSizePercentage = 80;

            // The recent dot (213, 48, 62) and the unread dot (112, 102, 83) match the
            // RecentDotBackground and UnreadCountForeground literals. Both dots use diameter 5,
            // radius 100 and vertical offset 50.
            CategoryTabRecentDotBackground = Color.FromArgb(213, 48, 62);
            CategoryTabUnreadDotBackground = Color.FromArgb(112, 102, 83);
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;

            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;

            CategoryTabDotDiameter = 5;

            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;
            
            
            // == Widgets ==
            WidgetHeaderStart = Color.FromArgb(235, 232, 227);
            // The widget header Start/End, WidgetBackgroundStart/End and WidgetBorder all take
            // (235, 232, 227). WidgetHeaderFontColorLight has that same value, while
            // WidgetHeaderFontColorDark is (51, 60, 73).
            WidgetHeaderEnd = Color.FromArgb(235, 232, 227);
            WidgetHeaderFontColorDark = Color.FromArgb(51, 60, 73);
            WidgetHeaderFontColorLight = Color.FromArgb(235, 232, 227);

            // Because the body pair and the border repeat the header value, no widget edge is set
            // apart by color in this theme.
            WidgetBackgroundStart = Color.FromArgb(235, 232, 227);
            WidgetBackgroundEnd = Color.FromArgb(235, 232, 227);
            WidgetBorder = Color.FromArgb(235, 232, 227);


            // == Calendar ==
            CalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255),

                HeaderBackgroundStart = Color.FromArgb(249, 249, 248),
                HeaderBackgroundEnd = Color.FromArgb(249, 249, 248),

                TodayHeaderBackgroundStart = Color.FromArgb(241, 239, 235),
                TodayHeaderBackgroundEnd = Color.FromArgb(241, 239, 235),

                HoursBackground = Color.FromArgb(255, 255, 255),

                MainNavigationBackground = Color.FromArgb(255, 255, 255),
                MainNavigationForeground = Color.FromArgb(30, 37, 46),

                HeaderFontColor = Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46),

                SubheaderBackground = Color.FromArgb(255, 255, 255),

                Background = Color.FromArgb(255, 255, 255),

                WorkingHoursBackground = Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = Color.FromArgb(249, 249, 248),

                AllDayFontColor = Color.FromArgb(30, 37, 46),
                HoursFontColor = Color.FromArgb(30, 37, 46),

                SelectedDayBackground = Color.FromArgb(233, 228, 217),

                GridStrongLine = Color.FromArgb(236, 234, 230),
                GridLightLine = Color.FromArgb(246, 245, 243),
                GridVeryLightLine = Color.FromArgb(236, 234, 230),

                GridDarkLine = Color.FromArgb(236, 234, 230),

                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = Color.FromArgb(112, 102, 83),
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(255, 255, 255),

                HeaderBorder = Color.FromArgb(215, 210, 202),

                CurrentTimeLine = Color.FromArgb(213, 48, 62),
                SelectedEventBorder = Color.FromArgb(30, 37, 46),
                InvitationBorder = Color.FromArgb(235, 232, 227),

                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,

                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(112, 102, 83),
                TodayLinkColor = Color.FromArgb(101, 91, 73),
                MoreEventsLinkColor = Color.FromArgb(101, 91, 73),

                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,

                AllAttendeesFreebusyBackground = Color.FromArgb(243, 241, 238),
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)
            };

            // Entry for entry identical to CalendarColors above, but a separate
            // CustomCalendarColors object, so the main and sidebar calendars can diverge if only
            // one is edited. In both sets the header and today-header gradients use equal
            // Start/End values, MonthViewDayHeaderStart/End are Transparent, and both event-border
            // flags are true.
            SidebarCalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255),

                HeaderBackgroundStart = Color.FromArgb(249, 249, 248),
                HeaderBackgroundEnd = Color.FromArgb(249, 249, 248),

                TodayHeaderBackgroundStart = Color.FromArgb(241, 239, 235),
                TodayHeaderBackgroundEnd = Color.FromArgb(241, 239, 235),

                HoursBackground = Color.FromArgb(255, 255, 255),

                MainNavigationBackground = Color.FromArgb(255, 255, 255),
                MainNavigationForeground = Color.FromArgb(30, 37, 46),

                HeaderFontColor = Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46),

                SubheaderBackground = Color.FromArgb(255, 255, 255),

                Background = Color.FromArgb(255, 255, 255),

                WorkingHoursBackground = Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = Color.FromArgb(249, 249, 248),

                AllDayFontColor = Color.FromArgb(30, 37, 46),
                HoursFontColor = Color.FromArgb(30, 37, 46),

                SelectedDayBackground = Color.FromArgb(233, 228, 217),

                GridStrongLine = Color.FromArgb(236, 234, 230),
                GridLightLine = Color.FromArgb(246, 245, 243),
                GridVeryLightLine = Color.FromArgb(236, 234, 230),

                GridDarkLine = Color.FromArgb(236, 234, 230),

                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = Color.FromArgb(112, 102, 83),
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(255, 255, 255),

                HeaderBorder = Color.FromArgb(215, 210, 202),

                CurrentTimeLine = Color.FromArgb(213, 48, 62),
                SelectedEventBorder = Color.FromArgb(30, 37, 46),
                InvitationBorder = Color.FromArgb(235, 232, 227),

                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,

                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(112, 102, 83),
                TodayLinkColor = Color.FromArgb(101, 91, 73),
                MoreEventsLinkColor = Color.FromArgb(101, 91, 73),

                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,

                AllAttendeesFreebusyBackground = Color.FromArgb(243, 241, 238),
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)
            };

            // DateTimePickerCalendarColors and SidebarDateSelectorColors below differ in two
            // entries. Background is (255, 255, 255) here and (249, 249, 248) there.
            // HeaderForeground is (30, 37, 46) here and (70, 80, 95) there. The selection
            // background and border are the same (236, 234, 230), so the selection outline matches
            // its fill.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95),

                Background = Color.FromArgb(255, 255, 255),
                Foreground = Color.FromArgb(30, 37, 46),
                HeaderForeground = Color.FromArgb(30, 37, 46),
                HigherViewHeaderForeground = Color.FromArgb(101, 91, 73),

                HoverBackground = Color.FromArgb(220, 212, 196),

                InactiveForeground = Color.FromArgb(70, 80, 95),

                SelectionBackground = Color.FromArgb(236, 234, 230),
                SelectionBorder = Color.FromArgb(236, 234, 230),
                SelectionForeground = Color.FromArgb(30, 37, 46),

                TodayBackground = Color.FromArgb(112, 102, 83),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(101, 91, 73)
            };

            // Its Arrow, InactiveForeground and HeaderForeground all use (70, 80, 95).
            SidebarDateSelectorColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95),

                Background = Color.FromArgb(249, 249, 248),
                Foreground = Color.FromArgb(30, 37, 46),
                HeaderForeground = Color.FromArgb(70, 80, 95),
                HigherViewHeaderForeground = Color.FromArgb(101, 91, 73),

                HoverBackground = Color.FromArgb(220, 212, 196),

                InactiveForeground = Color.FromArgb(70, 80, 95),

                SelectionBackground = Color.FromArgb(236, 234, 230),
                SelectionBorder = Color.FromArgb(236, 234, 230),
                SelectionForeground = Color.FromArgb(30, 37, 46),

                TodayBackground = Color.FromArgb(112, 102, 83),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(101, 91, 73)
            };

            // The tasks header uses the base background (249, 249, 248), and the dragged-task
            // pointer reuses (213, 48, 62).
            CalendarTasksHeaderBackground = Color.FromArgb(249, 249, 248);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(213, 48, 62);
            DateSelectorForeground = Color.FromArgb(30, 37, 46);
            // The delimiter between week numbers uses the DarkLine literal (226, 222, 215), and
            // the week numbers use (92, 102, 117).
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(226, 222, 215);
            DateSelectorWeekNumbers = Color.FromArgb(92, 102, 117);
            // The inactive foreground (70, 80, 95) matches InactiveForeground in both
            // month-calendar sets.
            DateSelectorInactiveForeground = Color.FromArgb(70, 80, 95);
            // The border and both gradient stops are (236, 234, 230). This matches
            // SelectionBackground and SelectionBorder in the month-calendar sets, so a selection
            // is filled and outlined in one color.
            DateSelectorSelectionBorder = Color.FromArgb(236, 234, 230);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(236, 234, 230);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(236, 234, 230);
            UseRoundedCornersForDateSelector = true;


            // == Item cards ==
            BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.FromArgb(226, 222, 215),

                CardsSelectedBorder = Color.FromArgb(127, 115, 95),
                CardsSelectedBackground = Color.FromArgb(233, 228, 217),
                CardsSelectedInactiveBackground = Color.FromArgb(241, 239, 235),

                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent
            };

            // Identical to BusinessCardsColors above, value for value, as a separate object.
            AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.FromArgb(226, 222, 215),

                CardsSelectedBorder = Color.FromArgb(127, 115, 95),
                CardsSelectedBackground = Color.FromArgb(233, 228, 217),
                CardsSelectedInactiveBackground = Color.FromArgb(241, 239, 235),

                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent
            };

            // Differs from BusinessCardsColors only in CardsBorder, which is Transparent here, so
            // unselected cards have no visible border.
            CardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.Transparent,

                CardsSelectedBorder = Color.FromArgb(127, 115, 95),
                CardsSelectedBackground = Color.FromArgb(233, 228, 217),
                CardsSelectedInactiveBackground = Color.FromArgb(241, 239, 235),

                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent
            };

            // Also has a Transparent CardsBorder. Its Background is (241, 239, 235) and its
            // CardsBackground is Transparent, so cards show the (241, 239, 235) area behind them.
            // All four card sets share the same selected border and backgrounds.
            WizardCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.Transparent,

                CardsSelectedBorder = Color.FromArgb(127, 115, 95),
                CardsSelectedBackground = Color.FromArgb(233, 228, 217),
                CardsSelectedInactiveBackground = Color.FromArgb(241, 239, 235),

                Background = Color.FromArgb(241, 239, 235),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            // The item foreground and the selector foreground are both (110, 120, 135). Items sit
            // on (235, 232, 227), while the selector itself has a Transparent background.
            ContactsSelectorItemBackground = Color.FromArgb(235, 232, 227);
            ContactsSelectorItemForeground = Color.FromArgb(110, 120, 135);
            ContactsSelectorForeground = Color.FromArgb(110, 120, 135);
            ContactsSelectorBackground = Color.Transparent;

            // Both progress styles draw with (112, 102, 83). The infinite track is (235, 232, 227)
            // and the normal track is (241, 239, 235).
            ProgressBarInfiniteProgress = Color.FromArgb(112, 102, 83);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(235, 232, 227);
            ProgressBarProgress = Color.FromArgb(112, 102, 83);
            ProgressBarBackground = Color.FromArgb(241, 239, 235);

            // Reuses the same (112, 102, 83) as the progress bars.
            SpinningWheelForeground = Color.FromArgb(112, 102, 83);

            // Set to false alongside explicit thumb colors. The thumb takes the BorderLine value
            // (215, 210, 202) at rest and the LabelDisabled value (154, 163, 175) on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(215, 210, 202);
            ScrollbarThumbHover = Color.FromArgb(154, 163, 175);

            // The thumb uses the primary text value, the bar background (154, 163, 175), and the
            // filled bar (112, 102, 83).
            SliderThumb = Color.FromArgb(30, 37, 46);
            SliderBarBackground = Color.FromArgb(154, 163, 175);
            SliderBar = Color.FromArgb(112, 102, 83);

            TabPageForeColor = Color.FromArgb(30, 37, 46);
            TabPageBackColor = Color.FromArgb(255, 255, 255);

            // The active and hover entries here are identical: (112, 102, 83) text on a
            // Transparent back, with an underline in the same color. Only inactive tabs change
            // text to (30, 37, 46). SidebarTabColors below repeats every value, including TabSpace
            // 6, as a separate object.
            TabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(112, 102, 83),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(112, 102, 83),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(112, 102, 83),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            SidebarTabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(112, 102, 83),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(112, 102, 83),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(112, 102, 83),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // All five account wizard box colors are (241, 239, 235), so collapsed and expanded
            // headers and borders get the same value as the box background. The icon color is
            // (110, 120, 135) and the spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(241, 239, 235);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(241, 239, 235);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(241, 239, 235);
            AccountWizardBoxBorderExpanded = Color.FromArgb(241, 239, 235);
            AccountWizardBoxBackground = Color.FromArgb(241, 239, 235);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(110, 120, 135);
            AccountWizardBoxSpacing = 8;

            // (232, 229, 225) is the same literal as ButtonColors.ButtonBackColor, both
            // category-tab badge backgrounds, ChatReactionBackColor and
            // MailHeaderConversationCountBackgroundHover.
            PopupBackground = Color.FromArgb(232, 229, 225);
            PopupText = Color.FromArgb(30, 37, 46);

            // The general radius of 8 matches ChatMessageSendButtonCornerRadius.
            // ChatThreadBoxCornerRadius uses 16. The tool-strip block that follows fills
            // ButtonColors, HighlightedButtonColors and UnderlinedButtonColors through
            // initializers without new, so it relies on CustomToolStripColors creating those
            // members.
            RoundedCornersRadius = 8;

            // == Tool strip buttons ==
            ToolStripColors = new ToolStripColors.CustomToolStripColors
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(226, 219, 205),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(127, 115, 95),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(243, 240, 234),
                    ButtonTextColor = Color.FromArgb(30, 37, 46),

                    ButtonHoverBackColor = Color.FromArgb(112, 104, 89),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                    ButtonBorderColor = Color.FromArgb(226, 219, 205),
                    ButtonBorderHoverColor = Color.FromArgb(87, 79, 64),
                    ButtonBorderPressedColor = Color.FromArgb(127, 115, 95),
                    ButtonBorderCheckedColor = Color.FromArgb(87, 79, 64),
                    ButtonBorderDisabledColor = Color.FromArgb(154, 163, 175),

                    ButtonCheckedBackColor = Color.FromArgb(96, 87, 71),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonPressedBackColor = Color.FromArgb(87, 79, 64),
                    ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                    ButtonInvertImage = false,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(87, 79, 64),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(87, 79, 64),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(112, 102, 83),
                    ButtonTextColor = Color.FromArgb(255, 255, 255),

                    ButtonHoverBackColor = Color.FromArgb(112, 103, 90),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,

                    ButtonCheckedBackColor = Color.FromArgb(96, 86, 72),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonPressedBackColor = Color.FromArgb(87, 79, 64),
                    ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonDisabledBackColor = Color.FromArgb(187, 176, 155),
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.Transparent,
                    ButtonHoverUnderline = Color.FromArgb(127, 115, 95),
                    ButtonCheckedUnderline = Color.FromArgb(127, 115, 95),
                    ButtonPressedUnderline = Color.FromArgb(127, 115, 95),

                    ButtonDropDownSplitLineColor = Color.Transparent,
                    ButtonDropDownSplitLineHoverColor = Color.Transparent,
                    ButtonDropDownSplitLinePressedColor = Color.Transparent,
                    ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = false,
                    ButtonPressedInvertDropDownArrow = false,
                    ButtonHoverInvertDropDownArrow = false,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.Transparent,
                    ButtonTextColor = Color.FromArgb(30, 37, 46),

                    ButtonHoverBackColor = Color.Transparent,
                    ButtonHoverTextColor = Color.FromArgb(30, 37, 46),

                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,

                    ButtonCheckedBackColor = Color.Transparent,
                    ButtonCheckedTextColor = Color.FromArgb(30, 37, 46),

                    ButtonPressedBackColor = Color.Transparent,
                    ButtonPressedTextColor = Color.FromArgb(30, 37, 46),

                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                    ButtonInvertImage = false,
                    ButtonCheckedInvertImage = false,
                    ButtonPressedInvertImage = false,
                    ButtonHoverInvertImage = false,
                    ButtonDisabledInvertImage = false
                },

                SeparatorColor = Color.FromArgb(226, 222, 215)
            };

            // Uses the same underline values and Transparent split lines and borders as
            // ToolStripColors.UnderlinedButtonColors, but its other states come from the
            // caption-button pattern. Hover and checked backgrounds are (112, 104, 89) and (96,
            // 87, 71) with text (255, 255, 255), and their invert flags are true. Pressed uses
            // (235, 232, 227) with text (127, 115, 95). The underlined set leaves every background
            // Transparent and every invert flag false.
            SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(127, 115, 95),
                ButtonCheckedUnderline = Color.FromArgb(127, 115, 95),
                ButtonPressedUnderline = Color.FromArgb(127, 115, 95),

                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(30, 37, 46),

                ButtonHoverBackColor = Color.FromArgb(112, 104, 89),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(96, 87, 71),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(235, 232, 227),
                ButtonPressedTextColor = Color.FromArgb(127, 115, 95),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Hover uses (112, 104, 89) with text (255, 255, 255) and sets both invert flags true.
            // The same hover triple appears in FormCaptionButtonColors,
            // ToolStripColors.ButtonColors, SidebarSelectorButtonColors and
            // OptionSelectorButtonColors. Only the resting state has a visible border, (215, 210,
            // 202). Every other border state is Transparent.
            ButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(210, 204, 194),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(232, 229, 225),
                ButtonTextColor = Color.FromArgb(30, 37, 46),

                ButtonHoverBackColor = Color.FromArgb(112, 104, 89),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(215, 210, 202),
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(96, 87, 71),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(231, 227, 222),
                ButtonPressedTextColor = Color.FromArgb(30, 37, 46),

                ButtonDisabledBackColor = Color.FromArgb(246, 245, 243),
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Identical, value for value, to ToolStripColors.HighlightedButtonColors above, as a
            // separate object. Here ButtonInvertDropDownArrow and ButtonInvertImage are true even
            // at rest, and only the disabled state leaves them false.
            HighlightedButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(87, 79, 64),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(87, 79, 64),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(112, 102, 83),
                ButtonTextColor = Color.FromArgb(255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(112, 103, 90),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(96, 86, 72),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(87, 79, 64),
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(187, 176, 155),
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // A CustomButtonBaseColors object, so it sets no split-line or drop-down-arrow
            // entries, which the CustomButtonColors sets above do set. Its resting border (215,
            // 210, 202) turns to (127, 115, 95) on hover, press and check. Pressed fills with
            // (112, 102, 83), and pressed, checked and hover invert the image.
            OptionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(30, 37, 46),

                ButtonHoverBackColor = Color.FromArgb(112, 104, 89),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(215, 210, 202),
                ButtonBorderHoverColor = Color.FromArgb(127, 115, 95),
                ButtonBorderPressedColor = Color.FromArgb(127, 115, 95),
                ButtonBorderCheckedColor = Color.FromArgb(127, 115, 95),
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(96, 87, 71),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(112, 102, 83),
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };


            // == Context menu strip ==
            MenuColors = new ContextMenuStripColors.MenuColors
            {
                MenuBackColor = Color.FromArgb(255, 255, 255),
                MenuBorder = Color.FromArgb(236, 234, 230),

                MenuItemBorder = Color.Transparent,
                MenuItemPressedBackColor = Color.FromArgb(233, 228, 217),
                MenuItemSelectedBackColor = Color.FromArgb(233, 228, 217),

                MenuItemTextColor = Color.FromArgb(30, 37, 46),
                MenuItemDisabledTextColor = Color.FromArgb(154, 163, 175),
                MenuItemPressedTextColor = Color.FromArgb(30, 37, 46),
                MenuItemSelectedTextColor = Color.FromArgb(30, 37, 46),

                MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235),
                MenuItemCheckedInvertImage = false,

                MenuItemInvertImage = false,
                MenuItemPressedInvertImage = false,
                MenuItemSelectedInvertImage = false,

                MenuItemInvertExpandArrow = false,
                MenuItemPressedInvertExpandArrow = false,
                MenuItemSelectedInvertExpandArrow = false,

                SeparatorColor = Color.FromArgb(236, 234, 230),

                RoundedCorners = RoundedCorners.Default
            };


            // Operations styles
            HighlightColor = Color.FromArgb(243, 233, 184);
            // HighlightColor just above repeats the (243, 233, 184) used as
            // SelectedItemHighlightColor in every data-grid set. In MenuColors above it, pressed
            // and selected items share background (233, 228, 217) and text (30, 37, 46), and every
            // invert flag is false. The mention colors here, (101, 91, 73) on (243, 240, 234), are
            // repeated exactly by ChatReactionMeForeColor and ChatReactionMeBackColor.
            ChatMentionForeColor = Color.FromArgb(101, 91, 73);
            ChatMentionBackColor = Color.FromArgb(243, 240, 234);
            // Mentions of the current user use their own pair, (138, 109, 21) on (247, 235, 200),
            // which appears nowhere else in this theme.
            ChatMentionMeForeColor = Color.FromArgb(138, 109, 21);
            ChatMentionMeBackColor = Color.FromArgb(247, 235, 200);
            // Reactions use (51, 60, 73) on (232, 229, 225). The "me" reaction pair below switches
            // to the mention colors.
            ChatReactionForeColor = Color.FromArgb(51, 60, 73);
            ChatReactionBackColor = Color.FromArgb(232, 229, 225);
            ChatReactionMeForeColor = Color.FromArgb(101, 91, 73);
            ChatReactionMeBackColor = Color.FromArgb(243, 240, 234);
            ChatThreadReplyForeColor = Color.FromArgb(101, 91, 73);
            ChatAddMemberIconColor = Color.FromArgb(127, 115, 95);
            // The new-message separator reuses (213, 48, 62), the value used for recent counts and
            // the calendar's current-time line.
            ChatNewMessageSeparatorColor = Color.FromArgb(213, 48, 62);
            // The selected-message background (241, 239, 235) is the same literal as
            // ChatDateSeparatorLine and ChatDateSeparatorBackground.
            ChatSelectedMessageBackColor = Color.FromArgb(241, 239, 235);
            ChatSelectedMessageForeColor = Color.FromArgb(30, 37, 46);
            // The starred-message background (255, 246, 217) repeats InformationBarBackground.
            ChatStarredMessageBackColor = Color.FromArgb(255, 246, 217);
            ChatDateSeparatorLine = Color.FromArgb(241, 239, 235);
            // The tooltip background (243, 241, 238) matches AllAttendeesFreebusyBackground in
            // both calendar sets.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(243, 241, 238);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(30, 37, 46);
            // The menu item hover background (246, 245, 243) equals ChatMessageMenuBackground,
            // assigned a few lines down, so a hovered item has the same background value as the
            // menu.
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(246, 245, 243);
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
            // The thread box radius of 16 is twice the send-button radius of 8. Its border (236,
            // 234, 230) equals ChatMessageMenuBorderColor.
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(236, 234, 230);
            ChatMessageMenuBorderColor = Color.FromArgb(236, 234, 230);
            ChatMessageMenuBackground = Color.FromArgb(246, 245, 243);
            // The menu foreground and the date separator foreground are both (80, 90, 105).
            ChatMessageMenuForeground = Color.FromArgb(80, 90, 105);
            ChatDateSeparatorBackground = Color.FromArgb(241, 239, 235);
            ChatDateSeparatorForeground = Color.FromArgb(80, 90, 105);
            // The summary border (194, 198, 206) is the same literal as every border state in
            // SummarizeButtonColors below.
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
            
            // Every border state is (194, 198, 206) and every invert flag is false. All
            // backgrounds are Transparent except hover, which is (235, 235, 235). Text is (18, 19,
            // 22) in every state but disabled, which uses (130, 131, 134), so hover is the only
            // state that changes the background. The (18, 19, 22) text matches the light
            // ContextualRepliesColors foreground.
            SummarizeButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = false,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = false,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(18, 19, 22),

                ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
                ButtonHoverTextColor = Color.FromArgb(18, 19, 22),

                ButtonBorderColor = Color.FromArgb(194, 198, 206),
                ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),
                ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),
                ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),
                ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206),

                ButtonCheckedBackColor = Color.Transparent,
                ButtonCheckedTextColor = Color.FromArgb(18, 19, 22),

                ButtonPressedBackColor = Color.Transparent,
                ButtonPressedTextColor = Color.FromArgb(18, 19, 22),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(130, 131, 134),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false
            };
            
            // The suggestion background is (255, 255, 255). Its hover color on the next line is
            // not a literal but is read from the tool-strip set.
            AIChatSuggestionBackground = Color.FromArgb(255, 255, 255);
            // Reads the ButtonHoverBackColor assigned in ToolStripColors.ButtonColors, (112, 104,
            // 89), so it must stay below that block. Color is a struct, so later edits there do
            // not follow. After this line, CheckAllColorsAssigned runs with
            // DefaultColorTheme.Instance once every color is set. The renderer is then built from
            // MenuColors, so reassigning MenuColors afterward would not reach it.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Finally...
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // Set some features using the current configuration
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
        }
    }
}
