#region Usings

using System;

#endregion


namespace RenriVel.iCalendar {

    /// <summary>
    /// Represents a parameter object in the iCalendar component.
    /// </summary>
    public interface IParameter : ICloneable {

        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        string Name {
            // The name is kept as stored. CapitalizedName gives the form with its first letter
            // capitalized.
            get;
        }

        /// <summary>
        /// Gets a value collection of the parameter.
        /// </summary>
        ValueCollection Values {
            get;
        }

        /// <summary>
        /// Gets the name of the parameter with capitalized first letter.
        /// </summary>
        string CapitalizedName {
            // Only the first letter is changed, so the rest of the name keeps its stored casing.
            get;
        }

        /// <summary>
        /// Composes a string in valid iCalendar format.
        /// </summary>
        /// <returns>Composed string.</returns>
        string Compose();
    }
}
