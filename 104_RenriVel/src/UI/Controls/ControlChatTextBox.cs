/*
 * Sends clipboard pastes that hold an image, files or attachments but no text to the
 * PasteNonTextData event, leaving the host to deal with them; everything else uses the normal text
 * paste.
 */
using System;
using System.Runtime.InteropServices;
using RenriVel.UI.DataObjects;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Clipboard paste wrapper
    /// </summary>
    public class ControlChatTextBox : ControlSpellCheckTextBox
    {
        /// <summary>
        /// Raised when pasting non-text object
        /// </summary>
        public event EventHandler<EventArgs> PasteNonTextData;

        public ControlChatTextBox()
            : base()
        {
        }

        protected override bool PasteFromClipboard()
        {
            try
            {
                System.Windows.Forms.IDataObject dataObj = BaseDataObject.GetClipboardDataObject();
                // Text on the clipboard always wins, so mixed content is pasted as text.
                if (!System.Windows.Forms.Clipboard.ContainsText() && (System.Windows.Forms.Clipboard.ContainsImage() ||
                    System.Windows.Forms.Clipboard.ContainsFileDropList() || MailAttachmentDataObject.IsMailAttachmentDataObject(dataObj) ||
                    AttachmentDataObject.IsAttachmentDataObject(dataObj)))
                {
                    // Without a subscriber the paste falls back to the base text paste.
                    if (PasteNonTextData != null)
                    {
                        PasteNonTextData(this, EventArgs.Empty);
                        return true;
                    }
                }
            }
            catch (ExternalException)
            {
            }
            // A clipboard access failure is ignored, and the base paste is tried instead.
            return base.PasteFromClipboard();
        }
    }
}
