/*
 * Base for properties that hold one integer, stored as an Integer value, with implicit conversions
 * so the property can be used where int or int? is expected.
 */
using System.Diagnostics;
using VObject.Values;

namespace VObject.Properties
{
    /// <summary>
    /// The debugger shows the property name unquoted, followed by the current integer.
    /// </summary>
    [DebuggerDisplay("{name,nq} = {IntegerValue}")]
    public class IntegerProperty : Property
    {
        protected IntegerProperty(string name, int integerValue) : base(name, new Integer(integerValue))
        {
        }

        protected IntegerProperty(string name, ParameterCollection parameters, int integerValue) : base(name, parameters, new Integer(integerValue))
        {
        }

        protected IntegerProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        public static implicit operator int(IntegerProperty property)
        {
            // A missing property converts to 0, which cannot be told apart from a stored 0; the
            // int? conversion returns null instead.
            return property != null ? property.IntegerValue : 0;
        }

        public static implicit operator int?(IntegerProperty property)
        {
            return property != null ? (int?)property.IntegerValue : null;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Integer;
        }

        public int IntegerValue
        {
            set
            {
                Value = new Integer(value);
            }
            get
            {
                // The cast relies on IsAllowedValue admitting only Integer values.
                return ((Integer)Value).Value;
            }
        }
    }
}
