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

        /// <summary>
        /// .NET measures a Percent row by its controls too; Mono's table only when the panel sizes itself, so under
        /// Mono a Percent row adds the minimum height of its tallest shown control (a form's description row).
        /// </summary>
        public override System.Drawing.Size GetPreferredSize(System.Drawing.Size proposedSize)
        {
            var size = base.GetPreferredSize(proposedSize);
            if (!AutoSize && System.Type.GetType("Mono.Runtime") != null)
            {
                var rows = new System.Collections.Generic.Dictionary<int, int>();
                foreach (Control c in Controls)
                {
                    int row = GetRow(c);
                    if (c.Visible && row >= 0 && row < RowStyles.Count && RowStyles[row].SizeType == SizeType.Percent && GetRowSpan(c) == 1)
                        rows[row] = System.Math.Max(rows.TryGetValue(row, out int height) ? height : 0, c.MinimumSize.Height + c.Margin.Vertical);
                }
                foreach (int height in rows.Values)
                    size.Height += height;
            }
            return size;
        }

        /// <summary>Raised after the panel has laid out its controls.</summary>
        public event LayoutEventHandler DidLayout;

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // With ColumnCount 0 .NET adds the columns the controls' cells and spans need; Mono's table layout
            // refuses a span past its last column instead, so under Mono the panel is given those columns first.
            if (ColumnCount == 0 && System.Type.GetType("Mono.Runtime") != null && Controls.Count > 0)
                ColumnCount = System.Linq.Enumerable.Max(System.Linq.Enumerable.Cast<Control>(Controls), c => GetColumn(c) + GetColumnSpan(c));
            // .NET gives a hidden control no cell; Mono's table gives it its cell first, in the order of the controls, so a
            // shown control given the same cell (a form's link that takes a hidden row's place) went to the first free cell
            // and pushed the one there out of the table. Under Mono the hidden controls are therefore placed last.
            if (Visible && System.Type.GetType("Mono.Runtime") != null)
            {
                var controls = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<Control>(Controls));
                int firstHidden = controls.FindIndex(c => !c.Visible);
                if (firstHidden >= 0 && controls.FindLastIndex(c => c.Visible) > firstHidden)
                    foreach (var hidden in controls.FindAll(c => !c.Visible))
                        Controls.SetChildIndex(hidden, Controls.Count - 1);
            }
            base.OnLayout(levent);
            DidLayout?.Invoke(this, levent);
        }
    }
}
