namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the spinning wheel shown while something loads.
    /// </summary>
    public class SpinningWheelVisualizer : GenericControlVisualizer<RenriVel.Common.UI.Controls.ControlWaiting>
    {
        /// <inheritdoc/>
        protected override RenriVel.Common.UI.Controls.ControlWaiting CreateControl()
        {
            return new RenriVel.Common.UI.Controls.ControlWaiting { Size = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, new System.Drawing.Size(48, 48)) };
        }
    }
}
