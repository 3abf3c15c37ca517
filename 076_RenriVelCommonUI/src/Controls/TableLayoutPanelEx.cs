using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Common.UI.Automation;

namespace RenriVel.Common.UI.Controls
{
    /// <summary>
    /// The kit's table layout panel: a <see cref="TableLayoutPanel"/> that can be hidden from the
    /// UI Automation control and content views (a pure layout container).
    /// </summary>
    public class TableLayoutPanelEx : TableLayoutPanel, IUiaViewControl
    {
        [DefaultValue(true)]
        public bool ShowInAutomationControlView { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowInAutomationContentView { get; set; } = true;

        /// <summary>Raised after the panel has laid out its controls.</summary>
        public event LayoutEventHandler DidLayout;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            DidLayout?.Invoke(this, levent);
        }
    }
}
