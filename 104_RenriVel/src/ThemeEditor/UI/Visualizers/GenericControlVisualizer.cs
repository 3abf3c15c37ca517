using RenriVel.Common.UI.Themes;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.UI.Themes;
using System.ComponentModel;

namespace RenriVel.ThemeEditor.UI.Visualizers
{
    /// <summary>
    /// Controls visualizer
    /// </summary>
    /// <typeparam name="T">Controls type</typeparam>
    public abstract class GenericControlVisualizer<T> : IThemeVisualizer where T : System.Windows.Forms.Control
    {
        /// <summary>
        /// Visualized control
        /// </summary>
        protected T control;

        /// <summary>
        /// Parent panel
        /// </summary>
        protected System.Windows.Forms.Control parentControl;

        /// <summary>
        /// Creates <see cref="control"/> instance
        /// </summary>
        /// <returns>Control instance</returns>
        protected abstract T CreateControl();

        /// <summary>
        /// Creates new instance of a <see cref="GenericControlVisualizer{T}"/> class
        /// </summary>
        public GenericControlVisualizer()
        { }

        /// <summary>
        /// Deactivate visualizer
        /// </summary>
        public virtual void Deactivate()
        {
            (control as Component)?.Dispose();
        }

        /// <summary>
        /// Initializes visualized control
        /// </summary>
        /// <param name="control">Control</param>
        protected virtual void InitializeControl(T control)
        {
        }

        /// <summary>
        /// Shows control visualization in given parent control
        /// </summary>
        /// <param name="parent">Visualization owner</param>
        public virtual void Visualize(ControlPreviewPanel parent)
        {
            // Stored before CreateControl so overrides of CreateControl and InitializeControl can
            // already use the parent, for example to scale sizes.
            parentControl = parent;
            control = CreateControl();
            // A null from CreateControl leaves nothing in the panel, and subclasses that then
            // touch control in Visualize will fail.
            if (control != null)
            {
                // Initialization runs before the control joins the panel, so its setup is in place
                // when it is first laid out.
                InitializeControl(control);

                parent.Controls.Add(control);
            }
        }

        /// <summary>
        /// Sets active theme property
        /// </summary>
        /// <param name="property">New theme property</param>
        public virtual void SetActiveThemeProperty(ThemeProperty property)
        {
        }

        /// <summary>
        /// Applies given theme to visualized control
        /// </summary>
        /// <param name="theme">New theme</param>
        public virtual void ApplyTheme(SerializableColorTheme theme)
        {
            // ApplyTheme assumes Visualize has run; with control still null the recursive walk
            // fails on control.Controls.
            ApplyThemeForControl(control, theme);
        }

        /// <summary>
        /// Apply theme for child controls and control
        /// </summary>
        /// <param name="control">Control</param>
        /// <param name="theme">Theme</param>
        protected void ApplyThemeForControl(System.Windows.Forms.Control control, IColorTheme theme)
        {
            // The control is themed before its children, so a child's own setting is applied last
            // and wins over anything the parent pushes down.
            ThemeSetter.SetThemeForControl(control, theme);

            // Recursion covers the whole subtree; controls added after this call stay unthemed
            // until the next ApplyTheme.
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                ApplyThemeForControl(child, theme);
            }
        }
    }
}
