/*
 * Crash-report dialog that shows the given error text and collects the user's choices: whether to
 * send a report, a description, an email address and whether to restart. Callers read these
 * through the read-only properties after the dialog closes. The show-error button enlarges the
 * window once to reveal the error details. Closing for any reason other than the user or
 * CloseReason.None clears the restart choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// Error report form.
    /// </summary>
    public partial class formErrorReport : BorderlessBaseForm
    {
        #region Public properties

        /// <summary>
        /// Gets whether the error report should be sent.
        /// </summary>
        public bool SendError
        {
            get
            {
                // The designer sets checkSendReport checked, so this is true unless the user
                // unticks it.
                return checkSendReport.Checked;
            }
        }

        /// <summary>
        /// Unticking send only disables textDescription and does not clear it, so callers should
        /// check SendError before using this text.
        /// </summary>
        public string Description
        {
            get
            {
                return textDescription.Text;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Email
        {
            get
            {
                return textEmail.Text;
            }
            set
            {
                textEmail.Text = value;
            }
        }

        /// <summary>
        /// Hiding the checkbox does not change its Checked state. Because the designer checks it,
        /// Restart stays true unless the closing handler clears it.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowRestartCheckbox
        {
            get
            {
                return checkRestart.Visible;
            }
            set
            {
                checkRestart.Visible = value;
            }
        }

        /// <summary>
        /// Gets whether the application should restart after closing.
        /// </summary>
        public bool Restart
        {
            get
            {
                return checkRestart.Checked;
            }
        }

        #endregion

        #region Private constructors

        /// <summary>
        /// Contructor.
        /// </summary>
        private formErrorReport()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // This is set after InitializeComponent so it overrides any value applied from the
            // form's resources.
            buttonContinue.AutoSize = true;
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Contructor.
        /// </summary>
        public formErrorReport(string error)
            : this()
        {
            Text = string.Format(Resources.UI.Forms.ApplicationError, Application.ProductName);
            Icon = SystemIcons.Error;

            textError.Text = error;
        }

        #endregion

        #region Protected methods

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (UIUtils.DesignMode == false)
            {
                // The caption font is derived from the form's current font. OnFontChanged repeats
                // this so the label keeps following later font changes.
                labelStoppedWorking.Font = FontManager.GetCaptionFont(Font);
                labelStoppedWorking.Text = string.Format(Resources.UI.Forms.StoppedWorking, BrandingUtils.BrandName);
            }
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            if (UIUtils.DesignMode == false)
            {
                labelStoppedWorking.Font = FontManager.GetCaptionFont(Font);
            }
        }

        #endregion

        #region Private methods / Event handlers

        private void buttonShowError_Click(object sender, EventArgs e)
        {
            // Set description size
            int descriptionHeight = textDescription.Height + textDescription.Margin.Vertical;
            int descriptionRow = tableLayoutPanel1.GetRow(textDescription);
            
            // The description row is pinned to its current height in absolute units, so the extra
            // form height added below goes to the error row instead of stretching the description.
            RowStyle rdRowStyle = tableLayoutPanel1.RowStyles[descriptionRow];
            rdRowStyle.SizeType = SizeType.Absolute;
            rdRowStyle.Height = descriptionHeight;
            UpdateBounds();

            // Show error textbox
            int addSize = labelErrorDetail.Height + labelErrorDetail.Margin.Vertical + 180 + textError.Margin.Vertical;
            // With a 15-pixel label and vertical margins of 6 each, addSize = 15 + 6 + 180 + 6 =
            // 207. The form grows by 207 and the minimum height becomes the new height minus 103,
            // using integer division.
            Height = Height + addSize;
            MinimumSize = new Size(MinimumSize.Width, Height - addSize / 2);

            int errorRow = tableLayoutPanel1.GetRow(textError);
            RowStyle errRowStyle = tableLayoutPanel1.RowStyles[errorRow];
            errRowStyle.SizeType = SizeType.Percent;
            // The error row now takes all remaining space, while the description row stays fixed.
            errRowStyle.Height = 100F;

            labelErrorDetail.Visible = true;
            textError.Visible = true;

            // Disabling the button keeps the expansion to a single use; a second click would add
            // the height again.
            buttonShowError.Enabled = false;
        }

        private void checkSendReport_CheckedChanged(object sender, EventArgs e)
        {
            // Both inputs are usable only while sending is ticked.
            textDescription.Enabled = checkSendReport.Checked;
            textEmail.Enabled = checkSendReport.Checked;
        }

        private void formErrorReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closing and CloseReason.None keep the user's restart choice. Any other
            // reason, such as Windows shutdown or the task manager, forces Restart to false.
            if (e.CloseReason != CloseReason.UserClosing && e.CloseReason != CloseReason.None)
            {
                // Do not allow to restart after closing
                checkRestart.Checked = false;
            }
        }

        #endregion
    }
}
