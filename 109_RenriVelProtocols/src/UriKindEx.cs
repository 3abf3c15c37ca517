/*
 * Picks the relative-or-absolute UriKind, casting a different number when Mono is detected.
 */
using System;

namespace RenriVel.Protocols
{
	public static class UriKindEx
	{
		public static readonly UriKind RelativeOrAbsolute = (
			Type.GetType("Mono.Runtime") != null
			? (UriKind)300
			: UriKind.RelativeOrAbsolute);
	}
}
