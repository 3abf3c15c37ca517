/*
 * Base for properties that hold several text values, storing each string as a Text value and
 * presenting them as a string array in the same order.
 */
using System.Collections.Generic;
using VObject.Values;

namespace VObject.Properties
{
    public class MultiTextProperty : Property
    {
        protected MultiTextProperty(string name, string[] text) : base(name, CreateValues(text))
        {
        }

        protected MultiTextProperty(string name, ParameterCollection parameters, string[] text) : base(name, parameters, CreateValues(text))
        {
        }

        protected MultiTextProperty(string name, ParameterCollection parameters, Value[] values) : base(name, parameters, values)
        {
        }

        /// <summary>
        /// A null element makes the Text constructor throw, so null strings never enter the list.
        /// </summary>
        private static Value[] CreateValues(string[] text)
        {
            var values = new List<Value>(text.Length);
            foreach (var value in text)
            {
                values.Add(new Text(value));
            }
            return values.ToArray();
        }

        protected override bool IsAllowedValue(Value value)
        {
            return value is Text;
        }

        /// <summary>
        /// Marks the property as multi-valued for the base class.
        /// </summary>
        protected override bool IsMultiValued
        {
            get
            {
                return true;
            }
        }

        public string[] Text
        {
            get
            {
                // Builds a fresh array on each read, so changing it does not alter the property
                // until it is assigned back through the setter.
                var texts = new List<string>(Values.Length);
                foreach (var value in Values)
                {
                    texts.Add(((Text)value).Value);
                }
                return texts.ToArray();
            }
            set
            {
                Values = CreateValues(value);
            }
        }
    }
}
