/*
 * Nullability helpers: one only asserts non-null to the compiler, the other filters null items.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace RenriVel;

public static class NullabilityExtensions
{
	[return: NotNull]
	public static T EnsureNotNull<T>(this T obj)
	{
		return obj!;
	}

	public static IEnumerable<T> FilterNulls<T>(this IEnumerable<T?> col)
	{
		// Cast only retypes the already-filtered items; evaluation stays deferred.
		return col.Where(i => i is not null).Cast<T>();
	}
}
