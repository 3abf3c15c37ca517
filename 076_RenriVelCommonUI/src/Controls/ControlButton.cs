/*
 * Adapts a toolstrip-style button for standalone use. It turns off toolstrip styling, defaults to
 * text display, and swaps its maximum size, corner radius, padding and inset depending on two
 * flags. The native-trait metrics apply only when both UseNativeTraits and UseSystemAppearance are
 * true. Changing either flag refreshes the padding and requests layout, from the parent when
 * auto-sizing so the parent can reflow around the new size.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls;

/// <summary>
/// Represents a stylized button control.
/// </summary>
public class ControlButton : ControlToolStrip.ControlToolStripButton
{
    private bool useNativeTraits;

    /// <inheritdoc/>
    protected override Padding DefaultMargin => CommonUIConstants.DefaultControlMargin;

    /// <inheritdoc/>
    public override Size MaximumSize
    {
        get
        {
            if (UseNativeTraits && UseSystemAppearance)
            {
                // Keeps the base width limit but caps the height at 21 pixels in the native-trait
                // system look.
                return new Size(base.MaximumSize.Width, 21);
            }

            return base.MaximumSize;
        }
    }

    /// <inheritdoc/>
    public override int RoundedCornerRadius
    {
        get
        {
            if (UseNativeTraits && UseSystemAppearance)
            {
                return 6;
            }

            return base.RoundedCornerRadius;
        }
    }

    /// <inheritdoc/>
    protected override Padding DefaultPadding
    {
        get
        {
            // There are three cases: the custom look gives 8,5,8,5, the system look without native
            // traits defers to the base, and both flags together give 7,1,7,3.
            if (!UseSystemAppearance)
            {
                return new Padding(8, 5, 8, 5);
            }

            if (!UseNativeTraits)
            {
                return base.DefaultPadding;
            }

            return new Padding(7, 1, 7, 3);
        }
    }

    /// <inheritdoc/>
    public override Padding Inset
    {
        get
        {
            if (UseNativeTraits && UseSystemAppearance)
            {
                return new Padding(0, 1, 0, 0);
            }

            return base.Inset;
        }
    }

    /// <summary>
    /// Gets or sets a value that determines whether to paint native traits.
    /// </summary>
    [DefaultValue(false)]
    public virtual bool UseNativeTraits
    {
        get => useNativeTraits;
        set
        {
            if (useNativeTraits != value)
            {
                useNativeTraits = value;

                // This assignment is unconditional, so any custom padding is replaced whenever
                // this flag flips.
                Padding = DefaultPadding; // It's important to keep the current padding up to date too.

                ((AutoSize && Parent != null) ? Parent : this).PerformLayout(this, "UseNativeTraits");
            }
        }
    }

    /// <inheritdoc/>
    [DefaultValue(false)]
    public override bool UseSystemAppearance
    {
        get => base.UseSystemAppearance;
        set
        {
            if (UseSystemAppearance != value)
            {
                // Compared before the base setter runs, because DefaultPadding depends on
                // UseSystemAppearance; a custom padding stays untouched.
                var defaultPadding = (Padding == DefaultPadding);

                base.UseSystemAppearance = value;

                if (defaultPadding)
                {
                    Padding = DefaultPadding; // Update the padding, based on the current UseSystemAppearance setting.
                }

                ((AutoSize && Parent != null) ? Parent : this).PerformLayout(this, "UseSystemAppearance");
            }
        }
    }

    /// <inheritdoc/>
    [DefaultValue(false)]
    public override bool ToolStripStyle
    {
        get => base.ToolStripStyle;
        set => base.ToolStripStyle = value;
    }

    /// <inheritdoc/>
    [DefaultValue(ControlToolStrip.ButtonDisplayStyle.Text)]
    public override ControlToolStrip.ButtonDisplayStyle Style
    {
        get => base.Style;
        set => base.Style = value;
    }

    /// <summary>
    /// Initializes a new instance of <see cref="ControlButton"/> class.
    /// </summary>
    public ControlButton()
    {
        // Set through the overrides so the values match the DefaultValue attributes, which lets
        // designer serialization treat them as unchanged.
        ToolStripStyle = false;
        Style = ControlToolStrip.ButtonDisplayStyle.Text;
    }
}
