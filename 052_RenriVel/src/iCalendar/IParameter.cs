using System;
namespace RenriVel.iCalendar
{
    /// <summary>
    /// Represents a parameter.
    /// </summary>
    public interface IParameter : ICloneable
    {
        /// <summary>
        /// Gets the name of the parameter.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets a collection of values.
        /// </summary>
        ValueCollection Values { get; }

        /// <summary>
        /// Returns a string with data that can be saved.
        /// </summary>
        /// <returns></returns>
        string Compose();

        /// <summary>
        /// Gets the capitalized Name.
        /// </summary>
        string CapitalizedName { get; }
    }
}
