using System;

namespace RenriVel.VObject.Properties
{
    /// <summary>
    /// Defines a field of a date or date/time object that is always in UTC
    /// </summary>
    public abstract class UtcDateTimeProperty
        : DateTimeProperty
    {
        /// <summary>
        /// Kind Local or Unspecified is converted from local time; Kind Utc is kept as is.
        /// </summary>
        protected UtcDateTimeProperty(string name, System.DateTime time)
            : base(name, time.ToUniversalTime())
        { }

        protected UtcDateTimeProperty(string name, ParameterCollection parameters, System.DateTime value)
            : base(name, parameters, value.ToUniversalTime())
        { }

        /// <summary>
        /// The value is taken as given, with no UTC conversion and no time zone.
        /// </summary>
        protected UtcDateTimeProperty(string name, ParameterCollection parameters, Value value) :
            base(name, parameters, null, value) { }
    }
}
