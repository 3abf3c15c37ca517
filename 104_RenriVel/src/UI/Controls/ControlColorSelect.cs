/*
 * Shows a single colour swatch followed by a link label, and raises Clicked when either the swatch
 * or the link is clicked. OnLayout places the swatch at the left padding, vertically centred, at a
 * display-scaled size, and puts the label 4 pixels to its right. OnMouseMove and OnMouseDown
 * hit-test against that same rectangle. OnPaint draws a filled, outlined swatch for a set colour
 * or a dashed outline, optionally crossed, for an empty one, and adds a tick when Highlighted.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Utils;

namespace RenriVel.UI.Controls
{
    public class ControlColorSelect : UserControl
    {
        public ControlColorSelect()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            InitializeComponent();
            // fontHeight is cached here and on font changes, and feeds the control's height in
            // OnFontChanged and GetPreferredSize.
            fontHeight = Font.Height;
        }

        #region Events

        /// <summary>
        /// Stored unscaled; OnLayout scales it on each layout pass, and setting it does not request
        /// a layout.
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

        [Browsable(true)]
        [Localizable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                // The label gets the same text with one link covering all of it, so clicking
                // anywhere in the text fires linkLabel_LinkClicked.
                base.Text = value;
                this.linkLabel.Text = value;
                this.linkLabel.Links.Clear();
                this.linkLabel.Links.Add(new Link(0, value.Length));
            }
        } 

        public event EventHandler Clicked;

        #endregion

        /// <summary>
        /// Whether the pointer is over the swatch, kept only so OnMouseMove can invalidate when
        /// that changes.
        /// </summary>
        private bool mouseOverRect;

        [DefaultValue(false)]
        public bool Highlighted
        {
            get { return hightlighted; }
            set 
            { 
                if(hightlighted != value)
                {
                    hightlighted = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Whether an empty colour is shown crossed out inside its dashed outline.
        /// </summary>
        [DefaultValue(false)]
        public bool CrossEmptyColor
        {
            get { return crossEmptyColor; }
            set
            {
                crossEmptyColor = value;
                Invalidate();
            }
        }

        private bool crossEmptyColor;

        /// <summary>
        /// Unlike Highlighted, setting Color always invalidates, even when the value is unchanged.
        /// </summary>
        public Color Color
        {
            get { return color; }
            set 
            { 
                color = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Recomputed in OnLayout; OnPaint, OnMouseMove and OnMouseDown all use it.
        /// </summary>
        private Rectangle glyphRect;
        private int fontHeight;
        private int glyphSize = 14;
 	    private bool hightlighted;
        private Color color;

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int size = DisplaySettingsManager.Instance.Scale(glyphSize);

            // With Height 32 and a scaled size of 14, the swatch top is (32 - 14) / 2 = 9.
            glyphRect = new Rectangle(new Point(Padding.Left, (Height - size) / 2), new Size(size, size));
            
            linkLabel.Location = new Point(glyphRect.Right + 4, (Height - linkLabel.Height) / 2);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            bool wasOver = mouseOverRect;
            mouseOverRect = glyphRect.Contains(e.Location);

            if (wasOver != mouseOverRect)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Color.IsEmpty)
            {
                Rectangle rect = glyphRect;
                // Shrinking by one pixel keeps the right and bottom edges of the outline inside
                // glyphRect.
                rect.Width--;
                rect.Height--;

                using (Pen p = new Pen(Color.DarkGray))
                {
                    p.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset;
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    e.Graphics.DrawRectangle(p, rect);
                }

                if (crossEmptyColor)
                {
                    using (Pen p = new Pen(Color.DarkGray))
                    {
                        // The two diagonals join opposite corners of the same shrunken rectangle.
                        e.Graphics.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Bottom);
                        e.Graphics.DrawLine(p, rect.Left, rect.Bottom, rect.Right, rect.Top);
                    }
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(Color))
                {
                    e.Graphics.FillRectangle(brush, glyphRect);
                }

                Color borderColor = Color;
                // The border falls back to gray when the colour would blend into BackColor.
                if(borderColor.GetYiqContrast(BackColor) < 20)
                {
                    borderColor = Color.Gray;
                }

                using (Pen p = new Pen(borderColor))
                {
                    e.Graphics.DrawRectangle(p, new Rectangle(glyphRect.Location, new Size(glyphRect.Width - 1, glyphRect.Height - 1)));
                }
            }

            if (Highlighted)
            {
                Color tickColor = Color.White;

                // Empty colours also get a black tick, since nothing is filled behind it.
                if (Color.IsEmpty || Color.GetYiqContrast(Color.White) < 50)
                {
                    tickColor = Color.Black;
                }


                CommonPaintUtils.DrawTick(e.Graphics, glyphRect, tickColor);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Only clicks on the swatch count; clicks elsewhere on the control are ignored.
            if (glyphRect.Contains(e.Location))
            {
                OnClicked(EventArgs.Empty);
            }
        }

        private void linkLabel_LinkClicked(object sender, ControlLinkClickedEventArgs e)
        {
            OnClicked(EventArgs.Empty);
        }
        protected virtual void OnClicked(EventArgs e)
        {
            if(Clicked != null)
            {
                Clicked(this, e);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            fontHeight = Font.Height;
            // Height follows the font: a 15-pixel font gives 27.
            Height = fontHeight + 12;
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            // Width is the label, the swatch and the 4-pixel gap set in OnLayout; the height
            // matches OnFontChanged, with padding added to both.
            return new Size(linkLabel.Width + glyphRect.Width + 4 , fontHeight + 12) + Padding.Size;
        }

        private IContainer components;
        private ControlLinkLabel linkLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the label, wires its LinkClicked event to raise Clicked, and sets a 240 by 32
        /// default size with DPI auto-scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.linkLabel = new ControlLinkLabel();
            this.SuspendLayout();
            // 
            // linkLabel
            // 
            this.linkLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.linkLabel.AutoSize = true;
            this.linkLabel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.linkLabel.ImeMode = ImeMode.NoControl;
            this.linkLabel.LinkSelectionBehavior = LinkSelectionBehavior.ClickWithLeftLink;
            this.linkLabel.Location = new Point(0, 0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new Size(1, 0);
            this.linkLabel.TabIndex = 8;
            this.linkLabel.Text = null;
            this.linkLabel.LinkClicked += new EventHandler<ControlLinkClickedEventArgs>(this.linkLabel_LinkClicked);
            // 
            // ControlColorSelect
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.linkLabel);
            this.Name = "ControlColorSelect";
            this.Size = new Size(240, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
