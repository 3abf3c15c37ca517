using System.Drawing;
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes.DataGridColors
{
    /// <summary>
    /// Fixed header colours; the setters inherited from the base have no effect on what these
    /// getters return, and writing this object to XML stores these constants.
    /// </summary>
    public class SystemDataGridHeaderColors : CustomDataGridHeaderColors
    {
        #region Properties

        /// <summary>
        /// Gets the color of the bottom border in the datagrid column headers.
        /// </summary>
        public override Color GridHeaderBorder
        {
            get
            {
                return Color.FromArgb(231, 232, 233);
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the column headers in datagrid.
        /// </summary>
        public override Color GridHeaderStart
        {
            get
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used for the column headers in datagrid.
        /// </summary>
        public override Color GridHeaderMiddle
        {
            get
            {
                return Color.FromArgb(249, 250, 252);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the column headers in datagrid.
        /// </summary>
        public override Color GridHeaderEnd
        {
            get
            {
                return Color.FromArgb(241, 242, 244);
            }
        }

        /// <summary>
        /// Gets the starting color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public override Color GridHeaderHoveredStart
        {
            get
            {
                return Color.FromArgb(235, 244, 254);
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public override Color GridHeaderHoveredMiddle
        {
            get
            {
                return Color.FromArgb(224, 238, 254);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the column headers in datagrid when the mouse is over.
        /// </summary>
        public override Color GridHeaderHoveredEnd
        {
            get
            {
                return Color.FromArgb(213, 226, 241);
            }
        }

        /// <summary>
        /// Gets the Starting color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public override Color GridHeaderPressedStart
        {
            get
            {
                return Color.FromArgb(208, 230, 254);
            }
        }

        /// <summary>
        /// Gets the middle color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public override Color GridHeaderPressedMiddle
        {
            get
            {
                // The pressed start and middle colours are the same, so the pressed gradient is
                // flat over its upper part.
                return Color.FromArgb(208, 230, 254);
            }
        }

        /// <summary>
        /// Gets the ending color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header.
        /// </summary>
        public override Color GridHeaderPressedEnd
        {
            get
            {
                return Color.FromArgb(197, 217, 240);
            }
        }

        /// <summary>
        /// Gets the color of the text shown in the datagrid column headers.
        /// </summary>
        public override Color GridHeaderFontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the color of the sorted column name shown in the multiline mode datagrid header.
        /// </summary>
        public override Color GridMultilineHeaderSortFontColor
        {
            get
            {
                // All four multiline header text colours share one value, so sorted and select
                // text look the same hovered or not.
                return Color.FromArgb(17, 82, 156);
            }
        }

        /// <summary>
        /// Gets the color of the sorted column name shown in the multiline mode datagrid header when mouse is over.
        /// </summary>
        public override Color GridMultilineHeaderSortHoveredFontColor
        {
            get
            {
                return Color.FromArgb(17, 82, 156);
            }
        }

        /// <summary>
        /// Gets the color of the 'select' text shown in the multiline mode datagrid header.
        /// </summary>
        public override Color GridMultilineHeaderSelectFontColor
        {
            get
            {
                return Color.FromArgb(17, 82, 156);
            }
        }

        /// <summary>
        /// Gets the color of the 'select' text in the multiline mode datagrid header when mouse is over.
        /// </summary>
        public override Color GridMultilineHeaderSelectHoveredFontColor
        {
            get
            {
                return Color.FromArgb(17, 82, 156);
            }
        }
        #endregion
    }
}
