/*
 * Models the STANDARD observance of a time zone by fixing its component name for
 * ObservanceComponent; CloneComponent supplies a new Standard built without properties.
 */
using RenriVel.VObject;

namespace RenriVel.VObject.CalendarComponents
{
    public class Standard : ObservanceComponent
    {
        public Standard()
            : base("STANDARD")
        {

        }

        public Standard(PropertyCollection properties)
            : base("STANDARD", properties)
        {

        }

        protected override Component CloneComponent()
        {
            return new Standard();
        }
    }
}
