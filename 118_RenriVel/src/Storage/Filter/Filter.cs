/*
 * Pairs a query condition with a typed filter name.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Filter;

public class Filter(QueryCondition query, FilterName name)
{
	/// <summary>
	/// Plain string names get FilterType.None, so no tag prefix appears.
	/// </summary>
	public Filter(QueryCondition query, string name)
		: this(query, new FilterName(name, FilterType.None))
	{
	}

	public QueryCondition Query { get; private set; } = query;

	public FilterName Name { get; private set; } = name;
}
