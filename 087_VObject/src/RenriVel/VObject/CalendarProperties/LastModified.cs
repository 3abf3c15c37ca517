using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a LAST-MODIFIED property.
    /// </summary>
    public class LastModified : UtcDateTimeProperty
    {
        /// <summary>
        /// Lets other code look up LAST-MODIFIED by name without repeating the literal.
        /// </summary>
        internal const string PropertyName = @"LAST-MODIFIED";

        /// <summary>
        /// Initializes a new instance of the <see cref="LastModified"/> class.
        /// </summary>
        /// <param name="dateTime">The last-modified time.</param>
        public LastModified(DateTime dateTime) : base(@"LAST-MODIFIED", dateTime)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LastModified"/> class.
        /// </summary>
        /// <param name="parameters">Parameters to assign to the property.</param>
        /// <param name="dateTime">The last-modified time.</param>
        public LastModified(ParameterCollection parameters, DateTime dateTime) : base(@"LAST-MODIFIED", parameters, dateTime)
        {
        }

        /// <summary>
        /// Used for parsed input; the UTC base class checks the value.
        /// </summary>
        public LastModified(ParameterCollection parameters, Value value) : base(@"LAST-MODIFIED", parameters, value)
        {
        }

        /// <summary>
        /// Only the parameter collection is copied; the value object is shared.
        /// </summary>
        public override Property Clone()
        {
            return new LastModified(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
