/*
 * A themed check box with three states. The CheckState setter is where a state change is stored,
 * the glyph redrawn and events raised: CheckedChanged fires only when the checked/unchecked view
 * flips, and CheckStateChanged fires after it. Both Checked and clicks route through that setter.
 * Colours live in the control's own palette, which starts from the system theme and is overwritten
 * by ApplyColors before a redraw. DrawGlyph maps the check state, Enabled and hover to a
 * visual-style state for the renderer.
 */
namespace RenriVel.Common.UI.Controls.ControlButtons;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.Renderer;
using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;

/// <summary>
/// The kit's themed check box: a <see cref="ControlButtonBase"/> that draws its glyph with
/// <see cref="CheckBoxRenderer"/> in the colours of the current theme and keeps a three-way
/// <see cref="CheckState"/>.
/// </summary>
public class ControlCheckBox : ControlButtonBase
{
    protected CheckState checkState = CheckState.Unchecked;

    /// <summary>
    /// This control's own copy of the palette, so a theme change can be applied state by state.
    /// </summary>
    protected readonly CustomCheckBoxColors checkBoxColors = new();

    public ControlCheckBox()
    {
        // Seeds the palette from the system theme so the glyph has colours before any ApplyColors
        // call.
        checkBoxColors.ReadFrom(new SystemColorTheme().CheckBoxColors);
    }

    public event EventHandler CheckStateChanged;

    [DefaultValue(false)]
    public bool ThreeState { get; set; }

    [DefaultValue(CheckState.Unchecked)]
    public CheckState CheckState
    {
        get
        {
            return checkState;
        }
        set
        {
            // Assigning the current value returns early, so a repeated value causes no redraw and
            // no events.
            if (checkState == value)
            {
                return;
            }

            // Checked is read before the field changes so the old and new views can be compared.
            // For example, going from Checked to Indeterminate keeps Checked true, so only
            // CheckStateChanged is raised.
            bool wasChecked = Checked;
            checkState = value;
            InvalidateGlyph();

            if (wasChecked != Checked)
            {
                OnCheckedChanged(EventArgs.Empty);
            }

            OnCheckStateChanged(EventArgs.Empty);
        }
    }

    [DefaultValue(false)]
    public override bool Checked
    {
        get
        {
            // Indeterminate counts as checked here.
            return checkState != CheckState.Unchecked;
        }
        set
        {
            // Because of this guard, setting Checked to true while Indeterminate does nothing, and
            // the state stays Indeterminate.
            if (value != Checked)
            {
                CheckState = value ? CheckState.Checked : CheckState.Unchecked;
            }
        }
    }

    protected virtual void OnCheckStateChanged(EventArgs e)
    {
        CheckStateChanged?.Invoke(this, e);
    }

    public void ApplyColors(ICheckBoxColors colors)
    {
        // Colours are copied before invalidating so the repaint uses the new palette.
        ApplyColorsInternal(colors);
        InvalidateGlyph();
    }

    protected virtual void ApplyColorsInternal(ICheckBoxColors colors)
    {
        checkBoxColors.ReadFrom(colors);
    }

    /// <summary>
    /// Copies the three colours of one state from <paramref name="source"/> onto <paramref name="target"/>
    /// through the given setters; a missing state leaves the target as it is.
    /// </summary>
    protected static void ApplyStateOverrides(ICheckBoxStateColors source, ICheckBoxStateColors target,
        Action<ICheckBoxStateColors, Color> setBackground,
        Action<ICheckBoxStateColors, Color> setBorder,
        Action<ICheckBoxStateColors, Color> setCheckmark)
    {
        // A null on either side skips the copy, so the target keeps its current colours.
        if (source == null || target == null)
        {
            return;
        }

        setBackground(target, source.Background);
        setBorder(target, source.Border);
        setCheckmark(target, source.Checkmark);
    }

    protected override Size GetGlyphSizeInternal()
    {
        return CheckBoxRenderer.GetGlyphSize(this);
    }

    protected override void OnClick(EventArgs e)
    {
        if (ThreeState)
        {
            // With ThreeState on, each click cycles Unchecked to Checked to Indeterminate and back
            // to Unchecked.
            CheckState = checkState switch
            {
                CheckState.Unchecked => CheckState.Checked,
                CheckState.Checked => CheckState.Indeterminate,
                _ => CheckState.Unchecked,
            };
        }
        else
        {
            // Without ThreeState an Indeterminate box reads as Checked, so a click makes it
            // Unchecked.
            Checked = !Checked;
        }

        // The base handler runs after the state change, so Click handlers see the new state.
        base.OnClick(e);
    }

    protected override void DrawGlyph(PaintEventArgs e)
    {
        // Disabled takes priority over hover. Any state other than Checked or Indeterminate draws
        // as unchecked.
        System.Windows.Forms.VisualStyles.CheckBoxState state = checkState switch
        {
            CheckState.Checked => !Enabled ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled
                : IsMouseOver ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot
                : System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal,
            CheckState.Indeterminate => !Enabled ? System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled
                : IsMouseOver ? System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot
                : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal,
            _ => !Enabled ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled
                : IsMouseOver ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot
                : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal,
        };

        CheckBoxRenderer.DrawCheckBox(e.Graphics, GetGlyphRect(), checkBoxColors, state);
    }
}
