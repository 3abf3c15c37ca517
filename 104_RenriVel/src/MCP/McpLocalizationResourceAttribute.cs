/*
 * Declares attributes that attach localization data to classes and methods. They hold no logic:
 * each title or description attribute only keeps the resource name passed to its constructor, and
 * each generic variant also carries a resource type as its type argument.
 */
using System;

namespace RenriVel.MCP
{
	/// <summary>
	/// Can be applied once per class, and carries nothing but its type argument.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	class McpLocalizationResourceAttribute<TResource> : Attribute
	{
	}
	
	[AttributeUsage(AttributeTargets.Method)]
	class McpLocalizedTitleAttribute : Attribute
	{
		public string ResourceName { get; }

		public McpLocalizedTitleAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}
	}

	/// <summary>
	/// The generic form can share the name of the non-generic one because the two differ in
	/// type-parameter count.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	class McpLocalizedTitleAttribute<TResource> : Attribute
	{
		public string ResourceName { get; }
		public McpLocalizedTitleAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	class McpLocalizedUserDescriptionAttribute : Attribute
	{
		public string ResourceName { get; }

		public McpLocalizedUserDescriptionAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	class McpLocalizedUserDescriptionAttribute<TResource> : Attribute
	{
		public string ResourceName { get; }

		public McpLocalizedUserDescriptionAttribute(string resourceName)
		{
			this.ResourceName = resourceName;
		}
	}
}
