namespace RenriVel.Storage.Filter;

public class FilterName(string name, FilterType type = FilterType.None)
{
	public FilterType Type { get; private set; } = type;

	public string Name { get; private set; } = name;

	/// <summary>
	/// Only the Tag type adds a localized prefix, giving "&lt;prefix&gt;: name"; every other type
	/// returns the bare name.
	/// </summary>
	public override string ToString()
	{
		var result = string.Empty;

		// Add the type, if we have one
		if (Type == FilterType.Tag)
			result += $"{Resources.Storage.Filter.FilterTagPrefix}: ";

		// Add the name
		result += Name;

		return result;
	}

	/// <summary>
	/// Optional, untyped label attached at initialization; it is not included in ToString.
	/// </summary>
	public object? Tag { get; init; }
}
