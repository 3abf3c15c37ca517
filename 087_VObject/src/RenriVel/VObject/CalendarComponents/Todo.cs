using RenriVel.VObject;
using RenriVel.VObject.CalendarProperties;

namespace RenriVel.VObject.CalendarComponents
{
    /// <summary>
    /// VTODO adds task-only fields (due date, percent complete, completion time) to the shared
    /// scheduling properties.
    /// </summary>
    public class Todo : ScheduleComponent
    {
        public Todo()
            : base("VTODO")
        {

        }

        public Todo(PropertyCollection properties)
            : base("VTODO", properties)
        {

        }

        /// <summary>
        /// Returns an empty VTODO; the base clone copies the content.
        /// </summary>
        protected override Component CloneComponent()
        {
            return new Todo();
        }

        public Due Due
        {
            get => Properties.Find<Due>();
            set => Properties.Replace("DUE", value);
        }

        /// <summary>
        /// Per iCalendar this is an integer from 0 to 100; this setter does not enforce the range.
        /// </summary>
        public PercentComplete PercentComplete
        {
            get => Properties.Find<PercentComplete>();
            set => Properties.Replace("PERCENT-COMPLETE", value);
        }

        public Completed Completed
        {
            get => Properties.Find<Completed>();
            set => Properties.Replace("COMPLETED", value);
        }
    }
}
