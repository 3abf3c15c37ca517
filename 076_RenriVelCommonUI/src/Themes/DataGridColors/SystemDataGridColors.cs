using System.Drawing;
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes.DataGridColors
{
    /// <summary>
    /// Fixed colours for lists that follow the system palette where it uses SystemColors and
    /// otherwise return constant values, so setting these properties from outside has no visible
    /// effect.
    /// </summary>
    public class SystemDataGridColors : CustomDataGridColors
    {
        #region Properties

        /// <summary>
        /// Gets the starting color of the group header background.
        /// </summary>
        public override Color GroupsBackgroundStart
        {
            get
            {
                // SystemColors values are read on every get, so a change of the Windows colour
                // scheme is picked up without rebuilding this object.
                return SystemColors.ControlLight;
            }
        }

        /// <summary>
        /// Gets the ending color of the group header background.
        /// </summary>
        public override Color GroupsBackgroundEnd
        {
            get
            {
                return SystemColors.ControlLightLight;
            }
        }

        /// <summary>
        /// Gets the color of the group text header.
        /// </summary>
        public override Color GroupsForeground
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the border color of the group header background.
        /// </summary>
        public override Color GroupsBorder
        {
            get
            {
                return SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Gets the color of the group header count text.
        /// </summary>
        public override Color GroupsItemsCount
        {
            get
            {
                return SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the selected group header background.
        /// </summary>
        public override Color GroupsSelectedBackgroundStart
        {
            // The selected group header uses the same gradient as the selected item below, so both
            // keep one look.
            get
            {
                return Color.FromArgb(248, 251, 255);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the selected group header background.
        /// </summary>
        public override Color GroupsSelectedBackgroundEnd
        {
            get
            {
                return Color.FromArgb(227, 240, 255);
            }
        }

        /// <summary>
        /// Gets the color of the text in the selected group header.
        /// </summary>
        public override Color GroupsSelectedForeground
        {
            get
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the focused group header background.
        /// </summary>
        public override Color GroupsFocusedBackgroundStart
        {
            get
            {
                return Color.FromArgb(236, 245, 255);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the focused group header background.
        /// </summary>
        public override Color GroupsFocusedBackgroundEnd
        {
            get
            {
                return Color.FromArgb(208, 229, 255);
            }
        }

        /// <summary>
        /// Gets the background color of the items.
        /// </summary>
        public override Color Background
        {
            get
            {
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// Gets the color of the item text.
        /// </summary>
        public override Color FontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the color of the odd item background.
        /// </summary>
        public override Color OddItemBackground
        {
            get
            {
                // Odd rows lie between the window colour and ControlLight; the 0.75 weight sets
                // how far toward one of the two the mix lands.
                return (ColorMixer.Mix(SystemColors.Window, SystemColors.ControlLight, 0.75f));
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the selected item background color of the datagrid control.
        /// </summary>
        public override Color SelectedItemBackgroundStart
        {
            get
            {
                return Color.FromArgb(248, 251, 255);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the selected item background color of the datagrid control.
        /// </summary>
        public override Color SelectedItemBackgroundEnd
        {
            get
            {
                return Color.FromArgb(227, 240, 255);
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the selected item background color of the datagrid control when the datagrid doesn't have input focus.
        /// </summary>
        public override Color SelectedItemBackgroundInactiveStart
        {
            get
            {
                return Color.FromArgb(249, 249, 249);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the selected item background color of the datagrid control when the datagrid doesn't have input focus.
        /// </summary>
        public override Color SelectedItemBackgroundInactiveEnd
        {
            get
            {
                return Color.FromArgb(230, 230, 230);
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the focused item background color of the datagrid control.
        /// </summary>
        public override Color FocusedItemBackgroundStart
        {
            get
            {
                return Color.FromArgb(236, 245, 255);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the focused item background color of the datagrid control.
        /// </summary>
        public override Color FocusedItemBackgroundEnd
        {
            get
            {
                return Color.FromArgb(208, 229, 255);
            }
        }

        /// <summary>
        /// Gets the color of the border around the selected item.
        /// </summary>
        public override Color SelectedItemBorder
        {
            get
            {
                return Color.FromArgb(132, 172, 221);
            }
        }

        /// <summary>
        /// Gets the color of the border around the disabled item.
        /// </summary>
        public override Color DisabledItemBorder
        {
            get
            {
                return Color.FromArgb(210, 210, 210);
            }
        }

        /// <summary>
        /// Gets the color of the text shown in the selected datagrid item.
        /// </summary>
        public override Color SelectedItemFontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the color of the datagrid grid.
        /// </summary>
        public override Color GridColor
        {
            get
            {
                return Color.FromArgb(241, 241, 241);
            }
        }

        /// <summary>
        /// Gets the color of the row in the 'add new' item shown at the end of the datagrid items.
        /// </summary>
        public override Color AddItemLineColor
        {
            get
            {
                return Color.FromArgb(214, 214, 214);
            }
        }

        /// <summary>
        /// Gets the color of the text in the 'add new' item shown at the end of the datagrid items.
        /// </summary>
        public override Color AddItemLineForeColor
        {
            get
            {
                // Follows FontColor, so an override of FontColor in a subclass changes this text
                // too.
                return this.FontColor;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to use rounded corners for the selected datagrid item.
        /// </summary>
        public override bool UseRoundedCornersForDatagridSelection
        {
            get
            {
                // Selection is always drawn with rounded corners in this palette.
                return true;
            }
        }

        /// <summary>
        /// Gets the highlight background color of the text in the selected datagrid item.
        /// </summary>
        public override Color SelectedItemHighlightColor
        {
            get
            {
                return Color.FromArgb(255, 255, 102);
            }
        }

        /// <summary>
        /// Gets the background color of the item.
        /// </summary>
        public override Color SubItemsBackgroundEnd
        {
            get
            {
                return Color.FromArgb(253, 255, 255);
            }
        }

        /// <summary>
        /// Gets the background color of the item.
        /// </summary>
        public override Color SubItemsBackgroundStart
        {
            get
            {
                return Color.FromArgb(233, 244, 255);
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used in the item text boxes, when there is no item text box this sets the color of the item when the item is selected.
        /// </summary>
        public override Color SubItemsSelectedBackgroundStart
        {
            get
            {
                // Sub-item selection colours reuse the item selection colours, so the two always
                // match and changing one getter changes both.
                return SelectedItemBackgroundStart;
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used in the item text boxes, when there is no item text box this sets the color of the item when the item is selected.
        /// </summary>
        public override Color SubItemsSelectedBackgroundEnd
        {
            get
            {
                return SelectedItemBackgroundEnd;
            }
        }

        /// <summary>
        /// Gets color of the item when the item is selected but the datagrid doesn't have input focus, when there is no item text box this sets the color of the item when the item is selected.
        /// </summary>
        public override Color SubItemsBackgroundInactiveStart
        {
            get
            {
                return SelectedItemBackgroundInactiveStart;
            }
        }

        /// <summary>
        /// Gets ending color of the gradient used in the item text boxes, when there is no item text box this sets the color of the item when the item is selected but the datagrid doesn't have input focus.
        /// </summary>
        public override Color SubItemsBackgroundInactiveEnd
        {
            get
            {
                return SelectedItemBackgroundInactiveEnd;
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the item text boxes background, when there is no item text box this sets the color of the item when the item has input focus.
        /// </summary>
        public override Color SubItemsFocusedBackgroundStart
        {
            get
            {
                return FocusedItemBackgroundStart;
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the item text boxes background, when there is no item text box this sets the color of the item when the item has input focus.
        /// </summary>
        public override Color SubItemsFocusedBackgroundEnd
        {
            get
            {
                return FocusedItemBackgroundEnd;
            }
        }
        #endregion
    }
}
