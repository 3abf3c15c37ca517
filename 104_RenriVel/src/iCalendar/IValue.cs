#region Usings

using System;

#endregion


namespace RenriVel.iCalendar {

    /// <summary>
    /// Represents a single value.
    /// </summary>
    public interface IValue : ICloneable {

        /// <summary>
        /// Gets or sets a string representing the data of the value.
        /// </summary>
        string Data {
            // The raw data is stored unescaped, and Compose produces the iCalendar text form.
            // Setting Data replaces the whole value.
            get;
            set;
        }

        /// <summary>
        /// Composes a string in valid iCalendar format.
        /// </summary>
        /// <returns>Composed string.</returns>
        string Compose();
    }
}
