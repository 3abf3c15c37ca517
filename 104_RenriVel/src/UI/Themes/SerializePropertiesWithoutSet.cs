/*
 * Attribute for classes, structs, enums, interfaces and properties that holds one
 * PropertiesWithoutSetMapping value, which is NonPublicFieldIdenticallyNamed when the attribute is
 * built without an argument.
 */
using System;

namespace RenriVel.UI.Themes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Interface)]
	public class SerializePropertiesWithoutSet : Attribute
	{
		public PropertiesWithoutSetMapping Mapping;

		public SerializePropertiesWithoutSet()
		{
			Mapping = PropertiesWithoutSetMapping.NonPublicFieldIdenticallyNamed;
		}

		public SerializePropertiesWithoutSet(PropertiesWithoutSetMapping mapping)
		{
			Mapping = mapping;
		}
	}
}
