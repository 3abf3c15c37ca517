/*
 * Hosts a custom-painted color grid in a tool strip drop-down and exposes the chosen color through
 * Color and ColorChanged. The nested picker paints the preset swatches in an 8 by 2 grid, then a
 * separator line, a custom color row and, optionally, a clear color row. It tracks the hovered
 * cell and rows as the mouse moves and acts on them when a button is pressed. Choosing a swatch
 * sets the picker's SelectedColor, which raises SelectedColorChanged. The outer handler then
 * closes the popup and copies the value into Color, which raises ColorChanged. Both
 * SetSelectedColor methods update the shown color without raising either event.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Themes;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Common.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.ToolStripMenuItems;

/// <summary>
/// Represents a tool strip menu item with a color picker control.
/// </summary>
public class ToolStripColor : ToolStripMenuItemWithControl
{
    private IContainer components;
    /// <summary>
    /// Backing value kept alongside the picker's SelectedColor. The Color setter and
    /// SetSelectedColor keep the two in step.
    /// </summary>
    private Color color;
    private readonly ColorPicker colorPicker;

    /// <summary>
    /// Initializes a new instance of the RenriVel.UI.Controls.ToolStripMenuItems.ToolStripColor class.
    /// </summary>
    public ToolStripColor() : base(new ColorPicker())
    {
        InitializeComponent();

        // The cast assumes InnerControl is the ColorPicker handed to the base constructor.
        colorPicker = (ColorPicker)InnerControl;
        colorPicker.SelectedColorChanged  += colorPicker_SelectedColorChanged;
        colorPicker.CustomColorClicked += colorPicker_CustomColorClicked;
    }

    /// <summary>
    /// Gets or sets the color selected.
    /// </summary>
    [DefaultValue(typeof(Color), "Empty")]
    public Color Color
    {
        get
        {
            return color;
        }

        set
        {
            // This check, together with the picker's own equality check, stops a loop. The picker
            // handler assigns Color from picker.SelectedColor, and writing that same value back
            // into the picker changes nothing there.
            if (color != value)
            {
                color = value;
                colorPicker.SelectedColor = value;
                OnColorChanged(new EventArgs());
            }
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to display the option to clear de color selected.
    /// </summary>
    [DefaultValue(false)]
    public bool ShowClearColor
    {
        get
        {
            return colorPicker.ShowClearColor;
        }

        set
        {
            colorPicker.ShowClearColor = value;
        }
    }

    /// <summary>
    /// Occurs when the color changed.
    /// </summary>
    public event EventHandler<EventArgs> ColorChanged;

    /// <summary>
    /// Raises the ColorChanged event.
    /// </summary>
    protected virtual void OnColorChanged(EventArgs e)
    {
        ColorChanged?.Invoke(this, e);
    }

    /// <inheritdoc/>
    protected override void OnDropDownOpened(EventArgs e)
    {
        base.OnDropDownOpened(e);

        // Setting Font triggers the picker's OnFontChanged, which refreshes its cached font
        // height, so UpdateSize then recalculates the height for this item's font.
        InnerControl.Font = this.Font;
        ((ColorPicker)InnerControl).UpdateSize();
    }

    [MemberNotNull(nameof(components))]
    private void InitializeComponent()
    {
        components = new Container();

        popupWindowHelper.DropShadowEnabled = true;
        popupWindowHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Handles the custom click event of the color picker.
    /// </summary>
    private void colorPicker_CustomColorClicked(object sender, EventArgs e)
    {
        // The popup closes before the modal color dialog opens.
        popupWindowHelper.Close(ToolStripDropDownCloseReason.ItemClicked);

        // A local copy is needed because a property cannot be passed by ref. The dialog starts
        // from the current color, or Empty if none is set.
        var color = Color != System.Drawing.Color.Empty ? Color : System.Drawing.Color.Empty;

        // The dialog's owner is the context menu's source control when this item sits in a
        // ContextMenuStrip, and null otherwise. Color changes only on OK, so cancelling raises no
        // ColorChanged.
        if (CommonUIUtils.ShowColorDialog(Owner is ContextMenuStrip menu ? menu.SourceControl : null, ref color) == DialogResult.OK)
        {
            Color = color;
        }
    }

    /// <summary>
    /// Handles the select color event of the color picker.
    /// </summary>
    private void colorPicker_SelectedColorChanged(object sender, EventArgs e)
    {
        // The popup closes first, then the picked color goes through the Color setter so that
        // ColorChanged is raised.
        popupWindowHelper.Close(ToolStripDropDownCloseReason.ItemClicked);

        Color = colorPicker.SelectedColor;
    }

    /// <summary>
    /// Sets the color selected.
    /// </summary>
    public void SetSelectedColor(Color selectedColor)
    {
        // Updates the state without the Color setter, so ColorChanged is not raised. The picker's
        // SetSelectedColor also only repaints.
        if (color != selectedColor)
        {
            color = selectedColor;
            colorPicker.SetSelectedColor(selectedColor);
        }
    }

    private class ColorPicker : Control
    {
        /// <summary>
        /// With 2 rows the grid lays out 16 swatch slots. A preset at index i sits in row i /
        /// COLUMNS and column i % COLUMNS.
        /// </summary>
        private const int COLUMNS = 8;
        private const int ROWS = 2;

        private readonly List<ColorPreset> colorPresets;

        private Color selectedColor;
        private Rectangle customColorRect;
        private Rectangle clearColorRect;
        private bool overCustomColorRect;
        private bool overClearColorRect;

        private int fontHeight;
        private int space = 5;
        private int rectSize = 16;
        /// <summary>
        /// A value of -1 means the pointer is over no swatch column or row.
        /// </summary>
        private int currentColorX = -1;
        private int currentColorY = -1;
        private bool showClearColor;

        /// <summary>
        /// Gets or sets the color selected.
        /// </summary>
        [DefaultValue(typeof(Color), "Empty")]
        public Color SelectedColor
        {
            get
            {
                return selectedColor;
            }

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
        /// Occurs when the selected color changes.
        /// </summary>
        public event EventHandler SelectedColorChanged;

        /// <summary>
        /// Occurs when the user clicked in the option to choose a custom color.
        /// </summary>
        public event EventHandler CustomColorClicked;

        /// <summary>
        /// Raises the SelectedColorChanged event.
        /// </summary>
        protected virtual void OnSelectedColorChanged(EventArgs e)
        {
            SelectedColorChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Gets or sets a value indicating whether to display the option to clear de color selected.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowClearColor
        {
            get
            {
                return showClearColor;
            }
            set
            {
                showClearColor = value;
                UpdateSize();
            }
        }

        public ColorPicker()
        {
            // One preset is added per entry of ColorUtils.DefaultColors, in order, and the list
            // index gives its grid position.
            colorPresets = [];

            foreach (var item in ColorUtils.DefaultColors)
            {
                colorPresets.Add(new ColorPreset(item));
            }

            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            Padding = new Padding(4);

            // The font height is cached for layout and refreshed in OnFontChanged and
            // ScaleControl.
            fontHeight = Font.Height;

            space = CommonTouchManager.TouchScaleSmall(5);
            rectSize = 16;

            UpdateSize();
        }

        internal void UpdateSize()
        {
            // Example with rectSize 16, space 5, Padding 4 and fontHeight 15: 21*2 + 8 + 5 + 4 +
            // 15 + 5 = 79. The clear color row adds 5 + 15 + 5 = 25, giving 104.
            int height = (rectSize + space) * ROWS + 2 * Padding.Top + space + Padding.Bottom + fontHeight + 5;

            if (ShowClearColor)
            {
                height += space + fontHeight + 5;
            }

            // Subtracting space drops the gap after the last column. With the same values the
            // width is 21*8 + 4 + 4 - 5 = 171.
            Size = new Size((rectSize + space) * COLUMNS + Padding.Right + Padding.Left - space, height);
        }

        /// <inheritdoc/>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            fontHeight = Font.Height;
        }

        /// <inheritdoc/>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            // Scaling multiplies the current values and truncates, so repeated calls compound. For
            // example, a factor of 1.5 turns 16 into 24 and 5 into 7.
            rectSize = (int)(rectSize * factor.Width);
            space = (int)(space * factor.Width);
            fontHeight = Font.Height;

            UpdateSize();
        }

        /// <inheritdoc/>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            for (int i = 0; i < colorPresets.Count; i++)
            {
                var preset = colorPresets[i];
                var yOffset = (i / COLUMNS) * (rectSize + space) + Padding.Top;
                // Example with rectSize 16, space 5 and Padding 4: i = 10 gives row 1 and column
                // 2, so x = 46 and y = 25.
                var xOffset = (i % COLUMNS) * (rectSize + space) + Padding.Left;

                // The fill is inset by one pixel and is one pixel smaller than the slot, leaving
                // room for the highlight border.
                var baseRect = new Rectangle(
                    xOffset + 1,
                    yOffset + 1,
                    (rectSize - 1),
                    (rectSize - 1));

                using (Brush brush = new SolidBrush(preset.BaseColor))
                {
                    e.Graphics.FillRectangle(brush, baseRect);
                }

                using (var pen = new Pen(preset.ActiveEventBorder))
                {
                    // The border marks both the swatch matching the selected color and the hovered
                    // cell, so two swatches can be outlined at once.
                    if ((preset.BaseColor == selectedColor) || (i / COLUMNS == currentColorY && i % COLUMNS == currentColorX))
                    {
                        e.Graphics.DrawRoundRectangle(
                            pen,
                            xOffset - 1,
                            yOffset - 1,
                            rectSize + 2,
                            rectSize + 2,
                            1.2f);
                    }
                }
            }

            // The separator sits directly below the last swatch row, offset by the top padding.
            int customColorTop = (rectSize + space) * ROWS + Padding.Top;

            using (var pen = new Pen(ThemeManager.Instance.GetActiveTheme(this).MenuColors.MenuBorder))
            {
                e.Graphics.DrawLine(pen, Padding.Left, customColorTop, Width - Padding.Right, customColorTop);

                TextRendererEx.DrawText(
                    e.Graphics,
                    Resources.UI.Controls.ToolStripControls_base.CustomColor,
                    Font,
                    customColorRect,
                    ForeColor,
                    TextFormatFlags.HorizontalCenter |
                    TextFormatFlags.VerticalCenter);

                if (ShowClearColor)
                {
                    TextRendererEx.DrawText(
                        e.Graphics,
                        Resources.UI.Controls.ToolStripControls_base.ClearColor,
                        Font,
                        clearColorRect,
                        ForeColor,
                        TextFormatFlags.HorizontalCenter |
                        TextFormatFlags.VerticalCenter);
                }

                if (overCustomColorRect)
                {
                    e.Graphics.DrawRectangle(pen, customColorRect);
                }

                if (overClearColorRect)
                {
                    e.Graphics.DrawRectangle(pen, clearColorRect);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            int prevSelectedColorX = currentColorX;
            int prevSelectedColorY = currentColorY;

            currentColorX = -1;
            currentColorY = -1;

            // Horizontal hit test. With Padding 4, rectSize 16 and space 5, e.X 40 gives 36 % 21 =
            // 15, which is column 1. e.X 41 gives 16, which falls in the gap, so no column is set.
            if (e.X >= Padding.Left && e.X <= (rectSize + space) * COLUMNS + Padding.Left - space)
            {
                if ((e.X - Padding.Left) % (rectSize + space) < rectSize)
                {
                    currentColorX = (e.X - Padding.Left) / (rectSize + space);
                }
            }

            // The vertical test works the same way but across ROWS.
            if (e.Y >= Padding.Top && e.Y <= (rectSize + space) * ROWS + Padding.Top - space)
            {
                if ((e.Y - Padding.Top) % (rectSize + space) < rectSize)
                {
                    currentColorY = (e.Y - Padding.Top) / (rectSize + space);
                }
            }
            
            var prevOverCustomColorRect = overCustomColorRect;

            overCustomColorRect = customColorRect.Contains(e.Location);

            var prevOverClearColorRect = overClearColorRect;

            overClearColorRect = clearColorRect.Contains(e.Location);

            // The control repaints only when the hovered cell or a row's hover state changes, not
            // on every mouse move.
            if (prevSelectedColorX != currentColorX
                || prevSelectedColorY != currentColorY
                || prevOverCustomColorRect != overCustomColorRect
                || prevOverClearColorRect != overClearColorRect)
            {
                Invalidate();
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Priority order: the custom color row first, then the clear color row, then a swatch.
            if (overCustomColorRect)
            {
                CustomColorClicked?.Invoke(this, EventArgs.Empty);
            }
            else if (overClearColorRect)
            {
                // Clearing selects Transparent rather than Empty.
                SelectedColor = Color.Transparent;
            }
            else
            {
                // The index is computed before the checks. With both coordinates at -1 it is -9,
                // which the guard rejects, as it does cells beyond the number of presets.
                int index = currentColorY * COLUMNS + currentColorX;

                if (currentColorX >= 0 && currentColorY >= 0 && index < colorPresets.Count)
                {
                    SelectedColor = colorPresets[index].BaseColor;
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // The row rectangles stay empty until the first layout, so the hover tests on them
            // fail before then.
            if (!IsDisposed && !Disposing)
            {
                // The custom row starts below the grid, two top paddings and half a space. With
                // the example values Y = 42 + 8 + 2 = 52, and the height is fontHeight + 8.
                customColorRect = new Rectangle(
                    Padding.Left,
                    (rectSize + space) * ROWS + 2 * Padding.Top + space / 2,
                    Width - Padding.Left - Padding.Right,
                    fontHeight + 8);

                // The clear row sits directly below the custom row and is computed whether or not
                // it is shown.
                clearColorRect = new Rectangle(
                    customColorRect.X,
                    customColorRect.Y + customColorRect.Height,
                    Width - Padding.Left - Padding.Right,
                    fontHeight + 8);
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            // After resetting the cell indices, OnMouseDown selects no swatch until the mouse
            // moves again.
            currentColorX = -1;
            currentColorY = -1;
            overCustomColorRect = false;
        }

        /// <summary>
        /// Assigns the field directly, so SelectedColorChanged is not raised. The control only
        /// repaints.
        /// </summary>
        public void SetSelectedColor(Color color)
        {
            if (SelectedColor != color)
            {
                selectedColor = color;
                Invalidate();
            }
        }
    }
}
