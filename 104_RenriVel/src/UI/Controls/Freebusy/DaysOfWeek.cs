/*
 * Day-set flags: each day is its own bit, from Sunday at 1 to Saturday at 64, so Monday | Friday
 * is 34.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Freebusy
{
    [Flags]
    public enum DaysOfWeek
    {
        None = 0,
        Sunday = 1 << 0,
        Monday = 1 << 1,
        Tuesday = 1 << 2,
        Wednesday = 1 << 3,
        Thursday = 1 << 4,
        Friday = 1 << 5,
        Saturday = 1 << 6
    }
}
