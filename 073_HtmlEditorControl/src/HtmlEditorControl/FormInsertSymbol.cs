/*
 * Symbol picker that lets the user browse a character grid by font and character set and raises
 * SymbolSelected with the chosen string. OnLoad lists the installed fonts and picks an initial
 * font and charset, and the two combos then push their choices into the grid. The char-code box
 * and the grid follow each other, with two flags keeping each update from echoing back. The Insert
 * button and the grid's own SymbolSelected event both insert, only for a non-empty selection.
 */
using System;
using System.Drawing;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using System.Windows.Forms;
using RenriVel.Common.UI.Resources;

namespace HtmlEditorControl
{
    public partial class FormInsertSymbol : BorderlessForm
    {

        #region Local Events

        private void ComboSelectFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stored so the FontFamily property reports the font last picked.
            string selectedFont = ComboSelectFont.SelectedItem.ToString();
            this.fontFamily = controlInsertSymbol.FontFamily = new FontFamily(selectedFont);
        }

        private void comboCharset_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Item 0 maps to Unicode and item 1 to ASCII; any other index leaves the grid's
            // charset unchanged.
            switch (comboCharset.SelectedIndex)
            {
                case 0:
                    controlInsertSymbol.SelectedCharset = ControlInsertSymbol.Charset.Unicode;
                    break;
                case 1:
                    controlInsertSymbol.SelectedCharset = ControlInsertSymbol.Charset.ASCII;
                    break;
            }
        }

        private void buttonInsert_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(controlInsertSymbol.SelectedSymbol))
            {
                OnSymbolSelected(new SymbolSelectedEventArgs(controlInsertSymbol.SelectedSymbol));
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void controlInsertSymbol_SymbolSelected(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(controlInsertSymbol.SelectedSymbol))
            {
                OnSymbolSelected(new SymbolSelectedEventArgs(controlInsertSymbol.SelectedSymbol));
            }
        }

        private void controlInsertSymbol_SymbolFocused(object sender, EventArgs e)
        {
            // Set while a typed code is applied to the grid, so a focus change caused by
            // SelectSymbol does not overwrite the text being typed.
            if (selectingSymbol)
            {
                return;
            }
            // Keeps the TextChanged handler from feeding this generated text back into
            // SelectSymbol.
            changingCharCodeText = true;
            if (!string.IsNullOrEmpty(controlInsertSymbol.SelectedSymbol))
            {
                if (controlInsertSymbol.SelectedCharset == ControlInsertSymbol.Charset.Unicode)
                {
                    // Unicode shows at least four hex digits of the code point, read from a
                    // surrogate pair where present; "A" becomes "0041".
                    textCharCode.Text = string.Format("{0:X4}", char.ConvertToUtf32(controlInsertSymbol.SelectedSymbol, 0));
                }
                else
                {
                    // ASCII shows the decimal code, so "A" becomes "65".
                    textCharCode.Text = ((int)char.Parse(controlInsertSymbol.SelectedSymbol)).ToString();
                }
            }
            else
            {
                textCharCode.Text = "";
            }
            changingCharCodeText = false;
        }

        private void textCharCode_TextChanged(Object sender, TextChangedEventArgs e)
        {
            // An empty box does not call SelectSymbol.
            if (!changingCharCodeText && textCharCode.Text.Length > 0)
            {
                selectingSymbol = true;
                controlInsertSymbol.SelectSymbol((textCharCode).Text);
                selectingSymbol = false;
            }
        }

        #endregion

        #region Constructors

        public FormInsertSymbol()
        {
            InitializeComponent();
        }

        public FormInsertSymbol(FontFamily fontFamily)
        {
            InitializeComponent();
            this.fontFamily = fontFamily;
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// Get the currently selected font family.
        /// </summary>
        public FontFamily FontFamily
        {
            get { return fontFamily; }
        }

        #endregion


        #region Public Events

        public event EventHandler<SymbolSelectedEventArgs> SymbolSelected;

        protected virtual void OnSymbolSelected(SymbolSelectedEventArgs e)
        {
            if (SymbolSelected != null)
                SymbolSelected(this, e);
        }

        #endregion


        #region Event Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            foreach (FontFamily family in FontFamily.Families)
            {
                ComboSelectFont.Items.Add(family.Name);
            }

            // A family passed to the constructor is shown and applied directly; otherwise
            // selecting index 0 lets the combo handler set the grid font and the stored family.
            if (this.fontFamily != null)
            {
                ComboSelectFont.Text = fontFamily.Name;
                controlInsertSymbol.FontFamily = this.fontFamily;
            }
            else
            {
                ComboSelectFont.SelectedIndex = 0;
            }
            // Index 0 switches the grid to Unicode through comboCharset_SelectedIndexChanged,
            // replacing the design-time ASCII setting.
            comboCharset.SelectedIndex = 0;
        }
        #endregion

        #region Private Fields

        private FontFamily fontFamily;
        private bool changingCharCodeText;
        private bool selectingSymbol;
        #endregion

        #region Event Args

        public class SymbolSelectedEventArgs : EventArgs
        {
            private string selectedSymbol;

            public string SelectedSymbol
            {
                get { return selectedSymbol; }
            }

            public SymbolSelectedEventArgs(string symbol)
            {
                this.selectedSymbol = symbol;
            }
        }

        #endregion





    }
}
