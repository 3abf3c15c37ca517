/*
 * Holds an item together with a second instance of the same type named as its original; both are
 * set once in the constructor, read through getters, and can be taken apart by deconstruction.
 */
namespace RenriVel.Storage.Data
{
	public class RepositoryItemPair<TRepositoryItem>
	{
		private TRepositoryItem item;

		private TRepositoryItem originalItem;

		public TRepositoryItem Item
		{
			get
			{
				return this.item;
			}
		}

		public TRepositoryItem OriginalItem
		{
			get
			{
				return this.originalItem;
			}
		}

		public RepositoryItemPair(TRepositoryItem item, TRepositoryItem originalItem)
		{
			this.item = item;
			this.originalItem = originalItem;
		}

		public void Deconstruct(out TRepositoryItem item, out TRepositoryItem originalItem)
		{
			item = this.item;
			originalItem = this.originalItem;
		}
	}
}
