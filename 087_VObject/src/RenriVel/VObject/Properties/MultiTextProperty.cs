/*
 * Abstract base for properties that hold a list of Values.Text entries. String arrays are wrapped
 * one by one in CreateValues, and the Text property unwraps them again in the same order.
 */
using System.Collections.Generic;

namespace RenriVel.VObject.Properties
{
    public abstract class MultiTextProperty
        : Property
    {
        protected MultiTextProperty(string name, string[] text)
            : base(name, CreateValues(text))
        { }

        protected MultiTextProperty(string name, ParameterCollection parameters, string[] text)
            : base(name, parameters, CreateValues(text))
        { }

        protected MultiTextProperty(string name, ParameterCollection parameters, Value[] values)
            : base(name, parameters, values)
        { }

        /// <summary>
        /// An empty array yields no values. A null array throws NullReferenceException at
        /// text.Length, and a null element makes the Text constructor throw ArgumentNullException.
        /// </summary>
        private static Value[] CreateValues(string[] text)
        {
            List<Value> values = new List<Value>(text.Length);
            foreach (string t in text)
            {
                values.Add(new Values.Text(t));
            }
            return values.ToArray();
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Values.Text;
        }

        protected override bool IsMultiValued => true;
        
        /// <summary>
        /// Gets or sets the text value for the property.
        /// </summary>
        /// <remarks>
        /// If this property is not a text and is non-null, a <see cref="System.InvalidCastException"/>
        /// exception will be thrown.
        /// </remarks>
        public string[] Text
        {
            get
            {
                List<string> text = new List<string>(Values.Length);
                foreach (Value v in Values)
                {
                    // The cast throws InvalidCastException if any stored value is not Values.Text.
                    text.Add(((Values.Text)v).Value);
                }
                return text.ToArray();
            }
            // The null-forgiving operator only silences the compiler; a null array still fails
            // inside CreateValues.
            set => Values = CreateValues(value!);
        }
    }
}
