/*
 * Builds SUMMARY text properties under the fixed name "SUMMARY" from a string or an existing
 * Value. Clone copies an instance with a new parameter collection.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a SUMMARY property.
    /// </summary>
    public class Summary : TextProperty
    {
        /// <summary>
        /// Holds the same text that each constructor passes to the base.
        /// </summary>
        internal const string PropertyName = @"SUMMARY";

        public Summary(string summary)
            : base(@"SUMMARY", summary)
        {
        }

        public Summary(ParameterCollection parameters, string summary)
            : base(@"SUMMARY", parameters, summary)
        {
        }

        public Summary(ParameterCollection parameters, Value value)
            : base(@"SUMMARY", parameters, value)
        {
        }

        public override Property Clone()
        {
            return new Summary(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
