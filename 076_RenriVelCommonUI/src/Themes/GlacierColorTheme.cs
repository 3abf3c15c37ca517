/*
 * Builds a complete light colour scheme by assigning, in one constructor, every inherited colour,
 * flag and size property of the theme. The class declares no members besides the constructor, so
 * each name set here lives on SerializableColorTheme or higher. Most values are RGB triples passed
 * to Color.FromArgb with three arguments, which gives fully opaque colours, and Color.Transparent
 * (alpha zero) fills many border, outline and background slots. A few values are derived from ones
 * already assigned: the expanded sidebar box header, the AI chat hover background, the toggle
 * colours and the menu renderer. Those steps depend on the order of statements. The constructor
 * ends by calling CheckAllColorsAssigned with the default theme instance and then building the
 * renderer from MenuColors.
 */
namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// A light scheme: IsDarkTheme is false, most surfaces are white or near-white, and the main
    /// text colour is (30, 37, 46). All state lives in inherited members. The same RGB triples
    /// repeat across many properties as literals rather than shared constants, so a palette change
    /// means editing every occurrence.
    /// </summary>
    public class GlacierColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Runs top to bottom once per instance and leaves the object fully populated. Every
        /// composite group (grid, calendar, tree, tab, card, button and menu colours) is a fresh
        /// object created here. Two properties given identical values are therefore still
        /// independent objects that can be edited apart. The last two statements rely on everything
        /// above them having been assigned.
        /// </summary>
        public GlacierColorTheme()
        {
            // Marks the theme as light. The contextual replies group below still fills both its
            // light and its dark button sets, so both stay defined whatever this flag says.
            IsDarkTheme = false;

            // Display name of the theme as a plain string; nothing in this constructor reads it
            // back.
            Name = "Glacier";

            // Header colours for data grids in general. Within each state the Start, Middle and
            // End values are equal, so any gradient drawn across them is a flat fill: white at
            // rest, (247, 249, 250) when hovered, (224, 232, 238) when pressed. The border uses
            // the hovered colour. Sort and select font colours are (43, 98, 141) at rest and
            // lighter values when hovered.
            DataGridHeaderColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors()
            {
                GridHeaderBorder = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderStart = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderEnd = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderHoveredStart = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderPressedStart = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderPressedEnd = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderFontColor = System.Drawing.Color.FromArgb(92, 102, 117),
                GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(43, 98, 141),
                GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(60, 118, 162),
                GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(43, 98, 141),
                GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(50, 109, 156)
            };

            // General data grid colours. The background is (247, 249, 250) and odd rows are (245,
            // 247, 249), only one or two steps apart per channel. Every selected, focused and
            // sub-item Start/End pair is equal, giving flat fills. Active selection uses (216,
            // 234, 247) and inactive selection (233, 238, 243). GridColor is white and
            // UseRoundedCornersForDatagridSelection is true.
            this.DataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors()
            {
                GroupsBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250),
                GroupsBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                GroupsForeground = System.Drawing.Color.FromArgb(92, 102, 117),
                GroupsBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143),
                GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                Background = System.Drawing.Color.FromArgb(247, 249, 250),
                FontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                OddItemBackground = System.Drawing.Color.FromArgb(245, 247, 249),
                SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundStart = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                GridColor = System.Drawing.Color.FromArgb(255, 255, 255),
                AddItemLineColor = System.Drawing.Color.FromArgb(50, 109, 156),
                AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184),
                FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(211, 221, 230)
            };

            // Header colours for the main form's grid. Every value equals the general
            // DataGridHeaderColors above, but this is a separate object, so tuning one header set
            // leaves the other unchanged. To keep them matched, both blocks must be edited.
            MainFormDataGridHeaderColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors()
            {
                GridHeaderBorder = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderStart = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderMiddle = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderEnd = System.Drawing.Color.FromArgb(255, 255, 255),
                GridHeaderHoveredStart = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                GridHeaderPressedStart = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderPressedEnd = System.Drawing.Color.FromArgb(224, 232, 238),
                GridHeaderFontColor = System.Drawing.Color.FromArgb(92, 102, 117),
                GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(43, 98, 141),
                GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(60, 118, 162),
                GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(43, 98, 141),
                GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(50, 109, 156)
            };

            // Main form grid colours. Compared with DataGridColors above, five values differ.
            // GroupsForeground is darker at (70, 80, 95), Background is white, OddItemBackground
            // is (250, 251, 252), GridColor is (224, 232, 238) and FolderNameRSVPBorderColor is
            // Transparent. This is the only one of the three grid sets whose GridColor is not
            // white.
            MainFormDataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors()
            {
                GroupsBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250),
                GroupsBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                GroupsForeground = System.Drawing.Color.FromArgb(70, 80, 95),
                GroupsBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143),
                GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                FontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                OddItemBackground = System.Drawing.Color.FromArgb(250, 251, 252),
                SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundStart = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                GridColor = System.Drawing.Color.FromArgb(224, 232, 238),
                AddItemLineColor = System.Drawing.Color.FromArgb(50, 109, 156),
                AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184),
                FolderNameRSVPBorderColor = System.Drawing.Color.Transparent
            };

            // Sidebar grid colours. They match DataGridColors except that the group rows and the
            // background are white instead of (247, 249, 250). Odd rows keep (245, 247, 249), so
            // in the sidebar they are slightly darker than the white rows around them.
            SidebarDataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors()
            {
                GroupsBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255),
                GroupsBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255),
                GroupsForeground = System.Drawing.Color.FromArgb(92, 102, 117),
                GroupsBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                GroupsItemsCount = System.Drawing.Color.FromArgb(120, 129, 143),
                GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsSelectedForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                FontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                OddItemBackground = System.Drawing.Color.FromArgb(245, 247, 249),
                SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundStart = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(242, 245, 247),
                SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                DisabledItemBorder = System.Drawing.Color.FromArgb(255, 255, 255),
                SelectedItemFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                GridColor = System.Drawing.Color.FromArgb(255, 255, 255),
                AddItemLineColor = System.Drawing.Color.FromArgb(50, 109, 156),
                AddItemLineForeColor = System.Drawing.Color.FromArgb(92, 102, 117),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = System.Drawing.Color.FromArgb(243, 233, 184),
                FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(211, 221, 230)
            };

            // NoItemsImageTintColor is a neutral grey with all three channels at 90, unlike the
            // bluish greys used for the other tints here.
            NoItemsImageTintColor = System.Drawing.Color.FromArgb(90, 90, 90);

            // The snooze font colour reuses (50, 109, 156). That accent also marks selected grid
            // borders, unread markers, checked checkboxes and progress bars in this theme.
            MainFormGridSnoozeFontColor = System.Drawing.Color.FromArgb(50, 109, 156);

            // The conversation count pair is a light fill (242, 245, 247) with the main text
            // colour on top.
            MainFormGridConversationCountBackground = System.Drawing.Color.FromArgb(242, 245, 247);

            MainFormGridConversationCountForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // MainFormGridImageTintColor (61, 70, 84) is darker than
            // MainFormGridHeaderImageTintColor (110, 120, 135), which is set next.
            MainFormGridImageTintColor = System.Drawing.Color.FromArgb(61, 70, 84);

            MainFormGridHeaderImageTintColor = System.Drawing.Color.FromArgb(110, 120, 135);

            // The folder header colour is white, the same as MainFormBackgroundStart and End
            // further down.
            MainFormGridFolderHeader = System.Drawing.Color.FromArgb(255, 255, 255);

            // The four sidebar background values are all (247, 249, 250). The minimised and
            // maximised sidebar therefore look the same, and neither draws a visible gradient. The
            // expanded box header below copies the maximised pair.
            SidebarMinimizedBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250);

            SidebarMinimizedBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250);

            SidebarMaximizedBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250);

            SidebarMaximizedBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250);

            // The add-new-event fore colour uses the lighter accent (60, 118, 162), the same value
            // as FocusedInputControlBorder.
            SidebarCalendarUpperPanelAddNewEventForeColor = System.Drawing.Color.FromArgb(60, 118, 162);

            SidebarContactDetailsCaptionForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // The two settings icon colours are the same (30, 37, 46), so whichever state selects
            // between them shows no change.
            SidebarBoxSettingsIconOverColor = System.Drawing.Color.FromArgb(30, 37, 46);

            SidebarBoxSettingsIconColor = System.Drawing.Color.FromArgb(30, 37, 46);

            // Set to zero, the same value ItemHeaderFontSizeFactor receives further down.
            SidebarBoxHeaderFontSizeFactor = 0;

            SidebarBoxHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46);

            SidebarBoxSubtitleFontColor = System.Drawing.Color.FromArgb(120, 129, 143);

            // Copies the value SidebarMaximizedBackgroundStart holds at this point, so this must
            // stay after that assignment. Moved above it, it would copy whatever the property held
            // before. System.Drawing.Color is a value type, so a later change to the maximised
            // background does not flow into this header colour.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;

            // Same rule for the End colour: it takes (247, 249, 250) from
            // SidebarMaximizedBackgroundEnd here and keeps it.
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

            // Sidebar grid text steps from dark to light: first line (30, 37, 46), second line
            // (80, 90, 105), time (92, 102, 117). The multi-line message colours below repeat the
            // first two and add a lighter third line.
            SidebarGridFirstLineColor = System.Drawing.Color.FromArgb(30, 37, 46);

            SidebarGridSecondLineColor = System.Drawing.Color.FromArgb(80, 90, 105);

            SidebarGridTimeColor = System.Drawing.Color.FromArgb(92, 102, 117);

            // Popup forms are white with equal Start and End, bordered by (227, 234, 239). That is
            // the same light line colour as LightLine, MenuBorder and NotificationWindowBorder.
            PopupFormBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);

            PopupFormBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);

            PopupFormBorder = System.Drawing.Color.FromArgb(227, 234, 239);

            PopupFormForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // The active search box border uses (50, 109, 156), while FocusedInputControlBorder
            // further down uses (60, 118, 162), so the two focus borders differ slightly.
            SearchBoxActiveBorderColor = System.Drawing.Color.FromArgb(50, 109, 156);

            // Three text lines for multi-line message rows, each lighter than the last: (30, 37,
            // 46), (80, 90, 105), (110, 120, 135). The time colour (92, 102, 117) sits between the
            // second and third.
            MessagesMultilineFirstLineColor = System.Drawing.Color.FromArgb(30, 37, 46);

            MessagesMultilineSecondLineColor = System.Drawing.Color.FromArgb(80, 90, 105);

            MessagesMultilineThirdLineColor = System.Drawing.Color.FromArgb(110, 120, 135);

            MessagesMultilineTimeColor = System.Drawing.Color.FromArgb(92, 102, 117);

            // The unread marker uses the accent (50, 109, 156). The unread hover flag colour on
            // the next statement is Transparent.
            MessagesUnreadMarkerColor = System.Drawing.Color.FromArgb(50, 109, 156);

            MessagesHoverFlagUnreadColor = System.Drawing.Color.Transparent;

            // Unread rows get a light fill (241, 248, 252) with equal Start and End.
            // MessagesUnreadForeground is Transparent and UseMessagesUnreadColorsByDefault is
            // false.
            MessagesUnreadBackgroundStart = System.Drawing.Color.FromArgb(241, 248, 252);

            MessagesUnreadBackgroundEnd = System.Drawing.Color.FromArgb(241, 248, 252);

            MessagesUnreadForeground = System.Drawing.Color.Transparent;

            UseMessagesUnreadColorsByDefault = false;

            // Mail body colours: subject in the main text colour, panel and mail background white,
            // body text slightly lighter at (43, 51, 63).
            MailSubject = System.Drawing.Color.FromArgb(30, 37, 46);

            MessagePanelBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            MailBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            MailForeground = System.Drawing.Color.FromArgb(43, 51, 63);

            // Links use (43, 98, 141), the same value as Link, MailHeaderLink and the tree view
            // NodeShowMoreForeground. Visited links are lighter at (116, 150, 177).
            MailLink = System.Drawing.Color.FromArgb(43, 98, 141);

            MailLinkVisited = System.Drawing.Color.FromArgb(116, 150, 177);

            // The anti-phishing bar background is white, matching MailBackground.
            AntiphishingBarBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            // Uses nested object initializers without new for ButtonColors, DarkButtonColors and
            // their Normal and Hover members. By C# rules these set properties on objects the
            // ContextualRepliesColors constructor must already have created; if any were null,
            // this statement would throw NullReferenceException. The light set is white with text
            // (18, 19, 22), and the dark set is (35, 37, 35) with light text. Hover darkens the
            // light fill to (240, 240, 240) and lightens the dark fill to (82, 82, 82).
            this.ContextualRepliesColors = new RenriVel.Common.UI.Themes.ContextualRepliesColors.ContextualRepliesColors()
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = System.Drawing.Color.FromArgb(255, 255, 255),
                        Foreground = System.Drawing.Color.FromArgb(18, 19, 22),
                        Border = System.Drawing.Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = System.Drawing.Color.FromArgb(240, 240, 240),
                        Foreground = System.Drawing.Color.FromArgb(18, 19, 22),
                        Border = System.Drawing.Color.FromArgb(173, 173, 173)
                    }
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = System.Drawing.Color.FromArgb(35, 37, 35),
                        Foreground = System.Drawing.Color.FromArgb(210, 210, 210),
                        Border = System.Drawing.Color.FromArgb(200, 200, 200)
                    },
                    Hover =
                    {
                        Background = System.Drawing.Color.FromArgb(82, 82, 82),
                        Foreground = System.Drawing.Color.FromArgb(227, 227, 227),
                        Border = System.Drawing.Color.FromArgb(227, 227, 227)
                    }
                },
                RoundedCorners = true
            };

            // Mail header block: light fill (242, 245, 247), grey text (92, 102, 117) and the
            // standard link colour. The conversation count background goes from (233, 238, 243) to
            // (221, 229, 236) on hover while its foreground stays (80, 90, 105).
            MailHeaderBackground = System.Drawing.Color.FromArgb(242, 245, 247);

            MailHeaderLink = System.Drawing.Color.FromArgb(43, 98, 141);

            MailHeaderForeground = System.Drawing.Color.FromArgb(92, 102, 117);

            MailHeaderConversationLine = System.Drawing.Color.FromArgb(211, 221, 230);

            MailHeaderConversationCountForeground = System.Drawing.Color.FromArgb(80, 90, 105);

            MailHeaderConversationCountBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            MailHeaderConversationCountForegroundHover = System.Drawing.Color.FromArgb(80, 90, 105);

            MailHeaderConversationCountBackgroundHover = System.Drawing.Color.FromArgb(221, 229, 236);

            // Form headers are Transparent in both active and inactive states, and their
            // foregrounds are the same grey. Active and inactive forms are therefore not told
            // apart by header colour in this theme.
            FormHeader = System.Drawing.Color.Transparent;

            FormHeaderActive = System.Drawing.Color.Transparent;

            FormHeaderForeground = System.Drawing.Color.FromArgb(92, 102, 117);

            FormHeaderActiveForeground = System.Drawing.Color.FromArgb(92, 102, 117);

            // The general form background (247, 249, 250) is the off-white shared with the general
            // grid, sidebar and wizard header. Main forms use white instead, through
            // MainFormBackgroundStart and End below.
            FormBackground = System.Drawing.Color.FromArgb(247, 249, 250);

            FormForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // Caption buttons are transparent with grey text at rest. Hover turns them to (63,
            // 108, 144) with white text, and checked to (42, 92, 132) with white text. Pressed is
            // only (224, 232, 238) with grey text. In every button set in this constructor, a
            // state's invert-image and invert-drop-down-arrow flags are true exactly when its text
            // colour is white; a colour change should keep that pairing.
            FormCaptionButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(187, 203, 217),
                ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = System.Drawing.Color.Transparent,
                ButtonTextColor = System.Drawing.Color.FromArgb(92, 102, 117),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(63, 108, 144),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonBorderColor = System.Drawing.Color.Transparent,
                ButtonBorderHoverColor = System.Drawing.Color.Transparent,
                ButtonBorderPressedColor = System.Drawing.Color.Transparent,
                ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
                ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
                ButtonCheckedBackColor = System.Drawing.Color.FromArgb(42, 92, 132),
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = System.Drawing.Color.FromArgb(224, 232, 238),
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(92, 102, 117),
                ButtonDisabledBackColor = System.Drawing.Color.Transparent,
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // Separate caption button backgrounds. The pressed value equals ButtonPressedBackColor
            // in FormCaptionButtonColors above, but the over and checked values (247, 249, 250)
            // differ from that group's hover and checked back colours. The two sources therefore
            // disagree for those states.
            FormCaptionButtonBackgroundPressed = System.Drawing.Color.FromArgb(224, 232, 238);

            FormCaptionButtonBackgroundOver = System.Drawing.Color.FromArgb(247, 249, 250);

            FormCaptionButtonBackgroundChecked = System.Drawing.Color.FromArgb(247, 249, 250);

            // Send and read mail windows both use a white background.
            SendMailFormBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            ReadMailFormBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            // The main form background is white with equal Start and End. MainFormHeader is white
            // too, while MainFormHeaderActive is Transparent.
            MainFormBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);

            MainFormBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);

            MainFormHeader = System.Drawing.Color.FromArgb(255, 255, 255);

            MainFormHeaderActive = System.Drawing.Color.Transparent;

            // BorderLine (195, 210, 222) is the darkest of the line colours here, followed by
            // DarkLine (211, 221, 230) and LightLine (227, 234, 239). BorderLineActive is
            // Transparent.
            BorderLine = System.Drawing.Color.FromArgb(195, 210, 222);

            BorderLineActive = System.Drawing.Color.Transparent;

            DarkLine = System.Drawing.Color.FromArgb(211, 221, 230);

            LightLine = System.Drawing.Color.FromArgb(227, 234, 239);

            // The general information bar uses fill (255, 246, 217) with text (107, 90, 23). The
            // main form's information bar is plain white with the main text colour.
            InformationBarBackground = System.Drawing.Color.FromArgb(255, 246, 217);

            InformationBarForeground = System.Drawing.Color.FromArgb(107, 90, 23);

            MainFormInformationBarBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            MainFormInformationBarForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // Placeholder text (141, 150, 163) is lighter than Label (92, 102, 117) and darker
            // than LabelDisabled (154, 163, 175).
            PlaceholderText = System.Drawing.Color.FromArgb(141, 150, 163);

            Link = System.Drawing.Color.FromArgb(43, 98, 141);

            FocusedInputControlBorder = System.Drawing.Color.FromArgb(60, 118, 162);

            // FocusedControlBorder is pure black (0, 0, 0). It differs from
            // FocusedInputControlBorder (60, 118, 162) above and from the (195, 210, 222)
            // unfocused input border below.
            FocusedControlBorder = System.Drawing.Color.FromArgb(0, 0, 0);

            UnfocusedInputControlBorder = System.Drawing.Color.FromArgb(195, 210, 222);

            // ItemHeaderFontSizeFactor is zero, the same as SidebarBoxHeaderFontSizeFactor.
            ItemHeaderFontSizeFactor = 0;

            Label = System.Drawing.Color.FromArgb(92, 102, 117);

            LabelDisabled = System.Drawing.Color.FromArgb(154, 163, 175);

            // Editable text boxes are white. Disabled and read-only both use fill (233, 238, 243)
            // with text (92, 102, 117), so those two states look identical here.
            TextBoxBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            TextBoxForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            TextBoxDisabledBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            TextBoxDisabledForeground = System.Drawing.Color.FromArgb(92, 102, 117);

            TextBoxReadOnlyBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            TextBoxReadOnlyForeground = System.Drawing.Color.FromArgb(92, 102, 117);

            // Contact entries in text boxes normally have a light fill (233, 243, 251) with a (50,
            // 109, 156) border. Selected ones switch to white text on (60, 118, 162), with a
            // border of the same colour.
            TextBoxContactForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            TextBoxContactBackground = System.Drawing.Color.FromArgb(233, 243, 251);

            TextBoxContactBorder = System.Drawing.Color.FromArgb(50, 109, 156);

            TextBoxSelectedContactForeground = System.Drawing.Color.FromArgb(255, 255, 255);

            TextBoxSelectedContactBackground = System.Drawing.Color.FromArgb(60, 118, 162);

            TextBoxSelectedContactBorder = System.Drawing.Color.FromArgb(60, 118, 162);

            // The text selection highlight (197, 222, 240) keeps the main text colour, unlike the
            // selected contact, which switches to white text. The same fill is the date picker's
            // hover background.
            TextBoxHighlight = System.Drawing.Color.FromArgb(197, 222, 240);

            TextBoxHighlightText = System.Drawing.Color.FromArgb(30, 37, 46);

            // The radio button colours are created and assigned before any state is edited. The
            // edits below act on the state objects this instance returns. Each state is cast to
            // CustomRadioButtonStateColors to set its four colours, and the cast throws
            // InvalidCastException if a state holds another type.
            CustomRadioButtonColors radioButtonColors = new CustomRadioButtonColors();
            RadioButtonColors = radioButtonColors;

            // Checked has a white fill, no outer border or shadow, and an inner border (50, 109,
            // 156). The checked hover state below only darkens that inner border to (36, 84, 125).
            CustomRadioButtonStateColors radioCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
            radioCheckedColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            radioCheckedColors.Border = System.Drawing.Color.Transparent;
            radioCheckedColors.BorderShadow = System.Drawing.Color.Transparent;
            radioCheckedColors.InnerBorder = System.Drawing.Color.FromArgb(50, 109, 156);

            CustomRadioButtonStateColors radioCheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
            radioCheckedHoverColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            radioCheckedHoverColors.Border = System.Drawing.Color.Transparent;
            radioCheckedHoverColors.BorderShadow = System.Drawing.Color.Transparent;
            radioCheckedHoverColors.InnerBorder = System.Drawing.Color.FromArgb(36, 84, 125);

            // Unchecked has a white fill with border (219, 219, 219) and shadow (229, 229, 229),
            // and no inner border. On hover only the border changes, to (36, 84, 125), the same as
            // the checked hover inner border.
            CustomRadioButtonStateColors radioUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
            radioUncheckedColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            radioUncheckedColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            radioUncheckedColors.BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229);
            radioUncheckedColors.InnerBorder = System.Drawing.Color.Transparent;

            CustomRadioButtonStateColors radioUncheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
            radioUncheckedHoverColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            radioUncheckedHoverColors.Border = System.Drawing.Color.FromArgb(36, 84, 125);
            radioUncheckedHoverColors.BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229);
            radioUncheckedHoverColors.InnerBorder = System.Drawing.Color.Transparent;

            // Disabled checked fills with (188, 188, 188) and keeps an inner border (237, 237,
            // 237). Disabled unchecked below uses (237, 237, 237) for both fill and shadow and has
            // a Transparent inner border.
            CustomRadioButtonStateColors radioDisabledCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
            radioDisabledCheckedColors.Background = System.Drawing.Color.FromArgb(188, 188, 188);
            radioDisabledCheckedColors.Border = System.Drawing.Color.FromArgb(214, 214, 214);
            radioDisabledCheckedColors.BorderShadow = System.Drawing.Color.Transparent;
            radioDisabledCheckedColors.InnerBorder = System.Drawing.Color.FromArgb(237, 237, 237);

            CustomRadioButtonStateColors radioDisabledUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
            radioDisabledUncheckedColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            radioDisabledUncheckedColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            radioDisabledUncheckedColors.BorderShadow = System.Drawing.Color.FromArgb(237, 237, 237);
            radioDisabledUncheckedColors.InnerBorder = System.Drawing.Color.Transparent;

            // Checkbox colours follow the same create, assign, then cast-and-edit pattern as the
            // radio buttons, with InvalidCastException for any state that is not
            // CustomCheckBoxStateColors. Twenty-four states are set: checked, unchecked and
            // indeterminate, each in normal, pressed, hover and disabled form, then the same
            // twelve again as override variants.
            CustomCheckBoxColors checkBoxColors = new CustomCheckBoxColors();
            CheckBoxColors = checkBoxColors;

            // Checked and checked-pressed are identical: fill (50, 109, 156), white checkmark, no
            // border. Hover lightens the fill to (62, 118, 162), whereas indeterminate hover below
            // darkens it to (36, 84, 125).
            CustomCheckBoxStateColors checkedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors;
            checkedColors.Background = System.Drawing.Color.FromArgb(50, 109, 156);
            checkedColors.Border = System.Drawing.Color.Transparent;
            checkedColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors checkedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors;
            checkedPressedColors.Background = System.Drawing.Color.FromArgb(50, 109, 156);
            checkedPressedColors.Border = System.Drawing.Color.Transparent;
            checkedPressedColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors checkedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors;
            checkedHoverColors.Background = System.Drawing.Color.FromArgb(62, 118, 162);
            checkedHoverColors.Border = System.Drawing.Color.Transparent;
            checkedHoverColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            // Disabled checked uses fill (237, 237, 237), border (219, 219, 219) and checkmark
            // (188, 188, 188).
            CustomCheckBoxStateColors checkedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors;
            checkedDisabledColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            checkedDisabledColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            checkedDisabledColors.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);

            // Unchecked states all keep a white fill and a Transparent checkmark, and pressed is
            // identical to normal. Only hover changes, turning the border from (219, 219, 219) to
            // (36, 84, 125).
            CustomCheckBoxStateColors uncheckedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors;
            uncheckedColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            uncheckedColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            uncheckedColors.Checkmark = System.Drawing.Color.Transparent;

            CustomCheckBoxStateColors uncheckedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors;
            uncheckedPressedColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            uncheckedPressedColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            uncheckedPressedColors.Checkmark = System.Drawing.Color.Transparent;

            CustomCheckBoxStateColors uncheckedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors;
            uncheckedHoverColors.Background = System.Drawing.Color.FromArgb(255, 255, 255);
            uncheckedHoverColors.Border = System.Drawing.Color.FromArgb(36, 84, 125);
            uncheckedHoverColors.Checkmark = System.Drawing.Color.Transparent;

            // Disabled unchecked matches disabled checked in fill and border and differs only in
            // the checkmark, which is Transparent here.
            CustomCheckBoxStateColors uncheckedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors;
            uncheckedDisabledColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            uncheckedDisabledColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            uncheckedDisabledColors.Checkmark = System.Drawing.Color.Transparent;

            // Indeterminate states reuse the checked colours except on hover, where the fill goes
            // to (36, 84, 125) instead of (62, 118, 162).
            CustomCheckBoxStateColors indeterminateColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors;
            indeterminateColors.Background = System.Drawing.Color.FromArgb(50, 109, 156);
            indeterminateColors.Border = System.Drawing.Color.Transparent;
            indeterminateColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminatePressedColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors;
            indeterminatePressedColors.Background = System.Drawing.Color.FromArgb(50, 109, 156);
            indeterminatePressedColors.Border = System.Drawing.Color.Transparent;
            indeterminatePressedColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminateHoverColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors;
            indeterminateHoverColors.Background = System.Drawing.Color.FromArgb(36, 84, 125);
            indeterminateHoverColors.Border = System.Drawing.Color.Transparent;
            indeterminateHoverColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminateDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors;
            indeterminateDisabledColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            indeterminateDisabledColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            indeterminateDisabledColors.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);

            // Override variants repeat the twelve states above with another colour family.
            // Checked, pressed and indeterminate fills use (156, 6, 220), and hover uses (105, 1,
            // 149). Unlike normal checked hover, checked-override hover is darker than its resting
            // fill.
            CustomCheckBoxStateColors checkedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors;
            checkedOverrideColors.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            checkedOverrideColors.Border = System.Drawing.Color.Transparent;
            checkedOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors checkedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors;
            checkedPressedOverrideColors.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            checkedPressedOverrideColors.Border = System.Drawing.Color.Transparent;
            checkedPressedOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors checkedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors;
            checkedHoverOverrideColors.Background = System.Drawing.Color.FromArgb(105, 1, 149);
            checkedHoverOverrideColors.Border = System.Drawing.Color.Transparent;
            checkedHoverOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            // Disabled override states repeat the non-override disabled colours exactly, so a
            // disabled box looks the same with or without override.
            CustomCheckBoxStateColors checkedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors;
            checkedDisabledOverrideColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            checkedDisabledOverrideColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            checkedDisabledOverrideColors.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);

            // Unchecked override states are not white: the fill is (239, 199, 255) with a (156, 6,
            // 220) border, and pressed is identical. Hover darkens only the border, to (105, 1,
            // 149).
            CustomCheckBoxStateColors uncheckedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors;
            uncheckedOverrideColors.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            uncheckedOverrideColors.Border = System.Drawing.Color.FromArgb(156, 6, 220);
            uncheckedOverrideColors.Checkmark = System.Drawing.Color.Transparent;

            CustomCheckBoxStateColors uncheckedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors;
            uncheckedPressedOverrideColors.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            uncheckedPressedOverrideColors.Border = System.Drawing.Color.FromArgb(156, 6, 220);
            uncheckedPressedOverrideColors.Checkmark = System.Drawing.Color.Transparent;

            CustomCheckBoxStateColors uncheckedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors;
            uncheckedHoverOverrideColors.Background = System.Drawing.Color.FromArgb(239, 199, 255);
            uncheckedHoverOverrideColors.Border = System.Drawing.Color.FromArgb(105, 1, 149);
            uncheckedHoverOverrideColors.Checkmark = System.Drawing.Color.Transparent;

            CustomCheckBoxStateColors uncheckedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors;
            uncheckedDisabledOverrideColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            uncheckedDisabledOverrideColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            uncheckedDisabledOverrideColors.Checkmark = System.Drawing.Color.Transparent;

            // Indeterminate override matches checked override in every state, hover included at
            // (105, 1, 149).
            CustomCheckBoxStateColors indeterminateOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors;
            indeterminateOverrideColors.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            indeterminateOverrideColors.Border = System.Drawing.Color.Transparent;
            indeterminateOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminatePressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors;
            indeterminatePressedOverrideColors.Background = System.Drawing.Color.FromArgb(156, 6, 220);
            indeterminatePressedOverrideColors.Border = System.Drawing.Color.Transparent;
            indeterminatePressedOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminateHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors;
            indeterminateHoverOverrideColors.Background = System.Drawing.Color.FromArgb(105, 1, 149);
            indeterminateHoverOverrideColors.Border = System.Drawing.Color.Transparent;
            indeterminateHoverOverrideColors.Checkmark = System.Drawing.Color.FromArgb(255, 255, 255);

            CustomCheckBoxStateColors indeterminateDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors;
            indeterminateDisabledOverrideColors.Background = System.Drawing.Color.FromArgb(237, 237, 237);
            indeterminateDisabledOverrideColors.Border = System.Drawing.Color.FromArgb(219, 219, 219);
            indeterminateDisabledOverrideColors.Checkmark = System.Drawing.Color.FromArgb(188, 188, 188);

            // Toggle colours are created and assigned, then filled by ReadFromCheckBoxColors from
            // the finished checkbox set. The call must stay after every checkbox state edit above.
            // A checkbox change placed after it is not guaranteed to reach the toggles, and if the
            // method copies values it will not.
            CustomToggleColors toggleColors = new CustomToggleColors();
            ToggleColors = toggleColors;
            toggleColors.ReadFromCheckBoxColors(checkBoxColors);

            // Both main form splitter line flags are on.
            ShowMainFormVerticalSplitterLines = true;

            ShowMainFormHorizontalTopLine = true;

            // Group headers use fill (242, 245, 247) with main text. Wizard headers below use the
            // off-white (247, 249, 250).
            GroupHeaderBackground = System.Drawing.Color.FromArgb(242, 245, 247);

            GroupHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            WizardHeaderBackground = System.Drawing.Color.FromArgb(247, 249, 250);

            WizardHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            // General tree view colours on white. Selection is a flat (216, 234, 247) fill with a
            // (50, 109, 156) border, and inactive selection is (233, 238, 243) with a Transparent
            // border. Item text stays (30, 37, 46) in all states, and first-level items use (26,
            // 64, 95). Item images use (50, 109, 156), except inactive selected ones at (110, 120,
            // 135).
            this.TreeViewColors = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors()
            {
                FirstLevelForeground = System.Drawing.Color.FromArgb(26, 64, 95),
                Foreground = System.Drawing.Color.FromArgb(30, 37, 46),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedItemForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedInactiveItemBorder = System.Drawing.Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = System.Drawing.Color.FromArgb(43, 98, 141),
                UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109),
                ItemImageColor = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedItemImageColor = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(110, 120, 135)
            };

            // The main form tree view matches TreeViewColors except that Background is (247, 249,
            // 250) instead of white. It is a separate object, so both blocks must be edited to
            // stay matched.
            MainFormTreeViewColors = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors()
            {
                FirstLevelForeground = System.Drawing.Color.FromArgb(26, 64, 95),
                Foreground = System.Drawing.Color.FromArgb(30, 37, 46),
                Background = System.Drawing.Color.FromArgb(247, 249, 250),
                SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedItemForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(216, 234, 247),
                SelectedItemBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                SelectedInactiveItemBorder = System.Drawing.Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = System.Drawing.Color.FromArgb(43, 98, 141),
                UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109),
                ItemImageColor = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedItemImageColor = System.Drawing.Color.FromArgb(50, 109, 156),
                SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(110, 120, 135)
            };

            // Attachment chips have an off-white fill and a (211, 221, 230) border. When selected
            // they use a (60, 118, 162) fill, white text and a (92, 102, 117) border. The inactive
            // arrows are (120, 129, 143).
            AttachmentCornerRadius = 100;

            AttachmentBackground = System.Drawing.Color.FromArgb(247, 249, 250);

            AttachmentBorder = System.Drawing.Color.FromArgb(211, 221, 230);

            AttachmentSelectedBorder = System.Drawing.Color.FromArgb(92, 102, 117);

            AttachmentSelectedBackground = System.Drawing.Color.FromArgb(60, 118, 162);

            AttachmentsInactiveArrows = System.Drawing.Color.FromArgb(120, 129, 143);

            AttachmentText = System.Drawing.Color.FromArgb(30, 37, 46);

            AttachmentSelectedText = System.Drawing.Color.FromArgb(255, 255, 255);

            // Message detail attachments repeat the attachment values one for one, radius
            // included. They are separate properties, though, so they can drift apart if only one
            // set is edited.
            MessageDetailAttachmentCornerRadius = 100;

            MessageDetailAttachmentBorder = System.Drawing.Color.FromArgb(211, 221, 230);

            MessageDetailAttachmentSelectedBorder = System.Drawing.Color.FromArgb(92, 102, 117);

            MessageDetailAttachmentSelectedBackground = System.Drawing.Color.FromArgb(60, 118, 162);

            MessageDetailAttachmentText = System.Drawing.Color.FromArgb(30, 37, 46);

            MessageDetailAttachmentSelectedText = System.Drawing.Color.FromArgb(255, 255, 255);

            MessageDetailAttachmentBackground = System.Drawing.Color.FromArgb(247, 249, 250);

            // CategoryCornerRadius shares the value 100 with the attachment radii and
            // RecentDotCornerRadius.
            CategoryCornerRadius = 100;

            // Notification window icons are (92, 102, 117), and the over colour is the main text
            // colour.
            NotificationWindowHeaderIconColor = System.Drawing.Color.FromArgb(92, 102, 117);

            NotificationWindowHeaderIconOverColor = System.Drawing.Color.FromArgb(30, 37, 46);

            NotificationWindowHeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            NotificationWindowForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            NotificationWindowGrayText = System.Drawing.Color.FromArgb(80, 90, 105);

            // The notification window has a white body and an off-white header, each with equal
            // Start and End. The gradient angle of 0 set below therefore has no visible effect on
            // either.
            NotificationWindowBackgroundStart = System.Drawing.Color.FromArgb(255, 255, 255);

            NotificationWindowBackgroundEnd = System.Drawing.Color.FromArgb(255, 255, 255);

            NotificationWindowHeaderStart = System.Drawing.Color.FromArgb(247, 249, 250);

            NotificationWindowHeaderEnd = System.Drawing.Color.FromArgb(247, 249, 250);

            // The header border is Transparent, while the window border uses the light line colour
            // (227, 234, 239).
            NotificationWindowHeaderBorder = System.Drawing.Color.Transparent;

            NotificationWindowBorder = System.Drawing.Color.FromArgb(227, 234, 239);

            NotificationWindowBackgroundGradientAngle = 0;

            NotificationWindowUseRoundedCorners = true;

            // For both the normal and warning unread counts, background and outline are
            // Transparent, so only the foreground is opaque. The normal foreground is (50, 109,
            // 156) and the warning foreground is (213, 48, 62).
            UnreadCountBackground = System.Drawing.Color.Transparent;

            UnreadCountWarningBackground = System.Drawing.Color.Transparent;

            UnreadCountForeground = System.Drawing.Color.FromArgb(50, 109, 156);

            UnreadCountWarningForeground = System.Drawing.Color.FromArgb(213, 48, 62);

            UnreadCountOutline = System.Drawing.Color.Transparent;

            UnreadCountWarningOutline = System.Drawing.Color.Transparent;

            // The account warning hover colour (216, 148, 37) is lighter than the base (199, 126,
            // 12).
            AccountWarning = System.Drawing.Color.FromArgb(199, 126, 12);

            AccountWarningHover = System.Drawing.Color.FromArgb(216, 148, 37);

            // Recent items use (213, 48, 62) for the count text and the dot, the same value as the
            // current-time line, the dragged-task pointer and the new-message separator. Their
            // backgrounds and outlines are Transparent.
            RecentCountForeground = System.Drawing.Color.FromArgb(213, 48, 62);

            RecentCountBackground = System.Drawing.Color.Transparent;

            RecentCountOutline = System.Drawing.Color.Transparent;

            RecentDotBackground = System.Drawing.Color.FromArgb(213, 48, 62);

            RecentDotOutline = System.Drawing.Color.Transparent;

            // RecentDotCornerRadius is 100. The category tab badge values follow directly.
            RecentDotCornerRadius = 100;
            // The recent badge text is (213, 48, 62) and the unread badge text is the main text
            // colour. Both sit on (221, 229, 236) with no outline and corner radius 4. Both
            // vertical offset percentages are 50, and the badge font size percentage is 80.
            CategoryTabRecentCountBadgeForeground = System.Drawing.Color.FromArgb(213, 48, 62);

            CategoryTabUnreadCountBadgeForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            CategoryTabRecentCountBadgeBackground = System.Drawing.Color.FromArgb(221, 229, 236);

            CategoryTabUnreadCountBadgeBackground = System.Drawing.Color.FromArgb(221, 229, 236);

            CategoryTabRecentCountBadgeOutline = System.Drawing.Color.Transparent;

            CategoryTabUnreadCountBadgeOutline = System.Drawing.Color.Transparent;

            CategoryTabRecentCountBadgeCornerRadius = 4;

            CategoryTabUnreadCountBadgeCornerRadius = 4;

            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;

            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;

            CategoryTabCountBadgeFontSizePercentage = 80;

            // Category tab dots: recent in (213, 48, 62), unread in (50, 109, 156), no outlines,
            // corner radius 100 each, diameter 5, both vertical offsets 50.
            CategoryTabRecentDotBackground = System.Drawing.Color.FromArgb(213, 48, 62);

            CategoryTabUnreadDotBackground = System.Drawing.Color.FromArgb(50, 109, 156);

            CategoryTabRecentDotOutline = System.Drawing.Color.Transparent;

            CategoryTabUnreadDotOutline = System.Drawing.Color.Transparent;

            CategoryTabRecentDotCornerRadius = 100;

            CategoryTabUnreadDotCornerRadius = 100;

            CategoryTabDotDiameter = 5;

            CategoryTabRecentDotVerticalOffsetPercentage = 50;

            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // Widget header Start and End, background Start and End and border are all (224, 232,
            // 238). WidgetHeaderFontColorLight is that same value, so WidgetHeaderFontColorDark
            // (51, 60, 73) is the only widget font colour that differs from the fill.
            WidgetHeaderStart = System.Drawing.Color.FromArgb(224, 232, 238);

            WidgetHeaderEnd = System.Drawing.Color.FromArgb(224, 232, 238);

            WidgetHeaderFontColorDark = System.Drawing.Color.FromArgb(51, 60, 73);

            WidgetHeaderFontColorLight = System.Drawing.Color.FromArgb(224, 232, 238);

            WidgetBackgroundStart = System.Drawing.Color.FromArgb(224, 232, 238);

            WidgetBackgroundEnd = System.Drawing.Color.FromArgb(224, 232, 238);

            WidgetBorder = System.Drawing.Color.FromArgb(224, 232, 238);

            // Calendar colours. Headers use flat off-white fills, with today's header at (233,
            // 238, 243). Working hours are white and non-working hours off-white. GridStrongLine,
            // GridVeryLightLine and GridDarkLine all share (227, 234, 239), so only GridLightLine
            // (242, 245, 247) differs. Event and invitation borders are rendered, and event
            // gradients and transparency are off.
            this.CalendarColors = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors()
            {
                AllDayBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250),
                HeaderBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(233, 238, 243),
                TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                HoursBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                MainNavigationBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                MainNavigationForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                HeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                SubheaderBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                WorkingHoursBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = System.Drawing.Color.FromArgb(247, 249, 250),
                AllDayFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                HoursFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedDayBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                GridStrongLine = System.Drawing.Color.FromArgb(227, 234, 239),
                GridLightLine = System.Drawing.Color.FromArgb(242, 245, 247),
                GridVeryLightLine = System.Drawing.Color.FromArgb(227, 234, 239),
                GridDarkLine = System.Drawing.Color.FromArgb(227, 234, 239),
                MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = System.Drawing.Color.Transparent,
                MonthViewDayHeaderEnd = System.Drawing.Color.Transparent,
                EvenMonthBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderBorder = System.Drawing.Color.FromArgb(195, 210, 222),
                CurrentTimeLine = System.Drawing.Color.FromArgb(213, 48, 62),
                SelectedEventBorder = System.Drawing.Color.FromArgb(30, 37, 46),
                InvitationBorder = System.Drawing.Color.FromArgb(224, 232, 238),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TodayLinkColor = System.Drawing.Color.FromArgb(43, 98, 141),
                MoreEventsLinkColor = System.Drawing.Color.FromArgb(43, 98, 141),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(236, 241, 245),
                AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(30, 37, 46)
            };

            // The sidebar calendar repeats every CalendarColors value above in a separate object,
            // so editing one block does not change the other.
            SidebarCalendarColors = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors()
            {
                AllDayBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderBackgroundStart = System.Drawing.Color.FromArgb(247, 249, 250),
                HeaderBackgroundEnd = System.Drawing.Color.FromArgb(247, 249, 250),
                TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(233, 238, 243),
                TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(233, 238, 243),
                HoursBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                MainNavigationBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                MainNavigationForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                HeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                TodayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                SubheaderBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                WorkingHoursBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                NonWorkingHoursBackground = System.Drawing.Color.FromArgb(247, 249, 250),
                AllDayFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                HoursFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                SelectedDayBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                GridStrongLine = System.Drawing.Color.FromArgb(227, 234, 239),
                GridLightLine = System.Drawing.Color.FromArgb(242, 245, 247),
                GridVeryLightLine = System.Drawing.Color.FromArgb(227, 234, 239),
                GridDarkLine = System.Drawing.Color.FromArgb(227, 234, 239),
                MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(141, 150, 163),
                MonthViewTodayBorder = System.Drawing.Color.FromArgb(50, 109, 156),
                MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MonthViewDayHeaderStart = System.Drawing.Color.Transparent,
                MonthViewDayHeaderEnd = System.Drawing.Color.Transparent,
                EvenMonthBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderBorder = System.Drawing.Color.FromArgb(195, 210, 222),
                CurrentTimeLine = System.Drawing.Color.FromArgb(213, 48, 62),
                SelectedEventBorder = System.Drawing.Color.FromArgb(30, 37, 46),
                InvitationBorder = System.Drawing.Color.FromArgb(224, 232, 238),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TodayLinkColor = System.Drawing.Color.FromArgb(43, 98, 141),
                MoreEventsLinkColor = System.Drawing.Color.FromArgb(43, 98, 141),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(236, 241, 245),
                AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(30, 37, 46)
            };

            // Date picker calendar: white background, a (50, 109, 156) today cell with white text,
            // and a (227, 234, 239) selection whose border matches its fill. Hover uses (197, 222,
            // 240), the same as TextBoxHighlight.
            DateTimePickerCalendarColors = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors()
            {
                Arrow = System.Drawing.Color.FromArgb(70, 80, 95),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                Foreground = System.Drawing.Color.FromArgb(30, 37, 46),
                HeaderForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                HigherViewHeaderForeground = System.Drawing.Color.FromArgb(43, 98, 141),
                HoverBackground = System.Drawing.Color.FromArgb(197, 222, 240),
                InactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95),
                SelectionBackground = System.Drawing.Color.FromArgb(227, 234, 239),
                SelectionBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                SelectionForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                TodayBackground = System.Drawing.Color.FromArgb(50, 109, 156),
                TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255),
                TodayLinkForeground = System.Drawing.Color.FromArgb(43, 98, 141)
            };

            // The sidebar date selector matches the date picker except for the off-white
            // background and a lighter header foreground, (70, 80, 95).
            SidebarDateSelectorColors = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors()
            {
                Arrow = System.Drawing.Color.FromArgb(70, 80, 95),
                Background = System.Drawing.Color.FromArgb(247, 249, 250),
                Foreground = System.Drawing.Color.FromArgb(30, 37, 46),
                HeaderForeground = System.Drawing.Color.FromArgb(70, 80, 95),
                HigherViewHeaderForeground = System.Drawing.Color.FromArgb(43, 98, 141),
                HoverBackground = System.Drawing.Color.FromArgb(197, 222, 240),
                InactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95),
                SelectionBackground = System.Drawing.Color.FromArgb(227, 234, 239),
                SelectionBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                SelectionForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                TodayBackground = System.Drawing.Color.FromArgb(50, 109, 156),
                TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255),
                TodayLinkForeground = System.Drawing.Color.FromArgb(43, 98, 141)
            };

            // The calendar task header is off-white, and the dragged task pointer uses (213, 48,
            // 62).
            CalendarTasksHeaderBackground = System.Drawing.Color.FromArgb(247, 249, 250);

            CalendarTasksDraggedTaskPointer = System.Drawing.Color.FromArgb(213, 48, 62);

            // The date selector's selection border and both selection fill ends are (227, 234,
            // 239), matching the month calendar selection above. Rounded corners are on.
            DateSelectorForeground = System.Drawing.Color.FromArgb(30, 37, 46);

            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = System.Drawing.Color.FromArgb(211, 221, 230);

            DateSelectorWeekNumbers = System.Drawing.Color.FromArgb(92, 102, 117);

            DateSelectorInactiveForeground = System.Drawing.Color.FromArgb(70, 80, 95);

            DateSelectorSelectionBorder = System.Drawing.Color.FromArgb(227, 234, 239);

            DateSelectorSelectionBackgroundStart = System.Drawing.Color.FromArgb(227, 234, 239);

            DateSelectorSelectionBackgroundEnd = System.Drawing.Color.FromArgb(227, 234, 239);

            UseRoundedCornersForDateSelector = true;

            // Business card and attachment card colours are identical. Cards are white with (211,
            // 221, 230) borders, and selected cards are (216, 234, 247) with a (60, 118, 162)
            // border. Inactive selection is (233, 238, 243), and there is no horizontal line.
            BusinessCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors()
            {
                CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                CardsBorder = System.Drawing.Color.FromArgb(211, 221, 230),
                CardsSelectedBorder = System.Drawing.Color.FromArgb(60, 118, 162),
                CardsSelectedBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(233, 238, 243),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = System.Drawing.Color.Transparent
            };

            AttachmentCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors()
            {
                CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                CardsBorder = System.Drawing.Color.FromArgb(211, 221, 230),
                CardsSelectedBorder = System.Drawing.Color.FromArgb(60, 118, 162),
                CardsSelectedBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(233, 238, 243),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = System.Drawing.Color.Transparent
            };

            // General cards drop the card border (Transparent) but otherwise match the business
            // cards.
            CardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors()
            {
                CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                CardsBorder = System.Drawing.Color.Transparent,
                CardsSelectedBorder = System.Drawing.Color.FromArgb(60, 118, 162),
                CardsSelectedBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(233, 238, 243),
                Background = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsBackground = System.Drawing.Color.FromArgb(255, 255, 255),
                CardsHorizontalLine = System.Drawing.Color.Transparent
            };

            // Wizard cards reverse the layering: the background is (233, 238, 243) and the cards
            // themselves are Transparent. An unselected card therefore shows the background fill.
            WizardCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors()
            {
                CardsForeground = System.Drawing.Color.FromArgb(30, 37, 46),
                CardsBorder = System.Drawing.Color.Transparent,
                CardsSelectedBorder = System.Drawing.Color.FromArgb(60, 118, 162),
                CardsSelectedBackground = System.Drawing.Color.FromArgb(216, 234, 247),
                CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(233, 238, 243),
                Background = System.Drawing.Color.FromArgb(233, 238, 243),
                CardsBackground = System.Drawing.Color.Transparent,
                CardsHorizontalLine = System.Drawing.Color.Transparent
            };

            // Contacts selector items sit on (224, 232, 238) with text (110, 120, 135), the same
            // grey as the selector foreground, over a Transparent background.
            ContactsSelectorItemBackground = System.Drawing.Color.FromArgb(224, 232, 238);

            ContactsSelectorItemForeground = System.Drawing.Color.FromArgb(110, 120, 135);

            ContactsSelectorForeground = System.Drawing.Color.FromArgb(110, 120, 135);

            ContactsSelectorBackground = System.Drawing.Color.Transparent;

            // Infinite and normal progress both fill with (50, 109, 156). Their tracks differ:
            // (224, 232, 238) for infinite and (233, 238, 243) for normal.
            ProgressBarInfiniteProgress = System.Drawing.Color.FromArgb(50, 109, 156);

            ProgressBarInfiniteProgressBackground = System.Drawing.Color.FromArgb(224, 232, 238);

            ProgressBarProgress = System.Drawing.Color.FromArgb(50, 109, 156);

            ProgressBarBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            // The spinning wheel also uses (50, 109, 156).
            SpinningWheelForeground = System.Drawing.Color.FromArgb(50, 109, 156);

            // UseSystemScrollbar is false. The thumb colour darkens from (195, 210, 222) to (154,
            // 163, 175) on hover.
            UseSystemScrollbar = false;

            ScrollbarThumb = System.Drawing.Color.FromArgb(195, 210, 222);

            ScrollbarThumbHover = System.Drawing.Color.FromArgb(154, 163, 175);

            // The slider has a dark thumb (30, 37, 46) and a (50, 109, 156) bar over a (154, 163,
            // 175) track.
            SliderThumb = System.Drawing.Color.FromArgb(30, 37, 46);

            SliderBarBackground = System.Drawing.Color.FromArgb(154, 163, 175);

            SliderBar = System.Drawing.Color.FromArgb(50, 109, 156);

            // Tab pages use main text on white.
            TabPageForeColor = System.Drawing.Color.FromArgb(30, 37, 46);

            TabPageBackColor = System.Drawing.Color.FromArgb(255, 255, 255);

            // Active and hovered tabs share (50, 109, 156) text and the same underline colour, and
            // inactive tabs use the main text colour. All tab fills and borders are Transparent,
            // and TabSpace is 6.
            this.TabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors()
            {
                TabForeColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabBackColor = System.Drawing.Color.Transparent,
                TabInactiveForeColor = System.Drawing.Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = System.Drawing.Color.Transparent,
                TabHoverForeColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabHoverBackColor = System.Drawing.Color.Transparent,
                TabUnderlineColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabBorderColor = System.Drawing.Color.Transparent,
                TabSpace = 6
            };

            // Sidebar tabs repeat TabColors exactly in a separate object.
            SidebarTabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors()
            {
                TabForeColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabBackColor = System.Drawing.Color.Transparent,
                TabInactiveForeColor = System.Drawing.Color.FromArgb(30, 37, 46),
                TabInactiveBackColor = System.Drawing.Color.Transparent,
                TabHoverForeColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabHoverBackColor = System.Drawing.Color.Transparent,
                TabUnderlineColor = System.Drawing.Color.FromArgb(50, 109, 156),
                TabBorderColor = System.Drawing.Color.Transparent,
                TabSpace = 6
            };

            // The account wizard box header, border and background are all (233, 238, 243),
            // collapsed and expanded alike, so expanding changes no colour. Icons are (110, 120,
            // 135) and spacing is 8.
            AccountWizardBoxHeaderCollapsed = System.Drawing.Color.FromArgb(233, 238, 243);

            AccountWizardBoxHeaderExpanded = System.Drawing.Color.FromArgb(233, 238, 243);

            AccountWizardBoxBorderCollapsed = System.Drawing.Color.FromArgb(233, 238, 243);

            AccountWizardBoxBorderExpanded = System.Drawing.Color.FromArgb(233, 238, 243);

            AccountWizardBoxBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            AccountWizardBoxHeaderIconColor = System.Drawing.Color.FromArgb(110, 120, 135);

            AccountWizardBoxSpacing = 8;

            // The popup fill is (221, 229, 236) with main text. These are different properties
            // from the white PopupForm colours above.
            PopupBackground = System.Drawing.Color.FromArgb(221, 229, 236);

            PopupText = System.Drawing.Color.FromArgb(30, 37, 46);

            // RoundedCornersRadius is 8, the same value as the chat send button radius further
            // down.
            RoundedCornersRadius = 8;

            // Tool strip colours follow the create, assign, cast-and-edit pattern. ButtonColors,
            // HighlightedButtonColors and UnderlinedButtonColors are each cast to a concrete
            // class, and a mismatch throws InvalidCastException here.
            // AIChatSuggestionHoverBackground near the end reads ButtonColors through
            // this.ToolStripColors, so this assignment must stay ahead of it.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors toolStripColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors();
            this.ToolStripColors = toolStripColors;

            // Regular tool strip buttons have a light fill (233, 243, 251) with a (208, 227, 241)
            // border at rest. Hover gives (63, 108, 144) with white text, checked gives (42, 92,
            // 132), and pressed gives (36, 84, 125) with white text. Unlike the caption and
            // general buttons, pressed is dark here, so the pressed invert flags are true.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors toolStripButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)toolStripColors.ButtonColors;
            toolStripButtonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(208, 227, 241);
            toolStripButtonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(60, 118, 162);
            toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent;
            toolStripButtonColors.ButtonInvertDropDownArrow = false;
            toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(233, 243, 251);
            toolStripButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            // AIChatSuggestionHoverBackground copies this hover colour, (63, 108, 144), at the end
            // of the constructor. Changing it here changes that value too, provided the property
            // returns this same object.
            toolStripButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(63, 108, 144);
            toolStripButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(208, 227, 241);
            toolStripButtonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripButtonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(60, 118, 162);
            toolStripButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(154, 163, 175);
            toolStripButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(42, 92, 132);
            toolStripButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDisabledBackColor = System.Drawing.Color.Transparent;
            toolStripButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            toolStripButtonColors.ButtonInvertImage = false;
            toolStripButtonColors.ButtonCheckedInvertImage = true;
            toolStripButtonColors.ButtonPressedInvertImage = true;
            toolStripButtonColors.ButtonHoverInvertImage = true;
            toolStripButtonColors.ButtonDisabledInvertImage = false;

            // Highlighted tool strip buttons are (50, 109, 156) with white text at rest, so their
            // invert flags are already true in the normal state. Only the disabled state, with
            // fill (154, 191, 218) and grey text, keeps them false. HighlightedButtonColors
            // further down holds the same values in its own object.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors toolStripHighlightedButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)toolStripColors.HighlightedButtonColors;
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripHighlightedButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(50, 109, 156);
            toolStripHighlightedButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(68, 109, 141);
            toolStripHighlightedButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonBorderColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderHoverColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderPressedColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.Transparent;
            toolStripHighlightedButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(47, 93, 128);
            toolStripHighlightedButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonPressedBackColor = System.Drawing.Color.FromArgb(36, 84, 125);
            toolStripHighlightedButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDisabledBackColor = System.Drawing.Color.FromArgb(154, 191, 218);
            toolStripHighlightedButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            toolStripHighlightedButtonColors.ButtonInvertImage = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

            // Underlined tool strip buttons draw no fill, border or split line in any state. Only
            // the underline changes, from Transparent at rest to (60, 118, 162) on hover, checked
            // and pressed. Text stays dark in every state, so every invert flag is false.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors toolStripUnderlinedButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
            toolStripUnderlinedButtonColors.ButtonUnderline = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonHoverUnderline = System.Drawing.Color.FromArgb(60, 118, 162);
            toolStripUnderlinedButtonColors.ButtonCheckedUnderline = System.Drawing.Color.FromArgb(60, 118, 162);
            toolStripUnderlinedButtonColors.ButtonPressedUnderline = System.Drawing.Color.FromArgb(60, 118, 162);
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;
            toolStripUnderlinedButtonColors.ButtonBackColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            toolStripUnderlinedButtonColors.ButtonHoverBackColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            toolStripUnderlinedButtonColors.ButtonBorderColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderHoverColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderPressedColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonCheckedBackColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            toolStripUnderlinedButtonColors.ButtonPressedBackColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46);
            toolStripUnderlinedButtonColors.ButtonDisabledBackColor = System.Drawing.Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175);
            toolStripUnderlinedButtonColors.ButtonInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonPressedInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonHoverInvertImage = false;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

            // The separator colour equals DarkLine (211, 221, 230) and is set directly on the tool
            // strip object rather than through a button group.
            toolStripColors.SeparatorColor = System.Drawing.Color.FromArgb(211, 221, 230);

            // Sidebar selector buttons share the underline colours of the underlined tool strip
            // buttons but add fills. Hover is (63, 108, 144) and checked is (42, 92, 132), both
            // with white text and inverted images. Pressed is (224, 232, 238) with (60, 118, 162)
            // text.
            SidebarSelectorButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors()
            {
                ButtonUnderline = System.Drawing.Color.Transparent,
                ButtonHoverUnderline = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonCheckedUnderline = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonPressedUnderline = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = System.Drawing.Color.Transparent,
                ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(63, 108, 144),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonBorderColor = System.Drawing.Color.Transparent,
                ButtonBorderHoverColor = System.Drawing.Color.Transparent,
                ButtonBorderPressedColor = System.Drawing.Color.Transparent,
                ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
                ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
                ButtonCheckedBackColor = System.Drawing.Color.FromArgb(42, 92, 132),
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = System.Drawing.Color.FromArgb(224, 232, 238),
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonDisabledBackColor = System.Drawing.Color.Transparent,
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // General buttons have a (221, 229, 236) fill with a (195, 210, 222) border at rest,
            // and the same hover and checked colours as the caption buttons. Pressed is a light
            // (219, 227, 234) with dark text, and disabled is (242, 245, 247).
            ButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(187, 203, 217),
                ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = System.Drawing.Color.FromArgb(221, 229, 236),
                ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(63, 108, 144),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonBorderColor = System.Drawing.Color.FromArgb(195, 210, 222),
                ButtonBorderHoverColor = System.Drawing.Color.Transparent,
                ButtonBorderPressedColor = System.Drawing.Color.Transparent,
                ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
                ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
                ButtonCheckedBackColor = System.Drawing.Color.FromArgb(42, 92, 132),
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = System.Drawing.Color.FromArgb(219, 227, 234),
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                ButtonDisabledBackColor = System.Drawing.Color.FromArgb(242, 245, 247),
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // General highlighted buttons equal the highlighted tool strip buttons in every value,
            // but in a separate object. Both blocks must change together to stay matched.
            HighlightedButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(36, 84, 125),
                ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(36, 84, 125),
                ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = System.Drawing.Color.FromArgb(50, 109, 156),
                ButtonTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(68, 109, 141),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonBorderColor = System.Drawing.Color.Transparent,
                ButtonBorderHoverColor = System.Drawing.Color.Transparent,
                ButtonBorderPressedColor = System.Drawing.Color.Transparent,
                ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
                ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
                ButtonCheckedBackColor = System.Drawing.Color.FromArgb(47, 93, 128),
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = System.Drawing.Color.FromArgb(36, 84, 125),
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDisabledBackColor = System.Drawing.Color.FromArgb(154, 191, 218),
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Option selector buttons use the base button class, so this initializer sets no split
            // line or drop-down arrow values. Hover, checked and pressed all turn to dark fills
            // with white text, so those three invert-image flags are true. The border switches
            // from (195, 210, 222) to (60, 118, 162) in those states.
            OptionSelectorButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonBaseColors()
            {
                ButtonBackColor = System.Drawing.Color.Transparent,
                ButtonTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(63, 108, 144),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonBorderColor = System.Drawing.Color.FromArgb(195, 210, 222),
                ButtonBorderHoverColor = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonBorderPressedColor = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(60, 118, 162),
                ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
                ButtonCheckedBackColor = System.Drawing.Color.FromArgb(42, 92, 132),
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = System.Drawing.Color.FromArgb(50, 109, 156),
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
                ButtonDisabledBackColor = System.Drawing.Color.Transparent,
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // The context menu is white with a light border. Pressed and selected items are both
            // (216, 234, 247) with main text, and checked items are (235, 235, 235). Every invert
            // flag is off, since no menu state uses white text. The renderer built at the end of
            // the constructor is given this object, so it must be assigned first.
            MenuColors = new RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors()
            {
                MenuBackColor = System.Drawing.Color.FromArgb(255, 255, 255),
                MenuBorder = System.Drawing.Color.FromArgb(227, 234, 239),
                MenuItemBorder = System.Drawing.Color.Transparent,
                MenuItemPressedBackColor = System.Drawing.Color.FromArgb(216, 234, 247),
                MenuItemSelectedBackColor = System.Drawing.Color.FromArgb(216, 234, 247),
                MenuItemTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MenuItemDisabledTextColor = System.Drawing.Color.FromArgb(154, 163, 175),
                MenuItemPressedTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MenuItemSelectedTextColor = System.Drawing.Color.FromArgb(30, 37, 46),
                MenuItemCheckedBackColor = System.Drawing.Color.FromArgb(235, 235, 235),
                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = false,
                MenuItemPressedInvertImage = false,
                MenuItemSelectedInvertImage = false,
                MenuItemInvertExpandArrow = false,
                MenuItemPressedInvertExpandArrow = false,
                MenuItemSelectedInvertExpandArrow = false,
                SeparatorColor = System.Drawing.Color.FromArgb(227, 234, 239),
                RoundedCorners = RenriVel.Common.UI.Controls.RoundedCorners.Default
            };

            // HighlightColor (243, 233, 184) equals the SelectedItemHighlightColor of all three
            // grid sets.
            HighlightColor = System.Drawing.Color.FromArgb(243, 233, 184);

            // Mentions use (43, 98, 141) on (233, 243, 251), the same pair the Me reaction uses.
            // The Me mention variant uses (138, 109, 21) on (247, 235, 200).
            ChatMentionForeColor = System.Drawing.Color.FromArgb(43, 98, 141);

            ChatMentionBackColor = System.Drawing.Color.FromArgb(233, 243, 251);

            ChatMentionMeForeColor = System.Drawing.Color.FromArgb(138, 109, 21);

            ChatMentionMeBackColor = System.Drawing.Color.FromArgb(247, 235, 200);

            // Reactions are (51, 60, 73) on (221, 229, 236). The Me variant switches to (43, 98,
            // 141) on (233, 243, 251).
            ChatReactionForeColor = System.Drawing.Color.FromArgb(51, 60, 73);

            ChatReactionBackColor = System.Drawing.Color.FromArgb(221, 229, 236);

            ChatReactionMeForeColor = System.Drawing.Color.FromArgb(43, 98, 141);

            ChatReactionMeBackColor = System.Drawing.Color.FromArgb(233, 243, 251);

            // Thread replies use the link colour, the add-member icon (60, 118, 162), and the
            // new-message separator (213, 48, 62).
            ChatThreadReplyForeColor = System.Drawing.Color.FromArgb(43, 98, 141);

            ChatAddMemberIconColor = System.Drawing.Color.FromArgb(60, 118, 162);

            ChatNewMessageSeparatorColor = System.Drawing.Color.FromArgb(213, 48, 62);

            // Selected chat messages are main text on (233, 238, 243), the inactive-selection
            // colour used across grids and trees. Starred messages use the information bar fill
            // (255, 246, 217).
            ChatSelectedMessageBackColor = System.Drawing.Color.FromArgb(233, 238, 243);

            ChatSelectedMessageForeColor = System.Drawing.Color.FromArgb(30, 37, 46);

            ChatStarredMessageBackColor = System.Drawing.Color.FromArgb(255, 246, 217);

            // ChatDateSeparatorLine and ChatDateSeparatorBackground further down share (233, 238,
            // 243).
            ChatDateSeparatorLine = System.Drawing.Color.FromArgb(233, 238, 243);

            // The message menu tooltip is main text on (236, 241, 245), the same fill as
            // AllAttendeesFreebusyBackground.
            ChatMessageMenuTooltipBackColor = System.Drawing.Color.FromArgb(236, 241, 245);

            ChatMessageMenuTooltipForeColor = System.Drawing.Color.FromArgb(30, 37, 46);

            ChatMessageMenuItemHoverBackColor = System.Drawing.Color.FromArgb(242, 245, 247);

            // The send button corner radius is 8 and the thread box radius is 16. The thread box
            // is white with a light border, (227, 234, 239).
            ChatMessageSendButtonCornerRadius = 8;

            ChatThreadBoxBackColor = System.Drawing.Color.FromArgb(255, 255, 255);

            ChatThreadBoxCornerRadius = 16;

            ChatThreadBoxBorderColor = System.Drawing.Color.FromArgb(227, 234, 239);

            // The message menu border matches the thread box border. Its fill (242, 245, 247)
            // equals ChatMessageMenuItemHoverBackColor above, so a hovered menu item shows the
            // same colour as the menu itself.
            ChatMessageMenuBorderColor = System.Drawing.Color.FromArgb(227, 234, 239);

            ChatMessageMenuBackground = System.Drawing.Color.FromArgb(242, 245, 247);

            ChatMessageMenuForeground = System.Drawing.Color.FromArgb(80, 90, 105);

            ChatDateSeparatorBackground = System.Drawing.Color.FromArgb(233, 238, 243);

            ChatDateSeparatorForeground = System.Drawing.Color.FromArgb(80, 90, 105);

            // Conversation summary colours: border (194, 198, 206), subject pure black, error text
            // (141, 146, 164). The summarize button below reuses that border in every state.
            ConversationSummaryBorderColor = System.Drawing.Color.FromArgb(194, 198, 206);

            ConversationSummarySubjectColor = System.Drawing.Color.FromArgb(0, 0, 0);

            ConversationSummaryErrorColor = System.Drawing.Color.FromArgb(141, 146, 164);

            // The summarize button has a Transparent fill in every state except hover, which is
            // (235, 235, 235). Text is (18, 19, 22) except when disabled, at (130, 131, 134), and
            // the border is (194, 198, 206) throughout. There are no split lines and no inversion,
            // since no state uses white text.
            SummarizeButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = false,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = false,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = System.Drawing.Color.Transparent,
                ButtonTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
                ButtonHoverBackColor = System.Drawing.Color.FromArgb(235, 235, 235),
                ButtonHoverTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
                ButtonBorderColor = System.Drawing.Color.FromArgb(194, 198, 206),
                ButtonBorderHoverColor = System.Drawing.Color.FromArgb(194, 198, 206),
                ButtonBorderPressedColor = System.Drawing.Color.FromArgb(194, 198, 206),
                ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(194, 198, 206),
                ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(194, 198, 206),
                ButtonCheckedBackColor = System.Drawing.Color.Transparent,
                ButtonCheckedTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
                ButtonPressedBackColor = System.Drawing.Color.Transparent,
                ButtonPressedTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
                ButtonDisabledBackColor = System.Drawing.Color.Transparent,
                ButtonDisabledTextColor = System.Drawing.Color.FromArgb(130, 131, 134),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = false,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = false,
                ButtonDisabledInvertImage = false
            };

            // AI chat suggestions are white at rest.
            AIChatSuggestionBackground = System.Drawing.Color.FromArgb(255, 255, 255);

            // Copies the hover back colour of the regular tool strip buttons, (63, 108, 144),
            // through this.ToolStripColors.ButtonColors. It must run after ToolStripColors is
            // assigned and its hover colour set, or it would read an earlier value. Afterwards it
            // is a separate Color value that later tool strip edits do not change.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Passes the default theme instance to the inherited CheckAllColorsAssigned after
            // every assignment above. Any new property set in this constructor belongs before this
            // call so the call sees it.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // Builds the inherited renderer member from MenuColors as the final step. A later
            // reassignment of MenuColors would leave the renderer built from the object passed
            // here.
            renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
        }
    }
}
