/*
 * A two-state toggle control that flips its state on every mouse press, raises Toggled and
 * repaints itself. Painting uses themed tree-view expand and collapse glyphs when
 * UseTreeViewGlyphIfAvailable is set and the current theme defines them. Otherwise it draws one
 * half of BitmapSource, a strip of two equal frames side by side. BitmapSource must be assigned
 * before Load fires, because Load is where the frame width is computed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace RenriVel.UI.Controls
{
    public partial class controlToggleButton : UserControl
    {
        #region Variables

        /// <summary>
        /// Normal selects the left bitmap frame or the collapsed glyph; Toggled selects the right
        /// frame or the expanded glyph.
        /// </summary>
        private enum ButtonState
        {
            Normal = 0,
            Toggled = 1
        }

        private EventHandler toggledHandler;
        private ButtonState buttonState;
        private Bitmap bitmapSource;

        private bool useTreeViewGlyphIfAvailable;
        /// <summary>
        /// Set after the first lookup attempt even when the theme check fails, so the theme is
        /// queried only once per control.
        /// </summary>
        private bool glyphLoaded;
        private Size groupGlyphSize;
        private System.Windows.Forms.VisualStyles.VisualStyleRenderer groupGlyphExpanded;
        private System.Windows.Forms.VisualStyles.VisualStyleRenderer groupGlyphCollapsed;
        /// <summary>
        /// Width of one frame, half the bitmap width; it stays zero if no bitmap was set when Load
        /// ran.
        /// </summary>
        private int realWidth;
        
        #endregion

        #region Events

        /// <summary>
        /// Each accessor reads the delegate, builds the combined or reduced one, and retries if
        /// another thread swapped the field in between, so concurrent subscriptions are not lost.
        /// </summary>
        public event EventHandler Toggled
        {
            add
            {
                EventHandler handler;
                EventHandler compareHandler;
                do
                {
                    handler = toggledHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(handler, value);
                    compareHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref toggledHandler, newHandler, handler);
                } while (compareHandler != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler compareHandler;
                do
                {
                    handler = toggledHandler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(handler, value);
                    compareHandler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref toggledHandler, newHandler, handler);
                } while (compareHandler != handler);
            }

        }

        #endregion

        #region Properties

        public Bitmap BitmapSource
        {
            get
            {
                return this.bitmapSource;
            }
            set
            {
                this.bitmapSource = value;
            }
        }

        public bool UseTreeViewGlyphIfAvailable
        {
            get
            {
                return this.useTreeViewGlyphIfAvailable;
            }
            set
            {
                this.useTreeViewGlyphIfAvailable = value;
            }
        }
        
        #endregion

        #region Constructor

        public controlToggleButton()
        {
            InitializeComponent();

            // Not selectable, so clicking the toggle does not move keyboard focus to it.
            this.SetStyle(ControlStyles.Selectable, false);
            this.DoubleBuffered = true;
        }

        #endregion

        #region Methods

        private void controlToggleButton_Load(object sender, EventArgs e)
        {
            this.buttonState = ButtonState.Normal;

            if (this.bitmapSource != null)
            {
                // Example: a 64x32 bitmap gives realWidth 32, so each state's frame is 32 pixels
                // wide; an odd width drops the last pixel column.
                this.realWidth = this.bitmapSource.Size.Width / 2;
            }
        }

        private void controlToggleButton_Paint(object sender, PaintEventArgs e)
        {
            if (this.useTreeViewGlyphIfAvailable)
            {
                if (!this.glyphLoaded)
                {
                    // Visual styles must be active and both glyph elements defined; otherwise the
                    // renderers stay null and painting falls through to the bitmap.
                    if ((Application.RenderWithVisualStyles) &&
                       (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(
                            System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened)) &&
                       (System.Windows.Forms.VisualStyles.VisualStyleRenderer.IsElementDefined(
                            System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed)))
                    {
                        this.groupGlyphExpanded = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(
                            System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Opened);
                        this.groupGlyphCollapsed = new System.Windows.Forms.VisualStyles.VisualStyleRenderer(
                            System.Windows.Forms.VisualStyles.VisualStyleElement.TreeView.Glyph.Closed);
                        // The size is measured only from the opened glyph and is used for both
                        // states.
                        this.groupGlyphSize = this.groupGlyphExpanded.GetPartSize(e.Graphics,
                            System.Windows.Forms.VisualStyles.ThemeSizeType.Draw);
                    }
                    this.glyphLoaded = true;
                }

                System.Windows.Forms.VisualStyles.VisualStyleRenderer styleRenderer = ((buttonState == ButtonState.Normal) ? groupGlyphCollapsed : groupGlyphExpanded);

                // RenderWithVisualStyles is checked again on every paint, so if styles are turned
                // off later the bitmap path is used instead.
                if ((styleRenderer != null) && (Application.RenderWithVisualStyles))
                {
                    styleRenderer.DrawBackground(e.Graphics, new Rectangle(0, 0, this.groupGlyphSize.Width, this.groupGlyphSize.Height));
                    return;
                }
            }

            if (bitmapSource != null)
            {
                int index = 0;
                switch(buttonState)
                {
                    case ButtonState.Normal:
                        index = 0;
                        break;
                    case ButtonState.Toggled:
                        index = 1;
                        break;
                }

                // The source rectangle is shifted by index times realWidth; with realWidth 32,
                // Toggled copies columns 32 to 64 into the destination's columns 0 to 32.
                e.Graphics.DrawImage(bitmapSource,
                                        new RectangleF(0, 0, realWidth, bitmapSource.Height),
                                        new RectangleF(index * realWidth, 0, realWidth, bitmapSource.Height),
                                        GraphicsUnit.Pixel);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            return base.ProcessDialogKey(keyData);
        }

        private void controlToggleButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.buttonState == ButtonState.Normal)
            {
                this.buttonState = ButtonState.Toggled;
            }
            else
            {
                this.buttonState = ButtonState.Normal;
            }

            // Subscribers are called after the state has flipped but before the control repaints.
            if (toggledHandler != null)
            {
                toggledHandler(this, EventArgs.Empty);
            }

            // Refresh repaints immediately, so the new frame shows as soon as the mouse is
            // pressed.
            this.Refresh();
        }

        /// <summary>
        /// Only the state changes; no Toggled event is raised and no repaint is requested, so the
        /// old image stays until the next paint.
        /// </summary>
        public void Reset()
        {
            this.buttonState = ButtonState.Normal;
        }

        private void controlToggleButton_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void controlToggleButton_MouseEnter(object sender, EventArgs e)
        {
  
        }

        private void controlToggleButton_MouseLeave(object sender, EventArgs e)
        {
            
        }

        #endregion
    }
}
