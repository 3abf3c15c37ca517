#region Usings

using System.Collections.Generic;

using RenriVel.Collections;

#endregion


namespace RenriVel.iCalendar {
    /// <summary>
    /// Represents a collection of <see cref="IValue"/>s.
    /// </summary>
    public interface IValueCollection : ICollection<IValue> {

        /// <summary>
        /// Composes a string in valid iCalendar format.
        /// </summary>
        /// <returns>Composed string.</returns>
        string Compose();
    }
}
