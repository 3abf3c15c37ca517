using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The row of dialog buttons (OK/Save, Cancel) at the bottom of a dialog: the buttons flow from
    /// the right edge, and the panel takes the size of its buttons.
    /// </summary>
    public class OkSaveCancelFlowLayoutPanel : FlowLayoutPanelEx
    {
        public OkSaveCancelFlowLayoutPanel()
        {
            FlowDirection = FlowDirection.RightToLeft;
            WrapContents = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        [DefaultValue(FlowDirection.RightToLeft)]
        public new FlowDirection FlowDirection
        {
            get { return base.FlowDirection; }
            set { base.FlowDirection = value; }
        }

        [DefaultValue(false)]
        public new bool WrapContents
        {
            get { return base.WrapContents; }
            set { base.WrapContents = value; }
        }

        [DefaultValue(true)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            set { base.AutoSize = value; }
        }
    }
}
