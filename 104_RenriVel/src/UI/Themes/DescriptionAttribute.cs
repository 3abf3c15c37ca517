using System;
using System.ComponentModel;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// An attribute used for characterizing the identifying names that are used in the color theme.
    /// </summary>
    public class DescriptionAttribute : System.Attribute
    {
        /// <summary>
        /// Gets or sets the string describing a color theme property.
        /// </summary>
        public string Description;

        /// <summary>
        /// Initializes the specified string attribute.
        /// </summary>
        /// <param name="description">The value of the attribute.</param>
        public DescriptionAttribute(string description)
        {
            // The description text is kept as given. A null or empty text is not checked here.
            this.Description = description;
        }
    }
}
