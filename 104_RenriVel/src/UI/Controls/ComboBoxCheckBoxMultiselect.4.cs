/*
 * Wraps a checkable item so that its Selected flag is read from and written to the owning combo
 * box's selectedItems, keyed by the item's Id. DisplayName, State, Id and Enabled all pass
 * straight through to the wrapped item.
 */
using System.Collections.Generic;
using System.Linq;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls;

public partial class ComboBoxCheckBoxMultiselect : ComboBoxWithDataGrid
{
	private partial class UICheckableItemProxy : IUICheckableItem
	{
		public UICheckableItemProxy(ComboBoxCheckBoxMultiselect control, IUICheckableItem item)
		{
			this.control = control;
			this.item = item;
		}

		public bool Selected
		{
			get
			{
				return control.selectedItems.Contains(item.Id);
			}
			set
			{
				bool result;

				if (value)
					result = control.selectedItems.Add(item.Id);
				else
					result = control.selectedItems.Remove(item.Id);

				// Add and Remove report whether the collection changed. Selecting an Id that is
				// already present, or clearing one that is absent, leaves result false, so no
				// selection-changed event fires.
				if (result)
					control.OnSelectionChanged();
			}
		}

		public string DisplayName => item.DisplayName;

		public UICheckState State
		{
			get
			{
				return item.State;
			}
			set
			{
				item.State = value;
			}
		}

		public string Id => item.Id;

		public bool Enabled => item.Enabled;
	}
}
