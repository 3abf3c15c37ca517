/*
 * Property whose single value is either a URI reference or inline binary data. Each constructor
 * picks the value kind from its argument type, and IsAllowedValue admits only those two kinds.
 */
using System;
using VObject.Values;

namespace VObject.Properties
{
    public class UrlOrBinaryProperty : Property
    {
        /// <summary>
        /// A null Uri is rejected by the constructor of the Uri value.
        /// </summary>
        public UrlOrBinaryProperty(string name, System.Uri value) : base(name, new VObject.Values.Uri(value))
        {
        }

        public UrlOrBinaryProperty(string name, byte[] value) : base(name, new Binary(value))
        {
        }

        public UrlOrBinaryProperty(string name, ParameterCollection parameters, System.Uri value) : base(name, parameters, new VObject.Values.Uri(value))
        {
        }

        public UrlOrBinaryProperty(string name, ParameterCollection parameters, byte[] value) : base(name, parameters, new Binary(value))
        {
        }

        /// <summary>
        /// A ready Value is accepted only if IsAllowedValue finds it is a Uri or Binary value.
        /// </summary>
        public UrlOrBinaryProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value)
        {
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is VObject.Values.Uri || value is Binary;
        }
    }
}
