using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using System;
using System.Drawing;
using System.Xml.Serialization;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Serializable color theme.
    /// </summary>
    public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
    {
        /// <summary>
        /// Gets or sets the main form grid folder header button colors.
        /// </summary>
        [SerializeAsType(typeof(CustomButtonColors))]
        public IButtonColors MainFormGridFolderHeaderButtonColors
        {
            get
            {
                return _mainFormGridFolderHeaderButtonColors;
            }
            set
            {
                // Assigning the instance already held ends here, before any copy of an object onto
                // itself.
                if(ReferenceEquals(value, _mainFormGridFolderHeaderButtonColors))
                {
                    return;
                }

                // Only the concrete CustomButtonColors is kept by reference. The field then shares
                // that instance with the caller, so later changes made through the caller's
                // reference show up in this theme too.
                if(value is CustomButtonColors customValue)
                {
                    _mainFormGridFolderHeaderButtonColors = customValue;
                    return;
                }
                
                // Any other IButtonColors implementation is copied member by member into the
                // instance already held. This keeps the field's concrete type as
                // CustomButtonColors, matching the SerializeAsType attribute above. It needs the
                // field to be non-null when the setter runs.
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineColor = value.ButtonDropDownSplitLineColor;
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineHoverColor = value.ButtonDropDownSplitLineHoverColor;
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLinePressedColor = value.ButtonDropDownSplitLinePressedColor;
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineCheckedColor = value.ButtonDropDownSplitLineCheckedColor;
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownSplitLineDisabledColor = value.ButtonDropDownSplitLineDisabledColor;
                _mainFormGridFolderHeaderButtonColors.ButtonInvertDropDownArrow = value.ButtonInvertDropDownArrow;
                _mainFormGridFolderHeaderButtonColors.ButtonCheckedInvertDropDownArrow = value.ButtonCheckedInvertDropDownArrow;
                _mainFormGridFolderHeaderButtonColors.ButtonPressedInvertDropDownArrow = value.ButtonPressedInvertDropDownArrow;
                _mainFormGridFolderHeaderButtonColors.ButtonHoverInvertDropDownArrow = value.ButtonHoverInvertDropDownArrow;
                _mainFormGridFolderHeaderButtonColors.ButtonDisabledInvertDropDownArrow = value.ButtonDisabledInvertDropDownArrow;
                _mainFormGridFolderHeaderButtonColors.ButtonDropDownArrowTintColor = value.ButtonDropDownArrowTintColor;
                _mainFormGridFolderHeaderButtonColors.ButtonCheckedDropDownArrowTintColor = value.ButtonCheckedDropDownArrowTintColor;
                _mainFormGridFolderHeaderButtonColors.ButtonPressedDropDownArrowTintColor = value.ButtonPressedDropDownArrowTintColor;
                _mainFormGridFolderHeaderButtonColors.ButtonHoverDropDownArrowTintColor = value.ButtonHoverDropDownArrowTintColor;
                // Only the members listed here are carried over from a foreign implementation. A
                // member added to IButtonColors must also be added to this list and to the
                // matching list in FormCaptionButtonColors, or it will be dropped.
                _mainFormGridFolderHeaderButtonColors.ButtonDisabledDropDownArrowTintColor = value.ButtonDisabledDropDownArrowTintColor;
            }
        }
        /// <summary>
        /// Gets or sets the sidebar minimized background start.
        /// </summary>
        public Color SidebarMinimizedBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar minimized background end.
        /// </summary>
        public Color SidebarMinimizedBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar maximized background start.
        /// </summary>
        public Color SidebarMaximizedBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar maximized background end.
        /// </summary>
        public Color SidebarMaximizedBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar calendar upper panel add new event foreground color.
        /// </summary>
        public Color SidebarCalendarUpperPanelAddNewEventForeColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar contact details caption foreground color.
        /// </summary>
        public Color SidebarContactDetailsCaptionForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box settings icon over color.
        /// </summary>
        public Color SidebarBoxSettingsIconOverColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box settings icon color.
        /// </summary>
        public Color SidebarBoxSettingsIconColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box header font size factor.
        /// </summary>
        public Int32 SidebarBoxHeaderFontSizeFactor
        {
            // No range is checked here. Any Int32, including zero or a negative number, is stored
            // as given.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box header font color.
        /// </summary>
        public Color SidebarBoxHeaderFontColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box subtitle font color.
        /// </summary>
        public Color SidebarBoxSubtitleFontColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box header start color.
        /// </summary>
        public Color SidebarBoxExpandedHeaderStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar box header end color.
        /// </summary>
        public Color SidebarBoxExpandedHeaderEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar AI chat suggestion background color.
        /// </summary>
        public Color AIChatSuggestionBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar AI chat suggestion hover background color.
        /// </summary>
        public Color AIChatSuggestionHoverBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar grid first line font color.
        /// </summary>
        public Color SidebarGridFirstLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar grid second line font color.
        /// </summary>
        public Color SidebarGridSecondLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the sidebar grid time font color.
        /// </summary>
        public Color SidebarGridTimeColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the popup form background start color.
        /// </summary>
        public Color PopupFormBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the popup form background end color.
        /// </summary>
        public Color PopupFormBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the popup form border color.
        /// </summary>
        public Color PopupFormBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the popup form foreground color.
        /// </summary>
        public Color PopupFormForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the search box active border color.
        /// </summary>
        public Color SearchBoxActiveBorderColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages multiline first line font color.
        /// </summary>
        public Color MessagesMultilineFirstLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages multiline second line font color.
        /// </summary>
        public Color MessagesMultilineSecondLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages multiline third line font color.
        /// </summary>
        public Color MessagesMultilineThirdLineColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages multiline time font color.
        /// </summary>
        public Color MessagesMultilineTimeColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages unread marker color.
        /// </summary>
        public Color MessagesUnreadMarkerColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the hover messages unread flag color.
        /// </summary>
        public Color MessagesHoverFlagUnreadColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages unread background start color.
        /// </summary>
        public Color MessagesUnreadBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages unread background end color.
        /// </summary>
        public Color MessagesUnreadBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the messages unread foreground color.
        /// </summary>
        public Color MessagesUnreadForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether to use unread colors for messages by default.
        /// </summary>
        public Boolean UseMessagesUnreadColorsByDefault
        {
            // This switch is stored independently. Setting it does not change any of the unread
            // color values above.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether each message shows the colors of its categories.
        /// </summary>
        public Boolean ShowCategoryColorsPerMessage { get; set; }
        /// <summary>
        /// Gets or sets whether a border is drawn around the boxes of the right sidebar.
        /// </summary>
        public Boolean ShowBorderAroundRightSidebarBox { get; set; }
        /// <summary>
        /// Gets or sets the border color of the boxes of the right sidebar.
        /// </summary>
        public Color SidebarBorder { get; set; }
        /// <summary>
        /// Gets or sets the mail subject color.
        /// </summary>
        public Color MailSubject
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message panel background color.
        /// </summary>
        public Color MessagePanelBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail background color.
        /// </summary>
        public Color MailBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail foreground color.
        /// </summary>
        public Color MailForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail link color.
        /// </summary>
        public Color MailLink
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail visited link color.
        /// </summary>
        public Color MailLinkVisited
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the antiphishing bar background color.
        /// </summary>
        public Color AntiphishingBarBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the contextual replies colors.
        /// </summary>
        public ContextualRepliesColors.ContextualRepliesColors ContextualRepliesColors
        {
            get
            {
                return _contextualRepliesColors;
            }
            set
            {
                // Reassigning the instance already held ends here with no change.
                if(ReferenceEquals(value, _contextualRepliesColors))
                {
                    return;
                }

                if(value != null)
                {
                    _contextualRepliesColors = value;
                    return;
                }

                _contextualRepliesColors.ButtonColors = value.ButtonColors;
                _contextualRepliesColors.DarkButtonColors = value.DarkButtonColors;
                _contextualRepliesColors.RoundedCorners = value.RoundedCorners;
            }
        }
        /// <summary>
        /// Gets or sets the mail header background color.
        /// </summary>
        public Color MailHeaderBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header link color.
        /// </summary>
        public Color MailHeaderLink
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header foreground color.
        /// </summary>
        public Color MailHeaderForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header conversation line color.
        /// </summary>
        public Color MailHeaderConversationLine
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header conversation count foreground color.
        /// </summary>
        public Color MailHeaderConversationCountForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header conversation background color.
        /// </summary>
        public Color MailHeaderConversationCountBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header conversation hover foreground color.
        /// </summary>
        public Color MailHeaderConversationCountForegroundHover
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the mail header conversation hover background color.
        /// </summary>
        public Color MailHeaderConversationCountBackgroundHover
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form header color.
        /// </summary>
        public Color FormHeader
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the active form header color.
        /// </summary>
        public Color FormHeaderActive
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form header foreground color.
        /// </summary>
        public Color FormHeaderForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the active form header foreground color.
        /// </summary>
        public Color FormHeaderActiveForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form background color.
        /// </summary>
        public Color FormBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form foreground color.
        /// </summary>
        public Color FormForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form caption button colors.
        /// </summary>
        [SerializeAsType(typeof(CustomButtonColors))]
        public IButtonColors FormCaptionButtonColors
        {
            get
            {
                return _formCaptionButtonColors;
            }
            set
            {
                if(ReferenceEquals(value, _formCaptionButtonColors))
                {
                    return;
                }

                // This works the same way as MainFormGridFolderHeaderButtonColors. A
                // CustomButtonColors value is shared by reference, not copied, so two themes given
                // the same instance will change together.
                if(value is CustomButtonColors customValue)
                {
                    _formCaptionButtonColors = customValue;
                    return;
                }

                // A foreign IButtonColors is flattened into the existing CustomButtonColors. The
                // field never holds a type other than the one named in SerializeAsType, and it
                // must already be non-null.
                _formCaptionButtonColors.ButtonDropDownSplitLineColor = value.ButtonDropDownSplitLineColor;
                _formCaptionButtonColors.ButtonDropDownSplitLineHoverColor = value.ButtonDropDownSplitLineHoverColor;
                _formCaptionButtonColors.ButtonDropDownSplitLinePressedColor = value.ButtonDropDownSplitLinePressedColor;
                _formCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = value.ButtonDropDownSplitLineCheckedColor;
                _formCaptionButtonColors.ButtonDropDownSplitLineDisabledColor = value.ButtonDropDownSplitLineDisabledColor;
                _formCaptionButtonColors.ButtonInvertDropDownArrow = value.ButtonInvertDropDownArrow;
                _formCaptionButtonColors.ButtonCheckedInvertDropDownArrow = value.ButtonCheckedInvertDropDownArrow;
                _formCaptionButtonColors.ButtonPressedInvertDropDownArrow = value.ButtonPressedInvertDropDownArrow;
                _formCaptionButtonColors.ButtonHoverInvertDropDownArrow = value.ButtonHoverInvertDropDownArrow;
                _formCaptionButtonColors.ButtonDisabledInvertDropDownArrow = value.ButtonDisabledInvertDropDownArrow;
                _formCaptionButtonColors.ButtonDropDownArrowTintColor = value.ButtonDropDownArrowTintColor;
                _formCaptionButtonColors.ButtonCheckedDropDownArrowTintColor = value.ButtonCheckedDropDownArrowTintColor;
                _formCaptionButtonColors.ButtonPressedDropDownArrowTintColor = value.ButtonPressedDropDownArrowTintColor;
                _formCaptionButtonColors.ButtonHoverDropDownArrowTintColor = value.ButtonHoverDropDownArrowTintColor;
                _formCaptionButtonColors.ButtonDisabledDropDownArrowTintColor = value.ButtonDisabledDropDownArrowTintColor;
            }
        }
        /// <summary>
        /// Gets or sets the form caption button background color when pressed.
        /// </summary>
        public Color FormCaptionButtonBackgroundPressed
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form caption button background color on mouse over.
        /// </summary>
        public Color FormCaptionButtonBackgroundOver
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the form caption button background color when checked.
        /// </summary>
        public Color FormCaptionButtonBackgroundChecked
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the send mail form background color.
        /// </summary>
        public Color SendMailFormBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the read mail form background color.
        /// </summary>
        public Color ReadMailFormBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main form background start color.
        /// </summary>
        public Color MainFormBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main form background end color.
        /// </summary>
        public Color MainFormBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main form header color.
        /// </summary>
        public Color MainFormHeader
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the active main form header color.
        /// </summary>
        public Color MainFormHeaderActive
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the border line color.
        /// </summary>
        public Color BorderLine
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the active border line color.
        /// </summary>
        public Color BorderLineActive
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the dark line color.
        /// </summary>
        public Color DarkLine
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the light line color.
        /// </summary>
        public Color LightLine
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the information bar background color.
        /// </summary>
        public Color InformationBarBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the information bar foreground color.
        /// </summary>
        public Color InformationBarForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main form information bar background color.
        /// </summary>
        public Color MainFormInformationBarBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the main form information bar foreground color.
        /// </summary>
        public Color MainFormInformationBarForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the placeholder text color.
        /// </summary>
        public Color PlaceholderText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the link color.
        /// </summary>
        public Color Link
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the focused input control border color.
        /// </summary>
        public Color FocusedInputControlBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the focused control border color.
        /// </summary>
        public Color FocusedControlBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unfocused input control border color.
        /// </summary>
        public Color UnfocusedInputControlBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the item header font size factor.
        /// </summary>
        public Int32 ItemHeaderFontSizeFactor
        {
            // This holds any Int32 without validation. Bounds must be enforced by whatever reads
            // it.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the label color.
        /// </summary>
        public Color Label
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the disabled label color.
        /// </summary>
        public Color LabelDisabled
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox background color.
        /// </summary>
        public Color TextBoxBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox foreground color.
        /// </summary>
        public Color TextBoxForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox disabled background color.
        /// </summary>
        public Color TextBoxDisabledBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox disabled foreground color.
        /// </summary>
        public Color TextBoxDisabledForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox read only background color.
        /// </summary>
        public Color TextBoxReadOnlyBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox read only foreground color.
        /// </summary>
        public Color TextBoxReadOnlyForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox contact foreground color.
        /// </summary>
        public Color TextBoxContactForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox contact background color.
        /// </summary>
        public Color TextBoxContactBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox contact border color.
        /// </summary>
        public Color TextBoxContactBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected textbox contact foreground color.
        /// </summary>
        public Color TextBoxSelectedContactForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected textbox contact background color.
        /// </summary>
        public Color TextBoxSelectedContactBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the selected textbox contact border color.
        /// </summary>
        public Color TextBoxSelectedContactBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox highlight color.
        /// </summary>
        public Color TextBoxHighlight
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the textbox highlight text color.
        /// </summary>
        public Color TextBoxHighlightText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the radio button colors.
        /// </summary>
        [SerializeAsType(typeof(CustomRadioButtonColors))]
        public IRadioButtonColors RadioButtonColors
        {
            get
            {
                return _radioButtonColors;
            }
            set
            {
                if(ReferenceEquals(value, _radioButtonColors))
                {
                    return;
                }

                // A CustomRadioButtonColors value replaces the held instance and is shared with
                // the caller. Any other IRadioButtonColors is copied into the existing instance
                // below.
                if(value is CustomRadioButtonColors customValue)
                {
                    _radioButtonColors = customValue;
                    return;
                }

                // The six state color sets are copied as references. Whether the sets themselves
                // are shared depends on their types, which are not shown here.
                _radioButtonColors.CheckedColors = value.CheckedColors;
                _radioButtonColors.CheckedHoverColors = value.CheckedHoverColors;
                _radioButtonColors.UncheckedColors = value.UncheckedColors;
                _radioButtonColors.UncheckedHoverColors = value.UncheckedHoverColors;
                _radioButtonColors.DisabledCheckedColors = value.DisabledCheckedColors;
                _radioButtonColors.DisabledUncheckedColors = value.DisabledUncheckedColors;
            }
        }
        /// <summary>
        /// Gets or sets the check box colors.
        /// </summary>
        [SerializeAsType(typeof(CustomCheckBoxColors))]
        public ICheckBoxColors CheckBoxColors
        {
            get
            {
                return _checkBoxColors;
            }
            set
            {
                if(ReferenceEquals(value, _checkBoxColors))
                {
                    return;
                }

                // A CustomCheckBoxColors value is stored by reference, so edits made through the
                // caller's instance also change this theme.
                if(value is CustomCheckBoxColors customValue)
                {
                    _checkBoxColors = customValue;
                    return;
                }

                // For a foreign ICheckBoxColors, all twenty-four state sets are copied: twelve
                // normal and twelve override. The normal ones cover checked, unchecked and
                // indeterminate, each in normal, pressed, hover and disabled. A new member on the
                // interface needs a line here too.
                _checkBoxColors.CheckedColors = value.CheckedColors;
                _checkBoxColors.CheckedPressedColors = value.CheckedPressedColors;
                _checkBoxColors.CheckedHoverColors = value.CheckedHoverColors;
                _checkBoxColors.CheckedDisabledColors = value.CheckedDisabledColors;
                _checkBoxColors.UncheckedColors = value.UncheckedColors;
                _checkBoxColors.UncheckedPressedColors = value.UncheckedPressedColors;
                _checkBoxColors.UncheckedHoverColors = value.UncheckedHoverColors;
                _checkBoxColors.UncheckedDisabledColors = value.UncheckedDisabledColors;
                _checkBoxColors.IndeterminateColors = value.IndeterminateColors;
                _checkBoxColors.IndeterminatePressedColors = value.IndeterminatePressedColors;
                _checkBoxColors.IndeterminateHoverColors = value.IndeterminateHoverColors;
                _checkBoxColors.IndeterminateDisabledColors = value.IndeterminateDisabledColors;
                _checkBoxColors.CheckedOverrideColors = value.CheckedOverrideColors;
                _checkBoxColors.CheckedPressedOverrideColors = value.CheckedPressedOverrideColors;
                _checkBoxColors.CheckedHoverOverrideColors = value.CheckedHoverOverrideColors;
                _checkBoxColors.CheckedDisabledOverrideColors = value.CheckedDisabledOverrideColors;
                _checkBoxColors.UncheckedOverrideColors = value.UncheckedOverrideColors;
                _checkBoxColors.UncheckedPressedOverrideColors = value.UncheckedPressedOverrideColors;
                _checkBoxColors.UncheckedHoverOverrideColors = value.UncheckedHoverOverrideColors;
                _checkBoxColors.UncheckedDisabledOverrideColors = value.UncheckedDisabledOverrideColors;
                _checkBoxColors.IndeterminateOverrideColors = value.IndeterminateOverrideColors;
                _checkBoxColors.IndeterminatePressedOverrideColors = value.IndeterminatePressedOverrideColors;
                _checkBoxColors.IndeterminateHoverOverrideColors = value.IndeterminateHoverOverrideColors;
                _checkBoxColors.IndeterminateDisabledOverrideColors = value.IndeterminateDisabledOverrideColors;
            }
        }
        /// <summary>
        /// Gets or sets the toggle colors.
        /// </summary>
        [SerializeAsType(typeof(CustomToggleColors))]
        public IToggleColors ToggleColors
        {
            get
            {
                return _toggleColors;
            }
            set
            {
                if(ReferenceEquals(value, _toggleColors))
                {
                    return;
                }

                // A CustomToggleColors value is adopted as the same instance. Other IToggleColors
                // implementations are copied into the field already held, which must not be null.
                if(value is CustomToggleColors customValue)
                {
                    _toggleColors = customValue;
                    return;
                }

                // Eight state sets are copied: checked and unchecked, each in normal, pressed,
                // hover and disabled.
                _toggleColors.CheckedColors = value.CheckedColors;
                _toggleColors.CheckedPressedColors = value.CheckedPressedColors;
                _toggleColors.CheckedHoverColors = value.CheckedHoverColors;
                _toggleColors.CheckedDisabledColors = value.CheckedDisabledColors;
                _toggleColors.UncheckedColors = value.UncheckedColors;
                _toggleColors.UncheckedPressedColors = value.UncheckedPressedColors;
                _toggleColors.UncheckedHoverColors = value.UncheckedHoverColors;
                _toggleColors.UncheckedDisabledColors = value.UncheckedDisabledColors;
            }
        }
        /// <summary>
        /// Gets or sets whether to show the main form vertical splitter lines.
        /// </summary>
        public Boolean ShowMainFormVerticalSplitterLines
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether to show the main form horizontal top line.
        /// </summary>
        public Boolean ShowMainFormHorizontalTopLine
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the group header background color.
        /// </summary>
        public Color GroupHeaderBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the group header foreground color.
        /// </summary>
        public Color GroupHeaderForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the wizard header background color.
        /// </summary>
        public Color WizardHeaderBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the wizard header foreground color.
        /// </summary>
        public Color WizardHeaderForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the tree view colors.
        /// </summary>
        [SerializeAsType(typeof(CustomTreeViewColors))]
        public ITreeViewColors TreeViewColors
        {
            get
            {
                return _treeViewColors;
            }
            set
            {
                if(ReferenceEquals(value, _treeViewColors))
                {
                    return;
                }

                // A CustomTreeViewColors value is shared by reference. Giving the same instance to
                // both TreeViewColors and MainFormTreeViewColors ties the two together, so
                // changing one changes the other.
                if(value is CustomTreeViewColors treeViewValue)
                {
                    _treeViewColors = treeViewValue;
                    return;
                }

                // A foreign ITreeViewColors is copied into the existing instance member by member.
                // This list must stay in step with the one in MainFormTreeViewColors.
                _treeViewColors.FirstLevelForeground = value.FirstLevelForeground;
                _treeViewColors.Foreground = value.Foreground;
                _treeViewColors.Background = value.Background;
                _treeViewColors.SelectedInactiveItemForeground = value.SelectedInactiveItemForeground;
                _treeViewColors.SelectedItemForeground = value.SelectedItemForeground;
                _treeViewColors.SelectedItemBackgroundStart = value.SelectedItemBackgroundStart;
                _treeViewColors.SelectedItemBackgroundEnd = value.SelectedItemBackgroundEnd;
                _treeViewColors.SelectedItemBorder = value.SelectedItemBorder;
                _treeViewColors.SelectedInactiveItemBackgroundStart = value.SelectedInactiveItemBackgroundStart;
                _treeViewColors.SelectedInactiveItemBackgroundEnd = value.SelectedInactiveItemBackgroundEnd;
                _treeViewColors.SelectedInactiveItemBorder = value.SelectedInactiveItemBorder;
                _treeViewColors.UseRoundedCornersForSelection = value.UseRoundedCornersForSelection;
                _treeViewColors.NodeShowMoreForeground = value.NodeShowMoreForeground;
                _treeViewColors.UnselectableNodeForeground = value.UnselectableNodeForeground;
                _treeViewColors.ItemImageColor = value.ItemImageColor;
                _treeViewColors.SelectedItemImageColor = value.SelectedItemImageColor;
                _treeViewColors.SelectedInactiveItemImageColor = value.SelectedInactiveItemImageColor;
            }
        }
        /// <summary>
        /// Gets or sets the main form tree view colors.
        /// </summary>
        [SerializeAsType(typeof(CustomTreeViewColors))]
        public ITreeViewColors MainFormTreeViewColors
        {
            get
            {
                return _mainFormTreeViewColors;
            }
            set
            {
                if(ReferenceEquals(value, _mainFormTreeViewColors))
                {
                    return;
                }

                // This works the same way as TreeViewColors. A CustomTreeViewColors value is kept
                // by reference, and any other implementation is copied into the instance already
                // held.
                if(value is CustomTreeViewColors treeViewValue)
                {
                    _mainFormTreeViewColors = treeViewValue;
                    return;
                }

                // Seventeen members are copied, including the rounded-selection switch and three
                // image colors. A member missing from this list keeps its previous value.
                _mainFormTreeViewColors.FirstLevelForeground = value.FirstLevelForeground;
                _mainFormTreeViewColors.Foreground = value.Foreground;
                _mainFormTreeViewColors.Background = value.Background;
                _mainFormTreeViewColors.SelectedInactiveItemForeground = value.SelectedInactiveItemForeground;
                _mainFormTreeViewColors.SelectedItemForeground = value.SelectedItemForeground;
                _mainFormTreeViewColors.SelectedItemBackgroundStart = value.SelectedItemBackgroundStart;
                _mainFormTreeViewColors.SelectedItemBackgroundEnd = value.SelectedItemBackgroundEnd;
                _mainFormTreeViewColors.SelectedItemBorder = value.SelectedItemBorder;
                _mainFormTreeViewColors.SelectedInactiveItemBackgroundStart = value.SelectedInactiveItemBackgroundStart;
                _mainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = value.SelectedInactiveItemBackgroundEnd;
                _mainFormTreeViewColors.SelectedInactiveItemBorder = value.SelectedInactiveItemBorder;
                _mainFormTreeViewColors.UseRoundedCornersForSelection = value.UseRoundedCornersForSelection;
                _mainFormTreeViewColors.NodeShowMoreForeground = value.NodeShowMoreForeground;
                _mainFormTreeViewColors.UnselectableNodeForeground = value.UnselectableNodeForeground;
                _mainFormTreeViewColors.ItemImageColor = value.ItemImageColor;
                _mainFormTreeViewColors.SelectedItemImageColor = value.SelectedItemImageColor;
                _mainFormTreeViewColors.SelectedInactiveItemImageColor = value.SelectedInactiveItemImageColor;
            }
        }
        /// <summary>
        /// Gets or sets the attachment corner radius.
        /// </summary>
        public Int32 AttachmentCornerRadius
        {
            // Zero and negative values are stored unchanged, because this property does no
            // clamping.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment background color.
        /// </summary>
        public Color AttachmentBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment border color.
        /// </summary>
        public Color AttachmentBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment selected border color.
        /// </summary>
        public Color AttachmentSelectedBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment selected background color.
        /// </summary>
        public Color AttachmentSelectedBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachments inactive arrows color.
        /// </summary>
        public Color AttachmentsInactiveArrows
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment text color.
        /// </summary>
        public Color AttachmentText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the attachment selected text color.
        /// </summary>
        public Color AttachmentSelectedText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment corner radius.
        /// </summary>
        public Int32 MessageDetailAttachmentCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment border color.
        /// </summary>
        public Color MessageDetailAttachmentBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment selected border color.
        /// </summary>
        public Color MessageDetailAttachmentSelectedBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment selected background color.
        /// </summary>
        public Color MessageDetailAttachmentSelectedBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment text color.
        /// </summary>
        public Color MessageDetailAttachmentText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment selected text color.
        /// </summary>
        public Color MessageDetailAttachmentSelectedText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the message detail attachment background color.
        /// </summary>
        public Color MessageDetailAttachmentBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category corner radius.
        /// </summary>
        public Int32 CategoryCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header icon color.
        /// </summary>
        public Color NotificationWindowHeaderIconColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header icon over color.
        /// </summary>
        public Color NotificationWindowHeaderIconOverColor
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header foreground color.
        /// </summary>
        public Color NotificationWindowHeaderForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window foreground color.
        /// </summary>
        public Color NotificationWindowForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window gray text color.
        /// </summary>
        public Color NotificationWindowGrayText
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window background start color.
        /// </summary>
        public Color NotificationWindowBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window background end color.
        /// </summary>
        public Color NotificationWindowBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header start color.
        /// </summary>
        public Color NotificationWindowHeaderStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header end color.
        /// </summary>
        public Color NotificationWindowHeaderEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window header border color.
        /// </summary>
        public Color NotificationWindowHeaderBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window border color.
        /// </summary>
        public Color NotificationWindowBorder
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the notification window background gradient angle.
        /// </summary>
        public Int32 NotificationWindowBackgroundGradientAngle
        {
            // This is stored as a plain Int32, so an angle of 360 or more, or a negative one, is
            // kept as written.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets whether the notification window should use rounded corners.
        /// </summary>
        public Boolean NotificationWindowUseRoundedCorners
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count background color.
        /// </summary>
        public Color UnreadCountBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count warning background color.
        /// </summary>
        public Color UnreadCountWarningBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count foreground color.
        /// </summary>
        public Color UnreadCountForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count warning foreground color.
        /// </summary>
        public Color UnreadCountWarningForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count outline color.
        /// </summary>
        public Color UnreadCountOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count warning outline color.
        /// </summary>
        public Color UnreadCountWarningOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the account warning color.
        /// </summary>
        public Color AccountWarning
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the account warning hover color.
        /// </summary>
        public Color AccountWarningHover
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent count foreground color.
        /// </summary>
        public Color RecentCountForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent count background color.
        /// </summary>
        public Color RecentCountBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent count outline color.
        /// </summary>
        public Color RecentCountOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent dot background color.
        /// </summary>
        public Color RecentDotBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent dot outline color.
        /// </summary>
        public Color RecentDotOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent dot corner radius.
        /// </summary>
        public Int32 RecentDotCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent count badge foreground color.
        /// </summary>
        public Color CategoryTabRecentCountBadgeForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread count badge foreground color.
        /// </summary>
        public Color CategoryTabUnreadCountBadgeForeground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent count badge background color.
        /// </summary>
        public Color CategoryTabRecentCountBadgeBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread count badge background color.
        /// </summary>
        public Color CategoryTabUnreadCountBadgeBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent count badge outline color.
        /// </summary>
        public Color CategoryTabRecentCountBadgeOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread count badge outline color.
        /// </summary>
        public Color CategoryTabUnreadCountBadgeOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent count badge corner radius.
        /// </summary>
        public Int32 CategoryTabRecentCountBadgeCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread count badge corner radius.
        /// </summary>
        public Int32 CategoryTabUnreadCountBadgeCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the recent count badge vertical offset percentage for the category tab.
        /// </summary>
        public Int32 CategoryTabRecentCountBadgeVerticalOffsetPercentage
        {
            // Although the name says percentage, the value is not limited to 0 through 100 here.
            // For example, 150 is stored as 150.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the unread count badge vertical offset percentage for the category tab.
        /// </summary>
        public Int32 CategoryTabUnreadCountBadgeVerticalOffsetPercentage
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the count badge font size percentage for the category tab.
        /// </summary>
        public Int32 CategoryTabCountBadgeFontSizePercentage
        {
            // There is no bound on this percentage. A value of 0 or above 100 is kept as given.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent dot background color.
        /// </summary>
        public Color CategoryTabRecentDotBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread dot background color.
        /// </summary>
        public Color CategoryTabUnreadDotBackground
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent dot outline color.
        /// </summary>
        public Color CategoryTabRecentDotOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread dot outline color.
        /// </summary>
        public Color CategoryTabUnreadDotOutline
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent dot corner radius.
        /// </summary>
        public Int32 CategoryTabRecentDotCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread dot corner radius.
        /// </summary>
        public Int32 CategoryTabUnreadDotCornerRadius
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab dot diameter.
        /// </summary>
        public Int32 CategoryTabDotDiameter
        {
            // The diameter is stored with no check. A value of zero or less is not rejected here.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab recent dot vertical offset percentage.
        /// </summary>
        public Int32 CategoryTabRecentDotVerticalOffsetPercentage
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the category tab unread dot vertical offset percentage.
        /// </summary>
        public Int32 CategoryTabUnreadDotVerticalOffsetPercentage
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget header start color.
        /// </summary>
        public Color WidgetHeaderStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget header end color.
        /// </summary>
        public Color WidgetHeaderEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget header dark font color.
        /// </summary>
        public Color WidgetHeaderFontColorDark
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget header light font color.
        /// </summary>
        public Color WidgetHeaderFontColorLight
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget background start color.
        /// </summary>
        public Color WidgetBackgroundStart
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget background end color.
        /// </summary>
        public Color WidgetBackgroundEnd
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the widget border color.
        /// </summary>
        public Color WidgetBorder
        {
            get;
            set;
        }
    }
}
