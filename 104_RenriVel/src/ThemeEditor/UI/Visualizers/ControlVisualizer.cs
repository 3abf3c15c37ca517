/*
 * Previews a theme on a new instance of a given control type. Visualize creates and places the
 * control, ApplyTheme themes it, and Deactivate disposes it.
 */
using RenriVel.ThemeEditor.UI.Controls;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.ThemeEditor.UI.Visualizers
{
    public class ControlVisualizer : IThemeVisualizer
    {
        public ControlVisualizer(Type controlType)
        {
            this.controlType = controlType;
        }

        public void Deactivate()
        {
            control?.Dispose();
        }

        public virtual void Visualize(ControlPreviewPanel parent)
        {
            parentControl = parent;

            // Needs a public parameterless constructor. If the created object is not a Control,
            // control stays null, and nothing is added or themed.
            control = Activator.CreateInstance(controlType) as Control;

            if(control != null)
                parent.Controls.Add(control);
        }

        /// <summary>
        /// Empty by default, so subclasses can react to the property the editor selects.
        /// </summary>
        public virtual void SetActiveThemeProperty(ThemeProperty property)
        {
        }

        public virtual void ApplyTheme(Common.UI.Themes.SerializableColorTheme theme)
        {
            if(control != null)
                RenriVel.UI.Themes.ThemeSetter.SetThemeForControl(control, theme);
        }

        private readonly Type controlType;

        protected Control control;
        protected Control parentControl;
    }
}
