using RenriVel.UI.Controls.ControlSidebar;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes one box of the sidebar of the main window.
    /// </summary>
    public class SidebarVisualizer : GenericControlVisualizer<ControlSidebarBox>
    {
        /// <summary>
        /// The sidebar box shown
        /// </summary>
        public enum SidebarBoxKind
        {
            /// <summary>
            /// The contact box (its tabs: contact details, communication and attachment history)
            /// </summary>
            Contact,
            /// <summary>
            /// The calendar box
            /// </summary>
            Calendar,
            /// <summary>
            /// The agenda (to-do) box with its grid
            /// </summary>
            Agenda
        }

        private readonly SidebarBoxKind kind;

        public SidebarVisualizer(SidebarBoxKind kind)
        {
            this.kind = kind;
        }

        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(300, 350));
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            base.ApplyTheme(theme);
            // The sidebar stands on the main window, which has colours of its own.
            RenriVel.UI.Themes.ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override ControlSidebarBox CreateControl()
        {
            switch (kind)
            {
                case SidebarBoxKind.Calendar:
                    return new RenriVel.UI.Controls.RightSpine.ControlSidebarBoxCalendar();
                case SidebarBoxKind.Agenda:
                    return new ControlSidebarBoxToDo();
                default:
                    return new RenriVel.UI.Controls.RightSpine.ControlSidebarBoxTabs();
            }
        }
    }
}
