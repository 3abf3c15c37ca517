/*
 * Shows a read-only attachment card list filled from the global indexed-attachment folder,
 * narrowed to attachments whose parent is a mail item. The base class creates the control and adds
 * it to the panel first, so every setting in Visualize is applied to a control that is already in
 * the preview panel.
 */
using static RenriVel.Program;
using RenriVel.Storage.Application;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.UI.Controls.IndexedAttachment;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes control listing attachment cards
    /// </summary>
    public class AttachmentCardsVisualizer : GenericControlVisualizer<ControlIndexedAttachmentCards>
    {
        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            parent.DrawBorder = true;

            base.Visualize(parent);

            control.ReadOnly = true;
            // CreateFilteredFolder wraps the global folder with a parent-item-type query, so only
            // attachments of mail items are listed.
            control.Folder = AccountManager.GlobalFolders[ItemType.IndexedAttachment].CreateFilteredFolder(new ParentItemTypeQuery((ulong)ItemType.Mail), true);
            control.Size = RenriVel.Common.UI.ScaleUtils.Scale(parent, new System.Drawing.Size(350, 350));
            // Clearing the context menu means right-clicks in the preview offer no item actions.
            control.ItemsContextMenu = null;
        }

        /// <inheritdoc/>
        public override void ApplyTheme(RenriVel.Common.UI.Themes.SerializableColorTheme theme)
        {
            // Replaces the base class's recursive per-child theming with the main-form variant of
            // the theme setter.
            ThemeSetter.SetThemeForControlOnMainForm(control, theme);
        }

        /// <inheritdoc/>
        protected override ControlIndexedAttachmentCards CreateControl()
        {
            return new ControlIndexedAttachmentCards();
        }
    }
}
