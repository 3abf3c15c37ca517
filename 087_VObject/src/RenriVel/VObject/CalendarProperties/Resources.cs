/*
 * Builds RESOURCES properties on MultiTextProperty under the fixed name "RESOURCES", from a string
 * array or a Value array. No count check is made in this class.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CalendarProperties
{
    /// <summary>
    /// Represents a RESOURCES property.
    /// </summary>
    public class Resources : MultiTextProperty
    {
        public Resources(string[] resources)
            : base(@"RESOURCES", resources)
        {
        }

        public Resources(ParameterCollection parameters, string[] resources)
            : base(@"RESOURCES", parameters, resources)
        {
        }

        public Resources(ParameterCollection parameters, Value[] values)
            : base(@"RESOURCES", parameters, values)
        {
        }

        public override Property Clone()
        {
            // Passes the current Values array and a new parameter collection.
            return new Resources(
                new ParameterCollection(Parameters),
                Values
                );
        }
    }
}
