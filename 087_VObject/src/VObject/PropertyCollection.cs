using System;
using System.Collections.Generic;
using System.Linq;

namespace VObject
{
    /// <summary>
    /// Represents a collection of <c>Property</c> objects.
    /// </summary>
    public class PropertyCollection : List<Property>
    {
        /// <summary>
        /// Initializes a new instance of the PropertyCollection class.
        /// </summary>
        public PropertyCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PropertyCollection class with the specified values.
        /// </summary>
        /// <param name="properties">Collection of <c>Property</c> objects.</param>
        public PropertyCollection(IEnumerable<Property> properties)
            : base(properties)
        {
        }

        /// <summary>
        /// Removes all instances of a property with the specified name.
        /// </summary>
        /// <param name="name">Name of a property to remove.</param>
        /// <returns>The number of removed properties.</returns>
        public int RemoveAll(string name)
        {
            int removed = 0;

            // Walking backwards keeps the indexes of unvisited items valid after each RemoveAt.
            for (int i = Count - 1; i >= 0; i--)
            {
                // Names match case-insensitively with ordinal rules.
                if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    RemoveAt(i);
                    removed++;
                }
            }

            return removed;
        }

        /// <summary>
        /// Return the first instance of a specified type of property.
        /// </summary>
        /// <typeparam name="T">Type of a <c>Property</c> instance to return.</typeparam>
        /// <returns>An instance of the specified type or null if there was none.</returns>
        public T Find<T>() where T : Property
        {
            // Subclasses of T also match, so the first property assignable to T is returned.
            return this.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Return the first instance of a specified type of property with the given property name.
        /// </summary>
        /// <typeparam name="T">Type of a <c>Property</c> instance to return.</typeparam>
        /// <param name="name">Name of a property to find.</param>
        /// <returns>An instance of the specified type or null if there was none.</returns>
        public T Find<T>(string name) where T : Property
        {
            return this.OfType<T>().Where(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Finds all instances of a specified type of property.
        /// </summary>
        /// <typeparam name="T">Type of <c>Property</c> instance to find.</typeparam>
        /// <returns>A list of <c>Property</c> objects of the specified type.</returns>
        public IEnumerable<T> FindAll<T>() where T : Property
        {
            return this.OfType<T>();
        }

        /// <summary>
        /// Finds all instances of a specified type of property with the given property name.
        /// </summary>
        /// <typeparam name="T">Type of <c>Property</c> instance to find.</typeparam>
        /// <param name="name">Name of a property to find.</param>
        /// <returns>A list of <c>Property</c> objects of the specified type.</returns>
        public IEnumerable<T> FindAll<T>(string name) where T : Property
        {
            return this.OfType<T>().Where(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Replaced an existing property with the new one.
        /// </summary>
        /// <param name="name">Name of a property to be replaced.</param>
        /// <param name="property">Replacement <c>Property</c> object.</param>
        public void Replace(string name, Property property)
        {
            int index = -1;
            // Every match is removed; since the loop runs backwards, index ends at the lowest
            // matching position.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    RemoveAt(index = i);
                }
            }

            // A null replacement just removes all matches.
            if (property != null)
            {
                // The replacement takes the place of the first removed match, keeping the order;
                // with no match it is appended.
                if (index != -1)
                {
                    Insert(index, property);
                }
                else
                {
                    Add(property);
                }
            }
        }
    }
}
