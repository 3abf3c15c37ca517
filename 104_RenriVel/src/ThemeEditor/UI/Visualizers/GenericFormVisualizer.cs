using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.UI.Themes;
using System.ComponentModel;

namespace RenriVel.ThemeEditor.UI.Visualizers
{
    /// <summary>
    /// Forms visualizers
    /// </summary>
    /// <typeparam name="T">Visualized form type</typeparam>
    public abstract class GenericFormVisualizer<T> : IThemeVisualizer where T : System.Windows.Forms.Form
    {
        /// <summary>
        /// Visualized form
        /// </summary>
        protected T form;

        /// <summary>
        /// Parent control for displayed form
        /// </summary>
        protected System.Windows.Forms.Control parentControl;

        /// <summary>
        /// Control wrapper for form visualization
        /// </summary>
        protected System.Windows.Forms.Control containerControl;

        /// <summary>
        /// Create form for visualization
        /// </summary>
        /// <returns>Form</returns>
        protected abstract T CreateForm();

        /// <summary>
        /// Creates new instance of a <see cref="GenericFormVisualizer{T}"/> class
        /// </summary>
        public GenericFormVisualizer()
        { }

        /// <summary>
        /// Deactivate visualizer
        /// </summary>
        public virtual void Deactivate()
        {
            (form as Component)?.Dispose();
            // The container is disposed after the form, and only if a subclass created one;
            // otherwise the null check skips it.
            containerControl?.Dispose();
        }

        /// <summary>
        /// Visualizes control
        /// </summary>
        /// <param name="parent">Parent panel</param>
        public virtual void Visualize(ControlPreviewPanel parent)
        {
            parentControl = parent;
            // Form previews set this on the panel before the form is built, so the border colour
            // is in effect for every form visualizer.
            parent.UseFormBorderColor = true;

            // Creation and placement are split so subclasses can replace either step and still
            // keep the order create, then embed.
            VisualizeCreateControl();
            VisualizeAfterCreateControl();
        }

        /// <summary>
        /// Visualize control
        /// </summary>
        protected virtual void VisualizeCreateControl()
        {
            form = CreateForm();
        }

        /// <summary>
        /// Call this after control creation to set right visualization
        /// </summary>
        protected virtual void VisualizeAfterCreateControl()
        {
            // A form must stop being top level before it can be added to another control's
            // Controls; otherwise Add throws.
            form.TopLevel = false;
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

            // The panel background comes from the globally active theme, not the theme being
            // edited, so it does not follow ApplyTheme.
            parentControl.BackColor = RenriVel.Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(null).FormBackground;
            parentControl.Controls.Add(form);
            form.Visible = true;

            // Closing is always cancelled so the embedded form stays in place for as long as the
            // preview is shown.
            form.FormClosing += Form_FormClosing;

            // Disable dragging etc
            if (form is BorderlessForm bForm)
            {
                // Cancelling every state change keeps the embedded form from being maximized,
                // minimized or moved out of the panel.
                bForm.WindowStateChanging += Control_WindowStateChanging;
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
            ApplyThemeForControl(form, theme);
        }

        private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Cancelling here makes Close and Alt+F4 do nothing; Dispose in Deactivate still tears
            // the form down.
            e.Cancel = true;
        }

        private void Control_WindowStateChanging(object sender, BorderlessForm.WindowStateChangingEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// Apply theme for child controls and control
        /// </summary>
        /// <param name="control">Control</param>
        /// <param name="theme">Theme</param>
        protected virtual void ApplyThemeForControl(System.Windows.Forms.Control control, IColorTheme theme)
        {
            ThemeSetter.SetThemeForControl(control, theme);

            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                ApplyThemeForControl(child, theme);
            }
        }
    }
}
