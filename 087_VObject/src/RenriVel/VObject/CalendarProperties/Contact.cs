/*
 * Models the CONTACT calendar property as text; the constructors fix the name and hand the string,
 * parameters or Value to TextProperty.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.4.2
    public class Contact : TextProperty
    {
        public Contact(string contact) : base("CONTACT", contact) { }
        public Contact(ParameterCollection parameters, string contact) : base("CONTACT", parameters, contact) { }
        public Contact(ParameterCollection parameters, Value value) : base("CONTACT", parameters, value) { }

        /// <summary>
        /// Creates a new ParameterCollection from Parameters, so edits to the clone's parameters go
        /// to a different collection object.
        /// </summary>
        public override Property Clone()
        {
            return new Contact(new ParameterCollection(Parameters), Value);
        }
    }
}
