/*
 * Builds DTSTAMP properties on UtcDateTimeProperty under the fixed name "DTSTAMP". Clone rebuilds
 * one from a new parameter collection and the current Value.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a DTSTAMP property.
    /// </summary>
    public class DtStamp : UtcDateTimeProperty
    {
        /// <summary>
        /// Holds the same text that each constructor passes to the base.
        /// </summary>
        internal const string PropertyName = @"DTSTAMP";

        public DtStamp(DateTime dateTime) : base(@"DTSTAMP", dateTime)
        {
        }

        public DtStamp(ParameterCollection parameters, DateTime dateTime) : base(@"DTSTAMP", parameters, dateTime)
        {
        }

        public DtStamp(ParameterCollection parameters, Value value) : base(@"DTSTAMP", parameters, value)
        {
        }

        public override Property Clone()
        {
            return new DtStamp(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
