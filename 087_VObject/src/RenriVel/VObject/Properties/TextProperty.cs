using System;
using System.Diagnostics.CodeAnalysis;
using RenriVel.VObject.Values;

namespace RenriVel.VObject.Properties
{
    /// <summary>
    /// Single-value property whose equality and hash go by its text alone.
    /// </summary>
    public abstract class TextProperty
        : Property
    {
        protected TextProperty(string name, string text)
            : base(name, new Values.Text(text))
        { }

        protected TextProperty(string name, ParameterCollection parameters, string text)
            : base(name, parameters, new Values.Text(text))
        { }

        protected TextProperty(string name, ParameterCollection parameters, Value value)
            : base(name, parameters, value)
        { }

        /// <summary>
        /// Returns the text of the specified TextProperty, or null if the TextProperty is null.
        /// </summary>
        /// <param name="property">The TextProperty to convert to a string.</param>
        /// <returns>The value of the supplied TextProperty, or null if the supplied property is null.</returns>
        [return: NotNullIfNotNull("property")]
        public static implicit operator string?(TextProperty? property)
        {
            return property?.Text;
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Values.Text;
        }

        public string Text
        {
            // Throws InvalidCastException when the value is not Text.
            get { return ((Values.Text)Value).Value; }
            set { Value = new Values.Text(value); }
        }

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Two text properties with the same text are equal whatever their names or parameters.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is TextProperty rhs)
                return Text.Equals(rhs.Text);
            // Non-text arguments fall back to the base comparison.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Matches Equals by hashing the same text.
            return Text.GetHashCode();
        }
    }
}
