namespace RenriVel.VObject.SharedParameters
{
    /// <summary>
    /// Non well-known X-Property.
    /// </summary>
    /// <remarks>
    /// Non standard properties have a ‘X-’ prefix in their property names.
    /// The value type can be set to any allowed value type.
    /// </remarks>
    public class XParameter : MultiValueParameter
    {
        /// <summary>
        /// Creates a parameter with no values, whose Value is therefore an empty string.
        /// </summary>
        public XParameter(string name) :
            base(name, new string[0]) { }

        /// <summary>
        /// A null value is kept as a one-element list, which Value still reports as an empty
        /// string.
        /// </summary>
        public XParameter(string name, string value) :
            base(name, new[] {value}) {}
        
        public XParameter(string name, string[] values) :
            base(name, values) {}
    }
}
