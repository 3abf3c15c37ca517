/*
 * Declares the attribute that the C# compiler uses to mark extension methods.
 */
namespace System.Runtime.CompilerServices
{
	using System;

	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Assembly)]
	public sealed class ExtensionAttribute : Attribute
	{
	}
}
