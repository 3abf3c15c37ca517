/*
 * Supplies a fixed set of three sample rows for a data grid preview. Names come from resource
 * strings, all rows share one detail text, and the first two rows are flagged while the third is
 * not.
 */
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.VObject;
using RenriVel.Schedule;
using RenriVel.Mail;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.Event;
using RenriVel.Attachments;

namespace RenriVel.ThemeEditor.UI.DataProviders
{
    public static class DataGridItemsProvider
    {
        /// <summary>
        /// Name and Detail default to empty strings, so a row created without them never holds null
        /// text.
        /// </summary>
        public class DataItem
        {
            public string Name { get; set; } = string.Empty;

            public string Detail { get; set; } = string.Empty;

            public bool Flag { get; set; }
        }

        /// <summary>
        /// Builds a new list on every call, so a caller can change it without affecting later
        /// calls.
        /// </summary>
        public static IList<DataItem> GetData()
        {
            return new List<DataItem>
            {
                new DataItem
                {
                    Flag = true,
                    Name = Resources.DataProviders.Item1,
                    Detail = Resources.DataProviders.Detail
                },
                new DataItem
                {
                    Flag = true,
                    Name = Resources.DataProviders.Item2,
                    Detail = Resources.DataProviders.Detail
                },
                new DataItem
                {
                    Flag = false,
                    Name = Resources.DataProviders.Item3,
                    Detail = Resources.DataProviders.Detail
                }
            };
        }
    }
}
