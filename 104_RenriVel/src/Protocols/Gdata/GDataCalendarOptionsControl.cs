/*
 * Lets a user choose whether a calendar account's events drop HTML formatting, keeping one
 * checkbox in step with a shared configuration object. The constructor subscribes to the
 * configuration's PropertyChanged so outside changes move the box. Modified compares the box with
 * the configuration, Apply writes the box back, and Close unsubscribes and applies only on OK.
 * AccountConfiguration builds a fresh copy that holds the box's current state.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Protocols.Gdata;
using RenriVel.UI.Controls;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Protocols.Gdata;

public partial class GDataCalendarOptionsControl : RenriVel.Common.UI.OptionsControl, IAccountConfigurationSource
{
    private GdataCalendarAccountConfiguration accountConfiguration;

    public GDataCalendarOptionsControl(
        GdataCalendarAccountConfiguration configuration)
    {
        using (new LayoutSuspender(this, false))
        {
            InitializeComponent();

            this.accountConfiguration = configuration;
            // Close removes this handler again, so the configuration stops calling into the
            // control once the dialog ends.
            this.accountConfiguration.PropertyChanged += Configuration_PropertyChanged;

            this.checkBoxDisableHTMLFormat.Checked = this.accountConfiguration.DisableHTMLSupportForEvents;
        }
    }

    public IAccountConfiguration AccountConfiguration
    {
        get
        {
            // A new object carries the unapplied checkbox value, so callers see pending state
            // while the shared configuration stays unchanged until Apply.
            return new GdataCalendarAccountConfiguration(this.accountConfiguration.AccountName,
                this.accountConfiguration.Credentials, this.accountConfiguration.Enabled, this.accountConfiguration.Priority)
            {
                DefaultCalendarId = this.accountConfiguration.DefaultCalendarId,
                DefaultTasksId = this.accountConfiguration.DefaultTasksId,
                DisableHTMLSupportForEvents = this.checkBoxDisableHTMLFormat.Checked
            };
        }
    }

    public event EventHandler AccountChanged
    {
        add { }
        remove { }
    }

    public void ApplyChanges(IAccountConfiguration accountConfigurations)
    {
        GdataCalendarAccountConfiguration updatedConfiguration = (GdataCalendarAccountConfiguration)accountConfigurations;

        this.checkBoxDisableHTMLFormat.Checked = this.accountConfiguration.DisableHTMLSupportForEvents;
    }

    private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A null or blank name gives nothing to match, and leaving here keeps Equals below from
        // running on a null name.
        if (string.IsNullOrWhiteSpace(e.PropertyName) == true)
        {
            return;
        }

        Marshalling.SafeBeginInvoke(this, () =>
        {
            if (e.PropertyName.Equals(nameof(this.accountConfiguration.DisableHTMLSupportForEvents)))
            {
                this.checkBoxDisableHTMLFormat.Checked = this.accountConfiguration.DisableHTMLSupportForEvents;
            }
        });
    }

    protected override CredentialsModelTypes AccountCredentialsModel
    {
        // Reading this always throws.
        get { throw new NotSupportedException(); }
    }

    public override bool Modified
    {
        get { return this.accountConfiguration.DisableHTMLSupportForEvents != this.checkBoxDisableHTMLFormat.Checked; }
    }

    public override void Apply()
    {
        // Writes only when box and setting differ, for example when the box is checked while the
        // setting is false.
        if (Modified)
        {
            this.accountConfiguration.DisableHTMLSupportForEvents = this.checkBoxDisableHTMLFormat.Checked;
        }
    }

    public override void Close(DialogResult result)
    {
        // Unsubscribing before Apply means the write Apply makes does not come back through
        // Configuration_PropertyChanged.
        this.accountConfiguration.PropertyChanged -= Configuration_PropertyChanged;

        if (result == DialogResult.OK)
        {
            Apply();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
