/*
 * Exposes a data grid to accessibility clients as a table whose state is always focusable, with
 * focused added while the owning control holds input focus.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace RenriVel.Common.UI.Controls.ControlDataGrid
{
    public class ControlDataGridAccessibleObject : Control.ControlAccessibleObject
    {
        private ControlDataGrid dataGrid;

        public ControlDataGridAccessibleObject(
			ControlDataGrid dataGrid)
            : base(dataGrid)
		{
            this.dataGrid = dataGrid;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.Table; }
        }

        public override AccessibleStates State
        {
            get
            {
				AccessibleStates returnState = AccessibleStates.Focusable;

				// Owner is the control handed to the base constructor, here the same grid; an
				// unfocused grid reports Focusable alone.
				if (base.Owner.Focused)
				{
					returnState |= AccessibleStates.Focused;
				}

				return returnState;
            }
		}
	}
}
