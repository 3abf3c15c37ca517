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

        /// <summary>
        /// The column and row styles of a layout resource. Mono's panel takes only settings it deserialized itself and
        /// refuses those its type converter makes from a layout resource, so under Mono their styles are copied in
        /// (the cells come from the designer code's Controls.Add and spans).
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new TableLayoutSettings LayoutSettings
        {
            get { return base.LayoutSettings; }
            set
            {
                if (System.Type.GetType("Mono.Runtime") == null)
                {
                    base.LayoutSettings = value;
                    return;
                }
                ColumnStyles.Clear();
                foreach (ColumnStyle style in value.ColumnStyles)
                    ColumnStyles.Add(new ColumnStyle(style.SizeType, style.Width));
                RowStyles.Clear();
                foreach (RowStyle style in value.RowStyles)
                    RowStyles.Add(new RowStyle(style.SizeType, style.Height));
            }
        }

        /// <summary>Raised after the panel has laid out its controls.</summary>
        public event LayoutEventHandler DidLayout;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // With ColumnCount 0 .NET adds the columns the controls' cells and spans need; Mono's table layout
            // refuses a span past its last column instead, so under Mono the panel is given those columns first.
            if (ColumnCount == 0 && System.Type.GetType("Mono.Runtime") != null && Controls.Count > 0)
                ColumnCount = System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<Control>(Controls), c => GetColumn(c) + GetColumnSpan(c));
            base.OnLayout(levent);
            DidLayout?.Invoke(this, levent);
        }
    }
}
