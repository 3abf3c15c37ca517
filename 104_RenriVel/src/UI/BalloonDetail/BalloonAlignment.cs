/*
 * Four sides on which a balloon detail can align; Top is the default.
 */
using RenriVel.Common.UI.Controls.ControlDataGrid;
using System.Windows.Forms;

namespace RenriVel.UI.BalloonDetail
{
    public enum BalloonAlignment
    {
        Top,
        Left,
        Bottom,
        Right
    }
}
