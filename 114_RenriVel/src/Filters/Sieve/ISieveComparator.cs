/*
 * Comparison, matching and containment checks between a Sieve value and a key.
 */
namespace RenriVel.Filters.Sieve
{
	internal interface ISieveComparator
	{
		public int Compare(string value, string key);
		public bool Matches(string value, string key);
		public bool Contains(string value, string key);
	}
}
