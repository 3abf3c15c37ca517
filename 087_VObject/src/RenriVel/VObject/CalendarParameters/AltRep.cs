/*
 * Wraps a URI as the ALTREP parameter, renders it through Uri.ToString and converts implicitly to
 * and from Uri, with null mapping to null in both directions.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.VObject.CalendarParameters;

public class AltRep(Uri uri) : Parameter("ALTREP")
{
	#region Fields
	private readonly Uri uri = uri;
	#endregion

	[return: NotNullIfNotNull(nameof(uri))]
	public static implicit operator AltRep?(Uri? uri) => uri is null ? null : new AltRep(uri);

	[return: NotNullIfNotNull(nameof(altRep))]
	public static implicit operator Uri?(AltRep? altRep) => altRep?.Uri;

	#region Properties
	public override string Value => uri.ToString();

	public Uri Uri => uri;
	#endregion
}
