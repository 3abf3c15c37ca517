/*
 * Builds a complete dark palette in one constructor by assigning the base theme's color, flag and
 * size properties group by group: grids, sidebar, mail view, forms, inputs, calendars, cards,
 * buttons, menus and chat. Nearly every value is a literal Color.FromArgb call. The three-argument
 * form is fully opaque, and Color.FromArgb(0, 255, 255, 255) has alpha zero, so it is used
 * wherever an element should add nothing visible. Three steps depend on order: toggles are filled
 * from the finished check-box palette, the AI chat hover color reads back the tool-strip hover
 * color, and the last two statements pass DefaultColorTheme.Instance to CheckAllColorsAssigned and
 * then build the context-menu renderer from MenuColors. Because no shared constants exist,
 * retinting the palette means editing each repeated literal, such as the accent 0x3E, 0x6A, 0xE0.
 */
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Controls;
using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Nocturne — a deep blue-black dark theme.
/// Backgrounds use cool dark blues; primary actions are a rich blue (#3e6ae0).
/// </summary>
public class NocturneColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// Runs once per instance. It reads only its own earlier assignments, the local checkBoxColors,
    /// DefaultColorTheme.Instance and RoundedCorners.Default. The renderer field is set last from
    /// MenuColors, so MenuColors must stay assigned above that final statement.
    /// </summary>
    public NocturneColorTheme()
    {
        // Display name string. None of the color values below depend on it.
        Name = "Nocturne";
        // Credit string stored with the theme. It feeds no drawing value set in this constructor.
        Author = "Selnora Quatevik";
        // Marks the palette as dark. The contextual-replies block below still fills both a light
        // ButtonColors set and a DarkButtonColors set, and this constructor does not choose
        // between them.
        IsDarkTheme = true;

        // === Data Grid Header Colors ===
        DataGridHeaderColors = new CustomDataGridHeaderColors
        {
            GridHeaderBorder = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderStart = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderMiddle = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderEnd = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderHoveredStart = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderHoveredMiddle = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderHoveredEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderPressedStart = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderPressedMiddle = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderPressedEnd = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderFontColor = Color.FromArgb(0x99, 0xA3, 0xB2),
            GridMultilineHeaderSortFontColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0x5D, 0x8A, 0xFF),
            GridMultilineHeaderSelectFontColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0x3E, 0x6A, 0xE0)
        };

        // === Data Grid Colors ===
        DataGridColors = new CustomDataGridColors
        {
            Background = Color.FromArgb(0x16, 0x18, 0x1D),
            FontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            OddItemBackground = Color.FromArgb(0x23, 0x28, 0x30),
            GridColor = Color.FromArgb(0x1E, 0x22, 0x2A),

            SelectedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            FocusedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            FocusedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBorder = Color.FromArgb(0x1E, 0x22, 0x2A),
            DisabledItemBorder = Color.FromArgb(0x1E, 0x22, 0x2A),
            SelectedItemFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemHighlightColor = Color.FromArgb(0x5C, 0x4D, 0x1E),
            UseRoundedCornersForDatagridSelection = true,
            FolderNameRSVPBorderColor = Color.FromArgb(0x3B, 0x42, 0x4E),

            SubItemsBackgroundStart = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsBackgroundEnd = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),

            GroupsBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D),
            GroupsBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            GroupsForeground = Color.FromArgb(0x99, 0xA3, 0xB2),
            GroupsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            GroupsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            GroupsItemsCount = Color.FromArgb(0x7E, 0x87, 0x97),

            AddItemLineColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            AddItemLineForeColor = Color.FromArgb(0x99, 0xA3, 0xB2)
        };

        // === Main Form Data Grid Header Colors ===
        MainFormDataGridHeaderColors = new CustomDataGridHeaderColors
        {
            GridHeaderBorder = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderStart = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderMiddle = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderEnd = Color.FromArgb(0x1E, 0x22, 0x2A),
            GridHeaderHoveredStart = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderHoveredMiddle = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderHoveredEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            GridHeaderPressedStart = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderPressedMiddle = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderPressedEnd = Color.FromArgb(0x10, 0x12, 0x16),
            GridHeaderFontColor = Color.FromArgb(0x99, 0xA3, 0xB2),
            GridMultilineHeaderSortFontColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(0x5D, 0x8A, 0xFF),
            GridMultilineHeaderSelectFontColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(0x3E, 0x6A, 0xE0)
        };

        // === Main Form Data Grid Colors ===
        MainFormDataGridColors = new CustomDataGridColors
        {
            Background = Color.FromArgb(0x1A, 0x1D, 0x23),
            FontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            OddItemBackground = Color.FromArgb(0x1D, 0x21, 0x29),
            GridColor = Color.FromArgb(0x10, 0x12, 0x16),

            SelectedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            FocusedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            FocusedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBorder = Color.FromArgb(0x3E, 0x6A, 0xE0),
            DisabledItemBorder = Color.FromArgb(0x1E, 0x22, 0x2A),
            SelectedItemFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemHighlightColor = Color.FromArgb(0x5C, 0x4D, 0x1E),
            UseRoundedCornersForDatagridSelection = true,
            FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255),

            SubItemsBackgroundStart = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsBackgroundEnd = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),

            GroupsBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D),
            GroupsBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            GroupsForeground = Color.FromArgb(0xB3, 0xBB, 0xC9),
            GroupsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            GroupsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            GroupsItemsCount = Color.FromArgb(0x7E, 0x87, 0x97),

            AddItemLineColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            AddItemLineForeColor = Color.FromArgb(0x99, 0xA3, 0xB2)
        };

        // === Sidebar Data Grid Colors ===
        SidebarDataGridColors = new CustomDataGridColors
        {
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            FontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            OddItemBackground = Color.FromArgb(0x23, 0x28, 0x30),
            GridColor = Color.FromArgb(0x1E, 0x22, 0x2A),

            SelectedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedItemBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            FocusedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            FocusedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBorder = Color.FromArgb(0x1E, 0x22, 0x2A),
            DisabledItemBorder = Color.FromArgb(0x1E, 0x22, 0x2A),
            SelectedItemFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemHighlightColor = Color.FromArgb(0x5C, 0x4D, 0x1E),
            UseRoundedCornersForDatagridSelection = true,
            FolderNameRSVPBorderColor = Color.FromArgb(0x3B, 0x42, 0x4E),

            SubItemsBackgroundStart = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsBackgroundEnd = Color.FromArgb(0x26, 0x2B, 0x33),
            SubItemsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsBackgroundInactiveStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsBackgroundInactiveEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            SubItemsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SubItemsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),

            GroupsBackgroundStart = Color.FromArgb(0x1E, 0x22, 0x2A),
            GroupsBackgroundEnd = Color.FromArgb(0x1E, 0x22, 0x2A),
            GroupsForeground = Color.FromArgb(0x99, 0xA3, 0xB2),
            GroupsSelectedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsSelectedForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            GroupsFocusedBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsFocusedBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GroupsBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            GroupsItemsCount = Color.FromArgb(0x7E, 0x87, 0x97),

            AddItemLineColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            AddItemLineForeColor = Color.FromArgb(0x99, 0xA3, 0xB2)
        };

        // === Main Form Grid Colors ===
        NoItemsImageTintColor = Color.FromArgb(0x5A, 0x5A, 0x5A);
        // Uses the primary accent 0x3E, 0x6A, 0xE0, which is (62, 106, 224) in decimal. The same
        // value is the selected-row background in all three grid palettes above, so a change to
        // the accent has to be repeated at each literal.
        MainFormGridSnoozeFontColor = Color.FromArgb(0x3E, 0x6A, 0xE0);
        // The badge fill (38, 43, 51) is the same tone as SubItemsBackgroundStart in the grid
        // palettes, so the conversation count sits on the sub-item surface color.
        MainFormGridConversationCountBackground = Color.FromArgb(0x26, 0x2B, 0x33);
        // The primary text tone (242, 244, 248) is used as the main foreground throughout this
        // theme.
        MainFormGridConversationCountForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // Row icons are tinted (198, 205, 216), one step dimmer than the main text so icons sit
        // slightly below labels in brightness.
        MainFormGridImageTintColor = Color.FromArgb(0xC6, 0xCD, 0xD8);
        // Header icons use (138, 147, 163), darker than the row icon tint at 208. Header glyphs
        // therefore read as less prominent than row glyphs.
        MainFormGridHeaderImageTintColor = Color.FromArgb(0x8A, 0x93, 0xA3);
        // Equals MainFormDataGridColors.Background (26, 29, 35), so the folder header band matches
        // the main grid body. If one changes without the other, a visible seam appears.
        MainFormGridFolderHeader = Color.FromArgb(0x1A, 0x1D, 0x23);

        // === Sidebar Colors ===
        SidebarMinimizedBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D);
        // The minimized and maximized sidebar backgrounds all carry (22, 24, 29), the same value
        // as FormBackground at 319. The sidebar matches the form in both states, and the Start/End
        // pairs produce no visible blend.
        SidebarMinimizedBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D);
        SidebarMaximizedBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D);
        // Both ends of the maximized pair are equal, matching the minimized pair above. Changing
        // only one end introduces a gradient that the other sidebar state lacks.
        SidebarMaximizedBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D);
        // The add-event link uses the brighter accent (93, 138, 255) rather than the base accent
        // (62, 106, 224). This keeps small link text brighter against the (22, 24, 29) sidebar.
        SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(0x5D, 0x8A, 0xFF);
        // Caption text uses the primary text tone so contact names match the main foreground.
        SidebarContactDetailsCaptionForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Sidebar Box Settings Colors ===
        SidebarBoxSettingsIconOverColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The icon color and its hover color at 221 are identical (242, 244, 248), so hovering the
        // box settings icon produces no color change.
        SidebarBoxSettingsIconColor = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Sidebar Box Header Font Colors ===
        SidebarBoxHeaderFontSizeFactor = 0;
        // Box headers use the main text tone. The subtitle on the next line drops to (126, 135,
        // 151), giving two clearly separated text levels.
        SidebarBoxHeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The muted subtitle tone (126, 135, 151) is also GroupsItemsCount in the grid palettes
        // and AttachmentsInactiveArrows, so de-emphasised counts and captions share one gray.
        SidebarBoxSubtitleFontColor = Color.FromArgb(0x7E, 0x87, 0x97);
        // The expanded header pair is (30, 34, 42), one step lighter than the (22, 24, 29) sidebar
        // background, so an expanded box header stands out from its surroundings.
        SidebarBoxExpandedHeaderStart = Color.FromArgb(0x1E, 0x22, 0x2A);
        SidebarBoxExpandedHeaderEnd = Color.FromArgb(0x1E, 0x22, 0x2A);

        // === Sidebar Grid Colors ===
        SidebarGridFirstLineColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The second sidebar line (166, 175, 189) sits between the first line at 232 (242, 244,
        // 248) and the time at 234 (153, 163, 178). The same trio appears in the message multiline
        // colors, so the two lists stay consistent only if both are edited together.
        SidebarGridSecondLineColor = Color.FromArgb(0xA6, 0xAF, 0xBD);
        // The time color (153, 163, 178) is also Label, GridHeaderFontColor and
        // MailHeaderForeground, so timestamps share the general secondary-text gray.
        SidebarGridTimeColor = Color.FromArgb(0x99, 0xA3, 0xB2);

        // === Popup/Form Colors ===
        PopupFormBackgroundStart = Color.FromArgb(0x1E, 0x22, 0x2A);
        // Start and End are equal, so the popup form fill is a flat (30, 34, 42), the same as
        // TextBoxBackground and MailBackground.
        PopupFormBackgroundEnd = Color.FromArgb(0x1E, 0x22, 0x2A);
        // The border (46, 52, 62) equals LightLine, MenuBorder and NotificationWindowBorder. Popup
        // forms and context menus therefore share an outline color.
        PopupFormBorder = Color.FromArgb(0x2E, 0x34, 0x3E);
        // Popup form text uses the primary text tone.
        PopupFormForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Search Box Colors ===
        SearchBoxActiveBorderColor = Color.FromArgb(0x3E, 0x6A, 0xE0);

        // === Mail List Multiline Colors ===
        MessagesMultilineFirstLineColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The three multiline message levels step down in brightness: first (242, 244, 248),
        // second (166, 175, 189), third (138, 147, 163). The first and second values mirror the
        // sidebar grid lines at 232–233.
        MessagesMultilineSecondLineColor = Color.FromArgb(0xA6, 0xAF, 0xBD);
        // The third line is the dimmest of the three at (138, 147, 163), the same as
        // MainFormGridHeaderImageTintColor.
        MessagesMultilineThirdLineColor = Color.FromArgb(0x8A, 0x93, 0xA3);
        // The time color matches SidebarGridTimeColor at 234.
        MessagesMultilineTimeColor = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The unread marker uses the primary accent (62, 106, 224), tying it visually to selection
        // and the unread category dot at 752.
        MessagesUnreadMarkerColor = Color.FromArgb(0x3E, 0x6A, 0xE0);
        // Alpha is zero, so this hover flag color adds nothing visible.
        MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);

        // === Unread Message Background Colors ===
        MessagesUnreadBackgroundStart = Color.FromArgb(0x1D, 0x26, 0x35);
        // Start and End are both (29, 38, 53), a slightly blue-shifted step above the (26, 29, 35)
        // main grid background.
        MessagesUnreadBackgroundEnd = Color.FromArgb(0x1D, 0x26, 0x35);
        // Alpha is zero, so this foreground adds nothing visible wherever it is applied.
        MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
        // Disabled here. The unread background and foreground above are assigned regardless of
        // this flag.
        UseMessagesUnreadColorsByDefault = false;

        // === Mail Body Colors ===
        MailSubject = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The message panel and mail body at 262 share (30, 34, 42). The anti-phishing bar at 266
        // uses the same value, so none of these three areas shows an edge against the others.
        MessagePanelBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        MailBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        // Body text is (222, 227, 235), slightly softer than the (242, 244, 248) used for the
        // subject on the line above.
        MailForeground = Color.FromArgb(0xDE, 0xE3, 0xEB);
        // The link blue (143, 179, 255) is also used for Link, MailHeaderLink, TodayLinkColor and
        // chat mentions, so all links in the app match.
        MailLink = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // Visited links use (167, 139, 250), shifted toward violet so visited and unvisited links
        // are distinguishable against the (30, 34, 42) mail background.
        MailLinkVisited = Color.FromArgb(0xA7, 0x8B, 0xFA);
        // Equal to MailBackground at 262, so the bar blends into the mail body instead of forming
        // a separate band.
        AntiphishingBarBackground = Color.FromArgb(0x1E, 0x22, 0x2A);

        // === Contextual Replies Colors (for expandable reply box styling) ===
        ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors
        {
            ButtonColors =
            {
                Normal =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Foreground = Color.FromArgb(0x12, 0x13, 0x16),
                    Border = Color.FromArgb(200, 200, 200)
                },
                Hover =
                {
                    Background = Color.FromArgb(240, 240, 240),
                    Foreground = Color.FromArgb(0x12, 0x13, 0x16),
                    Border = Color.FromArgb(173, 173, 173)
                }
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

        // === Mail Header Colors ===
        MailHeaderBackground = Color.FromArgb(0x26, 0x2B, 0x33);
        // Matches MailLink at 264, so links in the header and the body look the same.
        MailHeaderLink = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // Header text uses the secondary gray (153, 163, 178), dimmer than the subject at 260.
        MailHeaderForeground = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The conversation line (59, 66, 78) equals DarkLine and AttachmentBorder.
        MailHeaderConversationLine = Color.FromArgb(0x3B, 0x42, 0x4E);
        // The count foreground and its hover variant at 311 are both (166, 175, 189), so on hover
        // only the background changes: from (44, 50, 59) at 310 to (51, 58, 69) at 312.
        MailHeaderConversationCountForeground = Color.FromArgb(0xA6, 0xAF, 0xBD);
        // The resting count background (44, 50, 59) is the tone used for inactive selections
        // elsewhere in this theme.
        MailHeaderConversationCountBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        MailHeaderConversationCountForegroundHover = Color.FromArgb(0xA6, 0xAF, 0xBD);
        // The hover background (51, 58, 69) is one step lighter than 310, which is the only
        // visible hover change for the count.
        MailHeaderConversationCountBackgroundHover = Color.FromArgb(0x33, 0x3A, 0x45);

        // === Form Header Colors ===
        FormHeader = Color.FromArgb(0, 255, 255, 255);
        // FormHeader at 315 and this active variant both have alpha zero, so activating a form
        // makes no difference to the header fill.
        FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
        // The active foreground at 318 holds the same (153, 163, 178), so header text also stays
        // unchanged when a form gains focus.
        FormHeaderForeground = Color.FromArgb(0x99, 0xA3, 0xB2);
        FormHeaderActiveForeground = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The form background (22, 24, 29) is shared with the sidebar, the main tree view, the
        // wizard header and the caption-button hover.
        FormBackground = Color.FromArgb(0x16, 0x18, 0x1D);
        // Form text uses the primary text tone.
        FormForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Form Caption Button Colors (for minimize, maximize, close buttons) ===
        FormCaptionButtonColors = new CustomButtonColors
        {
            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x4D, 0x56, 0x66),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
            ButtonInvertDropDownArrow = true,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = true,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(0x99, 0xA3, 0xB2),
            ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

            ButtonHoverBackColor = Color.FromArgb(70, 100, 183),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(0x31, 0x53, 0xAF),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(0x10, 0x12, 0x16),
            ButtonPressedTextColor = Color.FromArgb(0x99, 0xA3, 0xB2),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
        };

        // === Window Background Colors ===
        FormCaptionButtonBackgroundPressed = Color.FromArgb(0x10, 0x12, 0x16);
        // Caption-button hover and checked at 366 are both (22, 24, 29), equal to FormBackground.
        // Pressed at 364 is darker at (16, 18, 22).
        FormCaptionButtonBackgroundOver = Color.FromArgb(0x16, 0x18, 0x1D);
        // Checked equals hover, so a checked caption button looks like a hovered one.
        FormCaptionButtonBackgroundChecked = Color.FromArgb(0x16, 0x18, 0x1D);
        // Send and read mail forms (368) use (30, 34, 42), one step lighter than FormBackground
        // (22, 24, 29).
        SendMailFormBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        ReadMailFormBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        // The main form Start/End pair is equal at (30, 34, 42), so any blend between them is
        // flat.
        MainFormBackgroundStart = Color.FromArgb(0x1E, 0x22, 0x2A);
        MainFormBackgroundEnd = Color.FromArgb(0x1E, 0x22, 0x2A);
        // The inactive main form header is opaque (30, 34, 42), while the active header on the
        // next line has alpha zero. Unlike the FormHeader pair, these two differ.
        MainFormHeader = Color.FromArgb(0x1E, 0x22, 0x2A);
        // Alpha zero, so the active main-form header contributes no fill of its own.
        MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);

        // === Borders ===
        BorderLine = Color.FromArgb(0x43, 0x4B, 0x58);
        // The active border has alpha zero. Only the inactive BorderLine at 375, (67, 75, 88),
        // carries a visible color.
        BorderLineActive = Color.FromArgb(0, 255, 255, 255);
        // DarkLine (59, 66, 78) has higher channels than LightLine (46, 52, 62) on the next line,
        // so in this palette the two names do not order by brightness. Go by the values when
        // choosing one.
        DarkLine = Color.FromArgb(0x3B, 0x42, 0x4E);
        // LightLine (46, 52, 62) matches MenuBorder, PopupFormBorder and GroupsBorder.
        LightLine = Color.FromArgb(0x2E, 0x34, 0x3E);

        // === Information Bar Colors ===
        InformationBarBackground = Color.FromArgb(0x33, 0x2E, 0x1C);
        // Pale yellow text (237, 223, 163) on the dark olive background at 381, (51, 46, 28).
        // ChatStarredMessageBackColor reuses that background.
        InformationBarForeground = Color.FromArgb(0xED, 0xDF, 0xA3);
        // The main-form information bar uses the neutral (30, 34, 42) surface instead of the olive
        // pair above, so the two bars look different.
        MainFormInformationBarBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        // Main-form bar text uses the primary text tone.
        MainFormInformationBarForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Input Field Colors ===
        PlaceholderText = Color.FromArgb(0x6B, 0x74, 0x80);
        // Equal to MailLink at 264.
        Link = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // A focused input field gets the brighter accent (93, 138, 255). The unfocused border at
        // 391, (67, 75, 88), equals BorderLine, so focus shows as a clear jump in brightness.
        FocusedInputControlBorder = Color.FromArgb(0x5D, 0x8A, 0xFF);
        // Non-input controls get an opaque white focus border (255, 255, 255), brighter than the
        // input-field focus color above.
        FocusedControlBorder = Color.FromArgb(255, 255, 255);
        // Same value as BorderLine at 375, so unfocused inputs blend with ordinary borders.
        UnfocusedInputControlBorder = Color.FromArgb(0x43, 0x4B, 0x58);

        // === Item Header Font Sizes ===
        ItemHeaderFontSizeFactor = 0;

        // === Text Colors ===
        Label = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The disabled label gray (95, 104, 117) is also the disabled text in every button palette
        // and in MenuColors.
        LabelDisabled = Color.FromArgb(0x5F, 0x68, 0x75);

        // === TextBox Colors ===
        TextBoxBackground = Color.FromArgb(0x1E, 0x22, 0x2A);
        // Text-box text uses the primary text tone on the (30, 34, 42) background set at 401.
        TextBoxForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // Disabled and read-only boxes share background (44, 50, 59) and foreground (153, 163,
        // 178), so the two states cannot be told apart by color.
        TextBoxDisabledBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        TextBoxDisabledForeground = Color.FromArgb(0x99, 0xA3, 0xB2);
        // Same pair as the disabled state above.
        TextBoxReadOnlyBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        TextBoxReadOnlyForeground = Color.FromArgb(0x99, 0xA3, 0xB2);

        // === TextBox Contact Colors ===
        TextBoxContactForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The contact token background (36, 48, 79) is also ChatMentionBackColor and
        // ChatReactionMeBackColor.
        TextBoxContactBackground = Color.FromArgb(0x24, 0x30, 0x4F);
        // The token border uses the base accent, one step darker than the selected-token border at
        // 416.
        TextBoxContactBorder = Color.FromArgb(0x3E, 0x6A, 0xE0);

        // === TextBox Selected Contact Colors ===
        TextBoxSelectedContactForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The selected-token background and its border on the next line are both (93, 138, 255),
        // so the border merges into the fill.
        TextBoxSelectedContactBackground = Color.FromArgb(0x5D, 0x8A, 0xFF);
        TextBoxSelectedContactBorder = Color.FromArgb(0x5D, 0x8A, 0xFF);
        // The selection highlight is the base accent (62, 106, 224) with primary-tone text on the
        // next line, matching grid row selection.
        TextBoxHighlight = Color.FromArgb(0x3E, 0x6A, 0xE0);
        TextBoxHighlightText = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === RadioButton Colors ===
        RadioButtonColors = new CustomRadioButtonColors
        {
            CheckedColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(0, 255, 255, 255),
                BorderShadow = Color.FromArgb(0, 255, 255, 255),
                InnerBorder = Color.FromArgb(0x3E, 0x6A, 0xE0)
            },
            CheckedHoverColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(0, 255, 255, 255),
                BorderShadow = Color.FromArgb(0, 255, 255, 255),
                InnerBorder = Color.FromArgb(0x31, 0x57, 0xC9)
            },
            UncheckedColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(219, 219, 219),
                BorderShadow = Color.FromArgb(229, 229, 229),
                InnerBorder = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedHoverColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(0x31, 0x57, 0xC9),
                BorderShadow = Color.FromArgb(229, 229, 229),
                InnerBorder = Color.FromArgb(0, 255, 255, 255)
            },
            DisabledCheckedColors =
            {
                Background = Color.FromArgb(188, 188, 188),
                Border = Color.FromArgb(214, 214, 214),
                BorderShadow = Color.FromArgb(0, 255, 255, 255),
                InnerBorder = Color.FromArgb(237, 237, 237)
            },
            DisabledUncheckedColors =
            {
                Background = Color.FromArgb(237, 237, 237),
                Border = Color.FromArgb(219, 219, 219),
                BorderShadow = Color.FromArgb(237, 237, 237),
                InnerBorder = Color.FromArgb(0, 255, 255, 255)
            }
        };

        // === CheckBox Colors ===
        var checkBoxColors = new CustomCheckBoxColors
        {
            CheckedColors =
            {
                Background = Color.FromArgb(0x3E, 0x6A, 0xE0),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            CheckedPressedColors =
            {
                Background = Color.FromArgb(0x3E, 0x6A, 0xE0),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            CheckedHoverColors =
            {
                Background = Color.FromArgb(0x46, 0x70, 0xE1),
                Border = Color.FromArgb(0, 255, 255, 255),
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
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedPressedColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(219, 219, 219),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedHoverColors =
            {
                Background = Color.FromArgb(255, 255, 255),
                Border = Color.FromArgb(0x31, 0x57, 0xC9),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedDisabledColors =
            {
                Background = Color.FromArgb(237, 237, 237),
                Border = Color.FromArgb(219, 219, 219),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            IndeterminateColors =
            {
                Background = Color.FromArgb(0x3E, 0x6A, 0xE0),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            IndeterminatePressedColors =
            {
                Background = Color.FromArgb(0x3E, 0x6A, 0xE0),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            IndeterminateHoverColors =
            {
                Background = Color.FromArgb(0x31, 0x57, 0xC9),
                Border = Color.FromArgb(0, 255, 255, 255),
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
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            CheckedPressedOverrideColors =
            {
                Background = Color.FromArgb(156, 6, 220),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            CheckedHoverOverrideColors =
            {
                Background = Color.FromArgb(105, 1, 149),
                Border = Color.FromArgb(0, 255, 255, 255),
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
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedPressedOverrideColors =
            {
                Background = Color.FromArgb(239, 199, 255),
                Border = Color.FromArgb(156, 6, 220),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedHoverOverrideColors =
            {
                Background = Color.FromArgb(239, 199, 255),
                Border = Color.FromArgb(105, 1, 149),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            UncheckedDisabledOverrideColors =
            {
                Background = Color.FromArgb(237, 237, 237),
                Border = Color.FromArgb(219, 219, 219),
                Checkmark = Color.FromArgb(0, 255, 255, 255)
            },
            IndeterminateOverrideColors =
            {
                Background = Color.FromArgb(156, 6, 220),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            IndeterminatePressedOverrideColors =
            {
                Background = Color.FromArgb(156, 6, 220),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            IndeterminateHoverOverrideColors =
            {
                Background = Color.FromArgb(105, 1, 149),
                Border = Color.FromArgb(0, 255, 255, 255),
                Checkmark = Color.FromArgb(255, 255, 255)
            },
            IndeterminateDisabledOverrideColors =
            {
                Background = Color.FromArgb(237, 237, 237),
                Border = Color.FromArgb(219, 219, 219),
                Checkmark = Color.FromArgb(188, 188, 188)
            }
        };
        // The check-box palette is stored and also kept in the local checkBoxColors, because the
        // toggle step at 620 reads from that local.
        CheckBoxColors = checkBoxColors;

        // === Toggle Colors ===
        var toggleColors = new CustomToggleColors();
        // The toggle palette is attached before it has any values. The next call fills it.
        ToggleColors = toggleColors;
        // Toggles take every value from checkBoxColors rather than from their own literals. This
        // call must stay after the check-box initializer finishes, and any change to check-box
        // colors above carries over to toggles.
        toggleColors.ReadFromCheckBoxColors(checkBoxColors);

        // === Header Line Colors ===
        ShowMainFormVerticalSplitterLines = true;
        // The vertical splitter lines at 623 and this top line are both enabled. Their color is
        // not set in this block.
        ShowMainFormHorizontalTopLine = true;

        // === Group Header Colors ===
        GroupHeaderBackground = Color.FromArgb(0x26, 0x2B, 0x33);
        // Group header text uses the primary tone on (38, 43, 51) from 627, the same surface as
        // grid sub-items.
        GroupHeaderForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Wizard Header Colors ===
        WizardHeaderBackground = Color.FromArgb(0x16, 0x18, 0x1D);
        // Wizard header text uses the primary tone on (22, 24, 29) from 631, which equals
        // FormBackground.
        WizardHeaderForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === TreeView Colors ===
        TreeViewColors = new CustomTreeViewColors
        {
            FirstLevelForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            Foreground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            SelectedInactiveItemForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            SelectedInactiveItemBackgroundStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedInactiveItemBackgroundEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
            UseRoundedCornersForSelection = true,
            NodeShowMoreForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            ItemImageColor = Color.FromArgb(0x6D, 0x84, 0xC1),
            SelectedItemImageColor = Color.FromArgb(0xDC, 0xE6, 0xFF),
            SelectedInactiveItemImageColor = Color.FromArgb(0x8A, 0x93, 0xA3),
            UnselectableNodeForeground = Color.FromArgb(0x6D, 0x6D, 0x6D)
        };

        // === Main Form TreeView uses the same palette on the darker background ===
        MainFormTreeViewColors = new CustomTreeViewColors
        {
            FirstLevelForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            Foreground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            Background = Color.FromArgb(0x16, 0x18, 0x1D),
            SelectedInactiveItemForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedItemBackgroundStart = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBackgroundEnd = Color.FromArgb(0x3E, 0x6A, 0xE0),
            SelectedItemBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            SelectedInactiveItemBackgroundStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedInactiveItemBackgroundEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
            UseRoundedCornersForSelection = true,
            NodeShowMoreForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            ItemImageColor = Color.FromArgb(0x6D, 0x84, 0xC1),
            SelectedItemImageColor = Color.FromArgb(0xDC, 0xE6, 0xFF),
            SelectedInactiveItemImageColor = Color.FromArgb(0x8A, 0x93, 0xA3),
            UnselectableNodeForeground = Color.FromArgb(0x6D, 0x6D, 0x6D)
        };

        // === Attachment Colors ===
        AttachmentCornerRadius = 100;
        // The attachment corner radius at 679 is 100, as are CategoryCornerRadius and
        // RecentDotCornerRadius. The general RoundedCornersRadius is 8. The background (22, 24,
        // 29) equals FormBackground.
        AttachmentBackground = Color.FromArgb(0x16, 0x18, 0x1D);
        // The attachment border (59, 66, 78) equals DarkLine.
        AttachmentBorder = Color.FromArgb(0x3B, 0x42, 0x4E);
        // A selected attachment gets a muted border (153, 163, 178) around the bright accent fill
        // (93, 138, 255) on the next line. The border is dimmer than the fill.
        AttachmentSelectedBorder = Color.FromArgb(0x99, 0xA3, 0xB2);
        AttachmentSelectedBackground = Color.FromArgb(0x5D, 0x8A, 0xFF);
        // Inactive arrows use the muted caption gray (126, 135, 151).
        AttachmentsInactiveArrows = Color.FromArgb(0x7E, 0x87, 0x97);
        // Text and selected text on the next line are identical, so selection changes only the
        // background and border.
        AttachmentText = Color.FromArgb(0xF2, 0xF4, 0xF8);
        AttachmentSelectedText = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Message Detail Attachment Colors ===
        MessageDetailAttachmentCornerRadius = 100;
        // The message-detail attachment set mirrors the attachment set at 679–686 value for value,
        // except that it has no arrow color. Edits to one set are not applied to the other.
        MessageDetailAttachmentBorder = Color.FromArgb(0x3B, 0x42, 0x4E);
        MessageDetailAttachmentSelectedBorder = Color.FromArgb(0x99, 0xA3, 0xB2);
        // Same as AttachmentSelectedBackground (93, 138, 255).
        MessageDetailAttachmentSelectedBackground = Color.FromArgb(0x5D, 0x8A, 0xFF);
        MessageDetailAttachmentText = Color.FromArgb(0xF2, 0xF4, 0xF8);
        MessageDetailAttachmentSelectedText = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // Same as AttachmentBackground (22, 24, 29).
        MessageDetailAttachmentBackground = Color.FromArgb(0x16, 0x18, 0x1D);

        // === Category Colors ===
        CategoryCornerRadius = 100;

        // === Notification Window Colors ===
        NotificationWindowHeaderIconColor = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The header icon brightens from (153, 163, 178) at 701 to (242, 244, 248) on hover.
        NotificationWindowHeaderIconOverColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        NotificationWindowHeaderForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        NotificationWindowForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // Gray notification text (166, 175, 189) matches the second-line tone used in message
        // lists.
        NotificationWindowGrayText = Color.FromArgb(0xA6, 0xAF, 0xBD);
        // The body pair is (30, 34, 42). The header pair at 708–709 is darker at (22, 24, 29), so
        // the header reads as a separate band.
        NotificationWindowBackgroundStart = Color.FromArgb(0x1E, 0x22, 0x2A);
        NotificationWindowBackgroundEnd = Color.FromArgb(0x1E, 0x22, 0x2A);
        // The header Start/End pair is equal, so the header is flat.
        NotificationWindowHeaderStart = Color.FromArgb(0x16, 0x18, 0x1D);
        NotificationWindowHeaderEnd = Color.FromArgb(0x16, 0x18, 0x1D);
        // The header border has alpha zero. Only the outer window border on the next line, (46,
        // 52, 62), is visible.
        NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);
        NotificationWindowBorder = Color.FromArgb(0x2E, 0x34, 0x3E);
        // Angle 0. With both background ends equal at 706–707, the gradient angle has no visible
        // effect unless those ends are made to differ.
        NotificationWindowBackgroundGradientAngle = 0;
        // Enables rounded corners for the notification window. The radius is not set in this
        // block.
        NotificationWindowUseRoundedCorners = true;

        // === Badge/Count Colors ===
        UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
        // Both count backgrounds and both outlines (720–721) have alpha zero. Only the foregrounds
        // give the badges color: light blue for normal, red for warning.
        UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
        UnreadCountForeground = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // The warning count uses the red (240, 85, 93), the same as RecentCountForeground,
        // CurrentTimeLine and ChatNewMessageSeparatorColor.
        UnreadCountWarningForeground = Color.FromArgb(0xF0, 0x55, 0x5D);
        UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
        UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);

        // === Account Warning Colors ===
        AccountWarning = Color.FromArgb(0xF5, 0xA6, 0x23);
        // The hover warning (247, 184, 74) is a lighter variant of the base account warning (245,
        // 166, 35) at 724.
        AccountWarningHover = Color.FromArgb(0xF7, 0xB8, 0x4A);

        // === Recent Count Colors ===
        RecentCountForeground = Color.FromArgb(0xF0, 0x55, 0x5D);
        // The recent-count background and outline on the next line have alpha zero, so the red
        // text at 728 is the only visible part.
        RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
        RecentCountOutline = Color.FromArgb(0, 255, 255, 255);

        // === Recent Dot Colors ===
        RecentDotBackground = Color.FromArgb(0xF0, 0x55, 0x5D);
        // The dot outline has alpha zero, so the dot is just its red fill at 733.
        RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
        // A radius of 100, the same value used for the category tab dots at 755–756.
        RecentDotCornerRadius = 100;

        // === Category Tab Counter Colors ===
        CategoryTabRecentCountBadgeForeground = Color.FromArgb(0xF0, 0x55, 0x5D);
        // The unread badge text uses the primary tone. The recent badge at 738 uses red. Both sit
        // on the same (51, 58, 69) background set at 740–741.
        CategoryTabUnreadCountBadgeForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        CategoryTabRecentCountBadgeBackground = Color.FromArgb(0x33, 0x3A, 0x45);
        CategoryTabUnreadCountBadgeBackground = Color.FromArgb(0x33, 0x3A, 0x45);
        // Both badge outlines have alpha zero.
        CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
        // Badge corners use a radius of 4, much smaller than the 100 used for the dots below.
        CategoryTabRecentCountBadgeCornerRadius = 4;
        CategoryTabUnreadCountBadgeCornerRadius = 4;
        // Both badge vertical offsets are 50. The badge font size percentage at 748 is 80.
        CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
        // Badge text size percentage is 80. How it is applied is left to the drawing code.
        CategoryTabCountBadgeFontSizePercentage = 80;

        // === Category Tab Dot Colors ===
        CategoryTabRecentDotBackground = Color.FromArgb(0xF0, 0x55, 0x5D);
        // The unread dot uses the primary accent. The recent dot at 751 uses red, matching the
        // badge foregrounds above.
        CategoryTabUnreadDotBackground = Color.FromArgb(0x3E, 0x6A, 0xE0);
        // Both dot outlines have alpha zero.
        CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
        CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
        // Both dot radii are 100, with a dot diameter of 5 at 757.
        CategoryTabRecentDotCornerRadius = 100;
        CategoryTabUnreadDotCornerRadius = 100;
        // Dot diameter is 5. The radius above is set separately.
        CategoryTabDotDiameter = 5;
        // Both dot vertical offsets are 50, the same as the badge offsets at 746–747.
        CategoryTabRecentDotVerticalOffsetPercentage = 50;
        CategoryTabUnreadDotVerticalOffsetPercentage = 50;

        // === Widget Header Colors ===
        WidgetHeaderStart = Color.FromArgb(0x10, 0x12, 0x16);
        // The widget header Start/End pair is flat at (16, 18, 22), the darkest surface in the
        // theme.
        WidgetHeaderEnd = Color.FromArgb(0x10, 0x12, 0x16);
        // The Dark font variant is a light gray (213, 219, 229). The Light variant on the next
        // line is (16, 18, 22), equal to the widget header itself. This constructor does not
        // choose between them.
        WidgetHeaderFontColorDark = Color.FromArgb(0xD5, 0xDB, 0xE5);
        // Same value as WidgetHeaderStart/End, so text drawn in this color does not stand out from
        // that header.
        WidgetHeaderFontColorLight = Color.FromArgb(0x10, 0x12, 0x16);

        // === Widget Background Colors ===
        WidgetBackgroundStart = Color.FromArgb(0x10, 0x12, 0x16);
        // The widget background end and the border on the next line share (16, 18, 22) with the
        // header, so the border is indistinguishable from the fill.
        WidgetBackgroundEnd = Color.FromArgb(0x10, 0x12, 0x16);
        // Equal to the widget background, so the widget border leaves no visible edge.
        WidgetBorder = Color.FromArgb(0x10, 0x12, 0x16);

        // === Calendar Colors ===
        CalendarColors = new CustomCalendarColors
        {
            AllDayBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            HeaderBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D),
            HeaderBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            TodayHeaderBackgroundStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            TodayHeaderBackgroundEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            HoursBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            MainNavigationBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            MainNavigationForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            TodayHeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewHeaderWeekNumbersColor = Color.FromArgb(0x6B, 0x74, 0x80),
            SubheaderBackground = Color.FromArgb(0x1A, 0x1D, 0x23),
            Background = Color.FromArgb(0x1A, 0x1D, 0x23),
            WorkingHoursBackground = Color.FromArgb(0x1A, 0x1D, 0x23),
            NonWorkingHoursBackground = Color.FromArgb(0x16, 0x18, 0x1D),
            AllDayFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HoursFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedDayBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GridStrongLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            GridLightLine = Color.FromArgb(0x26, 0x2B, 0x33),
            GridVeryLightLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            GridDarkLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            MonthViewTodayBorder = Color.FromArgb(0x3E, 0x6A, 0xE0),
            MonthViewDayHeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewDayHeaderEvenFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
            MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
            EvenMonthBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            HeaderBorder = Color.FromArgb(0x43, 0x4B, 0x58),
            CurrentTimeLine = Color.FromArgb(0xF0, 0x55, 0x5D),
            SelectedEventBorder = Color.FromArgb(0xF2, 0xF4, 0xF8),
            InvitationBorder = Color.FromArgb(0x10, 0x12, 0x16),
            RenderEventInvitationsBorders = true,
            RenderEventBorders = true,
            HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
            HeaderTodayCircleColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TodayLinkColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            MoreEventsLinkColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            UseTransparencyForUnselectedEvents = false,
            UseLinearGradientsForEvents = false,
            AllAttendeesFreebusyBackground = Color.FromArgb(0x14, 0x16, 0x1B),
            AllAttendeesFreebusyFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8)
        };

        // A separate instance whose values match CalendarColors field for field. Changing the main
        // calendar does not change the sidebar calendar.
        SidebarCalendarColors = new CustomCalendarColors
        {
            AllDayBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            HeaderBackgroundStart = Color.FromArgb(0x16, 0x18, 0x1D),
            HeaderBackgroundEnd = Color.FromArgb(0x16, 0x18, 0x1D),
            TodayHeaderBackgroundStart = Color.FromArgb(0x2C, 0x32, 0x3B),
            TodayHeaderBackgroundEnd = Color.FromArgb(0x2C, 0x32, 0x3B),
            HoursBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            MainNavigationBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            MainNavigationForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            TodayHeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewHeaderWeekNumbersColor = Color.FromArgb(0x6B, 0x74, 0x80),
            SubheaderBackground = Color.FromArgb(0x1A, 0x1D, 0x23),
            Background = Color.FromArgb(0x1A, 0x1D, 0x23),
            WorkingHoursBackground = Color.FromArgb(0x1A, 0x1D, 0x23),
            NonWorkingHoursBackground = Color.FromArgb(0x16, 0x18, 0x1D),
            AllDayFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HoursFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            SelectedDayBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            GridStrongLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            GridLightLine = Color.FromArgb(0x26, 0x2B, 0x33),
            GridVeryLightLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            GridDarkLine = Color.FromArgb(0x2E, 0x34, 0x3E),
            MonthViewTodayBorder = Color.FromArgb(0x3E, 0x6A, 0xE0),
            MonthViewDayHeaderFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewDayHeaderEvenFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
            MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
            EvenMonthBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            HeaderBorder = Color.FromArgb(0x43, 0x4B, 0x58),
            CurrentTimeLine = Color.FromArgb(0xF0, 0x55, 0x5D),
            SelectedEventBorder = Color.FromArgb(0xF2, 0xF4, 0xF8),
            InvitationBorder = Color.FromArgb(0x10, 0x12, 0x16),
            RenderEventInvitationsBorders = true,
            RenderEventBorders = true,
            HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
            HeaderTodayCircleColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TodayLinkColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            MoreEventsLinkColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
            UseTransparencyForUnselectedEvents = false,
            UseLinearGradientsForEvents = false,
            AllAttendeesFreebusyBackground = Color.FromArgb(0x14, 0x16, 0x1B),
            AllAttendeesFreebusyFontColor = Color.FromArgb(0xF2, 0xF4, 0xF8)
        };

        // === Calendar/Date Picker Colors (MonthCalendar controls) ===
        DateTimePickerCalendarColors = new CustomMonthCalendarColors
        {
            Arrow = Color.FromArgb(0xB3, 0xBB, 0xC9),
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            Foreground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HeaderForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HigherViewHeaderForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            HoverBackground = Color.FromArgb(32, 0x3E, 0x6A, 0xE0),
            InactiveForeground = Color.FromArgb(0xB3, 0xBB, 0xC9),
            SelectionBackground = Color.FromArgb(0x2E, 0x34, 0x3E),
            SelectionBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            SelectionForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            TodayBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TodayForeground = Color.FromArgb(255, 255, 255),
            TodayLinkForeground = Color.FromArgb(0x8F, 0xB3, 0xFF)
        };

        // === Sidebar Date Selector (MonthCalendar control in sidebar) ===
        SidebarDateSelectorColors = new CustomMonthCalendarColors
        {
            Arrow = Color.FromArgb(0xB3, 0xBB, 0xC9),
            Background = Color.FromArgb(0x16, 0x18, 0x1D),
            Foreground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            HeaderForeground = Color.FromArgb(0xB3, 0xBB, 0xC9),
            HigherViewHeaderForeground = Color.FromArgb(0x8F, 0xB3, 0xFF),
            HoverBackground = Color.FromArgb(32, 0x3E, 0x6A, 0xE0),
            InactiveForeground = Color.FromArgb(0xB3, 0xBB, 0xC9),
            SelectionBackground = Color.FromArgb(0x2E, 0x34, 0x3E),
            SelectionBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            SelectionForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            TodayBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TodayForeground = Color.FromArgb(255, 255, 255),
            TodayLinkForeground = Color.FromArgb(0x8F, 0xB3, 0xFF)
        };

        // === Calendar Tasks Header Colors ===
        CalendarTasksHeaderBackground = Color.FromArgb(0x16, 0x18, 0x1D);

        // === Calendar Tasks Dragged Task Pointer Colors ===
        CalendarTasksDraggedTaskPointer = Color.FromArgb(0xF0, 0x55, 0x5D);

        // === Date Selector Colors (compact calendar used in sidebar/weekly views) ===
        DateSelectorForeground = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The delimiter line between week numbers equals DarkLine (59, 66, 78).
        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(0x3B, 0x42, 0x4E);
        // Week numbers use the secondary gray (153, 163, 178).
        DateSelectorWeekNumbers = Color.FromArgb(0x99, 0xA3, 0xB2);
        // The inactive day text (179, 187, 201) matches InactiveForeground in both month-calendar
        // palettes above.
        DateSelectorInactiveForeground = Color.FromArgb(0xB3, 0xBB, 0xC9);
        // The selection border and the background pair at 913–914 are all (46, 52, 62), matching
        // SelectionBackground and SelectionBorder in the month-calendar palettes. The border
        // therefore merges with the fill.
        DateSelectorSelectionBorder = Color.FromArgb(0x2E, 0x34, 0x3E);
        DateSelectorSelectionBackgroundStart = Color.FromArgb(0x2E, 0x34, 0x3E);
        DateSelectorSelectionBackgroundEnd = Color.FromArgb(0x2E, 0x34, 0x3E);
        // Enables rounded corners on the date selector. The radius is not set here.
        UseRoundedCornersForDateSelector = true;

        // === PeoplePicker Card Colors ===
        BusinessCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            CardsBorder = Color.FromArgb(0x3B, 0x42, 0x4E),
            CardsSelectedBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            CardsSelectedBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            CardsSelectedInactiveBackground = Color.FromArgb(0x2C, 0x32, 0x3B),
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        // Identical to BusinessCardsColors field for field, but a separate instance.
        AttachmentCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            CardsBorder = Color.FromArgb(0x3B, 0x42, 0x4E),
            CardsSelectedBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            CardsSelectedBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            CardsSelectedInactiveBackground = Color.FromArgb(0x2C, 0x32, 0x3B),
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        // Differs from the business and attachment card sets only in CardsBorder, which has alpha
        // zero here, so these cards have no visible resting outline.
        CardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            CardsBorder = Color.FromArgb(0, 255, 255, 255),
            CardsSelectedBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            CardsSelectedBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            CardsSelectedInactiveBackground = Color.FromArgb(0x2C, 0x32, 0x3B),
            Background = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsBackground = Color.FromArgb(0x1E, 0x22, 0x2A),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        // The wizard cards have a transparent border and a transparent CardsBackground over
        // Background (44, 50, 59). That value equals AccountWizardBoxBackground, so cards show the
        // wizard surface through them.
        WizardCardsColors = new CustomItemCardsColors
        {
            CardsForeground = Color.FromArgb(0xF2, 0xF4, 0xF8),
            CardsBorder = Color.FromArgb(0, 255, 255, 255),
            CardsSelectedBorder = Color.FromArgb(0x5D, 0x8A, 0xFF),
            CardsSelectedBackground = Color.FromArgb(0x3E, 0x6A, 0xE0),
            CardsSelectedInactiveBackground = Color.FromArgb(0x2C, 0x32, 0x3B),
            Background = Color.FromArgb(0x2C, 0x32, 0x3B),
            CardsBackground = Color.FromArgb(0, 255, 255, 255),
            CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255)
        };

        // === Contacts Selected Item Colors ===
        ContactsSelectorItemBackground = Color.FromArgb(0x10, 0x12, 0x16);
        // The item and selector foreground on the next line are both (138, 147, 163). The item
        // background at 967 is (16, 18, 22), and the selector background at 970 has alpha zero.
        ContactsSelectorItemForeground = Color.FromArgb(0x8A, 0x93, 0xA3);
        ContactsSelectorForeground = Color.FromArgb(0x8A, 0x93, 0xA3);
        // Alpha zero, so the selector itself adds no fill of its own.
        ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);

        // === Progress Bar Colors ===
        ProgressBarInfiniteProgress = Color.FromArgb(0x3E, 0x6A, 0xE0);
        // The indeterminate track is (16, 18, 22), darker than the determinate track (44, 50, 59)
        // at 976. Both fills use the accent.
        ProgressBarInfiniteProgressBackground = Color.FromArgb(0x10, 0x12, 0x16);
        ProgressBarProgress = Color.FromArgb(0x3E, 0x6A, 0xE0);
        ProgressBarBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        // The spinner uses the same accent as both progress fills.
        SpinningWheelForeground = Color.FromArgb(0x3E, 0x6A, 0xE0);

        // === Scrollbar Colors ===
        UseSystemScrollbar = false;
        // With UseSystemScrollbar false at 980, these values style the scrollbar. The thumb (67,
        // 75, 88) equals BorderLine and lightens to (95, 104, 117) on hover.
        ScrollbarThumb = Color.FromArgb(0x43, 0x4B, 0x58);
        ScrollbarThumbHover = Color.FromArgb(0x5F, 0x68, 0x75);

        // === Slider Colors ===
        SliderThumb = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The unfilled slider track (95, 104, 117) sits under the accent-filled part at 987, with
        // a main-tone thumb at 985.
        SliderBarBackground = Color.FromArgb(0x5F, 0x68, 0x75);
        SliderBar = Color.FromArgb(0x3E, 0x6A, 0xE0);

        // === Tab Colors ===
        TabPageForeColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The tab page background (30, 34, 42) matches the general content surface.
        TabPageBackColor = Color.FromArgb(0x1E, 0x22, 0x2A);

        // Every tab foreground is opaque white (255, 255, 255), and every tab back and border
        // color has alpha zero. Only TabUnderlineColor carries the accent, so active, inactive and
        // hovered tabs share one text color. TabSpace is 6.
        TabColors = new CustomTabColors
        {
            TabForeColor = Color.FromArgb(255, 255, 255),
            TabBackColor = Color.FromArgb(0, 255, 255, 255),
            TabInactiveForeColor = Color.FromArgb(255, 255, 255),
            TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
            TabHoverForeColor = Color.FromArgb(255, 255, 255),
            TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
            TabUnderlineColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TabBorderColor = Color.FromArgb(0, 255, 255, 255),
            TabSpace = 6
        };

        // Sidebar tabs use the same accent
        SidebarTabColors = new CustomTabColors
        {
            TabForeColor = Color.FromArgb(255, 255, 255),
            TabBackColor = Color.FromArgb(0, 255, 255, 255),
            TabInactiveForeColor = Color.FromArgb(255, 255, 255),
            TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
            TabHoverForeColor = Color.FromArgb(255, 255, 255),
            TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
            TabUnderlineColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            TabBorderColor = Color.FromArgb(0, 255, 255, 255),
            TabSpace = 6
        };

        // === Account Wizard Colors ===
        AccountWizardBoxHeaderCollapsed = Color.FromArgb(0x2C, 0x32, 0x3B);
        // The collapsed and expanded header colors and both border colors at 1021–1025 are all
        // (44, 50, 59), so expanding a box changes none of them.
        AccountWizardBoxHeaderExpanded = Color.FromArgb(0x2C, 0x32, 0x3B);
        AccountWizardBoxBorderCollapsed = Color.FromArgb(0x2C, 0x32, 0x3B);
        AccountWizardBoxBorderExpanded = Color.FromArgb(0x2C, 0x32, 0x3B);
        AccountWizardBoxBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        // The header icon uses the muted gray (138, 147, 163).
        AccountWizardBoxHeaderIconColor = Color.FromArgb(0x8A, 0x93, 0xA3);
        // The spacing value 8 matches RoundedCornersRadius and ChatMessageSendButtonCornerRadius.
        AccountWizardBoxSpacing = 8;

        // === Popup Colors ===
        PopupBackground = Color.FromArgb(0x33, 0x3A, 0x45);
        // Popup text on the (51, 58, 69) background at 1030. This is lighter than
        // PopupFormBackground (30, 34, 42), so the two popup color families differ.
        PopupText = Color.FromArgb(0xF2, 0xF4, 0xF8);

        // === Rounded Corners Radius ===
        RoundedCornersRadius = 8;

        // === ToolStrip Colors ===
        ToolStripColors = new CustomToolStripColors
        {
            ButtonColors =
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0x3B, 0x42, 0x4E),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x8F, 0xB3, 0xFF),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0x26, 0x2B, 0x33),
                ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderColor = Color.FromArgb(0x3B, 0x42, 0x4E),

                ButtonHoverBackColor = Color.FromArgb(67, 98, 194),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

                ButtonCheckedBackColor = Color.FromArgb(0x2E, 0x51, 0xBB),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

                ButtonPressedBackColor = Color.FromArgb(0x31, 0x57, 0xC9),
                ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderPressedColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
                ButtonBorderDisabledColor = Color.FromArgb(0x5F, 0x68, 0x75),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            },

            HighlightedButtonColors =
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(0x31, 0x57, 0xC9),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x31, 0x57, 0xC9),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = true,

                ButtonBackColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
                ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(67, 98, 194),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(0x2E, 0x51, 0xBB),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(0x31, 0x57, 0xC9),
                ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(0x2A, 0x3A, 0x66),
                ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            },

            UnderlinedButtonColors =
            {
                ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
                ButtonCheckedUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
                ButtonPressedUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
                ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

                ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonHoverTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

                ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonCheckedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
                ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

                ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
                ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
                ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            },

            SeparatorColor = Color.FromArgb(0x3B, 0x42, 0x4E)
        };

        // Shares the tool-strip underlined set's underline, split-line and resting values. It
        // differs in the hover background (40, 42, 45), the checked and pressed backgrounds (16,
        // 18, 22), the white hover and checked text, and the accent pressed text, where the
        // tool-strip version keeps every background transparent and every text color at the main
        // tone.
        SidebarSelectorButtonColors = new CustomUnderlinedButtonColors
        {
            ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
            ButtonHoverUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
            ButtonCheckedUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
            ButtonPressedUnderline = Color.FromArgb(0x5D, 0x8A, 0xFF),
            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
            ButtonInvertDropDownArrow = true,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = true,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

            ButtonHoverBackColor = Color.FromArgb(0x28, 0x2A, 0x2D),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(0x10, 0x12, 0x16),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(0x10, 0x12, 0x16),
            ButtonPressedTextColor = Color.FromArgb(0x5D, 0x8A, 0xFF),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
        };

        // General buttons rest on (51, 58, 69) with a (67, 75, 88) border. Hover (67, 98, 194)
        // matches the tool-strip button hover and drops the border to alpha zero. Checked is (46,
        // 81, 187). Pressed is the neutral (42, 48, 58) rather than an accent. Disabled uses (38,
        // 43, 51).
        ButtonColors = new CustomButtonColors
        {
            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x4D, 0x56, 0x66),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
            ButtonInvertDropDownArrow = true,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = true,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            ButtonBackColor = Color.FromArgb(0x33, 0x3A, 0x45),
            ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderColor = Color.FromArgb(0x43, 0x4B, 0x58),

            ButtonHoverBackColor = Color.FromArgb(67, 98, 194),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(0x2E, 0x51, 0xBB),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(0x2A, 0x30, 0x3A),
            ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(0x26, 0x2B, 0x33),
            ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
        };

        // Matches ToolStripColors.HighlightedButtonColors value for value except
        // ButtonDisabledInvertDropDownArrow, which is false here and true in the tool-strip set.
        HighlightedButtonColors = new CustomButtonColors
        {
            ButtonDropDownSplitLineColor = Color.FromArgb(0x31, 0x57, 0xC9),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0x31, 0x57, 0xC9),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
            ButtonInvertDropDownArrow = true,
            ButtonCheckedInvertDropDownArrow = true,
            ButtonPressedInvertDropDownArrow = true,
            ButtonHoverInvertDropDownArrow = true,
            ButtonDisabledInvertDropDownArrow = false,

            ButtonBackColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),

            ButtonHoverBackColor = Color.FromArgb(67, 98, 194),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),

            ButtonCheckedBackColor = Color.FromArgb(0x2E, 0x51, 0xBB),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonPressedBackColor = Color.FromArgb(0x31, 0x57, 0xC9),
            ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),

            ButtonDisabledBackColor = Color.FromArgb(0x2A, 0x3A, 0x66),
            ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = false
        };

        // A base-color set with no split-line or drop-down arrow members. Hover (70, 100, 183) and
        // checked (49, 83, 175) equal the caption-button values, and pressed uses the accent. It
        // is the only button palette in this constructor with ButtonDisabledInvertImage set to
        // true.
        OptionSelectorButtonColors = new CustomButtonBaseColors
        {
            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderColor = Color.FromArgb(0x43, 0x4B, 0x58),

            ButtonHoverBackColor = Color.FromArgb(70, 100, 183),
            ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderHoverColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

            ButtonCheckedBackColor = Color.FromArgb(0x31, 0x53, 0xAF),
            ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderCheckedColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

            ButtonPressedBackColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            ButtonPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            ButtonBorderPressedColor = Color.FromArgb(0x5D, 0x8A, 0xFF),

            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),

            ButtonInvertImage = true,
            ButtonCheckedInvertImage = true,
            ButtonPressedInvertImage = true,
            ButtonHoverInvertImage = true,
            ButtonDisabledInvertImage = true
        };

        // === Context Menu Colors ===
        MenuColors = new MenuColors
        {
            MenuBackColor = Color.FromArgb(0x1E, 0x22, 0x2A),
            MenuBorder = Color.FromArgb(0x2E, 0x34, 0x3E),
            MenuItemBorder = Color.FromArgb(0, 255, 255, 255),
            MenuItemPressedBackColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            MenuItemSelectedBackColor = Color.FromArgb(0x3E, 0x6A, 0xE0),
            MenuItemTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MenuItemDisabledTextColor = Color.FromArgb(0x5F, 0x68, 0x75),
            MenuItemPressedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MenuItemSelectedTextColor = Color.FromArgb(0xF2, 0xF4, 0xF8),
            MenuItemCheckedBackColor = Color.FromArgb(0xEB, 0xEB, 0xEB),
            MenuItemCheckedInvertImage = false,
            MenuItemInvertImage = true,
            MenuItemPressedInvertImage = true,
            MenuItemSelectedInvertImage = true,
            MenuItemInvertExpandArrow = true,
            MenuItemPressedInvertExpandArrow = true,
            MenuItemSelectedInvertExpandArrow = true,
            SeparatorColor = Color.FromArgb(0x2E, 0x34, 0x3E),
            RoundedCorners = RoundedCorners.Default
        };

        // === Highlight Color ===
        HighlightColor = Color.FromArgb(0x5C, 0x4D, 0x1E);

        // === Chat Colors ===
        ChatMentionForeColor = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // The mention background (36, 48, 79) pairs with the link-blue text at 1347. The same pair
        // is reused for ChatReactionMe at 1353–1354.
        ChatMentionBackColor = Color.FromArgb(0x24, 0x30, 0x4F);
        // The self-mention pair (240, 198, 116) on (58, 50, 32) at 1350 is warm, setting it apart
        // from the blue mention pair above.
        ChatMentionMeForeColor = Color.FromArgb(0xF0, 0xC6, 0x74);
        ChatMentionMeBackColor = Color.FromArgb(0x3A, 0x32, 0x20);
        // Reaction text (213, 219, 229) sits on (51, 58, 69) at 1352, the same fill as
        // PopupBackground.
        ChatReactionForeColor = Color.FromArgb(0xD5, 0xDB, 0xE5);
        ChatReactionBackColor = Color.FromArgb(0x33, 0x3A, 0x45);
        // Same fore and back pair as ChatMentionForeColor and ChatMentionBackColor.
        ChatReactionMeForeColor = Color.FromArgb(0x8F, 0xB3, 0xFF);
        ChatReactionMeBackColor = Color.FromArgb(0x24, 0x30, 0x4F);
        // Thread reply text uses the shared link blue (143, 179, 255).
        ChatThreadReplyForeColor = Color.FromArgb(0x8F, 0xB3, 0xFF);
        // The add-member icon uses the brighter accent (93, 138, 255).
        ChatAddMemberIconColor = Color.FromArgb(0x5D, 0x8A, 0xFF);
        // The new-message separator uses the shared alert red (240, 85, 93).
        ChatNewMessageSeparatorColor = Color.FromArgb(0xF0, 0x55, 0x5D);
        // The selected message background (44, 50, 59) matches the inactive-selection tone used in
        // the grids and tree views.
        ChatSelectedMessageBackColor = Color.FromArgb(0x2C, 0x32, 0x3B);
        ChatSelectedMessageForeColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // Equals InformationBarBackground (51, 46, 28), so starred messages share the information
        // bar's olive fill.
        ChatStarredMessageBackColor = Color.FromArgb(0x33, 0x2E, 0x1C);
        // The date separator line equals ChatDateSeparatorBackground at 1372, so the line and its
        // label fill share one color.
        ChatDateSeparatorLine = Color.FromArgb(0x2C, 0x32, 0x3B);
        // The tooltip background (20, 22, 27) matches AllAttendeesFreebusyBackground in the
        // calendar palettes.
        ChatMessageMenuTooltipBackColor = Color.FromArgb(0x14, 0x16, 0x1B);
        ChatMessageMenuTooltipForeColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The hover value (38, 43, 51) equals ChatMessageMenuBackground at 1370, so hovered and
        // resting menu items share one fill.
        ChatMessageMenuItemHoverBackColor = Color.FromArgb(0x26, 0x2B, 0x33);
        // A corner radius of 8, the same as RoundedCornersRadius.
        ChatMessageSendButtonCornerRadius = 8;
        ChatThreadBoxBackColor = Color.FromArgb(0x1E, 0x22, 0x2A);
        // The thread box radius is 16, twice the send button's 8. Its border on the next line is
        // (46, 52, 62).
        ChatThreadBoxCornerRadius = 16;
        ChatThreadBoxBorderColor = Color.FromArgb(0x2E, 0x34, 0x3E);
        // The menu border matches the thread box border and LightLine.
        ChatMessageMenuBorderColor = Color.FromArgb(0x2E, 0x34, 0x3E);
        ChatMessageMenuBackground = Color.FromArgb(0x26, 0x2B, 0x33);
        // Menu text uses (166, 175, 189), dimmer than the primary tone.
        ChatMessageMenuForeground = Color.FromArgb(0xA6, 0xAF, 0xBD);
        ChatDateSeparatorBackground = Color.FromArgb(0x2C, 0x32, 0x3B);
        // The date separator text (166, 175, 189) sits on the (44, 50, 59) fill set at 1372.
        ChatDateSeparatorForeground = Color.FromArgb(0xA6, 0xAF, 0xBD);

        // === Conversation Summary Colors ===
        ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
        // Subject text uses the primary tone. The border at 1376, (194, 198, 206) written in
        // decimal, also outlines every state of the summarize button below.
        ConversationSummarySubjectColor = Color.FromArgb(0xF2, 0xF4, 0xF8);
        // The error text (141, 146, 164) is written in decimal, unlike the hex literals around it.
        ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
        // Every split line has alpha zero and every invert flag is false. Resting text is white on
        // a transparent back. Hover switches to dark text (18, 19, 22) on (235, 235, 235). Checked
        // and pressed keep a transparent back with that dark text.
        SummarizeButtonColors = new CustomButtonColors
        {
            ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
            ButtonInvertDropDownArrow = false,
            ButtonCheckedInvertDropDownArrow = false,
            ButtonPressedInvertDropDownArrow = false,
            ButtonHoverInvertDropDownArrow = false,
            ButtonDisabledInvertDropDownArrow = false,

            ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonTextColor = Color.FromArgb(255, 255, 255),
            ButtonBorderColor = Color.FromArgb(194, 198, 206),

            ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
            ButtonHoverTextColor = Color.FromArgb(18, 19, 22),
            ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),

            ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonCheckedTextColor = Color.FromArgb(18, 19, 22),
            ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),

            ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonPressedTextColor = Color.FromArgb(18, 19, 22),
            ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),

            ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
            ButtonDisabledTextColor = Color.FromArgb(130, 131, 134),
            ButtonBorderDisabledColor = Color.FromArgb(194, 198, 206),

            ButtonInvertImage = false,
            ButtonCheckedInvertImage = false,
            ButtonPressedInvertImage = false,
            ButtonHoverInvertImage = false,
            ButtonDisabledInvertImage = false
        };

        // === AI Chat Colors ===
        AIChatSuggestionBackground = Color.FromArgb(30, 34, 42);
        // Reads back ToolStripColors.ButtonColors.ButtonHoverBackColor, set to (67, 98, 194) in
        // the tool-strip block, so this line must stay below that block. Changing the tool-strip
        // hover also changes the AI chat suggestion hover. The suggestion background on the line
        // above is (30, 34, 42) written in decimal.
        AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // === Ensure all colors are assigned ===
        CheckAllColorsAssigned(DefaultColorTheme.Instance);

        // === Update renderer ===
        renderer = new Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
    }
}
