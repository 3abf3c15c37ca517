/*
 * Implements a button that is not a Control: a host forwards its mouse events to MouseDown,
 * MouseUp and MouseMove and calls Paint itself. Those mouse methods move buttonState between
 * Normal, Highlighted and Pushed based on whether the point falls inside the Location/Size
 * rectangle. They raise NeedRefresh when only the look changes and Click when a press is released
 * inside the button. Paint draws either text, underlined while highlighted or pushed, or one frame
 * cut from a horizontal strip bitmap, where the frame is chosen from Type and the current state.
 */
using RenriVel.Common.UI;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Calendar
{
    public class controlFocuslessButton
    {
        /// <summary>
        /// The type sets how many equal-width frames the strip bitmap holds: three for
        /// PushAndHighlight and two for the others.
        /// </summary>
        public enum ButtonType
        {
            HighlightOnly = 0,
            PushOnly = 1,
            PushAndHighlight = 2
        }

        public enum ButtonState
        {
            Normal = 0,
            Highlighted = 1,
            Pushed = 2
        }

        private controlFocuslessButton.ButtonState buttonState;
        private ButtonType type = ButtonType.PushOnly;
        /// <summary>
        /// This is null when the parameterless constructor is used; Paint then skips the bitmap
        /// branch.
        /// </summary>
        private readonly Bitmap bitmapSource;
        /// <summary>
        /// The width of one frame, found by integer division. A 90 px strip gives 30 with three
        /// frames and 45 with two; any remainder pixels are never drawn.
        /// </summary>
        private int realWidth;
        private Point location;
        private Size size;
        private bool visible;
        private object tag;
        private string text = "";
        private Color textColor = Color.Black;
        private Font textFont;
        private Font textFontUnderlined;
        private TextFormatFlags textFormatFlags;

        public ButtonType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                // The frame count depends on the type, so the frame width must be recomputed here.
                calculateRealWidth();
            }
        }

        public event EventHandler NeedRefresh;
        public event EventHandler Click;
        public ButtonState ActualButtonState => buttonState;

        public Point Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        public Size Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
                // Hiding the button drops any pushed or highlighted state, so it shows as Normal
                // when made visible again. No NeedRefresh is raised.
                if (visible == false)
                {
                    buttonState = ButtonState.Normal;
                }
            }
        }

        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public Font TextFont
        {
            get { return textFont; }
            [param: DisallowNull]
            set
            {
                textFont = value;
                // The underlined variant is built here once, and Paint uses it for the highlighted
                // and pushed states. It exists only after this setter has run.
                textFontUnderlined = FontCache.CreateFont(textFont, textFont.Style | FontStyle.Underline);
            }
        }

        private Font TextFontUnderlined => textFontUnderlined;

        public TextFormatFlags TextFormatFlags
        {
            get { return textFormatFlags; }
            set { textFormatFlags = value; }
        }

        public controlFocuslessButton()
        {
            buttonState = ButtonState.Normal;
            location = new Point(0, 0);
            size = new Size(0, 0);
        }

        private void calculateRealWidth()
        {
            if (type == ButtonType.PushAndHighlight)
            {
                realWidth = bitmapSource.Size.Width / 3;
            }
            else
            {
                realWidth = bitmapSource.Size.Width / 2;
            }
        }

        /// <summary>
        /// realWidth is computed with the default PushOnly type, which means two frames; setting
        /// Type afterwards recomputes it.
        /// </summary>
        public controlFocuslessButton(Bitmap bitmap)
        {
            buttonState = ButtonState.Normal;
            location = new Point(0, 0);
            size = new Size(0, 0);
            bitmapSource = bitmap;
            calculateRealWidth();
        }

        public void Reset()
        {
            buttonState = ButtonState.Normal;
        }

        public void Paint(Graphics g, bool paintToPrinter)
        {
            // Text wins over the bitmap: when Text is non-empty and a font is set, the bitmap is
            // never drawn. This branch does not check Visible.
            if (!string.IsNullOrEmpty(this.Text) && this.TextFont != null)
            {
                // Printer output ignores the state and TextColor and always draws centered,
                // trimmed dark-grey text.
                if (paintToPrinter)
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;

                        using (SolidBrush greyBrush = new SolidBrush(Color.DarkGray))
                        {
                            ExtendedGraphics.DrawStringTrimmed(g, this.text, this.TextFont, greyBrush, new Rectangle(this.location.X, this.location.Y, this.size.Width, this.size.Height), sf);
                        }
                    }
                }
                else
                {
                    if (this.buttonState == ButtonState.Normal)
                    {
                        TextRenderer.DrawText(
                            g,
                            this.Text,
                            this.TextFont,
                            new Rectangle(
                                location.X, location.Y, this.size.Width, this.size.Height),
                                this.TextColor, this.TextFormatFlags);

                    }
                    else if (this.buttonState == ButtonState.Highlighted ||
                        this.buttonState == ButtonState.Pushed)
                    {
                        TextRenderer.DrawText(
                            g, this.Text, this.TextFontUnderlined,
                            new Rectangle(this.location.X, this.location.Y, this.size.Width, this.size.Height),
                            this.TextColor, this.TextFormatFlags);
                    }
                }
            }
            else if (this.bitmapSource != null && Visible)
            {
                // Frame choice: HighlightOnly shows frame 1 for both Highlighted and Pushed.
                // PushOnly shows frame 1 only when Pushed. PushAndHighlight uses frames 0, 1 and 2
                // for Normal, Highlighted and Pushed.
                int imageNumber = 0;

                switch (type)
                {
                    case ButtonType.HighlightOnly:
                        switch (buttonState)
                        {
                            case ButtonState.Normal:
                                imageNumber = 0; break;
                            case ButtonState.Pushed:
                                imageNumber = 1; break;
                            case ButtonState.Highlighted:
                                imageNumber = 1; break;
                        }
                        break;
                    case ButtonType.PushOnly:
                        switch (buttonState)
                        {
                            case ButtonState.Normal:
                                imageNumber = 0; break;
                            case ButtonState.Pushed:
                                imageNumber = 1; break;
                            case ButtonState.Highlighted:
                                imageNumber = 0; break;
                        }
                        break;
                    case ButtonType.PushAndHighlight:
                        switch (buttonState)
                        {
                            case ButtonState.Normal:
                                imageNumber = 0; break;
                            case ButtonState.Pushed:
                                imageNumber = 2; break;
                            case ButtonState.Highlighted:
                                imageNumber = 1; break;
                        }
                        break;

                }

                // The source x is imageNumber times realWidth; for example, frame 2 of a 90 px
                // three-frame strip starts at x 60. The frame is scaled to fill Size.
                g.DrawImage(bitmapSource,
                    new RectangleF(location.X, location.Y, size.Width, size.Height),
                    new RectangleF(imageNumber * realWidth, 0, realWidth, bitmapSource.Height), GraphicsUnit.Pixel);
            }
        }

        public void MouseDown(object sender, MouseEventArgs e)
        {
            // A press starts only with the left button, inside the bounds, and when the button is
            // not already pushed.
            if (this.visible && this.buttonState != ButtonState.Pushed)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if ((new Rectangle(Location, Size).Contains(e.Location)))
                    {
                        buttonState = ButtonState.Pushed;

                        NeedRefresh?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void MouseUp(object sender, MouseEventArgs e)
        {
            // The release is handled only after a press. Releasing inside leaves the pointer over
            // the button, so the state becomes Highlighted and Click is raised instead of
            // NeedRefresh.
            if (this.visible && this.buttonState == ButtonState.Pushed)
            {
                Rectangle rect = new Rectangle(Location, Size);
                if (rect.Contains(e.Location))
                {
                    buttonState = ButtonState.Highlighted;

                    Click?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    // Releasing outside the bounds cancels the press without raising Click.
                    buttonState = ButtonState.Normal;

                    NeedRefresh?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public void MouseMove(object sender, MouseEventArgs e)
        {
            if (this.visible)
            {
                Rectangle rect = new Rectangle(Location, Size);
                // A move only switches between Normal and Highlighted. A pushed button stays
                // Pushed while dragged off, until MouseUp decides.
                if (buttonState == ButtonState.Normal && rect.Contains(e.Location))
                {
                    buttonState = ButtonState.Highlighted;

                    NeedRefresh?.Invoke(this, EventArgs.Empty);
                }
                else if (buttonState == ButtonState.Highlighted && !rect.Contains(e.Location))
                {
                    buttonState = ButtonState.Normal;

                    NeedRefresh?.Invoke(this, EventArgs.Empty);
                }
            }
        }
    }
}
