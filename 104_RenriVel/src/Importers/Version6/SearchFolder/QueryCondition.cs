/*
 * Abstract serializable base type for the condition classes such as FieldQuery.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public abstract class QueryCondition
	{
		protected QueryCondition() { }
	}
}
