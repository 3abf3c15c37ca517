/*
 * Models the COMPLETED calendar property as a UtcDateTimeProperty. It takes a DateTime or an
 * already parsed Value and leaves all date handling to the base class.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.2.1
    public class Completed : UtcDateTimeProperty
    {
        public Completed(DateTime dateTime) : base("COMPLETED", dateTime) { }
        public Completed(ParameterCollection parameters, DateTime dateTime) : base("COMPLETED", parameters, dateTime) { }
        public Completed(ParameterCollection parameters, Value value) : base("COMPLETED", parameters, value) { }

        /// <summary>
        /// Builds the copy from a new ParameterCollection made from Parameters, plus the current
        /// Value.
        /// </summary>
        public override Property Clone()
        {
            return new Completed(new ParameterCollection(Parameters), Value);
        }
    }
}
