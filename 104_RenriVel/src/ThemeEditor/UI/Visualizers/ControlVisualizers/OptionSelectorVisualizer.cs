using RenriVel.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the option selector: the window that offers two options as buttons.
    /// </summary>
    public class OptionSelectorVisualizer : GenericFormVisualizer<FormOptionSelect>
    {
        /// <inheritdoc/>
        protected override FormOptionSelect CreateForm()
        {
            return FormOptionSelect.Create(Resources.Visualizers.Caption, Resources.Visualizers.SampleText,
                Resources.DataProviders.Item1, Resources.DataProviders.Detail, null,
                Resources.DataProviders.Item2, Resources.DataProviders.Detail, null);
        }
    }
}
