/*
 * Base for repository items: an oid fixed at construction, plus an abstract Copy.
 */
namespace RenriVel.Storage.Data
{
	public abstract class RepositoryItem : IRepositoryItem
	{
		private ulong oid;

		public ulong Oid => oid;

        public abstract IRepositoryItem Copy();

		public RepositoryItem(ulong oid) => this.oid = oid;
    }
}
