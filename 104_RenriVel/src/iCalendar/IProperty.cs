#region Usings

using System;

#endregion


namespace RenriVel.iCalendar {

    /// <summary>
    /// Represents a property object in the iCalendar component.
    /// </summary>
    public interface IProperty : ICloneable {

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string Name {
            get;
        }

        /// <summary>
        /// Gets a value collection of the property.
        /// </summary>
        ValueCollection Values {
            get;
        }

        /// <summary>
        /// Gets a parameter collection of the property.
        /// </summary>
        ParameterCollection Parameters {
            // Parameters and Values are composed together by Compose, so changes made through
            // either collection appear in the composed output.
            get;
        }

        /// <summary>
        /// Gets the name of the property with capitalized first letter.
        /// </summary>
        string CapitalizedName {
            get;
        }

        /// <summary>
        /// Composes a string in valid iCalendar format.
        /// </summary>
        /// <returns>Composed string.</returns>
        string Compose();

        /// <summary>
        /// Gets the estimated length of the composed string.
        /// </summary>
        /// <remarks>
        /// The lenght is estimated with precission of -8 characters.</remarks>
        int Length {
            // This is an estimate only, and the documented precision is within eight characters.
            // It suits sizing a buffer or planning line folding, but exact lengths need Compose.
            get;
        }
    }
}
