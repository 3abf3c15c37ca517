/*
 * Abstract base for properties whose value is either a URI or a block of binary data, chosen by
 * which constructor overload is called.
 */
using System;

namespace RenriVel.VObject.Properties
{
    public abstract class UrlOrBinaryProperty
        : Property
    {
        /// <summary>
        /// A null Uri makes the Values.Uri constructor throw ArgumentNullException.
        /// </summary>
        public UrlOrBinaryProperty(string name, Uri value)
            : base(name, new Values.Uri(value))
        { }

        public UrlOrBinaryProperty(string name, byte[] value)
            : base(name, new Values.Binary(value))
        { }

        public UrlOrBinaryProperty(string name, ParameterCollection parameters, Uri value)
            : base(name, parameters, new Values.Uri(value))
        { }

        public UrlOrBinaryProperty(string name, ParameterCollection parameters, byte[] value)
            : base(name, parameters, new Values.Binary(value))
        { }

        public UrlOrBinaryProperty(string name, ParameterCollection parameters, Value value) 
            : base(name, parameters, value) 
        { }

        /// <summary>
        /// Both value types pass, and nothing here tells which one is stored, so callers test the
        /// type of Value.
        /// </summary>
        protected override bool IsAllowedValue(Value value)
        {
            return value is Values.Uri || value is Values.Binary;
        }
    }
}
