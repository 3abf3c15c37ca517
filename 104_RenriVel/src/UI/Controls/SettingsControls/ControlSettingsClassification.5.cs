/*
 * Presents one tab string as a checkable entry of the combo box, using the name
 * CommonOperations.GetTabName gives.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.UI.Mail.Classification;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsClassification : ControlSettingsBase
{
    private partial class UICustomTab : IUICheckableItem
    {
        public UICustomTab(ComboBoxCheckBoxMultiselect comboBox, string tab)
        {
            this.comboBox = comboBox;
            this.tab = tab;
        }
        public string Id => tab;
        public string DisplayName => CommonOperations.GetTabName(tab);
        /// <summary>
        /// The primary tab is disabled while others is among the combo box's selected ids, and
        /// every other tab stays enabled.
        /// </summary>
        public bool Enabled => Id != "primary" || !comboBox.SelectedItems.Contains("others");
    }
}
