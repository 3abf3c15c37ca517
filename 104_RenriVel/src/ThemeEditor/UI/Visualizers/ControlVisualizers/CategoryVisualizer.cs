/*
 * Shows the category cloud of a sample mail item, with interaction off and the control sized to
 * its content.
 */
using RenriVel.ThemeEditor.UI.DataProviders;
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Control visualizer for categories control
    /// </summary>
    public class CategoryVisualizer : GenericControlVisualizer<ControlCategoryClouds>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            control.NoInteraction = true;
            control.ItemType = Storage.Application.ItemType.Mail;
            // The categories shown come from the sample mail item supplied by MailItemProvider.
            control.CategorizableItem = MailItemProvider.GetMailItem();
            // As in the attachments preview, an unbounded proposed size makes the control's size
            // follow the sample item's categories.
            control.Size = control.GetPreferredSize(new System.Drawing.Size(int.MaxValue, int.MaxValue));
        }

        /// <inheritdoc/>
        protected override ControlCategoryClouds CreateControl()
        {
            return new ControlCategoryClouds();
        }
    }
}
