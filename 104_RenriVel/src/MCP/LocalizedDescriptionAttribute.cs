using System;

namespace RenriVel.MCP
{
	/// <summary>
	/// Marks a tool method, its parameters and its return value as described by an entry of the
	/// resource type TResource, named after the member.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Enum | AttributeTargets.Struct)]
	class LocalizedDescriptionAttribute<TResource> : Attribute
	{
	}

	/// <summary>
	/// Marks a tool parameter whose value the tool checks before it runs.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property)]
	class ValidationParameterAttribute : Attribute
	{
	}
}
