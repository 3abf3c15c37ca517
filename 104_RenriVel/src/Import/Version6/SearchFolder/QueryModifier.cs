/*
 * Stateless serializable base for the limit and order modifiers, built only by subclasses.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public class QueryModifier
	{
		protected QueryModifier()
		{
		}
	}
}
