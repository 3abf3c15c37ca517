/*
 * Previews a borderless form's caption buttons and adds one checked extra button beside the
 * standard ones. The base form visualizer embeds the form without a border and cancels closing and
 * window-state changes. This class then changes the border style to FixedSingle and turns off the
 * form's own border drawing.
 */
using RenriVel.Common.UI.Forms;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualized form caption buttons
    /// </summary>
    public class CaptionButtonsVisualizer : GenericFormVisualizer<BorderlessForm>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            // Fake additional buttons
            BorderlessForm.CaptionButtonInfo btnInfo = new BorderlessForm.CaptionButtonInfo();
            btnInfo.Tag = "touchInput";
            // The extra button takes its image from the touch image list and is shown in its
            // checked state.
            btnInfo.ImageList = MultiResImageResources.FormTouch;
            btnInfo.Checked = true;

            form.AdditionalButtons.Add(btnInfo);

            form.AllowCaptionMouseEvents = false;

            // Remove border since we will be drawing it ourselves
            form.DrawBorder = false;
            // Replaces the None style set by the base VisualizeAfterCreateControl; PerformLayout
            // then lays the form out again with the new style and the added button.
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            form.PerformLayout();
        }

        /// <inheritdoc/>
        protected override BorderlessForm CreateForm()
        {
            return new BorderlessForm();
        }
    }
}
