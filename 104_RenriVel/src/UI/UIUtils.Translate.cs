/*
 * Translates the HTML in an editor. It loads the language names in the UI language and asks for
 * the target language in a small dialog built in code. It then reads the editor's cleaned HTML,
 * detects its source language, translates it and writes the result back. The callback posts its
 * result, or its error, to the owner form through Marshalling.SafeBeginInvoke. Failures while
 * loading the names or translating are shown in a message box under the translate caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;

namespace RenriVel.UI
{
    public static partial class UIUtils
    {
        /// <summary>
        /// Translates the text of an editor: the user picks the target language (the UI language
        /// first), the source language is told from the text, and the translation replaces the
        /// editor's content.
        /// </summary>
        public static async void ShowTranslateDialog(CefWebBrowserEx webBrowser)
        {
            Form owner = webBrowser.FindForm();
            Dictionary<string, string> languages;
            try
            {
                // The names arrive keyed by language code; ordering them by name sorts the
                // dialog's list, which pairs Keys and Values by position.
                languages = (await Program.TranslateHelper.GetLanguageNamesAsync(TranslateHelper.GetUICulture().TwoLetterISOLanguageName))
                    .OrderBy(l => l.Value).ToDictionary(l => l.Key, l => l.Value);
            }
            catch (Exception ex)
            {
                RenriVel.Common.UI.MessageBox.Show(owner, ex.Message, Resources.UI.Controls_base.TranslateCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The method is async void, so a failure could not reach the caller; it is
                // reported here and the method stops.
                return;
            }

            string toLanguage = askTranslateLanguage(owner, languages);
            // The editor may have been closed while the dialog was open, so a disposed browser is
            // not touched.
            if (toLanguage == null || webBrowser.IsDisposed)
                return;

            webBrowser.GetCleanedInnerHtml(async html =>
            {
                try
                {
                    // When detection finds nothing, an empty string is passed as the source
                    // language.
                    string fromLanguage = Program.TranslateHelper.DetectLanguage(html) ?? string.Empty;
                    using Stream translated = await Program.TranslateHelper.TranslateAsync(() => new MemoryStream(Encoding.UTF8.GetBytes(html)), fromLanguage, toLanguage, CancellationToken.None);
                    using var reader = new StreamReader(translated, Encoding.UTF8);
                    string result = await reader.ReadToEndAsync();
                    // The new HTML is set through the owner form rather than directly from the
                    // callback.
                    Marshalling.SafeBeginInvoke(owner, () => webBrowser.SetInnerHtml(result));
                }
                catch (Exception ex)
                {
                    Marshalling.SafeBeginInvoke(owner, () =>
                        RenriVel.Common.UI.MessageBox.Show(owner, ex.Message, Resources.UI.Controls_base.TranslateCaption, MessageBoxButtons.OK, MessageBoxIcon.Error));
                }
            });
        }

        /// <summary>The code of the language picked in a small dialog, or null when it is cancelled.</summary>
        private static string askTranslateLanguage(IWin32Window owner, Dictionary<string, string> languages)
        {
            using var dialog = new Form
            {
                Text = Resources.UI.Controls_base.TranslateCaption,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterParent,
                ClientSize = new Size(300, 80),
            };
            var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 276 };
            var buttonOk = new Button { Text = Resources.UI.Controls_base.TranslateNow, DialogResult = DialogResult.OK, Location = new Point(132, 45), AutoSize = true };
            var buttonCancel = new Button { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(213, 45) };

            var codes = languages.Keys.ToList();
            combo.Items.AddRange(languages.Values.Cast<object>().ToArray());
            // Selects the UI language; IndexOf gives -1 when it is not listed, so Math.Max falls
            // back to the first entry, e.g. "de" at position 5 selects 5, otherwise 0.
            combo.SelectedIndex = Math.Max(0, codes.IndexOf(TranslateHelper.GetUICulture().TwoLetterISOLanguageName));
            dialog.Controls.AddRange(new Control[] { combo, buttonOk, buttonCancel });
            dialog.AcceptButton = buttonOk;
            dialog.CancelButton = buttonCancel;

            // With no languages there is nothing to pick, so null is returned just as on cancel.
            if (codes.Count == 0 || dialog.ShowDialog(owner) != DialogResult.OK)
                return null;

            // The combo's items were added in the same order as codes, so the selected index maps
            // straight back to its code.
            return codes[combo.SelectedIndex];
        }
    }
}
