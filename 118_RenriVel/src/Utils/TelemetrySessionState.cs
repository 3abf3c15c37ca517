using RenriVel.Storage.Application.Mail;
using RenriVel.Commands;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Storage.Task;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application;
using RenriVel.Utils.Threading;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Utils.Text;

namespace RenriVel.Utils;

/// <summary>
/// SubmitPending lies between Disabled and Enabled: collection has been declined but gathered data
/// still waits.
/// </summary>
public enum TelemetrySessionState
{
    /// <summary>
    /// No state decided yet (the default value); accounts have not been told anything.
    /// </summary>
    Off,

    /// <summary>
    /// Customers participation in the telemetry program is disabled, and no data is collected.
    /// </summary>
    Disabled,

    /// <summary>
    /// The customer has opted out of the telemetry program, but some data has been collected. New data collection will be disabled the next time the client restarts.
    /// </summary>
    SubmitPending,

    /// <summary>
    /// The customer is actively participating in the telemetry program, and telemetry data is collected.
    /// </summary>
    Enabled
}
