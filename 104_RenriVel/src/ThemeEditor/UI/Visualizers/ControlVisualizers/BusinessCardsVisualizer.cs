/*
 * Shows a read-only business-card view of the sample contact folder with its context menu removed.
 * It is themed through the main-form theme setter instead of the base class's per-child recursion.
 */
using RenriVel.ThemeEditor.UI.DataProviders;
using RenriVel.UI.Controls.Contact;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Control visualizer for visualizing business cards component
    /// </summary>
    public class BusinessCardsVisualizer : GenericControlVisualizer<ControlContactBusinessCards>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            control.ReadOnly = true;
            // Folder is set after base.Visualize because the control exists only once the base
            // class has created and added it.
            control.Folder = ContactsProvider.GetContactFolder();
            control.ItemsContextMenu = null;
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            // Because this overrides the base ApplyTheme, ThemeSetter.SetThemeForControl is not
            // walked over the child controls here.
            ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override ControlContactBusinessCards CreateControl()
        {
            return new ControlContactBusinessCards();
        }
    }
}
