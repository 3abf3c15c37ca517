/*
 * Base for properties whose only permitted value type is StructuredText, a jagged string array. It
 * marks itself multi-valued and exposes the array through the StructuredText property.
 */
using VObject.Values;

namespace VObject.Properties
{
	public class StructuredTextProperty : Property
	{
		protected StructuredTextProperty(string name, string[][] text) : base(name, new StructuredText(text)) { }
		protected StructuredTextProperty(string name, ParameterCollection parameters, string[][] text) : base(name, parameters, new StructuredText(text)) { }
		protected StructuredTextProperty(string name, ParameterCollection parameters, params Value[] values) : base(name, parameters, values) { }

		protected override bool IsAllowedValue(Value value)
		{
			return value is StructuredText;
		}

		protected override bool IsMultiValued
		{
			get
			{
				return true;
			}
		}

		public string[][]     StructuredText
		{
			get
			{
				return ((StructuredText)Value).Value;
			}
			set
			{
				// Setting the property replaces the value with a new StructuredText wrapper.
				Value = new StructuredText(value);
			}
		}
	}
}
