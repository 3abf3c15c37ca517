using System.Linq;

namespace RenriVel.VObject.Properties
{
    /// <summary>
    /// Non well-known X-Property.
    /// </summary>
    /// <remarks>
    /// Non standard properties have a ‘X-’ prefix in their property names. 
    /// The value type can be set to any allowed value type.
    /// </remarks>
    public class XProperty : Property
    {
        /// <summary>
        /// Custom extension property that takes any value kind and any number of values.
        /// </summary>
        public XProperty(string name, Value[] values)
            : base(name, values)
        {
        }

        public XProperty(string name, ParameterCollection parameters, Value[] values)
            : base(name, parameters, values)
        {
        }

        public XProperty(string name, Value value)
            : base(name, value)
        {
        }

        public XProperty(string name, ParameterCollection parameters, Value value)
            : base(name, parameters, value)
        {
        }

        /// <summary>
        /// Accepts every value kind, so no check is made on values passed in.
        /// </summary>
        protected override bool IsAllowedValue(Value value)
        {
            return true;
        }

        /// <summary>
        /// Copies the parameter list into a new collection, while the Values array is passed on as
        /// it is.
        /// </summary>
        public override Property Clone() => new XProperty(Name, new ParameterCollection(from p in Parameters select p), Values);
    }
}
