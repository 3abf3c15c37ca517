using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.WizardControls;

/// <summary>
/// The expandable panel of the account wizard that finds an account's server settings from its
/// address and password (<see cref="EmailAddress"/>, <see cref="Password"/>): a button starts the
/// search (<see cref="StartAutodiscover"/>) and, while it runs, stops it
/// (<see cref="StopAutodiscover"/>), the search's progress shows below (<see cref="Status"/>); a
/// link skips it for setting the account up by hand (<see cref="ManualConfiguration"/>).
/// Collapsing the panel stops a running search.
/// </summary>
[DesignerCategory("code")]
public class ControlExpandablePanelAutodiscover : ControlExpandablePanel
{
    private readonly Button buttonAutodiscover;
    private readonly LinkLabel linkManualConfiguration;
    private readonly System.Windows.Forms.TextBox textEmailAddress;
    private readonly System.Windows.Forms.TextBox textPassword;
    private readonly Label labelStatus;
    private bool running;

    public ControlExpandablePanelAutodiscover()
    {
        textEmailAddress = new System.Windows.Forms.TextBox { Dock = DockStyle.Fill };
        textPassword = new System.Windows.Forms.TextBox { Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        labelStatus = new Label { AutoSize = true, Dock = DockStyle.Top, Text = string.Empty };
        var fields = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
        fields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
        fields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        fields.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Resources.UI.Controls.WizardControls.EmailAddress }, 0, 0);
        fields.Controls.Add(textEmailAddress, 1, 0);
        fields.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Resources.UI.Controls.WizardControls.Password }, 0, 1);
        fields.Controls.Add(textPassword, 1, 1);

        buttonAutodiscover = new Button { AutoSize = true, Text = Resources.UI.Forms.Autodiscover };
        buttonAutodiscover.Click += buttonAutodiscover_Click;

        linkManualConfiguration = new LinkLabel { AutoSize = true, Text = Resources.UI.Controls.WizardControls.ManualConfiguration };
        linkManualConfiguration.LinkClicked += (s, e) =>
        {
            Running = false;
            ManualConfiguration?.Invoke(this, EventArgs.Empty);
        };

        var layout = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = false };
        layout.Controls.Add(buttonAutodiscover);
        layout.Controls.Add(linkManualConfiguration);
        // Docked to the top in reverse order: the fields, the buttons, then the progress.
        Controls.Add(labelStatus);
        Controls.Add(layout);
        Controls.Add(fields);
        Padding = new Padding(0, CollapsedHeight, 0, 0);
    }

    /// <summary>
    /// Raised when the user starts the search for the server settings.
    /// </summary>
    public event EventHandler StartAutodiscover;

    /// <summary>
    /// Raised when the user stops a running search, or the panel is collapsed while one runs.
    /// </summary>
    public event EventHandler StopAutodiscover;

    /// <summary>
    /// Raised when the user chooses to set the account up by hand.
    /// </summary>
    public event EventHandler ManualConfiguration;

    /// <summary>The address whose settings are searched for.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string EmailAddress
    {
        get => textEmailAddress.Text;
        set => textEmailAddress.Text = value;
    }

    /// <summary>The password the servers found are tried with.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Password
    {
        get => textPassword.Text;
        set => textPassword.Text = value;
    }

    /// <summary>What the search is doing, or how it ended.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Status
    {
        get => labelStatus.Text;
        set => labelStatus.Text = value;
    }

    /// <summary>
    /// Whether a search runs; the button then stops it. The wizard clears it when the search ends.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Running
    {
        get => running;
        set
        {
            running = value;
            buttonAutodiscover.Text = running ? Resources.UI.Forms.Cancel : Resources.UI.Forms.Autodiscover;
        }
    }

    private void buttonAutodiscover_Click(object sender, EventArgs e)
    {
        if (running)
        {
            Running = false;
            StopAutodiscover?.Invoke(this, EventArgs.Empty);
        }
        else
        {
            Running = true;
            StartAutodiscover?.Invoke(this, EventArgs.Empty);
        }
    }

    protected override void OnExpandedChanged(EventArgs e)
    {
        base.OnExpandedChanged(e);
        if (!Expanded && running)
        {
            Running = false;
            StopAutodiscover?.Invoke(this, EventArgs.Empty);
        }
    }

    protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        Padding = new Padding(0, CollapsedHeight, 0, 0);
    }
}
