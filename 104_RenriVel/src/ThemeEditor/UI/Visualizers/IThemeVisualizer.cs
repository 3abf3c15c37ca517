/*
 * A visualizer draws into a preview panel, applies a whole theme, is told the active property and
 * can be deactivated.
 */
using RenriVel.Common.UI.Themes;
using RenriVel.ThemeEditor.Model;

namespace RenriVel.ThemeEditor.UI.Visualizers
{
    public interface IThemeVisualizer
    {
        void Visualize(UI.Controls.ControlPreviewPanel parent);
        void Deactivate();
        void ApplyTheme(SerializableColorTheme theme);
		void SetActiveThemeProperty(ThemeProperty property);
    }
}
