/*
 * A themed radio button that keeps its checked state in its own field. Setting Checked to true,
 * directly or by a click while AutoCheck is on, first unchecks each AutoCheck sibling under the
 * same parent that has an equal Group. It then repaints the glyph and raises CheckedChanged. The
 * glyph's size and drawing go through RadioButtonRenderer, using the colours last passed to
 * ApplyColors.
 */
namespace RenriVel.Common.UI.Controls.ControlButtons;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.Renderer;
using RadioButtonRenderer = RenriVel.Common.UI.Controls.Renderer.RadioButtonRenderer;

/// <summary>
/// The kit's themed radio button: a <see cref="ControlButtonBase"/> that draws its glyph with
/// <see cref="RadioButtonRenderer"/>. When <see cref="AutoCheck"/> is on, checking it unchecks the
/// other radio buttons of the same parent and <see cref="Group"/>.
/// </summary>
public class ControlRadioButton : ControlButtonBase, IRadioButton
{
    private bool isChecked;
    /// <summary>
    /// Starts from the system theme's radio colours until ApplyColors replaces them.
    /// </summary>
    private IRadioButtonColors radioButtonColors = new SystemColorTheme().RadioButtonColors;

    [DefaultValue(true)]
    public bool AutoCheck { get; set; } = true;

    [DefaultValue("")]
    public string Group { get; set; } = "";

    [DefaultValue(false)]
    public override bool Checked
    {
        get
        {
            return isChecked;
        }
        set
        {
            // Setting the current value does nothing, so CheckedChanged fires only on a real
            // change, and unchecking a sibling that is already off raises nothing.
            if (isChecked == value)
            {
                return;
            }

            isChecked = value;
            if (value && AutoCheck)
            {
                // Siblings are unchecked, each raising its own CheckedChanged, before this button
                // raises its own. Since isChecked is already set, a sibling's handler sees this
                // button checked.
                UncheckSiblings();
            }

            InvalidateGlyph();
            OnCheckedChanged(EventArgs.Empty);
        }
    }

    public void ApplyColors(IRadioButtonColors colors)
    {
        radioButtonColors = colors;
        InvalidateGlyph();
    }

    private void UncheckSiblings()
    {
        if (Parent == null)
        {
            return;
        }

        foreach (Control control in Parent.Controls)
        {
            // Groups are compared by equal strings, so all buttons left at the default empty Group
            // form one group. A sibling with AutoCheck off is never unchecked here.
            if (control != this && control is ControlRadioButton radio && radio.AutoCheck && radio.Group == Group)
            {
                radio.Checked = false;
            }
        }
    }

    protected override Size GetGlyphSizeInternal()
    {
        return RadioButtonRenderer.GetGlyphSize(this);
    }

    protected override void OnClick(EventArgs e)
    {
        // With AutoCheck off a click leaves Checked alone and only raises Click.
        if (AutoCheck)
        {
            Checked = true;
        }

        base.OnClick(e);
    }

    protected override void DrawGlyph(PaintEventArgs e)
    {
        // Disabled wins over hover: a checked, enabled button under the mouse draws CheckedHot,
        // while the same button disabled draws CheckedDisabled.
        RadioButtonState state = isChecked
            ? (!Enabled ? RadioButtonState.CheckedDisabled : IsMouseOver ? RadioButtonState.CheckedHot : RadioButtonState.CheckedNormal)
            : (!Enabled ? RadioButtonState.UncheckedDisabled : IsMouseOver ? RadioButtonState.UncheckedHot : RadioButtonState.UncheckedNormal);

        RadioButtonRenderer.DrawRadioButton(this, radioButtonColors, e.Graphics, GetGlyphRect(), state);
    }
}
