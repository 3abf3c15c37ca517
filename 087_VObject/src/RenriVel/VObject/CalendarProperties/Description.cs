/*
 * Models the DESCRIPTION calendar property as text. The three constructors differ only in whether
 * parameters or a ready Value are supplied.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // http://tools.ietf.org/html/rfc5545#section-3.8.1.5
    public class Description : TextProperty
    {
        /// <summary>
        /// Internal constant with the same text the constructors use as a literal, so code in the
        /// assembly can match this property by name.
        /// </summary>
        internal const string PropertyName = "DESCRIPTION";

        public Description(string description) : base("DESCRIPTION", description) { }
        public Description(ParameterCollection parameters, string description) : base("DESCRIPTION", parameters, description) { }
        public Description(ParameterCollection parameters, Value value) : base("DESCRIPTION", parameters, value) { }

        public override Property Clone()
        {
            return new Description(new ParameterCollection(Parameters), Value);
        }
    }
}
