using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The table that holds a dialog's bottom row of buttons (OK/Save, Cancel) and what stands beside
    /// them: a <see cref="TableLayoutPanelEx"/> that takes the size of its content, like
    /// <see cref="OkSaveCancelFlowLayoutPanel"/> does for a plain row.
    /// </summary>
    public class OkSaveCancelTableLayoutPanel : TableLayoutPanelEx
    {
        public OkSaveCancelTableLayoutPanel()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        [DefaultValue(true)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }
    }
}
