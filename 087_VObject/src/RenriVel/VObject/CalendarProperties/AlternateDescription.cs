/*
 * Models the X-ALT-DESC text property, which carries a plain-text alternate for a description.
 * Every constructor passes the shared PropertyName constant as the name.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// A Microsoft-defined property representing a plain-text alternate representation 
    /// for an HTML-enabled description property.
    /// https://msdn.microsoft.com/en-us/library/ee178699(v=exchg.80).aspx
    /// </summary>
    public class AlternateDescription : TextProperty
    {
        /// <summary>
        /// Internal, so code elsewhere in the assembly can refer to this property name through the
        /// same constant instead of repeating the literal.
        /// </summary>
        internal const string PropertyName = "X-ALT-DESC";

        public AlternateDescription(string description ) : base(PropertyName, description) { }
        public AlternateDescription(ParameterCollection parameters, string description) : base(PropertyName, parameters, description) { }
        public AlternateDescription(ParameterCollection parameters, Value value) : base(PropertyName, parameters, value) { }

        /// <summary>
        /// Copies into a new ParameterCollection and reuses the current Value.
        /// </summary>
        public override Property Clone()
        {
            return new AlternateDescription(new ParameterCollection(Parameters), Value);
        }
    }
}
