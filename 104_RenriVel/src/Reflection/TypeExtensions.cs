/*
 * Invokes a member by name only when GetMember finds a match under the same flags, and otherwise
 * returns null instead of throwing.
 */
using System;
using System.Reflection;

namespace RenriVel.Reflection
{
	public static class TypeExtensions
	{
		public static object InvokeMemberIfExists(this Type type, string name, BindingFlags invokeAttr, Binder binder, object target, object[] args)
		{
			if (type.GetMember(name, invokeAttr).Length != 0)
			{
				return type.InvokeMember(name, invokeAttr, binder, target, args);
			}
			return null;
		}
	}
}
