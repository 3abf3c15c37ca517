using System;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties
{
    /// <summary>
    /// Declared multi-valued, but the accessor reads and writes only the single Value.
    /// </summary>
    public abstract class StructuredTextProperty
        : Property
    {
        protected StructuredTextProperty(string name, string[][] text)
            : base(name, new StructuredText(text))
        {
        }

        protected StructuredTextProperty(string name, ParameterCollection parameters, string[][] text)
            : base(name, parameters, new StructuredText(text))
        {
        }

        protected StructuredTextProperty(string name, ParameterCollection parameters, Value[] values) :
            base(name, parameters, values) { }

        protected override bool IsAllowedValue(Value value)
        {
            return value is StructuredText;
        }

        protected override bool IsMultiValued => true;

        /// <summary>
        /// Gets or sets the text value for the property.
        /// </summary>
        /// <remarks>
        /// If this property is not a text and is non-null, a <see cref="System.InvalidCastException"/>
        /// exception will be thrown.
        /// </remarks>
        public string[][] StructuredText
        {
            // Throws InvalidCastException when the value is not StructuredText.
            get { return ((Values.StructuredText)Value).Value; }
            set { Value = new Values.StructuredText(value); }
        }
    }
}
