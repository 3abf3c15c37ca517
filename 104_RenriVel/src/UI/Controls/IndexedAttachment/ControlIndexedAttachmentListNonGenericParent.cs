using RenriVel.Storage.Application.IndexedAttachment;

namespace RenriVel.UI.Controls.IndexedAttachment
{
    /// <summary>
    ///     Non-generic parent of the indexed attachment list control.
    /// </summary>
    public class ControlIndexedAttachmentListNonGenericParent : controlItemListGeneric<IndexedAttachmentItem>
    {
        #region Public methods

        /// <summary>
        /// Closes the generic list over IndexedAttachmentItem, giving one concrete type that code
        /// can refer to without a type argument.
        /// </summary>
        public ControlIndexedAttachmentListNonGenericParent()
        {
        }

        #endregion
    }
}
