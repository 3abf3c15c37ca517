using RenriVel.UI.Controls.Emoticons;
using RenriVel.UI.Mail.ImageHandlers;

namespace RenriVel.UI.Controls
{
    /// <summary>
    /// Emoticons picked on the toolbar, and the images of the edited document.
    /// </summary>
    public partial class ControlHtmlEditor
    {
        private void stripButton_Emoticons_EmoticonSelected(object sender, EmoticonSelectedEventArgs e)
        {
            OnEmoticonInsert(this, new EmoticonInsertEventArgs(e.Emoticon));
        }

        /// <summary>
        /// Raises <see cref="EmoticonInsert"/>, then inserts the text the handlers left in
        /// <see cref="EmoticonInsertEventArgs.InsertText"/> at the selection; an empty text inserts
        /// nothing. A derived editor may put an image in place of the text first.
        /// </summary>
        protected virtual void OnEmoticonInsert(object sender, EmoticonInsertEventArgs e)
        {
            EmoticonInsert?.Invoke(sender, e);
            if (!string.IsNullOrEmpty(e.InsertText))
            {
                htmlEditorBrowser.SetSelectedHtml(e.InsertText);
            }
        }

        /// <summary>
        /// The handler that reads the image at <paramref name="uri"/> (a file, data or web
        /// address); null for addresses no handler knows. A derived editor resolves its own
        /// addresses (cid: parts of the edited message) first.
        /// </summary>
        protected virtual IImageHandler? GetImageHandler(string uri)
        {
            return BaseImageHandlerFactory.GetImageHandler(uri);
        }
    }
}
