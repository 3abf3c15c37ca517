/*
 * Models the CREATED calendar property as a UtcDateTimeProperty, built from a DateTime or an
 * existing Value.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // http://tools.ietf.org/html/rfc5545#section-3.8.7.1
    public class Created : UtcDateTimeProperty
    {
        /// <summary>
        /// Internal name constant that holds the same text the constructors pass as a literal.
        /// </summary>
        internal const string PropertyName = "CREATED";

        public Created(DateTime dateTime) : base("CREATED", dateTime) { }
        public Created(ParameterCollection parameters, DateTime dateTime) : base("CREATED", parameters, dateTime) { }
        public Created(ParameterCollection parameters, Value value) : base("CREATED", parameters, value) { }

        /// <summary>
        /// Copies into a fresh ParameterCollection and reuses Value.
        /// </summary>
        public override Property Clone()
        {
            return new Created(new ParameterCollection(Parameters), Value);
        }
    }
}
