using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardControls;

/// <summary>
/// An expandable panel of the account wizard that offers a row of option cards
/// (<see cref="ControlOptionList"/>); a double click on a card picks it at once
/// (<see cref="OptionDoubleClicked"/>).
/// </summary>
[DesignerCategory("code")]
public class ControlExpandablePanelOptions : ControlExpandablePanel
{
    public ControlExpandablePanelOptions()
    {
        Options = new ControlOptionList { Dock = DockStyle.Top };
        Options.ItemDoubleClicked += (s, e) => OptionDoubleClicked?.Invoke(this, e);
        Controls.Add(Options);
        Padding = new Padding(0, CollapsedHeight, 0, 0);
    }

    /// <summary>
    /// The option cards; the card the user picked is its focused item.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ControlOptionList Options { get; }

    /// <summary>
    /// Raised when an option card is double-clicked.
    /// </summary>
    public event EventHandler OptionDoubleClicked;

    protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        Padding = new Padding(0, CollapsedHeight, 0, 0);
    }
}
