using RenriVel.UI.Controls.WizardControls;
using RenriVel.UI.Forms;
using RenriVel.UI.Wizard;
using System.ComponentModel;
using static RenriVel.UI.Forms.wizardInitial;

namespace RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers
{
    /// <summary>
    /// Visualizes account wizard
    /// </summary>
    public class AccountWizardVisualizer : GenericFormVisualizer<wizardInitial>
    {
        /// <summary>
        /// Kind of wizard to visualize
        /// </summary>
        public enum WizardKind
        {
            /// <summary>
            /// Classic wizard version
            /// </summary>
            Normal,
            /// <summary>
            /// Card wizard version
            /// </summary>
            Cards
        }

        private WizardKind kind;

        /// <summary>
        /// Creates new instance of a <see cref="AccountWizardVisualizer"/> class
        /// </summary>
        /// <param name="kind">Kind of wizard to visualize</param>
        public AccountWizardVisualizer(WizardKind kind)
        {
            this.kind = kind;
        }

        /// <inheritdoc/>
        public override void Visualize(RenriVel.ThemeEditor.UI.Controls.ControlPreviewPanel parent)
        {
            // Set before base.Visualize so the panel already draws its border when the form is
            // added.
            parent.DrawBorder = true;

            base.Visualize(parent);
        }

        /// <inheritdoc/>
        protected override void VisualizeAfterCreateControl()
        {
            base.VisualizeAfterCreateControl();
            // Turned off after the base setup so the caption ignores mouse input and the wizard
            // cannot be dragged.
            form.AllowCaptionMouseEvents = false;

            // 700 is a logical width; on a 150% display, scaled against the parent, it becomes
            // 1050 pixels.
            form.Width = RenriVel.Common.UI.ScaleUtils.Scale(parentControl, 700);

            System.Windows.Forms.Control target = form;
            // Use this workaround so we can load wizard cards initially without showing them
            // Classic wizard cards are selected by default and cannot be disabled/hidden
            if (kind == WizardKind.Cards)
            {
                // Only the card wizard has an options panel to expand; the classic wizard shows
                // its cards already.
                ExpandPanel(target);
            }

            // Runs for both kinds, so autodiscover inputs are disabled and cannot start a lookup
            // from the preview.
            DisableAutodiscover(target);

            // Only direct children of the form are checked; a Wizard nested deeper keeps
            // navigation enabled.
            foreach (System.Windows.Forms.Control control in target.Controls)
            {
                if (control is Wizard wizard)
                {
                    wizard.BeforePageActivated += Wizard_BeforePageActivated;
                    // Greying out the buttons only changes their look; the BeforePageActivated
                    // handler above is what actually stops page changes.
                    wizard.NextEnabled = false;
                    wizard.BackEnabled = false;
                }
            }
        }

        /// <inheritdoc/>
        protected override wizardInitial CreateForm()
        {
            return new wizardInitial(WizardType.NewAccount);
        }

        // Disable navigate
        private void Wizard_BeforePageActivated(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        // Find expand button and expand panel
        private bool ExpandPanel(System.Windows.Forms.Control parent)
        {
            // Depth-first search that stops at the first expandable panel found; any later ones
            // stay collapsed.
            bool done = false;

            foreach (System.Windows.Forms.Control control in parent.Controls)
            {
                if (control is ControlExpandablePanelOptions expandablePanel)
                {
                    expandablePanel.Expanded = true;
                    done = true;
                    break;
                }

                // True from a subtree ends the whole search; false lets the loop try the next
                // sibling.
                done = ExpandPanel(control);
                if (done)
                {
                    return done;
                }
            }

            return done;
        }

        // Disable autodiscover panels
        private bool DisableAutodiscover(System.Windows.Forms.Control parent)
        {
            // Same depth-first walk as ExpandPanel; only the first autodiscover panel's direct
            // children are disabled.
            bool done = false;

            foreach (System.Windows.Forms.Control control in parent.Controls)
            {
                if (control is ControlExpandablePanelAutodiscover autodiscoverPanel)
                {
                    foreach (System.Windows.Forms.Control control2 in autodiscoverPanel.Controls)
                    {
                        control2.Enabled = false;
                    }
                    done = true;
                    break;
                }

                done = DisableAutodiscover(control);
                if (done)
                {
                    return done;
                }
            }

            return done;
        }
    }
}
