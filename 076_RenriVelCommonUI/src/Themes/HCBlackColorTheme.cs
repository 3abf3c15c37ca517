using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares no members of its own; all of its work happens in the parameterless constructor.
    /// Every new instance is fully themed once construction returns, and each construction creates
    /// fresh colour-group objects instead of sharing them with other themes.
    /// </summary>
    public class HCBlackColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Assignments run top to bottom, and some later lines read results of earlier ones, so the
        /// order matters. ToggleColors is filled from CheckBoxColors by ReadFromCheckBoxColors, so
        /// it only picks up checkbox values assigned before that call. The checkbox block sets each
        /// state twice, once plain and once as an Override variant, with identical values. Radio
        /// buttons and checkboxes share the same scheme: 0x121212 at rest, 0x1D272A with an accent
        /// border on hover, and 0xA0A0A0 marks when disabled.
        /// </summary>
        public HCBlackColorTheme()
        {
            // Flags the theme as dark. The palette below is consistent with that flag, with black
            // and 0x121212 surfaces under white (0xFFFFFF) text almost everywhere.
            IsDarkTheme = true;
            // The display name is a literal set here and is not derived from the class name, so
            // renaming the class does not change it.
            Name = "HC Black";

            // Datagrid in main form is in dark on HC Black

            DataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridHeaderStart = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderMiddle = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderEnd = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderHoveredStart = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderHoveredMiddle = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderHoveredEnd = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedStart = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedMiddle = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedEnd = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSortFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF)
            };

            // Shared grid palette. Rows sit on black, and odd rows, groups and sub-items use
            // 0x121212. Each selected, focused and inactive-selected fill is the same 0x003D5B, so
            // a selection keeps its colour when the grid loses focus. Each Start/End pair holds
            // two equal values, so any gradient drawn between them comes out as a flat fill. The
            // selected item border is the accent, and grid lines and disabled borders use the
            // 0xB8B8B8 gray.
            DataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GroupsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GroupsItemsCount = Color.FromArgb(0xE0, 0xE0, 0xE0),

                GroupsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),

                GroupsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                Background = Color.FromArgb(0x00, 0x00, 0x00),
                FontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                OddItemBackground = Color.FromArgb(0x12, 0x12, 0x12),

                SelectedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                SubItemsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsBackgroundInactiveStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                FocusedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                FocusedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                SelectedItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                DisabledItemBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                SelectedItemFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridColor = Color.FromArgb(0xB8, 0xB8, 0xB8),

                AddItemLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                AddItemLineForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),

                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0x00, 0x3D, 0x5B),

                FolderNameRSVPBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8)
            };

            // Holds the same values as DataGridHeaderColors but is a separate instance, so the
            // main form's grid header can change without touching other grids. The resting header
            // is 0x121212, hovered and pressed headers both go to 0x252525, and every header font
            // colour, including the multiline sort and select variants, is white.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridHeaderStart = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderMiddle = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderEnd = Color.FromArgb(0x12, 0x12, 0x12),
                GridHeaderHoveredStart = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderHoveredMiddle = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderHoveredEnd = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedStart = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedMiddle = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderPressedEnd = Color.FromArgb(0x25, 0x25, 0x25),
                GridHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSortFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF)
            };

            // Copies the DataGridColors values field for field into a new instance. An edit to one
            // is not carried to the other, so both must be changed by hand to keep the main form
            // grid matching the rest.
            MainFormDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GroupsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GroupsItemsCount = Color.FromArgb(0xE0, 0xE0, 0xE0),

                GroupsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),

                GroupsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                Background = Color.FromArgb(0x00, 0x00, 0x00),
                FontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                OddItemBackground = Color.FromArgb(0x12, 0x12, 0x12),

                SelectedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                SubItemsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsBackgroundInactiveStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                FocusedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                FocusedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),

                SelectedItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                DisabledItemBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                SelectedItemFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridColor = Color.FromArgb(0xB8, 0xB8, 0xB8),

                AddItemLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                AddItemLineForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),

                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0x00, 0x3D, 0x5B),

                FolderNameRSVPBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8)
            };

            // A third independent copy of the same grid palette, this one for the sidebar. Its
            // entries are written without blank-line grouping, but each value matches its
            // counterpart in DataGridColors and MainFormDataGridColors one for one.
            SidebarDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                GroupsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GroupsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GroupsItemsCount = Color.FromArgb(0xE0, 0xE0, 0xE0),
                GroupsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsSelectedForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GroupsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                GroupsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                FontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                OddItemBackground = Color.FromArgb(0x12, 0x12, 0x12),
                SelectedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsSelectedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsBackgroundInactiveStart = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(0x12, 0x12, 0x12),
                SubItemsFocusedBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                FocusedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                FocusedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                DisabledItemBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                SelectedItemFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                GridColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                AddItemLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                AddItemLineForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                FolderNameRSVPBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8)
            };

            // Datagrids
            NoItemsImageTintColor = Color.FromArgb(0xE0, 0xE0, 0xE0);

            // Main form datagrid
            MainFormGridSnoozeFontColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            // The conversation count background is black, the same as the grid's Background.
            // Against that base the count is set apart mainly by its 0xE0E0E0 text rather than by
            // a filled badge.
            MainFormGridConversationCountBackground = Color.FromArgb(0x00, 0x00, 0x00);
            MainFormGridConversationCountForeground = Color.FromArgb(0xE0, 0xE0, 0xE0);
            // Grid images and grid header images are both tinted with the 0x80E8FF accent. The
            // snooze font above and the focus borders further down use the same value.
            MainFormGridImageTintColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            MainFormGridHeaderImageTintColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            // The folder header uses 0x121212, the same raised shade as the grid headers, group
            // backgrounds and odd rows set above.
            MainFormGridFolderHeader = Color.FromArgb(0x12, 0x12, 0x12);

            // Sidebar
            SidebarMinimizedBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            // All four sidebar background stops, minimized and maximized, are black. The two
            // states look the same, and a gradient between Start and End has nothing to blend.
            SidebarMinimizedBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            SidebarMaximizedBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            // The add-new-event text in the sidebar calendar's upper panel and the contact details
            // caption are both plain white, matching the general foreground.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The settings icon gets the accent both at rest and under the pointer, so hovering
            // does not change the icon's colour.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            SidebarBoxSettingsIconColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            // Set to 0, the same value given to ItemHeaderFontSizeFactor under the input-control
            // settings further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            // Sidebar box headers use white text and subtitles use 0xE0E0E0, the same
            // primary/secondary split used for grid lines and messages.
            SidebarBoxHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            SidebarBoxSubtitleFontColor = Color.FromArgb(0xE0, 0xE0, 0xE0);
            // Reads the maximized sidebar background values assigned a few lines earlier, so these
            // two lines must stay below them. With the current values, both expanded header stops
            // resolve to black.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

            // SidebarCalendarGrid and another sidebar stuff
            SidebarGridFirstLineColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The second line and the time use 0xE0E0E0 under a white first line. The
            // MessagesMultiline colours below use the same three-level split.
            SidebarGridSecondLineColor = Color.FromArgb(0xE0, 0xE0, 0xE0);
            SidebarGridTimeColor = Color.FromArgb(0xE0, 0xE0, 0xE0);

            // Popups
            PopupFormBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            // Popup forms get a flat black fill with a 0xB8B8B8 border, the gray used for grid
            // lines and separators throughout.
            PopupFormBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            PopupFormBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            PopupFormForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // The active search box border uses the accent, the same value set for
            // FocusedInputControlBorder under the input-control settings.
            SearchBoxActiveBorderColor = Color.FromArgb(0x80, 0xE8, 0xFF);

            // Message list text follows the sidebar grid pattern: a white first line, with the
            // second line, third line and time all in 0xE0E0E0.
            MessagesMultilineFirstLineColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MessagesMultilineSecondLineColor = Color.FromArgb(0xE0, 0xE0, 0xE0);
            MessagesMultilineThirdLineColor = Color.FromArgb(0xE0, 0xE0, 0xE0);
            MessagesMultilineTimeColor = Color.FromArgb(0xE0, 0xE0, 0xE0);

            // Unread messages get an accent marker. The unread background stops below are plain
            // black, the same as the grid background.
            MessagesUnreadMarkerColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            // Color.Transparent has an alpha of 0. The hover flag colour here and
            // MessagesUnreadForeground below therefore add no visible tint of their own when
            // painted with alpha blending.
            MessagesHoverFlagUnreadColor = Color.Transparent;
            MessagesUnreadBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            MessagesUnreadBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            MessagesUnreadForeground = Color.Transparent;
            // Left false by this theme. The unread background and foreground values above stay
            // assigned regardless of this flag.
            UseMessagesUnreadColorsByDefault = false;

            // Message panel
            MailSubject = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The message panel, the mail body background and the form background further down all
            // use black, so the reading area has no separate fill.
            MessagePanelBackground = Color.FromArgb(0x00, 0x00, 0x00);
            MailBackground = Color.FromArgb(0x00, 0x00, 0x00);
            MailForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // Links use the accent whether visited or not, so visited links are not marked by
            // colour in this theme.
            MailLink = Color.FromArgb(0x80, 0xE8, 0xFF);
            MailLinkVisited = Color.FromArgb(0x80, 0xE8, 0xFF);

            // The antiphishing bar is black, like the message panel and mail body.
            AntiphishingBarBackground = Color.FromArgb(0x00, 0x00, 0x00);

            // The type is written as ContextualRepliesColors.ContextualRepliesColors because the
            // class shares its name with its namespace and with the inherited property being set;
            // the short form would bind to the property. ButtonColors, DarkButtonColors, Normal
            // and Hover use nested initializers without new. C# then assigns into objects the
            // constructors already created, and a null getter would throw NullReferenceException
            // here. Both sets, normal and hover, are black with white text and a gray border, so
            // hovering shows no change.
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors()
            {
                ButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(0x00, 0x00, 0x00),
                        Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                        Border = Color.FromArgb(0xB8, 0xB8, 0xB8)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(0x00, 0x00, 0x00),
                        Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                        Border = Color.FromArgb(0xB8, 0xB8, 0xB8)
                    }
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        Background = Color.FromArgb(0x00, 0x00, 0x00),
                        Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                        Border = Color.FromArgb(0xB8, 0xB8, 0xB8)
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(0x00, 0x00, 0x00),
                        Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                        Border = Color.FromArgb(0xB8, 0xB8, 0xB8)
                    }
                },
                RoundedCorners = true
            };

            // The mail header sits on 0x121212 like other headers. Its conversation count shares
            // that fill and lifts to 0x252525 on hover, while the 0xE0E0E0 count text stays the
            // same in both states.
            MailHeaderBackground = Color.FromArgb(0x12, 0x12, 0x12);
            MailHeaderLink = Color.FromArgb(0x80, 0xE8, 0xFF);
            MailHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The conversation line uses the shared 0xB8B8B8 border gray.
            MailHeaderConversationLine = Color.FromArgb(0xB8, 0xB8, 0xB8);
            MailHeaderConversationCountForeground = Color.FromArgb(0xE0, 0xE0, 0xE0);
            MailHeaderConversationCountBackground = Color.FromArgb(0x12, 0x12, 0x12);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(0xE0, 0xE0, 0xE0);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(0x25, 0x25, 0x25);

            // Form captions
            FormHeader = Color.Transparent;
            // Both caption fills are Transparent, so active and inactive captions have no fill of
            // their own. With white foregrounds in both states, the caption looks the same whether
            // or not the form is active.
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            FormHeaderActiveForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Form colors
            FormBackground = Color.FromArgb(0x00, 0x00, 0x00);
            // White on black is the base contrast pair that most groups in this constructor
            // repeat.
            FormForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // The caption buttons use the standard button set, which is repeated in ButtonColors,
            // SidebarSelectorButtonColors, ToolStripColors.ButtonColors and SummarizeButtonColors.
            // It rests at 0x121212, hovers at 0x1A506B, is checked or pressed at 0x003D5B, and
            // shows disabled text in 0xA0A0A0. Borders turn accent on hover, press and check.
            // Every invert flag in this set is true.
            FormCaptionButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,
                ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // The pressed and checked caption button backgrounds are 0x252525, while the hover
            // ("Over") background is plain black, the same as FormBackground.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(0x25, 0x25, 0x25);
            FormCaptionButtonBackgroundOver = Color.FromArgb(0x00, 0x00, 0x00);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(0x25, 0x25, 0x25);

            // Send and read mail forms
            SendMailFormBackground = Color.FromArgb(0x00, 0x00, 0x00);
            // Send and read mail forms both reuse the black of FormBackground.
            ReadMailFormBackground = Color.FromArgb(0x00, 0x00, 0x00);

            // MainForm
            MainFormBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            // Both main form background stops are black. MainFormHeader is 0x121212 while
            // MainFormHeaderActive is Transparent, so the two header states get different fills.
            MainFormBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            MainFormHeader = Color.FromArgb(0x12, 0x12, 0x12);
            MainFormHeaderActive = Color.Transparent;

            // Separator lines
            BorderLine = Color.FromArgb(0xB8, 0xB8, 0xB8);
            // The active border line uses the accent. The normal, dark and light lines all share
            // 0xB8B8B8, so dark and light lines are not told apart in this theme.
            BorderLineActive = Color.FromArgb(0x80, 0xE8, 0xFF);
            DarkLine = Color.FromArgb(0xB8, 0xB8, 0xB8);
            LightLine = Color.FromArgb(0xB8, 0xB8, 0xB8);

            // The general information bar and the main form information bar below are given the
            // same black/white pair.
            InformationBarBackground = Color.FromArgb(0x00, 0x00, 0x00);
            InformationBarForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Main form information bar
            MainFormInformationBarBackground = Color.FromArgb(0x00, 0x00, 0x00);
            MainFormInformationBarForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Input controls
            PlaceholderText = Color.FromArgb(0xE0, 0xE0, 0xE0);
            // Links share the accent with both focus borders, so a focused control's border and a
            // link inside it have the same colour.
            Link = Color.FromArgb(0x80, 0xE8, 0xFF);
            FocusedInputControlBorder = Color.FromArgb(0x80, 0xE8, 0xFF);
            FocusedControlBorder = Color.FromArgb(0x80, 0xE8, 0xFF);
            // Unfocused inputs use the border gray, so gaining focus shows as a change from
            // 0xB8B8B8 to the accent.
            UnfocusedInputControlBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            ItemHeaderFontSizeFactor = 0;
            // Labels use 0xE0E0E0 and drop to 0xA0A0A0 when disabled. The same disabled gray
            // appears for buttons, menus, text boxes and tree nodes that cannot be selected.
            Label = Color.FromArgb(0xE0, 0xE0, 0xE0);
            LabelDisabled = Color.FromArgb(0xA0, 0xA0, 0xA0);

            // Textbox
            TextBoxBackground = Color.FromArgb(0x00, 0x00, 0x00);
            TextBoxForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // Disabled and read-only text boxes both get a 0x121212 fill. They differ only in text
            // colour: 0xA0A0A0 when disabled and white when read-only.
            TextBoxDisabledBackground = Color.FromArgb(0x12, 0x12, 0x12);
            TextBoxDisabledForeground = Color.FromArgb(0xA0, 0xA0, 0xA0);
            TextBoxReadOnlyBackground = Color.FromArgb(0x12, 0x12, 0x12);
            TextBoxReadOnlyForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxContactForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxContactBackground = Color.FromArgb(0x00, 0x00, 0x00);
            // Contact tokens in a text box keep a white border whether selected or not. Selection
            // changes only the fill, from black to 0x003D5B.
            TextBoxContactBorder = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxSelectedContactForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            TextBoxSelectedContactBackground = Color.FromArgb(0x00, 0x3D, 0x5B);
            TextBoxSelectedContactBorder = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The text selection highlight uses the shared 0x003D5B fill with white text, the same
            // value assigned to HighlightColor further down.
            TextBoxHighlight = Color.FromArgb(0x00, 0x3D, 0x5B);
            TextBoxHighlightText = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Radio button colors
            RadioButtonColors = new CustomRadioButtonColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.Transparent
                },
                DisabledCheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(0xA0, 0xA0, 0xA0)
                },
                DisabledUncheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.Transparent
                }
            };

            // Checkbox colors
            CheckBoxColors = new CustomCheckBoxColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedDisabledColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0xA0, 0xA0, 0xA0)
                },
                UncheckedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                IndeterminateColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminateDisabledColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0xA0, 0xA0, 0xA0)
                },
                CheckedOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                CheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0xA0, 0xA0, 0xA0)
                },
                UncheckedOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                UncheckedPressedOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                UncheckedHoverOverrideColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.Transparent
                },
                UncheckedDisabledOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.Transparent
                },
                IndeterminateOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminatePressedOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminateHoverOverrideColors =
                {
                    Background = Color.FromArgb(0x1D, 0x27, 0x2A),
                    Border = Color.FromArgb(0x80, 0xE8, 0xFF),
                    Checkmark = Color.FromArgb(0x80, 0xE8, 0xFF)
                },
                IndeterminateDisabledOverrideColors =
                {
                    Background = Color.FromArgb(0x12, 0x12, 0x12),
                    Border = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    Checkmark = Color.FromArgb(0xA0, 0xA0, 0xA0)
                }
            };

            // Toggle colors
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // MainForm
            ShowMainFormVerticalSplitterLines = true;
            // Both main form line flags are switched on, so the vertical splitter lines and the
            // horizontal top line are both requested.
            ShowMainFormHorizontalTopLine = true;

            // Group headers
            GroupHeaderBackground = Color.FromArgb(0x12, 0x12, 0x12);
            // Group headers use the 0x121212 surface with white text, the same pair given to
            // wizard headers just below.
            GroupHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Wizards
            WizardHeaderBackground = Color.FromArgb(0x12, 0x12, 0x12);
            WizardHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Trees
            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                SelectedInactiveItemForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedItemForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedInactiveItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                UnselectableNodeForeground = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedInactiveItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF)
            };

            // A separate instance with the same values as TreeViewColors. The background is black
            // and the text white. Selection uses the 0x003D5B fill with an accent border whether
            // the tree is active or not, and item images are accent-tinted in every state.
            // UseRoundedCornersForSelection matches the rounded grid selection above.
            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                SelectedInactiveItemForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedItemForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectedInactiveItemBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                UnselectableNodeForeground = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectedInactiveItemImageColor = Color.FromArgb(0x80, 0xE8, 0xFF)
            };

            // Attachments
            AttachmentCornerRadius = 100;
            // Attachment chips have a black fill and gray border at rest, and a 0x003D5B fill with
            // an accent border when selected, with white text in both cases.
            // AttachmentCornerRadius, set just above, is 100. The message-detail attachments,
            // category circles and dots below use the same value.
            AttachmentBackground = Color.FromArgb(0x00, 0x00, 0x00);
            AttachmentBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            AttachmentSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF);
            AttachmentSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B);
            // The inactive attachment arrows still use the accent rather than a gray.
            AttachmentsInactiveArrows = Color.FromArgb(0x80, 0xE8, 0xFF);
            AttachmentText = Color.FromArgb(0xFF, 0xFF, 0xFF);
            AttachmentSelectedText = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Message
            MessageDetailAttachmentCornerRadius = 100;
            // Message-detail attachments repeat the attachment chip colours above value for value,
            // but through their own properties, so each set can be changed independently.
            MessageDetailAttachmentBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B);
            MessageDetailAttachmentText = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MessageDetailAttachmentSelectedText = Color.FromArgb(0xFF, 0xFF, 0xFF);
            MessageDetailAttachmentBackground = Color.FromArgb(0x00, 0x00, 0x00);

            // Category circles
            CategoryCornerRadius = 100;

            // The notification header icon uses the accent at rest and on hover, so the pointer
            // causes no colour change there.
            NotificationWindowHeaderIconColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            NotificationWindowHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            NotificationWindowForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            NotificationWindowGrayText = Color.FromArgb(0xE0, 0xE0, 0xE0);
            NotificationWindowBackgroundStart = Color.FromArgb(0x00, 0x00, 0x00);
            NotificationWindowBackgroundEnd = Color.FromArgb(0x00, 0x00, 0x00);
            // The notification header stops are 0x121212 over a black body. Both the header and
            // the window edge use the gray border.
            NotificationWindowHeaderStart = Color.FromArgb(0x12, 0x12, 0x12);
            NotificationWindowHeaderEnd = Color.FromArgb(0x12, 0x12, 0x12);
            NotificationWindowHeaderBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            NotificationWindowBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);
            // Both background stops are black and both header stops are 0x121212, so this angle of
            // 0 has no visible effect on a gradient drawn between them.
            NotificationWindowBackgroundGradientAngle = 0;
            // Rounded corners are enabled here too, as they are for grid selection, tree
            // selection, the date selector and contextual replies.
            NotificationWindowUseRoundedCorners = true;

            // Counts
            UnreadCountBackground = Color.Transparent;
            // Unread and warning count backgrounds are Transparent. Counts are drawn as coloured
            // text inside a gray outline without a fill of their own: accent for unread and
            // 0xFFB3B3 for warnings.
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(0x80, 0xE8, 0xFF);
            UnreadCountWarningForeground = Color.FromArgb(0xFF, 0xB3, 0xB3);
            UnreadCountOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            UnreadCountWarningOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);

            // Account warnings use 0xFFB3B3 both at rest and on hover. That tone is shared with
            // warning counts, recent counts, the recent dots and conversation summary errors.
            AccountWarning = Color.FromArgb(0xFF, 0xB3, 0xB3);
            AccountWarningHover = Color.FromArgb(0xFF, 0xB3, 0xB3);

            // Recent counts also use the warning tone, with a Transparent fill and gray outline,
            // giving them the same shape as unread counts.
            RecentCountForeground = Color.FromArgb(0xFF, 0xB3, 0xB3);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);

            // The recent dot is filled with 0xFFB3B3 inside a gray outline. Its corner radius of
            // 100 is the same large value used for attachments and category circles.
            RecentDotBackground = Color.FromArgb(0xFF, 0xB3, 0xB3);
            RecentDotOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            RecentDotCornerRadius = 100;

            // Counts in category tabs
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(0xFF, 0xB3, 0xB3);
            // In the category tab badges, recent counts use 0xFFB3B3 and unread counts use the
            // accent. Both sit on black with a gray outline.
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0x80, 0xE8, 0xFF);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(0x00, 0x00, 0x00);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(0x00, 0x00, 0x00);
            CategoryTabRecentCountBadgeOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            // Both badge radii are 4, far below the 100 given to the tab dots below, and the
            // recent and unread badges are kept identical in shape.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            // Both badge vertical offsets are 50 and the badge font size is 100, in the percentage
            // units the names state. Recent and unread badges get identical placement.
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 100;

            // Tab dots follow the badge colours: 0xFFB3B3 for recent and accent for unread, each
            // with a gray outline.
            CategoryTabRecentDotBackground = Color.FromArgb(0xFF, 0xB3, 0xB3);
            CategoryTabUnreadDotBackground = Color.FromArgb(0x80, 0xE8, 0xFF);
            CategoryTabRecentDotOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            CategoryTabUnreadDotOutline = Color.FromArgb(0xB8, 0xB8, 0xB8);
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            // A diameter of 5 is shared by the recent and unread tab dots. Their corner radii of
            // 100 match the other round markers in this theme.
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header and body share 0x121212, so the header is not set apart by its
            // fill.
            WidgetHeaderStart = Color.FromArgb(0x12, 0x12, 0x12);
            WidgetHeaderEnd = Color.FromArgb(0x12, 0x12, 0x12);
            // The dark and light header font colours are both white, so either variant gives the
            // same text colour.
            WidgetHeaderFontColorDark = Color.FromArgb(0xFF, 0xFF, 0xFF);
            WidgetHeaderFontColorLight = Color.FromArgb(0xFF, 0xFF, 0xFF);
            WidgetBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12);
            WidgetBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12);
            WidgetBorder = Color.FromArgb(0xB8, 0xB8, 0xB8);

            // Calendar
            CalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(0x00, 0x00, 0x00),
                HeaderBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                HeaderBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                TodayHeaderBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayHeaderBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                HoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                MainNavigationBackground = Color.FromArgb(0x00, 0x00, 0x00),
                MainNavigationForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SubheaderBackground = Color.FromArgb(0x00, 0x00, 0x00),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                WorkingHoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                NonWorkingHoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                AllDayFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HoursFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedDayBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                GridStrongLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridLightLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridVeryLightLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridDarkLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(0xE0, 0xE0, 0xE0),
                MonthViewTodayBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                MonthViewDayHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(0x00, 0x00, 0x00),
                HeaderBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CurrentTimeLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                SelectedEventBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                InvitationBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderTodayCircleColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayLinkColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                MoreEventsLinkColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(0x00, 0x00, 0x00),
                AllAttendeesFreebusyFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF)
            };

            // A separate copy of CalendarColors with identical values. In both instances, all four
            // grid line weights share 0xB8B8B8, and today and selected days use 0x003D5B. Event
            // gradients and unselected-event transparency are off, while event and invitation
            // borders are on.
            SidebarCalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(0x00, 0x00, 0x00),
                HeaderBackgroundStart = Color.FromArgb(0x12, 0x12, 0x12),
                HeaderBackgroundEnd = Color.FromArgb(0x12, 0x12, 0x12),
                TodayHeaderBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayHeaderBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B),
                HoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                MainNavigationBackground = Color.FromArgb(0x00, 0x00, 0x00),
                MainNavigationForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SubheaderBackground = Color.FromArgb(0x00, 0x00, 0x00),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                WorkingHoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                NonWorkingHoursBackground = Color.FromArgb(0x00, 0x00, 0x00),
                AllDayFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HoursFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectedDayBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                GridStrongLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridLightLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridVeryLightLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                GridDarkLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(0xE0, 0xE0, 0xE0),
                MonthViewTodayBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                MonthViewDayHeaderFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(0x00, 0x00, 0x00),
                HeaderBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CurrentTimeLine = Color.FromArgb(0xB8, 0xB8, 0xB8),
                SelectedEventBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                InvitationBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderTodayCircleColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayLinkColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                MoreEventsLinkColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(0x00, 0x00, 0x00),
                AllAttendeesFreebusyFontColor = Color.FromArgb(0xFF, 0xFF, 0xFF)
            };

            // The date picker calendar uses accent arrows, a 0x252525 hover, and 0x003D5B fills
            // for selection and today with white text. InactiveForeground is white like
            // Foreground, so inactive cells get the same text colour as active ones.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(0x80, 0xE8, 0xFF),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HigherViewHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HoverBackground = Color.FromArgb(0x25, 0x25, 0x25),
                InactiveForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectionBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectionBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectionForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayLinkForeground = Color.FromArgb(0x80, 0xE8, 0xFF)
            };

            // Holds the same values as DateTimePickerCalendarColors in a separate instance for the
            // sidebar date selector.
            SidebarDateSelectorColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(0x80, 0xE8, 0xFF),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                Foreground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HigherViewHeaderForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                HoverBackground = Color.FromArgb(0x25, 0x25, 0x25),
                InactiveForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                SelectionBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                SelectionBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                SelectionForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                TodayForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TodayLinkForeground = Color.FromArgb(0x80, 0xE8, 0xFF)
            };

            // The tasks header uses the 0x121212 header surface. The dragged-task pointer is
            // white.
            CalendarTasksHeaderBackground = Color.FromArgb(0x12, 0x12, 0x12);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // These standalone DateSelector properties repeat the month calendar palette outside
            // the CustomMonthCalendarColors objects: white text, an accent selection border and
            // week delimiter, a 0x003D5B selection fill and 0xE0E0E0 week numbers.
            DateSelectorForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(0x80, 0xE8, 0xFF);
            DateSelectorWeekNumbers = Color.FromArgb(0xE0, 0xE0, 0xE0);
            DateSelectorInactiveForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            DateSelectorSelectionBorder = Color.FromArgb(0x80, 0xE8, 0xFF);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(0x00, 0x3D, 0x5B);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(0x00, 0x3D, 0x5B);
            // The date selector uses rounded selection, matching the grid and tree selection flags
            // above.
            UseRoundedCornersForDateSelector = true;

            // The first of four card palettes. Business, attachment and generic cards are
            // identical, and WizardCardsColors differs only in CardsBackground. Horizontal lines
            // are Transparent in all four, and selected cards use 0x003D5B whether active or not.
            BusinessCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                CardsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CardsSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                CardsSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                CardsSelectedInactiveBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                CardsBackground = Color.FromArgb(0x00, 0x00, 0x00),
                CardsHorizontalLine = Color.Transparent
            };

            AttachmentCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                CardsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CardsSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                CardsSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                CardsSelectedInactiveBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                CardsBackground = Color.FromArgb(0x00, 0x00, 0x00),
                CardsHorizontalLine = Color.Transparent
            };

            CardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                CardsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CardsSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                CardsSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                CardsSelectedInactiveBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                CardsBackground = Color.FromArgb(0x00, 0x00, 0x00),
                CardsHorizontalLine = Color.Transparent
            };

            // Wizard cards differ from the other three only in CardsBackground, which is
            // Transparent instead of black, so the card bodies show whatever is painted behind
            // them.
            WizardCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(0xFF, 0xFF, 0xFF),
                CardsBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                CardsSelectedBorder = Color.FromArgb(0x80, 0xE8, 0xFF),
                CardsSelectedBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                CardsSelectedInactiveBackground = Color.FromArgb(0x00, 0x3D, 0x5B),
                Background = Color.FromArgb(0x00, 0x00, 0x00),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            // Contact selector items use the selection fill with white text. The selector's own
            // background is Transparent, so it has no fill of its own.
            ContactsSelectorItemBackground = Color.FromArgb(0x00, 0x3D, 0x5B);
            ContactsSelectorItemForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ContactsSelectorForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ContactsSelectorBackground = Color.Transparent;

            // Both determinate and infinite progress use the accent over a black track.
            ProgressBarInfiniteProgress = Color.FromArgb(0x80, 0xE8, 0xFF);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(0x00, 0x00, 0x00);
            ProgressBarProgress = Color.FromArgb(0x80, 0xE8, 0xFF);
            ProgressBarBackground = Color.FromArgb(0x00, 0x00, 0x00);
            // The spinning wheel is white rather than accent, unlike the progress bars above.
            SpinningWheelForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // The system scrollbar flag is off, and the thumb colours below are the ones this
            // theme defines for the other case. The normal and hover thumbs are both accent.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(0x80, 0xE8, 0xFF);
            ScrollbarThumbHover = Color.FromArgb(0x80, 0xE8, 0xFF);
            // The slider thumb and filled bar use the accent over a black track.
            SliderThumb = Color.FromArgb(0x80, 0xE8, 0xFF);
            SliderBarBackground = Color.FromArgb(0x00, 0x00, 0x00);
            SliderBar = Color.FromArgb(0x80, 0xE8, 0xFF);

            TabPageForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // Tab pages are black with white text, the same pair as FormBackground and
            // FormForeground.
            TabPageBackColor = Color.FromArgb(0x00, 0x00, 0x00);

            // Every tab back colour is Transparent and every fore colour is white, so these pairs
            // give no difference between active, inactive and hovered tabs. The accent underline
            // and the gray border are the only other colours set for tabs. TabSpace is 6.
            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                TabBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                TabSpace = 6
            };

            // Holds the same tab values in a separate instance for the sidebar, so sidebar tabs
            // can be restyled without touching the main tabs.
            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                TabBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                TabSpace = 6
            };

            // Account wizard
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(0x12, 0x12, 0x12);
            // Account wizard boxes look the same collapsed and expanded: a 0x121212 header and
            // gray border in both states, a black body and an accent header icon. Box spacing is
            // 8.
            AccountWizardBoxHeaderExpanded = Color.FromArgb(0x12, 0x12, 0x12);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(0xB8, 0xB8, 0xB8);
            AccountWizardBoxBorderExpanded = Color.FromArgb(0xB8, 0xB8, 0xB8);
            AccountWizardBoxBackground = Color.FromArgb(0x00, 0x00, 0x00);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            AccountWizardBoxSpacing = 8;

            // A generic black/white popup pair, kept separate from the PopupForm colours assigned
            // earlier.
            PopupBackground = Color.FromArgb(0x00, 0x00, 0x00);
            PopupText = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Standard 8 pixel rounding
            RoundedCornersRadius = 8;

            // ButtonColors, HighlightedButtonColors and UnderlinedButtonColors use nested
            // initializers without new, so CustomToolStripColors must create those three objects
            // itself; a null there would throw NullReferenceException during construction.
            // ButtonColors matches the standard button set, HighlightedButtonColors matches the
            // top-level HighlightedButtonColors below, and UnderlinedButtonColors matches
            // SidebarSelectorButtonColors. The AI suggestion hover near the end reads from this
            // block.
            ToolStripColors = new CustomToolStripColors()
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                    ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                    ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                    ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = true
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(0x00, 0x00, 0x00),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x00, 0x00, 0x00),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonInvertDropDownArrow = false,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = false,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonTextColor = Color.FromArgb(0x00, 0x00, 0x00),
                    ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                    ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonBorderColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderHoverColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                    ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderCheckedColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonPressedBackColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonPressedTextColor = Color.FromArgb(0x00, 0x00, 0x00),
                    ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                    ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                    ButtonInvertImage = false,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = false,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = true
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.Transparent,
                    ButtonHoverUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonCheckedUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonPressedUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                    ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                    ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                    ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                    ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                    ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                    ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                    ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = true
                },
                SeparatorColor = Color.FromArgb(0xB8, 0xB8, 0xB8)
            };

            // The underlined button set is the standard button colours plus an underline. The
            // underline is Transparent at rest and turns accent on hover, when checked and when
            // pressed.
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors()
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonCheckedUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonPressedUnderline = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,
                ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // The general button palette. The same values appear in FormCaptionButtonColors,
            // ToolStripColors.ButtonColors and SummarizeButtonColors, each in its own instance, so
            // all four must be edited together to stay in step.
            ButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,
                ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // Highlighted buttons invert the scheme at rest, with an accent fill and black text
            // and split lines. They switch to 0x1A506B with white text on hover and to 0x003D5B
            // when checked, and pressing returns them to accent with black text. The invert flags
            // follow that split: false at rest and when pressed, where the fill is the light
            // accent, and true on hover, when checked and when disabled.
            HighlightedButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0x00, 0x00, 0x00),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x00, 0x00, 0x00),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonInvertDropDownArrow = false,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = false,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,
                ButtonBackColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonTextColor = Color.FromArgb(0x00, 0x00, 0x00),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderHoverColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonPressedTextColor = Color.FromArgb(0x00, 0x00, 0x00),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = false,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = false,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // CustomButtonBaseColors is given no drop-down split-line or arrow entries here. Each
            // value it does receive equals the standard button set.
            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // Menus are black with a gray border. Items turn 0x003D5B when selected and 0x252525
            // when pressed or checked, and MenuItemCheckedInvertImage is the only invert flag left
            // false. The renderer built at the end of the constructor receives this instance, so
            // this assignment must come before it.
            MenuColors = new MenuColors()
            {
                MenuBackColor = Color.FromArgb(0x00, 0x00, 0x00),
                MenuBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                MenuItemBorder = Color.FromArgb(0xB8, 0xB8, 0xB8),
                MenuItemPressedBackColor = Color.FromArgb(0x25, 0x25, 0x25),
                MenuItemSelectedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                MenuItemTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MenuItemDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                MenuItemPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MenuItemSelectedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                MenuItemCheckedBackColor = Color.FromArgb(0x25, 0x25, 0x25),
                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = true,
                MenuItemPressedInvertImage = true,
                MenuItemSelectedInvertImage = true,
                MenuItemInvertExpandArrow = true,
                MenuItemPressedInvertExpandArrow = true,
                MenuItemSelectedInvertExpandArrow = true,
                SeparatorColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                RoundedCorners = RoundedCorners.Default
            };

            // The global highlight is the shared 0x003D5B selection fill.
            HighlightColor = Color.FromArgb(0x00, 0x3D, 0x5B);

            // Mentions, whether of other users or of the current user ("Me"), are white on black,
            // so the two kinds are not told apart by colour.
            ChatMentionForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatMentionBackColor = Color.FromArgb(0x00, 0x00, 0x00);
            ChatMentionMeForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatMentionMeBackColor = Color.FromArgb(0x00, 0x00, 0x00);

            // Reactions follow the same rule as mentions: the "Me" variants share the
            // white-on-black pair of the others.
            ChatReactionForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatReactionBackColor = Color.FromArgb(0x00, 0x00, 0x00);
            ChatReactionMeForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatReactionMeBackColor = Color.FromArgb(0x00, 0x00, 0x00);

            ChatThreadReplyForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // The add-member icon uses the accent. The new-message separator uses the border gray.
            ChatAddMemberIconColor = Color.FromArgb(0x80, 0xE8, 0xFF);
            ChatNewMessageSeparatorColor = Color.FromArgb(0xB8, 0xB8, 0xB8);

            // Selected chat messages use the shared selection pair. Starred messages get black,
            // the same as ChatThreadBoxBackColor and the chat menu background.
            ChatSelectedMessageBackColor = Color.FromArgb(0x00, 0x3D, 0x5B);
            ChatSelectedMessageForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ChatStarredMessageBackColor = Color.FromArgb(0x00, 0x00, 0x00);
            ChatDateSeparatorLine = Color.FromArgb(0xB8, 0xB8, 0xB8);
            ChatMessageMenuTooltipBackColor = Color.FromArgb(0x00, 0x00, 0x00);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            // Hovered chat menu items use 0x252525, the hover and pressed shade shared with grid
            // headers and menus.
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(0x25, 0x25, 0x25);

            // The send button radius of 8 equals RoundedCornersRadius set earlier.
            ChatMessageSendButtonCornerRadius = 8;

            ChatThreadBoxBackColor = Color.FromArgb(0x00, 0x00, 0x00);
            // The thread box radius of 16 is twice the general 8 used for the send button and
            // RoundedCornersRadius.
            ChatThreadBoxCornerRadius = 16;

            ChatThreadBoxBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8);
            ChatMessageMenuBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8);

            ChatMessageMenuBackground = Color.FromArgb(0x00, 0x00, 0x00);
            ChatMessageMenuForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // The date separator label is white on black, with its line in the border gray set
            // above.
            ChatDateSeparatorBackground = Color.FromArgb(0x00, 0x00, 0x00);
            ChatDateSeparatorForeground = Color.FromArgb(0xFF, 0xFF, 0xFF);

            // Conversation summaries have a gray border and white subject. Errors use 0xFFB3B3,
            // the warning tone shared with counts and account warnings.
            ConversationSummaryBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8);
            ConversationSummarySubjectColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
            ConversationSummaryErrorColor = Color.FromArgb(0xFF, 0xB3, 0xB3);

            // Another separate copy of the standard button set, so the summarize button can be
            // restyled without changing other buttons.
            SummarizeButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,
                ButtonBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonHoverBackColor = Color.FromArgb(0x1A, 0x50, 0x6B),
                ButtonHoverTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonBorderColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonBorderHoverColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderPressedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderCheckedColor = Color.FromArgb(0x80, 0xE8, 0xFF),
                ButtonBorderDisabledColor = Color.FromArgb(0xB8, 0xB8, 0xB8),
                ButtonCheckedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonCheckedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonPressedBackColor = Color.FromArgb(0x00, 0x3D, 0x5B),
                ButtonPressedTextColor = Color.FromArgb(0xFF, 0xFF, 0xFF),
                ButtonDisabledBackColor = Color.FromArgb(0x12, 0x12, 0x12),
                ButtonDisabledTextColor = Color.FromArgb(0xA0, 0xA0, 0xA0),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // 0x181818 appears nowhere else in this theme. It lies between the 0x121212 surface
            // and the 0x252525 hover shade.
            AIChatSuggestionBackground = Color.FromArgb(0x18, 0x18, 0x18);
            // Reads the tool strip's standard button hover colour, so this line must stay after
            // the ToolStripColors assignment. With the current values it resolves to 0x1A506B, the
            // same hover fill as every standard button set.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called after every assignment above and before the renderer is built, and passed
            // DefaultColorTheme.Instance. A property assigned below this call would not be in
            // place when it runs.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // renderer is not declared in this class, so it comes from the base type. Creating it
            // is the last step of construction, and it takes the MenuColors instance built above,
            // so MenuColors must already be assigned by this point.
            renderer = new ThemeToolStripRenderer(MenuColors);
        }
    }
}
