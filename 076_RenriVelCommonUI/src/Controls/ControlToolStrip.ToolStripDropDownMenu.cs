/*
 * Declares a settable integer remainder of mouse-wheel delta for drop-down menus.
 */
using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls {
    internal interface IToolStripDropDownMenuMouseWheelState {
        int MouseWheelDeltaRemainder { get; set; }
    }
}
