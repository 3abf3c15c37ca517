/*
 * Builds UID text properties on TextProperty under the fixed name "UID", from an identifier string
 * or an existing Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a UID property.
    /// </summary>
    public class Uid : TextProperty
    {
        /// <summary>
        /// Holds the same text that each constructor passes to the base.
        /// </summary>
        internal const string PropertyName = @"UID";

        public Uid(string uniqueId) : base(@"UID", uniqueId)
        {
        }

        public Uid(ParameterCollection parameters, string uniqueId)
            : base(@"UID", parameters, uniqueId)
        {
        }

        public Uid(ParameterCollection parameters, Value value)
            : base(@"UID", parameters, value)
        {
        }

        public override Property Clone()
        {
            return new Uid(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
