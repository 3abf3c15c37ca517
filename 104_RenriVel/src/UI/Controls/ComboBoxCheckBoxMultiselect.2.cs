/*
 * Wraps a checkable item so that its Selected flag is stored in the owning control's
 * selectedItems, keyed by the item's Id. Display name, state, id and enabled flag pass straight
 * through to the wrapped item.
 */
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Controls;

/// <summary>
/// Combo box with check box items and multiselect capability.
/// </summary>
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
                bool result;
                // Add and Remove return whether the collection changed, so OnSelectionChanged
                // fires only on a real change; reselecting a selected id or clearing an absent one
                // raises nothing.
                if (value)
                {
                    result = control.selectedItems.Add(item.Id);
                }
                else
                {
                    result = control.selectedItems.Remove(item.Id);
                }

                if (result)
                {
                    control.OnSelectionChanged();
                }
            }
        }

        public string DisplayName => item.DisplayName;

        /// <summary>
        /// State belongs to the wrapped item and is separate from Selected, which lives only in the
        /// control.
        /// </summary>
        public UICheckState State
        {
            get => item.State;
            set => item.State = value;
        }

        public string Id => item.Id;

        public bool Enabled => item.Enabled;
    }
}
