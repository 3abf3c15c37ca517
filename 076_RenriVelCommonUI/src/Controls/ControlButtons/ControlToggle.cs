namespace RenriVel.Common.UI.Controls.ControlButtons;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.Renderer;
using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;

/// <summary>
/// The kit's themed on/off switch: a <see cref="ControlButtonBase"/> whose glyph is a rounded track
/// with a thumb, drawn by <see cref="ToggleRenderer"/>; a click flips <see cref="Checked"/>. With
/// <see cref="AlwaysCheckedAppearance"/> the track keeps the checked colours in both positions, for a
/// switch between two equal choices rather than an on/off setting.
/// </summary>
public class ControlToggle : ControlButtonBase
{
    private bool isChecked;
    private IToggleColors toggleColors = new SystemColorTheme().ToggleColors;

    [DefaultValue(false)]
    public bool AlwaysCheckedAppearance { get; set; }

    [DefaultValue(false)]
    public override bool Checked
    {
        get
        {
            return isChecked;
        }
        set
        {
            if (isChecked == value)
            {
                return;
            }

            isChecked = value;
            InvalidateGlyph();
            OnCheckedChanged(EventArgs.Empty);
        }
    }

    public void ApplyColors(IToggleColors colors)
    {
        toggleColors = colors;
        InvalidateGlyph();
    }

    /// <summary>
    /// The track is twice as wide as it is high; the height is the check box glyph's.
    /// </summary>
    protected override Size GetGlyphSizeInternal()
    {
        Size size = CheckBoxRenderer.GetGlyphSize(this);
        return new Size(size.Height * 2, size.Height);
    }

    protected override void OnClick(EventArgs e)
    {
        Checked = !Checked;

        base.OnClick(e);
    }

    protected override void DrawGlyph(PaintEventArgs e)
    {
        CheckBoxState state = isChecked
            ? (!Enabled ? CheckBoxState.CheckedDisabled : IsMouseOver ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal)
            : (!Enabled ? CheckBoxState.UncheckedDisabled : IsMouseOver ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal);

        Rectangle rect = GetGlyphRect();
        // The thumb sits inside the track with a margin of an eighth of the track height.
        ToggleRenderer.DrawToggle(e.Graphics, rect, toggleColors, state, rect.Height - 2 * Math.Max(1, rect.Height / 8), AlwaysCheckedAppearance);
    }
}
