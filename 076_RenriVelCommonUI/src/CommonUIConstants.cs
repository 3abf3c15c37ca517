/*
 * Shared spacing values, given in left, top, right, bottom order.
 */
namespace RenriVel.Common.UI;

using System.Windows.Forms;

public static class CommonUIConstants
{
    public static readonly Padding DefaultInputControlPadding = new Padding(4, 3, 4, 3);
    public static readonly Padding DefaultControlMargin = new Padding(3, 5, 3, 5);
}
