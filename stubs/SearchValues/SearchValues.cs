// Stand-in for System.Buffers.SearchValues<T> of .NET 8+, which neither net48 nor the Polyfill
// package supplies: a set of values answering Contains, backed by a HashSet.
using System.Collections.Generic;

namespace System.Buffers
{
	public class SearchValues<T> where T : IEquatable<T>
	{
		private readonly HashSet<T> values;

		internal SearchValues(IEnumerable<T> values, IEqualityComparer<T>? comparer = null)
		{
			this.values = new HashSet<T>(values, comparer ?? EqualityComparer<T>.Default);
		}

		public bool Contains(T value) => values.Contains(value);
	}
}
