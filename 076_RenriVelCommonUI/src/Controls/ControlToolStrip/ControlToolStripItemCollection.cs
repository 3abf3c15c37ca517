using System.Collections.ObjectModel;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// The items of a <see cref="ControlToolStrip"/>, in their order; adding or removing an item adds
	/// or removes its control on the strip.
	/// </summary>
	public class ControlToolStripItemCollection : Collection<ToolStripItem>
	{
		private readonly ControlToolStrip owner;

		public ControlToolStripItemCollection(ControlToolStrip owner)
		{
			this.owner = owner;
		}

		public void AddRange(ToolStripItem[] items)
		{
			owner.SuspendLayout();
			foreach (ToolStripItem item in items)
			{
				Add(item);
			}
			owner.ResumeLayout(true);
		}

		/// <summary>
		/// Moves <paramref name="item"/> to <paramref name="index"/> in the order of the items.
		/// </summary>
		public void MoveItem(ToolStripItem item, int index)
		{
			int oldIndex = IndexOf(item);
			if (oldIndex < 0 || oldIndex == index)
			{
				return;
			}

			Items.RemoveAt(oldIndex);
			Items.Insert(index > Items.Count ? Items.Count : index, item);
			owner.PerformLayout(item, "Items");
		}

		protected override void InsertItem(int index, ToolStripItem item)
		{
			// Designer code adds an item's control before the item, and the strip lists a control it is given:
			// the item then moves to the place it is added at instead of standing twice.
			int oldIndex = IndexOf(item);
			if (oldIndex >= 0)
			{
				base.RemoveItem(oldIndex);
				if (oldIndex < index)
				{
					index--;
				}
			}
			base.InsertItem(index, item);
			item.Owner = owner;
			owner.Controls.Add(item);
			owner.PerformLayout(item, "Items");
		}

		protected override void SetItem(int index, ToolStripItem item)
		{
			RemoveFromOwner(this[index]);
			base.SetItem(index, item);
			item.Owner = owner;
			owner.Controls.Add(item);
			owner.PerformLayout(item, "Items");
		}

		protected override void RemoveItem(int index)
		{
			ToolStripItem item = this[index];
			base.RemoveItem(index);
			RemoveFromOwner(item);
			owner.PerformLayout();
		}

		protected override void ClearItems()
		{
			foreach (ToolStripItem item in this)
			{
				RemoveFromOwner(item);
			}
			base.ClearItems();
			owner.PerformLayout();
		}

		private void RemoveFromOwner(ToolStripItem item)
		{
			item.Owner = null;
			owner.Controls.Remove(item);
		}
	}
}
