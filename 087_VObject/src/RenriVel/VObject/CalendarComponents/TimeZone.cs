/*
 * Models a VTIMEZONE component whose only typed accessor is its TZID, read by type with Find<TzId>
 * and written under the "TZID" name. CloneComponent yields a new TimeZone with no properties
 * passed in.
 */
using RenriVel.VObject;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.VObject.CalendarComponents
{
    public class TimeZone : Component
    {
        public TimeZone()
            : base("VTIMEZONE")
        {

        }

        public TimeZone(PropertyCollection properties)
            : base("VTIMEZONE", properties)
        {

        }

        protected override Component CloneComponent()
        {
            return new TimeZone();
        }

        public TzId Id
        {
            get => Properties.Find<TzId>();
            set => Properties.Replace("TZID", value);
        }
    }
}
