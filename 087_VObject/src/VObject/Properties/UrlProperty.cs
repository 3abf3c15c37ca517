/*
 * Base for properties holding a single VObject.Values.Uri value, exposed both as a string through
 * UriValue and as a System.Uri through Address. Either setter replaces the value with a new
 * wrapper.
 */
using System;
using VObject.Values;

namespace VObject.Properties
{
	public class UrlProperty : Property
	{
		/// <summary>
		/// Both System and VObject.Values define Uri, so each use is fully qualified to pick the
		/// right type.
		/// </summary>
		protected UrlProperty(string name, System.Uri uri) : base(name, new VObject.Values.Uri(uri)) {}
		protected UrlProperty(string name, string uri) : base(name, new VObject.Values.Uri(uri)) {}
		protected UrlProperty(string name, ParameterCollection parameters, System.Uri uri) : base(name, parameters, new VObject.Values.Uri(uri)) {}
		protected UrlProperty(string name, ParameterCollection parameters, string uri) : base(name, parameters, new VObject.Values.Uri(uri)) {}
		protected UrlProperty(string name, ParameterCollection parameters, Value value) : base(name, parameters, value) {}
		
		/// <summary>
		/// A null property converts to a null System.Uri instead of throwing.
		/// </summary>
		public static implicit operator System.Uri(UrlProperty property)
		{
			return property != null ? property.Address : null;
		}
		
		protected override bool IsAllowedValue(Value value)
		{
			return value is VObject.Values.Uri;
		}

		public string UriValue
		{
			get
			{
				return ((VObject.Values.Uri)Value).Value;
			}
			set
			{
				Value = new VObject.Values.Uri(value);
			}
		}

		public System.Uri Address
		{
			get
			{
				return ((VObject.Values.Uri)Value).Address;
			}
			set
			{
				Value = new VObject.Values.Uri(value);
			}
		}
	}
}
