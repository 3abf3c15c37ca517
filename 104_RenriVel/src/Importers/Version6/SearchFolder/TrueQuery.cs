/*
 * Condition whose instances all equal one another and share a fixed hash, so any two act as one
 * key.
 */
using System;

namespace RenriVel.Importers.Version6.SearchFolder
{
	[Serializable]
	public class TrueQuery : QueryCondition
	{
		public TrueQuery()
		{
		}

		public override int GetHashCode()
		{
			return 1799342478;
		}

		public override bool Equals(object obj)
		{
			return obj is TrueQuery || base.Equals(obj);
		}
	}
}
