/*
 * Builds a complete dark color theme in one constructor. The constructor fills the inherited
 * SerializableColorTheme properties with fixed RGB colors, flags and sizes, grouped by area of the
 * interface: data grids, sidebar, mail view, forms, inputs, calendar, cards, buttons, menus and
 * chat. Most colors come from a small set of repeated RGB triples written out as literals, so
 * changing a shade everywhere means editing every copy of that triple. A few assignments read
 * values set earlier in the same constructor: the sidebar box header, the toggle colors, the AI
 * chat hover color and the menu renderer. Those lines must stay below their sources. The
 * constructor ends by calling CheckAllColorsAssigned and then building the renderer, so a new
 * assignment placed below either call is not visible to it.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares no members of its own apart from the constructor, so every value this theme carries
    /// lives in properties inherited from SerializableColorTheme.
    /// </summary>
    public class MossColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Runs top to bottom with no branching or input, so every instance gets identical values;
        /// order matters only where a later line reads a property assigned above it. Every
        /// Color.FromArgb call here passes three components, which yields a fully opaque color
        /// (alpha 255). The only non-opaque color used is Color.Transparent, whose alpha is 0.
        /// Start, Middle and End pairs are always given the same triple in this theme, so any
        /// interpolation between them produces that single color.
        /// </summary>
        public MossColorTheme()
        {
            // The flag is set independently of the colors. ContextualRepliesColors further down
            // still supplies both a light ButtonColors set and a DarkButtonColors set, and nothing
            // in this constructor ties the choice between them to this flag.
            IsDarkTheme = true;

            // A plain string literal that is not derived from the class name, so renaming the
            // class leaves this value unchanged.
            Name = "Moss";

            #region Data grids
            // Header states step darker as the user interacts. Rest uses (36,42,30), hover
            // (26,30,21) and pressed (19,22,16), each applied to start, middle and end alike. Sort
            // and select header text share (206,223,181) at rest and (174,200,140) when hovered,
            // so the two kinds of header label look the same.
            var folderTreeGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(26, 30, 21),
                GridHeaderStart = Color.FromArgb(36, 42, 30),
                GridHeaderMiddle = Color.FromArgb(36, 42, 30),
                GridHeaderEnd = Color.FromArgb(36, 42, 30),
                GridHeaderHoveredStart = Color.FromArgb(26, 30, 21),
                GridHeaderHoveredMiddle = Color.FromArgb(26, 30, 21),
                GridHeaderHoveredEnd = Color.FromArgb(26, 30, 21),
                GridHeaderPressedStart = Color.FromArgb(19, 22, 16),
                GridHeaderPressedMiddle = Color.FromArgb(19, 22, 16),
                GridHeaderPressedEnd = Color.FromArgb(19, 22, 16),
                GridHeaderFontColor = Color.FromArgb(165, 173, 158),
                GridMultilineHeaderSortFontColor = Color.FromArgb(206, 223, 181),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(174, 200, 140),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(206, 223, 181),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(174, 200, 140)
            };
            // Despite the local variable's name, this object goes to the general
            // DataGridHeaderColors property. The main form receives its own header object further
            // down.
            DataGridHeaderColors = folderTreeGridHeaderColors;
            // Rows alternate between Background (26,30,21) and OddItemBackground (42,48,35).
            // Selected, focused, group-selected and sub-item selected rows all use (85,114,63);
            // selection in an inactive control drops to (52,60,43). SelectedItemBorder and
            // GridColor both equal (36,42,30), the header rest color. SelectedItemHighlightColor
            // (92,77,30) is the same triple as HighlightColor near the end of the constructor, so
            // the two must be edited together if they are meant to match.
            var folderTreeGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(26, 30, 21),
                GroupsBackgroundEnd = Color.FromArgb(26, 30, 21),
                GroupsForeground = Color.FromArgb(165, 173, 158),
                GroupsBorder = Color.FromArgb(54, 63, 45),
                GroupsItemsCount = Color.FromArgb(139, 148, 129),
                GroupsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                Background = Color.FromArgb(26, 30, 21),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(42, 48, 35),
                SelectedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundStart = Color.FromArgb(44, 52, 37),
                SubItemsBackgroundEnd = Color.FromArgb(44, 52, 37),
                SubItemsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                SubItemsBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBorder = Color.FromArgb(36, 42, 30),
                DisabledItemBorder = Color.FromArgb(36, 42, 30),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(36, 42, 30),
                AddItemLineColor = Color.FromArgb(174, 200, 140),
                AddItemLineForeColor = Color.FromArgb(165, 173, 158),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(69, 79, 58)
            };
            // The values in this object match SidebarGridColors except GroupsBackgroundStart,
            // GroupsBackgroundEnd and Background. Those base surfaces are the only difference
            // between this grid and the sidebar grid.
            DataGridColors = folderTreeGridColors;

            // Has exactly the same values as the header object assigned to DataGridHeaderColors.
            // Because each is created with new, setting a property on one of them later leaves the
            // other unchanged.
            var mainFormGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors
            {
                GridHeaderBorder = Color.FromArgb(26, 30, 21),
                GridHeaderStart = Color.FromArgb(36, 42, 30),
                GridHeaderMiddle = Color.FromArgb(36, 42, 30),
                GridHeaderEnd = Color.FromArgb(36, 42, 30),
                GridHeaderHoveredStart = Color.FromArgb(26, 30, 21),
                GridHeaderHoveredMiddle = Color.FromArgb(26, 30, 21),
                GridHeaderHoveredEnd = Color.FromArgb(26, 30, 21),
                GridHeaderPressedStart = Color.FromArgb(19, 22, 16),
                GridHeaderPressedMiddle = Color.FromArgb(19, 22, 16),
                GridHeaderPressedEnd = Color.FromArgb(19, 22, 16),
                GridHeaderFontColor = Color.FromArgb(165, 173, 158),
                GridMultilineHeaderSortFontColor = Color.FromArgb(206, 223, 181),
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(174, 200, 140),
                GridMultilineHeaderSelectFontColor = Color.FromArgb(206, 223, 181),
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(174, 200, 140)
            };
            // The main form keeps its own header instance, so its header can be retuned without
            // touching DataGridHeaderColors.
            MainFormDataGridHeaderColors = mainFormGridHeaderColors;
            // Differs from the first grid in six members: GroupsForeground (190,195,185),
            // Background (31,35,26), OddItemBackground (35,41,29), SelectedItemBorder
            // (174,200,140) instead of (36,42,30), GridColor (19,22,16), and
            // FolderNameRSVPBorderColor set to Color.Transparent. With alpha 0, that border leaves
            // nothing visible here, while the other two grids keep (69,79,58).
            var mainFormGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(26, 30, 21),
                GroupsBackgroundEnd = Color.FromArgb(26, 30, 21),
                GroupsForeground = Color.FromArgb(190, 195, 185),
                GroupsBorder = Color.FromArgb(54, 63, 45),
                GroupsItemsCount = Color.FromArgb(139, 148, 129),
                GroupsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                Background = Color.FromArgb(31, 35, 26),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(35, 41, 29),
                SelectedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundStart = Color.FromArgb(44, 52, 37),
                SubItemsBackgroundEnd = Color.FromArgb(44, 52, 37),
                SubItemsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                SubItemsBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBorder = Color.FromArgb(174, 200, 140),
                DisabledItemBorder = Color.FromArgb(36, 42, 30),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(19, 22, 16),
                AddItemLineColor = Color.FromArgb(174, 200, 140),
                AddItemLineForeColor = Color.FromArgb(165, 173, 158),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.Transparent
            };
            MainFormDataGridColors = mainFormGridColors;

            // Group rows and ordinary rows both sit on (36,42,30), so group rows do not stand
            // apart by background color. Odd rows still alternate with (42,48,35), and every
            // selection color matches the other two grids.
            var sidebarGridColors = new DataGridColors.CustomDataGridColors
            {
                GroupsBackgroundStart = Color.FromArgb(36, 42, 30),
                GroupsBackgroundEnd = Color.FromArgb(36, 42, 30),
                GroupsForeground = Color.FromArgb(165, 173, 158),
                GroupsBorder = Color.FromArgb(54, 63, 45),
                GroupsItemsCount = Color.FromArgb(139, 148, 129),
                GroupsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                GroupsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                Background = Color.FromArgb(36, 42, 30),
                FontColor = Color.FromArgb(242, 244, 248),
                OddItemBackground = Color.FromArgb(42, 48, 35),
                SelectedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundStart = Color.FromArgb(44, 52, 37),
                SubItemsBackgroundEnd = Color.FromArgb(44, 52, 37),
                SubItemsSelectedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsSelectedBackgroundEnd = Color.FromArgb(85, 114, 63),
                SubItemsBackgroundInactiveStart = Color.FromArgb(52, 60, 43),
                SubItemsBackgroundInactiveEnd = Color.FromArgb(52, 60, 43),
                SubItemsFocusedBackgroundStart = Color.FromArgb(85, 114, 63),
                SubItemsFocusedBackgroundEnd = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                FocusedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBorder = Color.FromArgb(36, 42, 30),
                DisabledItemBorder = Color.FromArgb(36, 42, 30),
                SelectedItemFontColor = Color.FromArgb(242, 244, 248),
                GridColor = Color.FromArgb(36, 42, 30),
                AddItemLineColor = Color.FromArgb(174, 200, 140),
                AddItemLineForeColor = Color.FromArgb(165, 173, 158),
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(69, 79, 58)
            };
            SidebarDataGridColors = sidebarGridColors;
            #endregion

            // The components are equal, so this is a neutral gray, unlike the green-weighted grays
            // used elsewhere in this theme. UnselectableNodeForeground (109,109,109) in the tree
            // views is the only other gray of this kind.
            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // The snooze text uses (174,200,140), the accent triple that also marks focused
            // inputs, the active search box, underlines and progress bars.
            MainFormGridSnoozeFontColor = Color.FromArgb(174, 200, 140);
            // The count badge background (44,52,37) equals SubItemsBackgroundStart in all three
            // grids and GroupHeaderBackground. The badge therefore shares its fill with those
            // surfaces.
            MainFormGridConversationCountBackground = Color.FromArgb(44, 52, 37);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            MainFormGridImageTintColor = Color.FromArgb(207, 211, 203);
            MainFormGridHeaderImageTintColor = Color.FromArgb(150, 159, 142);
            // Equals the main-form grid Background (31,35,26) set above, so the folder header and
            // the rows share one surface color.
            MainFormGridFolderHeader = Color.FromArgb(31, 35, 26);

            // All four sidebar background values are (26,30,21), the same as FormBackground. The
            // sidebar therefore shows no color change between its minimized and maximized states.
            SidebarMinimizedBackgroundStart = Color.FromArgb(26, 30, 21);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(26, 30, 21);
            SidebarMaximizedBackgroundStart = Color.FromArgb(26, 30, 21);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(26, 30, 21);

            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(174, 200, 140);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            // Set to 0, the same value given to ItemHeaderFontSizeFactor further down.
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(139, 148, 129);
            // Reads back the maximized sidebar colors assigned just above, giving (26,30,21) for
            // both. Color is a value type, so the value is copied now, and a later change to
            // SidebarMaximizedBackgroundStart or End does not follow it. These two lines must stay
            // below the sidebar background assignments; otherwise they would copy whatever those
            // properties held before.
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            // The first, second and time line colors (242,244,248), (178,184,171) and
            // (165,173,158) repeat the MessagesMultiline first, second and time colors below. They
            // are separate literals, not references, so the sidebar and the message list can drift
            // apart if only one set is changed.
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(178, 184, 171);
            SidebarGridTimeColor = Color.FromArgb(165, 173, 158);

            // The popup form background equals MainFormBackground, MessagePanelBackground and
            // MailBackground (36,42,30). PopupBackground further down is the separate, lighter
            // (60,70,50).
            PopupFormBackgroundStart = Color.FromArgb(36, 42, 30);
            PopupFormBackgroundEnd = Color.FromArgb(36, 42, 30);
            // The border (54,63,45) is the same triple as LightLine, the menu border and the
            // notification window border.
            PopupFormBorder = Color.FromArgb(54, 63, 45);
            PopupFormForeground = Color.FromArgb(242, 244, 248);

            // Matches FocusedInputControlBorder, so an active search box looks like any other
            // focused input.
            SearchBoxActiveBorderColor = Color.FromArgb(174, 200, 140);

            // The three message lines step down in brightness: (242,244,248), then (178,184,171),
            // then (150,159,142). The time sits between the second and third at (165,173,158).
            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(178, 184, 171);
            MessagesMultilineThirdLineColor = Color.FromArgb(150, 159, 142);
            MessagesMultilineTimeColor = Color.FromArgb(165, 173, 158);
            // The unread marker uses the accent triple (174,200,140), while the hover flag for
            // unread messages is left fully transparent.
            MessagesUnreadMarkerColor = Color.FromArgb(174, 200, 140);
            MessagesHoverFlagUnreadColor = Color.Transparent;
            // Unread rows have their own background (34,43,29), but MessagesUnreadForeground is
            // Transparent and UseMessagesUnreadColorsByDefault is false. This constructor only
            // stores these values; it does not decide when they apply.
            MessagesUnreadBackgroundStart = Color.FromArgb(34, 43, 29);
            MessagesUnreadBackgroundEnd = Color.FromArgb(34, 43, 29);
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            // The subject uses the brightest text triple, while the body text (228,231,226) is
            // slightly dimmer.
            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(36, 42, 30);
            MailBackground = Color.FromArgb(36, 42, 30);
            MailForeground = Color.FromArgb(228, 231, 226);
            // The link color equals Link, MailHeaderLink and the tree views' FirstLevelForeground
            // (206,223,181). Visited links use the darker (182,200,161).
            MailLink = Color.FromArgb(206, 223, 181);
            MailLinkVisited = Color.FromArgb(182, 200, 161);
            // Equals MailBackground, so the anti-phishing bar shows no background contrast with
            // the message body.
            AntiphishingBarBackground = Color.FromArgb(36, 42, 30);

            // Nested initializers written without new, such as ButtonColors = { ... }, set
            // properties on objects the new ContextualRepliesColors instance already holds. If any
            // such member were null when its initializer runs, construction would throw
            // NullReferenceException. ButtonColors uses a white background with text (18,19,22),
            // and DarkButtonColors a (35,37,35) background with light text. Both Normal borders
            // are (200,200,200); on hover the light set darkens its border to (173,173,173), while
            // the dark set brightens its border to (227,227,227).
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

            // Mail headers sit on (44,52,37), one step lighter than the mail body (36,42,30). The
            // conversation line (69,79,58) equals DarkLine.
            MailHeaderBackground = Color.FromArgb(44, 52, 37);
            MailHeaderLink = Color.FromArgb(206, 223, 181);
            MailHeaderForeground = Color.FromArgb(165, 173, 158);
            MailHeaderConversationLine = Color.FromArgb(69, 79, 58);
            MailHeaderConversationCountForeground = Color.FromArgb(178, 184, 171);
            // On hover the conversation count background goes from (52,60,43) to (60,70,50). Its
            // foreground stays (178,184,171) in both states.
            MailHeaderConversationCountBackground = Color.FromArgb(52, 60, 43);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(178, 184, 171);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(60, 70, 50);

            // The header fills are transparent in both states, and the active and inactive
            // foregrounds are the same triple. Form headers therefore show no color difference
            // between focused and unfocused.
            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;
            FormHeaderForeground = Color.FromArgb(165, 173, 158);
            FormHeaderActiveForeground = Color.FromArgb(165, 173, 158);
            // (26,30,21) is the darkest main surface here; only (19,22,16) and (24,27,20) go
            // lower, and those are used for pressed, widget and tooltip areas.
            FormBackground = Color.FromArgb(26, 30, 21);
            FormForeground = Color.FromArgb(242, 244, 248);

            // Caption buttons have no border in any state, since all five border colors are
            // Transparent. Their resting and disabled backgrounds are transparent too. Hover
            // (89,111,73), checked (71,95,53) and pressed (19,22,16) are the only filled states.
            // Image and drop-down arrow inversion are enabled for every state except disabled.
            // Pressed text keeps the resting (165,173,158), while hover and checked text switch to
            // white.
            FormCaptionButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(90, 104, 75),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(165, 173, 158),
                ButtonHoverBackColor = Color.FromArgb(89, 111, 73),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(71, 95, 53),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(19, 22, 16),
                ButtonPressedTextColor = Color.FromArgb(165, 173, 158),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // These caption backgrounds are separate properties from FormCaptionButtonColors.
            // Pressed repeats that object's (19,22,16), while over and checked both use (26,30,21)
            // instead of its hover and checked fills.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(19, 22, 16);
            FormCaptionButtonBackgroundOver = Color.FromArgb(26, 30, 21);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(26, 30, 21);
            // Send and read mail forms share the panel color (36,42,30), which is lighter than
            // FormBackground (26,30,21).
            SendMailFormBackground = Color.FromArgb(36, 42, 30);
            ReadMailFormBackground = Color.FromArgb(36, 42, 30);

            // Both ends of the main form background and its inactive header are (36,42,30). The
            // active header is transparent, so the header shows whatever is drawn beneath it.
            MainFormBackgroundStart = Color.FromArgb(36, 42, 30);
            MainFormBackgroundEnd = Color.FromArgb(36, 42, 30);
            MainFormHeader = Color.FromArgb(36, 42, 30);
            MainFormHeaderActive = Color.Transparent;

            // BorderLine (78,90,65) is the brightest of the three line colors. DarkLine (69,79,58)
            // has higher component values than LightLine (54,63,45) in this theme.
            // BorderLineActive is transparent.
            BorderLine = Color.FromArgb(78, 90, 65);
            BorderLineActive = Color.Transparent;
            DarkLine = Color.FromArgb(69, 79, 58);
            LightLine = Color.FromArgb(54, 63, 45);

            // The general information bar uses (51,46,28) with (237,223,163) text. The same
            // background triple reappears as ChatStarredMessageBackColor. The main-form bar below
            // uses the ordinary panel and text colors instead.
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);
            MainFormInformationBarBackground = Color.FromArgb(36, 42, 30);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            // The placeholder text (118,127,108) sits between LabelDisabled (106,114,98) and Label
            // (165,173,158) in brightness.
            PlaceholderText = Color.FromArgb(118, 127, 108);
            Link = Color.FromArgb(206, 223, 181);
            // Three borders are distinguished here. Focused inputs get the accent (174,200,140),
            // other focused controls get white, and unfocused inputs get (78,90,65), the same as
            // BorderLine.
            FocusedInputControlBorder = Color.FromArgb(174, 200, 140);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(78, 90, 65);

            // Set to 0, matching SidebarBoxHeaderFontSizeFactor above.
            ItemHeaderFontSizeFactor = 0;

            Label = Color.FromArgb(165, 173, 158);
            // (106,114,98) is reused as the disabled text color of every button set, the menus and
            // the caption buttons, and also as the slider track and the scrollbar thumb on hover.
            LabelDisabled = Color.FromArgb(106, 114, 98);
            TextBoxBackground = Color.FromArgb(36, 42, 30);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            // Disabled and read-only text boxes receive identical background and foreground
            // triples, so the two states cannot be told apart by color alone.
            TextBoxDisabledBackground = Color.FromArgb(52, 60, 43);
            TextBoxDisabledForeground = Color.FromArgb(165, 173, 158);
            TextBoxReadOnlyBackground = Color.FromArgb(52, 60, 43);
            TextBoxReadOnlyForeground = Color.FromArgb(165, 173, 158);

            // Contact tokens in text boxes use (41,53,34) normally and (89,116,67) when selected.
            // Both states share the accent border and white-weighted text, so only the fill
            // changes on selection.
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(41, 53, 34);
            TextBoxContactBorder = Color.FromArgb(174, 200, 140);

            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(89, 116, 67);
            TextBoxSelectedContactBorder = Color.FromArgb(174, 200, 140);

            // The selection fill (85,114,63) is the same accent used for selected grid rows, tree
            // nodes, checked check boxes and menu hover.
            TextBoxHighlight = Color.FromArgb(85, 114, 63);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            // Nested initializers fill objects the new CustomRadioButtonColors already holds.
            // Every enabled state has a white (255,255,255) background. Checked states are marked
            // by InnerBorder: the accent at rest and (65,90,48) on hover, with Border and
            // BorderShadow transparent. Unchecked states are marked by Border: (219,219,219) at
            // rest and (65,90,48) on hover. The two disabled states use light grays.
            RadioButtonColors = new CustomRadioButtonColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(174, 200, 140)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(65, 90, 48)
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
                    Border = Color.FromArgb(65, 90, 48),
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

            // Lists twelve normal states (checked, unchecked and indeterminate, each at rest,
            // pressed, hover and disabled), then the same twelve as Override variants. Checked and
            // indeterminate share (85,114,63) at rest and when pressed. On hover, checked moves to
            // (95,122,75) while indeterminate moves to (65,90,48). Override variants use
            // (156,6,220), with (105,1,149) on hover and (239,199,255) for unchecked fills. Their
            // four disabled states copy the normal disabled grays exactly.
            CheckBoxColors = new CustomCheckBoxColors
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(85, 114, 63),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(85, 114, 63),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(95, 122, 75),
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
                    Border = Color.FromArgb(65, 90, 48),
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
                    Background = Color.FromArgb(85, 114, 63),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(85, 114, 63),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(65, 90, 48),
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

            // Toggle colors are not listed separately. A new CustomToggleColors is filled from the
            // CheckBoxColors object assigned just above, so this pair must stay after that
            // assignment; placed earlier, it would read whatever CheckBoxColors held at that
            // point. The cast reads the object back through ToggleColors and succeeds as long as
            // the property returns the CustomToggleColors just stored.
            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            // Both main-form separator flags are on, and they are drawn in colors set elsewhere in
            // this constructor.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // Group headers use (44,52,37), one step above the panels, while wizard headers use
            // the darker form color (26,30,21).
            GroupHeaderBackground = Color.FromArgb(44, 52, 37);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);
            WizardHeaderBackground = Color.FromArgb(26, 30, 21);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);

            // First-level nodes and the show-more entry use the link color (206,223,181). Selected
            // nodes get the accent fill with an (174,200,140) border. In an inactive control the
            // fill drops to (52,60,43) and the border becomes transparent. Node images step from
            // (146,173,125) normally to (229,238,219) when selected and (150,159,142) when
            // selected in an inactive control.
            TreeViewColors = new TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(206, 223, 181),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(36, 42, 30),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBorder = Color.FromArgb(174, 200, 140),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(52, 60, 43),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(52, 60, 43),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(206, 223, 181),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(146, 173, 125),
                SelectedItemImageColor = Color.FromArgb(229, 238, 219),
                SelectedInactiveItemImageColor = Color.FromArgb(150, 159, 142)
            };

            // Has the same values as TreeViewColors except Background, which is (26,30,21) here to
            // match FormBackground instead of (36,42,30). It is a separate object, so the two tree
            // styles can be changed independently.
            MainFormTreeViewColors = new TreeViewColors.CustomTreeViewColors
            {
                FirstLevelForeground = Color.FromArgb(206, 223, 181),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(26, 30, 21),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(85, 114, 63),
                SelectedItemBackgroundEnd = Color.FromArgb(85, 114, 63),
                SelectedItemBorder = Color.FromArgb(174, 200, 140),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(52, 60, 43),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(52, 60, 43),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(206, 223, 181),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(146, 173, 125),
                SelectedItemImageColor = Color.FromArgb(229, 238, 219),
                SelectedInactiveItemImageColor = Color.FromArgb(150, 159, 142)
            };

            // Attachment chips and the message-detail chips below receive identical radius,
            // background, borders, selected fill (89,116,67) and text colors.
            // AttachmentsInactiveArrows (139,148,129) exists only in this group and equals
            // GroupsItemsCount in the grids.
            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(26, 30, 21);
            AttachmentBorder = Color.FromArgb(69, 79, 58);
            AttachmentSelectedBorder = Color.FromArgb(165, 173, 158);
            AttachmentSelectedBackground = Color.FromArgb(89, 116, 67);
            AttachmentsInactiveArrows = Color.FromArgb(139, 148, 129);
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            // Mirrors the attachment values above one for one, so any change to one group needs
            // the same change here to keep them alike.
            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(69, 79, 58);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(165, 173, 158);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(89, 116, 67);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(26, 30, 21);

            CategoryCornerRadius = 100;

            // The header icon brightens from (165,173,158) to (242,244,248) on hover. The header
            // (26,30,21) is darker than the body (36,42,30), and the window border (54,63,45)
            // matches the popup border.
            NotificationWindowHeaderIconColor = Color.FromArgb(165, 173, 158);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(178, 184, 171);
            NotificationWindowBackgroundStart = Color.FromArgb(36, 42, 30);
            NotificationWindowBackgroundEnd = Color.FromArgb(36, 42, 30);
            NotificationWindowHeaderStart = Color.FromArgb(26, 30, 21);
            NotificationWindowHeaderEnd = Color.FromArgb(26, 30, 21);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(54, 63, 45);
            // Start and end are the same triple (36,42,30), so any gradient angle gives the same
            // result for these colors.
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            // Every background and outline is transparent, so unread counts appear as text only:
            // (206,223,181) normally and (240,85,93) in the warning case.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(206, 223, 181);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;

            // The hover color (247,184,74) has slightly higher components than the resting warning
            // (245,166,35).
            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);

            // (240,85,93) is shared by the recent count, the recent dot, the unread warning text,
            // the calendar's current-time line, the dragged-task pointer and the chat new-message
            // separator.
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;

            // Recent and unread badges share background (60,70,50), transparent outlines, corner
            // radius 4 and vertical offset 50. They differ only in foreground: (240,85,93) for
            // recent and (242,244,248) for unread.
            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(60, 70, 50);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(60, 70, 50);
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 80;

            // Dots follow the same split: recent uses (240,85,93) and unread the accent
            // (85,114,63). Both get the same radius, the same offset, and a diameter of 5.
            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(85, 114, 63);
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            // The header, body and border of widgets are all (19,22,16), so the border is not
            // distinguishable from the fill by color. Both a dark (221,224,218) and a light
            // (19,22,16) header font color are supplied.
            WidgetHeaderStart = Color.FromArgb(19, 22, 16);
            WidgetHeaderEnd = Color.FromArgb(19, 22, 16);
            WidgetHeaderFontColorDark = Color.FromArgb(221, 224, 218);
            WidgetHeaderFontColorLight = Color.FromArgb(19, 22, 16);
            WidgetBackgroundStart = Color.FromArgb(19, 22, 16);
            WidgetBackgroundEnd = Color.FromArgb(19, 22, 16);
            WidgetBorder = Color.FromArgb(19, 22, 16);

            // Working hours use (31,35,26) and non-working hours the darker (26,30,21). Today's
            // header (52,60,43) is lighter than the regular header (26,30,21), and today's circle
            // reuses the accent (85,114,63) with white text. Three of the four grid line colors
            // are (54,63,45); only GridLightLine differs, at (44,52,37).
            CalendarColors = new CalendarColors.CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(36, 42, 30),
                HeaderBackgroundStart = Color.FromArgb(26, 30, 21),
                HeaderBackgroundEnd = Color.FromArgb(26, 30, 21),
                TodayHeaderBackgroundStart = Color.FromArgb(52, 60, 43),
                TodayHeaderBackgroundEnd = Color.FromArgb(52, 60, 43),
                HoursBackground = Color.FromArgb(36, 42, 30),
                MainNavigationBackground = Color.FromArgb(36, 42, 30),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(31, 35, 26),
                Background = Color.FromArgb(31, 35, 26),
                WorkingHoursBackground = Color.FromArgb(31, 35, 26),
                NonWorkingHoursBackground = Color.FromArgb(26, 30, 21),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(85, 114, 63),
                GridStrongLine = Color.FromArgb(54, 63, 45),
                GridLightLine = Color.FromArgb(44, 52, 37),
                GridVeryLightLine = Color.FromArgb(54, 63, 45),
                GridDarkLine = Color.FromArgb(54, 63, 45),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(118, 127, 108),
                MonthViewTodayBorder = Color.FromArgb(174, 200, 140),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(36, 42, 30),
                HeaderBorder = Color.FromArgb(78, 90, 65),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(19, 22, 16),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(85, 114, 63),
                TodayLinkColor = Color.FromArgb(206, 223, 181),
                MoreEventsLinkColor = Color.FromArgb(206, 223, 181),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(24, 27, 20),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // Has exactly the same values as CalendarColors but lives in its own instance, so the
            // sidebar calendar can be changed without affecting the main calendar.
            SidebarCalendarColors = new CalendarColors.CustomCalendarColors
            {
                AllDayBackground = Color.FromArgb(36, 42, 30),
                HeaderBackgroundStart = Color.FromArgb(26, 30, 21),
                HeaderBackgroundEnd = Color.FromArgb(26, 30, 21),
                TodayHeaderBackgroundStart = Color.FromArgb(52, 60, 43),
                TodayHeaderBackgroundEnd = Color.FromArgb(52, 60, 43),
                HoursBackground = Color.FromArgb(36, 42, 30),
                MainNavigationBackground = Color.FromArgb(36, 42, 30),
                MainNavigationForeground = Color.FromArgb(242, 244, 248),
                HeaderFontColor = Color.FromArgb(242, 244, 248),
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(31, 35, 26),
                Background = Color.FromArgb(31, 35, 26),
                WorkingHoursBackground = Color.FromArgb(31, 35, 26),
                NonWorkingHoursBackground = Color.FromArgb(26, 30, 21),
                AllDayFontColor = Color.FromArgb(242, 244, 248),
                HoursFontColor = Color.FromArgb(242, 244, 248),
                SelectedDayBackground = Color.FromArgb(85, 114, 63),
                GridStrongLine = Color.FromArgb(54, 63, 45),
                GridLightLine = Color.FromArgb(44, 52, 37),
                GridVeryLightLine = Color.FromArgb(54, 63, 45),
                GridDarkLine = Color.FromArgb(54, 63, 45),
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(118, 127, 108),
                MonthViewTodayBorder = Color.FromArgb(174, 200, 140),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
                MonthViewDayHeaderStart = Color.Transparent,
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(36, 42, 30),
                HeaderBorder = Color.FromArgb(78, 90, 65),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(19, 22, 16),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(85, 114, 63),
                TodayLinkColor = Color.FromArgb(206, 223, 181),
                MoreEventsLinkColor = Color.FromArgb(206, 223, 181),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(24, 27, 20),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            // The date-time picker calendar differs from SidebarDateSelectorColors in two members.
            // Its Background is (36,42,30) rather than (26,30,21), and its HeaderForeground is
            // (242,244,248) rather than (190,195,185). Today is shown with the accent (85,114,63),
            // while selection uses the subdued (54,63,45) for both fill and border.
            DateTimePickerCalendarColors = new MonthCalendarColors.CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(190, 195, 185),
                Background = Color.FromArgb(36, 42, 30),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(242, 244, 248),
                HigherViewHeaderForeground = Color.FromArgb(206, 223, 181),
                HoverBackground = Color.FromArgb(85, 114, 63),
                InactiveForeground = Color.FromArgb(190, 195, 185),
                SelectionBackground = Color.FromArgb(54, 63, 45),
                SelectionBorder = Color.FromArgb(54, 63, 45),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(85, 114, 63),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(206, 223, 181)
            };

            SidebarDateSelectorColors = new MonthCalendarColors.CustomMonthCalendarColors
            {
                Arrow = Color.FromArgb(190, 195, 185),
                Background = Color.FromArgb(26, 30, 21),
                Foreground = Color.FromArgb(242, 244, 248),
                HeaderForeground = Color.FromArgb(190, 195, 185),
                HigherViewHeaderForeground = Color.FromArgb(206, 223, 181),
                HoverBackground = Color.FromArgb(85, 114, 63),
                InactiveForeground = Color.FromArgb(190, 195, 185),
                SelectionBackground = Color.FromArgb(54, 63, 45),
                SelectionBorder = Color.FromArgb(54, 63, 45),
                SelectionForeground = Color.FromArgb(242, 244, 248),
                TodayBackground = Color.FromArgb(85, 114, 63),
                TodayForeground = Color.FromArgb(255, 255, 255),
                TodayLinkForeground = Color.FromArgb(206, 223, 181)
            };


            // The tasks header matches the calendar header (26,30,21). The dragged-task pointer
            // uses the same triple as the current-time line.
            CalendarTasksHeaderBackground = Color.FromArgb(26, 30, 21);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);

            // Selection border and fill are all (54,63,45), so selected dates have no separate
            // outline. These are the same values as the month-calendar selection colors above.
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(69, 79, 58);
            DateSelectorWeekNumbers = Color.FromArgb(165, 173, 158);
            DateSelectorInactiveForeground = Color.FromArgb(190, 195, 185);
            DateSelectorSelectionBorder = Color.FromArgb(54, 63, 45);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(54, 63, 45);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(54, 63, 45);
            UseRoundedCornersForDateSelector = true;

            // Business cards and attachment cards below carry identical values. CardsColors
            // differs only by a transparent CardsBorder. WizardCardsColors draws transparent cards
            // on a (52,60,43) background, which equals the account wizard box colors.
            BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(69, 79, 58),
                CardsSelectedBorder = Color.FromArgb(174, 200, 140),
                CardsSelectedBackground = Color.FromArgb(85, 114, 63),
                CardsSelectedInactiveBackground = Color.FromArgb(52, 60, 43),
                Background = Color.FromArgb(36, 42, 30),
                CardsBackground = Color.FromArgb(36, 42, 30),
                CardsHorizontalLine = Color.Transparent
            };
            AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(69, 79, 58),
                CardsSelectedBorder = Color.FromArgb(174, 200, 140),
                CardsSelectedBackground = Color.FromArgb(85, 114, 63),
                CardsSelectedInactiveBackground = Color.FromArgb(52, 60, 43),
                Background = Color.FromArgb(36, 42, 30),
                CardsBackground = Color.FromArgb(36, 42, 30),
                CardsHorizontalLine = Color.Transparent
            };
            CardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(174, 200, 140),
                CardsSelectedBackground = Color.FromArgb(85, 114, 63),
                CardsSelectedInactiveBackground = Color.FromArgb(52, 60, 43),
                Background = Color.FromArgb(36, 42, 30),
                CardsBackground = Color.FromArgb(36, 42, 30),
                CardsHorizontalLine = Color.Transparent
            };
            WizardCardsColors = new ItemCardsColors.CustomItemCardsColors
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(174, 200, 140),
                CardsSelectedBackground = Color.FromArgb(85, 114, 63),
                CardsSelectedInactiveBackground = Color.FromArgb(52, 60, 43),
                Background = Color.FromArgb(52, 60, 43),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            // Selector items sit on the darkest fill (19,22,16) over a transparent selector
            // background. Item and selector text share (150,159,142).
            ContactsSelectorItemBackground = Color.FromArgb(19, 22, 16);
            ContactsSelectorItemForeground = Color.FromArgb(150, 159, 142);
            ContactsSelectorForeground = Color.FromArgb(150, 159, 142);
            ContactsSelectorBackground = Color.Transparent;

            // Determinate and indeterminate progress share the accent (174,200,140). The
            // determinate track (52,60,43) is lighter than the indeterminate one (19,22,16).
            ProgressBarInfiniteProgress = Color.FromArgb(174, 200, 140);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(19, 22, 16);
            ProgressBarProgress = Color.FromArgb(174, 200, 140);
            ProgressBarBackground = Color.FromArgb(52, 60, 43);

            SpinningWheelForeground = Color.FromArgb(174, 200, 140);

            // The custom scrollbar is selected here, and its thumb brightens from (78,90,65) to
            // (106,114,98) on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(78, 90, 65);
            ScrollbarThumbHover = Color.FromArgb(106, 114, 98);

            // The slider thumb uses the main text color, the track uses the disabled-text gray,
            // and the filled part uses the accent.
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(106, 114, 98);
            SliderBar = Color.FromArgb(174, 200, 140);

            // Tab text is white in every state, and every tab background and border is
            // transparent. The active tab is set apart only by the accent underline color, and
            // TabSpace is 6. SidebarTabColors below holds identical values in a separate object.
            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(36, 42, 30);
            TabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(174, 200, 140),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            SidebarTabColors = new TabColors.CustomTabColors
            {
                TabForeColor = Color.FromArgb(255, 255, 255),
                TabBackColor = Color.Transparent,
                TabInactiveForeColor = Color.FromArgb(255, 255, 255),
                TabInactiveBackColor = Color.Transparent,
                TabHoverForeColor = Color.FromArgb(255, 255, 255),
                TabHoverBackColor = Color.Transparent,
                TabUnderlineColor = Color.FromArgb(174, 200, 140),
                TabBorderColor = Color.Transparent,
                TabSpace = 6
            };

            // Collapsed and expanded headers, both borders and the background are all (52,60,43),
            // so expanding or collapsing a box changes no color. The spacing is 8.
            AccountWizardBoxHeaderCollapsed = Color.FromArgb(52, 60, 43);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(52, 60, 43);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(52, 60, 43);
            AccountWizardBoxBorderExpanded = Color.FromArgb(52, 60, 43);
            AccountWizardBoxBackground = Color.FromArgb(52, 60, 43);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(150, 159, 142);
            AccountWizardBoxSpacing = 8;

            // The lighter popup fill (60,70,50) is the same triple as the category tab badge
            // background and the chat reaction background.
            PopupBackground = Color.FromArgb(60, 70, 50);
            PopupText = Color.FromArgb(242, 244, 248);

            // The general radius 8 equals ChatMessageSendButtonCornerRadius.
            // ChatThreadBoxCornerRadius is 16.
            RoundedCornersRadius = 8;

            // The three button groups are filled through nested initializers, so the new
            // CustomToolStripColors must already hold them. Plain buttons rest on (44,52,37) with
            // a (69,79,58) border that turns accent on hover, press and check. Highlighted buttons
            // rest on the accent with no borders. Underlined buttons keep every background and
            // split line transparent and show state only through an accent underline on hover,
            // check and press, with none at rest. ButtonHoverBackColor (84,106,69) is read back
            // later by AIChatSuggestionHoverBackground.
            ToolStripColors = new ToolStripColors.CustomToolStripColors
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(69, 79, 58),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(206, 223, 181),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,
                    ButtonBackColor = Color.FromArgb(44, 52, 37),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonHoverBackColor = Color.FromArgb(84, 106, 69),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderColor = Color.FromArgb(69, 79, 58),
                    ButtonBorderHoverColor = Color.FromArgb(174, 200, 140),
                    ButtonBorderPressedColor = Color.FromArgb(174, 200, 140),
                    ButtonBorderCheckedColor = Color.FromArgb(174, 200, 140),
                    ButtonBorderDisabledColor = Color.FromArgb(106, 114, 98),
                    ButtonCheckedBackColor = Color.FromArgb(65, 90, 48),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(65, 90, 48),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(65, 90, 48),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(65, 90, 48),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(85, 114, 63),
                    ButtonTextColor = Color.FromArgb(242, 244, 248),
                    ButtonHoverBackColor = Color.FromArgb(84, 106, 69),
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,
                    ButtonCheckedBackColor = Color.FromArgb(65, 90, 48),
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                    ButtonPressedBackColor = Color.FromArgb(65, 90, 48),
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.FromArgb(54, 69, 44),
                    ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.Transparent,
                    ButtonHoverUnderline = Color.FromArgb(174, 200, 140),
                    ButtonCheckedUnderline = Color.FromArgb(174, 200, 140),
                    ButtonPressedUnderline = Color.FromArgb(174, 200, 140),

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
                    ButtonHoverBackColor = Color.Transparent,
                    ButtonHoverTextColor = Color.FromArgb(242, 244, 248),
                    ButtonBorderColor = Color.Transparent,
                    ButtonBorderHoverColor = Color.Transparent,
                    ButtonBorderPressedColor = Color.Transparent,
                    ButtonBorderCheckedColor = Color.Transparent,
                    ButtonBorderDisabledColor = Color.Transparent,
                    ButtonCheckedBackColor = Color.Transparent,
                    ButtonCheckedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonPressedBackColor = Color.Transparent,
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                    ButtonDisabledBackColor = Color.Transparent,
                    ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                SeparatorColor = Color.FromArgb(69, 79, 58)
            };

            // Uses the same member set as the underlined tool strip buttons but fills states:
            // hover (43,45,40), checked and pressed (19,22,16). Pressed text turns accent. It is
            // created with new, so it is independent of the nested underlined group above.
            SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(174, 200, 140),
                ButtonCheckedUnderline = Color.FromArgb(174, 200, 140),
                ButtonPressedUnderline = Color.FromArgb(174, 200, 140),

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
                ButtonHoverBackColor = Color.FromArgb(43, 45, 40),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(19, 22, 16),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(19, 22, 16),
                ButtonPressedTextColor = Color.FromArgb(174, 200, 140),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Standalone buttons rest on (60,70,50) with a (78,90,65) border. That border is
            // transparent in the hover, pressed, checked and disabled states, so it shows only at
            // rest. Pressed (50,58,42) is darker than checked (65,90,48), and disabled fills with
            // (44,52,37).
            ButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(90, 104, 75),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(60, 70, 50),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(84, 106, 69),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.FromArgb(78, 90, 65),
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(65, 90, 48),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(50, 58, 42),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.FromArgb(44, 52, 37),
                ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // Matches the values of ToolStripColors.HighlightedButtonColors except
            // ButtonDisabledInvertDropDownArrow, which is false here. The two are separate
            // objects.
            HighlightedButtonColors = new ToolStripColors.CustomButtonColors
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(65, 90, 48),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(65, 90, 48),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(85, 114, 63),
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(84, 106, 69),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(65, 90, 48),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(65, 90, 48),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.FromArgb(54, 69, 44),
                ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            // CustomButtonBaseColors has no split-line or drop-down-arrow members, only back,
            // text, border and image-inversion colors. Unlike the other button sets, image
            // inversion is enabled for the disabled state too. Pressed (85,114,63) is lighter than
            // checked (71,95,53).
            OptionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors
            {
                ButtonBackColor = Color.Transparent,
                ButtonTextColor = Color.FromArgb(242, 244, 248),
                ButtonHoverBackColor = Color.FromArgb(89, 111, 73),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.FromArgb(78, 90, 65),
                ButtonBorderHoverColor = Color.FromArgb(174, 200, 140),
                ButtonBorderPressedColor = Color.FromArgb(174, 200, 140),
                ButtonBorderCheckedColor = Color.FromArgb(174, 200, 140),
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(71, 95, 53),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(85, 114, 63),
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(106, 114, 98),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            // Selected and pressed items share the accent fill and white-weighted text. A checked
            // item uses the light (235,235,235) fill, and it is the only state whose images are
            // not inverted. This object is handed to the renderer at the end of the constructor.
            MenuColors = new ContextMenuStripColors.MenuColors
            {
                MenuBackColor = Color.FromArgb(36, 42, 30),
                MenuBorder = Color.FromArgb(54, 63, 45),
                MenuItemBorder = Color.Transparent,
                MenuItemPressedBackColor = Color.FromArgb(85, 114, 63),
                MenuItemSelectedBackColor = Color.FromArgb(85, 114, 63),
                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(106, 114, 98),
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
                SeparatorColor = Color.FromArgb(54, 63, 45),
                RoundedCorners = Controls.RoundedCorners.Default
            };

            // The same triple as SelectedItemHighlightColor in all three grid color sets.
            HighlightColor = Color.FromArgb(92, 77, 30);

            // Mentions of others use the link pair (206,223,181) on (41,53,34), which equals
            // TextBoxContactBackground. Mentions of the user use (240,198,116) on (58,50,32). The
            // user's own reactions reuse the mention pair, while other reactions use (221,224,218)
            // on (60,70,50).
            ChatMentionForeColor = Color.FromArgb(206, 223, 181);
            ChatMentionBackColor = Color.FromArgb(41, 53, 34);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
            ChatReactionForeColor = Color.FromArgb(221, 224, 218);
            ChatReactionBackColor = Color.FromArgb(60, 70, 50);
            ChatReactionMeForeColor = Color.FromArgb(206, 223, 181);
            ChatReactionMeBackColor = Color.FromArgb(41, 53, 34);
            ChatThreadReplyForeColor = Color.FromArgb(206, 223, 181);
            ChatAddMemberIconColor = Color.FromArgb(174, 200, 140);
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            // A selected message gets the inactive-selection fill (52,60,43), not the active
            // accent used for grid rows.
            ChatSelectedMessageBackColor = Color.FromArgb(52, 60, 43);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            // The starred message background equals InformationBarBackground (51,46,28).
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(52, 60, 43);
            // The tooltip (24,27,20) shares its fill with AllAttendeesFreebusyBackground in both
            // calendar sets.
            ChatMessageMenuTooltipBackColor = Color.FromArgb(24, 27, 20);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            // Equals ChatMessageMenuBackground set a few lines below, so a hovered menu item has
            // the same fill as the menu itself.
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(44, 52, 37);
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(36, 42, 30);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(54, 63, 45);

            // Conversation summary
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            // The summary border (194,198,206) is shared with all five SummarizeButtonColors
            // border values. The error text uses (141,146,164).
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

            // The message menu (44,52,37) is bordered with the LightLine triple (54,63,45) and
            // uses the secondary text color (178,184,171).
            ChatMessageMenuBorderColor = Color.FromArgb(54, 63, 45);
            ChatMessageMenuBackground = Color.FromArgb(44, 52, 37);
            ChatMessageMenuForeground = Color.FromArgb(178, 184, 171);
            // The date separator background is the same triple as ChatDateSeparatorLine above, and
            // its text matches the message menu text.
            ChatDateSeparatorBackground = Color.FromArgb(52, 60, 43);
            ChatDateSeparatorForeground = Color.FromArgb(178, 184, 171);

            // Every invert flag is false and every split line is transparent. All five borders use
            // (194,198,206). Resting text is white over a transparent fill. Hover fills with
            // (235,235,235) and dark text (18,19,22), and checked and pressed keep the transparent
            // fill with that same dark text. Disabled text is (130,131,134).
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

            // The suggestion background matches the panel color (36,42,30).
            AIChatSuggestionBackground = Color.FromArgb(36, 42, 30);
            // Reads the hover fill of the tool strip's plain buttons, set to (84,106,69) above, so
            // the suggestion hover becomes (84,106,69). Color is a value type, so the value is
            // copied here, and later changes to the tool strip colors do not reach this property.
            // This line must stay below the ToolStripColors assignment.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Called after every assignment above, with DefaultColorTheme.Instance as its
            // argument, so whatever it inspects sees this theme's final values. An assignment
            // added below this call is not seen by it.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            // Built last from the MenuColors object assigned above and stored in the inherited
            // renderer member. Creating it before the MenuColors assignment would pass whatever
            // MenuColors held at that time.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
        }
    }
}
