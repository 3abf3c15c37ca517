/*
 * Builds RELATED-TO text properties under the fixed name "RELATED-TO". The RELTYPE parameter is
 * exposed as Type, read with Parameters.Find and written with Parameters.Replace.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a RELATED-TO property.
    /// </summary>
    public class RelatedTo : TextProperty
    {
        public RelatedTo(string value)
            : base(@"RELATED-TO", value)
        {
        }

        public RelatedTo(ParameterCollection parameters, string value)
            : base(@"RELATED-TO", parameters, value)
        {
        }

        public RelatedTo(ParameterCollection parameters, Value value)
            : base(@"RELATED-TO", parameters, value)
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters, so any RELTYPE parameter comes
            // along to the copy without sharing the collection object.
            return new RelatedTo(
                new ParameterCollection(Parameters),
                Value
                );
        }

        /// <summary>
        /// Gets or sets the RELTYPE parameter.
        /// </summary>
        public RelType Type
        {
            get
            {
                return Parameters.Find<RelType>(@"RELTYPE");
            }

            set
            {
                // Replaces the RELTYPE entry under the same name that the getter looks up.
                Parameters.Replace(@"RELTYPE", value);
            }
        }
    }
}
