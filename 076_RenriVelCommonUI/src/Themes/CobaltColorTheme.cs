/*
 * Fills in the dark Cobalt palette entirely inside its constructor. Single colors, flags and radii
 * are assigned straight onto inherited properties. Grouped settings (data grids, tree views,
 * calendars, cards, tabs, buttons and menus) are built as new objects with initializers. Radio
 * buttons, check boxes and the tool strip are instead created, stored and then edited in place
 * through casts to their concrete state types. A few assignments read values set earlier (sidebar
 * box headers, toggle colors, the AI chat hover color and the menu renderer), so the order of the
 * blocks matters. The constructor ends by calling CheckAllColorsAssigned with
 * DefaultColorTheme.Instance and then building the context-menu renderer from MenuColors.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Cobalt theme.
    /// </summary>
    public class CobaltColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Creates a theme.
        /// </summary>
        public CobaltColorTheme()
        {
            // Flags this palette as dark. Most background values below have channels between 14
            // and 76, while text uses values such as 242, 244, 248. The radio button and check box
            // states are the main exception and keep light fills.
            IsDarkTheme = true;
            // Name is the only text value set in this constructor; every other assignment is a
            // color, a flag, a number, an enum value or a color-group object.
            Name = "Cobalt";

            // Header colors for ordinary data grids. Each state (normal, hovered, pressed) gets
            // one value for Start, Middle and End, so any blend across those three points gives a
            // single flat color per state. Hovering darkens the header from 27, 31, 45 to 19, 22,
            // 32, and pressing darkens it further to 14, 17, 24. Each three-argument
            // Color.FromArgb call builds an opaque color. A channel outside 0 to 255 throws
            // ArgumentException, which would abort the whole constructor.
            DataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(19, 22, 32),

                GridHeaderStart = Color.FromArgb(27, 31, 45),
                GridHeaderMiddle = Color.FromArgb(27, 31, 45),
                GridHeaderEnd = Color.FromArgb(27, 31, 45),

                GridHeaderHoveredStart = Color.FromArgb(19, 22, 32),
                GridHeaderHoveredMiddle = Color.FromArgb(19, 22, 32),
                GridHeaderHoveredEnd = Color.FromArgb(19, 22, 32),

                GridHeaderPressedStart = Color.FromArgb(14, 17, 24),
                GridHeaderPressedMiddle = Color.FromArgb(14, 17, 24),
                GridHeaderPressedEnd = Color.FromArgb(14, 17, 24),

                GridHeaderFontColor = Color.FromArgb(154, 160, 177),

                GridMultilineHeaderSortFontColor = Color.FromArgb(186, 205, 255),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(143, 174, 250),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(186, 205, 255),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(143, 174, 250),
            };

            // General grid palette. Selected, focused and sub-item selected fills all use 56, 91,
            // 176 for both Start and End, and every inactive variant uses 38, 45, 65. Odd rows use
            // 31, 36, 52 against a 19, 22, 32 background. SelectedItemBorder equals GridColor here
            // (27, 31, 45). In MainFormDataGridColors below, the selected border is instead the
            // accent 143, 174, 250. SelectedItemHighlightColor 92, 77, 30 is the same value later
            // given to HighlightColor.
            DataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(19, 22, 32),
                GroupsBackgroundEnd = Color.FromArgb(19, 22, 32),
                GroupsForeground = Color.FromArgb(154, 160, 177),
                GroupsBorder = Color.FromArgb(40, 47, 68),

                GroupsItemsCount = Color.FromArgb(123, 131, 154),

                GroupsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),

                GroupsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),

                Background = Color.FromArgb(19, 22, 32),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(31, 36, 52),
                SelectedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundStart = Color.FromArgb(33, 39, 56),
                SubItemsBackgroundEnd = Color.FromArgb(33, 39, 56),
                SubItemsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                SubItemsBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBorder = Color.FromArgb(27, 31, 45),
                DisabledItemBorder = Color.FromArgb(27, 31, 45),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(27, 31, 45),
                AddItemLineColor = Color.FromArgb(143, 174, 250),
                AddItemLineForeColor = Color.FromArgb(154, 160, 177),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(51, 60, 86)
            };

            // Same values as DataGridHeaderColors, but built as a separate instance, so editing
            // one header color set later does not change the other.
            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(19, 22, 32),

                GridHeaderStart = Color.FromArgb(27, 31, 45),
                GridHeaderMiddle = Color.FromArgb(27, 31, 45),
                GridHeaderEnd = Color.FromArgb(27, 31, 45),

                GridHeaderHoveredStart = Color.FromArgb(19, 22, 32),
                GridHeaderHoveredMiddle = Color.FromArgb(19, 22, 32),
                GridHeaderHoveredEnd = Color.FromArgb(19, 22, 32),

                GridHeaderPressedStart = Color.FromArgb(14, 17, 24),
                GridHeaderPressedMiddle = Color.FromArgb(14, 17, 24),
                GridHeaderPressedEnd = Color.FromArgb(14, 17, 24),

                GridHeaderFontColor = Color.FromArgb(154, 160, 177),

                GridMultilineHeaderSortFontColor = Color.FromArgb(186, 205, 255),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(143, 174, 250),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(186, 205, 255),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(143, 174, 250),
            };

            // Main-form variant of the grid palette. Compared with DataGridColors, it changes
            // GroupsForeground to 182, 186, 198, Background to 23, 27, 38 and OddItemBackground to
            // 26, 30, 44. It also sets SelectedItemBorder to the accent 143, 174, 250, GridColor
            // to 14, 17, 24 and FolderNameRSVPBorderColor to Color.Transparent. Transparent has an
            // alpha of zero, so anything painted with it is fully see-through. The selection,
            // focus and inactive fills stay the same as in DataGridColors.
            MainFormDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(19, 22, 32),
                GroupsBackgroundEnd = Color.FromArgb(19, 22, 32),
                GroupsForeground = Color.FromArgb(182, 186, 198),
                GroupsBorder = Color.FromArgb(40, 47, 68),

                GroupsItemsCount = Color.FromArgb(123, 131, 154),

                GroupsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),

                GroupsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),

                Background = Color.FromArgb(23, 27, 38),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(26, 30, 44),
                SelectedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundStart = Color.FromArgb(33, 39, 56),
                SubItemsBackgroundEnd = Color.FromArgb(33, 39, 56),
                SubItemsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                SubItemsBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBorder = Color.FromArgb(143, 174, 250),
                DisabledItemBorder = Color.FromArgb(27, 31, 45),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(14, 17, 24),
                AddItemLineColor = Color.FromArgb(143, 174, 250),
                AddItemLineForeColor = Color.FromArgb(154, 160, 177),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.Transparent
            };

            // Sidebar variant. It matches DataGridColors except that the group background (Start
            // and End) and the grid Background both become 27, 31, 45, the panel color used for
            // popups, mail and text boxes elsewhere in this theme.
            SidebarDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(27, 31, 45),
                GroupsBackgroundEnd = Color.FromArgb(27, 31, 45),
                GroupsForeground = Color.FromArgb(154, 160, 177),
                GroupsBorder = Color.FromArgb(40, 47, 68),

                GroupsItemsCount = Color.FromArgb(123, 131, 154),

                GroupsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),

                GroupsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                GroupsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),

                Background = Color.FromArgb(27, 31, 45),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(31, 36, 52),
                SelectedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundStart = Color.FromArgb(33, 39, 56),
                SubItemsBackgroundEnd = Color.FromArgb(33, 39, 56),
                SubItemsSelectedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(56, 91, 176),
                SubItemsBackgroundInactiveStart = Color.FromArgb(38, 45, 65),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(38, 45, 65),
                SubItemsFocusedBackgroundStart = Color.FromArgb(56, 91, 176),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                FocusedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBorder = Color.FromArgb(27, 31, 45),
                DisabledItemBorder = Color.FromArgb(27, 31, 45),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(27, 31, 45),
                AddItemLineColor = Color.FromArgb(143, 174, 250),
                AddItemLineForeColor = Color.FromArgb(154, 160, 177),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(51, 60, 86)
            };

            // Tint for the image shown when a list is empty. All three channels are 90, so it is a
            // neutral gray, unlike the blue-leaning grays this theme uses for text.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // Extras for the main-form grid. Snoozed text reuses the accent 143, 174, 250, and the
            // conversation count uses 242, 244, 248 text on 33, 39, 56.
            MainFormGridSnoozeFontColor = Color.FromArgb(143, 174, 250);
            MainFormGridConversationCountBackground = Color.FromArgb(33, 39, 56);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            // Row icons and header icons are tinted separately: rows with the lighter 201, 204,
            // 213 and headers with 137, 144, 164. MainFormGridFolderHeader matches the main-form
            // grid Background, 23, 27, 38.
            MainFormGridImageTintColor = Color.FromArgb(201, 204, 213);
            MainFormGridHeaderImageTintColor = Color.FromArgb(137, 144, 164);
            MainFormGridFolderHeader = Color.FromArgb(23, 27, 38);

            // All four sidebar background values (minimized and maximized, Start and End) are 19,
            // 22, 32, the same as FormBackground further down. Switching between the two sidebar
            // states therefore selects the same color.
            SidebarMinimizedBackgroundStart = Color.FromArgb(19, 22, 32);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(19, 22, 32);
            SidebarMaximizedBackgroundStart = Color.FromArgb(19, 22, 32);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(19, 22, 32);
            // The add-event link in the sidebar calendar uses the accent color. The contact
            // caption and both settings icon values use the main foreground, so the normal and
            // "over" icon colors are equal.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(143, 174, 250);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // Set to zero, as ItemHeaderFontSizeFactor is further down. The box header then takes
            // the main foreground, and the subtitle takes 123, 131, 154, the same gray as the grid
            // group item counts.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(123, 131, 154);
            // These are copies, not links. Color is a struct, so this reads the current maximized
            // sidebar background (19, 22, 32) and stores it. These two lines must stay after the
            // sidebar background assignments; placed earlier, they would copy whatever those
            // properties held before. A later change to the maximized background will not carry
            // over to the expanded box header.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;

            // Two-line sidebar rows use the main foreground for the first line, 167, 172, 188 for
            // the second and 154, 160, 177 for times. The same grays return for the message list
            // rows below.
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(167, 172, 188);
            SidebarGridTimeColor = Color.FromArgb(154, 160, 177);

            // Popup forms use the panel background 27, 31, 45 with a 40, 47, 68 border. That
            // border value is also used for grid group borders, menus, notification windows and
            // chat thread boxes.
            PopupFormBackgroundStart = Color.FromArgb(27, 31, 45);
            PopupFormBackgroundEnd = Color.FromArgb(27, 31, 45);
            PopupFormBorder = Color.FromArgb(40, 47, 68);
            PopupFormForeground = Color.FromArgb(242, 244, 248);
            // The active search box border is the accent 143, 174, 250, the same value as
            // FocusedInputControlBorder.
            SearchBoxActiveBorderColor = Color.FromArgb(143, 174, 250);

            // Message list rows have three text lines that step down in brightness: 242, 244, 248,
            // then 167, 172, 188, then 137, 144, 164. The unread marker takes the accent color.
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(167, 172, 188);
            MessagesMultilineThirdLineColor = Color.FromArgb(137, 144, 164);
            MessagesMultilineTimeColor = Color.FromArgb(154, 160, 177);
            MessagesUnreadMarkerColor = Color.FromArgb(143, 174, 250);
            // Color.Transparent has an alpha of zero, as does MessagesUnreadForeground just below,
            // so nothing painted with either value is visible.
            MessagesHoverFlagUnreadColor = Color.Transparent;

            // Unread rows get a 27, 38, 61 background with Start equal to End.
            // UseMessagesUnreadColorsByDefault is left false, so these values are defined without
            // that default flag being on.
            MessagesUnreadBackgroundStart = Color.FromArgb(27, 38, 61);
            MessagesUnreadBackgroundEnd = Color.FromArgb(27, 38, 61);
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            // Reading pane: the message panel and mail body share 27, 31, 45. Body text at 225,
            // 227, 232 sits a step below the subject's 242, 244, 248. Links use 186, 205, 255 and
            // visited links 189, 170, 241.
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(27, 31, 45);
            MailBackground = Color.FromArgb(27, 31, 45);
            MailForeground = Color.FromArgb(225, 227, 232);
            MailLink = Color.FromArgb(186, 205, 255);
            MailLinkVisited = Color.FromArgb(189, 170, 241);
            // The antiphishing bar uses the same background as the mail body, so it is not set
            // apart by color.
            AntiphishingBarBackground = Color.FromArgb(27, 31, 45);

            // The target-typed new() creates the property's declared type. The nested initializers
            // below have no new of their own, so C# writes into the objects that ButtonColors,
            // DarkButtonColors and their Normal and Hover getters already return. This works only
            // if constructing the outer object has already created those members; a null there
            // would throw NullReferenceException. Neither set uses the Cobalt blues: the light set
            // is 18, 19, 22 on 255, 255, 255, and the dark set is 210, 210, 210 on 35, 37, 35.
            ContextualRepliesColors = new()
            {
                ButtonColors =
                {
                    Normal =
                    {
                        // light style defaults
                        Background = Color.FromArgb(255, 255, 255),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(200, 200, 200),
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(240, 240, 240),
                        Foreground = Color.FromArgb(18, 19, 22),
                        Border = Color.FromArgb(173, 173, 173),
                    }
                },
                DarkButtonColors =
                {
                    Normal =
                    {
                        // dark style defaults
                        Background = Color.FromArgb(35, 37, 35),
                        Foreground = Color.FromArgb(210, 210, 210),
                        Border = Color.FromArgb(200, 200, 200),
                    },
                    Hover =
                    {
                        Background = Color.FromArgb(82, 82, 82),
                        Foreground = Color.FromArgb(227, 227, 227),
                        Border = Color.FromArgb(227, 227, 227),
                    },
                },
                RoundedCorners = true
            };

            // The mail header band uses 33, 39, 56 with 154, 160, 177 text and the shared link
            // color. The conversation count fill lightens on hover from 38, 45, 65 to 44, 52, 76,
            // while its text stays 167, 172, 188.
            MailHeaderBackground = Color.FromArgb(33, 39, 56);
            MailHeaderLink = Color.FromArgb(186, 205, 255);
            MailHeaderForeground = Color.FromArgb(154, 160, 177);
            MailHeaderConversationLine = Color.FromArgb(51, 60, 86);
            MailHeaderConversationCountForeground = Color.FromArgb(167, 172, 188);
            MailHeaderConversationCountBackground = Color.FromArgb(38, 45, 65);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(167, 172, 188);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(44, 52, 76);

            // Both form header fills are transparent, and the header text is 154, 160, 177 whether
            // the form is active or not.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(154, 160, 177);
            FormHeaderActiveForeground = Color.FromArgb(154, 160, 177);

            // The form body uses 19, 22, 32 with the main foreground. The same pair appears as the
            // sidebar background and the main tree view background.
            FormBackground = Color.FromArgb(19, 22, 32);
            FormForeground = Color.FromArgb(242, 244, 248);

            // Caption buttons have a transparent fill and transparent borders at rest. Hover fills
            // with 72, 102, 173, checked with 52, 85, 164 and pressed with 14, 17, 24.
            // OptionSelectorButtonColors reuses the same hover and checked fills. ButtonColors
            // further down shares these split-line and invert settings but has a visible resting
            // fill of 44, 52, 76.
            FormCaptionButtonColors = new CustomButtonColors()
            {
                // button
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(66, 78, 113),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(154, 160, 177),

                ButtonHoverBackColor = Color.FromArgb(72, 102, 173),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(52, 85, 164),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(14, 17, 24),
                ButtonPressedTextColor = Color.FromArgb(154, 160, 177),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(92, 99, 120),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };
            // These separate caption-button backgrounds are not taken from
            // FormCaptionButtonColors. Pressed matches its ButtonPressedBackColor (14, 17, 24),
            // while "over" and checked are both 19, 22, 32.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(14, 17, 24);
            FormCaptionButtonBackgroundOver = Color.FromArgb(19, 22, 32);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(19, 22, 32);

            // The compose and read forms both use the panel background 27, 31, 45.
            SendMailFormBackground = Color.FromArgb(27, 31, 45);
            ReadMailFormBackground = Color.FromArgb(27, 31, 45);

            // The main form background has Start equal to End (27, 31, 45), so any gradient
            // between them is a single color.
            MainFormBackgroundStart = Color.FromArgb(27, 31, 45);
            MainFormBackgroundEnd = Color.FromArgb(27, 31, 45);

            // MainFormHeader is 27, 31, 45, and both MainFormHeaderActive and BorderLineActive are
            // transparent. BorderLine is 57, 67, 98, the same value as
            // UnfocusedInputControlBorder. DarkLine is 51, 60, 86 and LightLine is 40, 47, 68.
            MainFormHeader = Color.FromArgb(27, 31, 45);
            MainFormHeaderActive = Color.Transparent;
            BorderLine = Color.FromArgb(57, 67, 98);
            BorderLineActive = Color.Transparent;
            DarkLine = Color.FromArgb(51, 60, 86);
            LightLine = Color.FromArgb(40, 47, 68);

            // Information bars pair a 51, 46, 28 fill with 237, 223, 163 text. The main-form bar
            // that follows uses the neutral panel background and main foreground instead.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);

            MainFormInformationBarBackground = Color.FromArgb(27, 31, 45);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            // Placeholder text is 102, 110, 133, the same value as the calendar week-number
            // headers.
            PlaceholderText = Color.FromArgb(102, 110, 133);
            Link = Color.FromArgb(186, 205, 255);

            // There are two focus borders: input controls get the accent 143, 174, 250, and other
            // focused controls get 255, 255, 255.
            FocusedInputControlBorder = Color.FromArgb(143, 174, 250);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);

            // Unfocused inputs share BorderLine's 57, 67, 98, so an input border changes only in
            // color when focus arrives, from 57, 67, 98 to the accent.
            UnfocusedInputControlBorder = Color.FromArgb(57, 67, 98);

            // Zero again, matching SidebarBoxHeaderFontSizeFactor. Labels use 154, 160, 177, and
            // disabled labels use 92, 99, 120, the disabled text value used across every button
            // set here.
            ItemHeaderFontSizeFactor = 0;
            Label = Color.FromArgb(154, 160, 177);
            LabelDisabled = Color.FromArgb(92, 99, 120);
            // Text boxes: the disabled and read-only states get the same pair, 154, 160, 177 text
            // on 38, 45, 65, so the two states are not told apart by color.
            TextBoxBackground = Color.FromArgb(27, 31, 45);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            TextBoxDisabledBackground = Color.FromArgb(38, 45, 65);
            TextBoxDisabledForeground = Color.FromArgb(154, 160, 177);
            TextBoxReadOnlyBackground = Color.FromArgb(38, 45, 65);
            TextBoxReadOnlyForeground = Color.FromArgb(154, 160, 177);
            // Contact tokens inside a text box use a 32, 47, 80 fill normally and 71, 104, 185
            // when selected. Both keep the accent border and 242, 244, 248 text, so only the fill
            // differs. 32, 47, 80 reappears as the chat mention background.
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(32, 47, 80);
            TextBoxContactBorder = Color.FromArgb(143, 174, 250);
            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(71, 104, 185);
            TextBoxSelectedContactBorder = Color.FromArgb(143, 174, 250);
            // Text selection reuses the grid selection fill 56, 91, 176 with the main foreground.
            TextBoxHighlight = Color.FromArgb(56, 91, 176);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            // The radio button colors are created with their own state objects, stored in
            // RadioButtonColors at once, and then edited in place. The edits go through the local
            // radioButtonColors, the same instance just stored, so they show up through the
            // property as long as it keeps that reference.
            CustomRadioButtonColors radioButtonColors = new();
            RadioButtonColors = radioButtonColors;

            // Each state property is cast to CustomRadioButtonStateColors to reach its setters. If
            // a state object had another type, the cast would throw InvalidCastException and abort
            // the constructor. The checked state uses a 255, 255, 255 background, no outer border
            // or shadow, and an accent inner border.
            var radioCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedColors;
            radioCheckedColors.Background = Color.FromArgb(255, 255, 255);
            radioCheckedColors.Border = Color.Transparent;
            radioCheckedColors.BorderShadow = Color.Transparent;
            radioCheckedColors.InnerBorder = Color.FromArgb(143, 174, 250);

            // Checked-hover differs from checked only in InnerBorder, which goes from 143, 174,
            // 250 to 43, 71, 141.
            var radioCheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.CheckedHoverColors;
            radioCheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
            radioCheckedHoverColors.Border = Color.Transparent;
            radioCheckedHoverColors.BorderShadow = Color.Transparent;
            radioCheckedHoverColors.InnerBorder = Color.FromArgb(43, 71, 141);

            // Unchecked states are the reverse of the checked ones: the outer Border is drawn
            // (219, 219, 219) over a 229, 229, 229 shadow, and InnerBorder is transparent. The
            // background stays 255, 255, 255 in all four enabled radio states.
            var radioUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedColors;
            radioUncheckedColors.Background = Color.FromArgb(255, 255, 255);
            radioUncheckedColors.Border = Color.FromArgb(219, 219, 219);
            radioUncheckedColors.BorderShadow = Color.FromArgb(229, 229, 229);
            radioUncheckedColors.InnerBorder = Color.Transparent;

            // The only change on hover is Border, from 219, 219, 219 to 43, 71, 141, the same
            // value the checked-hover inner border uses.
            var radioUncheckedHoverColors = (CustomRadioButtonStateColors)radioButtonColors.UncheckedHoverColors;
            radioUncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
            radioUncheckedHoverColors.Border = Color.FromArgb(43, 71, 141);
            radioUncheckedHoverColors.BorderShadow = Color.FromArgb(229, 229, 229);
            radioUncheckedHoverColors.InnerBorder = Color.Transparent;

            // Disabled radios use only grays. Checked has a 188, 188, 188 background, 214, 214,
            // 214 border and 237, 237, 237 inner border. Unchecked has a 237, 237, 237 background
            // with a 219, 219, 219 border and no inner border.
            var radioDisabledCheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledCheckedColors;
            radioDisabledCheckedColors.Background = Color.FromArgb(188, 188, 188);
            radioDisabledCheckedColors.Border = Color.FromArgb(214, 214, 214);
            radioDisabledCheckedColors.BorderShadow = Color.Transparent;
            radioDisabledCheckedColors.InnerBorder = Color.FromArgb(237, 237, 237);

            var radioDisabledUncheckedColors = (CustomRadioButtonStateColors)radioButtonColors.DisabledUncheckedColors;
            radioDisabledUncheckedColors.Background = Color.FromArgb(237, 237, 237);
            radioDisabledUncheckedColors.Border = Color.FromArgb(219, 219, 219);
            radioDisabledUncheckedColors.BorderShadow = Color.FromArgb(237, 237, 237);
            radioDisabledUncheckedColors.InnerBorder = Color.Transparent;

            // Check boxes follow the same create, store, then edit pattern. The twelve normal
            // states cover checked, unchecked and indeterminate, each in resting, pressed, hover
            // and disabled forms. Twelve Override states after them repeat that layout with a
            // different fill, and every state object is reached through a cast to
            // CustomCheckBoxStateColors.
            CustomCheckBoxColors checkBoxColors = new();
            CheckBoxColors = checkBoxColors;

            // Checked and checked-pressed are identical: a 56, 91, 176 fill, a transparent border
            // and a 255, 255, 255 check mark. Only hover changes the fill, to 68, 101, 181.
            var checkedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedColors;
            checkedColors.Background = Color.FromArgb(56, 91, 176);
            checkedColors.Border = Color.Transparent;
            checkedColors.Checkmark = Color.FromArgb(255, 255, 255);

            var checkedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedColors;
            checkedPressedColors.Background = Color.FromArgb(56, 91, 176);
            checkedPressedColors.Border = Color.Transparent;
            checkedPressedColors.Checkmark = Color.FromArgb(255, 255, 255);

            var checkedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverColors;
            checkedHoverColors.Background = Color.FromArgb(68, 101, 181);
            checkedHoverColors.Border = Color.Transparent;
            checkedHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

            // Every disabled state, normal or Override, checked or not, uses a 237, 237, 237 fill
            // and a 219, 219, 219 border. The mark is 188, 188, 188 for checked and indeterminate
            // and transparent for unchecked.
            var checkedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledColors;
            checkedDisabledColors.Background = Color.FromArgb(237, 237, 237);
            checkedDisabledColors.Border = Color.FromArgb(219, 219, 219);
            checkedDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

            // Unchecked boxes have a white fill, a 219, 219, 219 border and a transparent mark.
            // Pressed equals resting, and hover changes only the border, to 43, 71, 141.
            var uncheckedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedColors;
            uncheckedColors.Background = Color.FromArgb(255, 255, 255);
            uncheckedColors.Border = Color.FromArgb(219, 219, 219);
            uncheckedColors.Checkmark = Color.Transparent;

            var uncheckedPressedColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedColors;
            uncheckedPressedColors.Background = Color.FromArgb(255, 255, 255);
            uncheckedPressedColors.Border = Color.FromArgb(219, 219, 219);
            uncheckedPressedColors.Checkmark = Color.Transparent;

            var uncheckedHoverColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverColors;
            uncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
            uncheckedHoverColors.Border = Color.FromArgb(43, 71, 141);
            uncheckedHoverColors.Checkmark = Color.Transparent;

            var uncheckedDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledColors;
            uncheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
            uncheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
            uncheckedDisabledColors.Checkmark = Color.Transparent;

            // Indeterminate states copy the checked ones except on hover, where the fill is 43,
            // 71, 141 instead of checked-hover's 68, 101, 181.
            var indeterminateColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateColors;
            indeterminateColors.Background = Color.FromArgb(56, 91, 176);
            indeterminateColors.Border = Color.Transparent;
            indeterminateColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminatePressedColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedColors;
            indeterminatePressedColors.Background = Color.FromArgb(56, 91, 176);
            indeterminatePressedColors.Border = Color.Transparent;
            indeterminatePressedColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminateHoverColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverColors;
            indeterminateHoverColors.Background = Color.FromArgb(43, 71, 141);
            indeterminateHoverColors.Border = Color.Transparent;
            indeterminateHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminateDisabledColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledColors;
            indeterminateDisabledColors.Background = Color.FromArgb(237, 237, 237);
            indeterminateDisabledColors.Border = Color.FromArgb(219, 219, 219);
            indeterminateDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

            // Override states: checked and indeterminate use 156, 6, 220 at rest and when pressed,
            // and 105, 1, 149 on hover, with a white mark and no border. Disabled override states
            // reuse the normal disabled grays.
            var checkedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedOverrideColors;
            checkedOverrideColors.Background = Color.FromArgb(156, 6, 220);
            checkedOverrideColors.Border = Color.Transparent;
            checkedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var checkedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedPressedOverrideColors;
            checkedPressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
            checkedPressedOverrideColors.Border = Color.Transparent;
            checkedPressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var checkedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedHoverOverrideColors;
            checkedHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
            checkedHoverOverrideColors.Border = Color.Transparent;
            checkedHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var checkedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.CheckedDisabledOverrideColors;
            checkedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
            checkedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
            checkedDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

            // Unchecked Override states keep a 239, 199, 255 fill with a 156, 6, 220 border. On
            // hover the border darkens to 105, 1, 149, and the mark stays transparent.
            var uncheckedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedOverrideColors;
            uncheckedOverrideColors.Background = Color.FromArgb(239, 199, 255);
            uncheckedOverrideColors.Border = Color.FromArgb(156, 6, 220);
            uncheckedOverrideColors.Checkmark = Color.Transparent;

            var uncheckedPressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedPressedOverrideColors;
            uncheckedPressedOverrideColors.Background = Color.FromArgb(239, 199, 255);
            uncheckedPressedOverrideColors.Border = Color.FromArgb(156, 6, 220);
            uncheckedPressedOverrideColors.Checkmark = Color.Transparent;

            var uncheckedHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedHoverOverrideColors;
            uncheckedHoverOverrideColors.Background = Color.FromArgb(239, 199, 255);
            uncheckedHoverOverrideColors.Border = Color.FromArgb(105, 1, 149);
            uncheckedHoverOverrideColors.Checkmark = Color.Transparent;

            var uncheckedDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.UncheckedDisabledOverrideColors;
            uncheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
            uncheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
            uncheckedDisabledOverrideColors.Checkmark = Color.Transparent;

            // Indeterminate Override repeats the checked Override values exactly, including the
            // 105, 1, 149 hover fill, so for Override the two hover states match. In the normal
            // group they differ.
            var indeterminateOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateOverrideColors;
            indeterminateOverrideColors.Background = Color.FromArgb(156, 6, 220);
            indeterminateOverrideColors.Border = Color.Transparent;
            indeterminateOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminatePressedOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminatePressedOverrideColors;
            indeterminatePressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
            indeterminatePressedOverrideColors.Border = Color.Transparent;
            indeterminatePressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminateHoverOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateHoverOverrideColors;
            indeterminateHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
            indeterminateHoverOverrideColors.Border = Color.Transparent;
            indeterminateHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

            var indeterminateDisabledOverrideColors = (CustomCheckBoxStateColors)checkBoxColors.IndeterminateDisabledOverrideColors;
            indeterminateDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
            indeterminateDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
            indeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

            // Toggle colors are stored first and then filled from the check box palette. The
            // toggle states get no values of their own in this constructor.
            CustomToggleColors toggleColors = new();
            ToggleColors = toggleColors;
            // This must run after all twenty-four check box states above have been written, so
            // that it reads their final values. Called earlier, it would read whatever the state
            // objects held when they were created.
            toggleColors.ReadFromCheckBoxColors(checkBoxColors);

            // Both splitter-line flags are on. The group header uses 33, 39, 56, the grid sub-item
            // fill, and the wizard header uses the form background 19, 22, 32, both with the main
            // foreground.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            GroupHeaderBackground = Color.FromArgb(33, 39, 56);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);
            WizardHeaderBackground = Color.FromArgb(19, 22, 32);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);

            // General tree view palette. First-level nodes and the "show more" entry use 186, 205,
            // 255, the link color. Selected nodes use 56, 91, 176 with an accent border. Inactive
            // selections drop to 38, 45, 65 with no border. Item images shift from 127, 154, 203
            // to 221, 231, 255 when selected and to 137, 144, 164 when selected but inactive.
            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(186, 205, 255),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(27, 31, 45),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBorder = Color.FromArgb(143, 174, 250),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(38, 45, 65),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(38, 45, 65),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(186, 205, 255),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(127, 154, 203),
                SelectedItemImageColor = Color.FromArgb(221, 231, 255),
                SelectedInactiveItemImageColor = Color.FromArgb(137, 144, 164)
            };

            // Identical to TreeViewColors except Background, which is 19, 22, 32 (the form
            // background) instead of 27, 31, 45. It is built as a separate instance.
            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(186, 205, 255),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(19, 22, 32),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(56, 91, 176),
                SelectedItemBackgroundEnd = Color.FromArgb(56, 91, 176),
                SelectedItemBorder = Color.FromArgb(143, 174, 250),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(38, 45, 65),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(38, 45, 65),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(186, 205, 255),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(127, 154, 203),
                SelectedItemImageColor = Color.FromArgb(221, 231, 255),
                SelectedInactiveItemImageColor = Color.FromArgb(137, 144, 164)
            };

            // Attachment chips: a 19, 22, 32 fill with a 51, 60, 86 border. When selected they use
            // a 71, 104, 185 fill with a 154, 160, 177 border, and text stays 242, 244, 248 in
            // both cases. CornerRadius 100 is also used for message-detail attachments, categories
            // and all the dots below, while the count badges use 4.
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(19, 22, 32);
            AttachmentBorder = Color.FromArgb(51, 60, 86);
            AttachmentSelectedBorder = Color.FromArgb(154, 160, 177);
            AttachmentSelectedBackground = Color.FromArgb(71, 104, 185);
            AttachmentsInactiveArrows = Color.FromArgb(123, 131, 154);
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // The message-detail attachment values match the attachment values just above one for
            // one. No inactive-arrow color is set for this group.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(51, 60, 86);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(154, 160, 177);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(71, 104, 185);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(19, 22, 32);

            // Same radius value, 100, as the attachment chips.
            CategoryCornerRadius = 100;

            // Notification windows: the header icon brightens on "over" from 154, 160, 177 to 242,
            // 244, 248. Secondary text uses 167, 172, 188. The header is 19, 22, 32 over a 27, 31,
            // 45 body, with no header border and a 40, 47, 68 outer border.
            NotificationWindowHeaderIconColor = Color.FromArgb(154, 160, 177);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(167, 172, 188);
            NotificationWindowBackgroundStart = Color.FromArgb(27, 31, 45);
            NotificationWindowBackgroundEnd = Color.FromArgb(27, 31, 45);
            NotificationWindowHeaderStart = Color.FromArgb(19, 22, 32);
            NotificationWindowHeaderEnd = Color.FromArgb(19, 22, 32);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(40, 47, 68);
            // The angle is 0, but background Start equals End and header Start equals End, so with
            // these values any gradient is a single color whatever the angle.
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // For both unread and warning counts, the backgrounds and outlines are transparent,
            // leaving only the foregrounds: 186, 205, 255 normally and 240, 85, 93 for warnings.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(186, 205, 255);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;
            // Account warnings use 245, 166, 35, lightening to 247, 184, 74 on hover.
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);
            // Recent counts and the recent dot use 240, 85, 93 with transparent backgrounds and
            // outlines. The same red value serves as the calendar current-time line, the
            // dragged-task pointer, the chat new-message separator and the unread warning text.
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;

            // Category tab badges share a 44, 52, 76 fill, also the resting fill of ButtonColors
            // and of PopupBackground. Recent counts are drawn in red (240, 85, 93) and unread
            // counts in the main foreground, and neither badge has an outline.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(44, 52, 76);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(44, 52, 76);
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;
            // Badges get a radius of 4, far smaller than the 100 used for dots, chips and
            // categories.
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            // Both badge offsets are 50 percent, and the two dot offsets further down are also 50.
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            // Badge text is set to 80 percent; one value covers both the recent and unread badges.
            CategoryTabCountBadgeFontSizePercentage = 80;
            // The recent dot is red (240, 85, 93) and the unread dot uses the selection fill 56,
            // 91, 176. Neither has an outline, and both use radius 100.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(56, 91, 176);
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            // Dot diameter 5 applies to both the recent and unread dots on category tabs.
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The widget header Start and End, background Start and End, and border are all 14,
            // 17, 24, so these parts share one color. The two header font colors are 217, 219, 225
            // and 14, 17, 24.
            WidgetHeaderStart = Color.FromArgb(14, 17, 24);
            WidgetHeaderEnd = Color.FromArgb(14, 17, 24);
            WidgetHeaderFontColorDark = Color.FromArgb(217, 219, 225);
            WidgetHeaderFontColorLight = Color.FromArgb(14, 17, 24);
            WidgetBackgroundStart = Color.FromArgb(14, 17, 24);
            WidgetBackgroundEnd = Color.FromArgb(14, 17, 24);
            WidgetBorder = Color.FromArgb(14, 17, 24);

            // Main calendar palette. Working hours and the day body use 23, 27, 38, and
            // non-working hours use 19, 22, 32. Today's header steps up to 38, 45, 65, and the
            // selected day uses the selection fill. The current-time line is red (240, 85, 93),
            // and the today border uses the accent. Borders are drawn for both events and
            // invitations, while transparency and linear gradients for events are off. The
            // free/busy row uses 17, 20, 30, the same as the chat tooltip background.
            CalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(27, 31, 45),
                HeaderBackgroundStart = Color.FromArgb(19, 22, 32),
                HeaderBackgroundEnd = Color.FromArgb(19, 22, 32),
                TodayHeaderBackgroundStart = Color.FromArgb(38, 45, 65),
                TodayHeaderBackgroundEnd = Color.FromArgb(38, 45, 65),
                HoursBackground = Color.FromArgb(27, 31, 45),
                MainNavigationBackground = Color.FromArgb(27, 31, 45),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(23, 27, 38),
                Background = Color.FromArgb(23, 27, 38),
                WorkingHoursBackground = Color.FromArgb(23, 27, 38),
                NonWorkingHoursBackground = Color.FromArgb(19, 22, 32),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(56, 91, 176),
                GridStrongLine = Color.FromArgb(40, 47, 68),
                GridLightLine = Color.FromArgb(33, 39, 56),
                GridVeryLightLine = Color.FromArgb(40, 47, 68),
                GridDarkLine = Color.FromArgb(40, 47, 68),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(102, 110, 133),
                MonthViewTodayBorder = Color.FromArgb(143, 174, 250),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(27, 31, 45),
                HeaderBorder = Color.FromArgb(57, 67, 98),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(14, 17, 24),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(56, 91, 176),
                TodayLinkColor = Color.FromArgb(186, 205, 255),
                MoreEventsLinkColor = Color.FromArgb(186, 205, 255),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(17, 20, 30),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Identical to CalendarColors value for value, but a separate instance, so the sidebar
            // calendar can be changed without touching the main one.
            SidebarCalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(27, 31, 45),
                HeaderBackgroundStart = Color.FromArgb(19, 22, 32),
                HeaderBackgroundEnd = Color.FromArgb(19, 22, 32),
                TodayHeaderBackgroundStart = Color.FromArgb(38, 45, 65),
                TodayHeaderBackgroundEnd = Color.FromArgb(38, 45, 65),
                HoursBackground = Color.FromArgb(27, 31, 45),
                MainNavigationBackground = Color.FromArgb(27, 31, 45),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(23, 27, 38),
                Background = Color.FromArgb(23, 27, 38),
                WorkingHoursBackground = Color.FromArgb(23, 27, 38),
                NonWorkingHoursBackground = Color.FromArgb(19, 22, 32),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(56, 91, 176),
                GridStrongLine = Color.FromArgb(40, 47, 68),
                GridLightLine = Color.FromArgb(33, 39, 56),
                GridVeryLightLine = Color.FromArgb(40, 47, 68),
                GridDarkLine = Color.FromArgb(40, 47, 68),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(102, 110, 133),
                MonthViewTodayBorder = Color.FromArgb(143, 174, 250),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(27, 31, 45),
                HeaderBorder = Color.FromArgb(57, 67, 98),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(14, 17, 24),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(56, 91, 176),
                TodayLinkColor = Color.FromArgb(186, 205, 255),
                MoreEventsLinkColor = Color.FromArgb(186, 205, 255),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(17, 20, 30),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Drop-down month calendar: hover and today both use 56, 91, 176, with today's text
            // 255, 255, 255. The selection fill and border are 40, 47, 68. The higher-view header
            // and the today link use the link color 186, 205, 255.
            DateTimePickerCalendarColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(182, 186, 198),
                Background = Color.FromArgb(27, 31, 45),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(242, 244, 248),
                HigherViewHeaderForeground = Color.FromArgb(186, 205, 255),
                HoverBackground = Color.FromArgb(56, 91, 176),
                InactiveForeground = Color.FromArgb(182, 186, 198),
                SelectionBackground = Color.FromArgb(40, 47, 68),
                SelectionBorder = Color.FromArgb(40, 47, 68),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(56, 91, 176),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(186, 205, 255)
            };

            // Sidebar date selector: the same as the date-picker calendar except for Background,
            // 19, 22, 32 instead of 27, 31, 45, and HeaderForeground, 182, 186, 198 instead of
            // 242, 244, 248.
            SidebarDateSelectorColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(182, 186, 198),
                Background = Color.FromArgb(19, 22, 32),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(182, 186, 198),
                HigherViewHeaderForeground = Color.FromArgb(186, 205, 255),
                HoverBackground = Color.FromArgb(56, 91, 176),
                InactiveForeground = Color.FromArgb(182, 186, 198),
                SelectionBackground = Color.FromArgb(40, 47, 68),
                SelectionBorder = Color.FromArgb(40, 47, 68),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(56, 91, 176),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(186, 205, 255)
            };

            // The task header uses the form background, and the dragged-task pointer uses the red
            // alert value.
            CalendarTasksHeaderBackground = Color.FromArgb(19, 22, 32);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);

            // The date selector's selection border and fill (Start and End) are all 40, 47, 68,
            // matching the month calendars' SelectionBackground. Week numbers are 154, 160, 177,
            // with a 51, 60, 86 divider line beside them.
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(51, 60, 86);
            DateSelectorWeekNumbers = Color.FromArgb(154, 160, 177);
            DateSelectorInactiveForeground = Color.FromArgb(182, 186, 198);
            DateSelectorSelectionBorder = Color.FromArgb(40, 47, 68);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(40, 47, 68);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(40, 47, 68);
            UseRoundedCornersForDateSelector = true;

            // Business cards: a 27, 31, 45 panel and card fill with a 51, 60, 86 border. Selected
            // cards switch to 56, 91, 176 with an accent border, and inactive selections to 38,
            // 45, 65. The horizontal line is transparent.
            BusinessCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(51, 60, 86),
                CardsSelectedBorder = Color.FromArgb(143, 174, 250),
                CardsSelectedBackground = Color.FromArgb(56, 91, 176),
                CardsSelectedInactiveBackground = Color.FromArgb(38, 45, 65),
                Background = Color.FromArgb(27, 31, 45),
                CardsBackground = Color.FromArgb(27, 31, 45),
                CardsHorizontalLine = Color.Transparent
            };

            // The same values as BusinessCardsColors, built as a separate instance.
            AttachmentCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(51, 60, 86),
                CardsSelectedBorder = Color.FromArgb(143, 174, 250),
                CardsSelectedBackground = Color.FromArgb(56, 91, 176),
                CardsSelectedInactiveBackground = Color.FromArgb(38, 45, 65),
                Background = Color.FromArgb(27, 31, 45),
                CardsBackground = Color.FromArgb(27, 31, 45),
                CardsHorizontalLine = Color.Transparent
            };

            // The general card palette differs from the two above only in CardsBorder, which is
            // transparent, so unselected cards have no border color of their own.
            CardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(143, 174, 250),
                CardsSelectedBackground = Color.FromArgb(56, 91, 176),
                CardsSelectedInactiveBackground = Color.FromArgb(38, 45, 65),
                Background = Color.FromArgb(27, 31, 45),
                CardsBackground = Color.FromArgb(27, 31, 45),
                CardsHorizontalLine = Color.Transparent
            };

            // Wizard cards use a 38, 45, 65 panel with transparent cards and a transparent border.
            // Their inactive selection fill is also 38, 45, 65, the same value as the panel.
            WizardCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(143, 174, 250),
                CardsSelectedBackground = Color.FromArgb(56, 91, 176),
                CardsSelectedInactiveBackground = Color.FromArgb(38, 45, 65),
                Background = Color.FromArgb(38, 45, 65),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            // Contacts selector items use a 14, 17, 24 fill with 137, 144, 164 text over a
            // transparent selector background.
            ContactsSelectorItemBackground = Color.FromArgb(14, 17, 24);
            ContactsSelectorItemForeground = Color.FromArgb(137, 144, 164);
            ContactsSelectorForeground = Color.FromArgb(137, 144, 164);
            ContactsSelectorBackground = Color.Transparent;

            // Both progress bars draw their progress in the accent color. The infinite bar runs
            // over 14, 17, 24, and the determinate bar over 38, 45, 65.
            ProgressBarInfiniteProgress = Color.FromArgb(143, 174, 250);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(14, 17, 24);
            ProgressBarProgress = Color.FromArgb(143, 174, 250);
            ProgressBarBackground = Color.FromArgb(38, 45, 65);

            // The spinning wheel also uses the accent 143, 174, 250.
            SpinningWheelForeground = Color.FromArgb(143, 174, 250);

            // With the system scrollbar off, the thumb colors below apply: 57, 67, 98 at rest and
            // 92, 99, 120 on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(57, 67, 98);
            ScrollbarThumbHover = Color.FromArgb(92, 99, 120);

            // The slider thumb uses the main foreground, the filled bar the accent, and the bar
            // background 92, 99, 120, the disabled text gray.
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(92, 99, 120);
            SliderBar = Color.FromArgb(143, 174, 250);

            // Tab pages use the panel background and main foreground.
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(27, 31, 45);
            // In tabs, only the underline carries the accent. Text is 255, 255, 255 in normal,
            // inactive and hover states, and all back colors and the border are transparent.
            // TabSpace is 6.
            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),

                TabBackColor = Color.Transparent,

                TabInactiveForeColor = Color.FromArgb(255, 255, 255),

                TabInactiveBackColor = Color.Transparent,

                TabHoverForeColor = Color.FromArgb(255, 255, 255),

                TabHoverBackColor = Color.Transparent,

                TabUnderlineColor = Color.FromArgb(143, 174, 250),

                TabBorderColor = Color.Transparent,

                TabSpace = 6,
            };
            // Identical to TabColors but built separately, so the sidebar tabs can be changed on
            // their own.
            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255),

                TabBackColor = Color.Transparent,

                TabInactiveForeColor = Color.FromArgb(255, 255, 255),

                TabInactiveBackColor = Color.Transparent,

                TabHoverForeColor = Color.FromArgb(255, 255, 255),

                TabHoverBackColor = Color.Transparent,

                TabUnderlineColor = Color.FromArgb(143, 174, 250),

                TabBorderColor = Color.Transparent,

                TabSpace = 6,
            };

            // All five account wizard box colors are 38, 45, 65, so header, border and body share
            // one value whether collapsed or expanded. Only the header icon differs, at 137, 144,
            // 164.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(38, 45, 65);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(38, 45, 65);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(38, 45, 65);
            AccountWizardBoxBorderExpanded = Color.FromArgb(38, 45, 65);
            AccountWizardBoxBackground = Color.FromArgb(38, 45, 65);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(137, 144, 164);
            // Spacing 8 matches RoundedCornersRadius and the chat send button radius below.
            AccountWizardBoxSpacing = 8;

            // Popups use 44, 52, 76 with the main foreground, and the general corner radius is 8.
            PopupBackground = Color.FromArgb(44, 52, 76);
            PopupText = Color.FromArgb(242, 244, 248);
            RoundedCornersRadius = 8;

            // The type is qualified through Themes because, inside this class, the bare name
            // ToolStripColors binds to the ToolStripColors property assigned on the next line
            // rather than to the namespace. The tool strip colors are then edited in place, like
            // the radio and check box colors.
            Themes.ToolStripColors.CustomToolStripColors toolStripColors = new();
            ToolStripColors = toolStripColors;

            // button
            var toolStripButtonColors = (Themes.ToolStripColors.CustomButtonColors)toolStripColors.ButtonColors;
            // toolStripButtonColors is reached through a cast to the tool-strip
            // CustomButtonColors, qualified for the same reason. An object of any other type would
            // throw InvalidCastException. Split lines are 51, 60, 86 at rest, white on hover and
            // checked, 186, 205, 255 when pressed, and transparent when disabled.
            toolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(51, 60, 86);
            toolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(186, 205, 255);
            toolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;

            // As in most button sets here, drop-down arrows and images are inverted in every state
            // except disabled.
            toolStripButtonColors.ButtonInvertDropDownArrow = true;
            toolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;

            // Tool-strip buttons have a visible resting fill of 33, 39, 56 with a 51, 60, 86
            // border. Hover fills with 64, 89, 152, and the border turns to the accent.
            toolStripButtonColors.ButtonBackColor = Color.FromArgb(33, 39, 56);
            toolStripButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);

            toolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(64, 89, 152);
            toolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

            // Hover, pressed and checked borders all use the accent, and the disabled border is
            // 92, 99, 120.
            toolStripButtonColors.ButtonBorderColor = Color.FromArgb(51, 60, 86);
            toolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(143, 174, 250);
            toolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(143, 174, 250);
            toolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(143, 174, 250);
            toolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(92, 99, 120);

            // Checked and pressed share the 43, 71, 141 fill and differ only in text: 255, 255,
            // 255 for checked and 242, 244, 248 for pressed.
            toolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(43, 71, 141);
            toolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);

            toolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(43, 71, 141);
            toolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);

            // A disabled button loses its fill entirely (transparent) but keeps a 92, 99, 120
            // border and text.
            toolStripButtonColors.ButtonDisabledBackColor = Color.Transparent;
            toolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(92, 99, 120);

            toolStripButtonColors.ButtonInvertImage = true;
            toolStripButtonColors.ButtonCheckedInvertImage = true;
            toolStripButtonColors.ButtonPressedInvertImage = true;
            toolStripButtonColors.ButtonHoverInvertImage = true;
            toolStripButtonColors.ButtonDisabledInvertImage = false;

            // highlighted button
            var toolStripHighlightedButtonColors = (Themes.ToolStripColors.CustomButtonColors)toolStripColors.HighlightedButtonColors;
            // Highlighted tool-strip buttons start from the selection fill 56, 91, 176. Their
            // split lines are 43, 71, 141 at rest and when pressed, white on hover and checked,
            // and transparent when disabled.
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(43, 71, 141);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(43, 71, 141);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
            toolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;

            toolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            // In this set the disabled drop-down arrow is inverted too, while the disabled image
            // is not. HighlightedButtonColors further down has false for both.
            toolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = true;

            // Hover, checked and pressed fills match the ordinary tool-strip buttons: 64, 89, 152
            // and 43, 71, 141.
            toolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(56, 91, 176);
            toolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);

            toolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(64, 89, 152);
            toolStripHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);

            // The highlighted set draws no border in any state; all five border colors are
            // transparent.
            toolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            toolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            toolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(43, 71, 141);
            toolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);

            toolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(43, 71, 141);
            toolStripHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);

            // Disabled highlighted buttons keep a 41, 61, 103 fill rather than going transparent
            // as the ordinary tool-strip buttons do.
            toolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(41, 61, 103);
            toolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(92, 99, 120);

            toolStripHighlightedButtonColors.ButtonInvertImage = true;
            toolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            toolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            toolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

            // underlined button
            var toolStripUnderlinedButtonColors = (Themes.ToolStripColors.CustomUnderlinedButtonColors)toolStripColors.UnderlinedButtonColors;
            // Underlined buttons never get a fill or border. The underline is transparent at rest
            // and becomes the accent on hover, checked and pressed.
            toolStripUnderlinedButtonColors.ButtonUnderline = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(143, 174, 250);
            toolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(143, 174, 250);
            toolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(143, 174, 250);

            // All five split-line colors are transparent, so no split line shows in any state.
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.Transparent;

            toolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = true;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;

            // The text stays 242, 244, 248 in every enabled state and drops to 92, 99, 120 when
            // disabled. Every back color, including hover, is transparent.
            toolStripUnderlinedButtonColors.ButtonBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonTextColor = Color.FromArgb(242, 244, 248);

            toolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(242, 244, 248);

            toolStripUnderlinedButtonColors.ButtonBorderColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            toolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(242, 244, 248);

            toolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(242, 244, 248);

            toolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
            toolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(92, 99, 120);

            toolStripUnderlinedButtonColors.ButtonInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonCheckedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonPressedInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonHoverInvertImage = true;
            toolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

            // The separator shares 51, 60, 86 with the tool-strip button's resting border and
            // split line.
            toolStripColors.SeparatorColor = Color.FromArgb(51, 60, 86);

            // Sidebar selector buttons use the same underline scheme as the tool-strip underlined
            // buttons, but with fills: 38, 41, 47 on hover and 14, 17, 24 when checked or pressed.
            // Pressed text is the accent 143, 174, 250, while checked and hover text is white.
            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors()
            {
                // underlined button
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(143, 174, 250),
                ButtonCheckedUnderline = Color.FromArgb(143, 174, 250),
                ButtonPressedUnderline = Color.FromArgb(143, 174, 250),

                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.Transparent,
                ButtonDropDownSplitLinePressedColor = Color.Transparent,
                ButtonDropDownSplitLineCheckedColor = Color.Transparent,
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(242, 244, 248),

                ButtonHoverBackColor = Color.FromArgb(38, 41, 47),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(14, 17, 24),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(14, 17, 24),
                ButtonPressedTextColor = Color.FromArgb(143, 174, 250),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(92, 99, 120),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // General buttons have a 44, 52, 76 resting fill with a 57, 67, 98 border. On hover,
            // press and check the border goes transparent, and the fill becomes 64, 89, 152, 37,
            // 43, 63 and 43, 71, 141 respectively. Disabled buttons keep a 33, 39, 56 fill. The
            // split-line and invert settings match FormCaptionButtonColors.
            ButtonColors = new CustomButtonColors()
            {
                // button
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(66, 78, 113),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(44, 52, 76),
                ButtonTextColor = Color.FromArgb(242, 244, 248),

                ButtonHoverBackColor = Color.FromArgb(64, 89, 152),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(57, 67, 98),
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(43, 71, 141),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(37, 43, 63),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),

                ButtonDisabledBackColor = Color.FromArgb(33, 39, 56),
                ButtonDisabledTextColor = Color.FromArgb(92, 99, 120),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Every value matches the tool strip's highlighted button set except
            // ButtonDisabledInvertDropDownArrow, which is false here. This set is a separate
            // object, not a reference to the tool-strip one.
            HighlightedButtonColors = new CustomButtonColors()
            {
                // highlighted button
                ButtonDropDownSplitLineColor = Color.FromArgb(43, 71, 141),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(43, 71, 141),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,

                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,

                ButtonBackColor = Color.FromArgb(56, 91, 176),
                ButtonTextColor = Color.FromArgb(242, 244, 248),

                ButtonHoverBackColor = Color.FromArgb(64, 89, 152),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(43, 71, 141),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(43, 71, 141),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),

                ButtonDisabledBackColor = Color.FromArgb(41, 61, 103),
                ButtonDisabledTextColor = Color.FromArgb(92, 99, 120),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Built on the base button color type, so only fill, text, border and image-inversion
            // values are set. The border starts at 57, 67, 98 and turns to the accent on hover,
            // press and check. Checked uses 52, 85, 164 and pressed 56, 91, 176.
            // ButtonDisabledInvertImage is true here, unlike the other button sets.
            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(242, 244, 248),

                ButtonHoverBackColor = Color.FromArgb(72, 102, 173),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),

                ButtonBorderColor = Color.FromArgb(57, 67, 98),
                ButtonBorderHoverColor = Color.FromArgb(143, 174, 250),
                ButtonBorderPressedColor = Color.FromArgb(143, 174, 250),
                ButtonBorderCheckedColor = Color.FromArgb(143, 174, 250),
                ButtonBorderDisabledColor = Color.Transparent,

                ButtonCheckedBackColor = Color.FromArgb(52, 85, 164),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),

                ButtonPressedBackColor = Color.FromArgb(56, 91, 176),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),

                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(92, 99, 120),

                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // The target-typed new() creates the MenuColors property's declared type. Selected and
            // pressed items use 56, 91, 176 with the main foreground. The checked-item background
            // is 235, 235, 235, and MenuItemCheckedInvertImage is false while the other image and
            // arrow inversion flags are true. This same object is passed to the renderer at the
            // end of the constructor.
            MenuColors = new()
            {
                MenuBackColor = Color.FromArgb(27, 31, 45),
                MenuBorder = Color.FromArgb(40, 47, 68),
                MenuItemBorder = Color.Transparent,
                MenuItemPressedBackColor = Color.FromArgb(56, 91, 176),
                MenuItemSelectedBackColor = Color.FromArgb(56, 91, 176),
                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(92, 99, 120),
                MenuItemPressedTextColor = Color.FromArgb(242, 244, 248),
                MenuItemSelectedTextColor = Color.FromArgb(242, 244, 248),
                MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235),

                MenuItemCheckedInvertImage = false,
                MenuItemInvertImage = true,
                MenuItemPressedInvertImage = true,
                MenuItemSelectedInvertImage = true,
                MenuItemInvertExpandArrow = true,
                MenuItemPressedInvertExpandArrow = true,
                MenuItemSelectedInvertExpandArrow = true,

                SeparatorColor = Color.FromArgb(40, 47, 68),

                RoundedCorners = Controls.RoundedCorners.Default
            };

            // The same value as SelectedItemHighlightColor in the three grid palettes (92, 77,
            // 30).
            HighlightColor = Color.FromArgb(92, 77, 30);

            // Mentions of others use the link color on 32, 47, 80. Mentions of the current user
            // use 240, 198, 116 on 58, 50, 32.
            ChatMentionForeColor = Color.FromArgb(186, 205, 255);
            ChatMentionBackColor = Color.FromArgb(32, 47, 80);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);

            // Reactions default to 217, 219, 225 on 44, 52, 76. The "Me" variants reuse the
            // mention pair, 186, 205, 255 on 32, 47, 80.
            ChatReactionForeColor = Color.FromArgb(217, 219, 225);
            ChatReactionBackColor = Color.FromArgb(44, 52, 76);
            ChatReactionMeForeColor = Color.FromArgb(186, 205, 255);
            ChatReactionMeBackColor = Color.FromArgb(32, 47, 80);

            // Thread replies use the link color, and the add-member icon uses the accent.
            ChatThreadReplyForeColor = Color.FromArgb(186, 205, 255);
            ChatAddMemberIconColor = Color.FromArgb(143, 174, 250);

            // The new-message separator is red (240, 85, 93). Selected messages use the
            // inactive-selection fill 38, 45, 65. Starred messages reuse the information bar fill
            // 51, 46, 28.
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            ChatSelectedMessageBackColor = Color.FromArgb(38, 45, 65);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);

            // The date separator line and the date separator background, set a few assignments
            // later, are both 38, 45, 65.
            ChatDateSeparatorLine = Color.FromArgb(38, 45, 65);

            // The message-menu tooltip uses 17, 20, 30, the same as the calendar free/busy row.
            // Menu items hover at 33, 39, 56.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(17, 20, 30);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(33, 39, 56);

            // A radius of 8 matches RoundedCornersRadius.
            ChatMessageSendButtonCornerRadius = 8;

            // Thread boxes use the panel background with a 40, 47, 68 border and radius 16, double
            // the general radius of 8.
            ChatThreadBoxBackColor = Color.FromArgb(27, 31, 45);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(40, 47, 68);

            // The message menu uses the 40, 47, 68 border over a 33, 39, 56 fill, with 167, 172,
            // 188 text.
            ChatMessageMenuBorderColor = Color.FromArgb(40, 47, 68);
            ChatMessageMenuBackground = Color.FromArgb(33, 39, 56);
            ChatMessageMenuForeground = Color.FromArgb(167, 172, 188);

            // The date separator label uses 167, 172, 188 text on 38, 45, 65.
            ChatDateSeparatorBackground = Color.FromArgb(38, 45, 65);
            ChatDateSeparatorForeground = Color.FromArgb(167, 172, 188);

            // Conversation summaries use a 194, 198, 206 border. The same value serves as every
            // border state of SummarizeButtonColors below.
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
            // Unlike the other button sets, every invert flag here is false and every split line
            // is transparent. Resting text is 255, 255, 255 on a transparent fill. Hover switches
            // to 18, 19, 22 text on 235, 235, 235. Checked and pressed keep the transparent fill
            // with 18, 19, 22 text, and disabled text is 130, 131, 134.
            SummarizeButtonColors = new CustomButtonColors()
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
                ButtonTextColor = Color.FromArgb(255, 255, 255),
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

            // The AI chat suggestion background uses the panel color 27, 31, 45.
            AIChatSuggestionBackground = Color.FromArgb(27, 31, 45);
            // Here ToolStripColors is the property, not the namespace. This reads the hover fill
            // stored in the tool strip's button set earlier in this constructor (64, 89, 152). It
            // must stay after that assignment, and because Color is a struct the value is copied:
            // a later change to the tool-strip hover color will not reach this property.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called after all palette assignments, with the shared DefaultColorTheme.Instance as
            // its argument, so whatever it examines sees the values this constructor set. Any new
            // assignment added to this theme belongs above this call.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
            // Built last, from the MenuColors object assigned earlier, so the renderer receives
            // this theme's menu colors. Creating it before MenuColors is assigned would pass
            // whatever that property held at that point.
            renderer = new Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
        }
    }
}
