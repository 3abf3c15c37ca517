using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Themes;
using RenriVel.Emoticons;
using RenriVel.Settings;
using RenriVel.UI.Forms;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using ControlToolStrip = RenriVel.Common.UI.Controls.ControlToolStrip;
using static RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls;

public partial class ControlHtmlEditor : UserControl, IRoundedCornersControl, IInputControl
{
    private void resetTextColors(Color textClr, Color backClr)
    {
        // The dialog is shown through BeginInvoke, so it opens after the current event handler
        // returns instead of blocking inside it; backClr is not used here.
        BeginInvoke(new MethodInvoker(() =>
        {
            Color clr = textClr;
            // clr starts as the current text colour and the font colour changes only when the user
            // confirms with OK; cancelling leaves the text unchanged.
            if (CommonUIUtils.ShowColorDialog(this, ref clr) == DialogResult.OK)
            {
                htmlEditorBrowser.SetFontColor(clr);
            }
        }
        ));
    }

    private void stripButton_Emoticons_EmoticonSelected(object sender, RenriVel.UI.Controls.Emoticons.EmoticonSelectedEventArgs e)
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
    /// The handler that reads the image at <paramref name="uri"/> (a file, data or web address);
    /// null for addresses no handler knows. A derived editor resolves its own addresses (cid:
    /// parts of the edited message) first.
    /// </summary>
    protected virtual RenriVel.UI.Mail.ImageHandlers.IImageHandler? GetImageHandler(string uri)
    {
        return RenriVel.UI.Mail.ImageHandlers.BaseImageHandlerFactory.GetImageHandler(uri);
    }

    internal static void setToolStripButtonVisibility(ControlToolStripButton stripButton, bool visible)
    {
        // Never hides the button outright, while Always keeps it shown regardless of other
        // visibility rules.
        stripButton.Visibility = visible ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;
    }

    /// <summary>
    /// Shows only the formatting buttons the chat account allows; All shows every one.
    /// </summary>
    public void SetAllowedTextFormatting(ChatAllowedTextFormatting allowed)
    {
        void show(ControlToolStrip.ToolStripItem item, ChatAllowedTextFormatting flag) =>
            item.Visibility = allowed.HasFlag(ChatAllowedTextFormatting.All) || allowed.HasFlag(flag) ? ToolStripItemVisibility.Show : ToolStripItemVisibility.Hide;

        show(stripButton_Bold, ChatAllowedTextFormatting.Bold);
        show(stripButton_Italic, ChatAllowedTextFormatting.Italic);
        show(stripButton_Underline, ChatAllowedTextFormatting.Underline);
        show(stripButton_Strikeout, ChatAllowedTextFormatting.Strikeout);
        show(stripButton_Emoticons, ChatAllowedTextFormatting.Emoticons);
        show(stripButton_Font, ChatAllowedTextFormatting.Font);
        show(stripButton_FontIncrease, ChatAllowedTextFormatting.Font);
        show(stripButton_FontDecrease, ChatAllowedTextFormatting.Font);
        show(stripButton_TextAlign, ChatAllowedTextFormatting.JustifyText);
        show(stripButton_InsertTable, ChatAllowedTextFormatting.InsertTable);
        show(stripButton_Indent, ChatAllowedTextFormatting.InsertIndent);
        show(stripButton_Outdent, ChatAllowedTextFormatting.RemoveIndent);
        show(stripButton_OrderedList, ChatAllowedTextFormatting.OrderedList);
        show(stripButton_UnorderedList, ChatAllowedTextFormatting.UnorderedList);
        show(stripButton_InsertLink, ChatAllowedTextFormatting.Link);
        show(stripButton_InsertImage, ChatAllowedTextFormatting.Images);
    }

    void setTranslateToolStripMenuItemVisibility(string text)
    {
        // Translation is offered only when the text has at least one non-whitespace character, so
        // null, empty or blank selections disable the item.
        menuItem_Context_Translate.Enabled = !text.IsNullOrEmptyOrWhitespace();
    }

    public class EmoticonInsertEventArgs : EventArgs
    {
        RenriVel.Emoticons.Emoticons.Emoticon emoticon;

        /// <summary>
        /// Value to be inserted to HTML document. <see cref="String.Empty"/> will cause insertion to be canceled.
        /// </summary>
        public string InsertText
        {
            get { return insertText; }
            set { insertText = value; }
        }

        string insertText = string.Empty;

        public RenriVel.Emoticons.Emoticons.Emoticon Emoticon => emoticon;

        public EmoticonInsertEventArgs(RenriVel.Emoticons.Emoticons.Emoticon emoticon)
        {
            this.emoticon = emoticon;
            // The first string representation becomes the default insert text, HTML-escaped so
            // that characters such as < or & appear literally; this requires at least one
            // representation.
            insertText = HtmlConversion.HtmlConversion.HtmlEscape(emoticon.StringRepresentations[0]);
        }
    }

    public class HtmlControlAddToDictionaryEventArgs : EventArgs
    {
        public readonly string Word;

        public HtmlControlAddToDictionaryEventArgs(string word)
        {
            Word = word;
        }
    }

    public class HtmlControlSuggestionsCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as an empty array rather than null, so handlers that set nothing still yield a
        /// usable list.
        /// </summary>
        string[] suggestions = Array.Empty<string>();
        bool wordInDictionary;

        public readonly string Word;

        /// <summary>
        /// Possible suggestions - relevant only when <see cref="WordInDictionary"/> is false.
        /// </summary>
        public string[] Suggestions
        {
            get { return suggestions; }
            set { suggestions = value; }
        }

        /// <summary>
        /// Flag indicating if passed word is spelled correctly.
        /// </summary>
        public bool WordInDictionary
        {
            get { return wordInDictionary; }
            set { wordInDictionary = value; }
        }

        public bool IsCustomWord { get; set; }

        public HtmlControlSuggestionsCheckEventArgs(string word)
        {
            Word = word;
        }
    }

    public class ToolBarEditContextMenuOpeningEventArgs : EventArgs
    {
        public ControlToolStrip.ToolStripItem ToolStripItem { get; }

        /// <summary>
        /// Defaults to true, so the remove option stays enabled unless a handler turns it off.
        /// </summary>
        public bool RemoveButtonEnabled { get; set; } = true;

        public ToolBarEditContextMenuOpeningEventArgs(ControlToolStrip.ToolStripItem item)
        {
            ToolStripItem = item;
        }
    }
}
