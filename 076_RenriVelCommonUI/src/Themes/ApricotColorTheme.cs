/*
 * Builds a complete light color theme named "Apricot" by assigning, in one constructor, the
 * colors, flags and sizes exposed by SerializableColorTheme. Plain properties take Color values
 * directly. Grouped settings such as grids, calendars, cards, tabs, buttons and menus take new
 * objects, filled either by initializers or by statements that write into their nested members. A
 * few values are derived from earlier ones: the expanded sidebar header copies the maximized
 * sidebar background, toggles read the finished check box colors, and the AI chat hover copies a
 * tool strip color. It ends by calling CheckAllColorsAssigned and building the renderer from
 * MenuColors.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The whole state of this theme is set in its constructor, and the class declares no other
    /// members, so everything it configures is inherited. Every Color built with the three-argument
    /// Color.FromArgb is fully opaque (alpha 255), while Color.Transparent has alpha 0 and so
    /// paints nothing visible. A few RGB triples recur across sections: (30, 37, 46) for most text,
    /// (160, 82, 45) for accents, (129, 63, 33) for darker accents, and (145, 73, 37) for links.
    /// Nothing ties the occurrences together, so a palette change means editing each one.
    /// </summary>
    public class ApricotColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Most blocks here are independent of each other, but four read values assigned earlier.
        /// The expanded sidebar header copies the maximized sidebar colors, the toggle colors read
        /// the finished check box colors, the AI chat hover background reads the tool strip colors,
        /// and the renderer is built from MenuColors. If any of those sources moved below its
        /// reader, the reader would get whatever the property held before this constructor assigned
        /// it.
        /// </summary>
        public ApricotColorTheme()
        {
            // Marks the theme as light. This flag does not stop the dark button set of the
            // contextual replies colors from being filled further down; the light and dark sets
            // are both assigned either way.
            IsDarkTheme = false;
            // The name is a literal assigned once, and no other line in this constructor reads it
            // back.
            Name = "Apricot";

            // Header colors for the general data grid. Each state (rest, hovered, pressed) has
            // Start, Middle and End stops, and here all three stops of a state share one value, so
            // any gradient between them comes out flat: white at rest, (251, 248, 246) on hover
            // and (239, 229, 223) when pressed. The multiline sort and select fonts use the link
            // triple (145, 73, 37), with (174, 96, 56) or (160, 82, 45) for their hovered
            // variants.
            DataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(251, 248, 246),

                GridHeaderStart = Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = Color.FromArgb(255, 255, 255),
                GridHeaderEnd = Color.FromArgb(255, 255, 255),

                GridHeaderHoveredStart = Color.FromArgb(251, 248, 246),
                GridHeaderHoveredMiddle = Color.FromArgb(251, 248, 246),
                GridHeaderHoveredEnd = Color.FromArgb(251, 248, 246),

                GridHeaderPressedStart = Color.FromArgb(239, 229, 223),
                GridHeaderPressedMiddle = Color.FromArgb(239, 229, 223),
                GridHeaderPressedEnd = Color.FromArgb(239, 229, 223),

                GridHeaderFontColor = Color.FromArgb(92, 102, 117),

                GridMultilineHeaderSortFontColor = Color.FromArgb(145, 73, 37),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(174, 96, 56),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(145, 73, 37),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(160, 82, 45),
            };

            // Row, group and selection colors for the general data grid. Start and End pairs are
            // equal throughout, so each area paints as one flat color. Selected, focused and
            // sub-item selected backgrounds all share (247, 224, 207), and the Inactive variants
            // share the paler (243, 237, 233). Odd rows get (250, 246, 244) against a (251, 248,
            // 246) background, which is a difference of only one to two per channel.
            DataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(251, 248, 246),
                GroupsBackgroundEnd = Color.FromArgb(251, 248, 246),
                GroupsForeground = Color.FromArgb(92, 102, 117),
                GroupsBorder = Color.FromArgb(240, 232, 226),
                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                Background = Color.FromArgb(251, 248, 246),
                FontColor = Color.FromArgb(30, 37, 46),
                OddItemBackground = Color.FromArgb(250, 246, 244),

                SelectedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                SelectedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsBackgroundStart = Color.FromArgb(248, 244, 241),
                SubItemsBackgroundEnd = Color.FromArgb(248, 244, 241),

                SubItemsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),

                SubItemsBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                FocusedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                FocusedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBorder = Color.FromArgb(160, 82, 45),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(255, 255, 255),

                AddItemLineColor = Color.FromArgb(160, 82, 45),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

                FolderNameRSVPBorderColor = Color.FromArgb(232, 218, 209),
            };

            // Header colors for the main form grid. Every value matches DataGridHeaderColors
            // above, but this is a separate object created with new, so editing one set leaves the
            // other unchanged and a shared change has to be made in both.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(251, 248, 246),

                GridHeaderStart = Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = Color.FromArgb(255, 255, 255),
                GridHeaderEnd = Color.FromArgb(255, 255, 255),

                GridHeaderHoveredStart = Color.FromArgb(251, 248, 246),
                GridHeaderHoveredMiddle = Color.FromArgb(251, 248, 246),
                GridHeaderHoveredEnd = Color.FromArgb(251, 248, 246),

                GridHeaderPressedStart = Color.FromArgb(239, 229, 223),
                GridHeaderPressedMiddle = Color.FromArgb(239, 229, 223),
                GridHeaderPressedEnd = Color.FromArgb(239, 229, 223),

                GridHeaderFontColor = Color.FromArgb(92, 102, 117),

                GridMultilineHeaderSortFontColor = Color.FromArgb(145, 73, 37),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(174, 96, 56),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(145, 73, 37),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(160, 82, 45),
            };

            // Row colors for the main form grid, held in an instance separate from DataGridColors.
            // It differs from that set in five values: GroupsForeground is the darker (70, 80,
            // 95), Background is white instead of (251, 248, 246), OddItemBackground is (252, 251,
            // 250), GridColor is (239, 229, 223) instead of white, and FolderNameRSVPBorderColor
            // is Color.Transparent. The selection, focus and sub-item colors are identical to
            // those in DataGridColors.
            MainFormDataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(251, 248, 246),
                GroupsBackgroundEnd = Color.FromArgb(251, 248, 246),
                GroupsForeground = Color.FromArgb(70, 80, 95),
                GroupsBorder = Color.FromArgb(240, 232, 226),
                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                Background = Color.FromArgb(255, 255, 255),
                FontColor = Color.FromArgb(30, 37, 46),
                OddItemBackground = Color.FromArgb(252, 251, 250),

                SelectedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                SelectedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsBackgroundStart = Color.FromArgb(248, 244, 241),
                SubItemsBackgroundEnd = Color.FromArgb(248, 244, 241),

                SubItemsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),

                SubItemsBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                FocusedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                FocusedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBorder = Color.FromArgb(160, 82, 45),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(239, 229, 223),

                AddItemLineColor = Color.FromArgb(160, 82, 45),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

                FolderNameRSVPBorderColor = Color.Transparent,
            };

            // Row colors for the sidebar grid. Compared with DataGridColors, only
            // GroupsBackgroundStart, GroupsBackgroundEnd and Background change, all of them to
            // white. Odd rows keep (250, 246, 244), which on a white background differs by five to
            // eleven per channel, against one to two in DataGridColors.
            SidebarDataGridColors = new CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(255, 255, 255),
                GroupsBackgroundEnd = Color.FromArgb(255, 255, 255),
                GroupsForeground = Color.FromArgb(92, 102, 117),
                GroupsBorder = Color.FromArgb(240, 232, 226),
                GroupsItemsCount = Color.FromArgb(120, 129, 143),

                GroupsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),
                GroupsSelectedForeground = Color.FromArgb(30, 37, 46),

                GroupsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                GroupsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                Background = Color.FromArgb(255, 255, 255),
                FontColor = Color.FromArgb(30, 37, 46),
                OddItemBackground = Color.FromArgb(250, 246, 244),

                SelectedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                SelectedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsBackgroundStart = Color.FromArgb(248, 244, 241),
                SubItemsBackgroundEnd = Color.FromArgb(248, 244, 241),

                SubItemsSelectedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(247, 224, 207),

                SubItemsBackgroundInactiveStart = Color.FromArgb(243, 237, 233),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(243, 237, 233),

                SubItemsFocusedBackgroundStart = Color.FromArgb(247, 224, 207),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(247, 224, 207),

                FocusedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                FocusedItemBackgroundEnd = Color.FromArgb(247, 224, 207),

                SelectedItemBorder = Color.FromArgb(160, 82, 45),
                DisabledItemBorder = Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = Color.FromArgb(30, 37, 46),

                GridColor = Color.FromArgb(255, 255, 255),

                AddItemLineColor = Color.FromArgb(160, 82, 45),
                AddItemLineForeColor = Color.FromArgb(92, 102, 117),

                UseRoundedCornersForDatagridSelection = true,

                SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),

                FolderNameRSVPBorderColor = Color.FromArgb(232, 218, 209),
            };

            // A neutral gray with three equal channels. The other image tints below instead rise
            // from red to blue, for example (61, 70, 84) and (110, 120, 135).
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // Snooze text in the main grid uses the accent (160, 82, 45). The same triple is given
            // to SearchBoxActiveBorderColor, MessagesUnreadMarkerColor and the SelectedItemBorder
            // of every data grid set.
            MainFormGridSnoozeFontColor = Color.FromArgb(160, 82, 45);

            // The conversation count badge pairs the (248, 244, 241) fill, also used for sub-item
            // rows, with the standard text color (30, 37, 46).
            MainFormGridConversationCountBackground = Color.FromArgb(248, 244, 241);
            MainFormGridConversationCountForeground = Color.FromArgb(30, 37, 46);

            // Tint for images in main grid rows. The header tint set next is the lighter (110,
            // 120, 135), so header images are drawn lighter than row images wherever these tints
            // apply.
            MainFormGridImageTintColor = Color.FromArgb(61, 70, 84);

            MainFormGridHeaderImageTintColor = Color.FromArgb(110, 120, 135);

            // The folder header is white, matching MainFormBackgroundStart and MainFormHeader,
            // which are set further down.
            MainFormGridFolderHeader = Color.FromArgb(255, 255, 255);
            // The minimized and maximized sidebar states use the same flat (251, 248, 246), with
            // equal Start and End, so switching between the two states does not change the sidebar
            // background color.
            SidebarMinimizedBackgroundStart = Color.FromArgb(251, 248, 246);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(251, 248, 246);

            SidebarMaximizedBackgroundStart = Color.FromArgb(251, 248, 246);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(251, 248, 246);

            // Text for adding a new event in the sidebar calendar uses (174, 96, 56), the same
            // triple as FocusedInputControlBorder.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(174, 96, 56);

            SidebarContactDetailsCaptionForeground = Color.FromArgb(30, 37, 46);

            // The Over and normal colors of the settings icon are identical, so it gets no color
            // change; by contrast, NotificationWindowHeaderIconColor and its Over color differ.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(30, 37, 46);
            SidebarBoxSettingsIconColor = Color.FromArgb(30, 37, 46);

            // Set to 0, the same value given to ItemHeaderFontSizeFactor further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(30, 37, 46);
            SidebarBoxSubtitleFontColor = Color.FromArgb(120, 129, 143);

            // Copies the maximized sidebar background set a few lines above, so these two lines
            // must stay after that assignment. Color is a struct, so the value is copied at this
            // moment; changing SidebarMaximizedBackgroundStart or End later does not carry over to
            // the expanded box header.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

            // Sidebar grid rows step from the main text color on the first line to the softer (80,
            // 90, 105) on the second, with times at (92, 102, 117).
            SidebarGridFirstLineColor = Color.FromArgb(30, 37, 46);
            SidebarGridSecondLineColor = Color.FromArgb(80, 90, 105);
            SidebarGridTimeColor = Color.FromArgb(92, 102, 117);

            // Popup forms are flat white, with equal Start and End, and their border is (240, 232,
            // 226), the same triple used for GroupsBorder and LightLine.
            PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
            PopupFormBorder = Color.FromArgb(240, 232, 226);
            PopupFormForeground = Color.FromArgb(30, 37, 46);

            // The active search box border uses the accent (160, 82, 45), whereas
            // FocusedInputControlBorder below uses the lighter (174, 96, 56).
            SearchBoxActiveBorderColor = Color.FromArgb(160, 82, 45);

            // Multiline message rows use three text tones, darkest first: (30, 37, 46), (80, 90,
            // 105) and (110, 120, 135). Times use (92, 102, 117), repeating the sidebar grid
            // values and adding a third line.
            MessagesMultilineFirstLineColor = Color.FromArgb(30, 37, 46);
            MessagesMultilineSecondLineColor = Color.FromArgb(80, 90, 105);
            MessagesMultilineThirdLineColor = Color.FromArgb(110, 120, 135);
            MessagesMultilineTimeColor = Color.FromArgb(92, 102, 117);

            // Unread messages get a marker in the accent color and a (252, 246, 240) background.
            // MessagesUnreadForeground and MessagesHoverFlagUnreadColor are Color.Transparent, and
            // UseMessagesUnreadColorsByDefault is false.
            MessagesUnreadMarkerColor = Color.FromArgb(160, 82, 45);
            MessagesHoverFlagUnreadColor = Color.Transparent;
            MessagesUnreadBackgroundStart = Color.FromArgb(252, 246, 240);
            MessagesUnreadBackgroundEnd = Color.FromArgb(252, 246, 240);
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            // The subject uses the standard text color, while the mail body text set below is (43,
            // 51, 63), one step lighter.
            MailSubject = Color.FromArgb(30, 37, 46);

            MessagePanelBackground = Color.FromArgb(255, 255, 255);
            MailBackground = Color.FromArgb(255, 255, 255);
            MailForeground = Color.FromArgb(43, 51, 63);
            // Links use the shared link triple, and visited links use the paler (181, 140, 112).
            MailLink = Color.FromArgb(145, 73, 37);
            MailLinkVisited = Color.FromArgb(181, 140, 112);

            AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

            // This object is created by a plain constructor call that ends in a semicolon, so the
            // braces that follow are an ordinary statement block, not an object initializer. The
            // statements inside reach the new object through the ContextualRepliesColors property
            // and write into its nested ButtonColors and DarkButtonColors members. They therefore
            // depend on the constructor having created those nested objects, and on the property
            // returning the instance just stored. The type name carries a namespace prefix spelled
            // the same as the type and the property.
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
			{
                // The light button colors for contextual replies use plain grays and the
                // near-black (18, 19, 22) rather than the theme's tinted palette. On hover, the
                // fill darkens to (240, 240, 240) and the border goes from (200, 200, 200) to
                // (173, 173, 173).
                ContextualRepliesColors.ButtonColors.Normal.Background = Color.FromArgb(255, 255, 255);
                ContextualRepliesColors.ButtonColors.Normal.Foreground = Color.FromArgb(18, 19, 22);
                ContextualRepliesColors.ButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
                ContextualRepliesColors.ButtonColors.Hover.Background = Color.FromArgb(240, 240, 240);
                ContextualRepliesColors.ButtonColors.Hover.Foreground = Color.FromArgb(18, 19, 22);
                ContextualRepliesColors.ButtonColors.Hover.Border = Color.FromArgb(173, 173, 173);
                
                // The dark set is filled even though IsDarkTheme is false, so both sets exist on
                // this theme. Its normal border, (200, 200, 200), matches the normal border of the
                // light set.
                ContextualRepliesColors.DarkButtonColors.Normal.Background = Color.FromArgb(35, 37, 35);
                ContextualRepliesColors.DarkButtonColors.Normal.Foreground = Color.FromArgb(210, 210, 210);
                ContextualRepliesColors.DarkButtonColors.Normal.Border = Color.FromArgb(200, 200, 200);
                ContextualRepliesColors.DarkButtonColors.Hover.Background = Color.FromArgb(82, 82, 82);
                ContextualRepliesColors.DarkButtonColors.Hover.Foreground = Color.FromArgb(227, 227, 227);
                ContextualRepliesColors.DarkButtonColors.Hover.Border = Color.FromArgb(227, 227, 227);

                // This RoundedCorners is assigned true, whereas MenuColors further down takes the
                // value RoundedCorners.Default.
                ContextualRepliesColors.RoundedCorners = true;
            }

            // The mail header area uses the (248, 244, 241) fill, with links in the shared link
            // triple and text in the secondary (92, 102, 117).
            MailHeaderBackground = Color.FromArgb(248, 244, 241);

            MailHeaderLink = Color.FromArgb(145, 73, 37);
            MailHeaderForeground = Color.FromArgb(92, 102, 117);

            // On hover, the conversation count in the mail header keeps its (80, 90, 105)
            // foreground and only darkens its background, from (243, 237, 233) to (237, 227, 220).
            MailHeaderConversationLine = Color.FromArgb(232, 218, 209);
            MailHeaderConversationCountForeground = Color.FromArgb(80, 90, 105);
            MailHeaderConversationCountBackground = Color.FromArgb(243, 237, 233);

            MailHeaderConversationCountForegroundHover = Color.FromArgb(80, 90, 105);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(237, 227, 220);

            // Form headers are transparent in both states, so whatever lies beneath them shows
            // through. The header text color is the same whether or not the form is active.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(92, 102, 117);
            FormHeaderActiveForeground = Color.FromArgb(92, 102, 117);

            FormBackground = Color.FromArgb(251, 248, 246);
            FormForeground = Color.FromArgb(30, 37, 46);

            // Caption buttons have transparent borders in every state and a transparent fill at
            // rest and when disabled. They gain a fill only on hover, (151, 89, 61), and when
            // checked, (139, 71, 39), both with white text. Those two states set their image and
            // drop-down arrow invert flags to true. The pressed state uses the pale (239, 229,
            // 223) with gray text and keeps its invert flags false.
            FormCaptionButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(219, 199, 185),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(92, 102, 117),

                ButtonHoverBackColor = Color.FromArgb(151, 89, 61),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(139, 71, 39),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(239, 229, 223),
                ButtonPressedTextColor = Color.FromArgb(92, 102, 117),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // These three caption backgrounds are plain properties, set apart from
            // FormCaptionButtonColors. Pressed repeats that set's ButtonPressedBackColor, but over
            // and checked use (251, 248, 246) instead of the dark hover and checked fills.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(239, 229, 223);
            FormCaptionButtonBackgroundOver = Color.FromArgb(251, 248, 246);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(251, 248, 246);

            // Send and read mail forms, the main form gradient and the main form header are all
            // white, while MainFormHeaderActive is transparent.
            SendMailFormBackground = Color.FromArgb(255, 255, 255);
            ReadMailFormBackground = Color.FromArgb(255, 255, 255);

            MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
            MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);

            MainFormHeader = Color.FromArgb(255, 255, 255);
            MainFormHeaderActive = Color.Transparent;

            // The line colors run from darkest to lightest: BorderLine (223, 206, 194), DarkLine
            // (232, 218, 209) and LightLine (240, 232, 226). BorderLineActive is transparent.
            BorderLine = Color.FromArgb(223, 206, 194);
            BorderLineActive = Color.Transparent;
            DarkLine = Color.FromArgb(232, 218, 209);
            LightLine = Color.FromArgb(240, 232, 226);

            // The general information bar uses a (255, 246, 217) fill, which
            // ChatStarredMessageBackColor reuses, with (107, 90, 23) text. The main form's
            // information bar is instead white with standard text.
            InformationBarBackground = Color.FromArgb(255, 246, 217);
            InformationBarForeground = Color.FromArgb(107, 90, 23);
            MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
            MainFormInformationBarForeground = Color.FromArgb(30, 37, 46);

            // Placeholder text (141, 150, 163) matches MonthViewHeaderWeekNumbersColor in both
            // calendar sets, and Link uses the shared link triple (145, 73, 37).
            PlaceholderText = Color.FromArgb(141, 150, 163);
            Link = Color.FromArgb(145, 73, 37);

            // FocusedControlBorder is pure black (0, 0, 0), unlike the tinted focused input border
            // (174, 96, 56). Unfocused inputs use (223, 206, 194), the BorderLine triple.
            FocusedInputControlBorder = Color.FromArgb(174, 96, 56);
            FocusedControlBorder = Color.FromArgb(0, 0, 0);
            UnfocusedInputControlBorder = Color.FromArgb(223, 206, 194);

            ItemHeaderFontSizeFactor = 0;

            // LabelDisabled (154, 163, 175) matches MenuItemDisabledTextColor and the disabled
            // text of most button sets. SummarizeButtonColors uses (130, 131, 134) instead.
            Label = Color.FromArgb(92, 102, 117);
            LabelDisabled = Color.FromArgb(154, 163, 175);

            // Disabled and read-only text boxes share the same fill and text color, so the two
            // states look alike. Normal boxes are white with standard text.
            TextBoxBackground = Color.FromArgb(255, 255, 255);
            TextBoxForeground = Color.FromArgb(30, 37, 46);
            TextBoxDisabledBackground = Color.FromArgb(243, 237, 233);
            TextBoxDisabledForeground = Color.FromArgb(92, 102, 117);
            TextBoxReadOnlyBackground = Color.FromArgb(243, 237, 233);
            TextBoxReadOnlyForeground = Color.FromArgb(92, 102, 117);
            // Contact tokens in a text box sit on (251, 237, 226) with an accent border when
            // unselected. When selected, they switch to white text on (174, 96, 56), with a border
            // in that same triple, so the border merges into the fill.
            TextBoxContactForeground = Color.FromArgb(30, 37, 46);
            TextBoxContactBackground = Color.FromArgb(251, 237, 226);
            TextBoxContactBorder = Color.FromArgb(160, 82, 45);
            TextBoxSelectedContactForeground = Color.FromArgb(255, 255, 255);
            TextBoxSelectedContactBackground = Color.FromArgb(174, 96, 56);
            TextBoxSelectedContactBorder = Color.FromArgb(174, 96, 56);
            // The text selection highlight is (240, 207, 181) with standard text, the same fill
            // given to HoverBackground in both month calendar sets.
            TextBoxHighlight = Color.FromArgb(240, 207, 181);
            TextBoxHighlightText = Color.FromArgb(30, 37, 46);

            // Built like ContextualRepliesColors: the semicolon ends the construction, and the
            // braces are a plain block that writes into nested state objects through the property.
            // Those nested objects, such as CheckedColors and UncheckedHoverColors, must already
            // exist after the CustomRadioButtonColors constructor runs, or the first assignment
            // throws a NullReferenceException.
            RadioButtonColors = new CustomRadioButtonColors();
            {
                // Checked states use a transparent outer Border and show the accent through
                // InnerBorder: (160, 82, 45) at rest and (129, 63, 33) on hover. Unchecked states
                // do the reverse, with a gray outer Border and a transparent InnerBorder; the
                // unchecked hover border turns (129, 63, 33).
                RadioButtonColors.CheckedColors.Background = Color.FromArgb(255, 255, 255);
                RadioButtonColors.CheckedColors.Border = Color.Transparent;
                RadioButtonColors.CheckedColors.BorderShadow = Color.Transparent;
                RadioButtonColors.CheckedColors.InnerBorder = Color.FromArgb(160, 82, 45);
                RadioButtonColors.CheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
                RadioButtonColors.CheckedHoverColors.Border = Color.Transparent;
                RadioButtonColors.CheckedHoverColors.BorderShadow = Color.Transparent;
                RadioButtonColors.CheckedHoverColors.InnerBorder = Color.FromArgb(129, 63, 33);
                RadioButtonColors.UncheckedColors.Background = Color.FromArgb(255, 255, 255);
                RadioButtonColors.UncheckedColors.Border = Color.FromArgb(219, 219, 219);
                RadioButtonColors.UncheckedColors.BorderShadow = Color.FromArgb(229, 229, 229);
                RadioButtonColors.UncheckedColors.InnerBorder = Color.Transparent;
                RadioButtonColors.UncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
                RadioButtonColors.UncheckedHoverColors.Border = Color.FromArgb(129, 63, 33);
                RadioButtonColors.UncheckedHoverColors.BorderShadow = Color.FromArgb(229, 229, 229);
                RadioButtonColors.UncheckedHoverColors.InnerBorder = Color.Transparent;
                // Disabled radio states use untinted grays, (188, 188, 188), (214, 214, 214),
                // (219, 219, 219) and (237, 237, 237), which belong to the same gray family as the
                // disabled check box states below.
                RadioButtonColors.DisabledCheckedColors.Background = Color.FromArgb(188, 188, 188);
                RadioButtonColors.DisabledCheckedColors.Border = Color.FromArgb(214, 214, 214);
                RadioButtonColors.DisabledCheckedColors.BorderShadow = Color.Transparent;
                RadioButtonColors.DisabledCheckedColors.InnerBorder = Color.FromArgb(237, 237, 237);
                RadioButtonColors.DisabledUncheckedColors.Background = Color.FromArgb(237, 237, 237);
                RadioButtonColors.DisabledUncheckedColors.Border = Color.FromArgb(219, 219, 219);
                RadioButtonColors.DisabledUncheckedColors.BorderShadow = Color.FromArgb(237, 237, 237);
                RadioButtonColors.DisabledUncheckedColors.InnerBorder = Color.Transparent;
            }

            // Built the same way as the radio button colors. It fills 24 state groups, each with
            // Background, Border and Checkmark: rest, pressed, hover and disabled for each of
            // checked, unchecked and indeterminate, once plain and once with the Override suffix.
            // This block must finish before ToggleColors is built, because ReadFromCheckBoxColors
            // is passed this object.
            CheckBoxColors = new CustomCheckBoxColors();
            {
                // The checked fill is the accent (160, 82, 45) at rest and when pressed. Hover
                // lightens it to (166, 92, 58), whereas the indeterminate hover further down
                // darkens to (129, 63, 33).
                CheckBoxColors.CheckedColors.Background = Color.FromArgb(160, 82, 45);
                CheckBoxColors.CheckedColors.Border = Color.Transparent;
                CheckBoxColors.CheckedColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedPressedColors.Background = Color.FromArgb(160, 82, 45);
                CheckBoxColors.CheckedPressedColors.Border = Color.Transparent;
                CheckBoxColors.CheckedPressedColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedHoverColors.Background = Color.FromArgb(166, 92, 58);
                CheckBoxColors.CheckedHoverColors.Border = Color.Transparent;
                CheckBoxColors.CheckedHoverColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.CheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.CheckedDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);
                // Unchecked boxes keep a white fill and a transparent checkmark in every enabled
                // state. Only the hover border changes, going from (219, 219, 219) to (129, 63,
                // 33).
                CheckBoxColors.UncheckedColors.Background = Color.FromArgb(255, 255, 255);
                CheckBoxColors.UncheckedColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.UncheckedColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedPressedColors.Background = Color.FromArgb(255, 255, 255);
                CheckBoxColors.UncheckedPressedColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.UncheckedPressedColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
                CheckBoxColors.UncheckedHoverColors.Border = Color.FromArgb(129, 63, 33);
                CheckBoxColors.UncheckedHoverColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.UncheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.UncheckedDisabledColors.Checkmark = Color.Transparent;
                CheckBoxColors.IndeterminateColors.Background = Color.FromArgb(160, 82, 45);
                CheckBoxColors.IndeterminateColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminateColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminatePressedColors.Background = Color.FromArgb(160, 82, 45);
                CheckBoxColors.IndeterminatePressedColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminatePressedColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminateHoverColors.Background = Color.FromArgb(129, 63, 33);
                CheckBoxColors.IndeterminateHoverColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminateHoverColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminateDisabledColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.IndeterminateDisabledColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.IndeterminateDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);
                // The Override groups use their own triples: (156, 6, 220) at rest and when
                // pressed, (105, 1, 149) on hover, and (239, 199, 255) as the unchecked fill.
                // Their disabled groups reuse the plain disabled grays, so a disabled override box
                // looks the same as a plain disabled one.
                CheckBoxColors.CheckedOverrideColors.Background = Color.FromArgb(156, 6, 220);
                CheckBoxColors.CheckedOverrideColors.Border = Color.Transparent;
                CheckBoxColors.CheckedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedPressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
                CheckBoxColors.CheckedPressedOverrideColors.Border = Color.Transparent;
                CheckBoxColors.CheckedPressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
                CheckBoxColors.CheckedHoverOverrideColors.Border = Color.Transparent;
                CheckBoxColors.CheckedHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.CheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.CheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.CheckedDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);
                CheckBoxColors.UncheckedOverrideColors.Background = Color.FromArgb(239, 199, 255);
                CheckBoxColors.UncheckedOverrideColors.Border = Color.FromArgb(156, 6, 220);
                CheckBoxColors.UncheckedOverrideColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedPressedOverrideColors.Background = Color.FromArgb(239, 199, 255);
                CheckBoxColors.UncheckedPressedOverrideColors.Border = Color.FromArgb(156, 6, 220);
                CheckBoxColors.UncheckedPressedOverrideColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedHoverOverrideColors.Background = Color.FromArgb(239, 199, 255);
                CheckBoxColors.UncheckedHoverOverrideColors.Border = Color.FromArgb(105, 1, 149);
                CheckBoxColors.UncheckedHoverOverrideColors.Checkmark = Color.Transparent;
                CheckBoxColors.UncheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.UncheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.UncheckedDisabledOverrideColors.Checkmark = Color.Transparent;
                CheckBoxColors.IndeterminateOverrideColors.Background = Color.FromArgb(156, 6, 220);
                CheckBoxColors.IndeterminateOverrideColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminateOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminatePressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
                CheckBoxColors.IndeterminatePressedOverrideColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminatePressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminateHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
                CheckBoxColors.IndeterminateHoverOverrideColors.Border = Color.Transparent;
                CheckBoxColors.IndeterminateHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);
                CheckBoxColors.IndeterminateDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
                CheckBoxColors.IndeterminateDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
                CheckBoxColors.IndeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);
            }

            // ToggleColors is created and then filled from the finished check box colors. The
            // property is cast to CustomToggleColors because ReadFromCheckBoxColors is called on
            // that type; the cast holds as long as the property returns the object just created.
            // Any edit to CheckBoxColors must come before this block so that the edit is part of
            // what gets passed in.
            ToggleColors = new CustomToggleColors();
            {
                ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);
            }

            // Two layout booleans, both true, which no other line in this constructor reads.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // Group headers use the (248, 244, 241) fill that is shared with the mail header and
            // sub-item rows, while wizard headers use the lighter (251, 248, 246).
            GroupHeaderBackground = Color.FromArgb(248, 244, 241);
            GroupHeaderForeground = Color.FromArgb(30, 37, 46);

            WizardHeaderBackground = Color.FromArgb(251, 248, 246);
            WizardHeaderForeground = Color.FromArgb(30, 37, 46);

            // General tree view colors. FirstLevelForeground (98, 48, 27) is darker than every
            // accent triple elsewhere in the theme, and UnselectableNodeForeground is a neutral
            // (109, 109, 109). Selected items reuse the data grid's selection fill (247, 224, 207)
            // and accent border, and inactive selections get a transparent border instead.
            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(98, 48, 27),
                Foreground = Color.FromArgb(30, 37, 46),
                Background = Color.FromArgb(255, 255, 255),
                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemForeground = Color.FromArgb(30, 37, 46),
                SelectedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                SelectedItemBackgroundEnd = Color.FromArgb(247, 224, 207),
                SelectedItemBorder = Color.FromArgb(160, 82, 45),

                SelectedInactiveItemBackgroundStart = Color.FromArgb(243, 237, 233),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(243, 237, 233),
                SelectedInactiveItemBorder = Color.Transparent,

                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(145, 73, 37),

                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),

                ItemImageColor = Color.FromArgb(160, 82, 45),
                SelectedItemImageColor = Color.FromArgb(160, 82, 45),
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
            };

            // Differs from TreeViewColors only in Background, which is (251, 248, 246) instead of
            // white. It is a separate instance, so a change meant for both trees has to be made in
            // both.
            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(98, 48, 27),
                Foreground = Color.FromArgb(30, 37, 46),
                Background = Color.FromArgb(251, 248, 246),
                SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),

                SelectedItemForeground = Color.FromArgb(30, 37, 46),
                SelectedItemBackgroundStart = Color.FromArgb(247, 224, 207),
                SelectedItemBackgroundEnd = Color.FromArgb(247, 224, 207),
                SelectedItemBorder = Color.FromArgb(160, 82, 45),

                SelectedInactiveItemBackgroundStart = Color.FromArgb(243, 237, 233),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(243, 237, 233),
                SelectedInactiveItemBorder = Color.Transparent,

                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(145, 73, 37),

                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),

                ItemImageColor = Color.FromArgb(160, 82, 45),
                SelectedItemImageColor = Color.FromArgb(160, 82, 45),
                SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
            };

            // Attachment chips use a corner radius of 100, far larger than RoundedCornersRadius
            // (8) and the badge radius (4), and the same 100 is used for categories and recent
            // dots. Selected attachments switch to white text on (174, 96, 56) with a (92, 102,
            // 117) border.
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(251, 248, 246);
            AttachmentBorder = Color.FromArgb(232, 218, 209);
            AttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
            AttachmentSelectedBackground = Color.FromArgb(174, 96, 56);

            AttachmentsInactiveArrows = Color.FromArgb(120, 129, 143);

            AttachmentText = Color.FromArgb(30, 37, 46);
            AttachmentSelectedText = Color.FromArgb(255, 255, 255);

            // The message-detail attachment values repeat the attachment values above one for one.
            // They are separate properties, so a change made to one group does not reach the
            // other.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(232, 218, 209);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(174, 96, 56);
            MessageDetailAttachmentText = Color.FromArgb(30, 37, 46);
            MessageDetailAttachmentSelectedText = Color.FromArgb(255, 255, 255);
            MessageDetailAttachmentBackground = Color.FromArgb(251, 248, 246);

            CategoryCornerRadius = 100;

            // The notification header icon goes from (92, 102, 117) to the darker (30, 37, 46) for
            // its Over color. Header and body text both use (30, 37, 46), and gray text uses (80,
            // 90, 105).
            NotificationWindowHeaderIconColor = Color.FromArgb(92, 102, 117);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(30, 37, 46);
            NotificationWindowHeaderForeground = Color.FromArgb(30, 37, 46);
            NotificationWindowForeground = Color.FromArgb(30, 37, 46);
            NotificationWindowGrayText = Color.FromArgb(80, 90, 105);
            // Body and header are flat, with equal Start and End, so a gradient angle of 0 or any
            // other angle yields the same fill.
            NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            NotificationWindowHeaderStart = Color.FromArgb(251, 248, 246);
            NotificationWindowHeaderEnd = Color.FromArgb(251, 248, 246);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(240, 232, 226);
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Unread counts have no fill or outline, only text: the accent (160, 82, 45) normally
            // and (213, 48, 62) in the warning case. The same (213, 48, 62) colors recent counts,
            // recent dots, the current-time line, the chat new-message separator and the
            // dragged-task pointer.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(160, 82, 45);
            UnreadCountWarningForeground = Color.FromArgb(213, 48, 62);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;

            // The account warning (199, 126, 12) and its hover color (216, 148, 37) appear nowhere
            // else in the theme; hover raises every channel.
            AccountWarning = Color.FromArgb(199, 126, 12);
            AccountWarningHover = Color.FromArgb(216, 148, 37);

            RecentCountForeground = Color.FromArgb(213, 48, 62);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;

            RecentDotBackground = Color.FromArgb(213, 48, 62);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;

            // Category tab count badges share a (237, 227, 220) fill and a corner radius of 4, and
            // differ only in text color: (213, 48, 62) for recent and (30, 37, 46) for unread.
            // Both vertical offsets are 50, and CategoryTabCountBadgeFontSizePercentage is 80.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(213, 48, 62);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(30, 37, 46);

            CategoryTabRecentCountBadgeBackground = Color.FromArgb(237, 227, 220);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(237, 227, 220);

            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;

            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;

            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;

            CategoryTabCountBadgeFontSizePercentage = 80;

            // Tab dots show recent in (213, 48, 62) and unread in the accent, with no outline, a
            // diameter of 5, a radius of 100 and vertical offsets of 50, matching the count
            // badges.
            CategoryTabRecentDotBackground = Color.FromArgb(213, 48, 62);
            CategoryTabUnreadDotBackground = Color.FromArgb(160, 82, 45);

            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // Widgets use the single triple (239, 229, 223) for header, background and border,
            // with dark header text (51, 60, 73).
            WidgetHeaderStart = Color.FromArgb(239, 229, 223);
            WidgetHeaderEnd = Color.FromArgb(239, 229, 223);
            WidgetHeaderFontColorDark = Color.FromArgb(51, 60, 73);
            WidgetHeaderFontColorLight = Color.FromArgb(239, 229, 223);
            WidgetBackgroundStart = Color.FromArgb(239, 229, 223);
            WidgetBackgroundEnd = Color.FromArgb(239, 229, 223);
            WidgetBorder = Color.FromArgb(239, 229, 223);

            // Calendar view colors. Headers are flat, with equal Start and End. Working hours, the
            // all-day area and the main background are white, while non-working hours use (251,
            // 248, 246), so the two kinds of hours differ. Today gets an accent border in month
            // view and an accent circle with white text in the header. Event and invitation
            // borders are on, while transparency and linear gradients for events are off.
            CalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255),
                HeaderBackgroundStart = Color.FromArgb(251, 248, 246),
                HeaderBackgroundEnd = Color.FromArgb(251, 248, 246),
                TodayHeaderBackgroundStart = Color.FromArgb(243, 237, 233),
                TodayHeaderBackgroundEnd = Color.FromArgb(243, 237, 233),
                HoursBackground = Color.FromArgb(255, 255, 255),
                MainNavigationBackground = Color.FromArgb(255, 255, 255),
                MainNavigationForeground = Color.FromArgb(30, 37, 46),
                HeaderFontColor = Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
                SubheaderBackground = Color.FromArgb(255, 255, 255),
                Background = Color.FromArgb(255, 255, 255),
                WorkingHoursBackground = Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = Color.FromArgb(251, 248, 246),
                AllDayFontColor = Color.FromArgb(30, 37, 46),
                HoursFontColor = Color.FromArgb(30, 37, 46),
                SelectedDayBackground = Color.FromArgb(247, 224, 207),
                GridStrongLine = Color.FromArgb(240, 232, 226),
                GridLightLine = Color.FromArgb(248, 244, 241),
                GridVeryLightLine = Color.FromArgb(240, 232, 226),
                GridDarkLine = Color.FromArgb(240, 232, 226),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = Color.FromArgb(160, 82, 45),
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(255, 255, 255),
                HeaderBorder = Color.FromArgb(223, 206, 194),
                CurrentTimeLine = Color.FromArgb(213, 48, 62),
                SelectedEventBorder = Color.FromArgb(30, 37, 46),
                InvitationBorder = Color.FromArgb(239, 229, 223),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(160, 82, 45),
                TodayLinkColor = Color.FromArgb(145, 73, 37),
                MoreEventsLinkColor = Color.FromArgb(145, 73, 37),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(245, 240, 236),
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)
            };

            // Repeats every value of CalendarColors above as a separate instance, so a change
            // meant for both calendars must be made twice. In both sets, GridStrongLine,
            // GridDarkLine and GridVeryLightLine share (240, 232, 226), and only GridLightLine
            // differs, at (248, 244, 241).
            SidebarCalendarColors = new CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(255, 255, 255),
                HeaderBackgroundStart = Color.FromArgb(251, 248, 246),
                HeaderBackgroundEnd = Color.FromArgb(251, 248, 246),
                TodayHeaderBackgroundStart = Color.FromArgb(243, 237, 233),
                TodayHeaderBackgroundEnd = Color.FromArgb(243, 237, 233),
                HoursBackground = Color.FromArgb(255, 255, 255),
                MainNavigationBackground = Color.FromArgb(255, 255, 255),
                MainNavigationForeground = Color.FromArgb(30, 37, 46),
                HeaderFontColor = Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
                SubheaderBackground = Color.FromArgb(255, 255, 255),
                Background = Color.FromArgb(255, 255, 255),
                WorkingHoursBackground = Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = Color.FromArgb(251, 248, 246),
                AllDayFontColor = Color.FromArgb(30, 37, 46),
                HoursFontColor = Color.FromArgb(30, 37, 46),
                SelectedDayBackground = Color.FromArgb(247, 224, 207),
                GridStrongLine = Color.FromArgb(240, 232, 226),
                GridLightLine = Color.FromArgb(248, 244, 241),
                GridVeryLightLine = Color.FromArgb(240, 232, 226),
                GridDarkLine = Color.FromArgb(240, 232, 226),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = Color.FromArgb(160, 82, 45),
                MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(255, 255, 255),
                HeaderBorder = Color.FromArgb(223, 206, 194),
                CurrentTimeLine = Color.FromArgb(213, 48, 62),
                SelectedEventBorder = Color.FromArgb(30, 37, 46),
                InvitationBorder = Color.FromArgb(239, 229, 223),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(160, 82, 45),
                TodayLinkColor = Color.FromArgb(145, 73, 37),
                MoreEventsLinkColor = Color.FromArgb(145, 73, 37),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(245, 240, 236),
                AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46)
            };

            // Month calendar colors for date-time pickers. Today is white on the accent fill,
            // hover uses the text-highlight triple (240, 207, 181), and selection uses (240, 232,
            // 226) for both fill and border, so the selection border blends into the fill.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95),
                Background = Color.FromArgb(255, 255, 255),
                Foreground = Color.FromArgb(30, 37, 46),
                HeaderForeground = Color.FromArgb(30, 37, 46),
                HigherViewHeaderForeground = Color.FromArgb(145, 73, 37),
                HoverBackground = Color.FromArgb(240, 207, 181),
                InactiveForeground = Color.FromArgb(70, 80, 95),
                SelectionBackground = Color.FromArgb(240, 232, 226),
                SelectionBorder = Color.FromArgb(240, 232, 226),
                SelectionForeground = Color.FromArgb(30, 37, 46),
                TodayBackground = Color.FromArgb(160, 82, 45),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(145, 73, 37)
            };

            // The same as DateTimePickerCalendarColors except for Background, (251, 248, 246), and
            // HeaderForeground, (70, 80, 95).
            SidebarDateSelectorColors = new CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(70, 80, 95),
                Background = Color.FromArgb(251, 248, 246),
                Foreground = Color.FromArgb(30, 37, 46),
                HeaderForeground = Color.FromArgb(70, 80, 95),
                HigherViewHeaderForeground = Color.FromArgb(145, 73, 37),
                HoverBackground = Color.FromArgb(240, 207, 181),
                InactiveForeground = Color.FromArgb(70, 80, 95),
                SelectionBackground = Color.FromArgb(240, 232, 226),
                SelectionBorder = Color.FromArgb(240, 232, 226),
                SelectionForeground = Color.FromArgb(30, 37, 46),
                TodayBackground = Color.FromArgb(160, 82, 45),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(145, 73, 37)
            };

            // The tasks header matches the form background, and the dragged-task pointer uses the
            // alert triple (213, 48, 62).
            CalendarTasksHeaderBackground = Color.FromArgb(251, 248, 246);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(213, 48, 62);

            // These plain date selector colors parallel the month calendar sets: the selection
            // border and both gradient stops share (240, 232, 226), and inactive days use (70, 80,
            // 95).
            DateSelectorForeground = Color.FromArgb(30, 37, 46);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(232, 218, 209);
            DateSelectorWeekNumbers = Color.FromArgb(92, 102, 117);
            DateSelectorInactiveForeground = Color.FromArgb(70, 80, 95);
            DateSelectorSelectionBorder = Color.FromArgb(240, 232, 226);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(240, 232, 226);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(240, 232, 226);

            UseRoundedCornersForDateSelector = true;

            // BusinessCardsColors and AttachmentCardsColors carry identical values. CardsColors
            // differs only in having a transparent CardsBorder, and WizardCardsColors also makes
            // the card background transparent. Every card set uses transparent horizontal lines
            // and the same selected fill and border.
            BusinessCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.FromArgb(232, 218, 209),
                CardsSelectedBorder = Color.FromArgb(174, 96, 56),
                CardsSelectedBackground = Color.FromArgb(247, 224, 207),
                CardsSelectedInactiveBackground = Color.FromArgb(243, 237, 233),
                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent,
            };

            AttachmentCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.FromArgb(232, 218, 209),
                CardsSelectedBorder = Color.FromArgb(174, 96, 56),
                CardsSelectedBackground = Color.FromArgb(247, 224, 207),
                CardsSelectedInactiveBackground = Color.FromArgb(243, 237, 233),
                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent,
            };

            CardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(174, 96, 56),
                CardsSelectedBackground = Color.FromArgb(247, 224, 207),
                CardsSelectedInactiveBackground = Color.FromArgb(243, 237, 233),
                Background = Color.FromArgb(255, 255, 255),
                CardsBackground = Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = Color.Transparent,
            };

            // CardsBackground is transparent here, so the (243, 237, 233) Background shows behind
            // each card; that is the same triple as AccountWizardBoxBackground.
            WizardCardsColors = new CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(30, 37, 46),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(174, 96, 56),
                CardsSelectedBackground = Color.FromArgb(247, 224, 207),
                CardsSelectedInactiveBackground = Color.FromArgb(243, 237, 233),
                Background = Color.FromArgb(243, 237, 233),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent,
            };

            // Contacts selector items sit on (239, 229, 223) with muted (110, 120, 135) text, and
            // the selector itself has a transparent background.
            ContactsSelectorItemBackground = Color.FromArgb(239, 229, 223);
            ContactsSelectorItemForeground = Color.FromArgb(110, 120, 135);
            ContactsSelectorForeground = Color.FromArgb(110, 120, 135);
            ContactsSelectorBackground = Color.Transparent;

            // Progress indicators use the accent color. The infinite variant runs over (239, 229,
            // 223), the regular bar over (243, 237, 233), and the spinning wheel uses the same
            // accent.
            ProgressBarInfiniteProgress = Color.FromArgb(160, 82, 45);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(239, 229, 223);

            ProgressBarProgress = Color.FromArgb(160, 82, 45);
            ProgressBarBackground = Color.FromArgb(243, 237, 233);

            SpinningWheelForeground = Color.FromArgb(160, 82, 45);

            // UseSystemScrollbar is false. The custom thumb shifts on hover from (223, 206, 194)
            // to the gray (154, 163, 175).
            UseSystemScrollbar = false;

            ScrollbarThumb = Color.FromArgb(223, 206, 194);
            ScrollbarThumbHover = Color.FromArgb(154, 163, 175);

            // The slider has a dark thumb (30, 37, 46), an accent bar and a gray (154, 163, 175)
            // bar background.
            SliderThumb = Color.FromArgb(30, 37, 46);
            SliderBarBackground = Color.FromArgb(154, 163, 175);
            SliderBar = Color.FromArgb(160, 82, 45);

            // Tab page text and fill; the tab headers take their colors from TabColors below.
            TabPageForeColor = Color.FromArgb(30, 37, 46);
            TabPageBackColor = Color.FromArgb(255, 255, 255);

            // Tabs have transparent fills and borders in every state. Active and hovered tabs both
            // use accent text and an accent underline, inactive tabs use standard text, and
            // TabSpace is 6. SidebarTabColors below repeats these values as a separate instance.
            TabColors = new CustomTabColors
            {
                TabForeColor = Color.FromArgb(160, 82, 45),
                TabBackColor = Color.Transparent,

                TabInactiveForeColor = Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = Color.Transparent,

                TabHoverForeColor = Color.FromArgb(160, 82, 45),
                TabHoverBackColor = Color.Transparent,

                TabUnderlineColor = Color.FromArgb(160, 82, 45),

                TabBorderColor = Color.Transparent,

                TabSpace = 6,
            };

            SidebarTabColors = new CustomTabColors
            {
                TabForeColor = Color.FromArgb(160, 82, 45),
                TabBackColor = Color.Transparent,

                TabInactiveForeColor = Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = Color.Transparent,

                TabHoverForeColor = Color.FromArgb(160, 82, 45),
                TabHoverBackColor = Color.Transparent,

                TabUnderlineColor = Color.FromArgb(160, 82, 45),

                TabBorderColor = Color.Transparent,

                TabSpace = 6,
            };

            // Account wizard boxes use (243, 237, 233) for header, border and background in both
            // the collapsed and expanded states, so expanding changes none of these colors;
            // spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(243, 237, 233);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(243, 237, 233);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(243, 237, 233);
            AccountWizardBoxBorderExpanded = Color.FromArgb(243, 237, 233);
            AccountWizardBoxBackground = Color.FromArgb(243, 237, 233);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(110, 120, 135);
            AccountWizardBoxSpacing = 8;

            // Popups use (237, 227, 220) with standard text. The radius of 8 set next matches
            // ChatMessageSendButtonCornerRadius.
            PopupBackground = Color.FromArgb(237, 227, 220);
            PopupText = Color.FromArgb(30, 37, 46);

            RoundedCornersRadius = 8;

            // The nested ButtonColors, HighlightedButtonColors and UnderlinedButtonColors entries
            // are written without new, so C# assigns their properties on the objects that the
            // CustomToolStripColors constructor already created, rather than replacing them; those
            // objects must be non-null after construction. Only SeparatorColor is assigned
            // directly. AIChatSuggestionHoverBackground later reads
            // ButtonColors.ButtonHoverBackColor from here, so this block must stay above that
            // line.
            ToolStripColors = new CustomToolStripColors
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(243, 216, 194),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(174, 96, 56),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(251, 237, 226),
                    ButtonTextColor = Color.FromArgb(30, 37, 46),

                    ButtonHoverBackColor = Color.FromArgb(151, 89, 61),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                    ButtonBorderColor = Color.FromArgb(243, 216, 194),
                    ButtonBorderHoverColor = Color.FromArgb(129, 63, 33),
                    ButtonBorderPressedColor = Color.FromArgb(174, 96, 56),
                    ButtonBorderCheckedColor = Color.FromArgb(129, 63, 33),
                    ButtonBorderDisabledColor = Color.FromArgb(154, 163, 175),

                    ButtonCheckedBackColor = Color.FromArgb(139, 71, 39),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonPressedBackColor = Color.FromArgb(129, 63, 33),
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
                    ButtonDropDownSplitLineColor = Color.FromArgb(129, 63, 33),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(129, 63, 33),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,

                    ButtonBackColor = Color.FromArgb(160, 82, 45),
                    ButtonTextColor = Color.FromArgb(255, 255, 255),

                    ButtonHoverBackColor = Color.FromArgb(145, 91, 64),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,

                    ButtonCheckedBackColor = Color.FromArgb(133, 73, 43),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonPressedBackColor = Color.FromArgb(129, 63, 33),
                    ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                    ButtonDisabledBackColor = Color.FromArgb(217, 171, 136),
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
                    ButtonHoverUnderline = Color.FromArgb(174, 96, 56),
                    ButtonCheckedUnderline = Color.FromArgb(174, 96, 56),
                    ButtonPressedUnderline = Color.FromArgb(174, 96, 56),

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

                SeparatorColor = Color.FromArgb(232, 218, 209),
            };

            // Shares its underline colors with ToolStripColors.UnderlinedButtonColors: transparent
            // at rest, and (174, 96, 56) on hover, when checked and when pressed. Unlike that set,
            // it fills hovered buttons with (151, 89, 61) and checked ones with (139, 71, 39),
            // both with white text, and it sets the checked and hover invert flags to true.
            // Pressed uses (239, 229, 223) with (174, 96, 56) text and keeps its invert flags
            // false.
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(174, 96, 56),
                ButtonCheckedUnderline = Color.FromArgb(174, 96, 56),
                ButtonPressedUnderline = Color.FromArgb(174, 96, 56),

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

                ButtonHoverBackColor = Color.FromArgb(151, 89, 61),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(139, 71, 39),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(239, 229, 223),
                ButtonPressedTextColor = Color.FromArgb(174, 96, 56),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // The default push button has a (237, 227, 220) fill, standard text and a (223, 206,
            // 194) border at rest. Hover and checked switch to the dark fills (151, 89, 61) and
            // (139, 71, 39), with white text, true invert flags and transparent borders. Pressed
            // stays light at (236, 225, 217), with dark text and false invert flags. The
            // split-line colors match FormCaptionButtonColors.
            ButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(219, 199, 185),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(237, 227, 220),
                ButtonTextColor = Color.FromArgb(30, 37, 46),

                ButtonHoverBackColor = Color.FromArgb(151, 89, 61),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(223, 206, 194),
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(139, 71, 39),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(236, 225, 217),
                ButtonPressedTextColor = Color.FromArgb(30, 37, 46),

                ButtonDisabledBackColor = Color.FromArgb(248, 244, 241),
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Highlighted buttons rest on the accent fill with white text, and their image and
            // drop-down arrow invert flags are true even at rest; only the disabled state sets
            // them false. Every value equals ToolStripColors.HighlightedButtonColors, but the two
            // are separate objects.
            HighlightedButtonColors = new CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(129, 63, 33),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(129, 63, 33),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(160, 82, 45),
                ButtonTextColor = Color.FromArgb(255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(145, 91, 64),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(133, 73, 43),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(129, 63, 33),
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(217, 171, 136),
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Option selector buttons use the base button colors type and set no split-line or
            // drop-down arrow values. Borders turn (174, 96, 56) on hover, when pressed and when
            // checked. Pressed fills with the accent (160, 82, 45) and checked with (139, 71, 39),
            // both with white text and true invert flags.
            OptionSelectorButtonColors = new CustomButtonBaseColors
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(30, 37, 46),

                ButtonHoverBackColor = Color.FromArgb(151, 89, 61),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(223, 206, 194),
                ButtonBorderHoverColor = Color.FromArgb(174, 96, 56),
                ButtonBorderPressedColor = Color.FromArgb(174, 96, 56),
                ButtonBorderCheckedColor = Color.FromArgb(174, 96, 56),
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(139, 71, 39),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(160, 82, 45),
                ButtonPressedTextColor = Color.FromArgb(255, 255, 255),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),

                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Menu items use the selection fill (247, 224, 207) for both pressed and selected,
            // with standard text, while checked items use a neutral (235, 235, 235). Every invert
            // flag is false, and no menu state here uses white text. This object is also passed to
            // the renderer at the end of the constructor, so it must be assigned before that line.
            MenuColors = new MenuColors
            {
                MenuBackColor = Color.FromArgb(255, 255, 255),
                MenuBorder = Color.FromArgb(240, 232, 226),

                MenuItemBorder = Color.Transparent,
                MenuItemPressedBackColor = Color.FromArgb(247, 224, 207),
                MenuItemSelectedBackColor = Color.FromArgb(247, 224, 207),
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
                SeparatorColor = Color.FromArgb(240, 232, 226),
                RoundedCorners = RoundedCorners.Default
            };

            // Repeats the SelectedItemHighlightColor of every data grid set above, (243, 233,
            // 184).
            HighlightColor = Color.FromArgb(243, 233, 184);

            // Mentions reuse the contact-token pairing of link text (145, 73, 37) on (251, 237,
            // 226). The Me variants use (138, 109, 21) on (247, 235, 200) instead.
            ChatMentionForeColor = Color.FromArgb(145, 73, 37);
            ChatMentionBackColor = Color.FromArgb(251, 237, 226);

            ChatMentionMeForeColor = Color.FromArgb(138, 109, 21);
            ChatMentionMeBackColor = Color.FromArgb(247, 235, 200);

            // Reactions use (51, 60, 73) on (237, 227, 220), and the Me variant takes the mention
            // pairing (145, 73, 37) on (251, 237, 226).
            ChatReactionForeColor = Color.FromArgb(51, 60, 73);
            ChatReactionBackColor = Color.FromArgb(237, 227, 220);

            ChatReactionMeForeColor = Color.FromArgb(145, 73, 37);
            ChatReactionMeBackColor = Color.FromArgb(251, 237, 226);

            ChatThreadReplyForeColor = Color.FromArgb(145, 73, 37);

            ChatAddMemberIconColor = Color.FromArgb(174, 96, 56);

            // The new-message separator takes the alert triple (213, 48, 62). Selected messages
            // and date separator lines share (243, 237, 233), and starred messages reuse the
            // information bar fill (255, 246, 217).
            ChatNewMessageSeparatorColor = Color.FromArgb(213, 48, 62);
            ChatSelectedMessageBackColor = Color.FromArgb(243, 237, 233);
            ChatSelectedMessageForeColor = Color.FromArgb(30, 37, 46);
            ChatStarredMessageBackColor = Color.FromArgb(255, 246, 217);
            ChatDateSeparatorLine = Color.FromArgb(243, 237, 233);

            ChatMessageMenuTooltipBackColor = Color.FromArgb(245, 240, 236);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(30, 37, 46);

            ChatMessageMenuItemHoverBackColor = Color.FromArgb(248, 244, 241);

            // Chat corner radii are 8 for the send button and 16 for the thread box, which sits on
            // white with a (240, 232, 226) border.
            ChatMessageSendButtonCornerRadius = 8;

            ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(240, 232, 226);

            // The message menu has a (240, 232, 226) border, a (248, 244, 241) background and (80,
            // 90, 105) text. Date separators below use (243, 237, 233) with that same text tone.
            ChatMessageMenuBorderColor = Color.FromArgb(240, 232, 226);
            ChatMessageMenuBackground = Color.FromArgb(248, 244, 241);
            ChatMessageMenuForeground = Color.FromArgb(80, 90, 105);

            ChatDateSeparatorBackground = Color.FromArgb(243, 237, 233);
            ChatDateSeparatorForeground = Color.FromArgb(80, 90, 105);

            // Conversation summary colors are untinted: a black subject and a (194, 198, 206)
            // border. SummarizeButtonColors below uses that same border in every state.
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

            // The summarize button has transparent fills except on hover, (235, 235, 235),
            // near-black (18, 19, 22) text like the contextual reply buttons, a fixed (194, 198,
            // 206) border in every state, and every invert flag false. Its disabled text, (130,
            // 131, 134), differs from the (154, 163, 175) used by the other button sets.
            SummarizeButtonColors = new CustomButtonColors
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

            AIChatSuggestionBackground = Color.FromArgb(255, 255, 255);
            // Copies ButtonHoverBackColor out of ToolStripColors.ButtonColors, which the tool
            // strip block set to (151, 89, 61), so this property becomes (151, 89, 61). Color is a
            // struct, so the value is copied here, and a later change to the tool strip hover
            // color will not follow it. This line must stay below the ToolStripColors block it
            // reads.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called once every property above has been assigned, with DefaultColorTheme.Instance
            // as its argument, so anything it inspects already holds this theme's final values.
            // Any new theme property should be assigned above this call, not after it.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // The last step: it creates the tool strip renderer from MenuColors as that property
            // stands now and stores it in renderer. Assigning a different MenuColors object after
            // this line would not change the object already handed to the renderer.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
