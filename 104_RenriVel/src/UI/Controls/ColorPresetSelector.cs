/*
 * Draws a grid of color check boxes, up to eight per row, seeded from ColorUtils.DefaultColors,
 * and lets a click select one. The colors and colorPresets lists stay index-aligned, and
 * selectedIndex points into both, driving both the checked box in OnPaint and the SelectedColor
 * property. GetPreferredSize, OnPaint and OnMouseDown all use the same cell pitch of ColorBoxSize
 * plus a 3-pixel gap, so layout, drawing and hit-testing agree. Assigning a color that is not in
 * the list overwrites the last slot with it, rather than adding a slot.
 */
using System.ComponentModel;

using RenriVel.Common.UI;

namespace RenriVel.UI.Controls;

public class ColorPresetSelector : System.Windows.Forms.Control
{
    private IContainer components;
    List<ColorPreset> colorPresets;
    List<System.Drawing.Color> colors;
    int selectedIndex;

    public IEnumerable<System.Drawing.Color> Colors => colors;

    /// <summary>
    /// Side of each square box in pixels, and the number of boxes per row.
    /// </summary>
    private int ColorBoxSize = 16;
    private int ColorBoxLineWidth = 8;

    public ColorPresetSelector()
    {
        InitializeComponent();
        colors = new(ColorUtils.DefaultColors);
        selectedIndex = 0;
        colorPresets = new();
        foreach (var color in colors) {
            colorPresets.Add(new ColorPreset(color));
        }
        AutoSize = true;
        SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
    }

    protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        // Only the horizontal factor is applied, so the boxes stay square.
        ColorBoxSize = (int)(ColorBoxSize * factor.Width);
    }

    public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
    {
        // The trailing gap is dropped from each dimension. For example, 5 colors at size 16 give
        // 5*19-3 = 92 by 16, and 10 colors give 8*19-3 = 149 wide with (10+7)/8 = 2 rows, or
        // 2*19-3 = 35 high.
        if (colors.Count <= ColorBoxLineWidth) {
            return new System.Drawing.Size((colors.Count * (3 + ColorBoxSize)) - 3, ColorBoxSize);
        } else {
            return new System.Drawing.Size(ColorBoxLineWidth * (3 + ColorBoxSize) - 3, ((colors.Count + ColorBoxLineWidth - 1) / ColorBoxLineWidth * (3 + ColorBoxSize)) - 3);
        }
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);

        int x = 0;
        int y = 0;
        int i = 0;
        foreach (var preset in colorPresets) {
            var rect = new System.Drawing.Rectangle(x, y, ColorBoxSize, ColorBoxSize);
            RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer.DrawColorCheckBox(e.Graphics, rect, i == selectedIndex ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal, BackColor, preset.BaseColor, System.Drawing.Color.White);

            x += 3 + ColorBoxSize;
            i++;
            // After every eighth box, drawing wraps to the start of the next row.
            if ((i % ColorBoxLineWidth) == 0) {
                x = 0;
                y += 3 + ColorBoxSize;
            }
        }
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
        base.OnMouseDown(e);

        // Column and row under the pointer, by integer division of its position by the cell pitch.
        int i = e.X / (ColorBoxSize + 3);
        int j = e.Y / (ColorBoxSize + 3);

        // A click lands on a box only if it is left of that cell's gap and the cell holds a color.
        // For example, with size 16, X=40 gives column 2, and 40 < 2*19+16 = 54, so it hits. X=36
        // gives column 1, but 36 is not less than 35, so the click falls in the gap and is
        // ignored.
        if ((e.X < i * (ColorBoxSize + 3) + ColorBoxSize) && ((i + (j * ColorBoxLineWidth)) < colors.Count)) {
            i += j * ColorBoxLineWidth;
            selectedIndex = i;
            Invalidate();
        }
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Drawing.Color SelectedColor
    {
        get {
            return colors[selectedIndex];
        }
        set {
            // An unknown color replaces the last entry in both lists and becomes selected.
            selectedIndex = colors.IndexOf(value);
            if (selectedIndex == -1) {
                selectedIndex = colors.Count - 1;
                colors[selectedIndex] = value;
                colorPresets[selectedIndex] = new ColorPreset(value);
            }
            Invalidate();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components is not null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
    }
}
