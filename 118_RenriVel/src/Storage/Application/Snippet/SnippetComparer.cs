/*
 * Orders snippets with higher Priority first, then by Name using the current culture, and places
 * null snippets last. Instance is a shared, stateless comparer.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Application.Snippet;

public class SnippetComparer : IComparer<Snippet>
{
	public static SnippetComparer Instance { get; } = new SnippetComparer();

	public int Compare(Snippet? x, Snippet? y)
	{
		if (x == y)
		{
			return 0;
		}
		if (y == null)
		{
			return -1;
		}
		if (x == null)
		{
			return 1;
		}
		if (x.Priority != y.Priority)
		{
			return y.Priority.CompareTo(x.Priority);
		}

		return string.Compare(x.Name, y.Name, StringComparison.CurrentCulture);
	}
}
