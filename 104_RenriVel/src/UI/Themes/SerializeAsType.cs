using System;

namespace RenriVel.UI.Themes
{
	/// <summary>
	/// Serializes the marked member as TargetType instead of its declared type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface)]
	public class SerializeAsType : Attribute
	{
		/// <summary>
		/// public type of the object serialized/deserialized in place of the field
		/// </summary>
		public readonly Type TargetType;

		public SerializeAsType(Type targetType)
		{
			TargetType = targetType;
		}
	}
}
