// Typed reads of the stored properties of a folder or item (IDictionary<string, object>), as the protocol accounts
// and synchronizers call them: Properties.TryGetValue("uidNext", out long value).
using System.Collections.Generic;

namespace RenriVel.Protocols
{
    internal static class PropertiesExtensions
    {
        /// <summary>
        /// Gets the value stored under <paramref name="key"/> when it is there and of type <typeparamref name="T"/>.
        /// </summary>
        public static bool TryGetValue<T>(this IDictionary<string, object> properties, string key, out T value)
        {
            if (properties.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default!;
            return false;
        }
    }
}
