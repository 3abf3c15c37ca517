using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import.Version6.SearchFolder;

/// <summary>
/// Represents a boolean combination of queries.
/// </summary>
[Serializable]
public class BooleanQuery : QueryCondition
{
	/// <summary>
	/// Holds conditions combined either all-must-match or any-may-match, depending on matchBoth.
	/// </summary>
	private List<QueryCondition> queries;
	private bool matchBoth;

	/// <summary>
	/// Gets the combined queries.
	/// </summary>
	public List<QueryCondition> Queries
	{
		get { return queries; }
	}

	/// <summary>
	/// Gets whether both queries need to match.
	/// </summary>
	public bool MatchBoth
	{
		get { return matchBoth; }
	}

	/// <summary>
	/// Instantiates a new <see cref="BooleanQuery"/> object.
	/// </summary>
	public BooleanQuery(bool matchBoth, List<QueryCondition> queries)
	{
		this.matchBoth = matchBoth;
		this.queries = queries;
	}

	/// <summary>
	/// Instantiates a new <see cref="BooleanQuery"/> object.
	/// </summary>
	public BooleanQuery(bool matchBoth, params QueryCondition[] queries)
	{
		this.matchBoth = matchBoth;
		// The array is copied into a new list, so later changes to the caller's array do not
		// affect this query.
		this.queries = [.. queries];
	}

	/// <inheritdoc />
	public override int GetHashCode()
	{
		// XOR ignores order, so permuted lists hash alike even though Equals compares them in
		// order; equal objects still hash alike.
		var hashCode = matchBoth.GetHashCode();

		foreach (QueryCondition query in Queries)
			hashCode ^= query.GetHashCode();

		return hashCode;
	}

	/// <inheritdoc />
	public override bool Equals(object? obj)
	{
		// Other types fall back to reference equality from the base class.
		if (obj is not BooleanQuery other)
			return base.Equals(obj);

		if (MatchBoth != other.MatchBoth)
			return false;
		if (Queries.Count != other.Queries.Count)
			return false;

		// Order matters: the same conditions in another order are not equal.
		return Queries.SequenceEqual(other.Queries);
	}
}
