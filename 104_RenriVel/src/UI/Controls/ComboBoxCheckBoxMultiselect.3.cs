namespace RenriVel.UI.Controls;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;

/// <summary>
/// Checkbox multiselect in combobox.
/// </summary>
/// <seealso cref="RenriVel.Common.UI.Controls.ComboBoxWithDataGrid" />
public partial class ComboBoxCheckBoxMultiselect : ComboBoxWithDataGrid
{
    /// <summary>
    /// Proxies the UICheckableItem to add possibility to override Selected property.
    /// </summary>
    /// <seealso cref="IUICheckableItem" />
    private partial class UICheckableItemProxy : IUICheckableItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UICheckableItemProxy" /> class.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="item">The item.</param>
        public UICheckableItemProxy(ComboBoxCheckBoxMultiselect control, IUICheckableItem item)
        {
            this.control = control;
            this.item = item;
        }

        /// <inheritdoc />
        public bool Selected
        {
            // Selection is kept in the owning control's set, keyed by Id, not in the wrapped item.
            // Proxies with the same Id therefore always share one selected state.
            get => control.selectedItems.Contains(item.Id);
            set
            {
                bool changed;
                if (value)
                {
                    // Add and Remove report whether the set actually changed, so selecting an item
                    // that is already selected gives false.
                    changed = control.selectedItems.Add(item.Id);    
                }
                else
                {
                    changed = control.selectedItems.Remove(item.Id);
                }
                
                // The control is told of a change only when the set was modified. Setting the same
                // value twice raises one notification, not two.
                if (changed)
                {
                    control.OnSelectionChanged();
                }
            }
        }

        /// <inheritdoc />
        public string DisplayName => item.DisplayName;

        /// <inheritdoc />
        public UICheckState State
        {
            // Unlike Selected, the check state passes straight through to the wrapped item.
            get => item.State; 
            set => item.State = value;
        }
        
        /// <inheritdoc />
        public string Id => item.Id;
        
        /// <inheritdoc />
        public bool Enabled => item.Enabled;
    }
}
