/*
 * Shows the account avatar list at 450 by 350, scaled to the panel. No border is drawn and no
 * sample data is set.
 */
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualized card control
    /// </summary>
    public class CardsVisualizer : GenericControlVisualizer<ControlAccountAvatarList>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            base.Visualize(parent);

            // The size is set after base.Visualize because the control exists only once the base
            // class has created it.
            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new
                System.Drawing.Size(450, 350));
        }

        /// <inheritdoc/>
        protected override ControlAccountAvatarList CreateControl()
        {
            return new ControlAccountAvatarList();
        }
    }
}
