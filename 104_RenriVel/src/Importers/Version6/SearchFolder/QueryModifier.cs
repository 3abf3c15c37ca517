/*
 * Serializable base for query modifiers; the protected constructor allows only subclasses.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class QueryModifier
	{
		protected QueryModifier() { }
	}
}
