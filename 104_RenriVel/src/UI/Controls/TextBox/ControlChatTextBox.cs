/*
 * Chat input box that sends clipboard content without text, such as images, file lists or
 * attachment data objects, to PasteNonTextData subscribers, and otherwise pastes normally.
 */
using System;
using System.Windows.Forms;
using RenriVel.UI.DataObjects;
using System.Runtime.InteropServices;

namespace RenriVel.UI.Controls.TextBox
{
    public class ControlChatTextBox : ControlSpellCheckTextBox
    {
        public event EventHandler<EventArgs> PasteNonTextData;

        public ControlChatTextBox()
        {
        }

        /// <summary>
        /// Returns true only when a subscriber took the paste. When the clipboard has text or there
        /// is no subscriber, the base paste runs. An ExternalException from clipboard access is
        /// swallowed, and the base paste is still attempted.
        /// </summary>
        protected override bool PasteFromClipboard()
        {
            IDataObject o;
            DragDropEffects dde;

            try
            {
                o = RenriVel.UI.DataObjects.BaseDataObject.GetClipboardDataObject(out dde);
                if (!Clipboard.ContainsText())
                {
                    if (Clipboard.ContainsImage() || Clipboard.ContainsFileDropList() || MailAttachmentDataObject.IsMailAttachmentDataObject(o) || AttachmentDataObject.IsAttachmentDataObject(o))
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

            return base.PasteFromClipboard();
        }
    }
}
