/*
 * Defines a synchronizer whose single public method accepts a query definition.
 */
using RenriVel.Collections;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Synchronization
{
	public class Synchronizer
	{
		public void SynchronizeQuery(QueryDefinition query)
		{
		}
	}
}
