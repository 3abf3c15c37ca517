/*
 * Models the COMMENT calendar property as free text. The name is fixed, and each constructor
 * passes its string, parameters or Value to TextProperty.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // RFC 5545: https://tools.ietf.org/html/rfc5545#section-3.8.1.4
    public class Comment : TextProperty
    {
        public Comment(string comment) : base("COMMENT", comment) { }
        public Comment(ParameterCollection parameters, string comment) : base("COMMENT", parameters, comment) { }
        public Comment(ParameterCollection parameters, Value value) : base("COMMENT", parameters, value) { }

        /// <summary>
        /// The copy shares no ParameterCollection object with this instance, but it reuses the
        /// current Value.
        /// </summary>
        public override Property Clone()
        {
            return new Comment(new ParameterCollection(Parameters), Value);
        }
    }
}
