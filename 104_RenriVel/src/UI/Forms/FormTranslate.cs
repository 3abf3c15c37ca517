/*
 * Fetches the translatable languages with their names in the UI language and shows two drop-downs
 * of those names sorted alphabetically. It returns the codes behind the two picks. A failed fetch,
 * an empty language list or a cancel all return a pair of nulls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// The languages a shown message is translated from and into: the source starts at the
    /// detected language, the target at the UI language.
    /// </summary>
    public class FormTranslate : Form
    {
        private readonly ComboBox comboFrom = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Width = 276 };
        private readonly ComboBox comboTo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 44), Width = 276 };
        /// <summary>
        /// Language codes in the same order as the names in both combo boxes, so a combo index maps
        /// straight to its code.
        /// </summary>
        private readonly List<string> codes;

        private FormTranslate(Dictionary<string, string> languages, string? sourceLanguageCode)
        {
            // A dictionary's Keys and Values enumerate in matching order, so codes[i] belongs to
            // the name at item i.
            codes = languages.Keys.ToList();
            Text = Resources.UI.Controls_base.TranslateCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 112);

            var buttonOk = new Button { Text = Resources.UI.Controls_base.TranslateNow, DialogResult = DialogResult.OK, Location = new Point(132, 77), AutoSize = true };
            var buttonCancel = new Button { Text = Resources.UI.Controls_base.Cancel, DialogResult = DialogResult.Cancel, Location = new Point(213, 77) };

            object[] names = languages.Values.Cast<object>().ToArray();
            comboFrom.Items.AddRange(names);
            comboTo.Items.AddRange(names);
            // A null or unknown detected code falls back to index 0, the alphabetically first
            // language; IndexOf's -1 becomes 0 through Math.Max.
            comboFrom.SelectedIndex = Math.Max(0, sourceLanguageCode is null ? 0 : codes.IndexOf(sourceLanguageCode));
            // The target is matched by the UI culture's two-letter code, for example "de", with
            // the same fallback to the first entry.
            comboTo.SelectedIndex = Math.Max(0, codes.IndexOf(TranslateHelper.GetUICulture().TwoLetterISOLanguageName));

            Controls.AddRange(new Control[] { comboFrom, comboTo, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Asks for the source and target language codes; both are null when the dialog is
        /// cancelled or no languages are offered.
        /// </summary>
        public static (string? SourceLanguageCode, string? DestinationLanguageCode) SelectTranslateLanguage(IWin32Window? owner, string? detectedLanguage)
        {
            Dictionary<string, string> languages;
            try
            {
                // Waits for the language names as a long operation, then orders them by display
                // name before building the dictionary.
                languages = Program.LongOperationService.AwaitTaskAsLongOperation(Resources.UI.Controls_base.TranslateCaption,
                        Program.TranslateHelper.GetLanguageNamesAsync(TranslateHelper.GetUICulture().TwoLetterISOLanguageName))
                    .OrderBy(l => l.Value).ToDictionary(l => l.Key, l => l.Value);
            }
            catch (Exception ex)
            {
                // Any failure is shown as an error and returns the same pair of nulls as a cancel.
                RenriVel.Common.UI.MessageBox.Show(owner, ex.Message, Resources.UI.Controls_base.TranslateCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (null, null);
            }

            if (languages.Count == 0)
                return (null, null);

            using var dialog = new FormTranslate(languages, detectedLanguage);
            if (dialog.ShowDialog(owner) != DialogResult.OK)
                return (null, null);

            // Both indexes are valid here, because each drop-down list was given a selection of at
            // least 0 and the list is not empty.
            return (dialog.codes[dialog.comboFrom.SelectedIndex], dialog.codes[dialog.comboTo.SelectedIndex]);
        }
    }
}
