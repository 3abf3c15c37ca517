/*
 * Keeps the event form's description editor in step with the signature snippet chosen on the
 * toolbar, and reloads the signature and quick-text drop-downs when UI settings change.
 * ReplaceSignature reads the snippet from the button's tag, runs its code through emoticon
 * conversion, scopes the snippet's styles to a fresh element id, and passes the result to the
 * embedded browser as script.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.HtmlOperations;
using RenriVel.UI.Controls;
using System;
using System.Windows.Forms;
using static System.Windows.Forms.LinkLabel;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Application.Template;
using RenriVel.Common;

namespace RenriVel.UI.Forms
{
    public partial class formEvent : AccountHeaderFormWithToolbar
    {
        private void ReplaceSignature()
        {
            Snippet snippet = stripButton_Signatures.Tag as Snippet;
            // The old signature style is removed first, even when the new snippet has none, so
            // styles never pile up.
            text_General_Description.WebBrowser.RemoveStyleWithTitle("signatureStyle");
            string snippetHtml = GetConvertedSnippetHtml(BaseSnippetList.GetSignatureCode(snippet, null, null));
            if (snippet != null && !string.IsNullOrEmpty(snippet.Styles))
            {
                // The random id makes the wrapped CSS apply only inside the div built below.
                string randomTagId = HtmlUtils.GetRandomTagId();
                text_General_Description.WebBrowser.InsertStyle(CssUtils.WrapStyles(snippet.Styles, randomTagId), "signatureStyle");
                snippetHtml = string.Format("<div id=\"{0}\">{1}</div>", randomTagId, snippetHtml);
            }
            text_General_Description.WebBrowser.ExecuteJavaScript(WebBrowserJsUtils.GetReplaceSignatureJS(snippetHtml));
        }

        private string GetConvertedSnippetHtml(string html)
        {
            // Null or empty code turns into empty HTML.
            if (string.IsNullOrEmpty(html))
            {
                return string.Empty;
            }
            if (Program.Settings.ReplaceEmoticonsOnRead)
            {
                return Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(html, ScaleUtils.GetScaleFactor(this));
            }
            return html;
        }

        private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
        {
            ReloadDropDownButtonSignature();
            ReloadDropDownButtonQuickText();
        }

        private void linkLabel_ReadOnly_Location_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only absolute URIs are opened, and any other label text is ignored.
            if (Uri.TryCreate(linkLabel_ReadOnly_Location.Text, UriKind.Absolute, out Uri result))
            {
                UIUtils.OpenUrl(result.AbsoluteUri);
            }
        }
    }
}
