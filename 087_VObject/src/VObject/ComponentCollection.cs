/*
 * Extends a list of components with lookups by runtime type and by case-insensitive name, plus
 * bulk removal by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VObject
{
    public class ComponentCollection : List<Component>
    {
        public T Find<T>() where T : Component
        {
            return this.OfType<T>().FirstOrDefault();
        }

        public int RemoveAll(string name)
        {
            int deleted = 0;
            // Iterates backwards so that RemoveAt does not shift indexes still to be visited. The
            // return value is the number removed, or 0 if none matched.
            for (int i = Count - 1; i >= 0; i--)
                if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                {
                    RemoveAt(i);
                    deleted++;
                }
            return deleted;
        }

        public T Find<T>(string name) where T : Component
        {
            // If the first name match is not a T, the result is null, even when a later item would
            // match.
            return this.Where(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() as T;
        }

        public IEnumerable<T> FindAll<T>() where T : Component
        {
            return this.OfType<T>();
        }
    }
}
