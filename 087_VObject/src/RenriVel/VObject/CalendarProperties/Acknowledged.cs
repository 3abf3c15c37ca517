/*
 * Models the ACKNOWLEDGED calendar property as a UtcDateTimeProperty. The property name is fixed,
 * and each constructor passes its DateTime, parameters or ready Value to the base.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    public class Acknowledged : UtcDateTimeProperty
    {
        public Acknowledged(DateTime dateTime) : base("ACKNOWLEDGED", dateTime) { }
        public Acknowledged(ParameterCollection parameters, DateTime dateTime) : base("ACKNOWLEDGED", parameters, dateTime) { }
        public Acknowledged(ParameterCollection parameters, Value value) : base("ACKNOWLEDGED", parameters, value) { }

        /// <summary>
        /// Builds a new ParameterCollection from Parameters, so the copy does not share this
        /// instance's collection object.
        /// </summary>
        public override Property Clone()
        {
            return new Acknowledged(new ParameterCollection(Parameters), Value);
        }
    }
}
