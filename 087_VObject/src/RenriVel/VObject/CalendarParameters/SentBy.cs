/*
 * Treats SENT-BY as a one-element address list, so Uri is always Addresses[0] and equality
 * compares that single URI through the base list comparison.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class SentBy(Uri uri) : AddressListParameter("SENT-BY", [uri])
{
	/// <summary>
	/// Lets other code look up SENT-BY by name without repeating the literal.
	/// </summary>
	internal const string PropertyName = "SENT-BY";

	public SentBy(string value)
		: this(new Uri(value, UriKindEx.RelativeOrAbsolute))
	{
	}

	[return: NotNullIfNotNull(nameof(uri))]
	public static implicit operator SentBy?(Uri? uri) => uri is null ? null : new SentBy(uri);

	[return: NotNullIfNotNull(nameof(sentBy))]
	public static implicit operator Uri?(SentBy? sentBy) => sentBy?.Uri;

	#region Properties
	/// <summary>
	/// Overrides the base's empty Value so that the single address is rendered.
	/// </summary>
	public override string Value => Uri.ToString();

	public Uri Uri => Addresses[0];
	#endregion
}
