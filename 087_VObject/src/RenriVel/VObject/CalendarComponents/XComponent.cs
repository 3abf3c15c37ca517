/*
 * Holds a component under any caller-given name; CloneComponent keeps that Name and creates a new
 * XComponent with no properties passed in.
 */
using RenriVel.VObject;

namespace RenriVel.VObject.CalendarComponents
{
    public class XComponent : Component
    {
        public XComponent(string name)
            : base(name)
        {

        }

        public XComponent(string name, PropertyCollection properties)
            : base(name, properties)
        {

        }

        protected override Component CloneComponent()
        {
            return new XComponent(Name);
        }
    }
}
