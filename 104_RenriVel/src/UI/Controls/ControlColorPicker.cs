/*
 * Paints a fixed palette as a grid of square swatches in three groups (grays, standard colours,
 * pastels), tracks which cell the mouse is over, and turns a click into a SelectedColor change
 * that raises SelectedColorChanged and repaints. getAllColors yields the groups in one order, and
 * ContainsColor and OnPaint both walk that order. OnMouseMove converts pointer coordinates into a
 * column and row stored in currentColorX/currentColorY. OnPaint outlines the cell at that
 * position, and OnMouseDown maps it back to a list entry. Each group starts on its own row, and
 * GetPreferredSize reserves room for those rows and the extra gaps between groups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using System.ComponentModel;
using RenriVel.Utils;

namespace RenriVel.UI.Controls
{
    public class ControlColorPicker : PreferredSizeControl
    {
        /// <summary>
        /// Swatches per row, used by OnPaint, OnMouseMove and GetPreferredSize to wrap each group;
        /// OnMouseDown repeats the same width as a literal 8 for pastel rows.
        /// </summary>
        private const int COLUMNS = 8;
        /// <summary>
        /// Gap in pixels between neighbouring swatches, also used as the default padding; OnPaint
        /// doubles it between groups.
        /// </summary>
        private const int SPACE = 5;

        #region Constructors

        public ControlColorPicker()
        {
            // glyphSize is multiplied by the display scale once here, so layout and hit tests work
            // in scaled pixels; a value assigned later through GlyphSize is stored as given.
            glyphSize = DisplaySettingsManager.Instance.Scale(glyphSize);
            
            // Double buffering with a full repaint on resize, since every Invalidate redraws the
            // whole grid.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            // Selectable lets the control take focus when clicked.
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.ContainerControl, true);

            Padding = new Padding(SPACE);
        }
        #endregion

        #region Functions

        /// <summary>
        /// Yields grays, then standard colours, then pastels; this order defines the linear index j
        /// used by OnPaint, so reordering the array changes which swatch is outlined for a given
        /// hover cell.
        /// </summary>
        private IEnumerable<Color> getAllColors()
        {
            var colorLists = new List<Color>[] {grayColors, standardColors, pastelColors};

            foreach (List<Color> colorList in colorLists)
            {
                foreach (Color color in colorList)
                {
                    yield return color;
                }
            }
        }

        /// <summary>
        /// Linear scan through all three groups comparing with CommonPaintUtils.ARGBEquals,
        /// stopping at the first match; false when nothing matches.
        /// </summary>
        public bool ContainsColor(Color color)
        {
            foreach (Color c in getAllColors())
            {
                if (CommonPaintUtils.ARGBEquals(c, color))
                {
                    return true;
                }
            }

            return false;
        } 

        #endregion

        #region Event Handlers

        /// <summary>
        /// Each group rounds up to whole rows, e.g. 8 grays give 1, 8 standard colours give 1 and
        /// 32 pastels give 4, so 6 rows. With glyphSize 14 and padding 5 per side, width is 19*8 +
        /// 10 - 5 = 157 and height is 19*6 - 5 + 10 + 10 = 129; the final 2 * 5 covers the two
        /// extra gaps OnPaint inserts between groups.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int rows = (grayColors.Count % COLUMNS == 0
                ? grayColors.Count / COLUMNS
                : grayColors.Count / COLUMNS + 1) +
                (standardColors.Count % COLUMNS == 0
                ? standardColors.Count / COLUMNS
                : standardColors.Count / COLUMNS + 1) +
                (pastelColors.Count % COLUMNS == 0
                ? pastelColors.Count / COLUMNS
                : pastelColors.Count / COLUMNS + 1);

            return new Size((glyphSize + SPACE) * COLUMNS + Padding.Horizontal - SPACE, (glyphSize + SPACE) * rows - SPACE + Padding.Vertical + 2 * 5);
        }

        #region Control Events
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;

            int top = Padding.Top;
            // When centred, the grid's left edge is derived from Width; OnMouseMove repeats the
            // same expression, so both must change together or hover cells drift away from the
            // painted swatches.
            int left = isCentered ? (Width - Padding.Vertical - COLUMNS * glyphSize - glyphSize) / 2 : Padding.Left;
            int column = 0;
            
            // j is the swatch's index across all groups, while column resets at each group
            // boundary.
            int j = 0;

            foreach (Color color in getAllColors())
            {
                // With glyphSize 14 and left 5, column 2 starts at x = 2 * 19 + 5 = 43.
                int x = column % COLUMNS * (glyphSize + SPACE) + left;
                Rectangle rect = new Rectangle(x, top, glyphSize, glyphSize);

                using (Brush b = new SolidBrush(color))
                {

                    e.Graphics.FillRectangle(b, rect);
                }

                // An empty selectedColor never shows a tick, so no swatch is marked until a colour
                // is chosen.
                bool selected = !selectedColor.IsEmpty && CommonPaintUtils.ARGBEquals(color, selectedColor);
                // The hover test maps j back to a row and column by division by COLUMNS; this
                // matches the painted rows because each group length (8, 8, 32) is a multiple of
                // COLUMNS.
                if (selected || (j / COLUMNS == currentColorY && j % COLUMNS == currentColorX))
                {
                    if (selected)
                    {
                        Color tickColor = Color.White;
                        // White tick by default, black when the swatch contrasts too little with
                        // white.
                        if (color.GetYiqContrast(Color.White) < 50)
                        {
                            tickColor = Color.Black;
                        }

                        CommonPaintUtils.DrawTick(e.Graphics, rect, tickColor);
                    }


                    Color borderColor = color;
                    // A swatch too close to the background would have an invisible outline, so
                    // gray is used instead.
                    if (borderColor.GetYiqContrast(BackColor) < 20)
                    {
                        borderColor = Color.Gray;
                    }
                    using (Pen pen = new Pen(borderColor))
                    {
                        // The outline sits 2 pixels outside the swatch so it frames the cell
                        // rather than covering its colour.
                        g.DrawRoundRectangle(pen, x - 2, top - 2, glyphSize + 3, glyphSize + 3, 1.2f);
                    }
                }

                column++;
                j++;

                // After the last gray and the last standard colour a new row starts with an extra
                // SPACE gap, so each group begins at column 0.
                if (j == grayColors.Count || j == (grayColors.Count + standardColors.Count))
                {
                    top += (glyphSize + 2 * SPACE);
                    column = 0;
                }
                else if (column % COLUMNS == 0)
                {
                    // Inside a group, move down one row every COLUMNS swatches.
                    top += (glyphSize + SPACE);
                }
            }
        } 
        #endregion
        #region Base Class Event Overrides
        /// <summary>
        /// Hovered column and row from OnMouseMove; -1 means the pointer is not over a swatch on
        /// that axis.
        /// </summary>
        private int currentColorX = -1;
        private int currentColorY = -1;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Previous values are kept only so the control repaints when the hovered cell actually
            // changes.
            int previousX = currentColorX;
            int previousY = currentColorY;
            currentColorX = -1;
            currentColorY = -1;

            int rowOffsetX = isCentered ? (Width - Padding.Vertical - COLUMNS * glyphSize - glyphSize) / 2 : Padding.Left;
            // X hits only inside the grid span and outside the gaps: with left 5, e.X = 26 gives
            // 21 % 19 = 2 < 14, so column 1, while e.X = 39 gives 34 % 19 = 15, a gap, so no
            // column.
            if (e.X >= rowOffsetX && e.X <= ((glyphSize + SPACE) * COLUMNS) + rowOffsetX - SPACE && (e.X - rowOffsetX) % (glyphSize + SPACE) < glyphSize)
            {
                currentColorX = (e.X - rowOffsetX) / (glyphSize + SPACE);
            }

            if (e.Y >= Padding.Top)
            {
                // The raw row (e.Y - Padding.Top) / (glyphSize + SPACE) decides how many group
                // gaps to subtract: one SPACE from row 1 on, two from row 2 on. With Padding.Top
                // 5, e.Y = 30 gives raw row 1 and extra 5, then 20 % 19 = 1 < 14 and row 1.
                int extraSpaceY = 0;
                if ((e.Y - Padding.Top) / (glyphSize + SPACE) >= 1)
                {
                    extraSpaceY = SPACE;
                    if ((e.Y - Padding.Top) / (glyphSize + SPACE) >= 2)
                    {
                        extraSpaceY += SPACE;
                    }
                }

                if ((e.Y - extraSpaceY - Padding.Top) % (this.glyphSize + SPACE) < glyphSize)
                {
                    currentColorY = (e.Y - extraSpaceY - Padding.Top) / (glyphSize + SPACE);
                }
            }

            // Repaint only when the hover cell moved, not on every mouse move.
            if (previousX != currentColorX || previousY != currentColorY)
            {
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Clicks in gaps or outside the grid are ignored.
            if (currentColorX < 0 || currentColorY < 0)
            {
                return;
            }

            // Row 0 is the gray group and row 1 the standard group; each fills exactly one row, so
            // the column indexes the list directly.
            if (currentColorY == 0 && currentColorX < grayColors.Count)
            {
                SelectedColor = grayColors[currentColorX];
                return;
            }

            if(currentColorY == 1 && currentColorX < standardColors.Count)
            {
                SelectedColor = standardColors[currentColorX];
                return;
            }

            // Rows from 2 on are pastels, 8 per row: row 3, column 5 gives (3 - 2) * 8 + 5 = 13.
            // The range check drops cells past the end of the list.
            int pastelIndex = (currentColorY - 2) * 8 + currentColorX;

            if (pastelIndex >= 0 && pastelIndex < pastelColors.Count)
            {
                SelectedColor = pastelColors[pastelIndex];
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // Clearing the hover cell and repainting removes the hover outline once the pointer
            // leaves.
            currentColorX = -1;
            currentColorY = -1;
            Invalidate();
        }

        #endregion

        #endregion
        #region Public

        /// <summary>
        /// Each group is painted starting on a new row; OnMouseDown assumes the gray and standard
        /// groups each fill exactly one row.
        /// </summary>
        private List<Color> grayColors = new List<Color>
            {
                Color.Black,
                Color.FromArgb(-12303292),
                Color.FromArgb(-10066330),
                Color.FromArgb(-6710887),
                Color.FromArgb(-3355444),
                Color.FromArgb(-1118482),
                Color.FromArgb(-789517),
                Color.White
            };

        private List<Color> standardColors = new List<Color>
                                                   {
                                                       Color.FromArgb(-65536),
                                                       Color.FromArgb(-26368),
                                                       Color.FromArgb(-256),
                                                       Color.FromArgb(-16711936),
                                                       Color.FromArgb(-16711681),
                                                       Color.FromArgb(-16776961),
                                                       Color.FromArgb(-6749953),
                                                       Color.FromArgb(-65281)
                                                   };
        private List<Color> pastelColors = new List<Color>
                                             {
                                                 Color.FromArgb(-2449762),
                                                 Color.FromArgb(-609685),
                                                 Color.FromArgb(-8060),
                                                 Color.FromArgb(-7093123),
                                                 Color.FromArgb(-5909022),
                                                 Color.FromArgb(-6306328),
                                                 Color.FromArgb(-4937770),
                                                 Color.FromArgb(-2775363),
                                                 Color.FromArgb(-3509650),
                                                 Color.FromArgb(-1666760),
                                                 Color.FromArgb(-933326),
                                                 Color.FromArgb(-9787313),
                                                 Color.FromArgb(-8863532),
                                                 Color.FromArgb(-12745274),
                                                 Color.FromArgb(-10467421),
                                                 Color.FromArgb(-5878407),
                                                 Color.FromArgb(-7982546),
                                                 Color.FromArgb(-4956410),
                                                 Color.FromArgb(-4222976),
                                                 Color.FromArgb(-13076963),
                                                 Color.FromArgb(-13074028),
                                                 Color.FromArgb(-16034924),
                                                 Color.FromArgb(-13296523),
                                                 Color.FromArgb(-9168057),
                                                 Color.FromArgb(-11132386),
                                                 Color.FromArgb(-8896764),
                                                 Color.FromArgb(-8429568),
                                                 Color.FromArgb(-14201325),
                                                 Color.FromArgb(-14330269),
                                                 Color.FromArgb(-16304285),
                                                 Color.FromArgb(-14675379),
                                                 Color.FromArgb(-11792080)
                                             };

        #region Fields

        private Color selectedColor;

        #endregion

        #region Properties

        /// <summary>
        /// Setting this stores the value without rescaling or repainting.
        /// </summary>
        [ DefaultValue(14)]
        public int GlyphSize
        {
            get
            {
                return glyphSize;
            }
            set
            {
                glyphSize = value;
            }
        }

        private int glyphSize = 14;
        /// <summary>
        /// Assigning an equal colour does nothing; a different one raises SelectedColorChanged
        /// before the repaint is queued.
        /// </summary>
        public Color SelectedColor
        {
            get { return selectedColor; }
            set 
            {
                if (value != selectedColor)
                {
                    selectedColor = value;
                    OnSelectedColorChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Read by OnPaint and OnMouseMove to derive the grid's left offset; changing it does not
        /// invalidate.
        /// </summary>
        private bool isCentered;

        [DefaultValue(false)]
        public bool IsCentered
        {
            get { return isCentered; }
            set { isCentered = value; }
        }  
        #endregion
        #region Events

        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// Raises SelectedColorChanged with this control as sender when a handler is attached.
        /// </summary>
        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            if (SelectedColorChanged != null)
            {
                SelectedColorChanged(this, e);
            }
        }

        #endregion
        #endregion
    }
}
