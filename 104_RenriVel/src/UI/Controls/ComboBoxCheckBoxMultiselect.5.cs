/*
 * Wraps a checkable item so that its selected flag is kept in the owning multiselect control's set
 * of selected ids, not on the item itself. Every other member passes straight through to the
 * wrapped item.
 */
using RenriVel.Common.UI.Controls;
using System.Linq;
using System.Windows.Forms;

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
            get => control.selectedItems.Contains(item.Id);
            set
            {
                // Add and Remove report whether the set changed. Selecting an id that is already
                // selected, or clearing one that is not, therefore raises no selection change.
                bool changed;
                if (value)
                    changed = control.selectedItems.Add(item.Id);
                else
                    changed = control.selectedItems.Remove(item.Id);
                if (changed)
                {
                    control.OnSelectionChanged();
                }
            }
        }

        public string DisplayName => item.DisplayName;
        public UICheckState State { get => item.State; set => item.State = value; }
        public string Id => item.Id;
        public bool Enabled => item.Enabled;
    }
}
