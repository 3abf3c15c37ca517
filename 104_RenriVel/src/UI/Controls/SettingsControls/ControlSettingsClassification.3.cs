/*
 * Wraps one conversation-list tab as a checkable item for the multiselect combo box. The tab
 * string is the item's Id, and CommonOperations.GetTabName supplies its shown name. The item keeps
 * a reference to its combo box because Enabled reads that box's current selection: "primary" is
 * disabled while "others" is selected, and every other tab stays enabled.
 */
namespace RenriVel.UI.Controls.SettingsControls;

using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.UI.Mail.Classification;
using RenriVel.Common.UI.Controls;

/// <summary>
/// Settings for classification (tabs) in conversation list.
/// </summary>
/// <seealso cref="RenriVel.UI.Controls.SettingsControls.ControlSettingsBase" />
public partial class ControlSettingsClassification : ControlSettingsBase
{
    private partial class UICustomTab : IUICheckableItem
    {
        /// <summary>
        /// A null box fails only when Enabled is read on the "primary" item, because the check
        /// short-circuits for any other Id.
        /// </summary>
        public UICustomTab(ComboBoxCheckBoxMultiselect comboBox, string tab)
        {
            this.comboBox = comboBox;
            this.tab = tab;
        }

        /// <inheritdoc />
        public string Id => tab;

        /// <inheritdoc />
        public string DisplayName => CommonOperations.GetTabName(tab);

        /// <inheritdoc />
        public bool Enabled => Id != "primary" || !comboBox.SelectedItems.Contains("others");
    }
}
