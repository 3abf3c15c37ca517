/*
 * Represents a VCALENDAR component that can be built empty with default version and product id,
 * built from an existing property collection, or parsed from text by a CalendarReader using
 * calendar property and parameter factories. Write and WriteXml pass the whole calendar to a text
 * or XML serializer. The typed properties read the first property of that type and, on set,
 * replace by property name. Time zones are stored as child components and matched by id.
 */
using System.IO;
using System.Xml;
using VObject.CalendarComponents;
using VObject.Properties;
using VObject.CalendarProperties;

namespace VObject
{
    public class Calendar : Component
    {
        public Calendar()
            : base("VCALENDAR")
        {
            Version = Version.TwoPointZero;
            ProductId = ProdId.RenriVelVObject;
        }

        public Calendar(PropertyCollection properties)
            : base("VCALENDAR", properties)
        {
        }

        public Calendar(TextReader reader)
            : base("VCALENDAR")
        {
            var parser = new CalendarReader(reader, new CalendarPropertyFactory(), new CalendarParameterFactory());
            // LoadCalendar fills this instance in place, after the base constructor has already
            // set the component name.
            parser.LoadCalendar(this);
        }

        protected override Component CloneComponent()
        {
            var calendar = new Calendar();
            // Removes the VERSION and PRODID added by the default constructor, so the clone starts
            // with no properties.
            calendar.Properties.Clear();

            return calendar;
        }

        public void Write(TextWriter writer)
        {
            var serializer = new CalendarWriter(writer);
            serializer.WriteCalendar(this);
        }

        public void WriteXml(TextWriter writer)
        {
            var serializer = new XmlCalendarWriter(writer);
            serializer.WriteCalendar(this);
        }

        public void WriteXml(XmlWriter writer)
        {
            var serializer = new XmlCalendarWriter(writer);
            serializer.WriteCalendar(this);
        }

        public ProdId ProductId 
        {
            get { return Properties.Find<ProdId>(); } 
            set { Properties.Replace("PRODID", value); } 
        }

        public Version Version 
        {
            get { return Properties.Find<Version>(); } 
            set { Properties.Replace("VERSION", value); } 
        }

        public Method Method 
        {
            get { return Properties.Find<Method>(); } 
            set { Properties.Replace("METHOD", value); } 
        }

        public TimeZone GetTimeZone(string tzId) {
            foreach(TimeZone tz in Components.FindAll<TimeZone>()) {
                // Ids are compared as strings with ordinal equality, and the first match is
                // returned.
                if ((string)tz.Id == tzId) {
                    return tz;
                }
            }
            return null;
        }

        public void AddTimeZone(TimeZone newTimeZone) {
            foreach(TimeZone tz in Components.FindAll<TimeZone>()) {
                // If a time zone with the same id already exists, the method does nothing, so
                // duplicates are not added.
                if ((string)tz.Id == (string)newTimeZone.Id) {
                    return;
                }
            }
            // New time zones go to the front of the child list.
            Components.Insert(0, newTimeZone);
        }
    }
}
