/*
 * Abstract, stateless serializable base that the search condition types derive from.
 */
using System;

namespace RenriVel.Import.Version6.SearchFolder
{
	[Serializable]
	public abstract class QueryCondition
	{
		protected QueryCondition()
		{
		}
	}
}
