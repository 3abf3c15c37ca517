/*
 * Provides a three-state checkbox in which, when AllowOverride is on, Indeterminate means "follow
 * DefaultChecked" and Checked or Unchecked are explicit overrides of that default. Checked reports
 * the resulting effective value, OnClick cycles through the three states, and DrawGlyph paints the
 * effective value, choosing a renderer by whether the state is an explicit override or the
 * default. When AllowOverride is off, clicks go to the base class and the glyph is drawn in the
 * usual three states. ApplyColorsInternal copies per-state override colors from the supplied
 * colors into the control's checkBoxColors, which DrawGlyph passes to the renderer. Both property
 * setters repaint only the glyph area.
 */
namespace RenriVel.Common.UI.Controls.ControlButtons;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI.Themes;
using RenriVel.Common.UI.Controls.Renderer;
using CheckBoxRenderer = RenriVel.Common.UI.Controls.Renderer.CheckBoxRenderer;

public class ControlCheckBoxWithDefaultState : ControlCheckBox
{
    /// <summary>
    /// The value shown while the box is Indeterminate and AllowOverride is on.
    /// </summary>
    private bool defaultChecked;
    /// <summary>
    /// Turns the Indeterminate state into "use DefaultChecked" and switches clicks to the override
    /// cycle in OnClick.
    /// </summary>
    private bool allowOverride;

    [DefaultValue(false)]
    public bool DefaultChecked
    {
        get
        {
            return defaultChecked;
        }
        set
        {
            // Returning early on an unchanged value avoids a needless repaint.
            if (value == defaultChecked)
            {
                return;
            }

            defaultChecked = value;

            // The default only changes what is drawn while it is in effect: Indeterminate with
            // AllowOverride on. In every other state the glyph does not depend on it, so no
            // repaint is queued.
            if (CheckState == CheckState.Indeterminate && AllowOverride)
            {
                Invalidate(CommonUIUtils.Inset(GetGlyphRect(), -1, -1));
            }
        }
    }

    [DefaultValue(false)]
    public bool AllowOverride
    {
        get
        {
            return allowOverride;
        }
        set
        {
            if (value == allowOverride)
            {
                return;
            }

            allowOverride = value;

            // Toggling AllowOverride changes the glyph in every state, through both the state
            // mapping and the renderer used. For that reason, the glyph area is always repainted
            // here.
            Invalidate(CommonUIUtils.Inset(GetGlyphRect(), -1, -1));
        }
    }

    public override bool Checked
    {
        get
        {
            // With AllowOverride on, Indeterminate reports DefaultChecked: Indeterminate with
            // DefaultChecked true gives true, and Unchecked gives false. With it off, any state
            // other than Unchecked reads as checked, so Indeterminate gives true.
            return AllowOverride ? (checkState == CheckState.Checked || (checkState == CheckState.Indeterminate ? DefaultChecked : false)) : checkState != CheckState.Unchecked;
        }
        set
        {
            // The setter can only produce Checked or Unchecked, never Indeterminate. Assigning
            // CheckState only when it differs avoids a redundant change.
            if (value)
            {
                if (checkState != CheckState.Checked)
                {
                    CheckState = CheckState.Checked;
                }
            }
            else
            {
                if (checkState != CheckState.Unchecked)
                {
                    CheckState = CheckState.Unchecked;
                }
            }
        }
    }

    protected override void ApplyColorsInternal(
        ICheckBoxColors colors)
    {
        // The base colors are applied first; the twelve calls below then copy each state's
        // override colors into checkBoxColors. They cover checked, unchecked and indeterminate,
        // each as normal, pressed, hover and disabled.
        base.ApplyColorsInternal(colors);

        // CHECKED STATE:
        ApplyStateOverrides(colors.CheckedOverrideColors,
            checkBoxColors.CheckedOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        // Each call hands over three setters so that ApplyStateOverrides can write Background,
        // Border and Checkmark onto the matching target.
        ApplyStateOverrides(colors.CheckedPressedOverrideColors,
            checkBoxColors.CheckedPressedOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.CheckedHoverOverrideColors,
            checkBoxColors.CheckedHoverOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.CheckedDisabledOverrideColors,
            checkBoxColors.CheckedDisabledOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        // UNCHECKED STATE:
        ApplyStateOverrides(colors.UncheckedOverrideColors,
            checkBoxColors.UncheckedOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.UncheckedPressedOverrideColors,
            checkBoxColors.UncheckedPressedOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.UncheckedHoverOverrideColors,
            checkBoxColors.UncheckedHoverOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.UncheckedDisabledOverrideColors,
            checkBoxColors.UncheckedDisabledOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        // INDETERMINATE STATE:
        ApplyStateOverrides(colors.IndeterminateOverrideColors,
            checkBoxColors.IndeterminateOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.IndeterminatePressedOverrideColors,
            checkBoxColors.IndeterminatePressedOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.IndeterminateHoverOverrideColors,
            checkBoxColors.IndeterminateHoverOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });

        ApplyStateOverrides(colors.IndeterminateDisabledOverrideColors,
            checkBoxColors.IndeterminateDisabledOverrideColors,
        (target, value) => { target.Background = value; },
        (target, value) => { target.Border = value; },
        (target, value) => { target.Checkmark = value; });
    }

    /// <summary>
    /// Picks a visual-style state from Enabled, checkState, AllowOverride and IsMouseOver, then
    /// picks a renderer.
    /// </summary>
    protected override void DrawGlyph(PaintEventArgs e)
    {
        var glyphBounds = GetGlyphRect();

        System.Windows.Forms.VisualStyles.CheckBoxState state;

        if (Enabled)
        {
            if (checkState == CheckState.Checked)
            {
                state = IsMouseOver
                    ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot
                    : System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal;
            }
            else if (checkState == CheckState.Indeterminate && AllowOverride)
            {
                // When the default is in effect, the effective value is drawn instead of the mixed
                // glyph. For example, with DefaultChecked false and the mouse over the box, it
                // draws as UncheckedHot.
                state = IsMouseOver
                    ? DefaultChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedHot : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot
                    : DefaultChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            }
            else if (checkState == CheckState.Indeterminate)
            {
                state = IsMouseOver
                    ? System.Windows.Forms.VisualStyles.CheckBoxState.MixedHot
                    : System.Windows.Forms.VisualStyles.CheckBoxState.MixedNormal;
            }
            else
            {
                state = IsMouseOver
                    ? System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedHot
                    : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal;
            }
        }
        else
        {
            if (checkState == CheckState.Checked)
            {
                state = System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled;
            }
            else if (checkState == CheckState.Indeterminate && AllowOverride)
            {
                // When disabled, the same default-to-effective-value mapping applies, without the
                // hover variants.
                state = DefaultChecked ? System.Windows.Forms.VisualStyles.CheckBoxState.CheckedDisabled : System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
            }
            else if (checkState == CheckState.Indeterminate)
            {
                state = System.Windows.Forms.VisualStyles.CheckBoxState.MixedDisabled;
            }
            else
            {
                state = System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedDisabled;
            }
        }

        // A default-in-effect state uses the plain renderer, while explicit Checked or Unchecked
        // with AllowOverride on uses DrawOverrideCheckBox. That lets an override be drawn apart
        // from a default with the same value.
        if (checkState == CheckState.Indeterminate && AllowOverride)
        {
            CheckBoxRenderer.DrawCheckBox(e.Graphics, glyphBounds,
                this.checkBoxColors, state);
        }
        else if (AllowOverride)
        {
            CheckBoxRenderer.DrawOverrideCheckBox(e.Graphics, glyphBounds,
                this.checkBoxColors, state);
        }
        else
        {
            CheckBoxRenderer.DrawCheckBox(e.Graphics, glyphBounds,
                this.checkBoxColors, state);
        }
    }

    protected override void OnClick(
        EventArgs e)
    {
        // base.OnClick is called only on this path; the override cycle below skips whatever the
        // base class does on click.
        if (!AllowOverride)
        {
            base.OnClick(e);

            return;
        }

        // The cycle always starts by flipping away from the default. With DefaultChecked false it
        // runs Indeterminate → Checked → Unchecked → Indeterminate, which displays unchecked,
        // checked, unchecked and back to default. With DefaultChecked true it runs Indeterminate →
        // Unchecked → Checked → Indeterminate.
        if (CheckState == CheckState.Indeterminate)
        {
            CheckState = DefaultChecked ? CheckState.Unchecked : CheckState.Checked;
        }
        else if (CheckState == CheckState.Unchecked)
        {
            CheckState = DefaultChecked ? CheckState.Checked : CheckState.Indeterminate;
        }
        else
        {
            // This branch handles Checked. It returns to the default when Checked matches
            // DefaultChecked, and otherwise moves to an explicit Unchecked.
            CheckState = DefaultChecked ? CheckState.Indeterminate : CheckState.Unchecked;
        }
    }
}
