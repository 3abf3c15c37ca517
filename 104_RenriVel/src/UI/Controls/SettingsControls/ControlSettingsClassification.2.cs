/*
 * Turns a tab identifier into a checkable combo-box item whose label comes from
 * CommonOperations.GetTabName.
 */
using System.Linq;
using System.Windows.Forms;
using RenriVel.UI.Mail.Classification;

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
        /// The "primary" tab is disabled while "others" is selected in the same combo box, and
        /// every other tab is always enabled.
        /// </summary>
        public bool Enabled => Id != "primary" || !comboBox.SelectedItems.Contains("others");
    }
}
