/*
 * Previews the mail attachment strip with two sample attachments from the data provider, sized to
 * fit them.
 */
using RenriVel.ThemeEditor.UI.DataProviders;
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Control visualizer for attachments listing control
    /// </summary>
    public class AttachmentsVisualizer : GenericControlVisualizer<ControlAttachmentsMail>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            control.NoInteraction = true;
            // The attachments come from the editor's data provider and are wrapped by
            // Mail.Attachment.Create before being added.
            control.AddAttachment(Mail.Attachment.Create(AttachmentsProvider.GetAttachment1()));
            control.AddAttachment(Mail.Attachment.Create(AttachmentsProvider.GetAttachment2()));
            // An unbounded proposed size lets the control report its natural size, so it is sized
            // to its content rather than to the panel.
            control.Size = control.GetPreferredSize(new System.Drawing.Size(int.MaxValue, int.MaxValue));
        }

        /// <inheritdoc/>
        protected override ControlAttachmentsMail CreateControl()
        {
            return new ControlAttachmentsMail();
        }
    }
}
