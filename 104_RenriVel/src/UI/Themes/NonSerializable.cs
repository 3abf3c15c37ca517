/*
 * Parameterless marker attribute with no data, allowed on classes, structs, enums, interfaces,
 * properties and fields.
 */
using System;

namespace RenriVel.UI.Themes
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
	public class NonSerializable : Attribute
	{
		public NonSerializable()
		{
		}
	}
}
