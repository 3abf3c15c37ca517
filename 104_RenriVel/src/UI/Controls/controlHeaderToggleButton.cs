/*
 * An owner-drawn control that flips between two states on each mouse press, raises Toggled and
 * repaints itself. When UseTreeViewGlyphIfAvailable is set and visual styles are active, it draws
 * the theme's tree-view expand and collapse glyphs, loading them once on first paint. Otherwise it
 * draws one half of a bitmap holding two frames side by side. Reset returns to the first state
 * without raising Toggled or repainting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace RenriVel.UI.Controls
{
    public class controlHeaderToggleButton : Control
    {
        public event EventHandler Toggled;
        /// <summary>
        /// Starts as Normal, the first enum member, so the control first shows the collapsed glyph
        /// or the left frame.
        /// </summary>
        private controlHeaderToggleButton.ButtonState buttonState;
        private System.Drawing.Bitmap bitmapSource = null;
        private bool useTreeViewGlyphIfAvailable = false;
        /// <summary>
        /// Set after the first lookup even when no theme glyphs exist, so the lookup is not retried
        /// and the renderers stay null.
        /// </summary>
        private bool glyphLoaded = false;
        private Size groupGlyphSize;
        private VisualStyleRenderer groupGlyphExpanded;
        private VisualStyleRenderer groupGlyphCollapsed;
        /// <summary>
        /// Width of one frame, half the bitmap's width.
        /// </summary>
        private int realWidth = 0;
        public System.Drawing.Bitmap BitmapSource
        {
            get { return this.bitmapSource; }
            set
            {
                this.bitmapSource = value;
                if (null != this.bitmapSource)
                {
                    // For example, a 32-pixel-wide bitmap gives frames 16 pixels wide; integer
                    // division drops an odd last column.
                    realWidth = this.bitmapSource.Size.Width / 2;
                }
            }
        }
        public bool UseTreeViewGlyphIfAvailable
        {
            get { return this.useTreeViewGlyphIfAvailable; }
            set { this.useTreeViewGlyphIfAvailable = value; }
        }
        public controlHeaderToggleButton()
        {
            // Not selectable, so clicking it does not take keyboard focus.
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (true == this.useTreeViewGlyphIfAvailable)
            {
                if (false == this.glyphLoaded)
                {
                    if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Opened) && VisualStyleRenderer.IsElementDefined(VisualStyleElement.TreeView.Glyph.Closed))
                    {
                        this.groupGlyphExpanded = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened);
                        this.groupGlyphCollapsed = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
                        // The expanded glyph's size is used for both states.
                        this.groupGlyphSize = this.groupGlyphExpanded.GetPartSize(e.Graphics, ThemeSizeType.Draw);
                    }
                    this.glyphLoaded = true;
                }
                // Normal shows the closed glyph and Toggled the opened one.
                VisualStyleRenderer visualStyleRenderer = (ButtonState.Normal == this.buttonState) ? this.groupGlyphCollapsed : this.groupGlyphExpanded;
                if (null != visualStyleRenderer && Application.RenderWithVisualStyles)
                {
                    visualStyleRenderer.DrawBackground(e.Graphics, new Rectangle(0, 0, this.groupGlyphSize.Width, this.groupGlyphSize.Height));
                    // Returning skips the bitmap; with null renderers, painting falls through to
                    // it.
                    return;
                }
            }
            if (null != this.bitmapSource)
            {
                int num = 0;
                switch (this.buttonState)
                {
                    case ButtonState.Normal:
                        num = 0;
                        break;
                    case ButtonState.Toggled:
                        num = 1;
                        break;
                }
                // Copies one frame unscaled to the top-left corner; with 16-pixel frames, Toggled
                // reads from x = 16.
                e.Graphics.DrawImage(this.bitmapSource, 
                    new RectangleF(0, 0, realWidth, bitmapSource.Height), 
                    new RectangleF(num * realWidth, 0, realWidth, bitmapSource.Height),
                    GraphicsUnit.Pixel);
            }
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any mouse button toggles the state.
            if (ButtonState.Normal == this.buttonState)
            {
                this.buttonState = ButtonState.Toggled;
            }
            else
            {
                this.buttonState = ButtonState.Normal;
            }
            if (this.Toggled != null)
            {
                this.Toggled(this, EventArgs.Empty);
            }
            // Repaints after handlers run, so a handler that calls Reset changes what is drawn.
            this.Refresh();
        }
        public void Reset()
        {
            // Does not invalidate, so the old state stays on screen until the next paint.
            this.buttonState = ButtonState.Normal;
        }
        private enum ButtonState
        {
            Normal,
            Toggled
        }
    }
}
