using System;
using System.Collections.Generic;
using System.Linq;

namespace VObject
{
    /// <summary>
    /// Represents a collection of <c>Parameter</c> objects.
    /// </summary>
    public class ParameterCollection : List<Parameter>
    {
        /// <summary>
        /// Initializes a new instance of the ParameterCollection class.
        /// </summary>
        public ParameterCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ParameterCollection class with the specified values.
        /// </summary>
        /// <param name="parameters">Collection of <c>Parameter</c> objects.</param>
        public ParameterCollection(IEnumerable<Parameter> parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Remove all instances of a parameter with the specified name.
        /// </summary>
        /// <param name="name">Name of a parameter to remove.</param>
        /// <returns>Number of removed paraemeters.</returns>
        public int RemoveAll(string name)
        {
            int removed = 0;

            // Walking backwards keeps the indexes of unvisited items valid after each RemoveAt.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    RemoveAt(i);
                    removed++;
                }
            }

            return removed;
        }

        /// <summary>
        /// Return the first instance of a specified type of parameter.
        /// </summary>
        /// <typeparam name="T">Type of a <c>Parameter</c> instance to return.</typeparam>
        /// <returns>An instance of the specified type or null if there was none.</returns>
        public T Find<T>() where T : Parameter
        {
            // FirstOrDefault yields null when nothing matches, and the cast of null to T then
            // returns null.
            return (T)this.Where(item => item is T).FirstOrDefault();
        }

        /// <summary>
        /// Return the first instance of a specified type of parameter with the given parameter name.
        /// </summary>
        /// <typeparam name="T">Type of a <c>Parameter</c> instance to return.</typeparam>
        /// <param name="name">Name of a parameter to find.</param>
        /// <returns>An instance of the specified type or null if there was none.</returns>
        public T Find<T>(string name) where T : Parameter
        {
            // The name matches case-insensitively with ordinal rules.
            return (T)this.Where(item => item is T && item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
        }

        /// <summary>
        /// Replaced an existing parameter with the new one.
        /// </summary>
        /// <param name="name">Name of a parameter to be replaced.</param>
        /// <param name="parameter">Replacement <c>Parameter</c> object.</param>
        public void Replace(string name, Parameter parameter)
        {
            // Unlike PropertyCollection.Replace, the replacement is always appended at the end
            // rather than kept in the old position.
            RemoveAll(name);
            if (parameter != null)
            {
                Add(parameter);
            }
        }
    }
}
