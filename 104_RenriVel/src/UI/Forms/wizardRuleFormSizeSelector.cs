/*
 * Asks for a size range in two numeric boxes. Minimum and Maximum return the smaller and larger
 * entry, so 500 and 100 become 100 to 500.
 */
using System;

namespace RenriVel.UI.Forms
{
	public partial class wizardRuleFormSizeSelector : BorderlessBaseForm
	{
		public int Minimum => Math.Min((int)numericMinimum.Value, (int)numericMaximum.Value);
		public int Maximum => Math.Max((int)numericMinimum.Value, (int)numericMaximum.Value);

        wizardRuleFormSizeSelector()
        {
            this.InitializeComponent();
        }

        public wizardRuleFormSizeSelector(int min, int max) : this()
        {
            // Bounds are strict, so a value equal to a limit (such as 0) is not applied.
            if (this.numericMinimum.Minimum < min && this.numericMinimum.Maximum > min)
            {
                this.numericMinimum.Value = min;
            }

            if (this.numericMaximum.Minimum < max && this.numericMaximum.Maximum > max)
            {
                this.numericMaximum.Value = max;
            }
        }
	}
}
