/*
 * Variant of DateTimeProperty that converts System.DateTime arguments to UTC before storing them.
 */
using VObject.Values;

namespace VObject.Properties
{
    public class UtcDateTimeProperty : DateTimeProperty
    {
        /// <summary>
        /// ToUniversalTime leaves a Utc-kind value unchanged and treats an Unspecified-kind value
        /// as local time.
        /// </summary>
        protected UtcDateTimeProperty(string name, System.DateTime time) : base(name, time.ToUniversalTime())
        {
        }

        protected UtcDateTimeProperty(string name, ParameterCollection parameters, System.DateTime value) : base(name, parameters, value.ToUniversalTime())
        {
        }

        /// <summary>
        /// A ready Value is stored without any conversion.
        /// </summary>
        protected UtcDateTimeProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }
    }
}
