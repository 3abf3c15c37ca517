/*
 * Base for properties holding a single Text value, exposed as a string through Text and through an
 * implicit conversion that maps null to null.
 */
using System;
using VObject.Values;

namespace VObject.Properties
{
	public class TextProperty : Property
	{
		protected TextProperty(string name, string text) : base(name, new Text(text)) {}
		protected TextProperty(string name, ParameterCollection parameters, string text) : base(name, parameters, new Text(text)) {}
		protected TextProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value) {}
		
		public static implicit operator string(TextProperty property)
		{
			return property != null ? property.Text : null;
		}
		
		protected override bool IsAllowedValue(Value value)
		{
			return value is Text;
		}
		
		public string Text
		{
			get
			{
				return ((Text)Value).Value;
			}
			set
			{
				Value = new Text(value);
			}
		}
		
		public override string ToString()
		{
		    return Text;
		}
		
		/// <summary>
		/// Two text properties are equal when their strings match, regardless of name or
		/// parameters; GetHashCode hashes the same string so the two stay consistent.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is TextProperty)
			{
				return Text.Equals(((TextProperty)obj).Text);
			}
			
			return base.Equals(obj);
		}
		
		public override int GetHashCode()
		{
			return Text.GetHashCode();
		}
	}
}
