/*
 * Hosts a link label inside the contact text box as a whole-text link, and routes keyboard focus
 * between the label and the box. The constructor builds the label, puts it first among the child
 * controls and hands it to the base as ContainedControl. A TextChanged handler rebuilds the link
 * after each text change. Tab handling, mouse down and enter/leave repaints keep focus and drawing
 * in step.
 */
using System.ComponentModel;
using System.Windows.Forms;
using global::RenriVel.Common.UI;
using global::RenriVel.Common.UI.Controls;
using global::RenriVel.Common.UI.Controls.ControlLinkLabel;

namespace RenriVel.UI.Controls.TextBox
{
    /// <summary>
    /// Textové pole kontaktu s LinkLabelem pro přidání CC a BCC
    /// </summary>
    public class ControlContactTextBoxWithLinkLabel : ControlContactTextBox
    {
        #region Variables

        /// <summary>
        /// Created once in the constructor and never replaced, so the property and handlers can use
        /// it without null checks.
        /// </summary>
        private ControlLinkLabel controlLinkLabel;

        #endregion

        #region Properties

        /// <summary>
        /// Text pro zobrazení v LinkLabelu
        /// </summary>
        [Localizable(true)]
        [DefaultValue("")]
        public string LinkLabelText
        {
            get => controlLinkLabel.Text;
            set => controlLinkLabel.Text = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Inicializuje novou instanci třídy <see cref="ControlContactTextBoxWithLinkLabel" />
        /// </summary>
        public ControlContactTextBoxWithLinkLabel()
        {
            controlLinkLabel = new ControlLinkLabel
            {
                LinkSelectionBehavior = LinkSelectionBehavior.ClickWithLeftLink,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowOnly,
                TabStop = false
            };
            // Widens only the right margin by 2 pixels and keeps the label's other default
            // margins.
            controlLinkLabel.Margin = new Padding(controlLinkLabel.Margin.Left, controlLinkLabel.Margin.Top,
                controlLinkLabel.Margin.Right + 2, controlLinkLabel.Margin.Bottom);

            Controls.Add(controlLinkLabel);
            // Index 0 is the front of the WinForms z-order, so the label draws above the other
            // children.
            Controls.SetChildIndex(controlLinkLabel, 0);

            ContainedControl = controlLinkLabel;

            //
            // Events
            //

            controlLinkLabel.TextChanged += ControlLinkLabelAddCcBcc_TextChanged;
        }

        #endregion

        #region Event Handlers

        private void ControlLinkLabelAddCcBcc_TextChanged(object sender, System.EventArgs e)
        {
            controlLinkLabel.Links.Clear();
            // One link spans the whole text, for example 0 to 2 for a two-character caption;
            // clearing first keeps exactly one link.
            controlLinkLabel.Links.Add(new Link(0, controlLinkLabel.Text.Length));
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);

            // Repaints so the drawing can follow the focus change.
            Invalidate();
        }

        /// <inheritdoc />
        protected override void OnLeave(System.EventArgs e)
        {
            base.OnLeave(e);

            Invalidate();
        }

        /// <inheritdoc />
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Ověřit, že link label ztratil focus
            if (controlLinkLabel.Focused)
                ActiveControl = null;
        }

        /// <inheritdoc />
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Tab only stops at the label while the label is visible; otherwise the base handles
            // it.
            if(((keyData & Keys.KeyCode) == Keys.Tab) && controlLinkLabel.Visible)
            {
                if((keyData & Keys.Shift) != Keys.None) // Klávesa Shift je stlačena
                {
                    if(!controlLinkLabel.Focused)
                    {
                        // Shift+Tab from the box lands on the label first, and returning true
                        // consumes the key.
                        controlLinkLabel.Focus();
                        return true; // Tečka, budeme focusovat 'prev' objekt, aby se přes něj nepřeskakovalo
                    }
                }
                else // Klávesa Shift není stlačena
                {
                    if(controlLinkLabel.Focused)
                    {
                        // Tab from the label clears the active child instead of moving on, and the
                        // key is consumed.
                        ActiveControl = null;
                        return true; // Tečka, budeme focusovat 'next' objekt, aby se přes něj nepřeskakovalo
                    }
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        #endregion
    }
}
