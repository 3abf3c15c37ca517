/*
 * Shows the attachment strip of a message with two demo attachments in a bordered preview panel,
 * the strip set to take no interaction and sized to 350 by 100 before scaling.
 */
using RenriVel.UI.Controls;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes the message colours on the attachment strip of a message, holding the demo
    /// attachments.
    /// </summary>
    public class MessageVisualizer : GenericControlVisualizer<ControlAttachmentsMail>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            // Set before the base call, on the panel rather than on the control.
            parent.DrawBorder = true;

            base.Visualize(parent);

            // These steps act on control, so they follow base.Visualize.
            control.NoInteraction = true;
            control.AddAttachment(Mail.Attachment.Create(DataProviders.AttachmentsProvider.GetAttachment1()));
            control.AddAttachment(Mail.Attachment.Create(DataProviders.AttachmentsProvider.GetAttachment2()));
            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(350, 100));
        }

        /// <inheritdoc/>
        protected override ControlAttachmentsMail CreateControl()
        {
            return new ControlAttachmentsMail();
        }
    }
}
