using System;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// Marks a window (a main, mail, event, contact or task window) that keeps the program running
    /// while it is open; the application context ends the program when the last one closes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class AppContextFormAttribute : Attribute
    {
    }
}
