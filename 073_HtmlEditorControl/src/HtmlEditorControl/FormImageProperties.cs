/*
 * Image-size dialog that keeps the width and height fields tied to a stored width-to-height ratio.
 * The size setters clamp their values, and they and the checkbox recapture the ratio through
 * updateProportions. While proportions are preserved, editing one field recomputes the other, with
 * a flag stopping the two ValueChanged handlers from re-triggering each other. Once a ratio
 * exists, the order in which callers set the sizes matters.
 */
using System;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.Controls;
using System.ComponentModel;
using System.Windows.Forms;

namespace HtmlEditorControl
{
    public partial class FormImageProperties : BorderlessForm
    {

        #region Public Properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool EnlargeSmaller
        {
            get
            {
                return checkBox_EnlargeSmaller.Checked;
            }
            set
            {
                checkBox_EnlargeSmaller.Checked = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PreserveProportions
        {
            get
            {
                return checkBox_PreserveProportions.Checked;
            }
            set
            {
                checkBox_PreserveProportions.Checked = value;
                updateProportions();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImageWidth
        {
            get
            {
                return (int)numericUpDownEx_Width.Value;
            }
            set
            {
                // Clamps into the control's Minimum..Maximum (0..100000 as designed), so -5 stores
                // 0; the ValueChanged this raises can resize the height from the old ratio before
                // updateProportions recaptures it.
                numericUpDownEx_Width.Value = Math.Min(numericUpDownEx_Width.Maximum, Math.Max(numericUpDownEx_Width.Minimum, value));
                updateProportions();
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int ImageHeight
        {
            get
            {
                return (int)numericUpDownEx_Height.Value;
            }
            set
            {
                numericUpDownEx_Height.Value = Math.Min(numericUpDownEx_Height.Maximum, Math.Max(numericUpDownEx_Height.Minimum, value));
                updateProportions();
            }
        }

        #endregion


        #region Constructors

        public FormImageProperties()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Handlers

        #region Local Events

        private void numericUpDownEx_Width_ValueChanged(object sender, EventArgs e)
        {
            // Assigning the other field below raises its ValueChanged; this flag makes that nested
            // call return so the handlers do not bounce values back and forth.
            if (settingSize)
            {
                return;
            }
            settingSize = true;
            // A ratio at or below 0.01 (zero until a positive height is captured) is not applied.
            // Example: ratio 800/600 ≈ 1.333 and width 400 gives height Math.Round(400 / 1.333) =
            // 300.
            if (checkBox_PreserveProportions.Checked && proportions > 0.01)
            {
                numericUpDownEx_Height.Value = Math.Round((numericUpDownEx_Width.Value / (decimal)proportions));
            }
            settingSize = false;
        }

        private void numericUpDownEx_Height_ValueChanged(object sender, EventArgs e)
        {
            if (settingSize)
            {
                return;
            }
            settingSize = true;
            if (checkBox_PreserveProportions.Checked && proportions > 0.01)
            {
                numericUpDownEx_Width.Value = Math.Round((decimal)proportions * numericUpDownEx_Height.Value);
            }
            settingSize = false;
        }

        private void checkBox_PreserveProportions_CheckedChanged(object sender, EventArgs e)
        {
            updateProportions();
        }

        #endregion

        #endregion

        #region Methods

        private void updateProportions()
        {
            // Only recaptured while preserving and with a positive height, so a zero height keeps
            // the previous ratio and avoids dividing by zero.
            if (checkBox_PreserveProportions.Checked && numericUpDownEx_Height.Value > 0)
            {
                proportions = (float)numericUpDownEx_Width.Value / (float)numericUpDownEx_Height.Value;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Width divided by height; 0 until first captured.
        /// </summary>
        private float proportions;
        private bool settingSize;

        #endregion





    }
}
