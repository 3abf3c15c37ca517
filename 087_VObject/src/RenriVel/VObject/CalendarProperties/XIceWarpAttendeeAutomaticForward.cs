/*
 * Builds integer properties named "X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD" on IntegerProperty, from
 * an int or an existing Value. Clone copies an instance through the Value overload.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents an IceWarp automatic attendee forward property.
    /// </summary>
    public class XIceWarpAttendeeAutomaticForward : IntegerProperty
    {
        /// <summary>
        /// Holds the same name that each constructor passes to the base.
        /// </summary>
        internal const string PropertyName = @"X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD";

        public XIceWarpAttendeeAutomaticForward(int value)
            : base(
                @"X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD",
                value
                )
        {
        }

        public XIceWarpAttendeeAutomaticForward(ParameterCollection parameters, int value)
            : base(
                @"X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD",
                parameters,
                value
                )
        {
        }

        /// <summary>
        /// Clone uses this overload to carry over the current value object.
        /// </summary>
        public XIceWarpAttendeeAutomaticForward(ParameterCollection parameters, Value value)
            : base(
                @"X-ICEWARP-ATTENDEE-AUTOMATIC-FORWARD",
                parameters,
                value
                )
        {
        }

        public override Property Clone()
        {
            // Builds a new ParameterCollection from Parameters so the copy does not share the
            // collection object.
            return new XIceWarpAttendeeAutomaticForward(
                new ParameterCollection(Parameters),
                Value
                );
        }
    }
}
