/*
 * A search combo box that shows a grey italic hint, the clue, while it is empty and not focused.
 * isClueDisplayed records whether the box holds the hint rather than user text. Text hides the
 * hint from callers, and entering or leaving the box swaps the hint out and back. ShowClue saves
 * the current font and colour before applying the hint style, and HideClue restores them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ToolStripSearch : ToolStripComboBox
    {
        private Font clueFont;

        private Font savedFont;

        private Color savedForeColor;

        private string clueText;

        private bool isClueDisplayed;

        public ToolStripSearch()
        {
            // An italic copy of the font at construction time; later font changes do not update
            // it.
            clueFont = new Font(this.Font, FontStyle.Italic);
        }

        public string ClueText
        {
            get { return clueText; }
            set
            {
                clueText = value;
                // Clearing the clue removes any hint shown. A new clue replaces the hint text in
                // place, or appears at once if the box is not selected.
                if (String.IsNullOrEmpty(value))
                    HideClue();
                else if (isClueDisplayed)
                    ComboBox.Text = clueText;
                else if (!this.Selected)
                    ShowClue();
            }
        }

        public override string Text
        {
            get
            {
                // While the hint is shown, callers get an empty string instead of the hint text.
                if (isClueDisplayed)
                    return String.Empty;
                return base.Text;
            }
            set
            {
                if (isClueDisplayed)
                {
                    // Setting non-empty text first removes the hint and its styling, while setting
                    // empty text keeps the hint in place.
                    if (!String.IsNullOrEmpty(value))
                        HideClue();
                    base.Text = value;
                }
                else
                {
                    base.Text = value;
                    if (String.IsNullOrEmpty(value) && !this.Selected)
                        ShowClue();
                }
            }
        }

        private void ShowClue()
        {
            if (String.IsNullOrEmpty(Text) && !String.IsNullOrEmpty(ClueText))
            {
                isClueDisplayed = true;
                savedForeColor = this.ForeColor;
                savedFont = this.Font;
                ComboBox.ForeColor = SystemColors.GrayText;
                ComboBox.Font = clueFont;
                ComboBox.Text = ClueText;
            }
        }

        private void HideClue()
        {
            if (isClueDisplayed)
            {
                ComboBox.Font = savedFont;
                ComboBox.ForeColor = savedForeColor;
                ComboBox.Text = String.Empty;
                isClueDisplayed = false;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            HideClue();
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            // The base leave handling runs first, and then the hint returns if the box is still
            // empty.
            base.OnLeave(e);
            ShowClue();
        }

        /// <summary>
        /// TextUpdate is not passed on while the hint is displayed, so the hint never reaches
        /// handlers as typed text.
        /// </summary>
        protected override void OnTextUpdate(EventArgs e)
        {
            if (!isClueDisplayed)
                base.OnTextUpdate(e);
        }
    }
}
