/*
 * Builds a base color theme that creates one mutable instance of each color set and assigns it to
 * one or more theme properties. Several properties share the same object, so a change made through
 * one of them shows up everywhere that object is referenced. The constructor wires these shared
 * instances and sets fixed badge and dot metrics, and subclasses then fill in the concrete colors
 * through the protected fields. InheritColors must run after that filling, because it copies and
 * derives colors from values already set and supplies fallbacks for colors left Empty.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;

namespace RenriVel.Common.UI.Themes
{
    public abstract class StandardSerializableColorTheme : SerializableColorTheme
    {
        public StandardSerializableColorTheme()
        {
            FocusedControlBorder = System.Drawing.Color.Black;

            // The tool strip button sets are stored in fields as well as in the tool strip, so
            // subclasses can set their colors directly. The same buttonColors instance is reused
            // for FormCaptionButtonColors further down.
            this.toolStripColors = new()
            {
                ButtonColors = buttonColors = new CustomButtonColors(),
                HighlightedButtonColors = highlightedButtonColors = new CustomButtonColors(),
                UnderlinedButtonColors = underlinedButtonColors = new CustomUnderlinedButtonColors()
            };
            ToolStripColors = toolStripColors;
            // Buttons outside the tool strip get their own instances, so coloring them does not
            // touch tool strip buttons.
            ButtonColors = nonToolStripButtonColors = new CustomButtonColors();
            HighlightedButtonColors = nonToolStripHighlightedButtonColors = new CustomButtonColors();
            optionSelectorButtonColors = new CustomButtonBaseColors();
            OptionSelectorButtonColors = optionSelectorButtonColors;
            FormCaptionButtonColors = buttonColors;

            dataGridColors = new CustomDataGridColors();
            dataGridHeaderColors = new CustomDataGridHeaderColors();
            DataGridColors = dataGridColors;
            DataGridHeaderColors = dataGridHeaderColors;
            // DataGridColors, MainFormDataGridColors and SidebarDataGridColors all hold one
            // object, so setting a color on any of them sets it for all three. The header colors
            // are shared the same way between the default and main form grids.
            MainFormDataGridColors = dataGridColors;
            MainFormDataGridHeaderColors = dataGridHeaderColors;
            SidebarDataGridColors = dataGridColors;

            SidebarSelectorButtonColors = sidebarButtonColors = new CustomUnderlinedButtonColors();
            treeViewColors = new CustomTreeViewColors();
            MainFormTreeViewColors = treeViewColors;
            TreeViewColors = treeViewColors;
            RadioButtonColors = radioButtonColors = new CustomRadioButtonColors();

            TabColors = tabColors = new CustomTabColors();
            SidebarTabColors = sidebarTabColors = new CustomTabColors();
            businessCardsColors = new CustomItemCardsColors();
            // Attachment, general and business cards share one object, while wizard cards get
            // their own.
            AttachmentCardsColors = businessCardsColors;
            CardsColors = businessCardsColors;
            BusinessCardsColors = businessCardsColors;
            WizardCardsColors = wizardCardsColors = new CustomItemCardsColors();

            MenuColors = menuColors = new ContextMenuStripColors.MenuColors();

            calendarColors = new CustomCalendarColors();
            SidebarCalendarColors = calendarColors;
            CalendarColors = calendarColors;
            DateTimePickerCalendarColors = dateTimePickerCalendarColors = new CustomMonthCalendarColors();
            SidebarDateSelectorColors = sidebarDateSelectorColors = new CustomMonthCalendarColors();
            ContextualRepliesColors = contextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();

            // Fixed defaults for category tab badges and dots. A subclass constructor runs after
            // this one and may overwrite any of them.
            CategoryTabCountBadgeFontSizePercentage = 80;
            CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
            CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
            RecentDotCornerRadius = 100;
            CategoryTabRecentCountBadgeCornerRadius = 4;
            CategoryTabUnreadCountBadgeCornerRadius = 4;
            CategoryTabRecentDotCornerRadius = 100;
            CategoryTabUnreadDotCornerRadius = 100;
            CategoryTabDotDiameter = 5;
            CategoryTabRecentDotVerticalOffsetPercentage = 50;
            CategoryTabUnreadDotVerticalOffsetPercentage = 50;
            CategoryTabRecentCountBadgeOutline = CategoryTabUnreadCountBadgeOutline = System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Call only after the subclass has set its base colors. The order of steps matters:
        /// derived values are read by later steps, and each override follows the copy it changes.
        /// </summary>
        protected void InheritColors()
        {
            InheritMonthCalendarColors();

            // ReadFrom copies the main tab colors first, then the two back colors are forced to
            // Transparent. Swapping these steps would lose the override.
            sidebarTabColors.ReadFrom(tabColors);
            sidebarTabColors.TabBackColor = sidebarTabColors.TabInactiveBackColor = System.Drawing.Color.Transparent;

            // Recent counts always take the unread warning colors, replacing any value a subclass
            // set. The badge colors below copy the result, so these two lines must come first.
            RecentCountForeground = UnreadCountWarningForeground;
            RecentCountBackground = UnreadCountWarningBackground;

            CategoryTabRecentCountBadgeForeground = RecentCountForeground;
            CategoryTabRecentCountBadgeBackground = RecentCountBackground;

            // Empty marks a folder header a subclass left unset. It falls back to the main form
            // grid background and is filled before InheritFolderHeaderColors is called.
            if (MainFormGridFolderHeader == System.Drawing.Color.Empty)
                MainFormGridFolderHeader = MainFormDataGridColors.Background;

            InheritFolderHeaderColors();

            // Start from the tool strip button colors, then override checked, hover and pressed
            // backgrounds with the selected card background. Text in those states stays equal to
            // the normal button text color.
            optionSelectorButtonColors.ReadFrom(toolStripColors.ButtonColors);

            optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonHoverBackColor =
                optionSelectorButtonColors.ButtonPressedBackColor = businessCardsColors.CardsSelectedBackground;

            optionSelectorButtonColors.ButtonCheckedTextColor = optionSelectorButtonColors.ButtonHoverTextColor =
            optionSelectorButtonColors.ButtonPressedTextColor = optionSelectorButtonColors.ButtonTextColor;

            // Borders follow the input control focus colors: focused for hover, checked and
            // pressed, unfocused otherwise.
            optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor =
                optionSelectorButtonColors.ButtonBorderPressedColor = FocusedInputControlBorder;
            optionSelectorButtonColors.ButtonBorderColor = UnfocusedInputControlBorder;

            optionSelectorButtonColors.ButtonInvertImage = optionSelectorButtonColors.ButtonPressedInvertImage
                = optionSelectorButtonColors.ButtonHoverInvertImage = optionSelectorButtonColors.ButtonDisabledInvertImage
                = optionSelectorButtonColors.ButtonCheckedInvertImage = true;

            // Runs only while DataGridColors still holds a CustomDataGridColors and its RSVP
            // border is Empty. If a subclass assigned another grid color type, the fallback is
            // skipped. The pattern variable hides the field of the same name inside this block.
            if (this.DataGridColors is CustomDataGridColors dataGridColors
                && dataGridColors.FolderNameRSVPBorderColor == System.Drawing.Color.Empty)
            {
                dataGridColors.FolderNameRSVPBorderColor = DarkLine;
            }

            // Uses the ButtonColors property, which is the non-tool-strip button set unless a
            // subclass replaced it.
            ApplyMenuCheckedColorFallback(menuColors, ButtonColors);
        }

        /// <summary>
        /// Fills the menu's checked colors only when its checked back color is Empty. For example,
        /// a theme that set MenuItemCheckedBackColor keeps both that color and its own invert flag,
        /// even if the flag was never set.
        /// </summary>
        internal static void ApplyMenuCheckedColorFallback(
            ContextMenuStripColors.MenuColors menuColors,
            IButtonColors buttonColors)
        {
            if (menuColors.MenuItemCheckedBackColor == System.Drawing.Color.Empty)
            {
                menuColors.MenuItemCheckedBackColor = buttonColors.ButtonCheckedBackColor;
                menuColors.MenuItemCheckedInvertImage = buttonColors.ButtonCheckedInvertImage;
            }
        }

        /// <summary>
        /// These fields hold the instances the constructor assigned to properties. Changing a
        /// member of a field changes every property sharing it, but assigning a new object to a
        /// field does not update those properties.
        /// </summary>
        protected RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors dataGridColors;
        protected RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors dataGridHeaderColors;
        protected RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors menuColors;
        protected RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors treeViewColors;
        protected RenriVel.Common.UI.Themes.TabColors.CustomTabColors tabColors, sidebarTabColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors sidebarButtonColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonBaseColors optionSelectorButtonColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors buttonColors, highlightedButtonColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors underlinedButtonColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors toolStripColors;
        protected RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors nonToolStripButtonColors, nonToolStripHighlightedButtonColors;
        protected CustomItemCardsColors businessCardsColors, wizardCardsColors;
        protected RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors calendarColors;
        protected RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors dateTimePickerCalendarColors, sidebarDateSelectorColors;
        protected CustomRadioButtonColors radioButtonColors;
        protected RenriVel.Common.UI.Themes.ContextualRepliesColors.ContextualRepliesColors contextualRepliesColors;
    }
}
