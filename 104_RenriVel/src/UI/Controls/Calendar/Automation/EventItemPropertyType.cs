/*
 * Calendar event properties for automation, each with a Description attribute holding its label.
 */
using System.ComponentModel;

namespace RenriVel.UI.Controls.Calendar.Automation
{
    internal enum EventItemPropertyType
    {
        /// <summary>
        /// Summary is labelled Subject, so label and member name differ.
        /// </summary>
        [Description("Subject")]
        Summary,
        [Description("Start")]
        DateTimeStart,
        [Description("End")]
        DateTimeEnd,
        [Description("Location")]
        Location,
        [Description("Description")]
        Description,
        [Description("Recurrence")]
        Recurrence,
        [Description("Reminder")]
        Reminder,
        /// <summary>
        /// ToString returns the member name, not this label; the attribute must be read to get the
        /// label.
        /// </summary>
        [Description("Has attachment")]
        HasAtleastOneAttachment
    }
}
