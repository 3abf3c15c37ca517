/*
 * Base for repository records. It holds an object id fixed at construction and requires subclasses
 * to implement Copy.
 */
namespace RenriVel.Storage.Data
{
	public abstract class RepositoryItem : IRepositoryItem
	{
		private ulong oid = 0;

		public abstract IRepositoryItem Copy();

		public RepositoryItem(ulong oid)
		{
			this.oid = oid;
		}

		public ulong Oid { get { return oid; } }
	}
}
