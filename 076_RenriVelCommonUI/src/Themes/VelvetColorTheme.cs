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
using System;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Defines the colors of the Velvet theme (dark theme)
    /// </summary>
    public class VelvetColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VelvetColorTheme"/> class
        /// </summary>
        public VelvetColorTheme()
        {
            IsDarkTheme = true;
            Name = "Velvet";

            #region Sidebar and Main Form

            #region DataGrids

            DataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(29, 22, 25),
                GridHeaderStart = Color.FromArgb(41, 31, 35), 
                GridHeaderMiddle = Color.FromArgb(41, 31, 35),
                GridHeaderEnd = Color.FromArgb(41, 31, 35),
                GridHeaderHoveredStart = Color.FromArgb(29, 22, 25), 
                GridHeaderHoveredMiddle = Color.FromArgb(29, 22, 25),
                GridHeaderHoveredEnd = Color.FromArgb(29, 22, 25),
                GridHeaderPressedStart = Color.FromArgb(22, 16, 18), 
                GridHeaderPressedMiddle = Color.FromArgb(22, 16, 18),
                GridHeaderPressedEnd = Color.FromArgb(22, 16, 18),
                GridHeaderFontColor = Color.FromArgb(172, 159, 164), 
                GridMultilineHeaderSortFontColor = Color.FromArgb(236, 192, 212), 
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(216, 147, 179), 
                GridMultilineHeaderSelectFontColor = Color.FromArgb(236, 192, 212), 
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(216, 147, 179)
            };

            DataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(29, 22, 25), 
                GroupsBackgroundEnd = Color.FromArgb(29, 22, 25),
                GroupsForeground = Color.FromArgb(172, 159, 164), 
                GroupsBorder = Color.FromArgb(62, 46, 52), 
                GroupsItemsCount = Color.FromArgb(147, 130, 136), 
                GroupsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104),
                Background = Color.FromArgb(29, 22, 25), 
                FontColor = Color.FromArgb(242, 244, 248), 
                OddItemBackground = Color.FromArgb(48, 35, 40),
                SelectedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(59, 44, 50),
                SubItemsBackgroundStart = Color.FromArgb(51, 38, 43), 
                SubItemsBackgroundEnd = Color.FromArgb(51, 38, 43), 
                SubItemsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SubItemsBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SubItemsBackgroundInactiveEnd = Color.FromArgb(59, 44, 50), 
                SubItemsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBorder = Color.FromArgb(41, 31, 35), 
                DisabledItemBorder = Color.FromArgb(41, 31, 35), 
                SelectedItemFontColor = Color.FromArgb(242, 244, 248), 
                GridColor = Color.FromArgb(41, 31, 35), 
                AddItemLineColor = Color.FromArgb(216, 147, 179), 
                AddItemLineForeColor = Color.FromArgb(172, 159, 164), 
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(79, 58, 66)
            };

            MainFormDataGridHeaderColors = new CustomDataGridHeaderColors()
            {
                GridHeaderBorder = Color.FromArgb(29, 22, 25),
                GridHeaderStart = Color.FromArgb(41, 31, 35), 
                GridHeaderMiddle = Color.FromArgb(41, 31, 35),
                GridHeaderEnd = Color.FromArgb(41, 31, 35),
                GridHeaderHoveredStart = Color.FromArgb(29, 22, 25), 
                GridHeaderHoveredMiddle = Color.FromArgb(29, 22, 25),
                GridHeaderHoveredEnd = Color.FromArgb(29, 22, 25),
                GridHeaderPressedStart = Color.FromArgb(22, 16, 18), 
                GridHeaderPressedMiddle = Color.FromArgb(22, 16, 18),
                GridHeaderPressedEnd = Color.FromArgb(22, 16, 18),
                GridHeaderFontColor = Color.FromArgb(172, 159, 164), 
                GridMultilineHeaderSortFontColor = Color.FromArgb(236, 192, 212), 
                GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(216, 147, 179), 
                GridMultilineHeaderSelectFontColor = Color.FromArgb(236, 192, 212), 
                GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(216, 147, 179)
            };

            MainFormDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(29, 22, 25), 
                GroupsBackgroundEnd = Color.FromArgb(29, 22, 25),
                GroupsForeground = Color.FromArgb(195, 185, 189), 
                GroupsBorder = Color.FromArgb(62, 46, 52), 
                GroupsItemsCount = Color.FromArgb(147, 130, 136), 
                GroupsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104),
                Background = Color.FromArgb(35, 26, 29), 
                FontColor = Color.FromArgb(242, 244, 248), 
                OddItemBackground = Color.FromArgb(40, 30, 34),
                SelectedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(59, 44, 50),
                SubItemsBackgroundStart = Color.FromArgb(51, 38, 43), 
                SubItemsBackgroundEnd = Color.FromArgb(51, 38, 43), 
                SubItemsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SubItemsBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SubItemsBackgroundInactiveEnd = Color.FromArgb(59, 44, 50), 
                SubItemsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBorder = Color.FromArgb(216, 147, 179), 
                DisabledItemBorder = Color.FromArgb(41, 31, 35), 
                SelectedItemFontColor = Color.FromArgb(242, 244, 248), 
                GridColor = Color.FromArgb(22, 16, 18), 
                AddItemLineColor = Color.FromArgb(216, 147, 179), 
                AddItemLineForeColor = Color.FromArgb(172, 159, 164), 
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.Transparent
            };

            SidebarDataGridColors = new CustomDataGridColors()
            {
                GroupsBackgroundStart = Color.FromArgb(41, 31, 35), 
                GroupsBackgroundEnd = Color.FromArgb(41, 31, 35),
                GroupsForeground = Color.FromArgb(172, 159, 164), 
                GroupsBorder = Color.FromArgb(62, 46, 52), 
                GroupsItemsCount = Color.FromArgb(147, 130, 136), 
                GroupsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                GroupsSelectedForeground = Color.FromArgb(242, 244, 248),
                GroupsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                GroupsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104),
                Background = Color.FromArgb(41, 31, 35), 
                FontColor = Color.FromArgb(242, 244, 248), 
                OddItemBackground = Color.FromArgb(48, 35, 40),
                SelectedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SelectedItemBackgroundInactiveEnd = Color.FromArgb(59, 44, 50),
                SubItemsBackgroundStart = Color.FromArgb(51, 38, 43), 
                SubItemsBackgroundEnd = Color.FromArgb(51, 38, 43), 
                SubItemsSelectedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsSelectedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SubItemsBackgroundInactiveStart = Color.FromArgb(59, 44, 50), 
                SubItemsBackgroundInactiveEnd = Color.FromArgb(59, 44, 50), 
                SubItemsFocusedBackgroundStart = Color.FromArgb(146, 74, 104), 
                SubItemsFocusedBackgroundEnd = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                FocusedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBorder = Color.FromArgb(41, 31, 35), 
                DisabledItemBorder = Color.FromArgb(41, 31, 35), 
                SelectedItemFontColor = Color.FromArgb(242, 244, 248), 
                GridColor = Color.FromArgb(41, 31, 35), 
                AddItemLineColor = Color.FromArgb(216, 147, 179), 
                AddItemLineForeColor = Color.FromArgb(172, 159, 164), 
                UseRoundedCornersForDatagridSelection = true,
                SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
                FolderNameRSVPBorderColor = Color.FromArgb(79, 58, 66)
            };

            #endregion

            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
            MainFormGridSnoozeFontColor = Color.FromArgb(216, 147, 179);
            MainFormGridConversationCountBackground = Color.FromArgb(51, 38, 43);
            MainFormGridConversationCountForeground = Color.FromArgb(242, 244, 248);
            MainFormGridImageTintColor = Color.FromArgb(211, 203, 206);
            MainFormGridHeaderImageTintColor = Color.FromArgb(158, 143, 149);
            MainFormGridFolderHeader = Color.FromArgb(35, 26, 29);

            #region Sideabar

            SidebarMinimizedBackgroundStart = Color.FromArgb(29, 22, 25); 
            SidebarMinimizedBackgroundEnd = Color.FromArgb(29, 22, 25);
            SidebarMaximizedBackgroundStart = Color.FromArgb(29, 22, 25); 
            SidebarMaximizedBackgroundEnd = Color.FromArgb(29, 22, 25);
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(216, 147, 179);
            SidebarContactDetailsCaptionForeground = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSettingsIconColor = Color.FromArgb(242, 244, 248);
            SidebarBoxHeaderFontSizeFactor = 0;
            SidebarBoxHeaderFontColor = Color.FromArgb(242, 244, 248);
            SidebarBoxSubtitleFontColor = Color.FromArgb(147, 130, 136);
            SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart; 
            SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
            SidebarGridFirstLineColor = Color.FromArgb(242, 244, 248);
            SidebarGridSecondLineColor = Color.FromArgb(183, 172, 176);
            SidebarGridTimeColor = Color.FromArgb(172, 159, 164);


            #endregion

            #region Popup

            PopupFormBackgroundStart = Color.FromArgb(41, 31, 35); 
            PopupFormBackgroundEnd = Color.FromArgb(41, 31, 35);
            PopupFormBorder = Color.FromArgb(62, 46, 52);
            PopupFormForeground = Color.FromArgb(242, 244, 248);
            SearchBoxActiveBorderColor = Color.FromArgb(216, 147, 179);

            #endregion

            #region Messages

            MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
            MessagesMultilineSecondLineColor = Color.FromArgb(183, 172, 176);
            MessagesMultilineThirdLineColor = Color.FromArgb(158, 143, 149);
            MessagesMultilineTimeColor = Color.FromArgb(172, 159, 164);
            MessagesUnreadMarkerColor = Color.FromArgb(216, 147, 179);
            MessagesHoverFlagUnreadColor = Color.Transparent;
            MessagesUnreadBackgroundStart = Color.FromArgb(46, 32, 40); 
            MessagesUnreadBackgroundEnd = Color.FromArgb(46, 32, 40);
            MessagesUnreadForeground = Color.Transparent;
            UseMessagesUnreadColorsByDefault = false;

            #endregion

            #region Mail Item

            MailSubject = Color.FromArgb(242, 244, 248);
            MessagePanelBackground = Color.FromArgb(41, 31, 35);
            MailBackground = Color.FromArgb(41, 31, 35); 
            MailForeground = Color.FromArgb(230, 227, 228);
            MailLink = Color.FromArgb(236, 192, 212);
            MailLinkVisited = Color.FromArgb(206, 172, 221);
            AntiphishingBarBackground = Color.FromArgb(41, 31, 35);
            ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors()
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

            #endregion

            #endregion

            #region Header

            MailHeaderBackground = Color.FromArgb(51, 38, 43);
            MailHeaderLink = Color.FromArgb(236, 192, 212);
            MailHeaderForeground = Color.FromArgb(172, 159, 164);
            MailHeaderConversationLine = Color.FromArgb(79, 58, 66);
            MailHeaderConversationCountForeground = Color.FromArgb(183, 172, 176);
            MailHeaderConversationCountBackground = Color.FromArgb(59, 44, 50);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(183, 172, 176);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(69, 51, 58);
            FormHeader = Color.Transparent; 
            FormHeaderActive = Color.Transparent; 
            FormHeaderForeground = Color.FromArgb(172, 159, 164);
            FormHeaderActiveForeground = Color.FromArgb(172, 159, 164);
            FormBackground = Color.FromArgb(29, 22, 25);
            FormForeground = Color.FromArgb(242, 244, 248);
            FormCaptionButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(103, 76, 86),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.Transparent, 
                ButtonTextColor = Color.FromArgb(172, 159, 164), 
                ButtonHoverBackColor = Color.FromArgb(145, 86, 111), 
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                ButtonBorderColor = Color.Transparent, 
                ButtonBorderHoverColor = Color.Transparent, 
                ButtonBorderPressedColor = Color.Transparent, 
                ButtonBorderCheckedColor = Color.Transparent, 
                ButtonBorderDisabledColor = Color.Transparent, 
                ButtonCheckedBackColor = Color.FromArgb(133, 67, 95), 
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                ButtonPressedBackColor = Color.FromArgb(22, 16, 18), 
                ButtonPressedTextColor = Color.FromArgb(172, 159, 164), 
                ButtonDisabledBackColor = Color.Transparent, 
                ButtonDisabledTextColor = Color.FromArgb(114, 98, 104), 
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            FormCaptionButtonBackgroundPressed = Color.FromArgb(22, 16, 18);
            FormCaptionButtonBackgroundOver = Color.FromArgb(29, 22, 25);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(29, 22, 25);

            SendMailFormBackground = Color.FromArgb(41, 31, 35);
            ReadMailFormBackground = Color.FromArgb(41, 31, 35);

            MainFormBackgroundStart = Color.FromArgb(41, 31, 35); 
            MainFormBackgroundEnd = Color.FromArgb(41, 31, 35);
            MainFormHeader = Color.FromArgb(41, 31, 35);
            MainFormHeaderActive = Color.Transparent;
            BorderLine = Color.FromArgb(89, 66, 75);
            BorderLineActive = Color.Transparent;
            DarkLine = Color.FromArgb(79, 58, 66);
            LightLine = Color.FromArgb(62, 46, 52);
            InformationBarBackground = Color.FromArgb(51, 46, 28);
            InformationBarForeground = Color.FromArgb(237, 223, 163);
            MainFormInformationBarBackground = Color.FromArgb(41, 31, 35);
            MainFormInformationBarForeground = Color.FromArgb(242, 244, 248);

            #endregion

            #region Input Controls

            PlaceholderText = Color.FromArgb(126, 109, 115);
            Link = Color.FromArgb(236, 192, 212);
            FocusedInputControlBorder = Color.FromArgb(216, 147, 179);
            FocusedControlBorder = Color.FromArgb(255, 255, 255);
            UnfocusedInputControlBorder = Color.FromArgb(89, 66, 75);
            ItemHeaderFontSizeFactor = 0;
            Label = Color.FromArgb(172, 159, 164);
            LabelDisabled = Color.FromArgb(114, 98, 104);
            TextBoxBackground = Color.FromArgb(41, 31, 35);
            TextBoxForeground = Color.FromArgb(242, 244, 248);
            TextBoxDisabledBackground = Color.FromArgb(59, 44, 50);
            TextBoxDisabledForeground = Color.FromArgb(172, 159, 164);
            TextBoxReadOnlyBackground = Color.FromArgb(59, 44, 50);
            TextBoxReadOnlyForeground = Color.FromArgb(172, 159, 164);
            TextBoxContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxContactBackground = Color.FromArgb(61, 38, 51);
            TextBoxContactBorder = Color.FromArgb(216, 147, 179);
            TextBoxSelectedContactForeground = Color.FromArgb(242, 244, 248);
            TextBoxSelectedContactBackground = Color.FromArgb(160, 87, 118);
            TextBoxSelectedContactBorder = Color.FromArgb(216, 147, 179);
            TextBoxHighlight = Color.FromArgb(146, 74, 104);
            TextBoxHighlightText = Color.FromArgb(242, 244, 248);

            RadioButtonColors = new CustomRadioButtonColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(216, 147, 179)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(255, 255, 255),
                    Border = Color.Transparent,
                    BorderShadow = Color.Transparent,
                    InnerBorder = Color.FromArgb(119, 59, 84)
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
                    Border = Color.FromArgb(119, 59, 84),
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

            CheckBoxColors = new CustomCheckBoxColors()
            {
                CheckedColors =
                {
                    Background = Color.FromArgb(146, 74, 104),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedPressedColors =
                {
                    Background = Color.FromArgb(146, 74, 104),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                CheckedHoverColors =
                {
                    Background = Color.FromArgb(153, 85, 113),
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
                    Border = Color.FromArgb(119, 59, 84),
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
                    Background = Color.FromArgb(146, 74, 104),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminatePressedColors =
                {
                    Background = Color.FromArgb(146, 74, 104),
                    Border = Color.Transparent,
                    Checkmark = Color.FromArgb(255, 255, 255)
                },
                IndeterminateHoverColors =
                {
                    Background = Color.FromArgb(119, 59, 84),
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
                },
            };

            ToggleColors = new CustomToggleColors();
            ((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            #endregion

            #region Items Header

            GroupHeaderBackground = Color.FromArgb(51, 38, 43);
            GroupHeaderForeground = Color.FromArgb(242, 244, 248);
            WizardHeaderBackground = Color.FromArgb(29, 22, 25);
            WizardHeaderForeground = Color.FromArgb(242, 244, 248);

            #endregion

            #region Treeviews

            TreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(236, 192, 212), 
                Foreground = Color.FromArgb(242, 244, 248), 
                Background = Color.FromArgb(41, 31, 35), 
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248), 
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(146, 74, 104), 
                SelectedItemBackgroundEnd = Color.FromArgb(146, 74, 104), 
                SelectedItemBorder = Color.FromArgb(216, 147, 179), 
                SelectedInactiveItemBackgroundStart = Color.FromArgb(59, 44, 50), 
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(59, 44, 50), 
                SelectedInactiveItemBorder = Color.Transparent, 
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(236, 192, 212),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(187, 135, 161),
                SelectedItemImageColor = Color.FromArgb(247, 224, 235),
                SelectedInactiveItemImageColor = Color.FromArgb(158, 143, 149)
            };

            MainFormTreeViewColors = new CustomTreeViewColors()
            {
                FirstLevelForeground = Color.FromArgb(236, 192, 212),
                Foreground = Color.FromArgb(242, 244, 248),
                Background = Color.FromArgb(29, 22, 25),
                SelectedInactiveItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemForeground = Color.FromArgb(242, 244, 248),
                SelectedItemBackgroundStart = Color.FromArgb(146, 74, 104),
                SelectedItemBackgroundEnd = Color.FromArgb(146, 74, 104),
                SelectedItemBorder = Color.FromArgb(216, 147, 179),
                SelectedInactiveItemBackgroundStart = Color.FromArgb(59, 44, 50),
                SelectedInactiveItemBackgroundEnd = Color.FromArgb(59, 44, 50),
                SelectedInactiveItemBorder = Color.Transparent,
                UseRoundedCornersForSelection = true,
                NodeShowMoreForeground = Color.FromArgb(236, 192, 212),
                UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
                ItemImageColor = Color.FromArgb(187, 135, 161),
                SelectedItemImageColor = Color.FromArgb(247, 224, 235),
                SelectedInactiveItemImageColor = Color.FromArgb(158, 143, 149)
            };

            #endregion

            #region Attachments

            AttachmentCornerRadius = 100;
            AttachmentBackground = Color.FromArgb(29, 22, 25);
            AttachmentBorder = Color.FromArgb(79, 58, 66);
            AttachmentSelectedBorder = Color.FromArgb(172, 159, 164);
            AttachmentSelectedBackground = Color.FromArgb(160, 87, 118);
            AttachmentsInactiveArrows = Color.FromArgb(147, 130, 136);
            AttachmentText = Color.FromArgb(242, 244, 248);
            AttachmentSelectedText = Color.FromArgb(242, 244, 248);

            MessageDetailAttachmentCornerRadius = 100;
            MessageDetailAttachmentBorder = Color.FromArgb(79, 58, 66);
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(172, 159, 164);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(160, 87, 118);
            MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
            MessageDetailAttachmentBackground = Color.FromArgb(29, 22, 25);

            #endregion

            #region Categories

            CategoryCornerRadius = 100;

            #endregion

            #region Notification Window

            NotificationWindowHeaderIconColor = Color.FromArgb(172, 159, 164);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(242, 244, 248);
            NotificationWindowHeaderForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowForeground = Color.FromArgb(242, 244, 248);
            NotificationWindowGrayText = Color.FromArgb(183, 172, 176);
            NotificationWindowBackgroundStart = Color.FromArgb(41, 31, 35); 
            NotificationWindowBackgroundEnd = Color.FromArgb(41, 31, 35);
            NotificationWindowHeaderStart = Color.FromArgb(29, 22, 25); 
            NotificationWindowHeaderEnd = Color.FromArgb(29, 22, 25);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(62, 46, 52);
            NotificationWindowBackgroundGradientAngle = 0;
            NotificationWindowUseRoundedCorners = true;

            #endregion

            #region Unread and recent count

            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = Color.FromArgb(236, 192, 212);
            UnreadCountWarningForeground = Color.FromArgb(240, 85, 93);
            UnreadCountOutline = Color.Transparent;
            UnreadCountWarningOutline = Color.Transparent;

            AccountWarning = Color.FromArgb(245, 166, 35);
            AccountWarningHover = Color.FromArgb(247, 184, 74);
            RecentCountForeground = Color.FromArgb(240, 85, 93);
            RecentCountBackground = Color.Transparent;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = Color.FromArgb(240, 85, 93);
            RecentDotOutline = Color.Transparent;
            RecentDotCornerRadius = 100;
            #endregion

            #region Calendar Tasks Tab 

            CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
            CategoryTabRecentCountBadgeBackground = Color.FromArgb(69, 51, 58);
            CategoryTabUnreadCountBadgeBackground = Color.FromArgb(69, 51, 58);
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabUnreadCountBadgeOutline = Color.Transparent;
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabCountBadgeFontSizePercentage = 80;

            CategoryTabRecentDotBackground = Color.FromArgb(240, 85, 93);
            CategoryTabUnreadDotBackground = Color.FromArgb(146, 74, 104);
            CategoryTabRecentDotOutline = Color.Transparent;
            CategoryTabUnreadDotOutline = Color.Transparent;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;

            #endregion

            #region Widgets

            WidgetHeaderStart = Color.FromArgb(22, 16, 18); 
            WidgetHeaderEnd = Color.FromArgb(22, 16, 18);
            WidgetHeaderFontColorDark = Color.FromArgb(224, 218, 220);
            WidgetHeaderFontColorLight = Color.FromArgb(22, 16, 18);
            WidgetBackgroundStart = Color.FromArgb(22, 16, 18); 
            WidgetBackgroundEnd = Color.FromArgb(22, 16, 18);
            WidgetBorder = Color.FromArgb(22, 16, 18);

            #endregion

            #region Calendars

            CalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(41, 31, 35),
                HeaderBackgroundStart = Color.FromArgb(29, 22, 25), 
                HeaderBackgroundEnd = Color.FromArgb(29, 22, 25),
                TodayHeaderBackgroundStart = Color.FromArgb(59, 44, 50), 
                TodayHeaderBackgroundEnd = Color.FromArgb(59, 44, 50),
                HoursBackground = Color.FromArgb(41, 31, 35), 
                MainNavigationBackground = Color.FromArgb(41, 31, 35), 
                MainNavigationForeground = Color.FromArgb(242, 244, 248), 
                HeaderFontColor = Color.FromArgb(242, 244, 248), 
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(35, 26, 29),
                Background = Color.FromArgb(35, 26, 29), 
                WorkingHoursBackground = Color.FromArgb(35, 26, 29),
                NonWorkingHoursBackground = Color.FromArgb(29, 22, 25),
                AllDayFontColor = Color.FromArgb(242, 244, 248), 
                HoursFontColor = Color.FromArgb(242, 244, 248), 
                SelectedDayBackground = Color.FromArgb(146, 74, 104), 
                GridStrongLine = Color.FromArgb(62, 46, 52),
                GridLightLine = Color.FromArgb(51, 38, 43), 
                GridVeryLightLine = Color.FromArgb(62, 46, 52), 
                GridDarkLine = Color.FromArgb(62, 46, 52), 
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(126, 109, 115),
                MonthViewTodayBorder = Color.FromArgb(216, 147, 179),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248), 
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248), 
                MonthViewDayHeaderStart = Color.Transparent, 
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(41, 31, 35),
                HeaderBorder = Color.FromArgb(89, 66, 75),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(22, 16, 18),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(146, 74, 104),
                TodayLinkColor = Color.FromArgb(236, 192, 212),
                MoreEventsLinkColor = Color.FromArgb(236, 192, 212),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(27, 20, 23),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            SidebarCalendarColors = new CustomCalendarColors()
            {
                AllDayBackground = Color.FromArgb(41, 31, 35),
                HeaderBackgroundStart = Color.FromArgb(29, 22, 25), 
                HeaderBackgroundEnd = Color.FromArgb(29, 22, 25),
                TodayHeaderBackgroundStart = Color.FromArgb(59, 44, 50), 
                TodayHeaderBackgroundEnd = Color.FromArgb(59, 44, 50),
                HoursBackground = Color.FromArgb(41, 31, 35), 
                MainNavigationBackground = Color.FromArgb(41, 31, 35), 
                MainNavigationForeground = Color.FromArgb(242, 244, 248), 
                HeaderFontColor = Color.FromArgb(242, 244, 248), 
                TodayHeaderFontColor = Color.FromArgb(242, 244, 248),
                SubheaderBackground = Color.FromArgb(35, 26, 29),
                Background = Color.FromArgb(35, 26, 29), 
                WorkingHoursBackground = Color.FromArgb(35, 26, 29),
                NonWorkingHoursBackground = Color.FromArgb(29, 22, 25),
                AllDayFontColor = Color.FromArgb(242, 244, 248), 
                HoursFontColor = Color.FromArgb(242, 244, 248), 
                SelectedDayBackground = Color.FromArgb(146, 74, 104), 
                GridStrongLine = Color.FromArgb(62, 46, 52),
                GridLightLine = Color.FromArgb(51, 38, 43), 
                GridVeryLightLine = Color.FromArgb(62, 46, 52), 
                GridDarkLine = Color.FromArgb(62, 46, 52), 
                MonthViewHeaderWeekNumbersColor = Color.FromArgb(126, 109, 115),
                MonthViewTodayBorder = Color.FromArgb(216, 147, 179),
                MonthViewDayHeaderFontColor = Color.FromArgb(242, 244, 248), 
                MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248), 
                MonthViewDayHeaderStart = Color.Transparent, 
                MonthViewDayHeaderEnd = Color.Transparent,
                EvenMonthBackground = Color.FromArgb(41, 31, 35),
                HeaderBorder = Color.FromArgb(89, 66, 75),
                CurrentTimeLine = Color.FromArgb(240, 85, 93),
                SelectedEventBorder = Color.FromArgb(242, 244, 248),
                InvitationBorder = Color.FromArgb(22, 16, 18),
                RenderEventInvitationsBorders = true,
                RenderEventBorders = true,
                HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
                HeaderTodayCircleColor = Color.FromArgb(146, 74, 104),
                TodayLinkColor = Color.FromArgb(236, 192, 212),
                MoreEventsLinkColor = Color.FromArgb(236, 192, 212),
                UseTransparencyForUnselectedEvents = false,
                UseLinearGradientsForEvents = false,
                AllAttendeesFreebusyBackground = Color.FromArgb(27, 20, 23),
                AllAttendeesFreebusyFontColor = Color.FromArgb(242, 244, 248)
            };

            #endregion

            #region Month Calendars

            DateTimePickerCalendarColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(195, 185, 189), 
                Background = Color.FromArgb(41, 31, 35), 
                Foreground = Color.FromArgb(242, 244, 248), 
                HeaderForeground = Color.FromArgb(242, 244, 248), 
                HigherViewHeaderForeground = Color.FromArgb(236, 192, 212), 
                HoverBackground = Color.FromArgb(146, 74, 104), 
                InactiveForeground = Color.FromArgb(195, 185, 189), 
                SelectionBackground = Color.FromArgb(62, 46, 52),
                SelectionBorder = Color.FromArgb(62, 46, 52),
                SelectionForeground = Color.FromArgb(242, 244, 248), 
                TodayBackground = Color.FromArgb(146, 74, 104), 
                TodayForeground = Color.FromArgb(255, 255, 255), 
                TodayLinkForeground = Color.FromArgb(236, 192, 212) 
            };

            SidebarDateSelectorColors = new CustomMonthCalendarColors()
            {
                Arrow = Color.FromArgb(195, 185, 189), 
                Background = Color.FromArgb(29, 22, 25), 
                Foreground = Color.FromArgb(242, 244, 248), 
                HeaderForeground = Color.FromArgb(195, 185, 189), 
                HigherViewHeaderForeground = Color.FromArgb(236, 192, 212), 
                HoverBackground = Color.FromArgb(146, 74, 104), 
                InactiveForeground = Color.FromArgb(195, 185, 189), 
                SelectionBackground = Color.FromArgb(62, 46, 52),
                SelectionBorder = Color.FromArgb(62, 46, 52),
                SelectionForeground = Color.FromArgb(242, 244, 248), 
                TodayBackground = Color.FromArgb(146, 74, 104), 
                TodayForeground = Color.FromArgb(255, 255, 255), 
                TodayLinkForeground = Color.FromArgb(236, 192, 212) 
            };

            CalendarTasksHeaderBackground = Color.FromArgb(29, 22, 25);
            CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 85, 93);
            DateSelectorForeground = Color.FromArgb(242, 244, 248);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(79, 58, 66);
            DateSelectorWeekNumbers = Color.FromArgb(172, 159, 164);
            DateSelectorInactiveForeground = Color.FromArgb(195, 185, 189);
            DateSelectorSelectionBorder = Color.FromArgb(62, 46, 52);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(62, 46, 52);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(62, 46, 52);
            UseRoundedCornersForDateSelector = true;

            #endregion

            #region Item cards

            BusinessCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(79, 58, 66),
                CardsSelectedBorder = Color.FromArgb(216, 147, 179),
                CardsSelectedBackground = Color.FromArgb(146, 74, 104),
                CardsSelectedInactiveBackground = Color.FromArgb(59, 44, 50),
                Background = Color.FromArgb(41, 31, 35),
                CardsBackground = Color.FromArgb(41, 31, 35),
                CardsHorizontalLine = Color.Transparent
            };

            AttachmentCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.FromArgb(79, 58, 66),
                CardsSelectedBorder = Color.FromArgb(216, 147, 179),
                CardsSelectedBackground = Color.FromArgb(146, 74, 104),
                CardsSelectedInactiveBackground = Color.FromArgb(59, 44, 50),
                Background = Color.FromArgb(41, 31, 35),
                CardsBackground = Color.FromArgb(41, 31, 35),
                CardsHorizontalLine = Color.Transparent
            };

            CardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(216, 147, 179),
                CardsSelectedBackground = Color.FromArgb(146, 74, 104),
                CardsSelectedInactiveBackground = Color.FromArgb(59, 44, 50),
                Background = Color.FromArgb(41, 31, 35),
                CardsBackground = Color.FromArgb(41, 31, 35),
                CardsHorizontalLine = Color.Transparent
            };

            WizardCardsColors = new CustomItemCardsColors()
            {
                CardsForeground = Color.FromArgb(242, 244, 248),
                CardsBorder = Color.Transparent,
                CardsSelectedBorder = Color.FromArgb(216, 147, 179),
                CardsSelectedBackground = Color.FromArgb(146, 74, 104),
                CardsSelectedInactiveBackground = Color.FromArgb(59, 44, 50),
                Background = Color.FromArgb(59, 44, 50),
                CardsBackground = Color.Transparent,
                CardsHorizontalLine = Color.Transparent
            };

            ContactsSelectorItemBackground = Color.FromArgb(22, 16, 18);
            ContactsSelectorItemForeground = Color.FromArgb(158, 143, 149);
            ContactsSelectorForeground = Color.FromArgb(158, 143, 149);
            ContactsSelectorBackground = Color.Transparent;

            #endregion

            #region Progress Bar

            ProgressBarInfiniteProgress = Color.FromArgb(216, 147, 179);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(22, 16, 18);
            ProgressBarProgress = Color.FromArgb(216, 147, 179);
            ProgressBarBackground = Color.FromArgb(59, 44, 50);
            SpinningWheelForeground = Color.FromArgb(216, 147, 179);

            #endregion

            #region Scrollbar and Track Bar

            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(89, 66, 75);
            ScrollbarThumbHover = Color.FromArgb(114, 98, 104);
            SliderThumb = Color.FromArgb(242, 244, 248);
            SliderBarBackground = Color.FromArgb(114, 98, 104);
            SliderBar = Color.FromArgb(216, 147, 179);

            #endregion

            #region Tab Controls

            TabPageForeColor = Color.FromArgb(242, 244, 248);
            TabPageBackColor = Color.FromArgb(41, 31, 35);

            TabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255), 
                TabBackColor = Color.Transparent, 
                TabInactiveForeColor = Color.FromArgb(255, 255, 255), 
                TabInactiveBackColor = Color.Transparent, 
                TabHoverForeColor = Color.FromArgb(255, 255, 255), 
                TabHoverBackColor = Color.Transparent, 
                TabUnderlineColor = Color.FromArgb(216, 147, 179), 
                TabBorderColor = Color.Transparent, 
                TabSpace = 6
            };

            SidebarTabColors = new CustomTabColors()
            {
                TabForeColor = Color.FromArgb(255, 255, 255), 
                TabBackColor = Color.Transparent, 
                TabInactiveForeColor = Color.FromArgb(255, 255, 255), 
                TabInactiveBackColor = Color.Transparent, 
                TabHoverForeColor = Color.FromArgb(255, 255, 255), 
                TabHoverBackColor = Color.Transparent, 
                TabUnderlineColor = Color.FromArgb(216, 147, 179), 
                TabBorderColor = Color.Transparent, 
                TabSpace = 6
            };

            #endregion

            #region Account Wizard Boxes

            AccountWizardBoxHeaderCollapsed = Color.FromArgb(59, 44, 50);
            AccountWizardBoxHeaderExpanded = Color.FromArgb(59, 44, 50);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(59, 44, 50);
            AccountWizardBoxBorderExpanded = Color.FromArgb(59, 44, 50);
            AccountWizardBoxBackground = Color.FromArgb(59, 44, 50);
            AccountWizardBoxHeaderIconColor = Color.FromArgb(158, 143, 149);
            AccountWizardBoxSpacing = 8;

            #endregion

            PopupBackground = Color.FromArgb(69, 51, 58);
            PopupText = Color.FromArgb(242, 244, 248);

            RoundedCornersRadius = 8;

            ToolStripColors = new CustomToolStripColors()
            {
                ButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(79, 58, 66),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(236, 192, 212),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = false,
                    ButtonBackColor = Color.FromArgb(51, 38, 43), 
                    ButtonTextColor = Color.FromArgb(242, 244, 248), 
                    ButtonHoverBackColor = Color.FromArgb(133, 79, 101), 
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                    ButtonBorderColor = Color.FromArgb(79, 58, 66), 
                    ButtonBorderHoverColor = Color.FromArgb(216, 147, 179), 
                    ButtonBorderPressedColor = Color.FromArgb(216, 147, 179), 
                    ButtonBorderCheckedColor = Color.FromArgb(216, 147, 179), 
                    ButtonBorderDisabledColor = Color.FromArgb(114, 98, 104), 
                    ButtonCheckedBackColor = Color.FromArgb(119, 59, 84), 
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                    ButtonPressedBackColor = Color.FromArgb(119, 59, 84), 
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248), 
                    ButtonDisabledBackColor = Color.Transparent, 
                    ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                HighlightedButtonColors =
                {
                    ButtonDropDownSplitLineColor = Color.FromArgb(119, 59, 84),
                    ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLinePressedColor = Color.FromArgb(119, 59, 84),
                    ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                    ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                    ButtonInvertDropDownArrow = true,
                    ButtonCheckedInvertDropDownArrow = true,
                    ButtonPressedInvertDropDownArrow = true,
                    ButtonHoverInvertDropDownArrow = true,
                    ButtonDisabledInvertDropDownArrow = true,
                    ButtonBackColor = Color.FromArgb(146, 74, 104), 
                    ButtonTextColor = Color.FromArgb(242, 244, 248), 
                    ButtonHoverBackColor = Color.FromArgb(133, 79, 101), 
                    ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                    ButtonBorderColor = Color.Transparent, 
                    ButtonBorderHoverColor = Color.Transparent, 
                    ButtonBorderPressedColor = Color.Transparent, 
                    ButtonBorderCheckedColor = Color.Transparent, 
                    ButtonBorderDisabledColor = Color.Transparent, 
                    ButtonCheckedBackColor = Color.FromArgb(119, 59, 84), 
                    ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                    ButtonPressedBackColor = Color.FromArgb(119, 59, 84), 
                    ButtonPressedTextColor = Color.FromArgb(242, 244, 248), 
                    ButtonDisabledBackColor = Color.FromArgb(79, 45, 63), 
                    ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                UnderlinedButtonColors =
                {
                    ButtonUnderline = Color.Transparent,
                    ButtonHoverUnderline = Color.FromArgb(216, 147, 179),
                    ButtonCheckedUnderline = Color.FromArgb(216, 147, 179),
                    ButtonPressedUnderline = Color.FromArgb(216, 147, 179),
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
                    ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                    ButtonInvertImage = true,
                    ButtonCheckedInvertImage = true,
                    ButtonPressedInvertImage = true,
                    ButtonHoverInvertImage = true,
                    ButtonDisabledInvertImage = false
                },
                SeparatorColor = Color.FromArgb(79, 58, 66)
            };

            SidebarSelectorButtonColors = new CustomUnderlinedButtonColors()
            {
                ButtonUnderline = Color.Transparent,
                ButtonHoverUnderline = Color.FromArgb(216, 147, 179),
                ButtonCheckedUnderline = Color.FromArgb(216, 147, 179),
                ButtonPressedUnderline = Color.FromArgb(216, 147, 179),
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
                ButtonHoverBackColor = Color.FromArgb(45, 40, 42),
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
                ButtonBorderColor = Color.Transparent,
                ButtonBorderHoverColor = Color.Transparent,
                ButtonBorderPressedColor = Color.Transparent,
                ButtonBorderCheckedColor = Color.Transparent,
                ButtonBorderDisabledColor = Color.Transparent,
                ButtonCheckedBackColor = Color.FromArgb(22, 16, 18),
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
                ButtonPressedBackColor = Color.FromArgb(22, 16, 18),
                ButtonPressedTextColor = Color.FromArgb(216, 147, 179),
                ButtonDisabledBackColor = Color.Transparent,
                ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            ButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.Transparent,
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(103, 76, 86),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(69, 51, 58), 
                ButtonTextColor = Color.FromArgb(242, 244, 248), 
                ButtonHoverBackColor = Color.FromArgb(133, 79, 101), 
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                ButtonBorderColor = Color.FromArgb(89, 66, 75), 
                ButtonBorderHoverColor = Color.Transparent, 
                ButtonBorderPressedColor = Color.Transparent, 
                ButtonBorderCheckedColor = Color.Transparent, 
                ButtonBorderDisabledColor = Color.Transparent, 
                ButtonCheckedBackColor = Color.FromArgb(119, 59, 84), 
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                ButtonPressedBackColor = Color.FromArgb(57, 43, 48), 
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248), 
                ButtonDisabledBackColor = Color.FromArgb(51, 38, 43), 
                ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            HighlightedButtonColors = new CustomButtonColors()
            {
                ButtonDropDownSplitLineColor = Color.FromArgb(119, 59, 84),
                ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLinePressedColor = Color.FromArgb(119, 59, 84),
                ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
                ButtonDropDownSplitLineDisabledColor = Color.Transparent,
                ButtonInvertDropDownArrow = true,
                ButtonCheckedInvertDropDownArrow = true,
                ButtonPressedInvertDropDownArrow = true,
                ButtonHoverInvertDropDownArrow = true,
                ButtonDisabledInvertDropDownArrow = false,
                ButtonBackColor = Color.FromArgb(146, 74, 104), 
                ButtonTextColor = Color.FromArgb(242, 244, 248), 
                ButtonHoverBackColor = Color.FromArgb(133, 79, 101), 
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                ButtonBorderColor = Color.Transparent, 
                ButtonBorderHoverColor = Color.Transparent, 
                ButtonBorderPressedColor = Color.Transparent, 
                ButtonBorderCheckedColor = Color.Transparent, 
                ButtonBorderDisabledColor = Color.Transparent, 
                ButtonCheckedBackColor = Color.FromArgb(119, 59, 84), 
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                ButtonPressedBackColor = Color.FromArgb(119, 59, 84), 
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248), 
                ButtonDisabledBackColor = Color.FromArgb(79, 45, 63), 
                ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = false
            };

            OptionSelectorButtonColors = new CustomButtonBaseColors()
            {
                ButtonBackColor = Color.Transparent, 
                ButtonTextColor = Color.FromArgb(242, 244, 248), 
                ButtonHoverBackColor = Color.FromArgb(145, 86, 111), 
                ButtonHoverTextColor = Color.FromArgb(255, 255, 255), 
                ButtonBorderColor = Color.FromArgb(89, 66, 75), 
                ButtonBorderHoverColor = Color.FromArgb(216, 147, 179), 
                ButtonBorderPressedColor = Color.FromArgb(216, 147, 179), 
                ButtonBorderCheckedColor = Color.FromArgb(216, 147, 179), 
                ButtonBorderDisabledColor = Color.Transparent, 
                ButtonCheckedBackColor = Color.FromArgb(133, 67, 95), 
                ButtonCheckedTextColor = Color.FromArgb(255, 255, 255), 
                ButtonPressedBackColor = Color.FromArgb(146, 74, 104), 
                ButtonPressedTextColor = Color.FromArgb(242, 244, 248), 
                ButtonDisabledBackColor = Color.Transparent, 
                ButtonDisabledTextColor = Color.FromArgb(114, 98, 104),
                ButtonInvertImage = true,
                ButtonCheckedInvertImage = true,
                ButtonPressedInvertImage = true,
                ButtonHoverInvertImage = true,
                ButtonDisabledInvertImage = true
            };

            MenuColors = new MenuColors()
            {
                MenuBackColor = Color.FromArgb(41, 31, 35), 
                MenuBorder = Color.FromArgb(62, 46, 52), 
                MenuItemBorder = Color.Transparent, 
                MenuItemPressedBackColor = Color.FromArgb(146, 74, 104),
                MenuItemSelectedBackColor = Color.FromArgb(146, 74, 104), 
                MenuItemTextColor = Color.FromArgb(242, 244, 248),
                MenuItemDisabledTextColor = Color.FromArgb(114, 98, 104), 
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
                SeparatorColor = Color.FromArgb(62, 46, 52),
                RoundedCorners = RoundedCorners.Default
            };

            HighlightColor = Color.FromArgb(92, 77, 30);

            ChatMentionForeColor = Color.FromArgb(236, 192, 212);
            ChatMentionBackColor = Color.FromArgb(61, 38, 51);
            ChatMentionMeForeColor = Color.FromArgb(240, 198, 116);
            ChatMentionMeBackColor = Color.FromArgb(58, 50, 32);
            ChatReactionForeColor = Color.FromArgb(224, 218, 220);
            ChatReactionBackColor = Color.FromArgb(69, 51, 58);
            ChatReactionMeForeColor = Color.FromArgb(236, 192, 212);
            ChatReactionMeBackColor = Color.FromArgb(61, 38, 51);
            ChatThreadReplyForeColor = Color.FromArgb(236, 192, 212);
            ChatAddMemberIconColor = Color.FromArgb(216, 147, 179);
            ChatNewMessageSeparatorColor = Color.FromArgb(240, 85, 93);
            ChatSelectedMessageBackColor = Color.FromArgb(59, 44, 50);
            ChatSelectedMessageForeColor = Color.FromArgb(242, 244, 248);
            ChatStarredMessageBackColor = Color.FromArgb(51, 46, 28);
            ChatDateSeparatorLine = Color.FromArgb(59, 44, 50);
            ChatMessageMenuTooltipBackColor = Color.FromArgb(27, 20, 23);
            ChatMessageMenuTooltipForeColor = Color.FromArgb(242, 244, 248);
            ChatMessageMenuItemHoverBackColor = Color.FromArgb(51, 38, 43);
            ChatMessageSendButtonCornerRadius = 8;
            ChatThreadBoxBackColor = Color.FromArgb(41, 31, 35);
            ChatThreadBoxCornerRadius = 16;
            ChatThreadBoxBorderColor = Color.FromArgb(62, 46, 52);
            ChatMessageMenuBorderColor = Color.FromArgb(62, 46, 52);
            ChatMessageMenuBackground = Color.FromArgb(51, 38, 43);
            ChatMessageMenuForeground = Color.FromArgb(183, 172, 176);
            ChatDateSeparatorBackground = Color.FromArgb(59, 44, 50);
            ChatDateSeparatorForeground = Color.FromArgb(183, 172, 176);
            ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
            ConversationSummarySubjectColor = Color.FromArgb(242, 244, 248);
            ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);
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

            AIChatSuggestionBackground = Color.FromArgb(41, 31, 35);
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            #region Do not edit

            CheckAllColorsAssigned(DefaultColorTheme.Instance);

            renderer = new ThemeToolStripRenderer(MenuColors);

            #endregion
        }
    }
}
