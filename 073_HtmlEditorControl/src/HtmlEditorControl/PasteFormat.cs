using System;

namespace HtmlEditorControl
{
    /// <summary>
    /// The forms clipboard content can be pasted in; a set of them says which the paste options
    /// offer.
    /// </summary>
    [Flags]
    public enum PasteFormat
    {
        None = 0,
        FormattedText = 1,
        PlainText = 2,
        QuotedText = 4,
        Image = 8,

        /// <summary>
        /// What formatted (HTML) clipboard content can be pasted as: formatted, plain or quoted.
        /// </summary>
        PASTE_FORMAT_HTML = FormattedText | PlainText | QuotedText
    }
}
