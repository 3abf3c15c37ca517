namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the letter selector of the contacts.
    /// </summary>
    public class LetterSelectorVisualizer : GenericControlVisualizer<RenriVel.UI.Controls.ControlLetterSelector>
    {
        /// <inheritdoc/>
        protected override RenriVel.UI.Controls.ControlLetterSelector CreateControl()
        {
            return new RenriVel.UI.Controls.ControlLetterSelector { Height = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 350) };
        }
    }
}
