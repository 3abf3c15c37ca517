using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

/// <summary>
/// DIR parameter wrapping a Uri. The string constructor goes through new Uri, so relative or
/// malformed text throws.
/// </summary>
public class Dir(Uri uri) : Parameter("DIR")
{
	/// <summary>
	/// Lets other code look up DIR by name without repeating the literal.
	/// </summary>
	internal const string PropertyName = "DIR";

	#region Fields
	private readonly Uri uri = uri;
	#endregion

	public Dir(string value) : this(new Uri(value))
	{
	}

	[return: NotNullIfNotNull(nameof(uri))]
	public static implicit operator Dir?(Uri? uri) => uri is null ? null : new Dir(uri);

	[return: NotNullIfNotNull(nameof(dir))]
	public static implicit operator Uri?(Dir? dir) => dir?.Uri;

	#region Properties
	public override string Value => uri.ToString();

	public Uri Uri => uri;
	#endregion
}
