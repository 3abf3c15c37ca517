using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.ControlPanelSwitcher
{
    /// <summary>
    /// A container of <see cref="SwitchPanel"/>s that shows one of them at a time, filling the
    /// switcher: the current panel. The first panel added becomes current; activating another
    /// raises BeforePanelActivated (which can cancel) and AfterPanelActivated; removing the current
    /// panel activates the first one left. Tab-style switchers derive from it and draw the panels'
    /// headers.
    /// </summary>
    [Designer(typeof(ControlPanelSwitcherDesigner.ControlPanelSwitcherDesigner))]
    public class ControlPanelSwitcher : UserControl, RenriVel.Common.UI.Automation.IUiaViewControl
    {
        private SwitchPanel currentPanel;

        [DefaultValue(true)]
        public bool ShowInAutomationControlView { get; set; } = true;

        [DefaultValue(true)]
        public bool ShowInAutomationContentView { get; set; } = true;

        public event EventHandler<PanelActivatingEventArgs> BeforePanelActivated;

        public event EventHandler<PanelEventArgs> AfterPanelActivated;

        public event EventHandler<PanelEventArgs> PanelAdded;

        public event EventHandler<PanelEventArgs> PanelRemoved;

        private BorderStyle borderStyle;

        /// <summary>
        /// The sides of the switcher drawn with a border line.
        /// </summary>
        [DefaultValue(BorderStyle.None)]
        public new BorderStyle BorderStyle
        {
            get => borderStyle;
            set
            {
                borderStyle = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var r = ClientRectangle;
            if ((borderStyle & BorderStyle.Left) != 0)
                e.Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.Left, r.Top, r.Left, r.Bottom - 1);
            if ((borderStyle & BorderStyle.Right) != 0)
                e.Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);
            if ((borderStyle & BorderStyle.Top) != 0)
                e.Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.Left, r.Top, r.Right - 1, r.Top);
            if ((borderStyle & BorderStyle.Bottom) != 0)
                e.Graphics.DrawLine(System.Drawing.SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
        }

        /// <summary>
        /// The panels in the order they were added.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<SwitchPanel> Panels => Controls.OfType<SwitchPanel>();

        /// <summary>
        /// The panel shown; setting it activates that panel.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SwitchPanel CurrentPanel
        {
            get => currentPanel;
            set => ActivatePanel(value);
        }

        /// <summary>
        /// The position of the panel shown among <see cref="Panels"/>; -1 when none is shown.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int SelectedIndex
        {
            get => currentPanel == null ? -1 : Panels.ToList().IndexOf(currentPanel);
            set => ActivatePanel(Panels.ElementAt(value));
        }

        /// <summary>
        /// Shows <paramref name="panel"/> and hides the others, unless a BeforePanelActivated handler
        /// cancels; returns whether the panel is now the current one.
        /// </summary>
        public bool ActivatePanel(SwitchPanel panel)
        {
            if (panel == currentPanel)
                return true;

            if (panel != null)
            {
                if (!Controls.Contains(panel))
                    throw new ArgumentException("The panel is not in this switcher.", nameof(panel));

                var activating = new PanelActivatingEventArgs(panel);
                OnBeforePanelActivated(activating);
                if (activating.Cancel)
                    return false;
            }

            SuspendLayout();
            try
            {
                currentPanel = panel;
                foreach (SwitchPanel p in Panels)
                {
                    // The panel takes its place before it shows, so that its controls load at their real size
                    // (a hidden panel was not laid out and kept its starting size).
                    if (p == panel)
                        p.Bounds = DisplayRectangle;
                    p.Visible = p == panel;
                }
                // Its controls were left out of its layouts while it was hidden: it lays them out now it shows.
                panel?.PerformLayout();
            }
            finally
            {
                ResumeLayout(true);
            }

            OnAfterPanelActivated(new PanelEventArgs(panel));
            Invalidate();
            return true;
        }

        /// <summary>
        /// Activates the panel named <paramref name="name"/>; false when there is none or the
        /// activation is cancelled.
        /// </summary>
        public bool ActivatePanel(string name)
        {
            SwitchPanel panel = Panels.FirstOrDefault(p => p.Name == name);
            return panel != null && ActivatePanel(panel);
        }

        public void AddPanel(SwitchPanel panel)
        {
            Controls.Add(panel);
        }

        public void RemovePanel(SwitchPanel panel)
        {
            Controls.Remove(panel);
        }

        protected virtual void OnBeforePanelActivated(PanelActivatingEventArgs e)
        {
            BeforePanelActivated?.Invoke(this, e);
        }

        protected virtual void OnAfterPanelActivated(PanelEventArgs e)
        {
            AfterPanelActivated?.Invoke(this, e);
        }

        protected virtual void OnPanelAdded(PanelEventArgs e)
        {
            PanelAdded?.Invoke(this, e);
        }

        protected virtual void OnPanelRemoved(PanelEventArgs e)
        {
            PanelRemoved?.Invoke(this, e);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            if (e.Control is SwitchPanel panel)
            {
                panel.Dock = DockStyle.Fill;
                panel.Visible = currentPanel == null;
                OnPanelAdded(new PanelEventArgs(panel));

                if (currentPanel == null)
                    ActivatePanel(panel);
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);

            if (e.Control is SwitchPanel panel)
            {
                if (panel == currentPanel)
                {
                    currentPanel = null;
                    SwitchPanel next = Panels.FirstOrDefault();
                    if (next != null)
                        ActivatePanel(next);
                    else
                        OnAfterPanelActivated(new PanelEventArgs(null));
                }

                OnPanelRemoved(new PanelEventArgs(panel));
            }
        }
    }
}
