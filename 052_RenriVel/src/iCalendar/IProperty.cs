using System;
namespace RenriVel.iCalendar
{
  /// <summary>
    /// Represents a property.
    /// </summary>
    public interface IProperty : ICloneable
    {
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets a collection of values.
        /// </summary>
        ValueCollection Values { get; }
        /// <summary>
        /// Gets a collection of parameters.
        /// </summary>
        ParameterCollection Parameters { get; }

        /// <summary>
        /// Gets the capitalized Name.
        /// </summary>
        string CapitalizedName { get; }

        /// <summary>
        /// Returns a string with the content that could be saved into a file.
        /// </summary>
        /// <returns>A string with data that can be saved.</returns>
        string Compose();

        /// <summary>
        /// Gets the calculated length of the composed property.
        /// </summary>
        int Length { get; }
    }
}
