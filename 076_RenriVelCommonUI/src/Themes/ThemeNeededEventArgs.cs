/*
 * Event data carrying a settable theme for handlers to provide.
 */
using System;
namespace RenriVel.Common.UI.Themes
{
    public class ThemeNeededEventArgs : EventArgs
    {
        public IColorTheme Theme { get; set; }
    }
}
