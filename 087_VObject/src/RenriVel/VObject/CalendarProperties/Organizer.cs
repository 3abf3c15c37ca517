/*
 * Builds ORGANIZER properties on CalAddressProperty under the fixed name "ORGANIZER", from a Uri
 * address or an existing Value.
 */
using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an ORGANIZER property.
    /// </summary>
    public class Organizer : CalAddressProperty
    {
        public Organizer(Uri address)
            : base(
                @"ORGANIZER",
                address
                )
        {
        }

        public Organizer(ParameterCollection parameters, Uri address)
            : base(
                @"ORGANIZER",
                parameters,
                address
                )
        {
        }

        /// <summary>
        /// Clone uses this overload to carry the current value object over unchanged.
        /// </summary>
        public Organizer(ParameterCollection parameters, Value value)
            : base(
                @"ORGANIZER",
                parameters,
                value
                )
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters so the copy does not share the
            // collection object.
            return new Organizer(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
