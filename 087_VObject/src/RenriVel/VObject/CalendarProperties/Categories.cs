/*
 * Models the CATEGORIES calendar property, which uses MultiTextProperty to hold several text
 * values in one property.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;
using RenriVel.VObject.SharedParameters;

namespace RenriVel.VObject.CalendarProperties
{
    // http://tools.ietf.org/html/rfc5545#section-3.8.1.2
    public class Categories : MultiTextProperty
    {
        /// <summary>
        /// Holds the same text that the constructors pass as a literal, so the two must be changed
        /// together.
        /// </summary>
        internal const string PropertyName = "CATEGORIES";

        public Categories(string[] categories) : base("CATEGORIES", categories) { }
        public Categories(ParameterCollection parameters, string[] categories) : base("CATEGORIES", parameters, categories) { }
        public Categories(ParameterCollection parameters, Value[] values) : base("CATEGORIES", parameters, values) { }

        /// <summary>
        /// Passes the current Values array along with a new ParameterCollection.
        /// </summary>
        public override Property Clone()
        {
            return new Categories(new ParameterCollection(Parameters), Values);
        }
    }
}
