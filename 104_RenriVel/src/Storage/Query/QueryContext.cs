using System;

namespace RenriVel.Storage.Query
{
	/// <summary>
	/// Contains actions to take during query interpretation.
	/// </summary>
	[Flags]
	public enum QueryContext
	{
		/// <summary>
		/// Determines whether identifying properties (OIDs) should be filtered.
		/// </summary>
		IdentifierFiltering = 1
	}
}
